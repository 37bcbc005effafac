/*
 * Drives the player profile panel, which has three tabs: Layer1 for head, name and ID, Layer2 for
 * rank tiers and rewards, and Layer3 for PVP match history. Awake wires the buttons and head
 * toggles and registers for network messages. InitPlayerInfo must then run to fill the panel and
 * set app, which the rank, history and reply code all read. Name changes, head changes and history
 * requests are each sent with a loading indicator shown. ReceiveMessageDelegate removes that
 * indicator when the matching reply arrives, then updates the role data and the UI.
 */
using UnityEngine;
using UnityEngine.UI;
using LuaFramework;
using System;
using DG.Tweening;

namespace AlvaTix
{
    public class PlayerInfoManager : MonoBehaviour
    {
        /// <summary>
        /// TopPanelManager found by object name "TopPanel"; used for the loading indicator,
        /// reminder dialogs and popping this panel off the panel stack.
        /// </summary>
        private TopPanelManager manager;
        void Start()
        {

        }

        // Use this for initialization
        void Awake()
        {
            // Paired with DelMessageDelegate in OnDestroy, so replies reach this panel only while
            // it exists.
            AppFacade.netMgr.AddMessageDelegate(ReceiveMessageDelegate);

            manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();
            //切换等级
            EventTriggerListener.Get(transform.Find("Layer2/Left").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("back").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Layer2/Right").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Layer1/chgName").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Layer1/chgHead").gameObject).onClick = doButton;

            // Each confirm dialog has one handler for both of its buttons; the handler tells them
            // apart by the object name "cancel".
            EventTriggerListener.Get(transform.Find("chgName/xx/cancel").gameObject).onClick = doChgNameButton;
            EventTriggerListener.Get(transform.Find("chgName/xx/sure").gameObject).onClick = doChgNameButton;
            EventTriggerListener.Get(transform.Find("chgHead/xx/cancel").gameObject).onClick = doChgHeadButton;
            EventTriggerListener.Get(transform.Find("chgHead/xx/sure").gameObject).onClick = doChgHeadButton;

            Transform headT = transform.Find("chgHead/xx/Toggle");
            // Five head toggles named Toggle1 to Toggle5. Toggle1 is turned on at start and its
            // handler is called directly, so iSelectHead begins at 1.
            for (int i = 0; i < 5; i++)
            {
                Transform tt = headT.Find("Toggle" + (i + 1));
                Toggle toggle = tt.GetComponent<Toggle>();
                // The lambda captures the loop-local tt, so each listener reports its own toggle
                // object.
                toggle.onValueChanged.AddListener((bool value) => { doHeadToggle(tt.gameObject, value); });

            
                if (i == 0)
                {
                    toggle.isOn = true;
                    doHeadToggle(tt.gameObject, true);
                }
            }

            // The skin is worked out once here. UpdateAwardInfo later shows it as the season
            // reward.
            seasonSkinId = GetSeasonSkin();

        }
        /// <summary>
        /// One entry per rank tier, 21 in all, indexed by tier index = duan*3 - 3 + sub-level
        /// (0..2). Example: duan 2, sub-level 1 gives index 4, which is 900 coins.
        /// </summary>
        private int[] arrCoinAward = new int[] { 500, 550, 600, 800, 900, 1000, 1000, 1200, 1400, 1600, 1800, 2000,
            2200,2400,2600,2800,3000,3200,3400,3600,3800 };
        /// <summary>
        /// Same indexing as arrCoinAward. A zero makes UpdateAwardInfo hide the diamond item, which
        /// happens for the first six tiers.
        /// </summary>
        private int[] arrDiamondAward = new int[] { 0,0,0,0,0,0,50,60,70,80,90,100,115,130,145,170,190,210,240,270,300 };

        /// <summary>
        /// Head chosen in the dialog and sent on confirm. After a success reply it is copied into
        /// roleInfo.headId.
        /// </summary>
        private byte iSelectHead = 1;

        /// <summary>
        /// Skin id shown as the season reward. It stays 1 if no skin matches the current season.
        /// </summary>
        private int seasonSkinId = 1;
        void OnDestroy()
        {
            AppFacade.netMgr.DelMessageDelegate(ReceiveMessageDelegate);
        }
        /// <summary>
		/// 修改头像
		/// </summary>
		/// <param name="go"></param>
		public void doChgHeadButton(GameObject go)
        {
            if (go.name.Equals("cancel"))
            {
                transform.Find("chgHead").gameObject.SetActive(false);
            }
            else
            {
                // The panel closes only when the server reply reports success, not here.
                doSendChgHead(iSelectHead);
            }
        }

