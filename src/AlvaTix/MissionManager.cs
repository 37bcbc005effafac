/*
 * Shows the daily mission list inside a panel that sits under the top panel manager, and handles
 * claiming rewards and jumping to the screen where a mission is played. Awake registers a network
 * handler and switches on the first tab, which sends a MISSION_DAILY request. The reply rebuilds
 * one row per mission, and each row stores its mission id as hidden "Id" text that the shared
 * click handler parses back. Claiming opens an ad reward panel with the mission's gold. The 51001
 * reply (the request is built by SendMissionAwardTouSer) reports the result, refreshes role info
 * and the list, and closes that panel. Each send adds a loading overlay, and the matching reply
 * removes it.
 */
using UnityEngine;
using UnityEngine.UI;
using LuaFramework;
using System;
using UnityEngine.Events;
using System.Security.Cryptography;
using DG.Tweening;

namespace AlvaTix
{
    public class MissionManager : MonoBehaviour
    {
        /// <summary>
        /// Found by name in Awake and used for the loading overlay, reminder dialogs and the panel
        /// push/pop stack.
        /// </summary>
        private TopPanelManager manager;
        /// <summary>
        /// Replaced with a freshly parsed object on every MISSION_DAILY reply.
        /// </summary>
        private MissionInfo missionInfo;//任务信息
		/// <summary>
		/// Id of the row whose claim button was pressed last. It is written into the 51001 request
		/// and read again when the reply arrives, to compute the gold shown. It stays 0 until a
		/// claim button is pressed.
		/// </summary>
		public byte iMissionId=0;

        void Awake()
        {
			
            // Paired with DelMessageDelegate in OnDestroy, so replies are handled only while this
            // panel exists.
            AppFacade.netMgr.AddMessageDelegate(ReceiveMessageDelegate);
            manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();

            EventTriggerListener.Get(transform.Find("back").gameObject).onClick = doButton;
            Transform Toggle = transform.Find("Toggle");
            // Two tabs, "Toggle1" and "Toggle2". tempToggle is declared inside the loop, so each
            // listener closure captures its own tab.
            for (int i = 0; i < 2; i++)
            {
                Transform tempToggle = Toggle.Find("Toggle" + (i + 1));
                Toggle toggle = tempToggle.GetComponent<Toggle>();
                toggle.onValueChanged.AddListener((bool value) =>
                {
                    doToggleButton(tempToggle.gameObject, value);
                });
                // Unity's Toggle raises onValueChanged only when isOn actually changes, so the
                // direct call makes sure the first tab's list is requested even if the toggle was
                // already on.
                if (i == 0)
                {
                    toggle.isOn = true;
                    doToggleButton(tempToggle.gameObject, true);
                }
            }

        }

        void Start()
        {
			
        }

        void Update()
        {

        }

        void OnDestroy()
        {
			// Clears the same shared flag that the claim reply clears.
			AppDelegate.sharedApplication().bDoReChange=false;
            AppFacade.netMgr.DelMessageDelegate(ReceiveMessageDelegate);
        }

        /// <summary>
        /// Dispatches on the message id. Ids other than the two handled here fall through
        /// untouched; each handled case calls popMsg only after it finishes processing.
        /// </summary>
        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {
            if (bitStream != null)
            {
                int iMsgId = bitStream.MsgId;
                switch (iMsgId)
                {
                    // Removes the overlay added by SendDailyMissionTouSer, then parses a new
                    // MissionInfo from the stream and rebuilds the rows from it.
                    case MessageIdentifiers.MessageHeader.MISSION_DAILY:

                        manager.doDeLoading();
                        missionInfo = new MissionInfo();
                        missionInfo.Analysis(bitStream);
                        UpdateMissionInfo(missionInfo);
                        AppFacade.netMgr.popMsg(iMsgId);

                        break;

                    // The first byte of the reply is the result code.
                    case 51001://领取任务奖励返回

						AppDelegate.sharedApplication().bDoReChange=false;

						manager.doDeLoading();

                        byte ret= bitStream.ReadByte();
						// Codes 0, 1 and 2 index these messages in order. Code 0 is shown with the
						// gold amount instead.
						string[] tips={"领取成功","已领取","您还未完成该任务"};

						if (ret == 0)
                        {
						
                            AppDelegate.sharedApplication().homeManager.bOnlyGetRoleInfo = true;//更新玩家信息
                            AppDelegate.sharedApplication().homeManager.SendGetRoleInfo();

							// The config gold is multiplied by the top panel's multiplier; for
							// example, gold 100 with upMultiple 2 shows 200.
							int money=MissionCs.GetMissionCsByIdSelf(iMissionId).gold*manager.upMultiple;
							manager.addRemindDialog("领取成功，获得"+money+"金币");
                        }
						else
						{
							manager.addRemindDialog(tips[ret]);
						}

						// The list is requested again whatever the result, so row statuses follow
						// the server. This adds a new loading overlay, which the MISSION_DAILY
						// reply removes.
						SendDailyMissionTouSer();

                        // The claim button created this panel under the same parent with this
                        // name; it is popped only if it still exists.
                        if(transform.parent.Find("AdAwardMoneyPanel"))
                        {
                            manager.popPanel(transform.parent.Find("AdAwardMoneyPanel").gameObject);
                        }
                        AppFacade.netMgr.popMsg(iMsgId);

                        break;
                }
            }
        }

