/*
 * Holds app credentials for three one-key login providers, each set as a pair through chainable
 * setters.
 */
using ByteDance.Union;
using UnityEngine;

namespace ByteDance.Union
{
    public class LGOneKeyLoginConfig
    {
        public string mCMAppId;
        public string mCMAppKey;
        public string mCTAppKey;
        public string mCTAppSecret;
        public string mCUAppKey;
        public string mCUAppSecret;

        /// <summary>
        /// Each setter returns this, so calls chain, for example new
        /// LGOneKeyLoginConfig().setCMSetting(id, key).setCUSetting(key, secret), and the result
        /// holds both pairs while the CT pair stays null.
        /// </summary>
        public LGOneKeyLoginConfig setCMSetting(string mCMAppId,string mCMAppKey)
        {
            this.mCMAppId = mCMAppId;
            this.mCMAppKey = mCMAppKey;
            return this;
        }
        
        public LGOneKeyLoginConfig setCTSetting(string mCTAppKey,string mCTAppSecret)
        {
            this.mCTAppKey = mCTAppKey;
            this.mCTAppSecret = mCTAppSecret;
            return this;
        }
        
        public LGOneKeyLoginConfig setCUSetting(string mCUAppKey,string mCUAppSecret)
        {
            this.mCUAppKey = mCUAppKey;
            this.mCUAppSecret = mCUAppSecret;
            return this;
        }
    }
}