        /// <summary>
		/// 修改游戏名
		/// </summary>
		/// <param name="go"></param>
		public void doChgNameButton(GameObject go)
        {
            if (go.name.Equals("cancel"))
            {
                transform.Find("chgName").gameObject.SetActive(false);
            }
            else
            {
                // The same input field is read again when the success reply arrives, so its text
                // is the name that gets stored.
                string newName = transform.Find("chgName/xx/xx").GetComponent<InputField>().text;
                // An empty name shows a prompt and sends nothing.
                if (newName.Equals(""))
                {
                    manager.addRemindDialog("请输入游戏名");
                    return;
                }
                doSendChgName(newName);
            }
        }
        private void doSendChgHead(byte iNum)
        {
            // The loading indicator added here is removed in ReceiveMessageDelegate under the
            // CHG_HEAD case.
            manager.doAddLoading();
            NetBitStream ms = new NetBitStream();
            ms.BeginWrite(MessageIdentifiers.MessageHeader.CHG_HEAD);
            ms.WriteByte(iNum);
            AppFacade._netWorkManager.Send(ms);
        }
        private void doSendChgName(string sName)
        {
            // The loading indicator is removed by the CHG_NAME case of ReceiveMessageDelegate.
            manager.doAddLoading();
            NetBitStream ms = new NetBitStream();
            ms.BeginWrite(MessageIdentifiers.MessageHeader.CHG_NAME);
            ms.WriteString(sName);
            AppFacade._netWorkManager.Send(ms);
        }
        /// <summary>
        /// 收取消息处理
        /// </summary>
        /// <param name="bitStream"></param>
        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {
            if (bitStream != null)
            {
                // Only these three message ids are handled and popped here; other ids fall through
                // untouched.
                int msgId = bitStream.MsgId;
                switch (msgId)
                {
                    case MessageIdentifiers.MessageHeader.CHG_NAME:
                        manager.doDeLoading();
                        string[] arrYanzhengM = new string[] { "修改成功", "该玩家名已存在", "该玩家名存在屏蔽字" };

                        // Result byte 0 means success. The byte is also used as the index into the
                        // three message strings for the reminder shown afterwards.
                        byte bNameResult = bitStream.ReadByte();
                        if (bNameResult == 0)
                        {
                            Debug.LogError("手打了xxxx" + bNameResult);
                            // On success the local role name, the shared role info and the Layer1
                            // name label are all updated from the input field text.
                            app.homeManager.roleInfo.name = transform.Find("chgName/xx/xx").GetComponent<InputField>().text;
                            app.homeManager.updateRoleInfo();
                            transform.Find("chgName").gameObject.SetActive(false);
                            transform.Find("Layer1/name").GetComponent<Text>().text = AppDelegate.sharedApplication().homeManager.roleInfo.name ?? "";
                        }
                        manager.addRemindDialog(arrYanzhengM[bNameResult]);
                       
                        // The message is popped after it has been handled, on both success and
                        // failure.
                        AppFacade.netMgr.popMsg(msgId);
                        break;
                    case MessageIdentifiers.MessageHeader.CHG_HEAD:
                        manager.doDeLoading();
                        string[] arrYanzhengH = new string[] { "修改成功", "该玩家名已存在", "该玩家名存在屏蔽字" };
                        byte bHeadResult = bitStream.ReadByte();
                        if (bHeadResult == 0)
                        {
                            app.homeManager.roleInfo.headId = iSelectHead;
                            app.homeManager.updateRoleInfo();
                            transform.Find("chgHead").gameObject.SetActive(false);
                            // The head sprite path is built from the head id, e.g. headId 3 loads
                            // "images/head_3".
                            Sprite hero = Resources.Load("images/head_" + app.homeManager.roleInfo.headId, typeof(Sprite)) as Sprite;
                            transform.Find("Layer1/head/img").GetComponent<Image>().sprite = hero;
                        }
                        manager.addRemindDialog(arrYanzhengH[bHeadResult]); 
                        AppFacade.netMgr.popMsg(msgId);
                        break;
                        case MessageIdentifiers.MessageHeader.PVP_HISTORY:
                        manager.doDeLoading();
                        // The stream is parsed into a PvpHistory, and updateZhanji then rebuilds
                        // the history list from it.
                        PvpHistory hisInfo = new PvpHistory();
                        hisInfo.analysis(bitStream);
                        updateZhanji(hisInfo);
                        AppFacade.netMgr.popMsg(msgId);
                        break;
                }
            }
        }
        /// <summary>
        /// 处理按钮
        /// </summary>
        /// <param name="go"></param>
        void doButton(GameObject go)
        {
            // Right moves the browsed level up one sub-level, i.e. 3 levels. From 0 it jumps to 4,
            // so it lands on the next sub-level (0 counts as duan 1 sub 0 and 4 as duan 1 sub 1).
            // It stops once +3 would pass 63, the last level before master.
            if (go.name.Equals("Right"))
            {
                if (iTempLv == 0)
                {
                    iTempLv += 4;
                }
                else if (iTempLv + 3 <= 63)
                {
                    iTempLv += 3;
                }
                else
                {
                    return;
                }

                updateLayer2();
            }
            else if (go.name.Equals("Left"))
            {
                // Left lowers the level by 3 only if the result stays at or above 0. updateLayer2
                // still runs either way, e.g. from 2 the level stays at 2.
                if (iTempLv - 3 >= 0)
                {
                    iTempLv -= 3;
                }

                updateLayer2();
            }
            else if (go.name.Equals("chgHead"))
            {
                transform.Find("chgHead").gameObject.SetActive(true);
            }
            else if (go.name.Equals("chgName"))
            {
                transform.Find("chgName").gameObject.SetActive(true);
                //不要进来就显示回原名字
                transform.Find("chgName/xx/xx").GetComponent<InputField>().text = "";
            }
            else if (go.name.Equals("back"))
            {
                manager.popPanel(this.gameObject);
            }
        }
        /// <summary>
        /// 菜单选择
        /// </summary>
        /// <param name="go"></param>
        void doToggleButton(GameObject go, bool value)
        {
            // The tab number is parsed from the characters after the six-letter "Toggle" prefix,
            // e.g. "Toggle3" gives tab 3. Only the toggle that turns on switches the tab.
            byte bNum = byte.Parse(go.name.Substring(6));
            if (value)
            {
                updateLayer(bNum);
            }
        }
        /// <summary>
        /// 头像选择
        /// </summary>
        /// <param name="go"></param>
        void doHeadToggle(GameObject go, bool value)
        {
            // Parses the head id from the toggle name the same way as doToggleButton, e.g.
            // "Toggle5" gives 5.
            byte bNum = byte.Parse(go.name.Substring(6));
            iSelectHead = bNum;
        }

