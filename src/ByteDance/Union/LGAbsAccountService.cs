/*
 * Account service contract: subclasses set up listeners, and results arrive through static login
 * success and failure callbacks keyed by login type.
 */
using System;
using ByteDance.Union;

namespace ByteDance.Union
{
    public abstract class LGAbsAccountService {
        public static Action<LGUser,LGApiLoginType> Login_Success_Callback;
        public static Action<LGSDKBaseResult,LGApiLoginType> Login_Fail_Callback;
        public abstract void InitListener();
        
    }
}
