// ==========ByteDance.Union.ILGPaySupportCallback==========
// <summary>
/// 支付能力回调
/// </summary>
// 
namespace ByteDance.Union
{
    // Token: 0x02000045 RID: 69
    public interface ILGPaySupportCallback
    {
        // Token: 0x06000306 RID: 774
        void OnResponse(int error_code, string error_msg);

        // Token: 0x06000307 RID: 775
        void iOSIsCanPayResult(LightIsCanPayResultInfo info);
    }
}
// ==========ByteDance.Union.ILGPermissionCheckCallback==========
// 
namespace ByteDance.Union
{
    // Token: 0x0200004A RID: 74
    public interface ILGPermissionCheckCallback
    {
        // Token: 0x06000312 RID: 786
        void PermissionCallback(LGPermissionsCheckType type, bool isPermissionsAll);

        // Token: 0x06000313 RID: 787
        void PermissionAskCancle(bool isCancle);
    }
}
// ==========ByteDance.Union.ILGPrivacyPolicyCallback==========
// 
namespace ByteDance.Union
{
    // Token: 0x02000047 RID: 71
    public interface ILGPrivacyPolicyCallback
    {
        // Token: 0x06000309 RID: 777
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
    // Token: 0x02000049 RID: 73
    public interface ILGQuickDouyinShareCallback
    {
        // Token: 0x0600030F RID: 783
        void OnPreviewReusult(bool result, int code, string msg);

        // Token: 0x06000310 RID: 784
        void OnStartShare();

        // Token: 0x06000311 RID: 785
        void OnError(int code, string msg);

        /// <summary>
        /// Success path of the share flow. Unlike OnError and OnPreviewReusult, it carries no code
        /// or message, so the outcome must be read from the result object. Callers waiting on a
        /// share should handle this method and OnError alike.
        /// </summary>
        void OnSuc(LGDouYinShareResult shareResult);

        /// <summary>
        /// The paths arrive as a list, not a single string. Implementations should not assume
        /// exactly one entry, and should handle each path they are given.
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
    // Token: 0x0200004C RID: 76
    public interface ILGRealNameVerifiedCallback
    {
        // Token: 0x06000316 RID: 790
        void OnSuc(bool isAdult);

        // Token: 0x06000317 RID: 791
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
    // Token: 0x02000053 RID: 83
    public interface ILGRedeemCodeConfirmCallback
    {
        // Token: 0x0600032D RID: 813
        void OnSuc(string jsonStr);

        // Token: 0x0600032E RID: 814
        void OnFail(int code, string msg);
    }
}
// ==========ByteDance.Union.ILGRedeemCodeInquireCallback==========
// 
namespace ByteDance.Union
{
    // Token: 0x02000051 RID: 81
    public interface ILGRedeemCodeInquireCallback
    {
        // Token: 0x06000328 RID: 808
        void OnSuc(string jsonStr);

        // Token: 0x06000329 RID: 809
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
    // Token: 0x0200004E RID: 78
    public interface ILGRequestPermissionCallback
    {
        // Token: 0x0600031C RID: 796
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
    // Token: 0x02000042 RID: 66
    public interface ILGRewardVideoAdCallback
    {
        // Token: 0x060002FB RID: 763
        void OnError(int code, string message);

        // Token: 0x060002FC RID: 764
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
    // Token: 0x0200004F RID: 79
    public interface ILGScreenRecordCallback
    {
        // Token: 0x0600031E RID: 798
        void OnFail(LGScreenRecordResult recordResult);

        // Token: 0x0600031F RID: 799
        void OnSuc(LGScreenRecordResult recordResult);

        // Token: 0x06000320 RID: 800
        void OnEditingProgress(int progress);

        // Token: 0x06000321 RID: 801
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
    // Token: 0x02000046 RID: 70
    public interface ILGSdkInitCallback
    {
        // Token: 0x06000308 RID: 776
        void OnInitSuccess();

        // Token: 0x06000318 RID: 792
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
    // Token: 0x0200004D RID: 77
    public interface ILGSplashAdInteractionListener
    {
        // Token: 0x06000319 RID: 793
        void OnAdClicked(int var2);

        // Token: 0x0600031A RID: 794
        void OnAdShow(int var2);

        // Token: 0x0600031B RID: 795
        void OnAdSkip();

        /// <summary>
        /// The splash listener reports its end states through three separate parameterless methods:
        /// skip, time over and close. Unlike OnAdClicked and OnAdShow, these get no int argument.
        /// Any teardown of the splash screen must be reachable from each of them, not only from
        /// one.
        /// </summary>
        void OnAdTimeOver();

