/*
 * Converts the C# ad request DTOs into instances of the Java DTO classes that the mediation
 * service expects. Every public method first calls CreateAndSetBaseAndroidJavaObject, which
 * creates the named Java class through its no-argument constructor and copies the shared base
 * settings, then sets the fields specific to its format. Values are written straight into Java
 * fields by name, so each field name and type here must match the Java class exactly; a mismatch
 * surfaces only at runtime. The full-screen DTO needs nothing beyond the base settings.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public static class CSharpParamsToAndroidJavaObjectHelper
    {
        public static AndroidJavaObject MediationFullScreenVideoAdDTO(
            LGMediationFullScreenVideoAdDTO cSharpFullScreenVideoAdDto)
        {
            AndroidJavaObject fullScreenVideoAdDTOJavaObject = CreateAndSetBaseAndroidJavaObject(
                "com.ss.union.sdk.ad_mediation.dto.LGMediationAdFullScreenVideoAdDTO", cSharpFullScreenVideoAdDto);
            return fullScreenVideoAdDTOJavaObject;
        }


        /// <summary>
        /// Reward fields are set after the base ones; rewardAmount is sent as an int.
        /// </summary>
        public static AndroidJavaObject MediationRewardVideoAdDTO(LGMediationRewardVideoAdDTO cSharpRewardVideoAdDto)
        {
            AndroidJavaObject rewardVideoAdDTOJavaObject = CreateAndSetBaseAndroidJavaObject(
                "com.ss.union.sdk.ad_mediation.dto.LGMediationAdRewardVideoAdDTO", cSharpRewardVideoAdDto);
            // 用户ID
            rewardVideoAdDTOJavaObject.Set<string>("userID", cSharpRewardVideoAdDto.userID);
            // 奖励名称
            rewardVideoAdDTOJavaObject.Set<string>("rewardName", cSharpRewardVideoAdDto.rewardName);
            // 奖励数量
            rewardVideoAdDTOJavaObject.Set<int>("rewardAmount", cSharpRewardVideoAdDto.rewardAmount);
            // 媒体透传字段
            rewardVideoAdDTOJavaObject.Set<string>("mediaExtra", cSharpRewardVideoAdDto.mediaExtra);
            
            return rewardVideoAdDTOJavaObject;
        }

        public static AndroidJavaObject MediationBannerAdDTO(LGMediationBannerAdDTO cSharpBannerAdDto)
        {
            AndroidJavaObject bannerAdDTOJavaObject = CreateAndSetBaseAndroidJavaObject(
                "com.ss.union.sdk.ad_mediation.dto.LGMediationAdNativeBannerAdDTO", cSharpBannerAdDto);
            // refreshTime and allowShowCloseBtn are copied as-is; the Java class used is the
            // native banner DTO.
            bannerAdDTOJavaObject.Set<int>("refreshTime", cSharpBannerAdDto.refreshTime);
            bannerAdDTOJavaObject.Set<bool>("allowShowCloseBtn", cSharpBannerAdDto.allowShowCloseBtn);
            return bannerAdDTOJavaObject;
        }

        public static AndroidJavaObject MediationSplashAdDTO(LGMediationSplashAdDTO cSharpSplashAdDto)
        {
            AndroidJavaObject splashAdDtoJavaObject = CreateAndSetBaseAndroidJavaObject(
                "com.ss.union.sdk.ad_mediation.dto.LGMediationAdSplashAdDTO", cSharpSplashAdDto);
            splashAdDtoJavaObject.Set<int>("timeOut", cSharpSplashAdDto.timeOut);
            // The C# field defaultCodeId lands in the Java field defaultAdRitId; the names differ
            // on the two sides.
            splashAdDtoJavaObject.Set<string>("defaultAdRitId", cSharpSplashAdDto.defaultCodeId);
            return splashAdDtoJavaObject;
        }

        private static AndroidJavaObject CreateAndSetBaseAndroidJavaObject(string className,
            LGMediationBaseConfigAdDTO baseConfigAdDto)
        {
            AndroidJavaObject resultJavaObject = new AndroidJavaObject(className);
            // Every DTO carries the current activity as its context, taken when the DTO is built.
            resultJavaObject.Set<AndroidJavaObject>("context", AndroidObjectFactory.GetActivity());
            resultJavaObject.Set<string>("codeID", baseConfigAdDto.codeId);
            // When no image size is set, the Java field keeps whatever default its class gives it;
            // otherwise a nested Java size object is built from Width and Height.
            if (baseConfigAdDto.expectedImageSize != null)
            {
                AndroidJavaObject expectedImageSizeJavaObject =
                    new AndroidJavaObject(
                        "com.ss.union.sdk.ad_mediation.dto.LGMediationAdBaseConfigAdDTO$ExpectedImageSize",
                        baseConfigAdDto.expectedImageSize.Width, baseConfigAdDto.expectedImageSize.Height);
                resultJavaObject.Set<AndroidJavaObject>("expectedImageSize", expectedImageSizeJavaObject);
            }
            resultJavaObject.Set<bool>("supDeepLink", baseConfigAdDto.supDeepLink);
            resultJavaObject.Set<int>("requestAdCount", baseConfigAdDto.requestAdCount);
            resultJavaObject.Set<int>("videoPlayOrientation", baseConfigAdDto.videoPlayOrientation);
            // The express flag is not a field: it is applied by calling setCurrentIsExpressAd, and
            // only when true, so false leaves the Java default.
            if (baseConfigAdDto.isExpressAd)
            {
                resultJavaObject.Call("setCurrentIsExpressAd");
            }

            return resultJavaObject;
        }
    }
}
