/*
 * Fixed message numbers for login, registration and unlock messages; each name maps to one numeric
 * id.
 */
namespace AlvaTix
{
    /// <summary>
    /// 登录注册与解锁的消息号
    /// </summary>
    public enum MsgID
    {
        S2C_UNLOCK_ROLE = 10005,
        S2C_UNLOCK_SKIN = 10009,
        EN_X_LOGIN_REGISTER_UPDATE_C2S_REQ = 10012,
        EN_X_LOGIN_C2S_REQ = 60005,
        EN_X_REGISTER_C2S_REQ = 60007,
    }
}
