/*
 * Keeps app-wide session, login, screen-scale and shop state in one lazily created instance
 * reached through sharedApplication. InitGameCore attaches a LevelMgr and a WWWBundleLoader to a
 * host GameObject and keeps references to both. Other code registers parameterless callbacks,
 * which updateAllTopInfo runs in the order they were added. cleanCache sets the session fields
 * back to zero, false or null but leaves the manager references, components, iPlayerId and
 * registered callbacks in place.
 */
using System.Collections.Generic;
using IFix;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

namespace AlvaTix
{
    public class AppDelegate
    {
        /// <summary>
        /// The single shared instance; the private constructor means sharedApplication is the only
        /// place that creates it.
        /// </summary>
        private static AppDelegate app = null;
        public WWWBundleLoader bundleLoader;

        public delegate void UpdateTopInfo();
        /// <summary>
        /// The list allows duplicates, so a delegate added twice is invoked twice per update.
        /// </summary>
        private List<UpdateTopInfo> topInfoList = new List<UpdateTopInfo>();

        public int iSessionBug = 0;//掉线重连次数

        public bool beBugLogin = false;//是否是非法访问返回登录返回的login

        public int beBugLoginNum = 0;//非法访问返回次数

        public bool bReLoginByNetWork = false;//掉线重连f

        public int iNowAppStates = 0;//0表示正常，1游戏内切出去

        public bool bUpdateError = false;//标记大厅版本更新后，进入游戏是否失败

        public bool bLoginIn = false;//标记是否是登陆界面调用切换账户

        public bool bNetWorkError = false;//标记是否是网络错误，防止多次提醒

        public bool bDoReChange = false;//标记是否进入充值界面时在请求confirm 协议

        public float bBili = 0;//横竖屏UI缩放比（33点）

        public float b3DBili = 0;//3D 换算2D的比列

        public float b3DScale = 0;

        public string[] arrIpInfo;//当前连接的Ip信息

        public byte selectIndex = 0;

        public byte gametype = 0;

        public bool bInGame = false;

        public bool bDebug = false;

        public HomeManager homeManager;

        public LoginManager loginManager;

        public bool bSoundEffect = false;

        public bool bGameHelpEnd = false;

        /// <summary>
        /// Private so that no code outside this class can create a second instance.
        /// </summary>
        private AppDelegate()
        {
        }

        public uint accountId = 0;
        public bool bRechangOpen = false;
        public byte reChangeNum = 0;
        public byte lookAdType = 0;//看广告类型
        public int iGameSort;

        public MallCs mallCs = null;

        #region 清理系统缓存
        /// <summary>
        /// Resets only the fields assigned below; homeManager, loginManager, bundleLoader,
        /// m_gameObject, m_levelMgr and iPlayerId keep their values.
        /// </summary>
        public void cleanCache()
        {
            iSessionBug = 0;//掉线重连次数

            beBugLogin = false;//是否是非法访问返回登录返回的login

            beBugLoginNum = 0;//非法访问返回次数

            bReLoginByNetWork = false;//掉线重连f

            iNowAppStates = 0;//0表示正常，1游戏内切出去

            bUpdateError = false;//标记大厅版本更新后，进入游戏是否失败

            bLoginIn = false;//标记是否是登陆界面调用切换账户

            bNetWorkError = false;//标记是否是网络错误，防止多次提醒

            bDoReChange = false;//标记是否进入充值界面时在请求confirm 协议

            bBili = 0;//横竖屏UI缩放比（33点）

            b3DBili = 0;//3D 换算2D的比列

            b3DScale = 0;

            arrIpInfo = null;//当前连接的Ip信息

            selectIndex = 0;

            gametype = 0;

            bInGame = false;

            bDebug = false;

            bSoundEffect = false;

            bGameHelpEnd = false;

            accountId = 0;

            bRechangOpen = false;

            reChangeNum = 0;

            lookAdType = 0;//看广告类型

            iGameSort = 0;

            mallCs = null;
        }

        public void cleanDate()
        {
        }

        #endregion

        public GameObject m_gameObject;
        public LevelMgr m_levelMgr;
        /// <summary>
        /// 初始化GameCore
        /// </summary>
        /// <param name="gameObject"></param>
        public void InitGameCore(GameObject gameObject)
        {
            m_gameObject = gameObject;
            // AddComponent adds a new component on every call, so calling InitGameCore twice on
            // the same object leaves two of each and these fields point to the newer ones.
            m_levelMgr = m_gameObject.AddComponent<LevelMgr>();
            bundleLoader = m_gameObject.AddComponent<WWWBundleLoader>();
        }

        /// <summary>
        /// 添加更新统一delegate
        /// </summary>
        /// <param name="deleg"></param>
        public void AddTopInfoUpdateDelegate(UpdateTopInfo deleg)
        {
            topInfoList.Add(deleg);
        }

        /// <summary>
        /// 删除更新统一delegate
        /// </summary>
        /// <param name="deleg"></param>
        public void DelCsTopInfoUpdateDelegate(UpdateTopInfo deleg)
        {
            // List.Remove takes out only the first matching entry and does nothing if the delegate
            // is not in the list.
            topInfoList.Remove(deleg);
        }

        /// <summary>
        /// 更新所有的delegate
        /// </summary>
        public void updateAllTopInfo()
        {
            // Count is read again on every pass, so a callback that adds a delegate makes the new
            // one run in this same pass.
            for (int i = 0; i < topInfoList.Count; i++)
            {
                topInfoList[i]();
            }
        }
        

        #region 加载完成所有config
        /// <summary>
        /// 加载完成
        /// </summary>
        private void OnAllConfigLoaded()
        {
        }
        #endregion

        #region 暂停与退出
        /// <summary>
        /// 应用切换到后台
        /// </summary>
        /// <param name="pauseStatus">如果为true，表示应用被切换到后台；为false则相反</param>
        public void OnApplicationPause(bool pauseStatus)
        {

        }

        public uint iPlayerId = 0;
        /// <summary>
        /// 程序退出的时候会执行
        /// </summary>
        public void OnApplicationQuit()
        {
            
        }
        #endregion

        private string message = null;
        public static AppDelegate sharedApplication()
        {
            // The instance is created on the first call, and every later call returns that same
            // object.
            if (app == null)
            {
                app = new AppDelegate();
            }
            return app;
        }
    }
}