        /// <summary>
        /// This is a separate end-of-splash notice from OnAdSkip and OnAdTimeOver. The interface
        /// does not say which of them precede it, so cleanup placed here should tolerate having
        /// already run from the other two.
        /// </summary>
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
    // Token: 0x0200004B RID: 75
    public interface ILGSplashAdListener
    {
        // Token: 0x06000314 RID: 788
        void OnError(int code, string message);

        // Token: 0x06000315 RID: 789
        void OnSplashAdLoad(LGSplashAd ad);
    }
}
// ==========ByteDance.Union.ILGStrategySplashAdListener==========
// 
namespace ByteDance.Union
{
    // Token: 0x02000054 RID: 84
    public interface ILGStrategySplashAdListener : ILGSplashAdListener
    {
        // Token: 0x0600032F RID: 815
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
    // Token: 0x02000048 RID: 72
    public interface INativeAdListener
    {
        // Token: 0x0600030D RID: 781
        void OnError(int code, string message);

        // Token: 0x0600030E RID: 782
        void OnNativeAdLoad(UnityEngine.AndroidJavaObject list, NativeAd ad);
    }
}
// ==========ByteDance.Union.IOpenCustomerSystemCallback==========
// 
namespace ByteDance.Union
{
    // Token: 0x02000050 RID: 80
    public interface IOpenCustomerSystemCallback
    {
        // Token: 0x06000322 RID: 802
        void OnSuc();

        // Token: 0x06000323 RID: 803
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
    // Token: 0x0200004A RID: 74
    public interface ISplashAdListener
    {
        // Token: 0x06000314 RID: 788
        void OnError(int code, string message);

