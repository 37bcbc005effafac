using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// Proxy for the Java LGRedemptionCodeInquireCallback. Each answer is posted to the main
    /// thread and raised through the static actions on AbsRedemptonService.
    /// </summary>
    public class Android_RedemptionInquireCallback : AndroidJavaProxy
    {
        public Android_RedemptionInquireCallback(string javaInterface) : base(javaInterface)
        {
        }

        /**
         * 查询兑换码成功
         * json String    兑换码信息
         */
        public void onSuccess(string json)
        {
            UnityDispatcher.PostTask(() =>
            {
                AbsRedemptonService.Redemption_Inquire_OnSuccess?.Invoke(json);
            });
        }

        /**
         * 查询兑换码失败
         * code int       错误码
         * message String 失败描述
         */
        public void onFail(int code, string message)
        {
            UnityDispatcher.PostTask(() =>
            {
                AbsRedemptonService.Redemption_Inquire_OnFail?.Invoke(code, message);
            });
        }
    }
}
