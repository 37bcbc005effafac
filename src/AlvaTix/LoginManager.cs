/*
 * Runs the login screen. It starts the LightGameSDK, and only when the SDK reports a successful
 * init does GetStart run: it seeds first-run settings, wires the buttons and, after a one-second
 * splash, asks UpdateTools for an update check. checkUpdateResult either shows a dialog whose
 * agree button quits or opens a download page, or starts the app facade, registers
 * ReceiveMessageDelegate with the network manager and connects. The Start and Youke buttons send
 * login packets, and a successful 60001 reply leads to doStartGame, which loads scene 1 while
 * Update animates the progress bar. Login state is kept across runs in PlayerPrefs keys such as
 * B_BY_ACCTOUNT and BLOGINED, which doLoginOut resets.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using MessageIdentifiers;
using UnityEngine.SceneManagement;
using LuaFramework;
using AdUnion;
namespace AlvaTix
{
    /// <summary>
    /// The static instance field lets the nested SdkInitCallback reach this component, since that
    /// callback is created without any reference to it.
    /// </summary>
    public class LoginManager : MonoBehaviour
    {
        /// <summary>
        /// Set only by loadScene; Update returns early while it is null, so the progress bar stays
        /// idle until doStartGame runs.
        /// </summary>
        public AsyncOperation async;
        /// <summary>
        /// The percentage shown on the bar. It climbs by at most 1 per frame toward the real
        /// progress, so a full load takes at least 100 frames to display.
        /// </summary>
        int nowProcess = 0;
        Image processBar;
        Text loadText;
        /// <summary>
        /// Chooses what the GameApplyDialog agree button does: 1 quits the application, 2 opens a
        /// download page. checkUpdateResult sets it together with the dialog text.
        /// </summary>
        int  iDoAction = 0;
        bool bWebError = false;
        AdUnionContext adUnionContext;
        /// <summary>
        /// 账号和密码
        /// </summary>
        public string sUserName;
        public string sPassword;
        /// <summary>
        /// The 60001 reply is read with whatever value this holds when it arrives, so it must be
        /// set before the request goes out; the Start and Youke buttons set it to 0.
        /// </summary>
        public int iAction = 0;//0 快速登录 1账号登录 2注册

        /// <summary>
        /// Frames left before Info_Remind hides again; doShowRemind sets it to 60 and Update counts
        /// it down.
        /// </summary>
        int iShowTimes = 0;
        /// <summary>
        /// The loading overlay instance; doAddLoading creates it at most once and doDeLoading
        /// destroys it and clears the reference.
        /// </summary>
        GameObject loading;
        static LoginManager instance;
        public bool bInitFinish = false;
        /// <summary>
        /// instance is assigned before Init, so the SDK init callback, which calls
        /// instance.GetStart(), finds this object.
        /// </summary>
        void Start()
        {
            instance = this;
            AppDelegate.sharedApplication().loginManager = this;
            Init();
        }
        /// <summary>
        /// Called from SdkInitCallback.OnInitSuccess, not from Start, so the whole login flow waits
        /// for the SDK to finish initializing.
        /// </summary>
        public void GetStart()
        {
            // GetInt returns 0 for a missing key, so the Set1..Set7 defaults are written only on
            // the first launch and later changes to them are kept.
            if (PlayerPrefs.GetInt("First3") == 0)
            {
                PlayerPrefs.SetInt("First3", 1);
                PlayerPrefs.SetInt("Set1", 1);
                PlayerPrefs.SetInt("Set2", 1);
                PlayerPrefs.SetInt("Set3", 1);
                PlayerPrefs.SetInt("Set4", 0);
                PlayerPrefs.SetInt("Set5", 0);
                PlayerPrefs.SetInt("Set6", 0);
                PlayerPrefs.SetInt("Set7", 1);
            }
            // Turns off Unity logger output, so the Debug.LogError calls in this class print
            // nothing from here on.
            Debug.unityLogger.logEnabled = false;
            Caching.ClearCache();
            #region error
            // beBugLogin is set in ReceiveMessageDelegate just before the login scene is reloaded,
            // so the fresh screen shows why. beBugLoginNum selects the message; it is set to 2
            // there, which picks the third entry.
            if (AppDelegate.sharedApplication().beBugLogin == true)
            {
                string[] sTemp = { "", "账号登录验证错误,请重新登录", "版本号异常" ,  "版本号异常" };
                doShowRemind(sTemp[AppDelegate.sharedApplication().beBugLoginNum]);
            }

            #endregion
            AppDelegate.sharedApplication().cleanCache();
            // Every button goes to doButton, which dispatches on the GameObject name, so these
            // scene objects must keep exactly these names.
            EventTriggerListener.Get(transform.Find("Start").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Login").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Youke").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Zhuxiao").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("web/close").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("GameApplyDialog/agree").gameObject).onClick = doButton;
            processBar = transform.Find("loading/loadingPro").GetComponent<Image>();
            loadText = transform.Find("loading/Text").GetComponent<Text>();
            Debug.LogError("进入开始1");
            // Platform sort 1 goes straight to the update check and skips closeSplash, so the
            // Splash object is not hidden here.
            if (Contans.I_PLATFORM_SORT == 1)
            {
                doUpdateFile();
                return;
            }
            Invoke("closeSplash", 1f);

        }



        public void doInitUiInfo()
        {
            return;

            
        }

        /// <summary>
        /// Run by name through Invoke one second after GetStart. It hides the splash, then starts
        /// the update check.
        /// </summary>
        private void closeSplash()
        {
            transform.Find("Splash").gameObject.SetActive(false);
            doUpdateFile();
        }
        /// <summary>
        /// 监测更新
        /// </summary>
        void doUpdateFile()
        {
            Debug.LogError("检查更新1");
            // The game core is initialized on the GameManager object before the check; checkUpdate
            // reports a CheckUpdate_State_* code to checkUpdateResult.
            AppDelegate.sharedApplication().InitGameCore(GameObject.Find("GameManager"));
            Debug.LogError(Application.persistentDataPath);
            Debug.LogError(Application.streamingAssetsPath);
            UpdateTools.shareUpdateTools().checkUpdate(checkUpdateResult);
        }

        /// <summary>
        /// Registered in checkUpdateResult after a successful update check and removed in
        /// OnDestroy. Only 60001 and ROLE_INFO are handled and popped; other ids return without
        /// popMsg.
        /// </summary>
        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {
            if (bitStream == null)
            {
                return;
            }

            int msgId = bitStream.MsgId;

            switch (msgId)
            {
                case 60001:
                    {
                        doDeLoading();
                        // 0 means success, and other values index the message tables below. For
                        // example, account mode (iAction 1) with ibRet 2 shows the version message
                        // and sets iBestate to 2.
                        byte ibRet = bitStream.ReadByte();
                        byte iBestate = 0;
                        if (iAction == 1)
                        {
                            string[] sTemp = { "登录成功", "账号或密码错误", "版本号不匹配", "版本号不匹配" };

                            // In account mode, codes above 1 are treated as version errors; in
                            // register mode the limit is 2, because code 2 there means the name is
                            // taken.
                            if (ibRet > 1)
                            {
                                iBestate = 2;
                            }
                            doShowRemind(sTemp[ibRet]);
                        }
                        else if (iAction == 2)
                        {
                            string[] sTemp = { "注册成功", "账号或密码非法", "用户名已存在", "版本号不匹配", "版本号不匹配" };
                            doShowRemind(sTemp[ibRet]);
                            if (ibRet > 2)
                            {
                                iBestate = 2;
                            }
                        }
                        else
                        {
                            // Quick login shows nothing on success. On failure it shows the reason
                            // and calls doLoginOut, which clears any saved account and returns the
                            // buttons to the logged-out layout.
                            if (ibRet != 0)
                            {
                                string[] sTemp = { "登录成功", "登录验证错误,请稍后重试", "版本号不匹配", "版本号不匹配" };
                                doShowRemind(sTemp[ibRet]);
                                doLoginOut();
                                if (ibRet > 1)
                                {
                                    iBestate = 2;
                                }
                            }
                        }
                        // The message is popped after its payload has been read and before
                        // doStartGame or the scene reload runs.
                        AppFacade.netMgr.popMsg(msgId);
                        if (ibRet == 0)
                        {
                            PlayerPrefs.SetInt("B_FIRST_OPEN", 1);
                            // Guest login (iAction 0) saves no credentials. Account login and
                            // registration save what was entered and set B_BY_ACCTOUNT, so the
                            // next Start press resends them instead of the device UUID.
                            if (iAction != 0)
                            {
                                PlayerPrefs.SetString("USEERNAME", sUserName);
                                PlayerPrefs.SetString("PASSWORD", sPassword);
                                PlayerPrefs.SetInt("B_BY_ACCTOUNT", 1);
                                // The RegPanel is created by the Login button on non-Android
                                // platforms; it is destroyed once its login or registration
                                // succeeds.
                                if (transform.Find("RegPanel") != null)
                                {
                                    Destroy(transform.Find("RegPanel").gameObject);
                                }
                            }
                            PlayerPrefs.SetInt("BLOGINED", 1);
                            doStartGame();

                        }
                        // A version error flags AppDelegate and reloads the login scene, and the
                        // new GetStart then shows the version message taken from beBugLoginNum.
                        if (iBestate == 2)
                        {
                            AppDelegate.sharedApplication().beBugLogin = true;
                            AppDelegate.sharedApplication().beBugLoginNum = iBestate;
                            AppDelegate.sharedApplication().m_levelMgr.LoadTargetLevelAsync(LevelIdx.SCENE_LOGIN, null);
                        }

                        break;
                    }
                // Fields are read in a fixed order that must match the sender's layout. The level
                // byte is reduced by 1 and cast back to byte, so wire value 1 gives lv 0, and 0
                // wraps to 255.
                case MessageHeader.ROLE_INFO:
                    {
                        RoleInfo roleInfo = new RoleInfo();
                        roleInfo.playerId = bitStream.ReadUInt();
                        roleInfo.lv = (byte)(bitStream.ReadByte() - 1);
                        roleInfo.diamond = bitStream.ReadUInt();                       
                        roleInfo.money = bitStream.ReadUInt();
                        roleInfo.headId = bitStream.ReadByte();
                        roleInfo.bHelp = bitStream.ReadByte();
                        roleInfo.name = bitStream.ReadString();
                        // Reads ten lock bytes into indexes 0 to 9, so arrRoleLock must hold at
                        // least ten entries.
                        roleInfo.arrRoleLock[0] = bitStream.ReadByte();
                        roleInfo.arrRoleLock[1] = bitStream.ReadByte();
                        roleInfo.arrRoleLock[2] = bitStream.ReadByte();
                        roleInfo.arrRoleLock[3] = bitStream.ReadByte();
                        roleInfo.arrRoleLock[4] = bitStream.ReadByte();
                        roleInfo.arrRoleLock[5] = bitStream.ReadByte();
                        roleInfo.arrRoleLock[6] = bitStream.ReadByte();
                        roleInfo.arrRoleLock[7] = bitStream.ReadByte();
                        roleInfo.arrRoleLock[8] = bitStream.ReadByte();
                        roleInfo.arrRoleLock[9] = bitStream.ReadByte();
                        AppFacade.netMgr.popMsg(msgId);
                        break;
                    }

            }

        }


        /// <summary>
        /// Unregisters the handler so the network manager no longer calls into a destroyed
        /// component.
        /// </summary>
        private void OnDestroy()
        {
            AppFacade.netMgr.DelMessageDelegate(this.ReceiveMessageDelegate);
        }

        void doButton(GameObject go)
        {
            if (go.name.Equals("Start"))
            {
                // B_BY_ACCTOUNT is 0 when no account login has succeeded or after doLoginOut, so
                // the device UUID is sent as a guest login. Otherwise the saved username and
                // password are sent.
                if (PlayerPrefs.GetInt("B_BY_ACCTOUNT") == 0)
                {
                    iAction = 0;
                    doSendLogin(GameUtils.getUUID());

                    doStartSign();
                }
                else
                {
                    iAction = 0;
                    // The overlay is removed by doDeLoading when a 60001 reply arrives or the
                    // connection succeeds.
                    doAddLoading();
                    // Packet layout: login message id, app version byte, username, password, then
                    // the server version as a ushort. This matches doSendLogin except that the
                    // account strings replace the single id string.
                    NetBitStream bitStream = new NetBitStream();
                    bitStream.BeginWrite((ushort)MsgID.EN_X_LOGIN_C2S_REQ);
                    bitStream.WriteByte((byte)UpdateTools.APP_VERSION_CONTROL);
                    bitStream.WriteString(PlayerPrefs.GetString("USEERNAME"));
                    bitStream.WriteString(PlayerPrefs.GetString("PASSWORD"));
                    ushort iSerVersion = GameUtils.getSerVersion();
                    bitStream.WriteUShort(iSerVersion);
                    AppFacade.netMgr.Send(bitStream);
                    doStartSign();
                }
                return;
            }
            if (go.name.Equals("Youke"))
            {
                iAction = 0;
                doSendLogin(GameUtils.getUUID());
                doStartSign();
                return;
            }
            if (go.name.Equals("Zhuxiao"))
            {
                doLoginOut();
                return;
            }
            // With iDoAction 1 the app quits, and with 2 a store or download page opens depending
            // on platform sort and B_APPSTORE. For any other value no later name check matches, so
            // nothing happens.
            if (go.name.Equals("agree"))
            {
                if (iDoAction == 1)
                {
                    Application.Quit();
                    return;
                }
                else if (iDoAction == 2)
                {
                    if (Contans.I_PLATFORM_SORT == 1)
                    {
                        if (Contans.B_APPSTORE)
                        {
                            Application.OpenURL(new WWW("https://apps.apple.com/cn/app/id1266612835").url);
                            return;
                        }
                        Application.OpenURL(new WWW("http://res.game.example/tower/download" + Contans.I_PLATFORM_SORT + ".html").url);
                        return;
                    }
                    else if (Contans.I_PLATFORM_SORT == 2)
                    {
                        Application.OpenURL(new WWW("http://res.game.example/tower/download.html").url);
                        return;
                    }

                }
            }
            // Hides the notice panel that checkUpdateResult showed.
            if (go.name.Equals("close"))
            {
                transform.Find("web").gameObject.SetActive(false);
                return;

            }
            if (go.name.Equals("Login"))
            {                
                // On platform sort 2, login goes through the Android activity's doLogin. Elsewhere
                // the RegPanel prefab is created and given this manager through initByLogin.
                if (Contans.I_PLATFORM_SORT == 2)
                {
                    callAndroidLogin();
                }
                else
                {
                    GameObject reg = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_RegPanel", transform);
                    reg.name = "RegPanel";
                    var rm = reg.GetComponent<RegManager>();
                    rm.initByLogin(this);
                    // Index childCount - 3 counts the new panel itself. With 10 children it lands
                    // at index 7, so the last two children still draw above it.
                    reg.transform.SetSiblingIndex(transform.childCount - 3);
                }
                
                
                return;
            }
        }

        /// <summary>
        /// Hides all four login buttons and shows the loading bar before the scene load starts.
        /// </summary>
        public void doStartGame()
        {
            transform.Find("Start").gameObject.SetActive(false);
            transform.Find("Login").gameObject.SetActive(false);
            transform.Find("Youke").gameObject.SetActive(false);
            transform.Find("Zhuxiao").gameObject.SetActive(false);
            transform.Find("loading").gameObject.SetActive(true);
            StartCoroutine(loadScene());

        }
        public void doStartSign()
        {
            return;
        }
        public void LoginError(string s)
        {
            return ;
        }

        /// <summary>
        /// Prefabs are prepared first. The load of build index 1 is held with allowSceneActivation
        /// false, so it cannot switch scenes until Update lets the bar reach 100.
        /// </summary>
        IEnumerator loadScene()
        {
            PanelManager.initPrefabs();
            async = SceneManager.LoadSceneAsync(1);
            async.allowSceneActivation = false;
            yield return async;
        }

        /// <summary>
        /// Runs every frame. It counts down the remind message first, and that still happens before
        /// any scene load has begun.
        /// </summary>
        void Update()
        {
            if (iShowTimes > 0)
            {
                iShowTimes--;
                if (iShowTimes == 0)
                {
                    transform.Find("Info_Remind").gameObject.SetActive(false);
                }
            }
            if (async == null)
            {
                return;
            }
            int tempPro;
            // While activation is held, Unity's progress stops at 0.9, so 0.9 or more counts as
            // 100. For example, progress 0.45 gives a target of 45, and nowProcess steps toward it
            // by 1 per frame.
            if (async.progress < 0.9f)
            {
                tempPro = (int)(async.progress * 100);
            }
            else
            {
                tempPro = 100;
            }
            if (nowProcess < tempPro)
            {
                nowProcess += 1;
            }
            processBar.fillAmount = (float)nowProcess / 100;
            loadText.text = "正在加载  " + nowProcess + "%";

            // Activation is allowed only once the displayed value reaches 100, so the bar always
            // finishes before the next scene appears.
            if (nowProcess == 100)
            {

                async.allowSceneActivation = true;
            }
        }



        public void doSignHtml()
        {
        }

        /// <summary>
        /// Guest login packet: id 60003, app version byte, the given id string, then the server
        /// version as a ushort.
        /// </summary>
        public void doSendLogin(string suid)
        {
            Debug.LogError("当前ID" + suid);
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite((ushort)60003);
            bitStream.WriteByte((byte)UpdateTools.APP_VERSION_CONTROL);
            bitStream.WriteString(suid);
            ushort iSerVersion = GameUtils.getSerVersion();
            bitStream.WriteUShort(iSerVersion);
            AppFacade.netMgr.Send(bitStream);
        }


        /// <summary>
        /// 发送获得角色信息
        /// </summary>
        public void SendGetRoleInfo()
        {
            // The request carries only the ROLE_INFO header with no payload. It goes through
            // AppFacade._netWorkManager, and the ROLE_INFO case of ReceiveMessageDelegate parses
            // the reply.
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageHeader.ROLE_INFO);
            AppFacade._netWorkManager.Send(bitStream); 

        }

        /// <summary>
        /// 检查应用版本号的反馈回调
        /// </summary>
        /// <param name="iResult"></param>
        public void checkUpdateResult(int iResult)
        {
            Debug.LogError("xxxxx" +iResult );
            // The error, maintenance and server-closed results all set iDoAction to 1, so agree
            // quits the app. Only NeedDownLoad sets 2.
            if (iResult == UpdateTools.CheckUpdate_State_ERROR)
            {
                iDoAction = 1;
                transform.Find("GameApplyDialog").gameObject.SetActive(true);
                transform.Find("GameApplyDialog/name").GetComponent<Text>().text = "检查更新失败,点击确定重试。";

            }
            else if (iResult == UpdateTools.CheckUpdate_State_NeedDownLoad)
            {
                iDoAction = 2;
                transform.Find("GameApplyDialog").gameObject.SetActive(true);
                transform.Find("GameApplyDialog/name").GetComponent<Text>().text = "当前有新的版本,点击更新。";
            }
            else if (iResult == UpdateTools.CheckUpdate_State_Success)
            {
                // On Android the activity's checkIsLogin result decides the buttons. An empty
                // reply shows Login; otherwise the id is stored as SUID and Start is shown.
                if (Contans.I_PLATFORM_SORT == 2)
                {
                    UnityEngine.AndroidJavaClass jo = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    string checkIsLogin = jo.GetStatic<AndroidJavaObject>("currentActivity").Call<string>("checkIsLogin");
                    if (checkIsLogin.Equals(""))
                    {
                        transform.Find("Start").gameObject.SetActive(false);
                        transform.Find("Login").gameObject.SetActive(true);
                    }
                    else
                    {
                        PlayerPrefs.SetString("SUID", checkIsLogin);
                        transform.Find("Start").gameObject.SetActive(true);
                        transform.Find("Login").gameObject.SetActive(false);
                    }

                }
                // The facade starts up and the message handler is registered before
                // doFirstConnect, so replies that follow the connection find the handler in place.
                GameUtils.loadPathInfo();
                AppFacade.Instance.StartUp();
                AppFacade.netMgr.AddMessageDelegate(this.ReceiveMessageDelegate);
                transform.Find("Text").gameObject.SetActive(false);

                transform.Find("Text").gameObject.SetActive(false);
                // The server notice is fetched and its panel shown only when netMgr.bFirst is
                // false.
                if (AppFacade.netMgr.bFirst == false)
                {
                    getWebInfo();
                    transform.Find("web").gameObject.SetActive(true);
                }
                AppFacade.netMgr.doFirstConnect();
            }
            else if (iResult == UpdateTools.CheckUpdate_State_SER_STATES_ERROR)
            {
                iDoAction = 1;
                transform.Find("GameApplyDialog").gameObject.SetActive(true);
                transform.Find("GameApplyDialog/name").GetComponent<Text>().text = "当前服务器维护中,请稍后再试。";
            }
            else if (iResult == UpdateTools.CheckUpdate_State_SER_STATES_CLOSE)
            {
                iDoAction = 1;
                transform.Find("GameApplyDialog").gameObject.SetActive(true);
                transform.Find("GameApplyDialog/name").GetComponent<Text>().text = "测试已结束,当前服务器已关闭。";

            }

        }
        /// <summary>
        /// 获得服务器公告
        /// </summary>
        public void getWebInfo()
        {
            // Picks the notice endpoint by platform sort and, off platform 2, by B_APPSTORE.
            // SendGet then writes the response body into the notice text.
            if (Contans.I_PLATFORM_SORT == 2)
            {
                StartCoroutine(SendGet("http://game.example/tower_notice.php"));
            }
            else
            {
                if (Contans.B_APPSTORE)
                {
                    StartCoroutine(SendGet("http://game.example/tower_notice4.php"));
                }
                else
                {
                    StartCoroutine(SendGet("http://game.example/tower_notice3.php"));
                }
            }
        }


        /// <summary>
        /// Sends a GET and only logs whether it worked; no UI is touched.
        /// </summary>
        IEnumerator sendStart(string _url)
        {
            var tempWww = new WWW(_url);
            Debug.LogError("当前url----" + _url);
            yield return tempWww;
            if (tempWww.error != null)
            {
                Debug.LogError("发送失败" + tempWww.error);
            }
            else
            {
                Debug.LogError("发送成功" + tempWww.text);

            }
        }

        /// <summary>
        /// On error it only logs, so web/Text keeps whatever text it had before.
        /// </summary>
        IEnumerator SendGet(string _url)
        {
            var tempWww = new WWW(_url);
            Debug.LogError("当前url----" + _url);
            yield return tempWww;
            if (tempWww.error != null)
            {
                Debug.LogError("发送失败" + tempWww.error);
            }
            else
            {
                Debug.LogError("发送成功" + tempWww.text);
                transform.Find("web/Text").GetComponent<Text>().text = tempWww.text;
            }
        }


        /// <summary>
        /// Has the same effect as the non-empty branch of the checkIsLogin check: it stores the id
        /// as SUID and shows Start instead of Login.
        /// </summary>
        public void doLoginSuccess(string sUid)
        {
            PlayerPrefs.SetString("SUID", sUid);
            transform.Find("Start").gameObject.SetActive(true);
            transform.Find("Login").gameObject.SetActive(false);
        }

        public void callAndroidLogin()
        {
            // Calls doLogin on the current Unity player activity through the Android Java bridge.
            UnityEngine.AndroidJavaClass jo = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo.GetStatic<AndroidJavaObject>("currentActivity").Call("doLogin");
        }


        /// <summary>
        /// Each call resets the countdown to 60 frames, so a new message also extends how long the
        /// panel stays visible.
        /// </summary>
        public void doShowRemind(string s)
        {
            iShowTimes = 60;
            transform.Find("Info_Remind/info_con").GetComponent<Text>().text = s;
            transform.Find("Info_Remind").gameObject.SetActive(true);

        }

        /// <summary>
        /// BLOGINED 0 shows Login and Youke; any other value shows Start and Zhuxiao. It also
        /// removes the loading overlay that doButton may have added.
        /// </summary>
        public void doConnectSuccess()
        {

            Debug.LogError("----------------");
            doDeLoading();
            if (PlayerPrefs.GetInt("BLOGINED") == 0)
            {
                transform.Find("Start").gameObject.SetActive(false);
                transform.Find("Login").gameObject.SetActive(true);
                transform.Find("Youke").gameObject.SetActive(true);
                transform.Find("Zhuxiao").gameObject.SetActive(false);
            }
            else
            {
                transform.Find("Start").gameObject.SetActive(true);
                transform.Find("Login").gameObject.SetActive(false);
                transform.Find("Youke").gameObject.SetActive(false);
                transform.Find("Zhuxiao").gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Reuses an existing overlay, so repeated calls never stack more than one.
        /// </summary>
        public void doAddLoading()
        {
            if (loading == null)
            {
                loading = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Loading", transform);

            }
        }

        /// <summary>
        /// Clearing the field after Destroy lets a later doAddLoading create a new overlay.
        /// </summary>
        public void doDeLoading()
        {
            if (loading != null)
            {
                Destroy(loading);
                loading = null;
            }
        }
    






        /// <summary>
        /// Clears the saved account and both login flags, so the next Start press sends a guest
        /// login, then shows the same buttons as doConnectSuccess does for BLOGINED 0.
        /// </summary>
        public void doLoginOut()
        {
            PlayerPrefs.SetString("USEERNAME", "");
            PlayerPrefs.SetString("PASSWORD", "");
            PlayerPrefs.SetInt("B_BY_ACCTOUNT", 0);
            PlayerPrefs.SetInt("BLOGINED", 0);
            transform.Find("Start").gameObject.SetActive(false);
            transform.Find("Login").gameObject.SetActive(true);
            transform.Find("Youke").gameObject.SetActive(true);
            transform.Find("Zhuxiao").gameObject.SetActive(false);
            return;
        }

        /// <summary>
        /// Builds the LightGameSDK configuration with the app id, channel and privacy dates, with
        /// SDK login, float ball, default logo and nickname system all turned off. It then
        /// registers the privacy and init callbacks before starting ApmAgent.
        /// </summary>
        public void Init()
        {
            ByteDance.Union.Log.D("CurrentSdkVersion : " + "1.7.0.3");
            Debug.Log("Init Light Game SDK");
            string appId = "YOUR_APP_ID";
            string channel = "vapp";
            bool isDebug = false;
            ByteDance.Union.LightGameSDK.Init(new ByteDance.Union.LightGameConfig.Builder().AppID(appId).AppName("兽人竞技场_android").AppCompanyName("示例科技有限公司").AppPrivacyTime(new ByteDance.Union.PrivacyTime(2021, 5, 15), new ByteDance.Union.PrivacyTime(2021, 5, 15)).AppCompanyRegisterAddress("示例市示例区").Channel(channel).Debug(isDebug).LoginMode(ByteDance.Union.LightGameConfig.LoginMode.NO_USE_LOGIN).EnableFloatBall(false).ShowDefaultLogo(false).RequestNickSystem(false).Build());
            ByteDance.Union.LightGameSdkHelper.LightGameSDK.SetPrivacyPolicyCallback(new LGPrivacyPolicyCallback());
            ByteDance.Union.LightGameSdkHelper.LightGameSDK.AddSdkInitCallback(new SdkInitCallback());
            ApmAgent.Init();
        }

        /// <summary>
        /// Returns the Android permissions to request once the user accepts the privacy policy.
        /// </summary>
        private sealed class LGPrivacyPolicyCallback : ByteDance.Union.ILGPrivacyPolicyCallback
        {
            public string[] onUserAgree()
            {
                Debug.Log("onUserAgree");
                return new string[]
                {
                    "android.permission.READ_PHONE_STATE",
                    "android.permission.WRITE_EXTERNAL_STORAGE",
                    "android.permission.READ_EXTERNAL_STORAGE",
                    "android.permission.ACCESS_COARSE_LOCATION",
                    "android.permission.ACCESS_FINE_LOCATION"
                };
            }
        }

        private sealed class SdkInitCallback : ByteDance.Union.ILGSdkInitCallback
        {
            /// <summary>
            /// Goes through the static instance, since this nested class has no reference to the
            /// component; this is the only place GetStart is called.
            /// </summary>
            public void OnInitSuccess()
            {
                Debug.Log("LightGameSdk init success");
                instance.GetStart();
            }

            /// <summary>
            /// The iOS success path only logs the returned ids and does not call GetStart.
            /// </summary>
            public void OniOSSdkInitSuccess(string deviceID, string installID, string ssID, string userUniqueID)
            {
                Debug.Log("iOS LightGameSdk init success");
                Debug.Log("deviceID : " + deviceID + " installID : " + installID + " ssID : " + ssID + " userUniqueID : " + userUniqueID);
            }
        }
    }
}
