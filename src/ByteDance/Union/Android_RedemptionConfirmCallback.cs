using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// Proxy for the Java LGRedemptionCodeConfirmCallback. Each answer is posted to the main
    /// thread and raised through the static actions on AbsRedemptonService.
    /// </summary>
    public class Android_RedemptionConfirmCallback : AndroidJavaProxy
    {
        public Android_RedemptionConfirmCallback(string javaInterface) : base(javaInterface)
        {
        }

        /**
         * 兑换成功
         * json String    兑换结果
         */
        public void onSuccess(string json)
        {
            UnityDispatcher.PostTask(() =>
            {
                AbsRedemptonService.Redemption_Confirm_OnSuccess?.Invoke(json);
            });
        }

        /**
         * 兑换失败
         * code int       错误码
         * message String 失败描述
         */
        public void onFail(int code, string message)
        {
            UnityDispatcher.PostTask(() =>
            {
                AbsRedemptonService.Redemption_Confirm_OnFail?.Invoke(code, message);
            });
        }
    }
}
