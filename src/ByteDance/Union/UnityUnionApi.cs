// ==========ByteDance.Union.ILGPaySupportCallback==========
// <summary>
/// 支付能力回调
/// </summary>
// 
namespace ByteDance.Union
{
    /// <summary>
    /// Any implementer must define both members: one receives a plain int code and message, the
    /// other a LightIsCanPayResultInfo object named for an iOS result.
    /// </summary>
    public interface ILGPaySupportCallback
    {
        void OnResponse(int error_code, string error_msg);

        void iOSIsCanPayResult(LightIsCanPayResultInfo info);
    }
}
// ==========ByteDance.Union.ILGPermissionCheckCallback==========
// 
namespace ByteDance.Union
{
    /// <summary>
    /// Both members must be implemented; PermissionCallback pairs an LGPermissionsCheckType, which
    /// has a single member, with a flag named isPermissionsAll.
    /// </summary>
    public interface ILGPermissionCheckCallback
    {
        void PermissionCallback(LGPermissionsCheckType type, bool isPermissionsAll);

        /// <summary>
        /// Cancellation comes through its own member carrying only a boolean, apart from the
        /// check-type result.
        /// </summary>
        void PermissionAskCancle(bool isCancle);
    }
}
// ==========ByteDance.Union.ILGPrivacyPolicyCallback==========
// 
namespace ByteDance.Union
{
    /// <summary>
    /// onUserAgree is the one member in this file that returns a value, so an implementer supplies
    /// a string array to its caller instead of only receiving a notification.
    /// </summary>
    public interface ILGPrivacyPolicyCallback
    {
        string[] onUserAgree();
    }
}
// ==========ByteDance.Union.ILGQuickDouyinShareCallback==========
// <summary>
/// 分享返回结果分享结果是异步
/// </summary>
// 
namespace ByteDance.Union
{
    /// <summary>
    /// All five members must be implemented; OnSuc receives an LGDouYinShareResult object, while
    /// OnPreviewReusult and OnError carry raw int codes and messages.
    /// </summary>
    public interface ILGQuickDouyinShareCallback
    {
        void OnPreviewReusult(bool result, int code, string msg);

        void OnStartShare();

        void OnError(int code, string msg);

        void OnSuc(LGDouYinShareResult shareResult);

        /// <summary>
        /// Unlike the other members, this one takes a System.Collections.Generic.List of path
        /// strings rather than a code and message.
        /// </summary>
        void OnSaveAlbum(System.Collections.Generic.List<string> filePathList);
    }
}
// ==========ByteDance.Union.ILGRealNameVerifiedCallback==========
// <summary>
/// 抖音实名回调
/// </summary>
// 
namespace ByteDance.Union
{
    /// <summary>
    /// Success reports only a boolean for adulthood, while failure carries an LGSDKBaseResult
    /// object.
    /// </summary>
    public interface ILGRealNameVerifiedCallback
    {
        void OnSuc(bool isAdult);

        void OnFail(LGSDKBaseResult result);
    }
}
// ==========ByteDance.Union.ILGRedeemCodeConfirmCallback==========
// <summary>
/// 验证兑换码结果的回调
/// </summary>
// 
namespace ByteDance.Union
{
    /// <summary>
    /// This interface and ILGRedeemCodeInquireCallback have identical member signatures, so one
    /// class can implement both with the same two methods, but a call then does not say which of
    /// the two interfaces it came through.
    /// </summary>
    public interface ILGRedeemCodeConfirmCallback
    {
        /// <summary>
        /// The success payload arrives as a single string named jsonStr rather than a typed object.
        /// </summary>
        void OnSuc(string jsonStr);

        void OnFail(int code, string msg);
    }
}
// ==========ByteDance.Union.ILGRedeemCodeInquireCallback==========
// 
namespace ByteDance.Union
{
    public interface ILGRedeemCodeInquireCallback
    {
        void OnSuc(string jsonStr);

        void OnFail(int code, string msg);
    }
}
// ==========ByteDance.Union.ILGRequestPermissionCallback==========
// <summary>
//权限回调
/// </summary>
// 
namespace ByteDance.Union
{
    /// <summary>
    /// Granted and denied permissions come as two separate string arrays.
    /// </summary>
    public interface ILGRequestPermissionCallback
    {
        void OnRequestPermissionResult(string[] grantPermissions, string[] denyPermissions);
    }
}
// ==========ByteDance.Union.ILGRewardVideoAdCallback==========
// <summary>
/// 激励回调
/// </summary>
// 
namespace ByteDance.Union
{
    /// <summary>
    /// OnRewardVideoAdLoad receives the ad typed only as object, so an implementer must cast it
    /// before using any ad-specific member.
    /// </summary>
    public interface ILGRewardVideoAdCallback
    {
        void OnError(int code, string message);

        void OnRewardVideoAdLoad(object ad);
    }
}
// ==========ByteDance.Union.ILGScreenRecordCallback==========
// <summary>
//录屏结果回调
/// </summary>
// 
namespace ByteDance.Union
{
    /// <summary>
    /// All four members must be implemented; success, failure and AutoStopRecod each receive an
    /// LGScreenRecordResult, so an automatic stop is reported through its own member rather than
    /// through OnSuc.
    /// </summary>
    public interface ILGScreenRecordCallback
    {
        void OnFail(LGScreenRecordResult recordResult);

