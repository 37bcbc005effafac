namespace ByteDance.Union
{
    /// <summary>
    /// The signed-in user handed to LGAbsAccountService.Login_Success_Callback.
    /// No code here reads its contents, so it has no members.
    /// </summary>
    public class LGUser
    {
    }
}