        /// <summary>
        /// Set in InitPlayerInfo. initLayer2, updateLayer2, doGetHisInfo and the reply handling all
        /// read it.
        /// </summary>
        private AppDelegate app;
        /// <summary>
        /// Level currently browsed on Layer2. It starts at the real level, is capped at 63, and
        /// Left/Right change it in steps of 3.
        /// </summary>
        private int iTempLv;

        /// <summary>
        /// 根据tag刷新窗口
        /// </summary>
        /// <param name="iTag"></param>
        public void updateLayer(int iTag)
        {
            // Exactly one of the three layers is shown. Opening tab 3 also requests the match
            // history from the server each time.
            if (iTag == 1)
            {
                transform.Find("Layer1").gameObject.SetActive(true);
                transform.Find("Layer2").gameObject.SetActive(false);
                transform.Find("Layer3").gameObject.SetActive(false);
            }
            else if (iTag == 2)
            {
                transform.Find("Layer1").gameObject.SetActive(false);
                transform.Find("Layer2").gameObject.SetActive(true);
                transform.Find("Layer3").gameObject.SetActive(false);
            }
            else if (iTag == 3)
            {
                transform.Find("Layer1").gameObject.SetActive(false);
                transform.Find("Layer2").gameObject.SetActive(false);
                transform.Find("Layer3").gameObject.SetActive(true);
                //获取战绩信息
                doGetHisInfo();
            }
        }

