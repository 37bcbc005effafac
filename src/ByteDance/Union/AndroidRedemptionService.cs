/*
 * Sends redeem-code inquiry and confirmation requests to a Java redemption service fetched once in
 * the constructor. Both methods follow one pattern: bail out with a logged error if the service is
 * missing, otherwise post a runnable to the activity's UI thread that creates a callback proxy and
 * makes the Java call.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public class AndroidRedemptionService : AbsRedemptonService
    {
        private AndroidJavaObject RedemptionServiceJavaObject;


        public AndroidRedemptionService()
        {
            RedemptionServiceJavaObject = AndroidObjectFactory.LGSDK.CallStatic<AndroidJavaObject>("getRedemptionService");
        }

        public override void InquireRedeemCode(string code)
        {
            // When the service is null no callback proxy is created, so no result event ever
            // follows this call.
            if (RedemptionServiceJavaObject == null)
            {
                UnityEngine.Debug.LogError("RedemptionServiceJavaObject null, return");
                return;
            }

            // The proxy and the Java call are built inside the runnable, so both happen on the
            // Android UI thread; code is captured by the closure.
            AndroidJavaRunnable runnable = () =>
            {
                Android_RedemptionInquireCallback androidCallback = new Android_RedemptionInquireCallback("com.ss.union.sdk.redeemcode.LGRedemptionCodeInquireCallback");
                RedemptionServiceJavaObject.Call("inquireRedeemCode", code, androidCallback);
            };
            AndroidObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }

        public override void ConfirmRedeemCode(string code)
        {
            if (RedemptionServiceJavaObject == null)
            {
                UnityEngine.Debug.LogError("RedemptionServiceJavaObject null, return");
                return;
            }

            AndroidJavaRunnable runnable = () =>
            {
                Android_RedemptionConfirmCallback androidCallback = new Android_RedemptionConfirmCallback("com.ss.union.sdk.redeemcode.LGRedemptionCodeConfirmCallback");
                RedemptionServiceJavaObject.Call("confirmRedeemCode", code, androidCallback);
            };
            AndroidObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }
        

    }
}
