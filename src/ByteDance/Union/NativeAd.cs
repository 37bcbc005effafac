namespace ByteDance.Union
{
    /// <summary>
    /// The loaded native ad handed to INativeAdListener.OnNativeAdLoad.
    /// No code here reads its contents, so it has no members.
    /// </summary>
    public class NativeAd
    {
    }
}