        void OnSuc(LGScreenRecordResult recordResult);

        void OnEditingProgress(int progress);

        void AutoStopRecod(LGScreenRecordResult recordResult);
    }
}
// ==========ByteDance.Union.ILGSdkInitCallback==========
// <summary>
/// sdk初始化回调
/// </summary>
// 
namespace ByteDance.Union
{
    /// <summary>
    /// OnInitSuccess takes no arguments, whereas OniOSSdkInitSuccess passes four identifier
    /// strings.
    /// </summary>
    public interface ILGSdkInitCallback
    {
        void OnInitSuccess();

        void OniOSSdkInitSuccess(string deviceID, string installID, string ssID, string userUniqueID);
    }
}
// ==========ByteDance.Union.ILGSplashAdInteractionListener==========
// <summary>
/// 开屏交互回调
/// </summary>
// 
namespace ByteDance.Union
{
    /// <summary>
    /// OnAdClicked and OnAdShow take an int named var2; the other three members take nothing.
    /// </summary>
    public interface ILGSplashAdInteractionListener
    {
        void OnAdClicked(int var2);

        void OnAdShow(int var2);

        void OnAdSkip();

        void OnAdTimeOver();

        void OnAdClose();
    }
}
// ==========ByteDance.Union.ILGSplashAdListener==========
// <summary>
/// 开屏回调
/// </summary>
// 
namespace ByteDance.Union
{
    /// <summary>
    /// ISplashAdListener has the same OnError signature but loads a BUSplashAd instead of an
    /// LGSplashAd, so one class can implement both and share a single OnError.
    /// </summary>
    public interface ILGSplashAdListener
    {
        void OnError(int code, string message);

        void OnSplashAdLoad(LGSplashAd ad);
    }
}
// ==========ByteDance.Union.ILGStrategySplashAdListener==========
// 
namespace ByteDance.Union
{
    /// <summary>
    /// Inheriting ILGSplashAdListener means an implementer must also provide OnError and
    /// OnSplashAdLoad, three members in all.
    /// </summary>
    public interface ILGStrategySplashAdListener : ILGSplashAdListener
    {
        void OnTriggerSplashStrategy(int code, string message);
    }
}
// ==========ByteDance.Union.INativeAdListener==========
// <summary>
/// 原生广告代码位回调
/// </summary>
// 
namespace ByteDance.Union
{
    /// <summary>
    /// OnNativeAdLoad passes a UnityEngine.AndroidJavaObject alongside the NativeAd, so
    /// implementing this listener requires Unity's Android Java interop types.
    /// </summary>
    public interface INativeAdListener
    {
        void OnError(int code, string message);

        void OnNativeAdLoad(UnityEngine.AndroidJavaObject list, NativeAd ad);
    }
}
// ==========ByteDance.Union.IOpenCustomerSystemCallback==========
// 
namespace ByteDance.Union
{
    /// <summary>
    /// Only failure carries a code and message; OnSuc takes no arguments.
    /// </summary>
    public interface IOpenCustomerSystemCallback
    {
        void OnSuc();

        void OnFail(int code, string msg);
    }
}
// ==========ByteDance.Union.ISplashAdListener==========
// <summary>
/// 开屏回调
/// </summary>
// 
namespace ByteDance.Union
{
    public interface ISplashAdListener
    {
        void OnError(int code, string message);