        public void InitPlayerInfo()
        {
            Transform toggleT = transform.Find("Toggle");
            // Three tab toggles. Tab 1 is selected before app is assigned, which works because
            // updateLayer(1) does not read app.
            for (int i = 0; i < 3; i++)
            {
                Transform tt = toggleT.Find("Toggle" + (i + 1));
                Toggle toggle = tt.GetComponent<Toggle>();
                toggle.onValueChanged.AddListener((bool value) => { doToggleButton(tt.gameObject, value); });

                if (i == 0)
                {
                    toggle.isOn = true;
                    doToggleButton(tt.gameObject, true);
                }
            }

            // Must be set before initLayer2 below, which reads app.homeManager.
            app = AppDelegate.sharedApplication();

            Sprite hero = Resources.Load("images/head_" + AppDelegate.sharedApplication().homeManager.roleInfo.headId, typeof(Sprite)) as Sprite;
            transform.Find("Layer1/head/img").GetComponent<Image>().sprite = hero;
            transform.Find("Layer1/name").GetComponent<Text>().text = AppDelegate.sharedApplication().homeManager.roleInfo.name ?? "";
            transform.Find("Layer1/ID").GetComponent<Text>().text = "玩家ID: " + AppDelegate.sharedApplication().homeManager.roleInfo.playerId;

            initLayer2();
        }
        /// <summary>
		/// 刷新段位显示
		/// </summary>
		public void initLayer2()
        {
            // The level is split into duan (1..7), sub-level (0..2) and stars (1..3), with 9
            // levels per duan and 3 per sub-level. Example: level 14 gives (13)/9+1 = 2, (13%9)/3
            // = 1 and 13%3+1 = 2 stars. Level 0 is shown as duan 1, sub-level 0, with no stars.
            int iDuan = 0;
            int iLv = 0;
            int iXing = 0;
            if (app.homeManager.roleInfo.lv == 0)
            {
                iDuan = 1;
                iLv = 0;
                iXing = 0;
            }
            else
            {
                iDuan = (app.homeManager.roleInfo.lv - 1) / 9 + 1;
                iLv = ((app.homeManager.roleInfo.lv - 1) % 9) / 3;
                iXing = ((app.homeManager.roleInfo.lv - 1) % 3) + 1;
            }

            // Resetting iTempLv here means any browsing is discarded whenever this method redraws
            // the real rank.
            iTempLv = app.homeManager.roleInfo.lv;
            //设置到大师段位
            if (app.homeManager.roleInfo.lv >= 64)
            {
                iDuan = 7;
                iLv = 2;
                iXing = 3;
                iTempLv = 63;
            }
            Sprite hero = Resources.Load("images/duan_" + iDuan, typeof(Sprite)) as Sprite;
            transform.Find("Layer2/lv").GetComponent<Image>().sprite = hero;

            transform.Find("Layer2/lvTxt").GetComponent<Text>().text = Contans.arrLvString[iDuan - 1] + " " + Contans.lvTxt[iLv];
            // lvTxtMy is written only here, so it keeps showing the player's real rank while
            // updateLayer2 changes lvTxt.
            transform.Find("Layer2/lvTxtMy").GetComponent<Text>().text = Contans.arrLvString[iDuan - 1] + " " + Contans.lvTxt[iLv];

            if (app.homeManager.roleInfo.lv >= 64)
            {
                for (int i = 0; i < 3; i++)
                {
                    transform.Find("Layer2/Star" + (i + 1)).gameObject.SetActive(false);
                    transform.Find("Layer2/Image" + (i + 1)).gameObject.SetActive(false);
                }
                transform.Find("Layer2/StarNum").gameObject.SetActive(true);

                // At master the three stars are replaced by a counter of lv - 60, e.g. level 66
                // shows "x6".
                transform.Find("Layer2/StarNum/Text").GetComponent<Text>().text = "x" + (app.homeManager.roleInfo.lv - 60);
            }
            else
            {
                transform.Find("Layer2/StarNum").gameObject.SetActive(false);
                for (int i = 0; i < 3; i++)
                {
                    transform.Find("Layer2/Image" + (i + 1)).gameObject.SetActive(true);
                    if (i < iXing)
                    {
                        transform.Find("Layer2/Star" + (i + 1)).gameObject.SetActive(true);
                    }
                    else
                    {
                        transform.Find("Layer2/Star" + (i + 1)).gameObject.SetActive(false);
                    }
                }
            }

            // Tier index for the reward arrays. For example, duan 7 sub-level 2 gives 20, the last
            // entry.
            int iIndex = iDuan * 3 - 3 + iLv;
            if (iIndex > 21)
            {
                iIndex = 21;
            }

            transform.Find("Layer2/season1").GetComponent<Text>().text = AppDelegate.sharedApplication().homeManager.roleInfo.currentSeason.ToString();
            //刷新奖励信息
            UpdateAwardInfo(iIndex);
        }

