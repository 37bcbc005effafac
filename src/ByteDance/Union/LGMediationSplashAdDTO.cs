namespace ByteDance.Union
{
    public class LGMediationSplashAdDTO : LGMediationBaseConfigAdDTO
    {
        /// <summary>
        /// Load time limit, handed to Java as timeOut. Left at 0 unless the caller sets it.
        /// </summary>
        public int timeOut;
        /// <summary>
        /// Fallback code id, handed to Java as defaultAdRitId.
        /// </summary>
        public string defaultCodeId;

        /// <summary>
        /// Same 1080 by 1920 default as the reward and full-screen DTOs, so the base fields can be
        /// copied to Java without a null image size.
        /// </summary>
        public LGMediationSplashAdDTO() {
            expectedImageSize = new LGMediationBaseConfigAdDTO.ExpectedImageSize(1080,1920);
        }
    }
}
