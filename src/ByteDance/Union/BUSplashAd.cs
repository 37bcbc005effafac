namespace ByteDance.Union
{
    /// <summary>
    /// The loaded splash ad handed to ISplashAdListener.OnSplashAdLoad.
    /// No code here reads its contents, so it has no members.
    /// </summary>
    public class BUSplashAd
    {
    }
}
