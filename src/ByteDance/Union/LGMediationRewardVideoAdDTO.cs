/*
 * Reward video load settings: user ID, reward name, reward amount and extra media data, with a
 * preset 1080 by 1920 expected image size.
 */
using ByteDance.Union;
using UnityEngine;

namespace ByteDance.Union
{
    public class LGMediationRewardVideoAdDTO : LGMediationBaseConfigAdDTO
    {
        public string userID;
        public string rewardName;
        public int rewardAmount;
        public string mediaExtra;

        public LGMediationRewardVideoAdDTO() {
            expectedImageSize = new LGMediationBaseConfigAdDTO.ExpectedImageSize(1080,1920);
        }
    }
}
