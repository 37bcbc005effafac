/*
 * Relays reward video interaction callbacks from Java to static events on
 * AbsMediationRewardVideoAd, posting every invocation through UnityDispatcher.PostTask instead of
 * raising it on the calling Java thread. Only the reward check carries data; the other callbacks
 * pass nothing. The events are static and shared by every loaded reward ad, so handlers attached
 * for one ad also fire for any other.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public class Android_MediationRewardVideoAdInteractionCallback : AndroidJavaProxy
    {
        public Android_MediationRewardVideoAdInteractionCallback(string javaInterface) : base(javaInterface)
        {
        }
        /**
        * 激励视频广告展示回调
        */
        public void onRewardedAdShow()
        {
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationRewardVideoAd.MediationRewardAd_OnRewardedAdShow_Interaction?.Invoke();
            });
        }


        /**
        * 激励视频广告点击回调
        */
        public void onRewardClick()
        {
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationRewardVideoAd.MediationRewardAd_OnRewardClick_Interaction?.Invoke();
            });
        }


        /**
        * 激励视频广告关闭回调
        */
        public void onRewardedAdClosed()
        {
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationRewardVideoAd.MediationRewardAd_OnRewardedAdClosed_Interaction?.Invoke();
            });
        }


        /**
        * 激励视频广告视频播放完成
        */
        public void onVideoComplete()
        {
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationRewardVideoAd.MediationRewardAd_OnVideoComplete_Interaction?.Invoke();
            });
        }


        /**
        * 激励视频广告视频出错
        */
        public void onVideoError()
        {
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationRewardVideoAd.MediationRewardAd_OnVideoError_Interaction?.Invoke();
            });
        }

        /**
        * 激励视频奖励校验
        */
        public void onRewardVerify(bool rewardVerify , float rewardAmount ,string rewardName)
        {
            // rewardVerify, rewardAmount and rewardName are captured by the closure and forwarded
            // unchanged; the amount arrives as a float even though the load DTO sets it as an int.
            UnityDispatcher.PostTask(() =>
            {
                AbsMediationRewardVideoAd.MediationRewardAd_OnRewardVerify_Interaction?.Invoke(rewardVerify,rewardAmount,rewardName);
            });
        }


        /**
        * 激励视频广告跳过回调, 广告播放跳过时回调
        */
        public void onSkippedVideo()
        {
            UnityDispatcher.PostTask(() =>
            {
                // The skip event is read from an Android-prefixed static member, unlike the other
                // events in this class.
                AbsMediationRewardVideoAd.Android_MediationRewardAd_onSkippedVideo_Interaction?.Invoke();
            });
        }
    }
}
