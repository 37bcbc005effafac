/*
 * Banner load settings: adds a refresh time and a close-button flag to the shared mediation
 * config.
 */
namespace ByteDance.Union
{
public class LGMediationBannerAdDTO: LGMediationBaseConfigAdDTO{
    
    public int refreshTime;
    public bool allowShowCloseBtn;
}
}