        // Token: 0x06000315 RID: 789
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
    // Token: 0x02000030 RID: 48
    public enum LGADouyinOpenSDKErrorCode
    {
        // Token: 0x0400017E RID: 382
        LGADouyinOpenSDKSuccess,
        // Token: 0x0400017F RID: 383
        LGADouyinOpenSDKErrorCodeCommon = -1,
        // Token: 0x04000180 RID: 384
        LGADouyinOpenSDKErrorCodeUserCanceled = -2,
        // Token: 0x04000181 RID: 385
        LGADouyinOpenSDKErrorCodeSendFailed = -3,
        // Token: 0x04000182 RID: 386
        LGADouyinOpenSDKErrorCodeAuthDenied = -4,
        // Token: 0x04000183 RID: 387
        LGADouyinOpenSDKErrorCodeUnsupported = -5
    }
}
// ==========ByteDance.Union.LGADouyinOpenSDKShareMediaType==========
// 
namespace ByteDance.Union
{
    // Token: 0x02000033 RID: 51
    public enum LGADouyinOpenSDKShareMediaType
    {
        // Token: 0x04000192 RID: 402
        LGADouyinOpenSDKShareMediaTypeImage,
        // Token: 0x04000193 RID: 403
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
    // Token: 0x0200001D RID: 29
    public enum LGAdInteractionType
    {
        // Token: 0x0400012A RID: 298
        BROWSER = 2,
        // Token: 0x0400012B RID: 299
        LANDING_PAGE = 3,
        // Token: 0x0400012C RID: 300
        DOWNLOAD,
        // Token: 0x0400012D RID: 301
        DIAL = 5,
        // Token: 0x0400012E RID: 302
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
    // Token: 0x02000037 RID: 55
    public enum LGAntiAddictionLimitType
    {
        // Token: 0x04000205 RID: 517
        LGAntiAddictionLimitTypeNone,
        // Token: 0x04000206 RID: 518
        LGAntiAddictionLimitTypeTimeUsed,
        // Token: 0x04000207 RID: 519
        LGAntiAddictionLimitTypeInLimitDuration,
        // Token: 0x04000208 RID: 520
        LGAntiAddictionLimitTypeGuestRecreate,
        // Token: 0x04000209 RID: 521
        LGAntiAddictionLimitTypeGuestExperenceTimeUsed,
        // Token: 0x0400020A RID: 522
        LGAntiAddictionLimitTypePreReminder
    }
}
// ==========ByteDance.Union.LGApiLoginType==========
namespace ByteDance.Union
{
    // Token: 0x0200003E RID: 62
    public enum LGApiLoginType
    {
        // Token: 0x040002B9 RID: 697
        Login = 1,
        // Token: 0x040002BA RID: 698
        AccountBind,
        // Token: 0x040002BB RID: 699
        SwitchAccount
    }
}
// ==========ByteDance.Union.LGBURitSceneType==========
// 
namespace ByteDance.Union
{
    // Token: 0x02000026 RID: 38
    public enum LGBURitSceneType
    {
        // Token: 0x0400013C RID: 316
        BURitSceneType_custom,
        // Token: 0x0400013D RID: 317
        BURitSceneType_home_open_bonus,
        // Token: 0x0400013E RID: 318
        BURitSceneType_home_svip_bonus,
        // Token: 0x0400013F RID: 319
        BURitSceneType_home_get_props,
        // Token: 0x04000140 RID: 320
        BURitSceneType_home_try_props,
        // Token: 0x04000141 RID: 321
        BURitSceneType_home_get_bonus,
        // Token: 0x04000142 RID: 322
        BURitSceneType_home_gift_bonus,
        // Token: 0x04000143 RID: 323
        BURitSceneType_game_start_bonus,
        // Token: 0x04000144 RID: 324
        BURitSceneType_game_reduce_waiting,
        // Token: 0x04000145 RID: 325
        BURitSceneType_game_more_opportunities,
        // Token: 0x04000146 RID: 326
        BURitSceneType_game_finish_rewards,
        // Token: 0x04000147 RID: 327
        BURitSceneType_game_gift_bonus
    }
}
// ==========ByteDance.Union.LGLoginType==========
namespace ByteDance.Union
{
    // Token: 0x02000034 RID: 52
    public enum LGLoginType
    {
        // Token: 0x04000195 RID: 405
        LOGIN_TYPE_VISITOR = 1,
        // Token: 0x04000196 RID: 406
        LOGIN_TYPE_TT,
        // Token: 0x04000197 RID: 407
        LOGIN_TYPE_DY,
        // Token: 0x04000198 RID: 408
        LOGIN_TYPE_PHONE,
        // Token: 0x04000199 RID: 409
        LOGIN_TYPE_APPLE
    }
}
// ==========ByteDance.Union.LGPermissionsCheckType==========
namespace ByteDance.Union
{
    // Token: 0x0200003C RID: 60
    public enum LGPermissionsCheckType
    {
        // Token: 0x0400029C RID: 668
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
    // Token: 0x02000031 RID: 49
    public enum LGRNVerifiedResult
    {
        // Token: 0x04000185 RID: 389
        LGRNVerifiedResultSuccForAdult = 1,
        // Token: 0x04000186 RID: 390
        LGRNVerifiedResultSuccForMinorAdult,
        // Token: 0x04000187 RID: 391
        LGRNVerifiedResultAlreadyVerified = -1,
        // Token: 0x04000188 RID: 392
        LGRNVerifiedResultFailCommon = -2,
        // Token: 0x04000189 RID: 393
        LGRNVerifiedResultFailNet = -3,
        // Token: 0x0400018A RID: 394
        LGRNVerifiedResultFailInvalidCardID = -4,
        // Token: 0x0400018B RID: 395
        LGRNVerifiedResultFailInvalidLoginToken = -5,
        // Token: 0x0400018C RID: 396
        LGRNVerifiedResultFailNotMatch = -6,
        // Token: 0x0400018D RID: 397
        LGRNVerifiedResultFailNotLogion = -7,
        // Token: 0x0400018E RID: 398
        LGRNVerifiedResultFailForGuest = -8,
        // Token: 0x0400018F RID: 399
        LGRNVerifiedResultFailUserCancle = -9
    }
}
// ==========ByteDance.Union.LGScreenRecordOperate==========
// 
namespace ByteDance.Union
{
    // Token: 0x02000032 RID: 50
    public enum LGScreenRecordOperate
    {
        // Token: 0x0400018F RID: 399
        START,
        // Token: 0x04000190 RID: 400
        PAUSE,
        // Token: 0x04000191 RID: 401
        RESUME,
        // Token: 0x0400018F RID: 399
        STOP
    }
}
// ==========ByteDance.Union.SensitiveWordsEnum==========
// 
namespace ByteDance.Union
{
    // Token: 0x02000024 RID: 36
    public enum SensitiveWordsEnum
    {
        // Token: 0x0400013A RID: 314
        PASS = 1,
        // Token: 0x0400013B RID: 315
        REJIECT,
        // Token: 0x0400013A RID: 314
        UNKNOW
    }
}
