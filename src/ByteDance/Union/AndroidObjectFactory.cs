/*
 * Holds the Java-side names the Android bridge needs: a static handle to the SDK's LGSDK Java
 * class, plus constant fully qualified names of Java callback interfaces and DTO classes. It also
 * lazily fetches and caches the current Unity activity. Callers read the constants to name Java
 * types and call GetActivity whenever an Android API needs the activity object. The only mutable
 * state is the cached activity.
 */
using UnityEngine;

namespace ByteDance.Union
{
  public static class AndroidObjectFactory
  {
    /// <summary>
    /// Built during static initialization of this class, so the first access to any static field or
    /// GetActivity resolves the Java class. Reading a const does not, because C# compiles constants
    /// into the caller.
    /// </summary>
    public static readonly AndroidJavaClass LGSDK = new AndroidJavaClass("com.ss.union.game.sdk.LGSDK");

        /// <summary>
        /// Java interface names kept as strings so callers can name the Java types without
        /// compile-time Java bindings.
        /// </summary>
        public const string Interface_NotificationClickListener =
            "com.ss.union.sdk.push.callback.OnNotificationClickListener";

        public const string Interface_PushMessageArriveListener =
            "com.ss.union.sdk.push.callback.OnPushMessageArriveListener";

        public const string Interface_OpenCustomerSystemCallback =
            "com.ss.union.sdk.customer_system.OpenCustomerSystemCallback";

        public const string Interface_FindUnReadMessageCountCallback =
            "com.ss.union.sdk.customer_system.FindUnReadMessageCountCallback";

        
        /// <summary>
        /// DTO class names used when building Java-side request objects that mirror the C# DTOs.
        /// </summary>
        public const string Object_MediationAd_FullScreenVideoDTO =
            "com.ss.union.sdk.ad_mediation.dto.LGMediationAdFullScreenVideoAdDTO";

        public const string Object_MediationAd_RewardVideoAdDTO =
            "com.ss.union.sdk.ad_mediation.dto.LGMediationAdRewardVideoAdDTO";

        public const string Object_MediationAd_BannerAdDTO =
            "com.ss.union.sdk.ad_mediation.dto.LGMediationAdNativeBannerAdDTO";

        public const string Object_MediationAd_SplashAdDTO =
            "com.ss.union.sdk.ad_mediation.dto.LGMediationAdSplashAdDTO";

        /// <summary>
        /// In a Java binary name, the '$' marks a nested class; ExpectedImageSize is nested inside
        /// LGMediationAdBaseConfigAdDTO.
        /// </summary>
        public const string Object_MediationAd_ImageSizeDTO =
            "com.ss.union.sdk.ad_mediation.dto.LGMediationAdBaseConfigAdDTO$ExpectedImageSize";

        /// <summary>
        /// Load listeners are nested interfaces of LGMediationAdService, one per ad format,
        /// matching the four load methods of AbsMediationAdService.
        /// </summary>
        public const string Interface_MediationFullScreenVideoAdLoadListener =
            "com.ss.union.sdk.ad_mediation.LGMediationAdService$MediationFullScreenVideoAdListener";

        public const string Interface_MediationRewardVideoAdLoadListener =
            "com.ss.union.sdk.ad_mediation.LGMediationAdService$MediationRewardVideoAdListener";

        public const string Interface_MediationBannerAdLoadListener =
            "com.ss.union.sdk.ad_mediation.LGMediationAdService$MediationBannerAdListener";

        public const string Interface_MediationSplashAdLoadListener =
            "com.ss.union.sdk.ad_mediation.LGMediationAdService$MediationSplashAdListener";

        /// <summary>
        /// Interaction callbacks are nested in each Java ad type, one per format, matching the
        /// static interaction fields of the C# ad classes.
        /// </summary>
        public const string Interface_MediationRewardVideoAd_InteractionCallback =
            "com.ss.union.sdk.ad_mediation.type.LGMediationAdRewardVideoAd$InteractionCallback";

        public const string Interface_MediationFullScreenVideoAd_InteractionCallback =
            "com.ss.union.sdk.ad_mediation.type.LGMediationAdFullScreenVideoAd$InteractionCallback";

        public const string Interface_MediationBannerAd_InteractionCallback =
            "com.ss.union.sdk.ad_mediation.type.LGMediationAdBannerAd$InteractionCallback";

        public const string Interface_MediationSplashAd_InteractionCallback =
            "com.ss.union.sdk.ad_mediation.type.LGMediationAdSplashAd$InteractionCallback";

        public const string Interface_LoginGlobalCallback =
            "com.ss.union.login.sdk.callback.LGGlobalLoginCallback";

        public const string Interface_Redemption_InquireCallback =
            "com.ss.union.sdk.redeemcode.LGRedemptionCodeInquireCallback";

        public const string Interface_Redemption_ConfirmCallback =
            "com.ss.union.sdk.redeemcode.LGRedemptionCodeConfirmCallback";

        public const string Interface_Feedback_FeedbackCallback =
            "com.ss.union.login.sdk.callback.LGUserFeedbackCallback";

        public const string Interface_SPLASH_BRAND_EFFECT_PlayCallback =
            "com.ss.union.login.sdk.callback.LGSplashBrandEffectListener";
        

        /// <summary>
        /// Cache for the activity, filled on the first successful GetActivity call.
        /// </summary>
        private static AndroidJavaObject activity;

        /// <summary>
        /// Returns the current Unity activity, reading it from Java only while the cache is still
        /// empty.
        /// </summary>
        public static AndroidJavaObject GetActivity()
        {
            // The cache is tested for null, so if currentActivity comes back null the lookup is
            // simply repeated on the next call.
            if (activity == null)
            {
                // UnityPlayer's static currentActivity field is how Unity exposes the running
                // Android activity to managed code.
                var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                Debug.Log("unityPlayer:" + unityPlayer);
                activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                Debug.Log("unityPlayer activity:" + activity);
            }

            return activity;
        }
  }
}
