/*
 * Full-screen video ad contract built on BaseMediationAd, with one abstract show call. The static
 * interaction callbacks cover show, error, click, close, skip and completion, plus one
 * iOS_-prefixed modal callback. They are shared by every instance and take no arguments.
 */
using System;

namespace ByteDance.Union
{
    public abstract class AbsMediationFullScreenVideoAd : BaseMediationAd
    {
        public static Action MediationFullScreenVideoAd_OnFullVideoAdShow_Interaction;
        public static Action MediationFullScreenVideoAd_OnVideoError_Interaction;
        public static Action MediationFullScreenVideoAd_OnFullVideoAdClick_Interaction;
        public static Action MediationFullScreenVideoAd_OnFullVideoAdClosed_Interaction;
        public static Action MediationFullScreenVideoAd_OnSkippedVideo_Interaction;
        public static Action MediationFullScreenVideoAd_OnVideoComplete_Interaction;

        /* IOS */
        public static Action iOS_MediationFullScreenVideoAd_OnVideoWillPresentFullScreenModal_Interaction;
        
        
        /// <summary>
        /// Subclasses implement display; any outcome goes through the static callbacks above rather
        /// than a return value.
        /// </summary>
        public abstract void showFullScreenVideoAd();
    }
}
