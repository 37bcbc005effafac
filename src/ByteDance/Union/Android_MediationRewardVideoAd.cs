/*
 * Wraps a loaded Java reward video ad with one show method; the constructor attaches an
 * interaction proxy first, so reward, close and error callbacks reach the static events on
 * AbsMediationRewardVideoAd from the first show.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public class Android_MediationRewardVideoAd : AbsMediationRewardVideoAd
    {
        private AndroidJavaObject _rewardVideoAd;

        public Android_MediationRewardVideoAd(AndroidJavaObject rewardVideoAd)
        {
            _rewardVideoAd = rewardVideoAd;
            InitDefaultMethod();
        }

        // 设置默认方法
        private void InitDefaultMethod()
        {
            Android_MediationRewardVideoAdInteractionCallback interactionCallback = new Android_MediationRewardVideoAdInteractionCallback("com.ss.union.sdk.ad_mediation.type.LGMediationAdRewardVideoAd$InteractionCallback");
            _rewardVideoAd.Call("setInteractionCallback", interactionCallback);
        }

        /**
         * 展示激励视频广告
         */
        public override void showRewardVideoAd()
        {
            // The current activity is looked up on every show rather than stored.
            _rewardVideoAd.Call("showRewardVideoAd", AndroidObjectFactory.GetActivity());
        }
    }
}
