/*
 * Wraps a loaded Java banner ad so C# code can show it at a position and remove it; construction
 * immediately registers an interaction proxy that relays banner events to static events on
 * AbsMediationBannerAd.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public class Android_MediationBannerAd : AbsMediationBannerAd
    {
        private AndroidJavaObject _androidBannerAdObject;
        public Android_MediationBannerAd(AndroidJavaObject androidBannerAdObject)
        {
            _androidBannerAdObject = androidBannerAdObject;
            InitDefaultMethod();
        }
        // 设置默认方法
        private void InitDefaultMethod()
        {
            Android_MediationBannerAdInteractionCallback interactionCallback = new Android_MediationBannerAdInteractionCallback("com.ss.union.sdk.ad_mediation.type.LGMediationAdBannerAd$InteractionCallback");
            _androidBannerAdObject.Call("setInteractionCallback", interactionCallback);
        }

        /// <summary>
        /// Showing needs the current activity, looked up at call time; x and y default to 0 and are
        /// passed unchanged.
        /// </summary>
        public override void showBannerAd(int x = 0, int y = 0)
        {
            _androidBannerAdObject.Call("show", AndroidObjectFactory.GetActivity(), x, y);
        }

        public override void removeBannerAd()
        {
            _androidBannerAdObject.Call("remove");
        }
        
    }
}