        /// <summary>
        /// One handler serves the back button and every row's buttons, and tells them apart by
        /// GameObject name.
        /// </summary>
        void doButton(GameObject go)
        {
            if (go.name.Equals("back"))
            {
				
				// Asks the home manager to refresh the mail and mission markers before the panel
				// is destroyed.
				AppDelegate.sharedApplication().homeManager.SendMailAndMissionRed();
                Destroy(gameObject);
            }
            else if (go.name.Equals("getAward_btn"))
            {
				// The id comes from the text UpdateMissionInfo wrote into the button's "Id" child;
				// byte.Parse accepts only 0–255.
				iMissionId=byte.Parse(go.transform.Find("Id").GetComponent<Text>().text);
				MissionCs missionCs=MissionCs.GetMissionCsByIdSelf(iMissionId);

				GameObject AdAwardMoneyPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_AdAwardMoneyPanel", transform.parent);
                // childCount already includes the new panel. With 10 children it is moved to index
                // 6, so the last four siblings draw above it.
                int iZindex = transform.parent.childCount;
                AdAwardMoneyPanel.transform.SetSiblingIndex(iZindex - 4);
                AdAwardMoneyPanel.name = "AdAwardMoneyPanel";
                AppDelegate.sharedApplication().lookAdType = 1;
                // The ad panel is given the base config gold, without the multiplier.
                AdAwardMoneyPanel.GetComponent<AdAwardMoneyPanel>().money=(uint)missionCs.gold;
                AdAwardMoneyPanel.GetComponent<AdAwardMoneyPanel>().UpdateLayer();
                manager.pushPanel(AdAwardMoneyPanel);
            }
            else if (go.name.Equals("toDo_btn"))
            { 
				//界面与任务界面关闭
                Destroy(gameObject);

                // The row id is looked up the same way, then the config type (and for type 10 the
                // id) selects which screen opens.
                MissionCs missionCs=MissionCs.GetMissionCsByIdSelf(byte.Parse(go.transform.Find("Id").GetComponent<Text>().text));
                // Types 1 and 2 need at least three games played; with fewer, only a reminder is
                // shown.
                if(missionCs.type==1||missionCs.type==2)//休闲模式
                {
					if(AppDelegate.sharedApplication().homeManager.roleInfo.iGameTimes<3)
					{
						manager.addRemindDialog("休闲模式未解锁");
						return;
					}
                    GameObject RelaxModePanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_RelaxModePanel", transform.parent);
                    RelaxModePanel.transform.SetSiblingIndex(1);

                    RelaxModePanel.name = "RelaxModePanel";
                    manager.pushPanel(RelaxModePanel);
                }
                else if (missionCs.type ==3||missionCs.type ==4||missionCs.type ==5||
					missionCs.type ==6||missionCs.type ==7||missionCs.type ==8||missionCs.type ==9||
                    (missionCs.type==10&&missionCs.iId==27))
                {
                    //排位
                    AppDelegate.sharedApplication().gametype=1;
                    AppDelegate.sharedApplication().homeManager.SendCreateTeam();
                }
                else if (missionCs.type ==10&&missionCs.iId==21)
                {
                    //抽卡
                    GameObject GetCardPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_GetCardPanel", transform.parent);
                    int iZindex = transform.parent.childCount;
                    GetCardPanel.transform.SetSiblingIndex(iZindex - 4);
                    GetCardPanel.name = "GetCardPanel";
                    GetCardPanel.GetComponent<GetCardManager>().UpdateMoneyAndDiamond();
                    manager.pushPanel(GetCardPanel);
                    Destroy(gameObject);
                }
                else if (missionCs.type==10&&missionCs.iId==22)
                {
                    //好友
                    GameObject FriendPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_FriendPanel", GameObject.Find("Canvas").transform);
                    FriendPanel.transform.SetSiblingIndex(1);
                    FriendPanel.GetComponent<FriendManager>().checkNeedInfo();
                    manager.pushPanel(FriendPanel);
                }
                else if (missionCs.type==10)
                {
                    //英雄
                    if(missionCs.iId==23||missionCs.iId==24)
                    {
                        GameObject HeroPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_HeroPanel", GameObject.Find("Canvas").transform);
                        HeroPanel.transform.SetSiblingIndex(1);
                        HeroPanel.name = "HeroPanel";
                        manager.pushPanel(HeroPanel);
                    }
                }
                // This begins a new if chain, so it runs even after the chain above matched type
                // 10 for ids 25 and 26 and opened nothing there.
                if (missionCs.type==10&&missionCs.iId==25)
                {
                    //市场
                    GameObject MarketPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_MarketPanel",  GameObject.Find("Canvas").transform);
                    // The index comes from this panel's parent, even though the market panel is
                    // created under "Canvas".
                    int iZindex = transform.parent.childCount;
                    MarketPanel.transform.SetSiblingIndex(iZindex - 4);
                    MarketPanel.name = "MarketPanel";
                    MarketPanel.GetComponent<MarketManager>().UpdateMoneyAndDiamond();
                    manager.pushPanel(MarketPanel);
                }
                else if (missionCs.type==10&&missionCs.iId==26)
                {
                    //特惠
                    GameObject TehuiPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_TehuiPanel", GameObject.Find("Canvas").transform);
                    TehuiPanel.transform.SetSiblingIndex(1);
                    TehuiPanel.name = "TehuiPanel";
                    manager.pushPanel(TehuiPanel);
					TehuiPanel.GetComponent<TehuiPanelManager>().ChangeToggle(2);
                }
				
            }
        }

