/*
 * Relays the full-screen video interaction callbacks from Java to the matching static events on
 * AbsMediationFullScreenVideoAd. Each method posts the invocation through UnityDispatcher.PostTask
 * instead of raising the event on the Java thread that called the proxy, and none of them passes
 * data. Because the events are static, every loaded full-screen ad raises the same events, so
 * subscribers cannot tell which ad an event came from.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public class Android_MediationFullScreenVideoAdInteractionCallback : AndroidJavaProxy
    {
        public Android_MediationFullScreenVideoAdInteractionCallback(string javaInterface) : base(javaInterface)
        {
        }
        
        /**
        * 全屏视频（插屏）广告展示回调
        */
        public void onFullVideoAdShow()
        {
            // The event is read inside the posted task, so handlers attached between the Java call
            // and the task run still receive it.
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationFullScreenVideoAd.
                    MediationFullScreenVideoAd_OnFullVideoAdShow_Interaction?.Invoke();
            });
        }


        /**
        * 全屏视频（插屏）广告点击回调
        */
        public void onFullVideoAdClick()
        {
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationFullScreenVideoAd.
                    MediationFullScreenVideoAd_OnFullVideoAdClick_Interaction?.Invoke();
            });
        }


        /**
        * 全屏视频（插屏）广告关闭回调
        */
        public void onFullVideoAdClosed()
        {
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationFullScreenVideoAd.
                    MediationFullScreenVideoAd_OnFullVideoAdClosed_Interaction?.Invoke();
            });
        }


        /**
        * 全屏视频（插屏）广告视频播放完成
        */
        public void onVideoComplete()
        {
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationFullScreenVideoAd.
                    MediationFullScreenVideoAd_OnVideoComplete_Interaction?.Invoke();
            });
        }


        /**
        * 全屏视频（插屏）广告视频出错
        */
        public void onVideoError()
        {
            // The Java callback supplies no error detail, so subscribers only learn that playback
            // failed.
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationFullScreenVideoAd.
                    MediationFullScreenVideoAd_OnVideoError_Interaction?.Invoke();
            });
        }


        /**
        * 全屏视频（插屏）广告跳过回调
        */
        public void onSkippedVideo()
        {
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnSkippedVideo_Interaction?.Invoke();
            });
        }
    }
}
