using UnityEngine;

namespace AlvaTix
{
    /// <summary>
    /// 全局常量和开关
    /// </summary>
    public static class Contans
    {
        /// <summary>
        /// 渠道: 1 自有渠道, 2 安卓 SDK 渠道 (Java 登录/支付, AdUnion 广告)
        /// </summary>
        public static int I_PLATFORM_SORT = 1;
        /// <summary>
        /// 苹果商店版本
        /// </summary>
        public static bool B_APPSTORE = false;
        public static bool B_DEBUG = false;

        /// <summary>
        /// persistentDataPath 下的下载目录
        /// </summary>
        public const string PATH_FILE = "res";

        /// <summary>
        /// AppDelegate.iNowAppStates: 0 正常
        /// </summary>
        public const int APP_STATES_NORMAL = 0;
        public const int APP_STATES_TEST = 2;

        // 功能开关
        public static bool hasFreeMarket = true;
        public static bool hasGameAndMissionAd = true;
        public static bool hasBuQian = true;

        // 广告奖励倍数: 看完 / 看完并点击
        public const byte missionAdMuit = 3;
        public const byte missionAdMuitMore = 5;
        public const byte gameAdMuit = 6;
        public const byte gameAdMuitMore = 10;

        /// <summary>
        /// 免费商城每个位置每天可看广告次数
        /// </summary>
        public static byte[] arrMaxLookCount = { 3, 5, 3, 1 };

        // 周卡 / 月卡每日领取钻石
        public const uint zhoukaDiamond = 20;
        public const uint yuekaDiamond = 30;

        // 建筑等级 1-5 升级所需金币和卡数
        public static uint[] arrCoinCost = { 100, 500, 1000, 2000, 5000 };
        public static uint[] arrCardCost = { 2, 4, 10, 20, 50 };

        // 段位名 (1-7) 和小段 (0-2)
        public static string[] arrLvString = { "青铜", "白银", "黄金", "铂金", "钻石", "星耀", "大师" };
        public static string[] lvTxt = { "III", "II", "I" };

        // 地图边界 (地图单位), 每局按地图设置
        public static int BIANJIE_X = 98000;
        public static int BIANJIE_Y = 77500;

        /// <summary>
        /// 最多建造数
        /// </summary>
        public const int MAX_BUILD = 20;
        /// <summary>
        /// 近战攻击距离
        /// </summary>
        public const int Jinzhan_X = 10;

        // 资源不够 / 够 的颜色
        public static Color redColor = new Color(1f, 0f, 0f);
        public static Color greenColor = new Color(0f, 1f, 0f);

        /// <summary>
        /// 已玩局数的 PlayerPrefs 键
        /// </summary>
        public const string KEY_JUSHU = "JUSHU";
    }
}
