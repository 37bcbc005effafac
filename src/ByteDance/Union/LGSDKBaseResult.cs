namespace ByteDance.Union
{
    /// <summary>
    /// The error result handed to LGAbsAccountService.Login_Fail_Callback and ILGRealNameVerifiedCallback.OnFail.
    /// No code here reads its contents, so it has no members.
    /// </summary>
    public class LGSDKBaseResult
    {
    }
}
