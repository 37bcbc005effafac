/*
 * Reward video ad contract built on BaseMediationAd, with one abstract show call. Static
 * interaction callbacks are shared by every instance and cover show, close, click, error,
 * completion, reward verification and an Android_-prefixed skip.
 */
using System;

namespace ByteDance.Union
{
    public abstract class AbsMediationRewardVideoAd : BaseMediationAd
    {
        public static Action MediationRewardAd_OnRewardedAdShow_Interaction;
        public static Action MediationRewardAd_OnRewardedAdClosed_Interaction;
        /// <summary>
        /// The only interaction callback here that carries data: a bool, a float and a string, in
        /// that order.
        /// </summary>
        public static Action<bool, float, string> MediationRewardAd_OnRewardVerify_Interaction;
        public static Action MediationRewardAd_OnVideoError_Interaction;
        public static Action MediationRewardAd_OnRewardClick_Interaction;
        public static Action MediationRewardAd_OnVideoComplete_Interaction;

        /* Android */
        public static Action Android_MediationRewardAd_onSkippedVideo_Interaction;
        
        public abstract void showRewardVideoAd();
    }
}
