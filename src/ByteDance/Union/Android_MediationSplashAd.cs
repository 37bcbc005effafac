/*
 * Wraps a loaded Java splash ad so C# code can show it; the constructor registers a splash
 * interaction proxy before the wrapper is handed to any subscriber, so show, click, skip and
 * dismiss events are already relayed.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public class Android_MediationSplashAd : AbsMediationSplashAd
    {
        private AndroidJavaObject _androidSplashAdObject;

        public Android_MediationSplashAd(AndroidJavaObject androidSplashAdObject)
        {
            _androidSplashAdObject = androidSplashAdObject;
            InitDefaultMethod();
        }

        // 设置默认方法
        private void InitDefaultMethod()
        {
            Android_MediationSplashAdInteractionCallback interactionCallback = new Android_MediationSplashAdInteractionCallback("com.ss.union.sdk.ad_mediation.type.LGMediationAdSplashAd$InteractionCallback");
            _androidSplashAdObject.Call("setInteractionCallback", interactionCallback);
        }
        
        public override void showSplashAd()
        {
            _androidSplashAdObject.Call("showAd", AndroidObjectFactory.GetActivity());
        }
    }
}
