/*
 * Names four message numbers; each value is fixed, not counted from zero.
 */
namespace AlvaTix
{
    /// <summary>
    /// 战斗服发来的消息号
    /// </summary>
    public enum ERemote
    {
        REMOTE_ACTION = 46002,
        REMOTE_RECONNECT_ACTION = 46004,
        REMOTE_GAME_END = 46008,
        UPDATE_GAME_END = 46011,
    }
}