        void OnSplashAdLoad(BUSplashAd ad);
    }
}
// ==========ByteDance.Union.LGADouyinOpenSDKErrorCode==========
// <summary>
/// 抖音开放平台分享返回值
/// </summary>
// 
namespace ByteDance.Union
{
    /// <summary>
    /// Success is implicitly 0 and every other member is negative, from -1 to -5, so a test for
    /// code &lt; 0 separates failures from success.
    /// </summary>
    public enum LGADouyinOpenSDKErrorCode
    {
        LGADouyinOpenSDKSuccess,
        LGADouyinOpenSDKErrorCodeCommon = -1,
        LGADouyinOpenSDKErrorCodeUserCanceled = -2,
        LGADouyinOpenSDKErrorCodeSendFailed = -3,
        LGADouyinOpenSDKErrorCodeAuthDenied = -4,
        LGADouyinOpenSDKErrorCodeUnsupported = -5
    }
}
// ==========ByteDance.Union.LGADouyinOpenSDKShareMediaType==========
// 
namespace ByteDance.Union
{
    /// <summary>
    /// Implicit numbering makes Image 0 and Video 1.
    /// </summary>
    public enum LGADouyinOpenSDKShareMediaType
    {
        LGADouyinOpenSDKShareMediaTypeImage,
        LGADouyinOpenSDKShareMediaTypeVideo
    }
}
// ==========ByteDance.Union.LGAdInteractionType==========
// <summary>
/// 广告交互类型
/// </summary>
// 
namespace ByteDance.Union
{
    /// <summary>
    /// DOWNLOAD has no explicit value and so follows LANDING_PAGE as 4; 0 and 1 have no name here,
    /// and UNKNOWN is -1.
    /// </summary>
    public enum LGAdInteractionType
    {
        BROWSER = 2,
        LANDING_PAGE = 3,
        DOWNLOAD,
        DIAL = 5,
        UNKNOWN = -1
    }
}
// ==========ByteDance.Union.LGAntiAddictionLimitType==========
// <summary>
/// 需要限制的方式
/// </summary>
// 
namespace ByteDance.Union
{
    /// <summary>
    /// Values run from None at 0 to PreReminder at 5 in declaration order, so reordering or
    /// inserting members changes their numbers.
    /// </summary>
    public enum LGAntiAddictionLimitType
    {
        LGAntiAddictionLimitTypeNone,
        LGAntiAddictionLimitTypeTimeUsed,
        LGAntiAddictionLimitTypeInLimitDuration,
        LGAntiAddictionLimitTypeGuestRecreate,
        LGAntiAddictionLimitTypeGuestExperenceTimeUsed,
        LGAntiAddictionLimitTypePreReminder
    }
}
// ==========ByteDance.Union.LGApiLoginType==========
namespace ByteDance.Union
{
    /// <summary>
    /// Numbering starts at 1, giving AccountBind 2 and SwitchAccount 3; default(LGApiLoginType) is
    /// 0 and matches no member.
    /// </summary>
    public enum LGApiLoginType
    {
        Login = 1,
        AccountBind,
        SwitchAccount
    }
}
// ==========ByteDance.Union.LGBURitSceneType==========
// 
namespace ByteDance.Union
{
    /// <summary>
    /// BURitSceneType_custom is 0 and the rest count up in order to BURitSceneType_game_gift_bonus
    /// at 11.
    /// </summary>
    public enum LGBURitSceneType
    {
        BURitSceneType_custom,
        BURitSceneType_home_open_bonus,
        BURitSceneType_home_svip_bonus,
        BURitSceneType_home_get_props,
        BURitSceneType_home_try_props,
        BURitSceneType_home_get_bonus,
        BURitSceneType_home_gift_bonus,
        BURitSceneType_game_start_bonus,
        BURitSceneType_game_reduce_waiting,
        BURitSceneType_game_more_opportunities,
        BURitSceneType_game_finish_rewards,
        BURitSceneType_game_gift_bonus
    }
}
// ==========ByteDance.Union.LGLoginType==========
namespace ByteDance.Union
{
    /// <summary>
    /// Starting at 1 gives TT 2, DY 3, PHONE 4 and APPLE 5; 0 has no name.
    /// </summary>
    public enum LGLoginType
    {
        LOGIN_TYPE_VISITOR = 1,
        LOGIN_TYPE_TT,
        LOGIN_TYPE_DY,
        LOGIN_TYPE_PHONE,
        LOGIN_TYPE_APPLE
    }
}
// ==========ByteDance.Union.LGPermissionsCheckType==========
namespace ByteDance.Union
{
    /// <summary>
    /// The single member takes the implicit value 0.
    /// </summary>
    public enum LGPermissionsCheckType
    {
        LGPermissionsCheckTypePhotoLibrary
    }
}
// ==========ByteDance.Union.LGRNVerifiedResult==========
// <summary>
/// 抖音实名回调结果
/// </summary>
// 
namespace ByteDance.Union
{
    /// <summary>
    /// Positive values name successes (1 for adult, 2 for SuccForMinorAdult); -1 is
    /// AlreadyVerified, and -2 to -9 carry Fail names.
    /// </summary>
    public enum LGRNVerifiedResult
    {
        LGRNVerifiedResultSuccForAdult = 1,
        LGRNVerifiedResultSuccForMinorAdult,
        LGRNVerifiedResultAlreadyVerified = -1,
        LGRNVerifiedResultFailCommon = -2,
        LGRNVerifiedResultFailNet = -3,
        LGRNVerifiedResultFailInvalidCardID = -4,
        LGRNVerifiedResultFailInvalidLoginToken = -5,
        LGRNVerifiedResultFailNotMatch = -6,
        LGRNVerifiedResultFailNotLogion = -7,
        LGRNVerifiedResultFailForGuest = -8,
        LGRNVerifiedResultFailUserCancle = -9
    }
}
// ==========ByteDance.Union.LGScreenRecordOperate==========
// 
namespace ByteDance.Union
{
    /// <summary>
    /// Implicit numbering gives START 0, PAUSE 1, RESUME 2 and STOP 3.
    /// </summary>
    public enum LGScreenRecordOperate
    {
        START,
        PAUSE,
        RESUME,
        STOP
    }
}
// ==========ByteDance.Union.SensitiveWordsEnum==========
// 
namespace ByteDance.Union
{
    /// <summary>
    /// PASS is 1, REJIECT 2 and UNKNOW 3; 0 has no name, so default(SensitiveWordsEnum) matches no
    /// member.
    /// </summary>
    public enum SensitiveWordsEnum
    {
        PASS = 1,
        REJIECT,
        UNKNOW
    }
}
