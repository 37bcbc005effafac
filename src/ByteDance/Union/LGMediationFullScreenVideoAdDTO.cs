/*
 * Full-screen video load settings; the constructor presets the expected image size.
 */
using ByteDance.Union;
using UnityEngine;

namespace ByteDance.Union
{
    public class LGMediationFullScreenVideoAdDTO : LGMediationBaseConfigAdDTO
    {
        public LGMediationFullScreenVideoAdDTO() {
            // Defaults to a 1080 wide by 1920 high image size, which callers may overwrite.
            expectedImageSize = new LGMediationBaseConfigAdDTO.ExpectedImageSize(1080,1920);
        }
    }
}
