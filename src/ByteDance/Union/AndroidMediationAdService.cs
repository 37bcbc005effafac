/*
 * Starts ad loads for four ad formats on Android by forwarding each request to a Java mediation
 * service object obtained once in the constructor. Each Load method converts its C# DTO into a
 * Java DTO through CSharpParamsToAndroidJavaObjectHelper, creates a matching load-callback proxy,
 * and calls the Java load method with the current activity, the DTO and the proxy. Results arrive
 * later: the proxy wraps the loaded Java ad in a C# ad object and raises the static load or error
 * events on AbsMediationAdService.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public class AndroidMediationAdService : AbsMediationAdService
    {
        private AndroidJavaObject _mediationService;
        public AndroidMediationAdService()
        {
            // Fetched once per instance; all four Load methods reuse this reference, so they
            // depend on the static getter having returned a usable object.
            _mediationService = AndroidObjectFactory.LGSDK.CallStatic<AndroidJavaObject>("getMediationAdService");
        }

        public override void LoadRewardVideoAd(LGMediationRewardVideoAdDTO mediationRewardVideoAdDto)
        {
            var mediationRewardVideoAdDtoJavaObject =
                    CSharpParamsToAndroidJavaObjectHelper.MediationRewardVideoAdDTO(mediationRewardVideoAdDto);
                // The proxy implements the Java listener interface named in the string; the Java
                // side calls its onError or load methods, which raise the reward-video events on
                // AbsMediationAdService.
                Android_MediationRewardVideoAdLoadCallback rewardVideoAdLoadCallback = new Android_MediationRewardVideoAdLoadCallback("com.ss.union.sdk.ad_mediation.LGMediationAdService$MediationRewardVideoAdListener");
                // The DTO is converted before this call because the conversion itself reads the
                // current activity into the Java DTO's context field.
                _mediationService.Call("loadRewardVideoAd", AndroidObjectFactory.GetActivity(),
                    mediationRewardVideoAdDtoJavaObject, rewardVideoAdLoadCallback);
        }

        public override void LoadFullScreenVideoAd(LGMediationFullScreenVideoAdDTO mediationFullScreenVideoAdDto)
        {
            var mediationFullScreenVideoDtoJavaObject =
                CSharpParamsToAndroidJavaObjectHelper.MediationFullScreenVideoAdDTO(
                    mediationFullScreenVideoAdDto);
            Android_MediationFullScreenVideoAdLoadCallback fullScreenVideoAdLoadCallback = new Android_MediationFullScreenVideoAdLoadCallback("com.ss.union.sdk.ad_mediation.LGMediationAdService$MediationFullScreenVideoAdListener");
            _mediationService.Call("loadFullScreenVideoAd", AndroidObjectFactory.GetActivity(),
                mediationFullScreenVideoDtoJavaObject, fullScreenVideoAdLoadCallback);
        }

        public override void LoadSplashAd(LGMediationSplashAdDTO mediationSplashAdDto)
        {
            var mediationSplashAdDtoJavaObject =
                CSharpParamsToAndroidJavaObjectHelper.MediationSplashAdDTO(mediationSplashAdDto);
            Android_MediationSplashAdLoadCallback splashAdLoadCallback = new Android_MediationSplashAdLoadCallback("com.ss.union.sdk.ad_mediation.LGMediationAdService$MediationSplashAdListener");
            _mediationService.Call("loadSplashAd", AndroidObjectFactory.GetActivity(),
                mediationSplashAdDtoJavaObject, splashAdLoadCallback);
        }

        public override void LoadBannerAd(LGMediationBannerAdDTO mediationBannerAdDto)
        {
            var mediationBannerAdDtoJavaObject =
                CSharpParamsToAndroidJavaObjectHelper.MediationBannerAdDTO(mediationBannerAdDto);
            Android_MediationBannerAdLoadCallback bannerAdLoadCallback = new Android_MediationBannerAdLoadCallback("com.ss.union.sdk.ad_mediation.LGMediationAdService$MediationBannerAdListener");

            _mediationService.Call("loadBannerAd", AndroidObjectFactory.GetActivity(),
                mediationBannerAdDtoJavaObject, bannerAdLoadCallback);
        }
    }
}
