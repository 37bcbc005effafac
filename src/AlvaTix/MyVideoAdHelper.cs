/*
 * Wraps the ByteDance Union SDK's rewarded video ads. The constructor creates an AdNative,
 * requests Android permissions and starts loading an ad for the given slot id. Load results arrive
 * in RewardVideoAdListener, which attaches a RewardAdInteractionListener and stores the ad. Each
 * stage is reported to the caller's AdCallBack as an int code. show plays a stored ad, or loads
 * one and plays it when it arrives. On close, the stored ad is dropped and the next one is
 * preloaded.
 */
using ByteDance.Union;
using UnityEngine;
using UnityEngine.UI;
using AlvaTix;

namespace AlvaTix
{
    //显示视频广告
    public class MyVideoAdHelper
    {

        public AdNative adNative;
        public RewardVideoAd rewardAd;
        private ExpressRewardVideoAd expressRewardVideoId;
        private string posId;
        /// <summary>
        /// Codes sent to the callback: 1 when loaded, 2 when shown, 3 on a load or playback error,
        /// 4 on a bar click, 5 when closed and 6 when the video completes.
        /// </summary>
        public delegate void AdCallBack(int iResult);
        private AdCallBack adCb;
        public MyVideoAdHelper(string posId, AdCallBack xx)
        {
            this.adCb = xx;
            // This is true for every new instance, because the field starts null, so each helper
            // creates its own AdNative.
            if (adNative == null)
            {
                adNative = SDK.CreateAdNative();
                // 请求Android所需权限
                SDK.RequestPermissionIfNecessary();
            }
            this.posId = posId;
            this.doLoadAd();
        }

        private bool bLoadedShow;
        public void doLoadAd()
        {
            // While a loaded rewardAd is held, no second load is started; only rewardAd is checked
            // here, not the express ad.
            if (this.rewardAd != null) {
                return;
            }
            var adSlot = new AdSlot.Builder()
                .SetCodeId(posId)
                .SetSupportDeepLink(true)
                .SetImageAcceptedSize(1080, 1920)
                .SetExpressViewAcceptedSize(Screen.width, Screen.height)
                .SetRewardName("金币") // 奖励的名称
                .SetRewardAmount(1)    // 奖励的数量
                .SetUserID(GameUtils.getUUID())   // 用户id,必传参数
                .SetMediaExtra("media_extra") //附加参数，可选
                .SetOrientation(AdOrientation.Horizontal) //必填参数，期望视频的播放方向
                .Build();

            this.adNative.LoadRewardVideoAd(adSlot, new RewardVideoAdListener(this));
        }

        public void show()
        {
            // When no ad is ready, bLoadedShow is set so that whichever load callback arrives next
            // plays the ad at once.
            if (this.rewardAd == null) {// 加载失败或者还没准备好
                this.doLoadAd();
                bLoadedShow = true;
                return;
            } else {
                this.rewardAd.ShowRewardVideoAd();
            }
        }

        private sealed class RewardVideoAdListener : IRewardVideoAdListener
        {
            public MyVideoAdHelper myVideoAdHelper;
            public AdCallBack adCb;
            public RewardVideoAdListener(MyVideoAdHelper myVideoAdHelper)
            {
                this.myVideoAdHelper = myVideoAdHelper;
                this.adCb = myVideoAdHelper.adCb;
            }

            public void OnError(int code, string message)
            {
                adCb.Invoke(3);
                // Clearing the pending show means a later successful load does not start playback
                // on its own.
                myVideoAdHelper.bLoadedShow = false;
            }

            public void OnRewardVideoAdLoad(RewardVideoAd ad)
            {
                adCb.Invoke(1);
                ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(myVideoAdHelper));
                // Storing the ad makes doLoadAd skip further loads until OnAdClose clears it
                // again.
                myVideoAdHelper.rewardAd = ad;
                if (myVideoAdHelper.bLoadedShow) {
                    myVideoAdHelper.bLoadedShow = false;
                    UnityEngine.Debug.LogError ("进入了播放1");
                    myVideoAdHelper.rewardAd.ShowRewardVideoAd ();
                }
            }

            public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
            {
                adCb.Invoke(1);
                ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(myVideoAdHelper));
                myVideoAdHelper.expressRewardVideoId = ad;
                if (myVideoAdHelper.bLoadedShow) {
                    myVideoAdHelper.bLoadedShow = false;
                    UnityEngine.Debug.LogError ("进入了播放2");
                    myVideoAdHelper.expressRewardVideoId.ShowRewardVideoAd ();
                }
            }

            public void OnRewardVideoCached()
            {
                Debug.Log("OnRewardVideoCached");
                // The cached flag is set on whichever ad objects are stored at that moment.
                if (myVideoAdHelper.rewardAd != null) {
                    myVideoAdHelper.rewardAd.IsDownloaded = true;
                }
                if (myVideoAdHelper.expressRewardVideoId != null) {
                    myVideoAdHelper.expressRewardVideoId.IsDownloaded = true;
                }
            }
        }

        private sealed class RewardAdInteractionListener : IRewardAdInteractionListener
        {
            private AdCallBack adCb;
            public MyVideoAdHelper myVideoAdHelper;
            public RewardAdInteractionListener(MyVideoAdHelper myVideoAdHelper)
            {
                this.myVideoAdHelper = myVideoAdHelper;
                this.adCb = myVideoAdHelper.adCb;
            }

            public void OnAdShow()
            {
                adCb.Invoke(2);
            }

            public void OnAdVideoBarClick()
            {
                adCb.Invoke(4);
            }

            public void OnAdClose()
            {
                adCb.Invoke(5);
                // rewardAd must be cleared before doLoadAd, otherwise doLoadAd returns early and
                // no next ad is preloaded.
                myVideoAdHelper.rewardAd = null;
                myVideoAdHelper.doLoadAd();
            }

            public void OnVideoComplete()
            {
                adCb.Invoke(6);
            }

            public void OnVideoError()
            {
                adCb.Invoke(3);
            }

            public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName) {

            }
        }
    }

}
