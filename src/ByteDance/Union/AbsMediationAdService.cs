/*
 * Defines a mediation ad service contract with one abstract load method per ad format (reward
 * video, full-screen video, splash, banner), each taking that format's DTO. Results come back
 * through static Action fields rather than return values, one error callback per format plus one
 * or two load callbacks that hand over the typed ad object. Because the fields are static, every
 * subclass instance shares them. Plain assignment replaces any earlier handler, while += keeps it.
 */
using System;

namespace ByteDance.Union
{
  public abstract class AbsMediationAdService
  {
    /// <summary>
    /// Each format has its own error callback with an int and a string, so a handler set here never
    /// sees banner or splash errors.
    /// </summary>
    public static Action<int, string> Mediation_RewardVideoAd_OnError;
    public static Action<AbsMediationRewardVideoAd> Mediation_RewardVideoAd_OnRewardVideoAdLoad;
    public static Action<AbsMediationRewardVideoAd> Mediation_RewardVideoAd_OnRewardVideoAdCached;

    public static Action<int, string> Mediation_FullScreenVideoAd_OnError;
    public static Action<AbsMediationFullScreenVideoAd> Mediation_FullScreenVideoAd_OnFullScreenVideoAdLoad;
    public static Action<AbsMediationFullScreenVideoAd> Mediation_FullScreenVideoAd_OnFullScreenVideoAdCached;

    public static Action<int, string> Mediation_SplashAd_OnError;
    public static Action<AbsMediationSplashAd> Mediation_SplashAd_OnSplashAdLoad;

    public static Action<int, string> Mediation_BannerAd_OnError;
    public static Action<AbsMediationBannerAd> Mediation_Banner_OnBannerAdLoad;

    public abstract void LoadRewardVideoAd(LGMediationRewardVideoAdDTO mediationRewardVideoAdDto);

    public abstract void LoadFullScreenVideoAd(LGMediationFullScreenVideoAdDTO mediationFullScreenVideoAdDto);

    public abstract void LoadSplashAd(LGMediationSplashAdDTO mediationSplashAdDto);

    public abstract void LoadBannerAd(LGMediationBannerAdDTO mediationBannerAdDto);
  }
}
