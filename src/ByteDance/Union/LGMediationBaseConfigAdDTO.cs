/*
 * Shared load settings for mediation ads: express flag, per-platform ad IDs, orientation,
 * deep-link support, request count and an expected image size. The protected constructor limits
 * creation to subclasses.
 */
namespace ByteDance.Union
{
public class LGMediationBaseConfigAdDTO
{
    public const int ORIENTATION_VERTICAL = 1;
    public const int ORIENTATION_HORIZONTAL = 2;

    public bool isExpressAd;
    public string android_AdId;
    public string ios_AdId;

    /// <summary>
    /// The default of 2 equals ORIENTATION_HORIZONTAL; set ORIENTATION_VERTICAL (1) for portrait
    /// playback.
    /// </summary>
    public int videoPlayOrientation = 2;
    public bool supDeepLink = true;
    public int  requestAdCount = 1;

    protected LGMediationBaseConfigAdDTO() {
    }

    /// <summary>
    /// Reads only android_AdId, so it stays null until that field is set, even when ios_AdId is
    /// filled.
    /// </summary>
    public string codeId {
        get {
            return android_AdId;
        }
    }
    public ExpectedImageSize expectedImageSize;

    public class ExpectedImageSize
    {
        public  int Width { get; set; }
        public  int Height { get; set; }

        public ExpectedImageSize(int width, int height) {
            Width = width;
            Height = height;
        }
    }
}
}
