/*
 * Holds the SDK version string as a compile-time constant.
 */
namespace ByteDance.Union
{
    public class LGSDKVersion
    {
        public const string SDK_VERSION = "1.7.0.3";
    }
}
