/*
 * Runs the home screen of a Unity game. All home buttons go to one dispatcher that tells them
 * apart by name. The class sends NetBitStream requests to the game server and copies the replies
 * for role, hero and currency data onto the UI. Most send helpers raise the loading overlay, and
 * one delegate, ReceiveMessageDelegate, handles every reply by message id, clears the overlay and
 * refreshes the open panels, which it finds by fixed names under Canvas. roleInfo and heroInfo
 * stay null until their first replies arrive, and most UI helpers read them. Rejoining a running
 * match is a chain: server address, a second NetworkManager, a login there, then RECONNECT_GAME,
 * after which gameUIPanel takes over from the home object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LuaFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace AlvaTix
{
    /// <summary>
    /// Must sit on the object that owns the Canvas hierarchy, because every UI lookup here is a
    /// transform.Find path relative to it, such as "Canvas/main/...". Moving or renaming any object
    /// on those paths makes the matching Find return null, and the next call on it throws.
    /// </summary>
    public class HomeManager : MonoBehaviour
    {
        public GameObject tempMainGame;

        public GameObject tempMainGamexx1;
        public GameObject tempMainGamexx2;
        public GameObject tempMainGame1;

        private uint roomId;
        public string userSName;

        private byte role = 1;
        private byte id;
        private byte selectIndex = 1;

        private GameObject ui;
        private GameObject player;
        private GameObject mainManager;
        private Transform topPanel;

        private GameObject loading;

        /// <summary>
        /// Found in Start at Canvas/TopPanel. Almost every request and reply goes through it for
        /// the loading overlay, dialogs, the panel stack and red points, so Start must assign it
        /// before any Send method runs.
        /// </summary>
        public TopPanelManager manager;

        /// <summary>
        /// Holds the MainGameManager that a RECONNECT_GAME reply drives when app.bInGame is already
        /// true, either to resume or to end the match.
        /// </summary>
        public GameObject gamePanel;
        /// <summary>
        /// Start hides it. It is turned back on, followed by UIPanelMgr.doStart and
        /// doLoadGameReconnect, once the match parameters below have been filled.
        /// </summary>
        public GameObject gameUIPanel;

        /// <summary>
        /// A second connection, created anew by each WAR_SER_INFO reply and hooked to this same
        /// ReceiveMessageDelegate. Replies that arrive on it are released with its own popMsg, not
        /// with AppFacade.netMgr's.
        /// </summary>
        public NetworkManager warNetWorkManager;

        /// <summary>
        /// iGameSort, iGameLv, iRandomKey, playerList, iMyTeam and iNowMapNum form one set of match
        /// parameters. They are written together, either from a successful RECONNECT_GAME reply or
        /// by startSoloGame, just before gameUIPanel is started.
        /// </summary>
        public int iGameSort;

        public int iGameLv;

        public ushort iRandomKey;

        public List<Player_Item> playerList;

        /// <summary>
        /// In a solo game this is the local player's iRoleId, which is 1. After a reconnect it ends
        /// up as the byte the server sends after the level.
        /// </summary>
        public int iMyTeam;

        private AppDelegate app;

        /// <summary>
        /// Taken from the help byte of the role info reply: true when that byte is 0. While it is
        /// true, Team_Start starts a local solo game instead of asking the server for a team, and
        /// the first hero info reply starts one on its own.
        /// </summary>
        public bool bHelp = true;

        /// <summary>
        /// When true, Start sends no login-time requests and raises no loading overlay, and
        /// Team_Start opens the hero panel directly instead of sending CREATE_TEAM.
        /// </summary>
        public bool bDanji;

        /// <summary>
        /// Null until the first ROLE_INFO reply. updateRoleInfo, updateXiuxian,
        /// UpdateFreeMartketRed, the Start and tehui buttons and payment crediting all read it, so
        /// they must not run earlier.
        /// </summary>
        public RoleInfo roleInfo;

        /// <summary>
        /// Null until the first 10007 reply. startSoloGame and type 1 code rewards index into its
        /// arrHeroList.
        /// </summary>
        public HeroInfo heroInfo;

        /// <summary>
        /// Set to true once a GONGAO reply has been shown, so later getGg calls send nothing for
        /// the rest of this HomeManager's life.
        /// </summary>
        public bool bGonggaoShow;

        /// <summary>
        /// Makes the 10007 reply start the solo game at most once, even though hero info is fetched
        /// again later after purchases and code rewards.
        /// </summary>
        public bool bHelpShow;

        /// <summary>
        /// Zero-based map index. startSoloGame picks 0 to 2, and a reconnect subtracts 1 from the
        /// 1-based value the server sends.
        /// </summary>
        public int iNowMapNum;

        /// <summary>
        /// Counts the repeated card-pack requests made by GetMarketCard. A payment resets it to 0
        /// before each chain starts.
        /// </summary>
        public int getCardTimes;

        /// <summary>
        /// If it is set before a ROLE_INFO reply arrives, that reply skips the notice and hero info
        /// requests. The handler clears it afterwards either way, so it covers only one reply.
        /// </summary>
        public bool bOnlyGetRoleInfo;

        /// <summary>
        /// Rotary cooldown counted in FixedUpdate steps, equal to the server's rotaryCDTime × 50.
        /// With Unity's default fixed timestep of 0.02 s that makes one unit last one second, so 30
        /// gives 1500 steps. When it reaches 0, role info is requested again.
        /// </summary>
        public uint rotaryCDFrame;

        // Use this for initialization
        void Start()
        {
            // The order in Start matters. RandomName.pareName runs before doSignLoginSuccess picks
            // from RandomName.arrName. manager is found before the sends, which call
            // manager.doAddLoading. The message delegate is added before the first request goes
            // out.
            Weapon.getWeaponById(1,null);
            BuildInfo.getBuildInfoByIdSelf(4);
            RandomName.pareName();
            manager = transform.Find("Canvas/TopPanel").GetComponent<TopPanelManager>();
            // -1 lets Unity use the platform's default frame rate.
            Application.targetFrameRate = -1;
            //添加监听
            AppFacade.netMgr.AddMessageDelegate(ReceiveMessageDelegate);
            topPanel = transform.Find("Canvas/TopPanel");
            gameUIPanel.gameObject.SetActive(false);
            // Every one of these buttons goes to doButton, which tells them apart only by
            // GameObject name. Each object's name must therefore stay unique and match the string
            // compared there.
            EventTriggerListener.Get(transform.Find("Canvas/main/chgName/chgName_Btn").gameObject).onClick
                  = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/Mode1/Start").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/Mode2/Team_Start").gameObject).onClick
                   = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/Solo").gameObject).onClick
                   = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/renwu").gameObject).onClick
                   = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/Jihuoma/xx/jihuoCancel").gameObject).onClick
                   = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/Jihuoma/xx/jihuoSure").gameObject).onClick
                   = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/name").gameObject).onClick
                   = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/choose").gameObject).onClick
                   = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/gg/closegg").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/diamond/diamond_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/money/money_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/jian_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/jia_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/gonggao_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/set_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/friend_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/mail_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/mission_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/shandang_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/shandang_btn1").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/dui_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/rank_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/store_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/getCard_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/market_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/freeMarket_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/tehui_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/qiandao_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/newhero_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/buquan_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/xinshou_btn").gameObject).onClick
                    = doButton;
            EventTriggerListener.Get(transform.Find("Canvas/main/rotate_btn").gameObject).onClick
                    = doButton;
            // Outside offline mode, three requests go out here. The role info reply then requests
            // the notice and the hero info in turn.
            if (!bDanji)
            {
                doStartSign();
                SendGetRoleInfo();
                SendMailAndMissionRed();
            }
            // Publishes this instance as the shared home manager. startSoloGame reaches heroInfo
            // through app.homeManager, so it relies on this assignment.
            AppDelegate.sharedApplication().homeManager = this;
            app = AppDelegate.sharedApplication();
            doSignLoginSuccess();
            if (!bDanji)
            {
                manager.doAddLoading();
            }
            AppFacade.musicMgr.PlayBacksound("BGM", true);
            // GetInt returns 0 for a missing key, so a fresh install sets KEY_2 to 0; any stored
            // nonzero value gives 1.
            if (PlayerPrefs.GetInt("Set2") == 0)
            {
                AppFacade.musicMgr.KEY_2 = 0;
            }
            else
            {
                AppFacade.musicMgr.KEY_2 = 1;
            }
            AppDelegate.sharedApplication().bLoginIn = true;
            PlayJumpToAnim();
            // The free market button is shown or hidden from Contans.hasFreeMarket on each Start,
            // regardless of its state in the scene.
            if (Contans.hasFreeMarket)
            {
                transform.Find("Canvas/main/freeMarket_btn").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("Canvas/main/freeMarket_btn").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Snaps both mode panels to JumpToInit, then plays JumpTo on Mode1 after 0.06 s and on
        /// Mode2 after 0.09 s, so they enter one after the other. Invoke finds the methods by their
        /// string names, so renaming PlayJumpTo1 or PlayJumpTo2 silently stops the second step.
        /// </summary>
        public void PlayJumpToAnim()
        {
            PlayAnim("Canvas/main/Mode1", "JumpToInit");
            PlayAnim("Canvas/main/Mode2", "JumpToInit");
            Invoke("PlayJumpTo1", 0.06f);
            Invoke("PlayJumpTo2", 0.09f);
        }

        /// <summary>
        /// Plays a state on the Animator found at the given path. A missing path or a missing
        /// Animator throws a NullReferenceException; callers pass fixed paths under Canvas/main.
        /// </summary>
        private void PlayAnim(string path, string animName)
        {
            transform.Find(path).GetComponent<Animator>().Play(animName);
        }

        private void PlayJumpTo1()
        {
            PlayAnim("Canvas/main/Mode1", "JumpTo");
        }
        private void PlayJumpTo2()
        {
            PlayAnim("Canvas/main/Mode2", "JumpTo");
        }

        public void doStartSign()
        {
        }

        IEnumerator sendStartIn(string _url)
        {
            WWW www = new WWW(_url);
            // wait until the download is done

            Debug.LogError("当前url----" + _url);
            yield return www;
            if (www.error != null)
            {
                Debug.LogError("发送失败" + www.error);
            }
            else
            {
                Debug.LogError("发送成功" + www.text);
            }

        }

        /// <summary>
        /// Sends one of two login requests, chosen by the B_BY_ACCTOUNT preference. The value 0,
        /// which is also what an unset key returns, logs in with the device UUID using message
        /// 60003. Any other value sends the stored USEERNAME and PASSWORD. Both bodies write the
        /// version-control byte first and the server version last, and the server reads them in
        /// that order.
        /// </summary>
        public void JoinIn()
        {
            manager.doAddLoading();

            if (PlayerPrefs.GetInt("B_BY_ACCTOUNT") == 0)
            {
                String uuid = GameUtils.getUUID();
                Debug.LogError("当前ID" + uuid);
                NetBitStream bitStream = new NetBitStream();
                bitStream.BeginWrite(60003);
                bitStream.WriteByte((byte)UpdateTools.APP_VERSION_CONTROL);
                bitStream.WriteString(uuid);
                ushort iSerVersion = GameUtils.getSerVersion();
                bitStream.WriteUShort(iSerVersion);
                AppFacade.netMgr.Send(bitStream);
            }
            else
            {
                NetBitStream bitStream = new NetBitStream();
                bitStream.BeginWrite((ushort)MsgID.EN_X_LOGIN_C2S_REQ);
                bitStream.WriteByte((byte)UpdateTools.APP_VERSION_CONTROL);
                bitStream.WriteString(PlayerPrefs.GetString("USEERNAME"));
                bitStream.WriteString(PlayerPrefs.GetString("PASSWORD"));
                ushort iSerVersion = GameUtils.getSerVersion();
                bitStream.WriteUShort(iSerVersion);
                AppFacade.netMgr.Send(bitStream);
            }
        }

        private void StartGame(byte _gameType, byte _team)
        {
            if (!AppDelegate.sharedApplication().bLoginIn)
            {
                return;
            }
            manager.doAddLoading();
            transform.Find("Canvas/main/wait").gameObject.SetActive(true);
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(30000);
            bitStream.WriteByte((byte)(_gameType + 1));
            bitStream.WriteByte(_team);
            AppFacade.netMgr.Send(bitStream);
            AppDelegate.sharedApplication().gametype = _gameType;
        }

        /// <summary>
        /// Unregisters from the main connection so a destroyed HomeManager stops receiving its
        /// replies.
        /// </summary>
        void OnDestroy()
        {
            AppFacade.netMgr.DelMessageDelegate(ReceiveMessageDelegate);
        }

        /// <summary>
        /// Sets userSName to the NAME preference. If that is empty, it picks a random entry of
        /// RandomName.arrName and saves it back so later runs reuse it. The index is random.Next()
        /// % (Length - 1), so arrName needs at least two entries; with 50 names the index falls in
        /// 0 to 48.
        /// </summary>
        public void doSignLoginSuccess()
        {
            AppDelegate.sharedApplication().bLoginIn = true;
            String sLocalName = PlayerPrefs.GetString("NAME");
            if (sLocalName == null || sLocalName.Equals(""))
            {
                System.Random random = new System.Random();
                sLocalName = RandomName.arrName[random.Next() % (RandomName.arrName.Length - 1)];
                PlayerPrefs.SetString("NAME", sLocalName);
            }
            userSName = sLocalName;
        }

        /// <summary>
        /// Handles replies from both AppFacade.netMgr and warNetWorkManager. Each case reads its
        /// fields in the exact order the server writes them, so adding, dropping or reordering a
        /// read shifts every later field. Every case calls popMsg with its id: on warNetWorkManager
        /// for 46111, WAR_SER_LOGIN and RECONNECT_GAME, and on AppFacade.netMgr for the rest. Ids
        /// without a case are ignored.
        /// </summary>
        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {
            if (bitStream != null)
            {
                switch (bitStream.MsgId)
                {
                    case MessageIdentifiers.MessageHeader.ROLE_INFO:
                        {
                            // The message is popped and the overlay cleared before any field is
                            // read. accountId is published right after playerId because
                            // loginToWarSer and the reconnect player matching both read it.
                            AppFacade.netMgr.popMsg(bitStream.MsgId);
                            manager.doDeLoading();
                            roleInfo = new RoleInfo();
                            roleInfo.playerId = bitStream.ReadUInt();
                            AppDelegate.sharedApplication().accountId = roleInfo.playerId;
                            roleInfo.lv = bitStream.ReadUShort();
                            roleInfo.diamond = bitStream.ReadUInt();
                            roleInfo.money = bitStream.ReadUInt();
                            roleInfo.headId = bitStream.ReadByte();
                            roleInfo.bHelp = bitStream.ReadByte();

                            // Only a 0 byte turns bHelp on. Any other value, including the 1 a
                            // returning player presumably has, turns it off for this session.
                            bHelp = roleInfo.bHelp == 0 ? true : false;
                            roleInfo.name = bitStream.ReadString();
                            roleInfo.iGameTimes = bitStream.ReadByte();
                            roleInfo.arrFinishCount[0] = bitStream.ReadByte();
                            roleInfo.arrFinishCount[1] = bitStream.ReadByte();
                            roleInfo.arrFinishCount[2] = bitStream.ReadByte();
                            roleInfo.arrCDTime[0] = bitStream.ReadUShort();
                            roleInfo.arrCDTime[1] = bitStream.ReadUShort();
                            roleInfo.arrCDTime[2] = bitStream.ReadUShort();
                            roleInfo.isNewFishBy = bitStream.ReadByte();
                            roleInfo.iZhouka = bitStream.ReadByte();
                            roleInfo.iYueka = bitStream.ReadByte();
                            roleInfo.iZhoukaTimes = bitStream.ReadByte();
                            roleInfo.iYuekaTimes = bitStream.ReadByte();
                            roleInfo.iNewHero = bitStream.ReadByte();
                            roleInfo.iBeBangDing = bitStream.ReadByte();
                            roleInfo.iYears = bitStream.ReadByte();
                            roleInfo.iRechangMoney = bitStream.ReadUInt();
                            roleInfo.iLockHero = bitStream.ReadByte();
                            // The fourth finish count comes late in the message, after iLockHero,
                            // not together with the first three. Keep it in this position.
                            roleInfo.arrFinishCount[3] = bitStream.ReadByte();
                            roleInfo.rotaryCDTime = bitStream.ReadUShort();
                            roleInfo.currentSeason = bitStream.ReadByte();

                            Debug.LogError("当前赛季" + roleInfo.currentSeason);
                            // Converts the cooldown into FixedUpdate steps, so 20 becomes 1000. A
                            // value of 0 means the cooldown is already over, and the dot on the
                            // rotate button is shown.
                            rotaryCDFrame = roleInfo.rotaryCDTime * 50u;
                            if (rotaryCDFrame == 0)
                            {
                                transform.Find("Canvas/main/rotate_btn/baoxiang/baoxiang/xdian").gameObject.SetActive(true);
                            }
                            else
                            {
                                transform.Find("Canvas/main/rotate_btn/baoxiang/baoxiang/xdian").gameObject.SetActive(false);
                            }
                            // The UI refreshes run only after every field has been read, because
                            // updateRoleInfo and the red-point checks each read several of them.
                            updateXiuxian();
                            updateHongdian();
                            manager.check();
                            updateRoleInfo();
                            // Only a full refresh goes on to the next requests, the notice and
                            // then hero info. A countdown-triggered refresh from FixedUpdate also
                            // goes on unless bOnlyGetRoleInfo was set.
                            if (!bOnlyGetRoleInfo)
                            {
                                getGg();
                                SendGetHeroInfo();
                            }
                            bOnlyGetRoleInfo = false;
                            break;
                        }
                    // Parses hero info with HeroInfo.Analysis, then refreshes the hero and team
                    // panels if they are open, found by the names doButton and the reply cases
                    // give them. If bHelp is set and bHelpShow is still false, a solo game with
                    // hero 1 and skin 1 starts at once; heroInfo has just been assigned here,
                    // which startSoloGame needs.
                    case 10007:
                        {
                            manager.doDeLoading();
                            heroInfo = new HeroInfo();
                            heroInfo.Analysis(bitStream);
                            if (transform.Find("Canvas/HeroPanel"))
                            {
                                transform.Find("Canvas/HeroPanel").GetComponent<HeroManager>().UpdateInfo();
                            }

                            if (transform.Find("Canvas/TeamGamePanel"))
                            {
                                transform.Find("Canvas/TeamGamePanel").GetComponent<TeamGameManagerNew>().updateAnchorInfo();
                            }
                            manager.UpdateHeroRedPoint();

                            AppFacade.netMgr.popMsg(bitStream.MsgId);
                            if (bHelp && !bHelpShow)
                            {
                                bHelpShow = true;
                                AppDelegate.sharedApplication().gametype = 1;
                                startSoloGame(1, 1);
                            }
                            break;
                        }
                    // Result 0 opens the team panel at sibling index 1. Result 1 offers to rejoin
                    // a running match through doSendToGetSerInfo, and results 2 and 3 show fixed
                    // notices. Any other value only clears the loading overlay.
                    case MessageIdentifiers.MessageHeader.CREATE_TEAM:
                        {
                            manager.doDeLoading();
                            byte bResult = bitStream.ReadByte();
                            if (bResult == 0)
                            {
                                // The name TeamGamePanel is what the 10007 reply, RECONNECT_GAME
                                // and updateRoleInfo search for, so it must be set before the
                                // panel is pushed.
                                GameObject teamPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_TeamGamePanelNew", transform.Find("Canvas"));
                                teamPanel.transform.SetSiblingIndex(1);
                                teamPanel.name = "TeamGamePanel";
                                manager.pushPanel(teamPanel);
                            }
                            else if (bResult == 1)
                            {
                                manager.openAgreeDialog("是否重连会上一局?", doSendToGetSerInfo);
                            }
                            else if (bResult == 2)
                            {
                                manager.addRemindDialog("上一局比赛正在结算,请稍等");
                            }
                            else if (bResult == 3)
                            {
                                manager.addRemindDialog("服务器正在维护中,请稍后再试");
                            }
                            AppFacade.netMgr.popMsg(bitStream.MsgId);
                            break;
                        }
                    // Uses the same result codes as CREATE_TEAM, but result 0 opens the hero panel
                    // prepared for starting a game.
                    case MessageIdentifiers.MessageHeader.CHECK_IN_GAME:
                        {
                            manager.doDeLoading();
                            byte bResult = bitStream.ReadByte();
                            if (bResult == 0)
                            {
                                GameObject heroPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_HeroPanel", transform.Find("Canvas"));
                                // childCount already includes the new panel, so childCount - 4
                                // puts it fourth from the end: the three children after it draw
                                // over it. With 12 children the panel goes to index 8.
                                int iSibling = transform.Find("Canvas").childCount;
                                heroPanel.transform.SetSiblingIndex(iSibling - 4);
                                heroPanel.name = "HeroPanel";
                                heroPanel.GetComponent<HeroManager>().initByStartGame();
                                manager.pushPanel(heroPanel);
                            }
                            else if (bResult == 1)
                            {
                                manager.openAgreeDialog("是否重连会上一局?", doSendToGetSerInfo);
                            }
                            else if (bResult == 2)
                            {
                                manager.addRemindDialog("上一局比赛正在结算,请稍等");
                            }
                            else if (bResult == 3)
                            {
                                manager.addRemindDialog("服务器正在维护中,请稍后再试");
                            }
                            AppFacade.netMgr.popMsg(bitStream.MsgId);
                            break;
                        }
                    // Reply to doSendToGetSerInfo carrying the war server's address. It adds a new
                    // NetworkManager to the object named GameManager, which must exist, hooks it
                    // to this same delegate, then connects. The 46111 message that then arrives on
                    // that connection starts the login there.
                    case MessageIdentifiers.MessageHeader.WAR_SER_INFO:
                        {
                            Debug.LogError("收到了战报服务器消息");
                            manager.doDeLoading();
                            string ip = bitStream.ReadString();
                            UInt16 port = bitStream.ReadUShort();
                            warNetWorkManager = GameObject.Find("GameManager").AddComponent<NetworkManager>();
                            warNetWorkManager.AddMessageDelegate(ReceiveMessageDelegate);
                            warNetWorkManager.init(false);
                            warNetWorkManager.doConnect(ip, port);
                            AppFacade.netMgr.popMsg(bitStream.MsgId);
                            break;
                        }
                    // The single result byte is read and discarded; nothing else depends on this
                    // reply.
                    case MessageIdentifiers.MessageHeader.TEAM_GAME_BEGIN:
                        {
                            bitStream.ReadByte();
                            AppFacade.netMgr.popMsg(bitStream.MsgId);
                            break;
                        }
                    // Result 0 goes on to SendStartMessage. Any other result shows an error dialog
                    // and logs the code.
                    case SendType.SELECT_ROLE:
                        {
                            AppFacade.netMgr.popMsg(bitStream.MsgId);
                            manager.doDeLoading();
                            byte bResult = bitStream.ReadByte();
                            if (bResult == 0)
                            {
                                AppDelegate.sharedApplication().homeManager.SendStartMessage();
                            }
                            else
                            {
                                manager.addRemindDialog("角色信息错误");
                                Debug.LogError("上传皮肤Id失败" + bResult);
                            }
                            break;
                        }
                    // Last step of the rejoin chain, arriving on warNetWorkManager. The JoinGame
                    // overlay and any open hero, team or relax panel are closed first, whatever
                    // the result.
                    case MessageIdentifiers.MessageHeader.RECONNECT_GAME:
                        {
                            topPanel.Find("JoinGame").gameObject.SetActive(false);
                            manager.doDeLoading();
                            warNetWorkManager.popMsg(bitStream.MsgId);
                            byte bResult = bitStream.ReadByte();
                            Debug.LogError("收到了重连" + bResult);

                            if (transform.Find("Canvas/HeroPanel") != null)
                            {
                                manager.popPanel(transform.Find("Canvas/HeroPanel").gameObject);
                            }
                            if (transform.Find("Canvas/TeamGamePanel") != null)
                            {
                                manager.popPanel(transform.Find("Canvas/TeamGamePanel").gameObject);
                            }
                            if (transform.Find("Canvas/RelaxModePanel") != null)
                            {
                                manager.popPanel(transform.Find("Canvas/RelaxModePanel").gameObject);
                            }
                            // On success the match parameters are rebuilt in wire order: game
                            // sort, random key, then a count and one record per player, then
                            // level, team and map.
                            if (bResult == 0)
                            {
                                iGameSort = bitStream.ReadByte();
                                iRandomKey = bitStream.ReadUShort();
                                playerList = new List<Player_Item>();
                                byte iTeamLength = bitStream.ReadByte();
                                for (int i = 0; i < iTeamLength; i++)
                                {
                                    Player_Item item = new Player_Item();
                                    item.playerId = bitStream.ReadUInt();
                                    item.sName = bitStream.ReadString();
                                    item.iRoleId = bitStream.ReadByte();
                                    item.iBaseSkill = bitStream.ReadByte();
                                    item.build1 = bitStream.ReadByte();
                                    item.build2 = bitStream.ReadByte();
                                    item.build3 = bitStream.ReadByte();
                                    item.iSkin = bitStream.ReadByte();
                                    // Every record stores the team size in bJiRen. The record
                                    // whose playerId equals the accountId set by the role info
                                    // reply is marked bMy.
                                    item.bJiRen = iTeamLength;
                                    if (item.playerId.Equals(AppDelegate.sharedApplication().accountId))
                                    {
                                        item.bMy = true;
                                        iMyTeam = item.iRoleId;
                                    }
                                    playerList.Add(item);
                                }
                                iGameLv = bitStream.ReadByte();
                                iMyTeam = bitStream.ReadByte();
                                // The map arrives 1-based, so 2 becomes index 1, the same 0-based
                                // range that startSoloGame uses.
                                iNowMapNum = bitStream.ReadByte() - 1;
                                // Outside a match, the home object hides and the game UI loads
                                // with doLoadGameReconnect(false). Inside one,
                                // MainGameManager.doReConnectInGame resumes it.
                                if (!app.bInGame)
                                {
                                    gameObject.SetActive(false);
                                    gameUIPanel.SetActive(true);
                                    gameUIPanel.GetComponent<UIPanelMgr>().doStart();
                                    gameUIPanel.GetComponent<UIPanelMgr>().doLoadGameReconnect(false);
                                }
                                else
                                {
                                    gamePanel.GetComponent<MainGameManager>().doReConnectInGame();
                                }
                            }
                            else
                            {
                                // On failure, a match already on screen is ended. Otherwise only
                                // the war connection component is destroyed. The local variable
                                // named manager hides the field, which is why the dialog is
                                // reached through this.manager.
                                if (app.bInGame)
                                {
                                    MainGameManager manager = gamePanel.GetComponent<MainGameManager>();
                                    manager.doGameEnd();
                                    manager.doTrueEnd();
                                    this.manager.addRemindDialog("比赛已结束");
                                }
                                else
                                {
                                    Destroy(warNetWorkManager);
                                    manager.addRemindDialog("加入游戏失败");
                                }
                            }
                            break;
                        }
                    // Reply to doSubJihuoma. It carries a result, a reward type and a number that
                    // is an id for types 1, 6 and 7 and an amount for types 2 and 3. The result
                    // indexes the four messages in resultInfo. The code panel is closed afterwards
                    // in every case.
                    case 10006:
                        {
                            AppFacade.netMgr.popMsg(bitStream.MsgId);
                            manager.doDeLoading();
                            byte bResult = bitStream.ReadByte();
                            Debug.Log("兑换码结果" + bResult);
                            byte bType = bitStream.ReadByte();
                            Debug.Log("兑换码类型" + bType);
                            UInt32 uid = bitStream.ReadUInt();
                            Debug.Log("兑换码对应物品数量" + uid);
                            String[] resultInfo = { "兑换成功", "兑换码错误", "已使用此类兑换码", "兑换码已失效" };
                            if (bResult == 0)
                            {
                                if (bType == 1)
                                {
                                    // For type 1 the id is 1-based: uid 3 unlocks arrHeroList[2]
                                    // and names RoleCs 3. The hero's skins are added from UnlockCs
                                    // in the listed order, and only the first one is unlocked.
                                    heroInfo.arrHeroList[(int)(uid - 1)].iHeroUnlock = 1;
                                    HeroInfoItem heroItem = heroInfo.arrHeroList[(int)(uid - 1)];
                                    manager.addRemindDialog(resultInfo[bResult] + ",成功解锁" + RoleCs.getRoleCsById((int)uid).name);
                                    UnlockCs unlockCs= UnlockCs.GetUnlockCsByIdSelf((int)uid);
                                    for (int j = 0; j <unlockCs.arrSkins.Length; j++)
                                    {
                                        SkinItem skinItem = new SkinItem();
                                        skinItem.iSkinId = UInt16.Parse(unlockCs.arrSkins[j]);
                                        if (j == 0)
                                        {
                                            skinItem.iSkinUnlock = 1;
                                        }
                                        else
                                        {
                                            skinItem.iSkinUnlock = 0;
                                        }
                                        heroItem.arrSkinList.Add(skinItem);
                                    }
                                }
                                else if (bType == 2)
                                {
                                    // Amounts are added to the local copy and shown at once
                                    // through updateRoleInfo, with no round trip to the server.
                                    roleInfo.money += uid;//解锁成功
                                    manager.addRemindDialog(resultInfo[bResult] + ",获得金币" + uid);
                                    updateRoleInfo();
                                }
                                else if (bType == 3)
                                {
                                    roleInfo.diamond += uid;//解锁成功
                                    manager.addRemindDialog(resultInfo[bResult] + ",获得钻石" + uid);
                                    updateRoleInfo();
                                }
                                else if (bType == 6)
                                {
                                    EvolveCs evolveCs = EvolveCs.getEvolveCsByIdSelf((int)uid);
                                    manager.addRemindDialog(resultInfo[bResult] + ",获得" + evolveCs.buildName + "×3");
                                    // Types 6 and 7 fetch hero info again instead of editing
                                    // heroInfo locally.
                                    SendGetHeroInfo();
                                }
                                else if (bType == 7)
                                {
                                    SkinCs skinCs = SkinCs.GetSkinCsByIdSelf((int)uid);
                                    manager.addRemindDialog(resultInfo[bResult] + ",获得" + skinCs.name);
                                    SendGetHeroInfo();
                                }

                            }
                            else
                            {
                                manager.addRemindDialog(resultInfo[bResult]);//解锁失败
                            }
                            transform.Find("Canvas/main/Jihuoma").gameObject.SetActive(false);
                            break;
                        }
                    // Updates the result_team panel, but only if it exists; the message is popped
                    // either way. The nine slots form a 3×3 grid: slot j goes to
                    // Item(j/3+1)/item(j%3+1), so j = 4 maps to Item2/item2. A slot's add marker
                    // is shown when it matches a listed player with result 0 who is not the local
                    // player, or when the id stored in that slot is above 2100000000.
                    case 46013:
                        {
                            AppFacade.netMgr.popMsg(bitStream.MsgId);
                            if (transform.Find("Canvas/main/result_team") != null)
                            {
                                TeamResult teamResult = transform.Find("Canvas/main/result_team").GetComponent<TeamResult>();
                                byte playerCount = bitStream.ReadByte();
                                Debug.LogError("当前人数" + playerCount);
                                for (int i = 0; i < playerCount; i++)
                                {
                                    UInt32 playid = bitStream.ReadUInt();
                                    byte iresult = bitStream.ReadByte();
                                    for (int j = 0; j < 9; j++)
                                    {
                                        if ((teamResult.playerId[j] == playid && iresult == 0 && playid != roleInfo.playerId) || teamResult.playerId[j] > 2100000000)
                                        {
                                            teamResult.transform.Find("ScrollView/Viewport/Content/Item" + (j / 3 + 1) + "/item" + (j % 3 + 1) + "/add").gameObject.SetActive(true);
                                        }
                                    }
                                }
                            }

                            break;
                        }
                    case 46012:
                        {
                            // The rest of the stream is handed to LevelUpPanel.showAdd to read.
                            // The panel is placed fourth from the end of Canvas, like the other
                            // overlays opened that way.
                            GameObject levelUpPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_LevelUpPanel", transform.Find("Canvas"));
                            int iSibling = transform.Find("Canvas").childCount;
                            levelUpPanel.transform.SetSiblingIndex(iSibling - 4);
                            levelUpPanel.name = "LevelUpPanel";
                            levelUpPanel.GetComponent<LevelUpPanel>().showAdd(bitStream);
                            manager.pushPanel(levelUpPanel);
                            AppFacade.netMgr.popMsg(bitStream.MsgId);
                            break;
                        }
                    // Result 0 carries a string that doPaySuccess parses to decide what to credit.
                    // Any other result only shows an error.
                    case MessageIdentifiers.MessageHeader.IOS_RECHANGE:
                        {
                            manager.doDeLoading();
                            if (bitStream.ReadByte() == 0)
                            {
                                string _info = bitStream.ReadString();
                                
                                GameUtils.doIosReChangeSuccess();
                                doPaySuccess(_info);
                            }
                            else
                            {
                                manager.addRemindDialog("苹果收据验证错误");
                            }
                            AppFacade.netMgr.popMsg(bitStream.MsgId);
                            break;
                        }
                    // On result 0, a first login sets bLoginIn, while a later one pops all open
                    // panels; either way role info is then requested. Any other result is stored
                    // in beBugLoginNum with beBugLogin set, and the login scene is loaded.
                    case 60001:
                        {
                            byte bResult = bitStream.ReadByte();
                            AppFacade.netMgr.popMsg(bitStream.MsgId);
                            manager.doDeLoading();
                            if (bResult == 0)
                            {
                                if (!AppDelegate.sharedApplication().bLoginIn)
                                {
                                    AppDelegate.sharedApplication().bLoginIn = true;
                                }
                                else
                                {
                                    manager.popAllPanel();
                                }
                                Debug.LogError("进入注册这里");
                                SendGetRoleInfo();
                            }
                            else
                            {
                                AppDelegate.sharedApplication().beBugLogin = true;
                                AppDelegate.sharedApplication().beBugLoginNum = bResult;
                                AppDelegate.sharedApplication().m_levelMgr.LoadTargetLevelAsync(LevelIdx.SCENE_LOGIN, null);
                            }
                            break;
                        }
                    // First message handled on the war connection. It triggers the login there
                    // with the account id.
                    case 46111:
                        {
                            Debug.LogError("战报服务器连上了" + bitStream.MsgId);
                            loginToWarSer();
                            warNetWorkManager.popMsg(bitStream.MsgId);
                            break;
                        }
                    // The war-server login reply's byte is not checked; the match state is
                    // requested next in any case.
                    case MessageIdentifiers.MessageHeader.WAR_SER_LOGIN:
                        {
                            bitStream.ReadByte();
                            Debug.LogError("战报服务器连接登陆成功了");
                            doSendReconnect();
                            warNetWorkManager.popMsg(bitStream.MsgId);
                            break;
                        }
                    // Fills in and shows the notice panel, and sets bGonggaoShow so getGg does not
                    // ask for it again.
                    case MessageIdentifiers.MessageHeader.GONGAO:
                        {
                            AppFacade.netMgr.popMsg(bitStream.MsgId);
                            string sInfo = bitStream.ReadString();
                            transform.Find("Canvas/main/gg/info").GetComponent<Text>().text = sInfo;
                            transform.Find("Canvas/main/gg").gameObject.SetActive(true);
                            bGonggaoShow = true;
                            break;
                        }
                    case MessageIdentifiers.MessageHeader.CHG_NAME:
                        {
                            // The name reply of doSubName: result 0 takes the name sent, 1 and 2 are refusals.
                            manager.doDeLoading();
                            AppFacade.netMgr.popMsg(bitStream.MsgId);
                            byte bResult = bitStream.ReadByte();
                            if (bResult == 0)
                            {
                                roleInfo.name = userSName;
                                updateRoleInfo();
                            }
                            else
                            {
                                manager.addRemindDialog(bResult == 1 ? "该玩家名已存在" : "该玩家名存在屏蔽字");
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Builds the match parameters locally for a one-player game, instead of reading them from
        /// a reconnect reply. iSelectPerson is 1-based into heroInfo.arrHeroList, so 1 reads index
        /// 0; heroInfo must therefore be loaded, and the three builds come from that hero. The
        /// random key is 0 to 9999 and the map 0 to 2, because the int form of Random.Range
        /// excludes its upper bound.
        /// </summary>
        public void startSoloGame(byte iSelectPerson, byte iSkin)
        {
            iGameSort = AppDelegate.sharedApplication().gametype;
            iGameLv = 1;
            iRandomKey = (ushort)UnityEngine.Random.Range(0, 10000);
            playerList = new List<Player_Item>();
            byte iTeamLength = 1;
            for (int i = 0; i < iTeamLength; i++)
            {
                Player_Item item = new Player_Item();
                item.playerId = 1;
                item.sName = roleInfo.name;
                item.iRoleId = 1;
                item.iBaseSkill = iSelectPerson;
                item.iSkin = iSkin;
                item.bJiRen = 1;
                item.bMy = true;
                item.build1 = app.homeManager.heroInfo.arrHeroList[iSelectPerson - 1].iBuildLv1;
                item.build2 = app.homeManager.heroInfo.arrHeroList[iSelectPerson - 1].iBuildLv2;
                item.build3 = app.homeManager.heroInfo.arrHeroList[iSelectPerson - 1].iBuildLv3;
                iMyTeam = item.iRoleId;
                playerList.Add(item);
            }
            iNowMapNum = UnityEngine.Random.Range(0, 3);
            gameObject.SetActive(false);
            gameUIPanel.SetActive(true);
            gameUIPanel.GetComponent<UIPanelMgr>().doStart();
            // Passes true here, where the reconnect path passes false; gameUIPanel must already be
            // active, which the previous lines ensure.
            gameUIPanel.GetComponent<UIPanelMgr>().doLoadGameReconnect(true);
        }

        /// <summary>
        /// Handles clicks by the clicked object's name. Most branches create a prefab under Canvas
        /// through PanelManager and place it either at sibling index 1, just above the first child
        /// and below the rest, or fourth from the end. Each then pushes it on manager's panel
        /// stack. The names given here, such as HeroPanel and StorePanel, are what updateRoleInfo
        /// and the reply cases search for.
        /// </summary>
        private void doButton(GameObject go)
        {
            if (go.name.Equals("Solo"))
            {
                AppDelegate.sharedApplication().gametype = 3;
                // Solo sets gametype 3 and opens the hero panel prepared for starting a game;
                // SendStartMessage later sends that gametype.
                GameObject hero = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_HeroPanel", transform.Find("Canvas"));
                hero.transform.SetSiblingIndex(1);
                hero.name = "HeroPanel";
                hero.GetComponent<HeroManager>().initByStartGame();
                manager.pushPanel(hero);
            }
            else if (go.name.Equals("Team_Start"))
            {
                // gametype is set to 1 on every path through Team_Start.
                AppDelegate.sharedApplication().gametype = 1;
                if (bHelp)
                {
                    AppDelegate.sharedApplication().gametype = 1;
                    startSoloGame(1, 1);
                }
                else
                {
                    if (!bDanji)
                    {
                        SendCreateTeam();
                    }
                    else
                    {
                        GameObject heroPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_HeroPanel", transform.Find("Canvas"));
                        heroPanel.transform.SetSiblingIndex(1);
                        heroPanel.name = "HeroPanel";
                        heroPanel.GetComponent<HeroManager>().initByStartGame();
                        manager.pushPanel(heroPanel);
                    }
                }
            }
            else if (go.name.Equals("Start"))
            {
                // Needs three finished games in roleInfo.iGameTimes. updateXiuxian uses the same
                // threshold to switch the button image, so the two must change together.
                if (roleInfo.iGameTimes < 3)
                {
                    manager.addRemindDialog("三场排位赛后开启休闲模式");
                }
                else
                {
                    GameObject relaxPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_RelaxModePanel", transform.Find("Canvas"));
                    relaxPanel.transform.SetSiblingIndex(1);
                    relaxPanel.name = "RelaxModePanel";
                    manager.pushPanel(relaxPanel);
                }
            }
            else if (go.name.Equals("friend_btn"))
            {
                GameObject friend = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_FriendPanel", transform.Find("Canvas"));
                friend.transform.SetSiblingIndex(1);
                friend.GetComponent<FriendManager>().checkNeedInfo();
                manager.pushPanel(friend);
            }
            else if (go.name.Equals("chgName_Btn"))
            {
                // Empty input is ignored. The name is applied to roleInfo only after the CHG_NAME
                // reply accepts it.
                if (!transform.Find("Canvas/main/chgName/mingzi").gameObject.GetComponent<InputField>().text.Equals(""))
                {
                    doSubName(transform.Find("Canvas/main/chgName/mingzi").gameObject.GetComponent<InputField>().text);
                }
            }
            else if (go.name.Equals("renwu"))
            {
                // renwu and choose open the same hero panel as Solo, but without initByStartGame.
                GameObject store = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_HeroPanel", transform.Find("Canvas"));
                store.transform.SetSiblingIndex(1);
                store.name = "HeroPanel";
                manager.pushPanel(store);
            }
            else if (go.name.Equals("jihuoCancel"))
            {
                transform.Find("Canvas/main/Jihuoma").gameObject.SetActive(false);
            }
            else if (go.name.Equals("jihuoSure"))
            {
                // An empty code shows a prompt and sends nothing.
                string sCode = transform.Find("Canvas/main/Jihuoma/xx/xx").GetComponent<InputField>().text;
                if (sCode.Equals(""))
                {
                    manager.addRemindDialog("请输入激活码");
                }
                else
                {
                    doSubJihuoma(sCode);
                }
            }

            else if (go.name.Equals("name"))
            {
                GameObject panel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_PlayerInfoManager", transform.Find("Canvas"));
                panel.transform.SetSiblingIndex(1);
                panel.GetComponent<PlayerInfoManager>().InitPlayerInfo();
                panel.name = "PlayerInfoManager";
                manager.pushPanel(panel);
            }
            else if (go.name.Equals("choose"))
            {
                GameObject panel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_HeroPanel", transform.Find("Canvas"));
                panel.transform.SetSiblingIndex(1);
                panel.name = "HeroPanel";
                manager.pushPanel(panel);

            }
            else if (go.name.Equals("gonggao_btn"))
            {
                transform.Find("Canvas/main/gg").gameObject.SetActive(true);
            }
            else if (go.name.Equals("closegg"))
            {
                transform.Find("Canvas/main/gg").gameObject.SetActive(false);
            }
            else if (go.name.Equals("diamond_btn"))
            {
                // GameObject.Find sees only active objects. If the store is already open it is
                // moved fourth from the end instead of opening a second copy. The store, diamond
                // and money buttons share this logic, and money_btn also calls Change(2) on a
                // newly created store.
                if (GameObject.Find("StorePanel"))
                {
                    GameObject storePanel = GameObject.Find("StorePanel");
                    int childCount = transform.Find("Canvas").childCount;
                    storePanel.transform.SetSiblingIndex(childCount - 4);
                }
                else
                {
                    GameObject store = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_StorePanel", transform.Find("Canvas"));
                    int childCount = transform.Find("Canvas").childCount;
                    //商店页面;
                    store.transform.SetSiblingIndex(childCount - 4);
                    store.name = "StorePanel";
                    store.GetComponent<StoreManager>().InitStoreInfo();
                    manager.pushPanel(store);
                }

            }
            else if (go.name.Equals("shandang_btn"))
            {
                GameObject store = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_SumRechargePanel", transform.Find("Canvas"));
                store.transform.SetSiblingIndex(1);
                store.name = "SumRechargePanel";
                manager.pushPanel(store);
            }
            else if (go.name.Equals("shandang_btn1"))
            {
                GameObject store = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_RechangJiliangPanel", transform.Find("Canvas"));
                store.transform.SetSiblingIndex(1);
                store.name = "RechangJiliangPanel";
                manager.pushPanel(store);
            }
            else if (go.name.Equals("store_btn"))
            {
                if (GameObject.Find("StorePanel"))
                {
                    GameObject storePanel = GameObject.Find("StorePanel");
                    int childCount = transform.Find("Canvas").childCount;
                    storePanel.transform.SetSiblingIndex(childCount - 4);
                }
                else
                {
                    //商店页面;
                    GameObject store = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_StorePanel", transform.Find("Canvas"));
                    int childCount = transform.Find("Canvas").childCount;
                    //商店页面;
                    store.transform.SetSiblingIndex(childCount - 4);
                    store.name = "StorePanel";
                    store.GetComponent<StoreManager>().InitStoreInfo();
                    manager.pushPanel(store);
                }

            }
            else if (go.name.Equals("money_btn"))
            {
                if (GameObject.Find("StorePanel"))
                {
                    GameObject storePanel = GameObject.Find("StorePanel");
                    int childCount = transform.Find("Canvas").childCount;
                    storePanel.transform.SetSiblingIndex(childCount - 4);
                }
                else
                {
                    //商店页面;
                    GameObject store = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_StorePanel", transform.Find("Canvas"));
                    int childCount = transform.Find("Canvas").childCount;
                    store.transform.SetSiblingIndex(childCount - 4);
                    store.name = "StorePanel";
                    store.GetComponent<StoreManager>().InitStoreInfo();
                    store.GetComponent<StoreManager>().Change(2);
                    manager.pushPanel(store);
                }
            }
            else if (go.name.Equals("jian_btn"))
            {
                // jian_btn and jia_btn swap with each other. Collapsing hides the notice, settings
                // and rank buttons, and expanding shows them again.
                transform.Find("Canvas/main/jia_btn").gameObject.SetActive(true);
                transform.Find("Canvas/main/gonggao_btn").gameObject.SetActive(false);
                transform.Find("Canvas/main/set_btn").gameObject.SetActive(false);
                transform.Find("Canvas/main/rank_btn").gameObject.SetActive(false);
                transform.Find("Canvas/main/jian_btn").gameObject.SetActive(false);
            }
            else if (go.name.Equals("jia_btn"))
            {
                transform.Find("Canvas/main/jian_btn").gameObject.SetActive(true);
                transform.Find("Canvas/main/gonggao_btn").gameObject.SetActive(true);
                transform.Find("Canvas/main/set_btn").gameObject.SetActive(true);
                transform.Find("Canvas/main/rank_btn").gameObject.SetActive(true);
                transform.Find("Canvas/main/jia_btn").gameObject.SetActive(false);
            }
            else if (go.name.Equals("set_btn"))
            {
                GameObject store = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_SettingPanel", transform.Find("Canvas"));
                store.transform.SetSiblingIndex(1);
                store.GetComponent<SettingManager>().initSetting(null, false);
                manager.pushPanel(store);
            }
            else if (go.name.Equals("mail_btn"))
            {
                GameObject panel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_MailPanel", transform.Find("Canvas"));
                panel.transform.SetSiblingIndex(1);
                panel.name = "MailPanel";
                manager.pushPanel(panel);
            }
            else if (go.name.Equals("rank_btn"))
            {
                GameObject rankPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_RankPanel", transform.Find("Canvas"));
                rankPanel.transform.SetSiblingIndex(1);
                rankPanel.name = "RankPanel";
                manager.pushPanel(rankPanel);
            }
            else if (go.name.Equals("mission_btn"))
            {
                GameObject missionPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_MissionPanel", transform.Find("Canvas"));
                missionPanel.transform.SetSiblingIndex(1);
                missionPanel.name = "MissionPanel";
                manager.pushPanel(missionPanel);
            }
            else if (go.name.Equals("tehui_btn"))
            {
                GameObject tehuiPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_TehuiPanel", transform.Find("Canvas"));
                tehuiPanel.transform.SetSiblingIndex(1);
                tehuiPanel.name = "TehuiPanel";
                manager.pushPanel(tehuiPanel);
                // ChangeToggle(1) is used when either the iYueka or the iZhouka flag is 1, and
                // ChangeToggle(2) otherwise.
                if (roleInfo.iYueka == 1 || roleInfo.iZhouka == 1)
                {
                    tehuiPanel.GetComponent<TehuiPanelManager>().ChangeToggle(1);
                }
                else
                {
                    tehuiPanel.GetComponent<TehuiPanelManager>().ChangeToggle(2);
                }
            }
            else if (go.name.Equals("qiandao_btn"))
            {
                // qiandao_btn and xinshou_btn open the same prefab under the same name,
                // initialised with initByQiandao or initByLibao respectively.
                GameObject qiandaoPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_QianDaoPanel", transform.Find("Canvas"));
                qiandaoPanel.transform.SetSiblingIndex(1);
                qiandaoPanel.GetComponent<QianDaoPanel>().initByQiandao();
                qiandaoPanel.name = "QianDaoPanel";
                manager.pushPanel(qiandaoPanel);
            }
            else if (go.name.Equals("xinshou_btn"))
            {
                GameObject qiandaoPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_QianDaoPanel", transform.Find("Canvas"));
                qiandaoPanel.transform.SetSiblingIndex(1);
                qiandaoPanel.name = "QianDaoPanel";
                qiandaoPanel.GetComponent<QianDaoPanel>().initByLibao();
                manager.pushPanel(qiandaoPanel);
            }
            else if (go.name.Equals("newhero_btn"))
            {
                GameObject newHeroPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_NewHeroPanel", transform.Find("Canvas"));
                newHeroPanel.transform.SetSiblingIndex(1);
                newHeroPanel.name = "NewHeroPanel";
                manager.pushPanel(newHeroPanel);
            }
            else if (go.name.Equals("dui_btn"))
            {
                transform.Find("Canvas/main/Jihuoma").gameObject.SetActive(true);
            }
            else if (go.name.Equals("buquan_btn"))
            {
                manager.doOpenBangding();
            }
            else if (go.name.Equals("rotate_btn"))
            {
                // The rotate panel gets the current countdown pushed into it by updateRoleInfo
                // while it is open under this name.
                GameObject rotatePanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_RotatePanel", transform.Find("Canvas"));
                int childCount = transform.Find("Canvas").childCount;
                rotatePanel.transform.SetSiblingIndex(childCount - 4);
                rotatePanel.name = "RotatePanel";
                manager.pushPanel(rotatePanel);
            }
            else if (go.name.Equals("getCard_btn"))
            {
                GameObject panel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_GetCardPanel", transform.Find("Canvas"));
                int childCount = transform.Find("Canvas").childCount;
                panel.transform.SetSiblingIndex(childCount - 4);
                panel.name = "GetCardPanel";
                panel.GetComponent<GetCardManager>().UpdateMoneyAndDiamond();
                manager.pushPanel(panel);
            }
            else if (go.name.Equals("market_btn"))
            {
                GameObject panel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_MarketPanel", transform.Find("Canvas"));
                int childCount = transform.Find("Canvas").childCount;
                panel.transform.SetSiblingIndex(childCount - 4);
                panel.name = "MarketPanel";
                panel.GetComponent<MarketManager>().UpdateMoneyAndDiamond();
                manager.pushPanel(panel);
            }
            else if (go.name.Equals("freeMarket_btn"))
            {
                GameObject panel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_FreeMarketPanel", transform.Find("Canvas"));
                int childCount = transform.Find("Canvas").childCount;
                panel.transform.SetSiblingIndex(childCount - 4);
                panel.name = "FreeMarketPanel";
                panel.GetComponent<FreeMarketManager>().UpdateMoneyAndDiamond();
                manager.pushPanel(panel);
            }
        }

        private void CheckReline()
        {
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(30012);
            AppFacade.netMgr.Send(bitStream);
        }
        /// <summary>
        /// The reply comes back as message 10006, which closes the code panel.
        /// </summary>
        private void doSubJihuoma(String sCode)
        {
            Debug.LogError("发送了10006");
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(10006);
            bitStream.WriteString(sCode);
            AppFacade.netMgr.Send(bitStream);
        }

        private void doSubName(string name)
        {
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            // The loading overlay raised above is cleared by the CHG_NAME reply.
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.CHG_NAME);
            bitStream.WriteString(name);
            // The name sent is kept until the reply (10004) confirms it.
            userSName = name;
            AppFacade.netMgr.Send(bitStream);
        }

        private void doCreateRoom()
        {
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.CREATE_TEAM);
            AppFacade.netMgr.Send(bitStream);
        }

        public void doSendLogin()
        {
            JoinIn();
        }

        /// <summary>
        /// The reply is handled by the CREATE_TEAM case. doHelpStart reaches this same request.
        /// </summary>
        public void SendCreateTeam()
        {
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.CREATE_TEAM);
            AppFacade._netWorkManager.Send(bitStream);
        }

        /// <summary>
        /// Sent on warNetWorkManager after the war-server login succeeds. The reply is the
        /// RECONNECT_GAME case.
        /// </summary>
        private void doSendReconnect()
        {
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.RECONNECT_GAME);
            warNetWorkManager.Send(bitStream);
        }

        /// <summary>
        /// First step of rejoining a match. It asks the main server for the war server's address
        /// and shows the JoinGame overlay, which the RECONNECT_GAME reply hides again.
        /// </summary>
        public void doSendToGetSerInfo()
        {
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.WAR_SER_INFO);
            AppFacade.netMgr.Send(bitStream);
            showJoinGame();
        }

        /// <summary>
        /// Needs warNetWorkManager connected and accountId already set by a ROLE_INFO reply.
        /// </summary>
        public void loginToWarSer()
        {
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.WAR_SER_LOGIN);
            bitStream.WriteUInt(AppDelegate.sharedApplication().accountId);
            warNetWorkManager.Send(bitStream);
        }

        /// <summary>
        /// Sent after SELECT_ROLE succeeds. The gametype byte is whatever was last stored on
        /// AppDelegate, for example 3 from the Solo button or 1 from Team_Start.
        /// </summary>
        public void SendStartMessage()
        {
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.TEAM_GAME_BEGIN);
            Debug.LogError("进入了这里当前哪个模式" + AppDelegate.sharedApplication().gametype);
            bitStream.WriteByte(AppDelegate.sharedApplication().gametype);
            AppFacade._netWorkManager.Send(bitStream);
        }

        /// <summary>
        /// Requested at Start, after a login result of 0, and when the rotary countdown ends. The
        /// reply refreshes the whole home UI and may go on to request the notice and hero info.
        /// </summary>
        public void SendGetRoleInfo()
        {
            Debug.LogError("发送了10000");
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.ROLE_INFO);
            AppFacade._netWorkManager.Send(bitStream);
        }

        /// <summary>
        /// The reply is the 10007 case. Purchases and some code rewards call this again so heroInfo
        /// is rebuilt from the server.
        /// </summary>
        public void SendGetHeroInfo()
        {
            Debug.LogError("发送了10007");
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(10007);
            AppFacade._netWorkManager.Send(bitStream);
        }

        public void doHelpStart()
        {
            SendCreateTeam();
        }

        /// <summary>
        /// Fires a GET to a statistics endpoint. iSort 0 reports a login for key sKey; any other
        /// value reports an action named "a" followed by iSort, so 5 becomes a5. When
        /// Contans.B_APPSTORE is set, one more parameter is appended. The coroutine only logs the
        /// outcome.
        /// </summary>
        public void doHtmlSign(int iSort,String sKey)
        {
            if (iSort == 0)
            {
                StartCoroutine(SendGet("http://stats.example/tower_login2?id=" + sKey));
            }
            else
            {
                if (Contans.B_APPSTORE)
                {
                    StartCoroutine(SendGet("http://stats.example/tower_action2?id=" + sKey + "&action=a" + iSort + "&num=1&type=2&plat=4"));
                }
                else
                {
                    StartCoroutine(SendGet("http://stats.example/tower_action2?id=" + sKey + "&action=a" + iSort + "&num=1&type=2"));
                }
            }
        }

        /// <summary>
        /// Yields until the WWW request finishes, then logs either the error or the body. Nothing
        /// is retried or returned to the caller.
        /// </summary>
        IEnumerator SendGet(string _url)
        {
            WWW www = new WWW(_url);
            // wait until the download is done

            Debug.LogError("当前url----" + _url);
            yield return www;
            if (www.error != null)
            {
                Debug.LogError("发送失败" + www.error);
            }
            else
            {
                Debug.LogError("发送成功" + www.text);
            }
        }

        /// <summary>
        /// Copies roleInfo onto the home screen and onto every open panel that shows currency, each
        /// found by the name doButton gives it. Call it after any local change to roleInfo.
        /// </summary>
        public void updateRoleInfo()
        {

            // The badge index groups levels in nines: (lv - 1) / 9 + 1, so lv 20 gives 3 and lv 63
            // gives 7. Level 0 gets 1, and levels of 64 and above are capped at 7, so only images
            // duan_1 to duan_7 are loaded.
            int iRoleLv = 0;
            if (roleInfo.lv == 0)
            {
                iRoleLv = 1;
            }
            else
            {
                iRoleLv = ((roleInfo.lv - 1) / 9) + 1;
                int iStar = ((roleInfo.lv - 1) % 9) / 3;
                int iLitleLv = (roleInfo.lv - 1) % 3;
            }
            if (roleInfo.lv >= 64)
            {
                iRoleLv = 7;
            }
            Sprite lvSprite = (Sprite)Resources.Load("images/duan_" + iRoleLv, typeof(Sprite)) as Sprite;
            transform.Find("Canvas/main/name/lv").GetComponent<Image>().sprite = lvSprite;
            Sprite headSprite = (Sprite)Resources.Load("images/head_" + roleInfo.headId, typeof(Sprite)) as Sprite;
            transform.Find("Canvas/main/name/head").GetComponent<Image>().sprite = headSprite;
            transform.Find("Canvas/main/name/string").GetComponent<Text>().text = (roleInfo.name != null ? roleInfo.name : "");
            transform.Find("Canvas/main/diamond/num").GetComponent<Text>().text = roleInfo.diamond + "";
            transform.Find("Canvas/main/money/num").GetComponent<Text>().text = roleInfo.money + "";
            manager.UpdateHeroRedPoint();
            UpdateFreeMartketRed();
            Transform _canvas = transform.Find("Canvas");
            if (transform.Find("Canvas/HeroPanel"))
            {
                transform.Find("Canvas/HeroPanel").GetComponent<HeroManager>().UpdateInfo();
                transform.Find("Canvas/HeroPanel").GetComponent<HeroManager>().UpdateMoneyAndDiamond();
            }
            if (transform.Find("Canvas/TeamGamePanel"))
            {
                transform.Find("Canvas/TeamGamePanel").GetComponent<TeamGameManagerNew>().UpdateMoneyAndDiamond();
            }
            if (transform.Find("Canvas/StorePanel"))
            {
                transform.Find("Canvas/StorePanel").GetComponent<StoreManager>().UpdateMoneyAndDiamond();
            }
            if (transform.Find("Canvas/GetCardPanel"))
            {
                transform.Find("Canvas/GetCardPanel").GetComponent<GetCardManager>().UpdateMoneyAndDiamond();
            }
            if (transform.Find("Canvas/MarketPanel"))
            {
                transform.Find("Canvas/MarketPanel").GetComponent<MarketManager>().UpdateMoneyAndDiamond();
            }
            if (transform.Find("Canvas/FreeMarketPanel"))
            {
                transform.Find("Canvas/FreeMarketPanel").GetComponent<FreeMarketManager>().UpdateMoneyAndDiamond();
                transform.Find("Canvas/FreeMarketPanel").GetComponent<FreeMarketManager>().UpdateLayer();
            }
            if (transform.Find("Canvas/RotatePanel"))
            {
                transform.Find("Canvas/RotatePanel").GetComponent<RotatePanelManager>().UpdateMoneyAndDiamond();
            }
            // newhero_btn is shown only when iLockHero is nonzero and iNewHero is still 0.
            // buquan_btn is shown while iBeBangDing is 0.
            if (roleInfo.iLockHero == 0)
            {
                transform.Find("Canvas/main/newhero_btn").gameObject.SetActive(false);
            }
            else
            {
                if (roleInfo.iNewHero == 0)
                {
                    transform.Find("Canvas/main/newhero_btn").gameObject.SetActive(true);
                }
                else
                {
                    transform.Find("Canvas/main/newhero_btn").gameObject.SetActive(false);
                }
            }
            if (roleInfo.iBeBangDing == 0)
            {
                transform.Find("Canvas/main/buquan_btn").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("Canvas/main/buquan_btn").gameObject.SetActive(false);
            }
            if (transform.Find("Canvas/TehuiPanel"))
            {
                transform.Find("Canvas/TehuiPanel").GetComponent<TehuiPanelManager>().UpdateMoneyAndDiamond();
            }
            if (transform.Find("Canvas/RotatePanel"))
            {
                // Hands the open rotate panel the current countdown so it matches the home screen.
                transform.Find("Canvas/RotatePanel").GetComponent<RotatePanelManager>().rotaryCDFrame = rotaryCDFrame;
            }
        }

        /// <summary>
        /// The reply is handled by the CHECK_IN_GAME case, whose result 0 opens the hero panel.
        /// </summary>
        public void checkInGame()
        {
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.CHECK_IN_GAME);
            AppFacade._netWorkManager.Send(bitStream);
        }

        /// <summary>
        /// Sends at most once per HomeManager after a notice has been shown, because the GONGAO
        /// reply sets bGonggaoShow.
        /// </summary>
        public void getGg()
        {
            if (bGonggaoShow)
            {
                return;
            }
            Debug.LogError("发送了公告");
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.GONGAO);
            AppFacade._netWorkManager.Send(bitStream);
        }

        public void showJoinGame()
        {
            // Also mutes manager.audioSource while the rejoin is in progress.
            topPanel.Find("JoinGame").gameObject.SetActive(true);
            manager.audioSource.volume = 0;
        }

        public void SendMailAndMissionRed()
        {
            Debug.LogError("发送了10011");
            NetBitStream bitStream = new NetBitStream();
            // Sent with an empty body and without raising the loading overlay.
            bitStream.BeginWrite(10011);
            AppFacade._netWorkManager.Send(bitStream);
        }

        /// <summary>
        /// Credits a finished purchase locally and then refreshes the UI. When Contans.B_APPSTORE
        /// is set, the product comes from the text of s after index 12, parsed as an int, so s must
        /// be longer than 12 characters with digits there. Otherwise the product comes from
        /// AppDelegate.reChangeNum. Each branch adds diamonds, coins or flags, and adds the amount
        /// paid to iRechangMoney.
        /// </summary>
        public void doPaySuccess(string s)
        {
            if (Contans.B_APPSTORE)
            {
                AppDelegate.sharedApplication().bDoReChange = false;
                // If the text after index 12 is "3", iIndex is 3 and mall entry 4 is credited;
                // indexes 0 to 5 map to MallCs 1 to 6.
                int iIndex = int.Parse(s.Substring(12));
                if (iIndex < 6)
                {
                    MallCs mall = MallCs.getMallInfo(iIndex + 1);
                    roleInfo.diamond += (uint)(mall.diamond + mall.add);
                    roleInfo.iRechangMoney += (uint)mall.rmb;
                    updateRoleInfo();
                    manager.addRemindDialog("充值成功");
                }
                else if (iIndex == 6)
                {
                    roleInfo.diamond += 200;
                    roleInfo.money += 5000;
                    roleInfo.iRechangMoney += 12;
                    AppDelegate.sharedApplication().homeManager.roleInfo.isNewFishBy = 1;
                    updateRoleInfo();
                    manager.addRemindDialog("购买成功");
                    Transform canvas = transform.Find("Canvas");
                    if (canvas.Find("MarketPanel"))
                    {
                        canvas.Find("MarketPanel").GetComponent<MarketManager>().UpdateLayer();
                    }
                }
                else if (iIndex == 7 || iIndex == 11 || iIndex == 12)
                {
                    // Indexes 7, 11 and 12 each credit 300 diamonds and start the card fetch.
                    // GetMarketCard still picks the pack from reChangeNum, not from iIndex.
                    roleInfo.diamond += 300;
                    roleInfo.iRechangMoney += 30;
                    updateRoleInfo();
                    getCardTimes = 0;
                    GameObject.Find("MarketPanel").GetComponent<MarketManager>().bShowCard = false;
                    GameObject.Find("MarketPanel").GetComponent<MarketManager>().bUpdateCard = false;
                    // Card packs are fetched once right away, then GetMarketCard keeps
                    // re-invoking itself one second apart until getCardTimes reaches 5. Resetting
                    // getCardTimes to 0 first gives each purchase a fresh count.
                    GetMarketCard();
                }
                else if (iIndex == 8)
                {
                    roleInfo.diamond += 120;
                    roleInfo.iZhouka = 1;
                    roleInfo.iRechangMoney += 12;
                    updateRoleInfo();
                    manager.addRemindDialog("购买成功");
                    Transform canvas = transform.Find("Canvas");
                    if (canvas.Find("TehuiPanel"))
                    {
                        canvas.Find("TehuiPanel").GetComponent<TehuiPanelManager>().updateTehuiInfo();
                    }
                }
                else if (iIndex == 9)
                {
                    roleInfo.diamond += 300;
                    roleInfo.iYueka = 1;
                    roleInfo.iRechangMoney += 30;
                    updateRoleInfo();
                    manager.addRemindDialog("购买成功");
                    Transform canvas = transform.Find("Canvas");
                    if (canvas.Find("TehuiPanel"))
                    {
                        canvas.Find("TehuiPanel").GetComponent<TehuiPanelManager>().updateTehuiInfo();
                    }
                }
                else if (iIndex == 10)
                {
                    roleInfo.iNewHero = 1;
                    roleInfo.iRechangMoney += 25;
                    updateRoleInfo();
                    manager.addRemindDialog("购买成功,对应奖励已发放");
                    Transform canvas = transform.Find("Canvas");
                    if (canvas.Find("NewHeroPanel"))
                    {
                        canvas.Find("NewHeroPanel").GetComponent<NewHeroPanel>().doClose();
                    }
                    SendGetHeroInfo();
                }
            }
            else
            {
                AppDelegate.sharedApplication().bDoReChange = false;
                // reChangeNum 0 uses the MallCs stored on AppDelegate and credits nothing when
                // that is null.
                if (AppDelegate.sharedApplication().reChangeNum == 0)
                {
                    if (AppDelegate.sharedApplication().mallCs != null)
                    {
                        MallCs mall = AppDelegate.sharedApplication().mallCs;
                        roleInfo.diamond += (uint)(mall.diamond + mall.add);
                        roleInfo.iRechangMoney += (uint)mall.rmb;
                        updateRoleInfo();
                        manager.addRemindDialog("充值成功");
                    }
                }
                else if (AppDelegate.sharedApplication().reChangeNum == 4)
                {
                    roleInfo.diamond += 200;
                    roleInfo.money += 5000;
                    roleInfo.iRechangMoney += 12;
                    AppDelegate.sharedApplication().homeManager.roleInfo.isNewFishBy = 1;
                    updateRoleInfo();
                    manager.addRemindDialog("购买成功");
                    Transform canvas = transform.Find("Canvas");
                    if (canvas.Find("MarketPanel"))
                    {
                        canvas.Find("MarketPanel").GetComponent<MarketManager>().UpdateLayer();
                    }
                }
                else if (AppDelegate.sharedApplication().reChangeNum >= 1 && AppDelegate.sharedApplication().reChangeNum <= 3)
                {
                    // reChangeNum 1 to 3 select the card pack: GetMarketCard reads
                    // arrHeroID[reChangeNum - 1], so entries 0 to 2.
                    roleInfo.diamond += 300;
                    roleInfo.iRechangMoney += 30;
                    updateRoleInfo();
                    getCardTimes = 0;
                    GameObject.Find("MarketPanel").GetComponent<MarketManager>().bShowCard = false;
                    GameObject.Find("MarketPanel").GetComponent<MarketManager>().bUpdateCard = false;
                    GetMarketCard();
                }
                else if (AppDelegate.sharedApplication().reChangeNum == 5)
                {
                    roleInfo.diamond += 100;
                    roleInfo.iZhouka = 1;
                    roleInfo.iRechangMoney += 10;
                    updateRoleInfo();
                    manager.addRemindDialog("购买成功");
                    Transform canvas = transform.Find("Canvas");
                    if (canvas.Find("TehuiPanel"))
                    {
                        canvas.Find("TehuiPanel").GetComponent<TehuiPanelManager>().updateTehuiInfo();
                    }
                }
                else if (AppDelegate.sharedApplication().reChangeNum == 6)
                {
                    roleInfo.diamond += 300;
                    roleInfo.iYueka = 1;
                    roleInfo.iRechangMoney += 30;
                    updateRoleInfo();
                    manager.addRemindDialog("购买成功");
                    Transform canvas = transform.Find("Canvas");
                    if (canvas.Find("TehuiPanel"))
                    {
                        canvas.Find("TehuiPanel").GetComponent<TehuiPanelManager>().updateTehuiInfo();
                    }
                }
                else if (AppDelegate.sharedApplication().reChangeNum == 7)
                {
                    roleInfo.iNewHero = 1;
                    roleInfo.iRechangMoney += 20;
                    updateRoleInfo();
                    manager.addRemindDialog("购买成功,对应奖励已发放");
                    Transform canvas = transform.Find("Canvas");
                    if (canvas.Find("NewHeroPanel"))
                    {
                        canvas.Find("NewHeroPanel").GetComponent<NewHeroPanel>().doClose();
                    }
                    SendGetHeroInfo();
                }
            }
        }

        /// <summary>
        /// Clears bDoReChange and the buy overlay. When Contans.B_APPSTORE is set a fixed message
        /// is shown; otherwise s is shown as given.
        /// </summary>
        public void doPayError(string s)
        {
            Debug.LogError("苹果支付失败");
            AppDelegate.sharedApplication().bDoReChange = false;
            manager.doHideBuyLoading();
            if (Contans.B_APPSTORE)
            {
                manager.addRemindDialog("苹果支付异常");
            }
            else
            {
                manager.addRemindDialog(s);
            }
        }

        /// <summary>
        /// Sends s to the server in four IOS_RECHANGE messages tagged 1 to 4: three 1120-character
        /// slices starting at 0, 1120 and 2240, and the remainder from 3360. s must be at least
        /// 3360 characters long or Substring throws. A 4000-character string goes out as 1120,
        /// 1120, 1120 and 640. The reply is handled by the IOS_RECHANGE case.
        /// </summary>
        public void doIAPPaySuccess(string s)
        {
            Debug.LogError("苹果支付成功");
            manager.doHideBuyLoading();
            manager.doAddLoading();
            NetBitStream bitStream1 = new NetBitStream();
            bitStream1.BeginWrite(MessageIdentifiers.MessageHeader.IOS_RECHANGE);
            bitStream1.WriteByte(1);
            bitStream1.WriteString(s.Substring(0, 1120));
            AppFacade.netMgr.Send(bitStream1);
            NetBitStream bitStream2 = new NetBitStream();
            bitStream2.BeginWrite(MessageIdentifiers.MessageHeader.IOS_RECHANGE);
            bitStream2.WriteByte(2);
            bitStream2.WriteString(s.Substring(1120, 1120));
            AppFacade.netMgr.Send(bitStream2);
            NetBitStream bitStream3 = new NetBitStream();
            bitStream3.BeginWrite(MessageIdentifiers.MessageHeader.IOS_RECHANGE);
            bitStream3.WriteByte(3);
            bitStream3.WriteString(s.Substring(2240, 1120));
            AppFacade.netMgr.Send(bitStream3);
            NetBitStream bitStream4 = new NetBitStream();
            bitStream4.BeginWrite(MessageIdentifiers.MessageHeader.IOS_RECHANGE);
            bitStream4.WriteByte(4);
            bitStream4.WriteString(s.Substring(3360));
            AppFacade.netMgr.Send(bitStream4);
        }

        /// <summary>
        /// Switches the Mode1 Start button image at three games played, the same gate doButton uses
        /// for opening that mode.
        /// </summary>
        public void updateXiuxian()
        {
            if (roleInfo.iGameTimes < 3)
            {
                transform.Find("Canvas/main/Mode1/Start/Image").gameObject.SetActive(false);
                transform.Find("Canvas/main/Mode1/Start/Image1").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("Canvas/main/Mode1/Start/Image").gameObject.SetActive(true);
                transform.Find("Canvas/main/Mode1/Start/Image1").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Asks the open MarketPanel for the card pack of hero arrHeroID[reChangeNum - 1], so
        /// reChangeNum must be at least 1. Starting from a count of 0 it sends six requests one
        /// second apart: the calls at counts 0 to 4 schedule the next one, and the call at count 5
        /// does not. If the panel is gone or inactive, a dialog is shown and the chain stops.
        /// </summary>
        public void GetMarketCard()
        {
            if (GameObject.Find("MarketPanel") != null)
            {
                byte heroId = GameObject.Find("MarketPanel").GetComponent<MarketManager>().arrHeroID[AppDelegate.sharedApplication().reChangeNum - 1];
                GameObject.Find("MarketPanel").GetComponent<MarketManager>().SendGetBuildCardBagInfo(heroId);
                if (getCardTimes < 5)
                {
                    Invoke("GetMarketCard", 1f);
                    getCardTimes++;
                }
            }
            else
            {
                manager.addRemindDialog("奖励或已发送,请查看卡库确认");
            }
        }

        /// <summary>
        /// Turns on the free market dot if any of the three slots has a finish count below its
        /// limit (3, 5 or 3) and a cooldown of 0. With counts {3,2,3} and cooldowns {0,0,10}, slot
        /// 1 has 2 &lt; 5 and no cooldown, so the dot is on. roleInfo's two arrays need at least
        /// three entries.
        /// </summary>
        public void UpdateFreeMartketRed()
        {
            manager.iFreeMarketRed = 0;
            byte[] arrMaxCount = { 3, 5, 3 };
            for (int i = 0; i < 3; i++)
            {
                if (roleInfo.arrFinishCount[i] < arrMaxCount[i] && roleInfo.arrCDTime[i] == 0)
                {
                    manager.iFreeMarketRed = 1;
                }
            }
            manager.UpdateFreeMarketRedPoint();
        }

        /// <summary>
        /// The dot on tehui_btn is shown while either the iYueka or the iZhouka flag is 1, matching
        /// the toggle choice in doButton.
        /// </summary>
        public void updateHongdian()
        {
            if (roleInfo.iYueka == 1 || roleInfo.iZhouka == 1)
            {
                transform.Find("Canvas/main/tehui_btn/baoxiang/baoxiang/xdian").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("Canvas/main/tehui_btn/baoxiang/baoxiang/xdian").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Counts rotaryCDFrame down by one per physics step. The step that reaches 0 requests
        /// fresh role info, and that reply sets the next countdown. A value already at 0 is left
        /// alone, so the request is not repeated.
        /// </summary>
        private void FixedUpdate()
        {
            if (rotaryCDFrame > 0)
            {
                rotaryCDFrame--;
                if (rotaryCDFrame == 0)
                {
                    SendGetRoleInfo();
                }
            }
        }
    }

}
