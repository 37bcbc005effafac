/*
 * Wraps a loaded Java full-screen video ad and exposes a single show call; the constructor
 * registers an interaction proxy right away, so events relayed to the static members of
 * AbsMediationFullScreenVideoAd are wired before the ad can be shown.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public class Android_MediationFullScreenVideoAd : AbsMediationFullScreenVideoAd
    {
        private AndroidJavaObject _androidFullScreenVideoAdObject;

        public Android_MediationFullScreenVideoAd(AndroidJavaObject androidFullScreenVideoAdObject)
        {
            _androidFullScreenVideoAdObject = androidFullScreenVideoAdObject;
            InitDefaultMethod();
        }

        // 设置默认方法
        private void InitDefaultMethod()
        {
            Android_MediationFullScreenVideoAdInteractionCallback interactionCallback = new Android_MediationFullScreenVideoAdInteractionCallback("com.ss.union.sdk.ad_mediation.type.LGMediationAdFullScreenVideoAd$InteractionCallback");
            _androidFullScreenVideoAdObject.Call("setInteractionCallback", interactionCallback);
        }

        public override void showFullScreenVideoAd()
        {
            // Showing needs the current activity, fetched at call time rather than stored.
            _androidFullScreenVideoAdObject.Call("showFullScreenVideoAd", AndroidObjectFactory.GetActivity());
        }
    }
}
