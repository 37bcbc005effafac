/*
 * Banner ad contract built on BaseMediationAd. Subclasses show the banner at an integer x, y
 * position and remove it. Static interaction callbacks are shared by all banners, and some carry
 * an iOS_ or Android_ prefix.
 */
using System;

namespace ByteDance.Union
{
  public abstract class AbsMediationBannerAd : BaseMediationAd
  {
    public static Action MediationBanner_OnDidBecomeVisible_Interaction;
    public static Action MediationBanner_OnWillPresentAdDetail_Interaction;
    public static Action iOS_MediationBanner_OnWillDismissAdDetail_Interaction;

    public static Action MediationBanner_OnDidClick_Interaction;

    /// <summary>
    /// Unlike the other banner callbacks, close hands two strings to its handler.
    /// </summary>
    public static Action<string,string> MediationBanner_OnDidClosed_Interaction;

    public static Action Android_MediationBanner_OnLeftApplication_Interaction;

    public abstract void showBannerAd(int  x, int y);


    public abstract void removeBannerAd();
  }
}
