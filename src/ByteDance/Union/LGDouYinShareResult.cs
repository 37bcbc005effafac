namespace ByteDance.Union
{
    /// <summary>
    /// The Douyin share result handed to ILGQuickDouyinShareCallback.OnSuc.
    /// No code here reads its contents, so it has no members.
    /// </summary>
    public class LGDouYinShareResult
    {
    }
}
