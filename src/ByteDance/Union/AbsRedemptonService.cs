using System;

namespace ByteDance.Union
{
    /// <summary>
    /// Gift-code service. Inquire and Confirm return nothing; results arrive through these static
    /// actions, shared by every implementation, on the main thread. Success carries the SDK's JSON
    /// text, failure a code and a message.
    /// </summary>
    public abstract class AbsRedemptonService
    {
        public static Action<string> Redemption_Inquire_OnSuccess;
        public static Action<int, string> Redemption_Inquire_OnFail;

        public static Action<string> Redemption_Confirm_OnSuccess;
        public static Action<int, string> Redemption_Confirm_OnFail;

        public abstract void InquireRedeemCode(string code);

        public abstract void ConfirmRedeemCode(string code);
    }
}
