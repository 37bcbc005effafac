/*
 * Implements the Java reward video load listener: an error forwards its code and message to
 * Mediation_RewardVideoAd_OnError, while the loaded and cached callbacks each wrap the Java ad and
 * raise their own static event on AbsMediationAdService through UnityDispatcher.PostTask.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public class Android_MediationRewardVideoAdLoadCallback : AndroidJavaProxy
    {
        public Android_MediationRewardVideoAdLoadCallback(string javaInterface) : base(javaInterface)
        {
        }

        /**
         * 加载广告失败的回调
         * code int          蓝广错误码
         * message String    广告失败描述
         */
        public void onError(int code, string message)
        {
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationAdService.Mediation_RewardVideoAd_OnError?.Invoke(code, message);
            });
        }

        /**
         * 激励广告加载成功回调
         */
        public void onRewardVideoAdLoad(AndroidJavaObject ad)
        {
            // Wrapping happens here on the Java callback thread, which attaches the interaction
            // proxy before the task is posted.
            Android_MediationRewardVideoAd rewardVideoAd = new Android_MediationRewardVideoAd(ad);
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationAdService.Mediation_RewardVideoAd_OnRewardVideoAdLoad?.Invoke(rewardVideoAd);
            });
        }

        /**
         * 激励广告缓存成功回调
         */
        public void onRewardVideoCached(AndroidJavaObject ad)
        {
            // A new wrapper, separate from the loaded one, so the cached event passes a different
            // instance and re-registers the interaction proxy.
            Android_MediationRewardVideoAd rewardVideoAd = new Android_MediationRewardVideoAd(ad);
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationAdService.Mediation_RewardVideoAd_OnRewardVideoAdCached?.Invoke(rewardVideoAd);
            });
        }
    }
}
