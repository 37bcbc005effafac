/*
 * Gives each client request a fixed ushort message number, grouped in blocks of thousands by area;
 * the lobby mostly answers under the same number, and the battle server switches on WAR_SER_LOGIN
 * and the 46000 block.
 */
namespace MessageIdentifiers
{
    /// <summary>
    /// 消息号 (客户端发出的请求; 大厅消息的回复大多用同一个号)
    /// </summary>
    public static class MessageHeader
    {
        // 角色
        public const ushort ROLE_INFO = 10000;
        public const ushort CHG_HEAD = 10002;
        public const ushort CHG_NAME = 10004;

        // 卡牌收集 / 广告奖励
        public const ushort CARD_COLLECT = 11000;
        public const ushort GET_AD_AWARD_MARKET = 11003;
        public const ushort GET_AD_AWARD_AFTER_GAME = 11004;

        // 排行 / 战绩
        public const ushort RANK_WORLD = 12000;
        public const ushort RANK_FREND = 12001;
        public const ushort PVP_HISTORY = 13003;

        // 好友 (20006 是好友申请红点推送)
        public const ushort FRIEND_LIST = 20000;
        public const ushort FRIEND_APPLY = 20001;
        /// <summary>
        /// Same value as FRIEND_APPLY, so the two can never be separate case labels in one switch.
        /// </summary>
        public const ushort SYS_FRIEND_APPLY_REPLY = 20001;
        public const ushort FRIEND_SQ_LIST = 20002;
        public const ushort FRIEND_SEARCH = 20003;
        public const ushort FRIEND_AGREE = 20004;
        public const ushort FRIEND_YQ_AGREE = 20005;
        public const ushort FRIEND_UNLOCK = 20007;

        // 邮件
        public const ushort MAIL_INFO = 21000;
        public const ushort MAIL_GET_AWARD = 21001;

        // 组队 (41002 同意邀请, 41011 战斗服地址)
        public const ushort CREATE_TEAM = 41000;
        public const ushort TEAM_GAME_APPLY_SEND = 41001;
        public const ushort TEAM_GAME_CHG_ROLE = 41003;
        public const ushort TEAM_GAME_QUIT = 41004;
        public const ushort TEAM_GAME_EXPEL_TEAM_PLAYER = 41005;
        public const ushort TEAM_GAME_MSG = 41006;
        public const ushort TEAM_GAME_READY = 41007;
        public const ushort TEAM_GAME_BEGIN = 41009;
        public const ushort WAR_SER_INFO = 41011;
        public const ushort CHECK_IN_GAME = 41013;

        // 战斗 (发往战斗服; SOLO_GAME_RESULT 和 MSG_ENDHELP 发往大厅)
        public const ushort ACTION_INFO = 46001;
        /// <summary>
        /// Carries [ushort upTo][ushort after]; the frames strictly between are resent, clamped to
        /// those that exist, e.g. 10 and 6 resend frames 7 to 9.
        /// </summary>
        public const ushort RECONNECT_GAME_FRAME = 46003;
        /// <summary>
        /// Only the first per match counts; once the match is finished, later ones are dropped.
        /// </summary>
        public const ushort GAME_RESULT = 46005;
        public const ushort SOLO_GAME_RESULT = 46006;
        /// <summary>
        /// Ends a running match at once, before its Options.MatchFrames frames.
        /// </summary>
        public const ushort SHUIJING_BOOM = 46007;
        /// <summary>
        /// Answered with byte 1 when the player has no running match, else byte 0 and the match
        /// setup.
        /// </summary>
        public const ushort RECONNECT_GAME = 46009;
        public const ushort SEND_VALINFO = 46010;
        public const ushort MSG_ENDHELP = 46014;

        // 抽卡 / 商店
        public const ushort DANCHOU = 50001;
        public const ushort LIANCHOU = 50002;
        public const ushort DIAMONT_TO_MONEY = 50003;
        public const ushort NEW_CHOUKA = 50004;
        public const ushort IOS_RECHANGE = 50007;

        // 任务 / 签到 / 特惠 (51007-51010 转盘和累充)
        public const ushort MISSION_DAILY = 51000;
        public const ushort QIANDAO_INFO = 51002;
        public const ushort DO_QIANDAO = 51003;
        public const ushort XINSHOU_LIBAO_LINGQU = 51004;
        public const ushort TEHUILINGQU = 51005;
        public const ushort TEHUI_HERO = 51006;
        public const ushort TEHUI_HERO_BUY = 51011;

        // 公告 / 战斗服登录
        public const ushort GONGAO = 60000;
        /// <summary>
        /// Carries a uint player id; the answer is byte 0 when an account has it, else 1.
        /// </summary>
        public const ushort WAR_SER_LOGIN = 60011;
    }
}
