/*
 * Relays the splash ad's exposure, click, skip and dismiss callbacks from Java to static events on
 * AbsMediationSplashAd. Each method only posts the invocation through UnityDispatcher.PostTask,
 * and the null-conditional Invoke makes an event with no subscribers a no-op; no callback passes
 * data.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public class Android_MediationSplashAdInteractionCallback : AndroidJavaProxy
    {
        public Android_MediationSplashAdInteractionCallback(string javaInterface) : base(javaInterface)
        {
        }
        
        
        /**
        * 开屏广告曝光回调
        */
        public void onAdShow()
        {
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationSplashAd.MediationSplashAd_OnWillVisible_Interaction?.Invoke();
            });
        }


        /**
        * 开屏广告点击回调
        */
        public void onAdClicked()
        {
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationSplashAd.MediationSplashAd_OnDidClick_Interaction?.Invoke();
            });
        }


        /**
        * 点击开屏广告跳过按钮回调
        */
        public void onAdSkip()
        {
            UnityDispatcher.PostTask(() =>
            {
                // Skipping has its own event; it is not reported through the close event unless
                // the Java side also calls onAdDismiss.
                AbsMediationSplashAd.Android_MediationSplashAd_OnSkipClick_Interaction?.Invoke();
            });
        }


        /**
        * 开屏广告关闭回调
        */
        public void onAdDismiss()
        {
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationSplashAd.MediationSplashAd_OnDidClose_Interaction?.Invoke();
            });
        }
        
    }
}
