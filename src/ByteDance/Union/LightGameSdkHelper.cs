namespace ByteDance.Union
{
    /// <summary>
    /// Holds the one LightGameSDK instance that the game registers its callbacks on.
    /// </summary>
    public static class LightGameSdkHelper
    {
        public static readonly LightGameSDK LightGameSDK = new LightGameSDK();
    }
}
