/*
 * Implements the Java splash load listener, raising Mediation_SplashAd_OnError for failures and
 * Mediation_SplashAd_OnSplashAdLoad with a wrapped ad for success, each through
 * UnityDispatcher.PostTask.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public class Android_MediationSplashAdLoadCallback : AndroidJavaProxy
    {
        public Android_MediationSplashAdLoadCallback(string javaInterface) : base(javaInterface)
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
                AbsMediationAdService.Mediation_SplashAd_OnError?.Invoke(code, message);
            });
        }

        /**
         * 广告加载超时
         */
        public void onTimeout()
        {
            // A timeout has no event of its own: it goes through onError with a fixed code and
            // message, so subscribers see it as a load error.
            onError(10003, "加载广告超时");
        }

        /**
         * 开屏广告加载成功
         */
        public void onSplashAdLoad(AndroidJavaObject ad)
        {
            Android_MediationSplashAd SplashAd = new Android_MediationSplashAd(ad);
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationAdService.Mediation_SplashAd_OnSplashAdLoad?.Invoke(SplashAd);
            });
        }
    }
} //end ByteDance.Union
