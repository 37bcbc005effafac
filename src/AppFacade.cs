/*
 * A lazily created singleton starts the managers on the first StartUp. It adds the network, panel
 * and music managers as components of the scene's GameManager object and keeps that object across
 * scene loads. It also registers each manager by name so GetManager can find it. Once netMgr is
 * set, StartUp is treated as done, so later calls return at once.
 */
using System.Collections.Generic;
using AlvaTix;
using LuaFramework;
using UnityEngine;

/// <summary>
/// 管理器入口: 大厅连接, 面板管理和音乐都挂在 "GameManager" 上, 切场景不销毁.
/// netMgr 和 _netWorkManager 是同一个连接; panelMgr, _panelManager 和
/// GetManager&lt;PanelManager&gt;("PanelManager") 是同一个 PanelManager.
/// </summary>
public class AppFacade
{
    private static AppFacade instance;
    private Dictionary<string, object> arrManager = new Dictionary<string, object>();

    public static NetworkManager netMgr;
    public static NetworkManager _netWorkManager;
    public static PanelManager panelMgr;
    public static PanelManager _panelManager;
    public static MusicManager musicMgr;

    public static AppFacade Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AppFacade();
            }
            return instance;
        }
    }

    /// <summary>
    /// 每次进登录场景都会调用, 只有第一次生效
    /// </summary>
    public void StartUp()
    {
        if (netMgr != null)
        {
            return;
        }
        GameObject gameManager = GameObject.Find("GameManager");
        // Without this, loading another scene would destroy the managers along with GameManager.
        Object.DontDestroyOnLoad(gameManager);

        netMgr = AddManager<NetworkManager>(gameManager, "NetworkManager");
        // Marks this as the hall connection before any connect call, which decides how a
        // successful connect and a lost connection are handled.
        netMgr.init(true);
        _netWorkManager = netMgr;

        panelMgr = AddManager<PanelManager>(gameManager, "PanelManager");
        _panelManager = panelMgr;

        musicMgr = AddManager<MusicManager>(gameManager, "MusicManager");
    }

    private T AddManager<T>(GameObject gameManager, string name) where T : Component, new()
    {
        T manager = gameManager.AddComponent<T>();
        arrManager[name] = manager;
        return manager;
    }

    public T GetManager<T>(string name) where T : class
    {
        object manager;
        arrManager.TryGetValue(name, out manager);
        // Returns null both for an unknown name and for a manager that is not a T, because the as
        // cast yields null.
        return manager as T;
    }
}
