namespace ByteDance.Union
{
    /// <summary>
    /// The screen-record result handed to ILGScreenRecordCallback.
    /// No code here reads its contents, so it has no members.
    /// </summary>
    public class LGScreenRecordResult
    {
    }
}