        /// <summary>
        /// 切换查看的段位
        /// </summary>
        public void updateLayer2()
        {
            //获取段位
			int iPlayerDuan = 0;
			int iPlayerLv = 0;
			// Works out the duan and sub-level of the browsed level, using the same formula as
			// initLayer2.
			if (iTempLv == 0)
			{
				iPlayerDuan = 1;
				iPlayerLv = 0;
			}
			else
			{
				iPlayerDuan = (iTempLv - 1) / 9 + 1;
				iPlayerLv = ((iTempLv - 1) % 9) / 3;
			}
            if (iPlayerDuan == 7 && app.homeManager.roleInfo.lv >= 64 && iPlayerLv == 2)
            {
                iPlayerDuan = 7;
                iPlayerLv = 2;
            }

            
            

			//真实等级段位
			int iTrueDuan = 0;
			int iTrueLv = 0;
			// The player's real tier, with levels of 64 and above folded into duan 7 sub-level 2.
			// That is the same tier that browsing up to 63 reaches.
			if (app.homeManager.roleInfo.lv == 0)
			{
				iTrueDuan = 1;
				iTrueLv = 0;
			}
			else
			{
				iTrueDuan = (app.homeManager.roleInfo.lv - 1) / 9 + 1;
				iTrueLv = ((app.homeManager.roleInfo.lv - 1) % 9) / 3;
                if (app.homeManager.roleInfo.lv >= 64)
                {
                    iTrueDuan = 7;
                    iTrueLv = 2;
                }
            }

			// Browsing back onto the player's own tier redraws everything through initLayer2,
			// which restores the real stars and the master counter.
			if (iTrueDuan == iPlayerDuan && iTrueLv == iPlayerLv)
			{
				initLayer2();
				return;
			}
            transform.Find("Layer2/StarNum").gameObject.SetActive(false);
            //赋值
            Sprite hero = Resources.Load("images/head_" + app.homeManager.roleInfo.headId, typeof(Sprite)) as Sprite;
			transform.Find("Layer1/head/img").GetComponent<Image>().sprite = hero;
            Sprite lv = Resources.Load("images/duan_" + iPlayerDuan, typeof(Sprite)) as Sprite;
			transform.Find("Layer2/lv").GetComponent<Image>().sprite = lv;
			transform.Find("Layer2/lvTxt").GetComponent<Text>().text = Contans.arrLvString[iPlayerDuan-1] + " " + Contans.lvTxt[iPlayerLv];
            for (int i = 0;i < 3;i++)
            {
                transform.Find("Layer2/Image" + (i + 1)).gameObject.SetActive(true);
            }
            if (iTempLv != app.homeManager.roleInfo.lv)
            {
                // Another tier's stars are shown as all empty when it is above the player's real
                // level and all full when it is below. Example: real level 14 and browsed level 17
                // give duan 2 sub-level 2, so all three stars are hidden.
                if (iTempLv > app.homeManager.roleInfo.lv)
                {
                    transform.Find("Layer2/Star" + 1).gameObject.SetActive(false);
                    transform.Find("Layer2/Star" + 2).gameObject.SetActive(false);
                    transform.Find("Layer2/Star" + 3).gameObject.SetActive(false);
                }
                else
                {
                    transform.Find("Layer2/Star" + 1).gameObject.SetActive(true);
                    transform.Find("Layer2/Star" + 2).gameObject.SetActive(true);
                    transform.Find("Layer2/Star" + 3).gameObject.SetActive(true);
                }
            }
        


			// The reward index uses the browsed tier, so the reward list follows the Left/Right
			// navigation.
			int iIndex = iPlayerDuan * 3 - 3 + iPlayerLv;
			if (iIndex > 21)
			{
				iIndex = 21;
			}
			//刷新奖励信息
			UpdateAwardInfo(iIndex);
		}

