namespace AlvaTix
{
    /// <summary>
    /// 英雄界面发出的消息号 (BeginWrite 直接用, 所以是常量)
    /// </summary>
    public static class SendType
    {
        public const ushort SELECT_ROLE = 10003;
        public const ushort UNLOCK_ROLE = 10005;
        public const ushort UNLOCK_SKIN = 10009;
    }
}
