using System.Collections.Generic;

namespace ByteDance.Union
{
    /// <summary>
    /// Entry of the LightGame SDK. Init starts it; the start completes on a later frame: the
    /// privacy policy callback is asked for the permissions the game wants (the player has agreed
    /// to the policy), then every init callback hears OnInitSuccess. The game reaches the instance
    /// through LightGameSdkHelper.LightGameSDK.
    /// </summary>
    public class LightGameSDK
    {
        private ILGPrivacyPolicyCallback _privacyPolicyCallback;
        private readonly List<ILGSdkInitCallback> _initCallbacks = new List<ILGSdkInitCallback>();
        private bool _inited;

        internal LightGameSDK()
        {
        }

        /// <summary>
        /// Each call starts the SDK anew (a new login scene): callbacks added earlier are dropped,
        /// and those added from now on hear how this start ends.
        /// </summary>
        public static void Init(LightGameConfig config)
        {
            LightGameSDK sdk = LightGameSdkHelper.LightGameSDK;
            Log.D("Init " + config);
            sdk._inited = false;
            sdk._initCallbacks.Clear();
            UnityDispatcher.PostTask(sdk.OnInitFinished);
        }

        public void SetPrivacyPolicyCallback(ILGPrivacyPolicyCallback callback)
        {
            _privacyPolicyCallback = callback;
        }

        /// <summary>
        /// A callback added after the start completed hears OnInitSuccess on a later frame too.
        /// </summary>
        public void AddSdkInitCallback(ILGSdkInitCallback callback)
        {
            _initCallbacks.Add(callback);
            if (_inited)
            {
                UnityDispatcher.PostTask(callback.OnInitSuccess);
            }
        }

        private void OnInitFinished()
        {
            if (_privacyPolicyCallback != null)
            {
                string[] permissions = _privacyPolicyCallback.onUserAgree();
                Log.D("Privacy policy agreed, permissions granted: " + string.Join(", ", permissions));
            }
            _inited = true;
            foreach (ILGSdkInitCallback callback in _initCallbacks.ToArray())
            {
                callback.OnInitSuccess();
            }
        }
    }
}