		/// <summary>
		/// 战绩数据显示
		/// </summary>
		/// <param name="his"></param>
		public void updateZhanji(PvpHistory his)
		{
			PanelManager panelManager = AppFacade.Instance.GetManager<PanelManager>("PanelManager");
			// Object.Destroy takes effect at the end of the frame, so childCount and GetChild stay
			// stable while this loop runs.
			for (int i = 0; i < transform.Find("Layer3/sc/Viewport/Content").childCount; i++)
			{
				UnityEngine.Object.Destroy(transform.Find("Layer3/sc/Viewport/Content").GetChild(i).gameObject);
			}

			for (int i = 0; i < his.iNum; i++)
			{
				PvpHistoryItem item = his.arrList[i];

                // One row per history entry, created under the scroll content.
                GameObject go = panelManager.InitUIPrefebByName("Item_pvp_his_item", transform.Find("Layer3/sc/Viewport/Content"));

				Sprite hero = Resources.Load("images/UI/ren_" + item.iRoleId, typeof(Sprite)) as Sprite;
                go.transform.Find("head/img").GetComponent<Image>().sprite = hero;
				go.transform.Find("kill").GetComponent<Text>().text = "击杀:" + item.iKill;
				go.transform.Find("assit").GetComponent<Text>().text = "助攻:" + item.iAssit;
				go.transform.Find("dead").GetComponent<Text>().text = "死亡:" + item.iDead;
				// Times is read as seconds since the Unix epoch and shown in the local time zone.
				DateTime epoch = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
				double seconds = item.Times;
				go.transform.Find("time").GetComponent<Text>().text = "日期:" + epoch.AddSeconds(seconds).ToString("yyyy/MM/dd HH:mm:ss:ffff");

				if (item.iMingci == 1)//1是获胜
				{
					go.transform.Find("win").GetComponent<Text>().text = "胜利";
					go.transform.Find("win").GetComponent<Text>().color = Color.green;
				}
				else
				{
					go.transform.Find("win").GetComponent<Text>().text = "失败";
					go.transform.Find("win").GetComponent<Text>().color = Color.red;
				}
			}

			// The content height is set to 70 units per row so the scroll view covers all entries.
			transform.Find("Layer3/sc/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0, 70 * his.iNum);
		}

		public void doGetHisInfo()
		{
			manager.doAddLoading();
			NetBitStream ms = new NetBitStream();
			ms.BeginWrite(MessageIdentifiers.MessageHeader.PVP_HISTORY);
			// The request carries the player's own id. The reply comes back as PVP_HISTORY in
			// ReceiveMessageDelegate.
			ms.WriteUInt(app.homeManager.roleInfo.playerId);
			AppFacade._netWorkManager.Send(ms);
		}

		/// <summary>
		/// 更新段位奖任信息
		/// </summary>
		void UpdateAwardInfo(int lvNum)
		{
            //显示金币数字
            transform.Find("Layer2/sc/Viewport/Content/item1/num").GetComponent<Text>().text = arrCoinAward[lvNum].ToString();
			//显示钻石数字
			if (arrDiamondAward[lvNum] == 0)
			{
				transform.Find("Layer2/sc/Viewport/Content/item2").gameObject.SetActive(false);
			}
			else
            {
                transform.Find("Layer2/sc/Viewport/Content/item2").gameObject.SetActive(true);
                transform.Find("Layer2/sc/Viewport/Content/item2/num").GetComponent<Text>().text = arrDiamondAward[lvNum].ToString();
              
			}

			//当段位小于玻金段（9），则没有贺礼
			if (lvNum >= 9)
			{
				Sprite skin = Resources.Load("images/UI/SkinAndHead/skinh" + seasonSkinId, typeof(Sprite)) as Sprite;
                Image skinImage = transform.Find("Layer2/sc/Viewport/Content/item3/img").gameObject.GetComponent<Image>();
                skinImage.sprite = skin;
                transform.Find("Layer2/sc/Viewport/Content/item3").gameObject.SetActive(true);
			}
			else
			{
				transform.Find("Layer2/sc/Viewport/Content/item3").gameObject.SetActive(false);
			}
		}

		private int GetSeasonSkin()
		{
			// Scans skin configs 1..Count and keeps the last id whose special field equals the
			// current season. It returns 1 when nothing matches.
			byte SeasonCfgId = AppDelegate.sharedApplication().homeManager.roleInfo.currentSeason;

            int skinId = 1;
			SkinCs temp = SkinCs.GetSkinCsByIdSelf(1);
			for (int i = 1; i <= SkinCs.arrSkinCs.Count; i++)
			{
				if (SkinCs.GetSkinCsByIdSelf(i).special == SeasonCfgId)
				{
					skinId = i;
					Debug.LogError(i);
				}
			}

			return skinId;
		}
    }
}
