/*
 * Implements the Java banner load listener: a failure forwards its code and message to
 * Mediation_BannerAd_OnError, and a success wraps the Java ad before raising
 * Mediation_Banner_OnBannerAdLoad via UnityDispatcher.PostTask.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public class Android_MediationBannerAdLoadCallback : AndroidJavaProxy
    {
        public Android_MediationBannerAdLoadCallback(string javaInterface) : base(javaInterface)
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
                AbsMediationAdService.Mediation_BannerAd_OnError?.Invoke(code, message);
            });
        }

        /**
         * banner 广告加载成功回调
         */
        public void onBannerAdLoad(AndroidJavaObject ad)
        {
            // Built on the calling Java thread before posting, so the interaction proxy is
            // registered before any subscriber receives the ad.
            Android_MediationBannerAd bannerAd = new Android_MediationBannerAd(ad);
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationAdService.Mediation_Banner_OnBannerAdLoad?.Invoke(bannerAd);
            });
        }


    }
}
