/*
 * Acts as the always-present top UI layer of the home scene, dealing with server messages and
 * overlay dialogs over the main menu. Awake wires the dialog buttons to doButton and registers
 * ReceiveMessageDelegate with the network manager. It also schedules a repeating playtime-limit
 * check and builds the rewarded-video ad helpers for the current platform. Server replies are
 * dispatched by message id and update shared state on the home manager, the red-dot flags and a
 * panel stack. The ad flow runs showAd, then AdCallBack codes 6 and 5, then a reward request, then
 * the GET_AD_AWARD_* reply, with tracking pings sent through doHtmlSign along the way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using LuaFramework;
using ByteDance.Union;

namespace AlvaTix
{
    /// <summary>
    /// MonoBehaviour attached to the top overlay object, with the "main" menu panel as a sibling
    /// under the same parent. Other scripts reach it to push or pop full-screen panels, show short
    /// reminders and reward dialogs, play sounds and start ads.
    /// </summary>
    public class TopPanelManager : MonoBehaviour
    {

        /// <summary>
        /// Stack of full-screen panels opened through pushPanel. popPanel and popAllPanel destroy
        /// panels and remove them from this list. Panels that other code destroys directly stay in
        /// the list.
        /// </summary>
        List<GameObject> arrPanel = new List<GameObject>();
        /// <summary>
        /// Ad helpers used when Contans.I_PLATFORM_SORT is 2. showAd indexes this list with iSort -
        /// 1, so slot 1 is the first entry added in Awake.
        /// </summary>
        List<AdUnion.AdUnionVideo> arrVideo = new List<AdUnion.AdUnionVideo>();
        /// <summary>
        /// Ad helpers used on every other platform value, indexed the same 1-based way by showAd.
        /// This list has seven entries and arrVideo has six, so valid iSort ranges differ by
        /// platform.
        /// </summary>
        List<MyVideoAdHelper> arrVideoOther = new List<MyVideoAdHelper>();
        /// <summary>
        /// The single loading overlay instance, or null when none is shown. doAddLoading and
        /// doDeLoading keep at most one alive.
        /// </summary>
        private GameObject loading;

        /// <summary>
        /// Team id from the latest game invitation. openGameApply stores it, sendAgree echoes it
        /// back in message 41002, and check sends it with message 10013.
        /// </summary>
        uint iApplyTeamId;
        //红点字段
        public byte iApplyRed = 0;
        //邮件红点
        public byte iMailRed;
        //任务红点
        public byte iMissionRed;
        /// <summary>
        /// Like the other red-dot bytes, a nonzero value turns the matching dot on. No code in this
        /// class assigns this field, so callers set it before calling UpdateFreeMarketRedPoint.
        /// </summary>
        public byte iFreeMarketRed;
        public byte iQiandaoRed;
        public byte iXinshowRed;
        public byte iSumRechargeRed;

        /// <summary>
        /// The sibling "main" panel, looked up once in Awake. Every red-dot update searches below
        /// it, so it must exist when Awake runs.
        /// </summary>
        Transform mainUiPanel;
        /// <summary>
        /// Callback signature for the confirm button of RemindAgreeDialog.
        /// </summary>
        public delegate void doAgreeDelegate();
        /// <summary>
        /// Set by openAgreeDialog and invoked when dialogAgree is clicked. Only the latest caller's
        /// action is kept.
        /// </summary>
        doAgreeDelegate doAgree;

        /// <summary>
        /// //广告相关参数
        /// </summary>
        AdUnion.AdUnionContext adUnionContext;
        /// <summary>
        /// Selects what a market ad pays out. The GET_AD_AWARD_MARKET reply treats 1 as a card, 2
        /// as coins, 3 as diamonds and 7 as a trial use. AdCallBack and doHtmlSign read the same
        /// value, so it must be set before showAd.
        /// </summary>
        public byte adAwardType;
        /// <summary>
        /// Byte sent as the multiplier for mission and after-game ad rewards. showAd sets the base
        /// value and a click (code 4) raises it to the larger constant.
        /// </summary>
        public byte upMultiple;
        /// <summary>
        /// True when no ad request is pending. showAd clears it. Codes 2 and 3 and the AdNotFound
        /// timeout use it to decide whether the "no ad" path still applies.
        /// </summary>
        public bool canFindAd;        //请求广告期间是否进来别的广告请求  
        /// <summary>
        /// Set by code 6 when the video plays to the end. Code 5 grants a reward only while it is
        /// true and then resets it, so a close without full playback grants nothing.
        /// </summary>
        bool bShowSuccess;
        /// <summary>
        /// Set by code 4 when the ad is clicked. Some rewards (diamond type 3 at the higher tier,
        /// type 7, makeup sign-in) need a click.
        /// </summary>
        bool bClick;
        /// <summary>
        /// Credentials kept for the account-binding reply. On success they are saved to
        /// PlayerPrefs, so RegManager is expected to fill them before sending the bind request.
        /// </summary>
        public string sUserName;
        public string sPassword;

        ByteDance.Union.AdNative adNative;              //头条

        /// <summary>
        /// Shared audio source for UI sounds. Awake configures it and PlaySounds swaps its clip.
        /// </summary>
        public AudioSource audioSource;
        // Use this for initialization
        void Awake()
        {
            canFindAd = true;
            // Looks up the sibling "main" panel through the parent. The red-dot methods
            // dereference it later without a null check.
            mainUiPanel = this.transform.parent.Find("main");
            // All listed buttons share doButton, which tells them apart by GameObject name. Each
            // button name must therefore be unique among these nine.
            EventTriggerListener.Get(this.transform.Find("GameApplyDialog/agree").gameObject).onClick = doButton;
            EventTriggerListener.Get(this.transform.Find("GameApplyDialog/unagree").gameObject).onClick = doButton;
            EventTriggerListener.Get(this.transform.Find("RemindAgreeDialog/dialogAgree").gameObject).onClick = doButton;
            EventTriggerListener.Get(this.transform.Find("RemindAgreeDialog/dialogUnAgree").gameObject).onClick = doButton;
            EventTriggerListener.Get(this.transform.Find("ka/cardqueding").gameObject).onClick = doButton;
            EventTriggerListener.Get(this.transform.Find("QiaoDaoReward/queding").gameObject).onClick = doButton;
            EventTriggerListener.Get(this.transform.Find("FangchenmiRemind/Text2/btnBuqan").gameObject).onClick = doButton;
            EventTriggerListener.Get(this.transform.Find("GiftReward/giftqueding").gameObject).onClick = doButton;
            EventTriggerListener.Get(this.transform.Find("SkinReward/skinqueding").gameObject).onClick = doButton;

            // Gives the registration panel a back reference so it can use this manager.
            this.transform.Find("RegPanel").GetComponent<RegManager>().initByGame(this);

            //开启每2分钟1次的防沉迷检测
            InvokeRepeating("check", 10, 120);

            // Subscribes to every incoming network message. OnDestroy removes the same delegate so
            // the network manager keeps no reference to a destroyed object.
            AppFacade.netMgr.AddMessageDelegate(ReceiveMessageDelegate);

            //广告初始化
            if (Contans.I_PLATFORM_SORT == 2)
            {
                // Each helper gets a placement id string and reports playback progress through
                // AdCallBack with the integer codes handled there.
                AdUnion.AdUnionVideo adunionOne = new AdUnion.AdUnionVideo("11005", AdCallBack);
                AdUnion.AdUnionVideo adunionTwo = new AdUnion.AdUnionVideo("11003", AdCallBack);
                AdUnion.AdUnionVideo adunionThree = new AdUnion.AdUnionVideo("11004", AdCallBack);
                AdUnion.AdUnionVideo adunionFour = new AdUnion.AdUnionVideo("11007", AdCallBack);
                AdUnion.AdUnionVideo adunionFive = new AdUnion.AdUnionVideo("11006", AdCallBack);
                AdUnion.AdUnionVideo adunionThirteen = new AdUnion.AdUnionVideo("11291", AdCallBack);
                arrVideo.Add(adunionOne);
                arrVideo.Add(adunionTwo);
                arrVideo.Add(adunionThree);
                arrVideo.Add(adunionFour);
                arrVideo.Add(adunionFive);
                arrVideo.Add(adunionThirteen);
            }
            else
            {
                //广告初始化
                MyVideoAdHelper adunionOne = new MyVideoAdHelper("945550118", AdCallBack);
                // Each helper routes its events to the same AdCallBack. Its position in
                // arrVideoOther is the iSort value minus one.
                MyVideoAdHelper adunionThree = new MyVideoAdHelper("945550136", AdCallBack);
                MyVideoAdHelper adunionFour = new MyVideoAdHelper("945550107", AdCallBack);
                MyVideoAdHelper adunionSix = new MyVideoAdHelper("945550132", AdCallBack);
                MyVideoAdHelper adunionEight = new MyVideoAdHelper("945550125", AdCallBack);
                MyVideoAdHelper adunionNine = new MyVideoAdHelper("945550086", AdCallBack);
                MyVideoAdHelper adunionTen = new MyVideoAdHelper("945550141", AdCallBack);
                arrVideoOther.Add(adunionOne);
                arrVideoOther.Add(adunionThree);
                arrVideoOther.Add(adunionFour);
                arrVideoOther.Add(adunionSix);
                arrVideoOther.Add(adunionEight);
                arrVideoOther.Add(adunionNine);
                arrVideoOther.Add(adunionTen);
            }

            // Sets up the attached AudioSource as fully 3D with linear rolloff at volume 0.3. It
            // does not play on awake, since only PlaySounds starts it.
            audioSource = base.gameObject.GetComponent<AudioSource>();
            audioSource.volume = 0.3f;
            audioSource.spatialBlend = 1;
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            audioSource.playOnAwake = false;
        }
        /// <summary>
        /// Runs every 120 seconds, starting 10 seconds after Awake. It sends message 10013 only
        /// when the role is under 18 or not yet bound (iBeBangDing 0), and it does nothing while
        /// the home manager or role info is still null.
        /// </summary>
        public void check()
        {
            //检测如果该角色已实名 则取消检测
            if (AppDelegate.sharedApplication().homeManager != null)
            {
                if (AppDelegate.sharedApplication().homeManager.roleInfo != null)
                {
                    if (AppDelegate.sharedApplication().homeManager.roleInfo.iYears < 18 || AppDelegate.sharedApplication().homeManager.roleInfo.iBeBangDing == 0)
                    {
                        NetBitStream bitStream = new NetBitStream();
                        // Request body is the message id followed by the current iApplyTeamId,
                        // which is zero until an invitation has arrived.
                        bitStream.BeginWrite(10013);
                        bitStream.WriteUInt(iApplyTeamId);
                        AppFacade.netMgr.Send(bitStream);
                    }
                }
            }
        }
        /// <summary>
        /// Pairs with the registration in Awake. Unity also cancels the InvokeRepeating schedule
        /// when this component is destroyed.
        /// </summary>
        void OnDestroy()
        {
            AppFacade.netMgr.DelMessageDelegate(ReceiveMessageDelegate);
        }
        /// <summary>
        /// Dispatches on MsgId and reads the payload in the exact field order the server writes it.
        /// Each handled case calls popMsg for its id so the network manager treats it as consumed.
        /// Unknown ids are ignored and stay unpopped here.
        /// </summary>
        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {
            if (bitStream != null)
            {
                int iMesageId = bitStream.MsgId;
                switch (iMesageId)
                {
                    // An incoming invitation: openGameApply reads the payload and shows the accept
                    // dialog.
                    case MessageIdentifiers.MessageHeader.TEAM_GAME_APPLY_SEND:

                        //邀请比赛 
                        openGameApply(bitStream);

                        AppFacade.netMgr.popMsg(iMesageId);
                        break;
                    // Reply to the 41002 accept request sent by sendAgree. Result 0 means the
                    // match can start, and any other value means the inviter has already started.
                    case 41002:
                        byte iApplyResult = bitStream.ReadByte();
                        if (iApplyResult == 0)
                        {
                            this.transform.Find("GameApplyDialog").gameObject.SetActive(false);

                            // Clears every stacked panel before opening the team game panel, so
                            // the stack then holds only the new panel.
                            this.popAllPanel();
                            GameObject teamPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_TeamGamePanelNew", GameObject.Find("Canvas").transform);
                            teamPanel.name = "TeamGamePanel";
                            // Sibling index 1 places the team panel just above the canvas's first
                            // child, so later siblings such as overlays still draw on top of it.
                            teamPanel.transform.SetSiblingIndex(1);
                            this.pushPanel(teamPanel);
                        }
                        else
                        {
                            this.addRemindDialog("对方已开始比赛");
                            this.transform.Find("GameApplyDialog").gameObject.SetActive(false);
                            this.doDeLoading();
                        }

                        AppFacade.netMgr.popMsg(iMesageId);
                        break;
                    // Friend-request red dot: one byte, where nonzero shows the dot on the friend
                    // button.
                    case 20006:

                        this.iApplyRed = bitStream.ReadByte();
                        this.updateRedPoint();

                        AppFacade.netMgr.popMsg(iMesageId);
                        break;
                    // Five red-dot bytes, read in the order mail, mission, sign-in, newcomer and
                    // cumulative recharge. The read order has to match the server's write order.
                    case 10011:
                        AppFacade.netMgr.popMsg(iMesageId);
                        iMailRed = bitStream.ReadByte();
                        iMissionRed = bitStream.ReadByte();
                        iQiandaoRed = bitStream.ReadByte();
                        iXinshowRed = bitStream.ReadByte();
                        iSumRechargeRed = bitStream.ReadByte();
                        Debug.LogError(iXinshowRed + "----------------------------");
                        UpdateMailRedPoint();
                        UpdateMissionRedPoint();
                        UpdateQianDaoRedPoint();
                        UpdateXinShouRedPoint();
                        UpdateSumRechargeRedPoint();
                        break;
                    //请求广告
                    case MessageIdentifiers.MessageHeader.GET_AD_AWARD_MARKET:

                        // Clears the app-wide flag that showAd set while an ad was in progress,
                        // then removes the loading overlay added by SendGetAdAward.
                        AppDelegate.sharedApplication().bDoReChange = false;
                        doDeLoading();
                        AppFacade.netMgr.popMsg(iMesageId);
                        Byte bStatus = bitStream.ReadByte();
                        Debug.Log("结果" + bStatus);
                        // Status text by index: 0 success, 1 daily limit reached, 2 on cooldown.
                        // Nonzero statuses show arrStr[bStatus].
                        String[] arrStr = new string[] { "获取成功", "已达今日最高次数", "CD中" };
                        if (bStatus == 0)
                        {

                            // On success one ushort follows. Its meaning depends on adAwardType: a
                            // card id for type 1, an amount for types 2 and 3. For type 7 it is
                            // read but not shown.
                            ushort gemNum = bitStream.ReadUShort();
                            if (adAwardType == 1)
                            {
                                // Type 1 shows the card and adds it to the local hero counts, then
                                // asks the server for fresh hero info.
                                ShowCard(gemNum); ;
                                AppDelegate.sharedApplication().homeManager.SendGetHeroInfo();
                            }
                            else if (adAwardType == 2)
                            {
                                addRemindDialog("获得金币" + gemNum);
                                // Coins and diamonds are added locally and the role header is
                                // redrawn, with no round trip. For example, a reply of 200 with
                                // 1000 local coins shows 1200.
                                AppDelegate.sharedApplication().homeManager.roleInfo.money += gemNum;
                                AppDelegate.sharedApplication().homeManager.updateRoleInfo();
                            }
                            else if (adAwardType == 3)
                            {
                                addRemindDialog("获得钻石" + gemNum);
                                AppDelegate.sharedApplication().homeManager.roleInfo.diamond += gemNum;
                                AppDelegate.sharedApplication().homeManager.updateRoleInfo();
                            }
                            else if (adAwardType == 7)
                            {
                                addRemindDialog("获得觉醒体验一次，请在游戏中体验");
                            }
                        }
                        else
                        {
                            addRemindDialog(arrStr[bStatus]);
                        }

                        // While the free market panel is open, a role-info refresh is requested
                        // with bOnlyGetRoleInfo set, so that panel can pick up new counts.
                        if (this.transform.parent.Find("FreeMarketPanel"))
                        {
                            AppDelegate.sharedApplication().homeManager.bOnlyGetRoleInfo = true;
                            AppDelegate.sharedApplication().homeManager.SendGetRoleInfo();
                        }


                        break;
                    // Reply to SendGetAdAwardAfterGame. Status 0 carries the new total coin count,
                    // and status 1 means the reward was already claimed.
                    case MessageIdentifiers.MessageHeader.GET_AD_AWARD_AFTER_GAME:

                        AppDelegate.sharedApplication().bDoReChange = false;
                        doDeLoading();
                        AppFacade.netMgr.popMsg(iMesageId);
                        Byte bAfterGameStatus = bitStream.ReadByte();
                        Debug.Log("结果" + bAfterGameStatus);
                        String[] arrAfterGameStr = new string[] { "获取成功", "已领取" };
                        if (bAfterGameStatus == 0)
                        {
                            uint iMoney = bitStream.ReadUInt();
                            // The server sends the total, so the bonus is shown as the difference
                            // from the local value before overwriting it. For example, a server
                            // total of 1500 and a local 1000 shows 500.
                            addRemindDialog("额外获得金币" + (iMoney - AppDelegate.sharedApplication().homeManager.roleInfo.money));
                            AppDelegate.sharedApplication().homeManager.roleInfo.money = iMoney;
                            AppDelegate.sharedApplication().homeManager.updateRoleInfo();

                        }
                        else
                        {
                            addRemindDialog(arrAfterGameStr[bAfterGameStatus]);
                        }
                        //关卡界面

                        if (this.transform.parent.Find("AdAwardMoneyPanel"))
                        {
                            this.popPanel(this.transform.parent.Find("AdAwardMoneyPanel").gameObject);
                        }


                        break;
                    // Playtime-limit reply to check. A nonzero byte shows the reminder once; while
                    // it is already visible later replies change nothing.
                    case 10013:
                        AppFacade.netMgr.popMsg(iMesageId);
                        if (bitStream.ReadByte() != 0 && !this.transform.Find("FangchenmiRemind").gameObject.activeSelf)
                        {
                            this.transform.Find("FangchenmiRemind").gameObject.SetActive(true);


                            // A bound account (iBeBangDing 1) sees Text1 only. An unbound one sees
                            // Text2, which holds the btnBuqan button that opens the binding panel.
                            if (AppDelegate.sharedApplication().homeManager.roleInfo.iBeBangDing == 1)
                            {
                                this.transform.Find("FangchenmiRemind/Text1").gameObject.SetActive(true);
                                this.transform.Find("FangchenmiRemind/Text2").gameObject.SetActive(false);
                            }
                            else
                            {
                                this.transform.Find("FangchenmiRemind/Text1").gameObject.SetActive(false);
                                this.transform.Find("FangchenmiRemind/Text2").gameObject.SetActive(true);
                            }
                        }
                        break;
                    // Reply to the account binding or real-name request. One result byte indexes
                    // the message list: 0 success, 1 invalid account or password, 2 name taken, 3
                    // role already bound.
                    case (int)MsgID.EN_X_LOGIN_REGISTER_UPDATE_C2S_REQ:

                        doDeLoading();

                        byte iBangdingResult = bitStream.ReadByte();

                        string[] arrResult = new string[] { "实名认证成功", "账号或密码非法", "用户名已存在", "该角色已绑定账号" };
                        this.addRemindDialog(arrResult[iBangdingResult]);
                        AppFacade.netMgr.popMsg(iMesageId);
                        if (iBangdingResult == 0)
                        {

                            // On success the login credentials and flags are stored in PlayerPrefs
                            // for later logins, and the binding panel and playtime reminder are
                            // hidden.
                            PlayerPrefs.SetInt("B_FIRST_OPEN", 1);
                            PlayerPrefs.SetString("USEERNAME", this.sUserName);
                            PlayerPrefs.SetString("PASSWORD", this.sPassword);
                            PlayerPrefs.SetInt("B_BY_ACCTOUNT", 1);
                            if (this.transform.Find("RegPanel") != null)
                            {
                                this.transform.Find("RegPanel").gameObject.SetActive(false);
                            }
                            if (this.transform.Find("FangchenmiRemind") != null)
                            {
                                this.transform.Find("FangchenmiRemind").gameObject.SetActive(false);
                            }
                            PlayerPrefs.SetInt("BLOGINED", 1);
                        }

                        //重新得到实名情况
                        AppDelegate.sharedApplication().homeManager.SendGetRoleInfo();

                        break;
                    default:
                        break;
                }

            }
        }

        /// <summary>
        /// Creates the loading prefab under this object only if none exists, so repeated calls
        /// before doDeLoading still leave one overlay.
        /// </summary>
        public void doAddLoading()
        {
            if (this.loading == null)
            {
                this.loading = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Loading", this.transform);
            }
        }
        /// <summary>
        /// Destroys the overlay and clears the field, so a later doAddLoading creates a new one.
        /// Calling it with no overlay does nothing.
        /// </summary>
        public void doDeLoading()
        {
            if (this.loading != null)
            {
                GameObject.Destroy(this.loading);
                this.loading = null;
            }
        }
        /// <summary>
        /// Shows a short text toast that removes itself after one second. While a "RemindInfo"
        /// child exists, new messages are dropped, not queued, so two calls within a second show
        /// only the first text.
        /// </summary>
        public void addRemindDialog(string s)
        {

            //只显示一个提示，防止过多提示
            if (this.transform.Find("RemindInfo") != null)
            {
                return;
            }

            // The prefab is created under this object at the origin. The last argument is passed
            // through to the panel manager.
            GameObject RemindInfo = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("UI/Info_Remind", this.transform, new Vector3(0f, 0f, 0f), -1);
            // The fixed name is how the guard above and doRemindEnd find the toast again.
            RemindInfo.name = "RemindInfo";
            RemindInfo.transform.Find("info_con").gameObject.GetComponent<Text>().text = s;
            this.Invoke("doRemindEnd", 1f);
        }
        /// <summary>
        /// Scheduled by addRemindDialog through Invoke. It destroys the current toast by name, if
        /// one exists.
        /// </summary>
        public void doRemindEnd()
        {
            //只显示一个提示，防止过多提示
            if (this.transform.Find("RemindInfo") != null)
            {
                GameObject.Destroy(this.transform.Find("RemindInfo").gameObject);
            }

        }
        /// <summary>
        /// Zeroes both rect offsets so the panel stretches to its anchors, then records it on the
        /// stack. The panel must have a RectTransform.
        /// </summary>
        public void pushPanel(GameObject panel)
        {
            panel.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 0f);
            panel.GetComponent<RectTransform>().offsetMax = new Vector2(0f, 0f);
            arrPanel.Add(panel);
        }
        /// <summary>
        /// Removes the panel from the stack and destroys it. Panels that were never pushed are
        /// simply destroyed.
        /// </summary>
        public void popPanel(GameObject panel)
        {

            arrPanel.Remove(panel);
            GameObject.Destroy(panel);
        }
        /// <summary>
        /// Walks from the end because popPanel removes items from arrPanel. A forward loop would
        /// skip every other entry.
        /// </summary>
        public void popAllPanel()
        {
            for (int i = arrPanel.Count - 1; i >= 0; i--)
            {
                this.popPanel(arrPanel[i]);
            }
        }
        /// <summary>
        /// Single click handler for all buttons wired in Awake, chosen by GameObject name. A name
        /// that matches no branch does nothing.
        /// </summary>
        public void doButton(GameObject go)
        {
            if (go.name.Equals("agree"))
            {
                this.sendAgree();
            }
            else if (go.name.Equals("unagree"))
            {
                this.transform.Find("GameApplyDialog").gameObject.SetActive(false);
            }
            else if (go.name.Equals("dialogAgree"))
            {
                this.transform.Find("RemindAgreeDialog").gameObject.SetActive(false);
                // Runs the action stored by the latest openAgreeDialog call after the dialog is
                // hidden.
                doAgree();
            }
            else if (go.name.Equals("dialogUnAgree"))
            {
                this.transform.Find("RemindAgreeDialog").gameObject.SetActive(false);
            }
            else if (go.name.Equals("cardqueding"))
            {

                // Hides the card popup, then resets its highlight images: the single-card one and
                // UI_Image1 to UI_Image10 of the ten-card layer. This way the next ShowCard starts
                // with none shown.
                this.transform.Find("ka").gameObject.SetActive(false);
                this.transform.Find("ka/ka_layer1/UI_Image").gameObject.SetActive(false);
                for (int i = 1; i < 11; i++)
                {
                    this.transform.Find("ka/ka_layer2/UI_Image" + i).gameObject.SetActive(false);
                }

                // If the card-draw panel is open, it is told that the popup closed so it can run
                // its effect.
                if (this.transform.parent.Find("GetCardPanel"))
                {
                    this.transform.parent.Find("GetCardPanel").GetComponent<GetCardManager>().doShowEffect(true);
                }
            }
            else if (go.name.Equals("queding"))
            {
                this.transform.Find("QiaoDaoReward").gameObject.SetActive(false);
            }
            else if (go.name.Equals("btnBuqan"))
            {
                this.doOpenBangding();
            }
            else if (go.name.Equals("giftqueding"))
            {
                this.transform.Find("GiftReward").gameObject.SetActive(false);
            }
            else if (go.name.Equals("skinqueding"))
            {
                this.transform.Find("SkinReward").gameObject.SetActive(false);
            }

        }
        /// <summary>
        /// Reads an invitation payload in order: team id, inviter id (skipped), name, head image id
        /// and medal count. It fills and opens the accept dialog.
        /// </summary>
        public void openGameApply(NetBitStream bitStream)
        {
            iApplyTeamId = bitStream.ReadUInt();
            //请求人id
            bitStream.ReadUInt();

            string sRoleName = bitStream.ReadString();

            byte iUseImageId = bitStream.ReadByte();

            ushort iMedal = bitStream.ReadUShort();

            this.transform.Find("GameApplyDialog/name").GetComponent<Text>().text = "玩家:" + sRoleName + "正在邀请您";

            // The medal count picks the rank icon. Zero gives level 1, and otherwise every nine
            // medals form a level. For example, 14 gives (13/9)+1 = 2. Counts of 64 or more are
            // pinned to level 7.
            int iDan = iMedal;
            int iLevel = 0;

            if (iDan == 0)
            {
                iLevel = 1;
            }
            else
            {
                iLevel = (iDan - 1) / 9 + 1;//等级（徽章）
                // For medal 14 these give (13%9)/3 = 1 and 13%3 = 1, the sub-tier and star within
                // the level.
                int iDaoxu = (iDan - 1) % 9 / 3;//几级（几级徽章）
                int iDaoshu = (iDan - 1) % 3;//几星
            }



            if (iDan >= 64)
            {
                iLevel = 7;
            }

            // Sprites are loaded by name from Resources. A missing image yields null and the Image
            // shows no sprite.
            Sprite tex = Resources.Load("images/duan_" + iLevel, typeof(Sprite)) as Sprite;
            Sprite headTex = Resources.Load("images/head_" + iUseImageId, typeof(Sprite)) as Sprite;



            this.transform.Find("GameApplyDialog/xx/friend_item/head/img").GetComponent<Image>().sprite = headTex;
            this.transform.Find("GameApplyDialog/xx/friend_item/lv").GetComponent<Image>().sprite = tex;
            this.transform.Find("GameApplyDialog/xx/friend_item/name").GetComponent<Text>().text = sRoleName;
            this.transform.Find("GameApplyDialog").gameObject.SetActive(true);
        }

        /// <summary>
        /// Stores the confirm action, sets the prompt text and opens the dialog. A later call
        /// before the user answers replaces the first action.
        /// </summary>
        public void openAgreeDialog(string sInfo, doAgreeDelegate doDialogAgree)
        {
            this.doAgree = doDialogAgree;
            this.transform.Find("RemindAgreeDialog/name").GetComponent<Text>().text = sInfo;
            this.transform.Find("RemindAgreeDialog").gameObject.SetActive(true);
        }
        /**
         * 发送同意
         */
        public void sendAgree()
        {

            // Shows the loading overlay until the 41002 reply arrives. The failure path of that
            // reply removes it.
            this.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(41002);
            bitStream.WriteUInt(iApplyTeamId);
            AppFacade.netMgr.Send(bitStream);

        }

        /// <summary>
        /// Shows the friend button's dot when iApplyRed is nonzero and hides it otherwise.
        /// </summary>
        public void updateRedPoint()
        {
            if (iApplyRed != 0)
            {
                this.mainUiPanel.Find("friend_btn/hongdian").gameObject.SetActive(true);
            }
            else
            {
                this.mainUiPanel.Find("friend_btn/hongdian").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Recomputes the hero button's red dot from local data. The dot is hidden first and turned
        /// on if any unlocked hero can upgrade a build slot, or any hero owns enough fragments to
        /// unlock a normal skin.
        /// </summary>
        public void UpdateHeroRedPoint()
        {
            // Cost tables indexed by current build level 0 to 4: coins and cards needed for the
            // next upgrade. For example, level 2 needs 1000 coins and 5 cards. Level 5 or higher
            // fails the < 5 check and never counts.
            int[] needCoin = new int[5] { 100, 500, 1000, 2000, 5000 };
            int[] needCoinNum = new int[5] { 1, 2, 5, 10, 15 };
            HeroInfo heroInfo = AppDelegate.sharedApplication().homeManager.heroInfo;
            this.mainUiPanel.Find("choose/hongdian").gameObject.SetActive(false);
            // Returns with the dot hidden when hero or role data has not arrived yet.
            if (heroInfo == null || heroInfo.arrHeroList == null || AppDelegate.sharedApplication().homeManager.roleInfo == null)
            {
                return;
            }
            uint iMoney = AppDelegate.sharedApplication().homeManager.roleInfo.money;
            //英雄
            for (int i = 0; i < heroInfo.iHeroNum; i++)
            {
                HeroInfoItem heroInfoItem = heroInfo.arrHeroList[i];
                byte iBuildLv1 = heroInfoItem.iBuildLv1;
                byte iBuildLv2 = heroInfoItem.iBuildLv2;
                byte iBuildLv3 = heroInfoItem.iBuildLv3;
                if (heroInfoItem.iHeroUnlock == 1)
                {
                    // Each of the three build slots is tested against its own card count. The
                    // else-if only skips the remaining slots once one slot already qualifies.
                    if ((iBuildLv1 < 5) && ((iMoney >= needCoin[iBuildLv1])) && ((heroInfoItem.iCardNum1 >= needCoinNum[iBuildLv1])))
                    {
                        this.mainUiPanel.Find("choose/hongdian").gameObject.SetActive(true);
                    }
                    else if ((iBuildLv2 < 5) && ((iMoney >= needCoin[iBuildLv2])) && ((heroInfoItem.iCardNum2 >= needCoinNum[iBuildLv2])))
                    {
                        this.mainUiPanel.Find("choose/hongdian").gameObject.SetActive(true);
                    }
                    else if ((iBuildLv3 < 5) && ((iMoney >= needCoin[iBuildLv3])) && ((heroInfoItem.iCardNum3 >= needCoinNum[iBuildLv3])))
                    {
                        this.mainUiPanel.Find("choose/hongdian").gameObject.SetActive(true);
                    }
                }

                //皮肤
                for (int j = 0; j < heroInfoItem.arrSkinList.Count; j++)
                {
                    SkinItem skinItem = heroInfoItem.arrSkinList[j];
                    SkinCs skinCs = SkinCs.GetSkinCsByIdSelf(skinItem.iSkinId);
                    // A skin counts only when it is not special, not yet unlocked and has at least
                    // its configured fragment total. For example, 30 fragments against a need of
                    // 30 qualifies.
                    if ((skinCs.special == 0) && (skinItem.iSkinUnlock == 0) && ((skinItem.iSkinUnit >= skinCs.fragment)))
                    {
                        this.mainUiPanel.Find("choose/hongdian").gameObject.SetActive(true);
                    }
                }
            }
        }



        /// <summary>
        /// Mail dot: nonzero iMailRed shows it. Message 10011 calls this after updating the flag.
        /// </summary>
        public void UpdateMailRedPoint()
        {
            if (iMailRed != 0)
            {
                this.mainUiPanel.Find("mail_btn/hongdian").gameObject.SetActive(true);
            }
            else
            {
                this.mainUiPanel.Find("mail_btn/hongdian").gameObject.SetActive(false);
            }
        }


        /// <summary>
        /// Mission dot follows iMissionRed in the same way.
        /// </summary>
        public void UpdateMissionRedPoint()
        {
            if (iMissionRed != 0)
            {
                this.mainUiPanel.Find("mission_btn/hongdian").gameObject.SetActive(true);
            }
            else
            {
                this.mainUiPanel.Find("mission_btn/hongdian").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Sign-in dot under the treasure chest icon follows iQiandaoRed.
        /// </summary>
        public void UpdateQianDaoRedPoint()
        {
            if (iQiandaoRed != 0)
            {
                this.mainUiPanel.Find("qiandao_btn/baoxiang/baoxiang/hongdian").gameObject.SetActive(true);
            }
            else
            {
                this.mainUiPanel.Find("qiandao_btn/baoxiang/baoxiang/hongdian").gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Newcomer reward dot follows iXinshowRed.
        /// </summary>
        public void UpdateXinShouRedPoint()
        {
            if (iXinshowRed != 0)
            {
                this.mainUiPanel.Find("xinshou_btn/baoxiang/baoxiang/xdian").gameObject.SetActive(true);
            }
            else
            {
                this.mainUiPanel.Find("xinshou_btn/baoxiang/baoxiang/xdian").gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Cumulative recharge dot follows iSumRechargeRed.
        /// </summary>
        public void UpdateSumRechargeRedPoint()
        {
            if (iSumRechargeRed != 0)
            {
                this.mainUiPanel.Find("shandang_btn/baoxiang/baoxiang/xdian").gameObject.SetActive(true);
            }
            else
            {
                this.mainUiPanel.Find("shandang_btn/baoxiang/baoxiang/xdian").gameObject.SetActive(false);
            }
        }


        /// <summary>
        /// Receives the ad helpers' status codes. Code 6 (fully watched) sets bShowSuccess. Code 5
        /// (done) then decides the reward from lookAdType, adAwardType and whether the ad was
        /// clicked. Codes 2 and 3 close the waiting dialog and release canFindAd.
        /// </summary>
        public void AdCallBack(int iResult)
        {
            if (iResult == 1)
            {
                //开始播放
            }
            else if (iResult == 2)
            {
                //关闭广告
                this.transform.Find("AdRemindDialog").gameObject.SetActive(false);
                // A close ends the pending request, so a later AdNotFound timeout does nothing.
                canFindAd = true;
            }
            else if (iResult == 3)
            {
                //找不到广告
                this.transform.Find("AdRemindDialog").gameObject.SetActive(false);
                AppDelegate.sharedApplication().bDoReChange = false;
                // Shown only while a request is still pending. The tracking ping and canFindAd
                // reset then keep the timeout from reporting again.
                if (!canFindAd)
                {
                    this.addRemindDialog("暂无广告,请稍后再试");
                    doHtmlSign(4);
                    canFindAd = true;
                }
            }
            else if (iResult == 4)
            {
                //点击广告
                bClick = true;
                // A click raises the multiplier from the base value set in showAd to the larger
                // constant for mission (1) and level (2) ads.
                if (AppDelegate.sharedApplication().lookAdType == 1)
                {
                    upMultiple = Contans.missionAdMuitMore;
                }
                else if (AppDelegate.sharedApplication().lookAdType == 2)
                {
                    upMultiple = Contans.gameAdMuitMore;
                }
                doHtmlSign(3);
            }
            else if (iResult == 5)
            {
                //广告完成
                if (bShowSuccess)
                {
                    // Market ads (lookAdType 0) with type 3 request tier 3 when clicked and tier 4
                    // when only watched. Type 7 needs a click. Any other type is requested as is.
                    if (AppDelegate.sharedApplication().lookAdType == 0)
                    {
                        if (adAwardType == 3)
                        {
                            if (bClick)
                            {
                                SendGetAdAward(3);
                            }
                            else
                            {
                                SendGetAdAward(4);
                            }

                        }
                        else if (adAwardType == 7)
                        {
                            if (bClick)
                            {
                                SendGetAdAward(7);
                            }
                            else
                            {
                                addRemindDialog("观看并点击广告才能获得奖励");
                            }
                        }
                        else
                        {
                            SendGetAdAward(adAwardType);
                        }
                    }
                    else if (AppDelegate.sharedApplication().lookAdType == 1) //任务广告
                    {
                        // Mission ads close the reward panel at once and let MissionManager claim
                        // with the current multiplier, without waiting for a server reply. Both
                        // GameObjects must exist under those names.
                        this.popPanel(GameObject.Find("AdAwardMoneyPanel"));  //这里要直接关闭panel 不等返回消息了
                        GameObject.Find("MissionPanel").GetComponent<MissionManager>().SendMissionAwardTouSer(upMultiple);
                    }
                    else if (AppDelegate.sharedApplication().lookAdType == 2) //关卡广告
                    {
                        // Level ads request the after-game bonus. The reply is handled under
                        // GET_AD_AWARD_AFTER_GAME.
                        SendGetAdAwardAfterGame(upMultiple);
                    }
                    else if (AppDelegate.sharedApplication().lookAdType == 3) //补签广告
                    {
                        // Makeup sign-in ads complete only if the ad was clicked.
                        if (bClick)
                        {
                            GameObject.Find("QianDaoPanel").GetComponent<QianDaoPanel>().doAdQianDaoCallBack();
                        }
                        else
                        {
                            addRemindDialog("请观看并点击广告完成补签");
                        }
                    }
                    else if (adAwardType == 7)
                    {
                        if (bClick)
                        {
                            SendGetAdAward(7);
                        }
                        else
                        {
                            addRemindDialog("观看并点击广告才能获得奖励");
                        }

                    }

                    // Resets both flags so a repeated code 5 from the same ad grants nothing more.
                    bShowSuccess = false;
                    bClick = false;
                }
            }
            else if (iResult == 6)   //视频播放完毕
            {
                bShowSuccess = true;
                this.doHtmlSign(2);
                //网络请求
            }
        }

        
        /// <summary>
        /// Starts ad slot iSort, where 1 is the first helper in the platform's list. It resets the
        /// per-ad flags, sets the base multiplier, shows the waiting dialog and arms a 6 second
        /// AdNotFound timeout. canFindAd is cleared to mark the request pending.
        /// </summary>
        public void showAd(int iSort) 
        {
            doHtmlSign(1);
            // Global flag cleared again by the award replies and the not-found paths.
            AppDelegate.sharedApplication().bDoReChange = true;
            bShowSuccess = false;
            bClick = false;
            if (AppDelegate.sharedApplication().lookAdType == 1)
            {
                upMultiple = Contans.missionAdMuit;
            }
            else if (AppDelegate.sharedApplication().lookAdType == 2)
            {
                upMultiple = Contans.gameAdMuit;
            }
            else {
                // Ad types other than mission and level use a multiplier of 1.
                upMultiple = 1;
            }
            Debug.LogError("showAD");
            this.transform.Find("AdRemindDialog/name").GetComponent<Text>().text = "正在获取广告";
            this.transform.Find("AdRemindDialog").gameObject.SetActive(true);
            // If neither a close (2) nor a not-found (3) arrives within 6 seconds, AdNotFound
            // hides the dialog and reports failure.
            Invoke("AdNotFound",6);
            if (Contans.I_PLATFORM_SORT == 2)
            {
                arrVideo[iSort - 1].show();
            }
            else
            {
                if (Contans.B_APPSTORE)
                {
                    arrVideoOther[iSort - 1].show(); //ios正式
                }
                else
                {
                    arrVideoOther[iSort - 1].show(); //android
                }
            }
            canFindAd = false;
        }




        /// <summary>
        /// Requests the market ad reward with the tier byte chosen in AdCallBack. The loading
        /// overlay stays until the GET_AD_AWARD_MARKET reply.
        /// </summary>
        public void SendGetAdAward(byte num)
        {
            GameUtils.doDebug("发送了11003/" + num);
            this.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.GET_AD_AWARD_MARKET);
            bitStream.WriteByte(num);
            AppFacade._netWorkManager.Send(bitStream);
        }

        /// <summary>
        /// Requests the after-game coin bonus with the multiplier byte. Its reply shows the
        /// difference in coins and closes AdAwardMoneyPanel.
        /// </summary>
        public void SendGetAdAwardAfterGame(byte num)
        {

            GameUtils.doDebug("发送了11004");
            this.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.GET_AD_AWARD_AFTER_GAME);
            bitStream.WriteByte(num);
            AppFacade._netWorkManager.Send(bitStream);
        }

        //在关卡界面显示单个卡片(金币英雄时)
        [IFix.Core.IDTag(0)]
        public void ShowCard(ushort cardId)
        {
            // Loads the card art by id, and the id must also match an EvolveCs entry unless it is
            // 10000.
            Sprite commonCard = Resources.Load("images/UI/UIDesign/kapai_" + cardId, typeof(Sprite)) as Sprite;

            transform.Find("ka/ka_layer1/ka_1/ka").GetComponent<Image>().sprite = commonCard;
           
            // Id 10000 only turns on the special highlight and changes no counts.
            if (cardId == 10000)
            {
                transform.Find("ka/ka_layer1/UI_Image").gameObject.SetActive(true);
            }
            else
            {
                EvolveCs evolveCs = EvolveCs.getEvolveCsByIdSelf(cardId);
                // Other ids update the local hero data: the card's roleId picks the hero (1-based,
                // hence - 1) and iId % 3 picks the build slot. For example, iId 7 gives 1 and
                // increments iCardNum1, and iId 9 gives 0 and increments iCardNum3.
                HeroInfoItem heroInfoItem = AppDelegate.sharedApplication().homeManager.heroInfo.arrHeroList[evolveCs.roleId - 1];
                int iBuildSlot = evolveCs.iId % 3;
                if (iBuildSlot == 1)
                {
                    heroInfoItem.iCardNum1++;
                }
                else if (iBuildSlot == 2)
                {
                    heroInfoItem.iCardNum2++;
                }
                else if (iBuildSlot == 0)
                {
                    heroInfoItem.iCardNum3++;
                }

            }

            // Opens the popup with the single-card layer and hides the ten-card layer. cardqueding
            // closes it again.
            transform.Find("ka").gameObject.SetActive(true);
            transform.Find("ka/ka_layer1").gameObject.SetActive(true);
            transform.Find("ka/ka_layer2").gameObject.SetActive(false);
        }

        //在关卡界面显示10个卡片(金币英雄时)      
        [IFix.Core.IDTag(1)]
        public void ShowCard(ushort[] arrCard)
        {
            // Always reads exactly ten ids into slots ka_1 to ka_10, so arrCard needs at least ten
            // entries. Local counts change the same way as in the single-card overload.
            for (int i = 1; i <= 10; i++)
            {
                ushort cardId = arrCard[i - 1];
                Sprite commonCard = Resources.Load("images/UI/UIDesign/kapai_" + cardId, typeof(Sprite)) as Sprite;
                transform.Find("ka/ka_layer2/ka_" + i + "/Image" + i).GetComponent<Image>().sprite = commonCard;
                if (cardId == 10000)
                {
                    transform.Find("ka/ka_layer2/UI_Image" + i).gameObject.SetActive(true);
                }
                else
                {
                    EvolveCs evolveCs = EvolveCs.getEvolveCsByIdSelf(cardId);
                    HeroInfoItem heroInfoItem = AppDelegate.sharedApplication().homeManager.heroInfo.arrHeroList[evolveCs.roleId - 1];
                    int iBuildSlot = evolveCs.iId % 3;
                    if (iBuildSlot == 1)
                    {
                        heroInfoItem.iCardNum1++;
                    }
                    else if (iBuildSlot == 2)
                    {
                        heroInfoItem.iCardNum2++;
                    }
                    else if (iBuildSlot == 0)
                    {
                        heroInfoItem.iCardNum3++;
                    }

                }
            }

            // Shows the ten-card layer and hides the single-card layer.
            transform.Find("ka").gameObject.SetActive(true);
            transform.Find("ka/ka_layer1").gameObject.SetActive(false);
            transform.Find("ka/ka_layer2").gameObject.SetActive(true);
        }
        /// <summary>
        /// Fills and opens the sign-in reward dialog. With cards, it shows up to ten card slots
        /// plus optional diamond and coin badges inside the card layer. Without cards (null), it
        /// shows only top-level diamond and coin badges centred for the amounts given.
        /// </summary>
        public void ShowQianDaoJiangLi(byte[] arrCard, uint iDiamond, uint iMoney)
        {

            this.transform.Find("QiaoDaoReward").gameObject.SetActive(true);
            if (arrCard != null)
            {
                this.transform.Find("QiaoDaoReward/diamond").gameObject.SetActive(false);
                this.transform.Find("QiaoDaoReward/money").gameObject.SetActive(false);
                this.transform.Find("QiaoDaoReward/ka_layer2").gameObject.SetActive(true);



                // Slots past arrCard.Length are hidden, and cards past the tenth are ignored. For
                // example, 5 cards show slots 1 to 5 and hide 6 to 10.
                for (int i = 0; i < 10; i++)
                {
                    if (i < arrCard.Length)
                    {
                        this.transform.Find("QiaoDaoReward/ka_layer2/ka_" + (i + 1)).gameObject.SetActive(true);
                        ushort cardId = arrCard[i];
                        Sprite commonCard = Resources.Load("images/UI/UIDesign/kapai_" + cardId, typeof(Sprite)) as Sprite;
                        this.transform.Find("QiaoDaoReward/ka_layer2/ka_" + (i + 1) + "/Image" + (i + 1)).GetComponent<Image>().sprite = commonCard;
                        EvolveCs evolveCs = EvolveCs.getEvolveCsByIdSelf(cardId);
                        // Each card also adds to the local hero card counts, using the same roleId
                        // and iId % 3 rule as ShowCard.
                        HeroInfoItem heroInfoItem = AppDelegate.sharedApplication().homeManager.heroInfo.arrHeroList[evolveCs.roleId - 1];
                        int iBuildSlot = evolveCs.iId % 3;
                        if (iBuildSlot == 1)
                        {
                            heroInfoItem.iCardNum1++;
                        }
                        else if (iBuildSlot == 2)
                        {
                            heroInfoItem.iCardNum2++;
                        }
                        else if (iBuildSlot == 0)
                        {
                            heroInfoItem.iCardNum3++;
                        }

                    }
                    else
                    {
                        this.transform.Find("QiaoDaoReward/ka_layer2/ka_" + (i + 1)).gameObject.SetActive(false);
                    }
                }
                if (iDiamond != 0)
                {
                    this.transform.Find("QiaoDaoReward/ka_layer2/diamond").gameObject.SetActive(true);
                    this.transform.Find("QiaoDaoReward/ka_layer2/diamond/Text").GetComponent<Text>().text = "x" + iDiamond;
                }
                else
                {
                    this.transform.Find("QiaoDaoReward/ka_layer2/diamond").gameObject.SetActive(false);
                }
                if (iMoney != 0)
                {
                    this.transform.Find("QiaoDaoReward/ka_layer2/money").gameObject.SetActive(true);
                    this.transform.Find("QiaoDaoReward/ka_layer2/money/Text").GetComponent<Text>().text = "x" + iMoney;
                }
                else
                {
                    this.transform.Find("QiaoDaoReward/ka_layer2/money").gameObject.SetActive(false);
                }
                // With fewer than 8 cards the badges go to the left area under a short row. With 8
                // to 10 they move lower right, clear of the second row.
                if (arrCard.Length < 8)
                {
                    this.transform.Find("QiaoDaoReward/ka_layer2/diamond").localPosition = new Vector3(-58, -65, 0);
                    this.transform.Find("QiaoDaoReward/ka_layer2/money").localPosition = new Vector3(-58, -125, 0);
                }
                else
                {
                    this.transform.Find("QiaoDaoReward/ka_layer2/diamond").localPosition = new Vector3(181, -178, 0);
                    this.transform.Find("QiaoDaoReward/ka_layer2/money").localPosition = new Vector3(181, -238, 0);
                }

            }

            else
            {
                // One currency is centred at x 0. Both currencies sit side by side at x -80 and
                // 80. When both are zero, none of these branches runs and the badges keep their
                // previous state.
                if (iDiamond != 0 && iMoney == 0)
                {
                    this.transform.Find("QiaoDaoReward/diamond").localPosition = new Vector3(0, 4, 0);
                    this.transform.Find("QiaoDaoReward/diamond").gameObject.SetActive(true);
                    this.transform.Find("QiaoDaoReward/money").gameObject.SetActive(false);
                    this.transform.Find("QiaoDaoReward/ka_layer2").gameObject.SetActive(false);
                    this.transform.Find("QiaoDaoReward/diamond/Text").GetComponent<Text>().text = "" + iDiamond;
                }
                else if (iDiamond == 0 && iMoney != 0)
                {
                    this.transform.Find("QiaoDaoReward/money").localPosition = new Vector3(0, 4, 0);
                    this.transform.Find("QiaoDaoReward/diamond").gameObject.SetActive(false);
                    this.transform.Find("QiaoDaoReward/money").gameObject.SetActive(true);
                    this.transform.Find("QiaoDaoReward/ka_layer2").gameObject.SetActive(false);
                    this.transform.Find("QiaoDaoReward/money/Text").GetComponent<Text>().text = "" + iMoney;
                }
                else if (iDiamond != 0 && iMoney != 0)
                {
                    this.transform.Find("QiaoDaoReward/money").localPosition = new Vector3(80, 4, 0);
                    this.transform.Find("QiaoDaoReward/diamond").localPosition = new Vector3(-80, 4, 0);
                    this.transform.Find("QiaoDaoReward/diamond").gameObject.SetActive(true);
                    this.transform.Find("QiaoDaoReward/money").gameObject.SetActive(true);
                    this.transform.Find("QiaoDaoReward/ka_layer2").gameObject.SetActive(false);
                    this.transform.Find("QiaoDaoReward/money/Text").GetComponent<Text>().text = "" + iMoney;
                    this.transform.Find("QiaoDaoReward/diamond/Text").GetComponent<Text>().text = "" + iDiamond;

                }
            }
        }

        //获取礼物转盘物品的图片
        public Sprite GetGiftItemSprite(byte type, byte id, bool bShow = false)
        {
            Sprite commonCard = null;
            if (type == 1) //金币
            {
                commonCard = Resources.Load("images/UI/UIDesign/coin_big", typeof(Sprite)) as Sprite;
            }
            else if (type == 2) //钻石
            {
                commonCard = Resources.Load("images/UI/UIDesign/zuan_big", typeof(Sprite)) as Sprite;
            }
            else if (type == 3) //周卡
            {
                commonCard = Resources.Load("images/newUi/zhouka1", typeof(Sprite)) as Sprite;
            }
            else if (type == 4) //月卡
            {
                commonCard = Resources.Load("images/newUi/yueka1", typeof(Sprite)) as Sprite;
            }
            else if (type == 5)//皮肤
            {
                commonCard = Resources.Load("images/UI/SkinAndHead/skinsuipian" + id, typeof(Sprite)) as Sprite;
            }
            else if(type ==6) //突破皮肤
            {
                if (bShow)
                {
                    commonCard = Resources.Load("images/UI/SkinAndHead/skinsuipian" + id, typeof(Sprite)) as Sprite;
                }
                else
                {
                    commonCard = Resources.Load("images/UI/SkinAndHead/skinsuipian0" , typeof(Sprite)) as Sprite;
                }
                
            }
            else if ( type == 7)//进化卡牌
            {
                commonCard = Resources.Load("images/UI/UIDesign/kapai_" + id, typeof(Sprite)) as Sprite;
            }
            else if (type == 8)//进化卡牌
            {
                if (bShow)
                {
                    commonCard = Resources.Load("images/UI/UIDesign/kapai_"+ id, typeof(Sprite)) as Sprite;
                }
                else
                {
                    commonCard = Resources.Load("images/UI/UIDesign/choukaHead", typeof(Sprite)) as Sprite;
                }
            }
            else
            {
                Debug.LogError("物品类型不对");
            }

            return commonCard;
        }

        /// <summary>
        /// Opens the gift dialog for a wheel result. getType 1 to 3 picks row 0 to 2 of the wheel's
        /// arrGift table, where column 0 is the item type and column 1 the base count. The shown
        /// count is the base times multple. For example, 50 with multiple 2 shows 100.
        /// </summary>
        public void ShowRotaryGift(byte getType, byte rotatyId, byte giftId,byte multple)
        {
            transform.Find("GiftReward").gameObject.SetActive(true);
            transform.Find("GiftReward/ka_layer1").gameObject.SetActive(true);
            transform.Find("GiftReward/ka_layer2").gameObject.SetActive(false);

            RotaryCs rotaryCs = RotaryCs.GetRotaryCsByIdSelf(rotatyId);
            Sprite spr = null;
            uint giftNum = 0;
            if (getType == 1)
            {
                spr = GetGiftItemSprite((byte)rotaryCs.arrGift[0, 0], giftId, true);
                giftNum = rotaryCs.arrGift[0, 1];
            }
            else if (getType == 2)
            {
                spr = GetGiftItemSprite((byte)rotaryCs.arrGift[1, 0], giftId, true);
                giftNum = rotaryCs.arrGift[1, 1];
            }
            else if (getType == 3)
            {
                spr = GetGiftItemSprite((byte)rotaryCs.arrGift[2, 0], giftId, true);
                giftNum = rotaryCs.arrGift[2, 1];
            }
            else
            {
                Debug.LogError("传入倍数有问题");
            }

            transform.Find("GiftReward/ka_layer1/ka_1/ka").GetComponent<Image>().sprite = spr;
            transform.Find("GiftReward/ka_layer1/ka_1/ka/num").GetComponent<Text>().text = (giftNum * multple).ToString();

            // The name label is hidden unless the item is a skin fragment (types 5 and 6) or an
            // evolve card (types 7 and 8). Those look up giftId in the skin or evolve table.
            transform.Find("GiftReward/ka_layer1/ka_1/ka/Text").gameObject.SetActive(false);
            if (rotaryCs.arrGift[getType - 1, 0] == 5 || rotaryCs.arrGift[getType - 1, 0] == 6) // 皮肤碎片
            {
                SkinCs skinCs = SkinCs.GetSkinCsByIdSelf(giftId);
                transform.Find("GiftReward/ka_layer1/ka_1/ka/Text").GetComponent<Text>().text = "(" + skinCs.name + ")";
                transform.Find("GiftReward/ka_layer1/ka_1/ka/Text").gameObject.SetActive(true);
            }
            else if (rotaryCs.arrGift[getType - 1, 0] == 7 || rotaryCs.arrGift[getType - 1, 0] == 8) //英雄
            {
                EvolveCs evolveCs = EvolveCs.getEvolveCsByIdSelf(giftId);
                transform.Find("GiftReward/ka_layer1/ka_1/ka/Text").GetComponent<Text>().text = "(" + evolveCs.buildName + ")";
                transform.Find("GiftReward/ka_layer1/ka_1/ka/Text").gameObject.SetActive(true);
            }
            PlaySounds("lingqujiangli");
        }

        //显示累冲奖励
        public void ShowSumRechargeGift(byte rechargeAwardId, byte cardId)
        {
            transform.Find("GiftReward").gameObject.SetActive(true);
            transform.Find("GiftReward/ka_layer1").gameObject.SetActive(false);
            transform.Find("GiftReward/ka_layer2").gameObject.SetActive(true);



            RechargeAwardCs rechargeAwardCs = RechargeAwardCs.getRechargeAwardInfo(rechargeAwardId);
            transform.Find("GiftReward/ka_layer2/ka_1/ka/num").GetComponent<Text>().text = rechargeAwardCs.goldAward.ToString();
            transform.Find("GiftReward/ka_layer2/ka_2/ka/num").GetComponent<Text>().text = rechargeAwardCs.cardAward.ToString();
            transform.Find("GiftReward/ka_layer2/ka_3/ka/num").GetComponent<Text>().text = rechargeAwardCs.skinCardNum1.ToString();
            transform.Find("GiftReward/ka_layer2/ka_4/ka/num").GetComponent<Text>().text = rechargeAwardCs.skinCardNum2.ToString();

            EvolveCs evolveCs = EvolveCs.getEvolveCsByIdSelf(cardId);
            transform.Find("GiftReward/ka_layer2/ka_2/ka/Text").GetComponent<Text>().text = "(" + evolveCs.buildName + ")";
            SkinCs skinCs1 = SkinCs.GetSkinCsByIdSelf(rechargeAwardCs.skinCard1);
            transform.Find("GiftReward/ka_layer2/ka_3/ka/Text").GetComponent<Text>().text = "(" + skinCs1.name + ")";
            SkinCs skinCs2 = SkinCs.GetSkinCsByIdSelf(rechargeAwardCs.skinCard2);
            transform.Find("GiftReward/ka_layer2/ka_4/ka/Text").GetComponent<Text>().text = "(" + skinCs2.name + ")";


            Sprite commonCard = Resources.Load("images/UI/UIDesign/kapai_" + cardId, typeof(Sprite)) as Sprite;
            transform.Find("GiftReward/ka_layer2/ka_2/ka").GetComponent<Image>().sprite = commonCard;
            commonCard = Resources.Load("images/UI/SkinAndHead/skinsuipian" + rechargeAwardCs.skinCard1, typeof(Sprite)) as Sprite;
            transform.Find("GiftReward/ka_layer2/ka_3/ka").GetComponent<Image>().sprite = commonCard;
            commonCard = Resources.Load("images/UI/SkinAndHead/skinsuipian" + rechargeAwardCs.skinCard2, typeof(Sprite)) as Sprite;
            transform.Find("GiftReward/ka_layer2/ka_4/ka").GetComponent<Image>().sprite = commonCard;
        }

        //显示抽奖多余道具
        public void ShowGetHeroOrSkin(ushort skinId, byte type = 0)
        {
            transform.Find("SkinReward").gameObject.SetActive(true);
            if (type == 1)
            {
                transform.Find("SkinReward/chouduan/Text").GetComponent<Text>().text = "获得英雄";
            }
            else if (type == 2)
            {
                transform.Find("SkinReward/chouduan/Text").GetComponent<Text>().text = "获得皮肤";
            }
            else
            {
                transform.Find("SkinReward/chouduan/Text").GetComponent<Text>().text = "恭喜获得";
            }
           

            Sprite spr = Resources.Load("images/UI/SkinAndHead/skin" + skinId, typeof(Sprite)) as Sprite;
            transform.Find("SkinReward/skin/Image").GetComponent<Image>().sprite = spr;
            PlaySounds("jiesuopifu");
        }

        /// <summary>
        /// Timeout armed by showAd. It acts only if the request is still pending (canFindAd false).
        /// It hides the waiting dialog and shows the no-ad toast, but leaves canFindAd false until
        /// the next callback sets it true.
        /// </summary>
        private void AdNotFound()
        {
            if (!this.canFindAd)
            {
                this.transform.Find("AdRemindDialog").gameObject.SetActive(false);
                AppDelegate.sharedApplication().bDoReChange = false;
                this.addRemindDialog("暂无广告,请稍后再试");
                doHtmlSign(5);
            }
        }


        //跳蚤市场红点
        public void UpdateFreeMarketRedPoint()
        {
            if (iFreeMarketRed != 0)
            {
                this.mainUiPanel.Find("freeMarket_btn/baoxiang/baoxiang/hongdian").gameObject.SetActive(true);
            }
            else
            {
                this.mainUiPanel.Find("freeMarket_btn/baoxiang/baoxiang/hongdian").gameObject.SetActive(false);
            }
        }
        //广告传参

        public void doHtmlSign(int iNum)
        {
            int award = 0;
            if (AppDelegate.sharedApplication().lookAdType == 0)
            {
                award = adAwardType;
                if (adAwardType == 7)
                {
                    award = 7;
                }

            }
            else if (AppDelegate.sharedApplication().lookAdType == 1)
            {
                award = 4;
            }
            else if (AppDelegate.sharedApplication().lookAdType == 2)
            {
                award = 5;
            }
            else if (AppDelegate.sharedApplication().lookAdType == 3)
            {
                award = 6;
            }
            string[] action = new string[] { "p", "v", "c", "e", "f" };
            string url = "";
            // Platform 1 also sends a plat field, replaced by 4 for App Store builds. Platform 2
            // omits it.
            if (Contans.I_PLATFORM_SORT == 1)
            {
                int iShow = Contans.I_PLATFORM_SORT;
                if (Contans.B_APPSTORE)
                {
                    iShow = 4; //ios大厅 
                }
                url = "http://stats.example/tower_point?id=" + AppDelegate.sharedApplication().homeManager.roleInfo.playerId + "&action=" + action[iNum - 1] + award + "&plat=" + iShow;
            }
            else if (Contans.I_PLATFORM_SORT == 2)
            {
                url = "http://stats.example/tower_point?id=" + AppDelegate.sharedApplication().homeManager.roleInfo.playerId + "&action=" + action[iNum - 1] + award;
            }
            StartCoroutine(SendGet(url));
        }
        /// <summary>
        /// Coroutine on this component that issues a GET and logs the outcome. It is cut off if
        /// this object is destroyed before the response.
        /// </summary>
        IEnumerator SendGet(String _url)
        {
            WWW www = new WWW(_url);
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
        //弹出绑定面板
        public void doOpenBangding()
        {
            this.transform.Find("RegPanel").gameObject.SetActive(true);
        }
        //弹出购买中遮罩
        public void doShowBuyLoading()
        {
            this.transform.Find("PayLoading").GetComponent<OhterLoadingCs>().doShow();
        }
        //关闭购买中遮罩
        public void doHideBuyLoading()
        {
            this.transform.Find("PayLoading").GetComponent<OhterLoadingCs>().doHide();
        }

        /// <summary>
        /// Plays a UI clip by name through the shared source. When musicMgr.KEY_2 is 0 nothing
        /// plays.
        /// </summary>
        public void PlaySounds(string name)
        {
            
            if (AppFacade.musicMgr.KEY_2 == 0)
            {
                return;
            }
            //检查是否是当前播放 跑步声用
            if (audioSource.isPlaying)
            {
                if (name.Equals(MusicManager.RUN) || name.Equals("zhuanpan1") || name.Equals("zhuanpan2") || name.Equals("zhuanpan3") || name.Equals("zhuanpan4"))
                {
                    return;
                }
            }
            audioSource.volume = 0.3f;
            audioSource.clip = AppFacade.musicMgr.LoadAudioClip(name);
            audioSource.Play();
        }

    }
}
