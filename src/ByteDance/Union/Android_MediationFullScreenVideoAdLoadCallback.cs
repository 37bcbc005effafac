/*
 * Implements the Java full-screen video load listener: failures forward their code and message,
 * and both the loaded and cached callbacks wrap the Java ad in a new
 * Android_MediationFullScreenVideoAd before raising their static events on AbsMediationAdService
 * through UnityDispatcher.PostTask.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public class Android_MediationFullScreenVideoAdLoadCallback : AndroidJavaProxy
    {
        public Android_MediationFullScreenVideoAdLoadCallback(string javaInterface) : base(javaInterface)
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
                AbsMediationAdService.Mediation_FullScreenVideoAd_OnError?.Invoke(code, message);
            });
        }

        /**
         * 全屏视频（插屏）广告加载成功回调
         */
        public void onFullVideoAdLoad(AndroidJavaObject ad)
        {
            // Wrapping happens on the Java callback thread, so the interaction proxy is attached
            // before the task is posted.
            Android_MediationFullScreenVideoAd fullScreenVideoAd = new Android_MediationFullScreenVideoAd(ad);
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationAdService.Mediation_FullScreenVideoAd_OnFullScreenVideoAdLoad?.Invoke(fullScreenVideoAd);
            });
        }

        /**
         * 全屏视频（插屏）广告缓存成功回调
         */
        public void onFullVideoCached(AndroidJavaObject ad)
        {
            // This builds a separate wrapper from the one made in onFullVideoAdLoad, so the cached
            // event delivers a different C# instance, and its constructor calls
            // setInteractionCallback on the Java ad again.
            Android_MediationFullScreenVideoAd fullScreenVideoAd = new Android_MediationFullScreenVideoAd(ad);
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationAdService.Mediation_FullScreenVideoAd_OnFullScreenVideoAdCached?.Invoke(fullScreenVideoAd);
            });
        }
    }
} //end ByteDance.Union
