/*
 * Splash ad contract built on BaseMediationAd, with one abstract show call. Static parameterless
 * callbacks cover visibility, click and close for every platform. Four iOS_-prefixed callbacks
 * cover modal, countdown and play-finish, and one Android_-prefixed callback covers skip clicks.
 */
using System;

namespace ByteDance.Union
{
    public abstract class AbsMediationSplashAd : BaseMediationAd
    {
        public static Action MediationSplashAd_OnWillVisible_Interaction;
        public static Action MediationSplashAd_OnDidClick_Interaction;
        public static Action MediationSplashAd_OnDidClose_Interaction;

        /* IOS */
        public static Action iOS_MediationSplashAd_OnWillPresentFullScreenModal_Interaction;
        /// <summary>
        /// Pairs with the will-present modal callback above, so handlers can undo whatever they did
        /// when the modal appeared.
        /// </summary>
        public static Action iOS_MediationSplashAd_OnWillDismissFullScreenModal_Interaction;
        public static Action iOS_MediationSplashAd_OnCountdownToZero_Interaction;
        public static Action iOS_MediationSplashAd_OnExpressViewDidPlayFinish_Interaction;

        /* Android */
        public static Action Android_MediationSplashAd_OnSkipClick_Interaction;

        public abstract void showSplashAd();
    }
}
