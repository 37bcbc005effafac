/*
 * Receives banner interaction calls from the Java side and relays each to a static event on
 * AbsMediationBannerAd. Every method posts the invocation through UnityDispatcher.PostTask rather
 * than raising the event on the calling Java thread, and the null-conditional Invoke makes a call
 * with no subscribers do nothing.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public class Android_MediationBannerAdInteractionCallback : AndroidJavaProxy
    {
        public Android_MediationBannerAdInteractionCallback(string javaInterface) : base(javaInterface)
        {
        }
        /**
        * Banner 广告打开详情回调
        */
        public void onAdOpened()
        {
            // The event is read inside the posted task, so a handler attached after the Java call
            // but before the task runs still receives it.
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationBannerAd.MediationBanner_OnWillPresentAdDetail_Interaction?.Invoke();
            });
        }

        /**
        * Banner 广告点击离开回调
        */
        public void onAdLeftApplication()
        {
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationBannerAd.Android_MediationBanner_OnLeftApplication_Interaction?.Invoke();
            });
        }

        /**
        * Banner 广告关闭（无入参方法）
        */
        public void onAdClosed()
        {
           UnityDispatcher.PostTask(() =>
            {
                // The Java close callback has no arguments, while this event takes two strings, so
                // it is raised with two empty strings.
                AbsMediationBannerAd.MediationBanner_OnDidClosed_Interaction?.Invoke("","");
            });
        }

        /**
        * Banner 广告点击回调
        */
        public void onAdClicked()
        {
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationBannerAd.MediationBanner_OnDidClick_Interaction?.Invoke();
            });
        }

        /**
        * Banner 广告展示回调
        */
        public void onAdShow()
        {
             UnityDispatcher.PostTask(() =>
            {
                AbsMediationBannerAd.MediationBanner_OnDidBecomeVisible_Interaction?.Invoke();
            });
        }
        
    }
}