        void doToggleButton(GameObject go, bool value)
        {
            // Substring(6) removes the "Toggle" prefix, so "Toggle2" gives 2.
            byte iTag = byte.Parse(go.name.Substring(6));
            // Only a tab being switched on loads content; switching one off does nothing.
            if (value)
            {
                UpdateLayer(iTag);
            }
        }

        void UpdateLayer(byte iTag)
        {
            // Only tab 1 sends a request; tab 2 loads nothing.
            if (iTag == 1)
            {
                SendDailyMissionTouSer();
            }

        }

        /// <summary>
        /// Rebuilds the whole list from the parsed reply.
        /// </summary>
        void UpdateMissionInfo(MissionInfo missionInfo)
        {
            PanelManager manager = AppFacade.Instance.GetManager<PanelManager>("PanelManager");

            // The red dot is hidden first and switched back on below if any row can be claimed.
            transform.Find("Toggle/Toggle1/hongdian").gameObject.SetActive(false);
            // DestroyImmediate removes the old rows at once rather than at the end of the frame,
            // so the content is empty before new rows are added. Going backwards keeps the
            // remaining indexes valid.
            for (int i = transform.Find("sc/Viewport/Content").childCount; i > 0; i--)
            {
                DestroyImmediate(transform.Find("sc/Viewport/Content").GetChild(i - 1).gameObject);
            }
            for (int i = 0; i < missionInfo.iNum; i++)
            {
                MissionItem missionItem = missionInfo.arrList[i];
                MissionCs missionCs = MissionCs.GetMissionCsByIdSelf(missionItem.iMissionId);
                GameObject missionItemGo = manager.InitUIPrefebByName("Item_mission_item", transform.Find("sc/Viewport/Content"));

                string missionDes = missionCs.des;
                // Type 6 descriptions have a role placeholder replaced by the hero's name from
                // iHeroId. An id of 0 only logs an error and leaves the placeholder.
                if (missionCs.type == 6)
                {
                    if (missionInfo.iHeroId == 0)//测试用
                    {
                        Debug.LogError("iHeroId为0");
                    }
                    else
                    {
                        missionDes = missionCs.des.Replace("[角色]", RoleCs.getRoleCsById(missionInfo.iHeroId).name);
                    }
                }
                    // Progress is appended, e.g. 2 done of 5 gives " (2/5)".
                    missionDes=missionDes+" ("+missionItem.iFinishCount+"/"+missionCs.count+")";

                missionItemGo.transform.Find("des").GetComponent<Text>().text = missionDes;          
                // Both buttons carry the id so doButton can read it back whichever one is active.
                missionItemGo.transform.Find("getAward_btn/Id").GetComponent<Text>().text = missionItem.iMissionId.ToString();
                missionItemGo.transform.Find("toDo_btn/Id").GetComponent<Text>().text = missionItem.iMissionId.ToString();

                string path = "";
                // The icon is chosen by mission id. Unknown ids fall back to the default icon and
                // log a message.
                switch (missionItem.iMissionId)
                {
                    case 1:
                    case 2:
                        path = "taotaisai";
                        break;
                    case 3:
                    case 4:
                        path = "qiangqisai";
                        break;
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 14:
                    case 15:
                    case 20:
                        path = "paiweisai";
                        break;
                    case 11:
                    case 12:
                    case 13:
                        path = "paiweisai_mvp";
                        break;
                    case 16:
                        path = "jisha_5";
                        break;
                    case 17:
                        path = "jisha_10";
                        break;
                    case 18:
                        path = "zhugong_5";
                        break;
                    case 19:
                        path = "zhugong_10";
                        break;
                    case 21:
                        path = "chouka";
                        break;
                    case 22:
                        path = "tianjia";
                        break;
                    case 23:
                        path = "jiesuo";
                        break;
                    case 24:
                        path = "jianzhushengji";
                        break;
                    case 25:
                        path = "yingxionglibao";
                        break;
                    case 26:
                        path = "meiritehui";
                        break;
                    case 27:
                        path = "paiweisai_haoyou";
                        break;
                    default:
                        path = "langrensai";
                        Debug.Log("任务id异常，未找到图片");
                        break;
                }

                // Resources.Load returns null if no sprite exists at that path, which leaves the
                // image with no sprite.
                Sprite sp = Resources.Load("images/UI/task_icon/" + path, typeof(Sprite)) as Sprite;
                missionItemGo.transform.Find("headImage/Image").GetComponent<Image>().sprite = sp;

                // When both rewards are set, gold goes in slot 1 and diamonds in slot 2. Diamonds
                // alone go in slot 1 with its icon swapped. With neither, the slot keeps its
                // prefab text.
                if (missionCs.gold != 0)
                {
                    missionItemGo.transform.Find("award/num1").GetComponent<Text>().text = missionCs.gold.ToString();
                    if (missionCs.diamond != 0)
                    {
                        missionItemGo.transform.Find("award/num2").GetComponent<Text>().text = missionCs.diamond.ToString();
                        missionItemGo.transform.Find("award/num2").gameObject.SetActive(true);
                        missionItemGo.transform.Find("award/image2").gameObject.SetActive(true);
                    }
                }
                else if (missionCs.diamond != 0)
                {
                    missionItemGo.transform.Find("award/num1").GetComponent<Text>().text = missionCs.diamond.ToString();
                    missionItemGo.transform.Find("award/image1").GetComponent<Image>().sprite =(Sprite)Resources.Load("images/UI/zuan", typeof(Sprite));
                }

                // Status 1 shows the claim button and lights the tab's red dot; any other status
                // shows the go button.
                if (missionItem.iMissionStatu == 1)
                {
                    missionItemGo.transform.Find("toDo_btn").gameObject.SetActive(false);
                    missionItemGo.transform.Find("getAward_btn").gameObject.SetActive(true);
                    EventTriggerListener.Get(missionItemGo.transform.Find("getAward_btn").gameObject).onClick = doButton;
                    transform.Find("Toggle/Toggle1/hongdian").gameObject.SetActive(true);
                }
                else
                {
                    missionItemGo.transform.Find("toDo_btn").gameObject.SetActive(true);
                    missionItemGo.transform.Find("getAward_btn").gameObject.SetActive(false);
                    EventTriggerListener.Get(missionItemGo.transform.Find("toDo_btn").gameObject).onClick = doButton;
                }
            }
            // Content height is 108 per row, e.g. 5 rows give 540; a width delta of 0 keeps the
            // anchored width.
            transform.Find("sc/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0, 108 * missionInfo.iNum);

        }

		//每日任务更新
        public void SendDailyMissionTouSer()
        {
			
			Debug.Log("发送了51000");
            // This overlay is removed when the MISSION_DAILY reply arrives.
            manager.doAddLoading();
            NetBitStream netBit = new NetBitStream();
            // The request is only a header with no body.
            netBit.BeginWrite(MessageIdentifiers.MessageHeader.MISSION_DAILY);
            AppFacade._netWorkManager.Send(netBit);
        }
		
		//每日任务获得奖励
        public void SendMissionAwardTouSer(byte mutiple)
        {
			
			Debug.Log("发送了51001");
            manager.doAddLoading();
			
			// The body is the mission id byte followed by the multiplier byte; the reply is
			// handled under 51001.
			NetBitStream netBit = new NetBitStream();
			netBit.BeginWrite((ushort)51001);
			netBit.WriteByte(iMissionId);
			netBit.WriteByte(mutiple);
			Debug.Log("写入任务"+iMissionId+"_____"+mutiple);
			
			AppFacade._netWorkManager.Send(netBit);

        }
    }
}
