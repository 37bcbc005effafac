namespace ByteDance.Union
{
    /// <summary>
    /// The iOS pay-support answer handed to ILGPaySupportCallback.iOSIsCanPayResult.
    /// No code here reads its contents, so it has no members.
    /// </summary>
    public class LightIsCanPayResultInfo
    {
    }
}
