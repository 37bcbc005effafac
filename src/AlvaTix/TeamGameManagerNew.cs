/*
 * Runs a team-room lobby panel where the player picks a hero and one of its skins, chats, invites
 * online friends, readies up or starts a match, and unlocks skins with diamonds. Awake wires every
 * button to doButton, which sends requests through the network manager, usually after showing a
 * loading overlay. Replies arrive in ReceiveMessageDelegate, which clears the overlay, updates the
 * roster, friend list or chat log, and redraws the matching part of the UI. Hero and skin choices
 * are 1-based indices shared by the toggle callbacks, UpdateSkinList, UpdateSkinInfo and
 * GetLastSkinNum. The last-used skin for each player and hero is kept in PlayerPrefs, and the
 * delegate registered in Awake is removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
/// <summary>
/// One chat line received in the room: sender id, sender display name and message text, appended to
/// roomMsgList in arrival order.
/// </summary>
public class RoomMsgInfo {
	public uint iPlayerId;
	public string sName;
	public string sInfo;
}


namespace AlvaTix {
	public class TeamGameManagerNew : MonoBehaviour {
		/// <summary>
		/// Quick-chat phrases; button "kjN" sends arrKj[N-1], so the four entries pair with
		/// kj1..kj4 wired in Awake.
		/// </summary>
		public static string[] arrKj = new string[]{"来个肉盾","来个输出","快点开始吧,我好急","我们最强"};
		TopPanelManager manager;
		FriendList friendList;
		/// <summary>
		/// Room roster from the latest TEAM_GAME_CHG_ROLE reply, in server order; slot 0 is drawn
		/// as tx0 and never gets a kick button or ready tick.
		/// </summary>
		List<RoomItem> arrTeamInfo = new List<RoomItem>();
		public uint iTeamId;
		bool bCaptain;
		/// <summary>
		/// While true, doButton ignores every click; Matching sets it and EndMatching clears it.
		/// </summary>
		bool stMatch;
		float matchTimer;
		Text matchText;
		/// <summary>
		/// Player id of the room creator; when it equals the local player, that player gets the
		/// start button and the kick buttons.
		/// </summary>
		uint iCreatePlayerId;
		List<RoomMsgInfo> roomMsgList;
		/// <summary>
		/// iSelectRole is a 1-based hero id parsed from the hero toggle name; 0 means none chosen
		/// yet, and UpdateSkinInfo and updateAnchorInfo return early on it.
		/// </summary>
		public byte iSelectRole =0;//选择的角色Id
		/// <summary>
		/// A skin config id taken from the hero's arrSkins, not a slot; used for price lookups and
		/// the unlock request.
		/// </summary>
		public byte iSelectSkin = 0;//选择的皮肤Id
		/// <summary>
		/// A 1-based slot in the selected hero's skin list, matching the skin toggle names
		/// Toggle1..Toggle10; it is what doChgRole sends.
		/// </summary>
		byte iSkinNum = 0;//当前皮肤Id
		/// <summary>
		/// Skin slot the server last reported for the local player, passed to startSoloGame.
		/// </summary>
		byte updateSkinNum = 0;//保存当前的Num
		PanelManager panelManager;
		HeroInfo heroInfo;
		/// <summary>
		/// The skin toggles are wired before any hero toggle exists, and the hero toggles are built
		/// before updateAnchorInfo filters them, so the selection events below run in that order.
		/// </summary>
		void Awake () {
			AppFacade.netMgr.AddMessageDelegate(ReceiveMessageDelegate);

			manager = GameObject.Find ("TopPanel").GetComponent<TopPanelManager> ();
			panelManager = AppFacade.Instance.GetManager<PanelManager> ("PanelManager");
			// Removes a leftover team result panel if one is still under the canvas.
			if(GameObject.Find("Canvas/main/result_team") != null){
				Destroy(GameObject.Find("Canvas/main/result_team"));
			}
			EventTriggerListener.Get (transform.Find ("Mode1/start").gameObject).onClick = doButton;
			EventTriggerListener.Get (transform.Find ("back").gameObject).onClick = doButton;
			EventTriggerListener.Get (transform.Find ("Mode3/send").gameObject).onClick = doButton;
			roomMsgList = new List<RoomMsgInfo> ();
			UpdateMoneyAndDiamond ();
			EventTriggerListener.Get (transform.Find ("Mode3/kuaijie").gameObject).onClick = doButton;
			// Wires kj1..kj4; this count must stay in step with arrKj.
			for (int i = 0; i < 4; i++) {
				EventTriggerListener.Get (transform.Find ("kuaijieInfo/kj" + (i + 1)).gameObject).onClick = doButton;
			}
			// Kick buttons exist only on slots tx1 and tx2; slot tx0 has none.
			EventTriggerListener.Get (transform.Find ("Mode1/Info/tx" + 1 + "/ti").gameObject).onClick = doButton;
			EventTriggerListener.Get (transform.Find ("Mode1/Info/tx" + 2 + "/ti").gameObject).onClick = doButton;
			EventTriggerListener.Get (transform.Find ("Mode1/ready").gameObject).onClick = doButton;
			getFriendList ();
			EventTriggerListener.Get(transform.Find("Mode1/unlockSkin_btn").gameObject).onClick = doButton;
			EventTriggerListener.Get(transform.Find("diamond/diamond_btn").gameObject).onClick = doButton;
			EventTriggerListener.Get(transform.Find("money/money_btn").gameObject).onClick = doButton;
			// This fresh HeroInfo is only read for iAllHeroNum to size the hero list; later
			// methods replace it with homeManager.heroInfo.
			heroInfo = new HeroInfo();
			Transform skin_tra = this.transform.Find("Mode1/sc/Viewport/Content/Toggle");
			// The skin strip has ten fixed toggles, and UpdateSkinList hides those past the hero's
			// skin count. skin_t is declared inside the loop, so each listener reports its own
			// toggle.
			for(int i = 0;i<10;i++){//每个角色有几个皮肤
				Transform skin_t = skin_tra.Find("Toggle"+(i+1));
				Toggle toggle = skin_t.GetComponent<Toggle> ();
				toggle.onValueChanged.AddListener((bool value) => {
					doSkinToggleButton(skin_t.gameObject,value);
				});
				// Switching on the first skin toggle fires its listener while iSelectRole is still
				// 0, so UpdateSkinInfo returns at once.
				if(i==0){//有几个选项 
					toggle.isOn = true;
				}
			}
			ToggleGroup toggleGroup = transform.Find("Mode1/ScrollView/Viewport/Content/Toggle").GetComponent<ToggleGroup>();
			// Reverse loop with DestroyImmediate: children leave at once, so walking downward
			// keeps the remaining indices valid and empties the content before new hero toggles
			// are added.
			for(int i = transform.Find("Mode1/ScrollView/Viewport/Content/Toggle").childCount - 1;i>=0;i--){
				DestroyImmediate(this.transform.Find("Mode1/ScrollView/Viewport/Content/Toggle").GetChild(i).gameObject);
			}
			// Toggles are named Toggle1..ToggleN so doToggleButton can parse the hero id from the
			// name. They start inactive, and updateAnchorInfo shows only owned or trial heroes;
			// each thumbnail uses the hero's first configured skin.
			for(int i = 0;i<heroInfo.iAllHeroNum;i++){//加载n个角色
				GameObject heroToggle = panelManager.InitUIPrefebByName ("Item_hero_toggle_item",transform.Find("Mode1/ScrollView/Viewport/Content/Toggle"));
				heroToggle.SetActive (false);
				heroToggle.name = "Toggle"+(i+1);
				int skinId = int.Parse(UnlockCs.GetUnlockCsByIdSelf(i+1).arrSkins[0]);
				Sprite spirit = Resources.Load("images/UI/SkinAndHead/skinh"+skinId,typeof(Sprite))as Sprite;
				heroToggle.transform.Find ("Image").GetComponent<Image>().sprite = spirit;
				heroToggle.transform.Find ("unlock/Image").GetComponent<Image>().sprite = spirit;
				heroToggle.GetComponent<Toggle> ().group = toggleGroup;
				Toggle toggle = heroToggle.GetComponent<Toggle> ();
				toggle.onValueChanged.AddListener((bool value) => {
					doToggleButton(heroToggle,value);
				});
				// When this changes the toggle's value, its listener runs and selects hero 1
				// through doToggleButton.
				if(i==0){//有几个选项 
					toggle.isOn = true;
				}
			}

			updateAnchorInfo (); 
		}
		void Start () {
			PlayJumpToAnim ();
			// Requests fresh hero data from the server through the home manager.
			AppDelegate.sharedApplication ().homeManager.SendGetHeroInfo ();
		}
		/// <summary>
		/// Entry animations for the three sections; PlayExitToAnim plays the matching exits.
		/// </summary>
		public void PlayJumpToAnim(){
			PlayAnim("Mode1","RightTo");
			PlayAnim("Mode2","LeftTo");
			PlayAnim("Mode3","UpTo");
		}
		public void PlayExitToAnim(){
			PlayAnim("Mode1","LeftTo");
			PlayAnim("Mode2","Right");
			PlayAnim("Mode3","DownTo");
		}

		void PlayAnim(string path,string animName){
			this.transform.Find(path).GetComponent<Animator> ().Play (animName);
		}
		/// <summary>
		/// "Toggle12" gives Substring(6) "12", which is hero 12. Only the switch-on event acts, and
		/// the toggle being switched off in the group is ignored. UpdateSkinList reselects the
		/// remembered skin, which runs doSkinToggleButton, and iSkinNum is then set again from
		/// GetLastSkinNum.
		/// </summary>
		void doToggleButton(GameObject go,bool value){
			byte roleId = byte.Parse(go.name.Substring(6));
			if(value){
				iSelectRole = roleId;
				UpdateSkinList();
				iSkinNum = GetLastSkinNum();
			}
		}
		/// <summary>
		/// Same naming scheme: "Toggle3" gives skin slot 3; only the switch-on event updates the
		/// slot and the detail view.
		/// </summary>
		void doSkinToggleButton(GameObject go,bool value){
			byte skinNum = byte.Parse (go.name.Substring (6));//根据 名字计算
			if (value) {
				iSkinNum = skinNum;
				UpdateSkinInfo ();
			}
		}
		public void UpdateSkinList(){
			// arrHeroList is indexed by hero id minus 1, the same as the hero toggle order.
			HeroInfoItem hero = AppDelegate.sharedApplication ().homeManager.heroInfo.arrHeroList [iSelectRole - 1];//获取该英雄各种信息
			UnlockCs unClock = UnlockCs.GetUnlockCsByIdSelf (hero.iHeroId);
			// The trial banner shows only for a locked hero that still has trial uses.
			if (hero.iHeroUnlock== 0 && hero.iShiwanCount > 0) {
				transform.Find ("Mode1/ShiWan/text1").GetComponent<Text> ().text = "剩余" + hero.iShiwanCount + "次" ;
				transform.Find ("Mode1/ShiWan").gameObject.SetActive (true);
			} else {
				transform.Find ("Mode1/ShiWan").gameObject.SetActive (false);
			}
			// First pass: all ten toggles become visible, locked and off, then the remembered slot
			// is switched on. Switching it on fires doSkinToggleButton and so UpdateSkinInfo.
			for (int i = 0; i < 10; i++) {
				GameObject toggle = transform.Find ("Mode1/sc/Viewport/Content/Toggle/Toggle"+(i+1)).gameObject;
				toggle.SetActive(true);
				toggle.transform.Find("unlock").gameObject.SetActive(true);
				toggle.GetComponent<Toggle> ().isOn = false;
				byte lastNum = GetLastSkinNum ();
				if (i + 1 == lastNum) {
					toggle.GetComponent<Toggle> ().isOn = true;
				}
			}
			// Second pass over the configured skins sets thumbnails. Lock overlays are cleared for
			// unlocked skins only when the hero is owned or on trial, so a locked hero with no
			// trial shows every skin as locked.
			for (int i = 0; i < unClock.arrSkins.Length; i++) {
				GameObject toggle = transform.Find ("Mode1/sc/Viewport/Content/Toggle/Toggle"+(i+1)).gameObject;
				int skinId = int.Parse (unClock.arrSkins [i]);
				Sprite spirit = Resources.Load ("images/UI/SkinAndHead/skinh" + skinId, typeof(Sprite)) as Sprite;
				toggle.transform.Find ("Image").GetComponent<Image> ().sprite = spirit;
				toggle.transform.Find ("unlock/Image2").GetComponent<Image> ().sprite = spirit;
				if (hero.iHeroUnlock != 0 || hero.iShiwanCount != 0) {
					if (hero.arrSkinList [i].iSkinUnlock == 0) {
						toggle.transform.Find ("unlock").gameObject.SetActive (true);
					} else {
						toggle.transform.Find ("unlock").gameObject.SetActive (false);
					}
				}
			}
			for (int i = unClock.arrSkins.Length; i < 10; i++) {//将多余的 去掉
				GameObject toggle = transform.Find ("Mode1/sc/Viewport/Content/Toggle/Toggle"+(i+1)).gameObject;
				toggle.SetActive (false);
			}
			// Strip width is 127 per skin; three skins give 381.
			transform.Find("Mode1/sc/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(127*unClock.arrSkins.Length,0);//更改大小
		}
		/// <summary>
		/// Shows the large preview, name and bonus for slot iSkinNum, then chooses between the
		/// unlock button and a source label.
		/// </summary>
		void UpdateSkinInfo(){
			if (iSelectRole == 0) {
				return;
			}
			// Maps the slot to a skin id: slot 2 reads arrSkins[1].
			byte id = byte.Parse (UnlockCs.GetUnlockCsByIdSelf (iSelectRole).arrSkins [iSkinNum - 1]);
			iSelectSkin = id;
			Sprite spirit = Resources.Load("images/UI/SkinAndHead/skin"+id,typeof(Sprite))as Sprite;
			transform.Find("Mode1/Image4_Skin/Skin").GetComponent<Image>().sprite = spirit;
			SkinCs skinCs = SkinCs.GetSkinCsByIdSelf (id);
			transform.Find ("Mode1/Image4_Skin/Name").GetComponent<Text>().text = skinCs.name;
			// Only one bonus line is shown: attack wins over hp, and a skin with neither gets an
			// empty line.
			if(skinCs.attack!=0){
				transform.Find ("Mode1/Image4_Skin/Text1").GetComponent<Text>().text = "攻击+"+skinCs.attack;
			}else if(skinCs.hp !=0){
				transform.Find ("Mode1/Image4_Skin/Text1").GetComponent<Text>().text = "血量+"+skinCs.hp;
			}else{
				transform.Find ("Mode1/Image4_Skin/Text1").GetComponent<Text>().text = "";
			}
			heroInfo = AppDelegate.sharedApplication ().homeManager.heroInfo;
			HeroInfoItem heroInfoItem = heroInfo .arrHeroList[iSelectRole - 1];
			transform.Find("Mode1/unlockSkin_btn").gameObject.SetActive(false);
			transform.Find("Mode1/skinDesText").gameObject.SetActive(false);
			// For a hero that is neither owned nor on trial, the unlock button and label stay
			// hidden and nothing is sent.
			if (heroInfoItem.iHeroUnlock == 0 && heroInfoItem.iShiwanCount == 0) {
				return;
			}
			transform.Find("Mode1/unlockSkin_btn").gameObject.SetActive(false);
			transform.Find("Mode1/skinDesText").gameObject.SetActive(false);
			SkinItem skinItem = heroInfoItem.arrSkinList [iSkinNum - 1];
			transform.Find("Mode1/unlockSkin_btn/num").GetComponent<Text>().text = skinCs.diamond.ToString();
			// Default layout: wide start and ready buttons at x -192 with width 188.
			transform.Find("Mode1/start").gameObject.GetComponent<RectTransform>().localPosition=new Vector3(-192,-152,0);
			transform.Find("Mode1/ready").gameObject.GetComponent<RectTransform>().localPosition=new Vector3(-192,-152,0);
			transform.Find("Mode1/start").gameObject.GetComponent<RectTransform>().sizeDelta=new Vector2(188,70);
			transform.Find("Mode1/ready").gameObject.GetComponent<RectTransform>().sizeDelta=new Vector2(188,70);
			// Only an owned hero (iHeroUnlock 1) with a locked skin gets the narrower buttons (x
			// -90, width 120), leaving room for a label or the unlock button. A special value
			// above 0 is a season number, -1 marks the initial skin and -2 a recharge skin; any
			// other value offers the diamond unlock button.
			if (heroInfoItem.iHeroUnlock == 1 && skinItem.iSkinUnlock == 0) {
				transform.Find("Mode1/start").gameObject.GetComponent<RectTransform>().localPosition=new Vector3(-90,-152,0);
				transform.Find("Mode1/start").gameObject.GetComponent<RectTransform>().sizeDelta=new Vector2(120,70);
				transform.Find("Mode1/ready").gameObject.GetComponent<RectTransform>().localPosition=new Vector3(-90,-152,0);
				transform.Find("Mode1/ready").gameObject.GetComponent<RectTransform>().sizeDelta=new Vector2(120,70);
				if(skinCs.special>0){
					transform.Find("Mode1/skinDesText").GetComponent<Text>().text =  "第" + skinCs.special + "赛季皮肤";
					transform.Find("Mode1/skinDesText").gameObject.SetActive (true);
				}else if(skinCs.special==-1){
					transform.Find("Mode1/skinDesText").GetComponent<Text>().text =  "初始皮肤";
					transform.Find("Mode1/skinDesText").gameObject.SetActive (true);
				}else if(skinCs.special==-2){
					transform.Find("Mode1/skinDesText").GetComponent<Text>().text =  "充值获得";
					transform.Find("Mode1/skinDesText").gameObject.SetActive (true);
                }
                else
				{
					transform.Find("Mode1/unlockSkin_btn").gameObject.SetActive (true);
				}
			} else {
				transform.Find("Mode1/unlockSkin_btn").gameObject.SetActive (false);
			}
            // Only an unlocked skin is sent to the server, so browsing a locked skin does not
            // change the player's roster choice.
            if (heroInfoItem.arrSkinList [iSkinNum - 1].iSkinUnlock==1){
                //当选择皮肤时，实时换皮肤
                doChgRole(iSelectRole);
            }
         
        }
		void FixedUpdate(){
		}
		void OnDestroy(){
			AppFacade.netMgr.DelMessageDelegate(ReceiveMessageDelegate);
		}
		/// <summary>
		/// Dispatches by message id, and each case reads fields in the exact order the server wrote
		/// them. Most cases clear the loading overlay and call popMsg for their id; an id that
		/// matches no case is left untouched.
		/// </summary>
		public void ReceiveMessageDelegate(NetBitStream bitStream){
			if (bitStream != null) {
				int iMsgId = bitStream.MsgId;
				switch (iMsgId) {
				case MessageIdentifiers.MessageHeader.FRIEND_LIST:
					manager.doDeLoading ();
					FriendList friendList = new FriendList ();
					friendList.Analysis (bitStream);
					// Kept so that roster updates can redraw the friend list without a new
					// request.
					this.friendList = friendList;
					updateFriendList (friendList);
					transform.Find ("Mode2/friendList").gameObject.SetActive (true);
					AppFacade.netMgr.popMsg (iMsgId);
					break;
				case MessageIdentifiers.MessageHeader.TEAM_GAME_APPLY_SEND:
					manager.doDeLoading ();
					//进入房间
                    iTeamId = bitStream.ReadUInt();//iTeamId
					AppFacade.netMgr.popMsg (iMsgId);
					break;
				case MessageIdentifiers.MessageHeader.TEAM_GAME_QUIT:
					manager.doDeLoading ();
					// 0 means the quit went through: the panel is popped and, if it sat at sibling
					// index 1, the home screen's jump-in animation replays. Any other value shows
					// a dialog instead.
					byte result = bitStream.ReadByte ();
					if (result == 0) {//成功的话 
						manager.popPanel (gameObject);
						if (transform.GetSiblingIndex () == 1) {
							AppDelegate.sharedApplication ().homeManager.PlayJumpToAnim ();
						}
					} else {
						manager.addRemindDialog ("已开始比赛");
					}
					AppFacade.netMgr.popMsg (iMsgId);
					break;
				case MessageIdentifiers.MessageHeader.TEAM_GAME_CHG_ROLE:
					AppFacade.netMgr.popMsg (iMsgId);
					manager.doDeLoading ();
					//更新房间 
					iCreatePlayerId = bitStream.ReadUInt ();
					// Member records follow the creator id and count, each as uint id, string
					// name, byte hero, ushort level, byte ready, byte skin slot. The list is
					// replaced only when the count is above 0, so a count of 0 keeps the previous
					// members.
					byte teamIdNum = bitStream.ReadByte ();//房间人数
					if (teamIdNum > 0) {
						arrTeamInfo = new List<RoomItem> ();
					}
					for (int i = 0; i < teamIdNum; i++) {
						RoomItem teamItem = new RoomItem ();
						teamItem.iPlayerId = bitStream.ReadUInt ();
						teamItem.name = bitStream.ReadString ();
						teamItem.iSelect = bitStream.ReadByte ();
						teamItem.iLv = bitStream.ReadUShort ();
						teamItem.bReady = bitStream.ReadByte ();
						teamItem.iSelectSkinId = bitStream.ReadByte ();
						arrTeamInfo.Add (teamItem);
					}
					updateRoomList ();
					// The friend list is redrawn so that friends now in the room drop out of it.
					updateFriendList (this.friendList);
					break;
				case MessageIdentifiers.MessageHeader.TEAM_GAME_BEGIN:
					manager.doDeLoading ();
					byte matchState = bitStream.ReadByte ();
					// Only state 0 (matching began) and state 3 (matching ended) are handled; any
					// other value just clears the overlay.
					if (matchState == 0) {
						Matching ();	
					} else if (matchState == 3) {
						EndMatching ();
					}
					AppFacade.netMgr.popMsg (iMsgId);
					break;
				case MessageIdentifiers.MessageHeader.TEAM_GAME_MSG:
					manager.doDeLoading ();
					RoomMsgInfo msg = new RoomMsgInfo ();
					msg.iPlayerId = bitStream.ReadUInt ();
					msg.sName = bitStream.ReadString ();
					msg.sInfo = bitStream.ReadString ();
					roomMsgList.Add (msg);
					updateRoomMsgInfo ();
					AppFacade.netMgr.popMsg (iMsgId);
					break;
				case MessageIdentifiers.MessageHeader.TEAM_GAME_EXPEL_TEAM_PLAYER:
					manager.doDeLoading ();
					uint playerId = bitStream.ReadUInt ();
					// A kick naming the local player closes this panel; kicks of other players
					// change nothing here, since the roster arrives through TEAM_GAME_CHG_ROLE.
					if (playerId == AppDelegate.sharedApplication ().homeManager.roleInfo.playerId) {
						manager.popPanel (gameObject);
					}
					AppFacade.netMgr.popMsg (iMsgId);
					break;
				//解锁皮肤
				case (int)MsgID.S2C_UNLOCK_SKIN:
					RoleInfo roleInfo = AppDelegate.sharedApplication ().homeManager.roleInfo;
					heroInfo = AppDelegate.sharedApplication ().homeManager.heroInfo;
					// The skin entry is taken from iSelectRole and iSkinNum as they stand when the
					// reply arrives.
					SkinItem skinItem = heroInfo.arrHeroList [iSelectRole - 1].arrSkinList [iSkinNum - 1];
					AppFacade.netMgr.popMsg (iMsgId);
					manager.doDeLoading ();
					byte unlockResult = bitStream.ReadByte ();
					// The reply byte is used directly as the index into these five messages, with
					// 0 meaning success.
					string[] status = new string[] {
						"解锁成功",
						"碎片不足",
						"此皮肤已解锁",
						"钻石不足",
						"数据异常"
					};
					// On success, the cached skin flag and diamond count are updated locally using
					// the configured price. skinNum is saved first because UpdateSkinList
					// reselects the remembered slot through the toggles, which overwrites
					// iSkinNum; switching the saved slot back on restores the selection.
					if (unlockResult == 0) {
						skinItem.iSkinUnlock = 1;
						roleInfo.diamond -= (uint)SkinCs.GetSkinCsByIdSelf (iSelectSkin).diamond;
						AppDelegate.sharedApplication ().homeManager.updateRoleInfo ();
						UpdateMoneyAndDiamond ();
						byte skinNum = iSkinNum;
						manager.ShowGetHeroOrSkin (iSelectSkin, 2);
						UpdateSkinList ();
						transform.Find ("Mode1/sc/Viewport/Content/Toggle/Toggle" + skinNum).GetComponent<Toggle> ().isOn = true;
					}
					manager.addRemindDialog (status [unlockResult]);
					break;
				}
			}
		}
		/// <summary>
		/// Routes every click by object name. The "kj" and "ti" substring checks come after most
		/// exact names, so any exact name earlier in the chain takes precedence.
		/// </summary>
		void doButton(GameObject go){
			if (stMatch) {
				return;
			}
			if (go.name.Equals ("back")) {
				doQuit ();
			} else if (go.name.Equals ("jia")) {
				getFriendList ();
			} else if (go.name.Equals ("close")) {
				transform.Find ("Mode2/friendList").gameObject.SetActive (false);
			} else if (go.name.Equals ("apply")) {
				// The parent is named friendItemN by updateFriendList: "friendItem3" gives
				// Substring(10) "3", which is index 2 in arrFriend.
				int itag = int.Parse (go.transform.parent.name.Substring (10)) - 1;
				Debug.LogError ("当前Itag" + friendList.arrFriend [itag].iPlayerId);
				doSubApply (friendList.arrFriend [itag].iPlayerId);
			} else if (go.name.Equals ("start")) {
                    // Every member except slot 0 must be ready; a room with one member always
                    // passes.
                    bool bIsReady = true;
                    for (int i = 1; i < arrTeamInfo.Count; i++)
                    {
                        if (arrTeamInfo[i].bReady == 0)
                            bIsReady = false;
                    }
                    if (!bIsReady)
                    {
                        manager.addRemindDialog("所有玩家就绪才能开启游戏");
                        return;
                    }
                    // With two or fewer games played and fewer than two members, a solo game
                    // starts with the server-reported skin slot, and any open home panels are
                    // popped. Otherwise a match request is sent.
                    if (AppDelegate.sharedApplication().homeManager.roleInfo.iGameTimes <= 2 && arrTeamInfo.Count < 2)//前三场只有单人，安排同意所有权限
                    {
                        AppDelegate.sharedApplication().gametype = 1;
                        AppDelegate.sharedApplication().homeManager.startSoloGame(iSelectRole, updateSkinNum);

                        if (AppDelegate.sharedApplication().homeManager.transform.Find("Canvas/HeroPanel") != null)
                        {
                            manager.popPanel(AppDelegate.sharedApplication().homeManager.transform.Find("Canvas/HeroPanel").gameObject);
                        }
                        if (AppDelegate.sharedApplication().homeManager.transform.Find("Canvas/TeamGamePanel") != null)
                        {
                            manager.popPanel(AppDelegate.sharedApplication().homeManager.transform.Find("Canvas/TeamGamePanel").gameObject);
                        }
                        if (AppDelegate.sharedApplication().homeManager.transform.Find("Canvas/RelaxModePanel") != null)
                        {
                            manager.popPanel(AppDelegate.sharedApplication().homeManager.transform.Find("Canvas/RelaxModePanel").gameObject);
                        }
                    }
                    else
                    {
                        // 发送开始
                        doStartMatch();
                    }
			} else if (go.name.Equals ("send")) {
				string value =  transform.Find("Mode3/InputField").GetComponent<InputField>().text;
				// Empty input is not sent.
				if(!value.Equals("")){
					doSendInfo (value);
				}
			} else if(go.name.Equals("kuaijie")){
				transform.Find("kuaijieInfo").gameObject.SetActive(!transform.Find("kuaijieInfo").gameObject.activeSelf);
			} else if(go.name.IndexOf("kj")!=-1){
				transform.Find("kuaijieInfo").gameObject.SetActive(false);
				// "kj3" gives Substring(2) "3", which sends phrase arrKj[2].
				int itag = int.Parse(go.transform.name.Substring(2));
				doSendInfo(arrKj[itag-1]);
			} else if(go.name.IndexOf("ti")!=-1){
				// The kick button sits under "tx1" or "tx2", and Substring(2) is the roster index
				// itself, with no minus 1, because slot names start at tx0.
				int itag = int.Parse(go.transform.parent.name.Substring(2));
				doTichu(arrTeamInfo[itag].iPlayerId);
			} else if(go.name.Equals("ready")){
				doSendReady();
			} else if(go.name.Equals("unlockSkin_btn")){
				// The diamond check uses the cached role info; the server still answers with its
				// own result code.
				if(AppDelegate.sharedApplication ().homeManager.roleInfo.diamond < SkinCs.GetSkinCsByIdSelf(iSelectSkin).diamond){
					manager.addRemindDialog ("您的钻石不足");
					return;
				}
				SendUnlockSkin (1);
			} else if (go.name.Equals ("diamond_btn")) {
				// The store is added under this panel's parent and placed four positions from the
				// end of its siblings. money_btn opens it the same way and then calls Change(2).
				GameObject gameShop = AppFacade.Instance.GetManager<PanelManager> ("PanelManager").InitUIPrefebByName ("Panel_StorePanel", transform.parent);
				int childCount = transform.parent.childCount;
				gameShop.transform.SetSiblingIndex (childCount - 4);
				gameShop.name = "StorePanel";
				gameShop.GetComponent<StoreManager> ().InitStoreInfo ();
				manager.pushPanel (gameShop);
			} else if (go.name.Equals ("money_btn")) {
				GameObject gameShop = AppFacade.Instance.GetManager<PanelManager> ("PanelManager").InitUIPrefebByName ("Panel_StorePanel", transform.parent);
				int childCount = transform.parent.childCount;
				gameShop.transform.SetSiblingIndex (childCount - 4);
				gameShop.name = "StorePanel";
				gameShop.GetComponent<StoreManager> ().InitStoreInfo ();
				gameShop.GetComponent<StoreManager> ().Change (2);
				manager.pushPanel (gameShop);
			}
		}
		/// <summary>
		/// Shows the loading overlay; the FRIEND_LIST reply clears it and opens the friend panel.
		/// </summary>
		public void getFriendList(){
			manager.doAddLoading ();
			NetBitStream sendBitStream = new NetBitStream ();
			sendBitStream.BeginWrite (MessageIdentifiers.MessageHeader.FRIEND_LIST);
			AppFacade.netMgr.Send (sendBitStream);
		}
		/// <summary>
		/// Sends an invitation for the given player id without raising the loading overlay; the
		/// reply stores the returned team id.
		/// </summary>
		public void doSubApply(uint iId){
			Debug.LogError ("发送了邀请");
			NetBitStream sendBitStream = new NetBitStream ();
			sendBitStream.BeginWrite (MessageIdentifiers.MessageHeader.TEAM_GAME_APPLY_SEND);
			sendBitStream.WriteUInt (iId);
			AppFacade.netMgr.Send (sendBitStream);
		}
		/// <summary>
		/// The TEAM_GAME_QUIT reply decides whether the panel actually closes.
		/// </summary>
		public void doQuit(){
			manager.doAddLoading ();
			NetBitStream sendBitStream = new NetBitStream ();
			sendBitStream.BeginWrite (MessageIdentifiers.MessageHeader.TEAM_GAME_QUIT);
			AppFacade.netMgr.Send (sendBitStream);
		}
        /// <summary>
        /// s为发送内容
        /// </summary>
        /// <param name="s"></param>
		public void doSendInfo(string s){
			//发送各种消息 
			NetBitStream sendBitStream = new NetBitStream ();
			// Nothing is added to roomMsgList here; the chat log grows only from TEAM_GAME_MSG
			// replies.
			sendBitStream.BeginWrite (MessageIdentifiers.MessageHeader.TEAM_GAME_MSG);
			sendBitStream.WriteString (s);
			AppFacade.netMgr.Send (sendBitStream);
		}
		/// <summary>
		///更新友邻列表
		/// </summary>
		/// <returns>The friend list.</returns>
		/// <param name="friendList">Friend list.</param>
		public void updateFriendList(FriendList friendList){
			// friendList stays null until the first FRIEND_LIST reply, so roster updates before
			// that skip the redraw.
			if (friendList == null) {
				return;
			}
			if (friendList.iNum == 0) {
				transform.Find ("Mode2/friendList/remind").gameObject.SetActive (true);
			} else {
				transform.Find ("Mode2/friendList/remind").gameObject.SetActive (false);
			}
			// Destroy is deferred to the end of the frame, so childCount stays fixed during this
			// forward loop.
			for(int i = 0;i<transform.Find("Mode2/friendList/ScrollRect/Viewport/Content").childCount;i++){
				Destroy(transform.Find("Mode2/friendList/ScrollRect/Viewport/Content").GetChild (i).gameObject);
			}
			PanelManager panelManager = AppFacade.Instance.GetManager<PanelManager> ("PanelManager");
			for (int i = 0; i < friendList.iNum; i++) {
				// Only online friends (isOn 1) who are not already in the roster get a row. Row
				// names keep the friend's index plus 1, and the apply handler parses that back.
				if (friendList.arrFriend [i].isOn == 1) {
					bool bInfo = true;
					for (int j = 0; j < arrTeamInfo.Count; j++) {
						if (arrTeamInfo [j].iPlayerId == friendList.arrFriend [i].iPlayerId) {
							bInfo = false;
						}
					}
					if (bInfo) {
						GameObject room = panelManager.InitUIPrefebByName ("Item_game_friend_item", transform.Find ("Mode2/friendList/ScrollRect/Viewport/Content"));
						room.transform.Find ("name").gameObject.GetComponent<Text> ().text = friendList.arrFriend [i].name;
						room.name = "friendItem" + (i + 1);
						int lv = friendList.arrFriend [i].iLv;
						// Rank icon index: level 0 gives 1, otherwise (lv-1)/9+1, capped at 7 from
						// level 64. Level 20 gives 19/9+1 = 3; level 64 would give 8 and becomes
						// 7.
						int iduan = 0;
						if (lv == 0) {
							iduan = 1;
						} else {
							iduan = (lv - 1) / 9 + 1;
							int ixiao = (lv - 1) % 9 / 3;
							int ixing = (lv - 1) % 3;
						}
						if (lv >= 64) {
							iduan = 7;
						}
						Sprite spirit = Resources.Load ("images/duan_" + iduan, typeof(Sprite)) as Sprite;
						Sprite headSpirit = Resources.Load ("images/head_" + friendList.arrFriend [i].headId, typeof(Sprite)) as Sprite;
						room.transform.Find ("head/img").GetComponent<Image> ().sprite = headSpirit;
						room.transform.Find ("lv").GetComponent<Image> ().sprite = spirit;
						// The apply button calls doButton with itself, which reaches the "apply"
						// branch.
						room.transform.Find ("apply").GetComponent<Button> ().onClick.AddListener (() => {
							doButton (room.transform.Find ("apply").gameObject);
						});

					}
				}
			}
			// Height is 84 per friend, taken from iNum, the full count before filtering.
			transform.Find ("Mode2/friendList/ScrollRect/Viewport/Content").gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2(0,84*friendList.iNum);
		}
		//更新房间中人员
		public void updateRoomList(){
			// Fills up to three slots, tx0..tx2, from arrTeamInfo; slots beyond the roster are
			// cleared.
			AppDelegate app = AppDelegate.sharedApplication ();
			for (int i = 0; i < 3; i++) {
				if (i < arrTeamInfo.Count) {
					transform.Find ("Mode1/Info/tx" + i + "/self_name").gameObject.GetComponent<Text> ().text = arrTeamInfo [i].name==null?"":arrTeamInfo[i].name;
					transform.Find ("Mode1/Info/tx" + i + "/self_name").gameObject.SetActive (true);
					UnlockCs un = UnlockCs.GetUnlockCsByIdSelf (arrTeamInfo [i].iSelect);//根据pid 判断英雄
					// A member with no hero shows only a name, and continue also skips that slot's
					// button and ready-tick updates below.
					if (arrTeamInfo [i].iSelect == 0) {
						continue;
					}
					// iSelectSkinId is a 1-based slot: slot 2 of a hero reads arrSkins[1].
					int iskin = int.Parse (un.arrSkins [arrTeamInfo [i].iSelectSkinId - 1]);//根据Skin判断皮肤
					if (arrTeamInfo [i].iPlayerId == app.homeManager.roleInfo.playerId) {
						updateSkinNum = arrTeamInfo [i].iSelectSkinId;//保存上一个选中的SkinId
                        // This is the same key GetLastSkinNum reads, so the server-confirmed slot
                        // becomes the remembered one. The key uses the local iSelectRole, not the
                        // member's iSelect.
                        PlayerPrefs.SetInt(AppDelegate.sharedApplication().homeManager.roleInfo.playerId + "_HeroLastSkin" + iSelectRole.ToString(), updateSkinNum);//保存网络Num，在进入游戏时使用
					}
					Sprite spirit = Resources.Load ("images/UI/SkinAndHead/skinh" + iskin, typeof(Sprite)) as Sprite;

					transform.Find ("Mode1/Info/tx" + i + "/img").gameObject.GetComponent<Image> ().sprite = spirit;
					transform.Find ("Mode1/Info/tx" + i + "/img").gameObject.SetActive (true);
					//不是自己
					if (iCreatePlayerId == app.homeManager.roleInfo.playerId && i > 0) {
						transform.Find ("Mode1/Info/tx" + i + "/ti").gameObject.SetActive (true);
					} else if (i > 0) {
						transform.Find ("Mode1/Info/tx" + i + "/ti").gameObject.SetActive (false);
					}
				} else {
					transform.Find ("Mode1/Info/tx" + i + "/self_name").gameObject.GetComponent<Text> ().text = "";
					transform.Find ("Mode1/Info/tx" + i + "/img").gameObject.SetActive (false);
					transform.Find ("Mode1/Info/tx" + i + "/self_name").gameObject.SetActive (false);
					transform.Find ("Mode1/Info/tx" + i + "/ok").gameObject.SetActive (false);
					transform.Find ("Mode1/Info/tx" + i + "/ti").gameObject.SetActive (false);

				}
				if (i < arrTeamInfo.Count) {
					// For the local player, the creator gets the start button; everyone else gets
					// the ready button until their ready flag is 1.
					if (arrTeamInfo [i].iPlayerId == app.homeManager.roleInfo.playerId) {//是我自己
						if (iCreatePlayerId == arrTeamInfo [i].iPlayerId) {//是自己创建的 
							transform.Find ("Mode1/start").gameObject.SetActive (true);
							transform.Find ("Mode1/ready").gameObject.SetActive (false);
						} else {
							transform.Find ("Mode1/start").gameObject.SetActive (false);

							if (arrTeamInfo [i].bReady == 1) {
								transform.Find ("Mode1/ready").gameObject.SetActive (false);
							} else {
								transform.Find ("Mode1/ready").gameObject.SetActive (true);
							}
						}
					}
					// Ready ticks are drawn only for slots after 0.
					if (i != 0) {
						if (arrTeamInfo [i].bReady == 1) {
							transform.Find ("Mode1/Info/tx" + i + "/ok").gameObject.SetActive (true);
						} else {
							transform.Find ("Mode1/Info/tx" + i + "/ok").gameObject.SetActive (false);
						}
					}
				}
			}
		}
		public void doStartMatch(){
			// Game type 1 is always written, and the TEAM_GAME_BEGIN reply switches the matching
			// state.
			AppDelegate.sharedApplication ().gametype = 1;
			manager.doAddLoading ();
			NetBitStream sendBitStream = new NetBitStream ();
			sendBitStream.BeginWrite (MessageIdentifiers.MessageHeader.TEAM_GAME_BEGIN);
			Debug.LogError ("进入了这里当前哪个模式" + AppDelegate.sharedApplication ().gametype);
			sendBitStream.WriteByte (AppDelegate.sharedApplication ().gametype);//游戏类型
			AppFacade.netMgr.Send (sendBitStream);
			AppDelegate.sharedApplication ().homeManager.showJoinGame ();//请求服务器确认匹配
		}
		/// <summary>
		/// 更换角色
		/// </summary>
		/// <param name="iNum">INum.</param>
		public void doChgRole(byte iNum){
			manager.doAddLoading ();
			NetBitStream sendBitStream = new NetBitStream ();
			sendBitStream.BeginWrite (MessageIdentifiers.MessageHeader.TEAM_GAME_CHG_ROLE);
			// Writes the hero id, then the skin slot (not the skin id); the server answers with
			// the full roster in TEAM_GAME_CHG_ROLE.
			sendBitStream.WriteByte (iNum);
			sendBitStream.WriteByte (iSkinNum);
			//要修改的 皮肤
			AppFacade.netMgr.Send (sendBitStream);
		}
		//匹配
		void Matching(){
			// Blocks all buttons through doButton until EndMatching runs.
			stMatch = true;
			matchTimer = 0;
		}
		void EndMatching(){
			Debug.Log ("end");
			stMatch = false;
			// Hides the matching view and restores the start button only when bCaptain is set.
			transform.Find ("matching").gameObject.SetActive (false);
			if (bCaptain) {
				transform.Find ("Mode1/start").gameObject.SetActive (true);
			}
		}
		void doTichu(uint iPlayerId){
			// No overlay is raised; the kicked player's client closes its panel on the EXPEL
			// message.
			NetBitStream sendBitStream = new NetBitStream ();
			sendBitStream.BeginWrite (MessageIdentifiers.MessageHeader.TEAM_GAME_EXPEL_TEAM_PLAYER);
			sendBitStream.WriteUInt (iPlayerId);
			AppFacade.netMgr.Send (sendBitStream);
		}
		void doSendReady(){
			// The displayed ready state comes from the roster updates the server sends back.
			manager.doAddLoading ();
			NetBitStream sendBitStream = new NetBitStream ();
			sendBitStream.BeginWrite (MessageIdentifiers.MessageHeader.TEAM_GAME_READY);
			AppFacade.netMgr.Send (sendBitStream);
		}
		void updateRoomMsgInfo(){
			// The chat is rebuilt from the full list on every message, newest first, with each
			// item mirrored vertically (y scale -1). Own lines are yellow and others white, and
			// the height is 30 per message.
			for (int i = 0; i < transform.Find ("Liaotian/Viewport/Content").childCount; i++) {
				Destroy (transform.Find ("Liaotian/Viewport/Content").GetChild (i).gameObject);
			}
			AppDelegate app = AppDelegate.sharedApplication ();
			PanelManager panelManager = AppFacade.Instance.GetManager<PanelManager> ("PanelManager");
			for (int i = roomMsgList.Count - 1; i >= 0; i--) {
				RoomMsgInfo t = roomMsgList [i];
				GameObject msg = panelManager.InitUIPrefebByName ("Item_Message_info", transform.Find ("Liaotian/Viewport/Content"));
				msg.GetComponent<Text> ().text = t.sName + ":" + t.sInfo;
				msg.transform.localScale = new Vector3 (1, -1, 1);
				if (t.iPlayerId == app.homeManager.roleInfo.playerId) {
					msg.GetComponent<Text> ().color = Color.yellow;
				} else {
					msg.GetComponent<Text> ().color = Color.white;
				}
			}
			transform.Find ("Liaotian/Viewport/Content").GetComponent<RectTransform> ().sizeDelta = new Vector2(0,30*roomMsgList.Count);
		}

        //更新神官信息
        public void updateAnchorInfo(){
			// Shows only owned heroes and trial heroes (with a trial-count label), hiding the
			// rest; returns at once when no hero is selected.
			if (iSelectRole == 0) {
				return;
			}
            int iNum = 0;

			heroInfo = AppDelegate.sharedApplication ().homeManager.heroInfo;

			// Loops over homeManager's iHeroNum entries; toggles beyond that count are left
			// inactive as Awake built them.
			for(int i = 0;i<heroInfo.iHeroNum;i++){
				Transform skin_t = this.transform.Find("Mode1/ScrollView/Viewport/Content/Toggle/Toggle"+(i+1));
				if(heroInfo.arrHeroList[i].iHeroUnlock==0&&heroInfo.arrHeroList[i].iShiwanCount==0){
					skin_t.gameObject.SetActive (false);
				}else{
					if(heroInfo.arrHeroList[i].iHeroUnlock==0&&heroInfo.arrHeroList[i].iShiwanCount>0){
						skin_t.Find("shiwan/text").gameObject.GetComponent<Text>().text =  "试玩" + heroInfo.arrHeroList[i].iShiwanCount + "次" ;
						skin_t.Find("shiwan").gameObject.SetActive (true);
					}else{
						skin_t.Find("shiwan").gameObject.SetActive (false);
					}
					skin_t.gameObject.SetActive (true);
					skin_t.Find("unlock").gameObject.SetActive (false);
					iNum++;
				}
			}
			// Height is 106 per visible hero plus 5; four visible heroes give 429.
			transform.Find("Mode1/ScrollView/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0,iNum*106 +5);//更改大小
		}
        /// <summary>
        /// 通过PlayerPlayer来实现，存储玩家最后一次使用的服装
        /// </summary>
        /// <returns></returns>
		public byte GetLastSkinNum(){
            // Reads the remembered slot under playerId + "_HeroLastSkin" + hero id. It falls back
            // to slot 1 when nothing is stored (GetInt returns 0), the slot exceeds the skin
            // count, the hero is not owned, there is no skin list, the skin entry is missing or
            // locked, or the lookup throws. Most fallbacks also write 1 back.
            uint playId = AppDelegate.sharedApplication().homeManager.roleInfo.playerId;
            int result = PlayerPrefs.GetInt(playId + "_HeroLastSkin" + iSelectRole.ToString());
            if (result == 0)
            {
                result = 1;//默认为第一个
                PlayerPrefs.SetInt(playId + "_HeroLastSkin" + iSelectRole.ToString(), result);
            }
            else {
                UnlockCs unClock = UnlockCs.GetUnlockCsByIdSelf(iSelectRole);
                // A stored slot past the configured skins becomes 1 without being written back.
                if (result > unClock.arrSkins.Length)//防止异常出现
                {
                    result = 1;
                }
            }
            heroInfo = AppDelegate.sharedApplication().homeManager.heroInfo;
            HeroInfoItem heroInfoItem = heroInfo.arrHeroList[iSelectRole - 1];
            if (heroInfoItem.iHeroUnlock == 0 || heroInfoItem.arrSkinList == null)
            {
                result = 1;
                PlayerPrefs.SetInt(playId + "_HeroLastSkin" + iSelectRole.ToString(), result);
            }
            // An index past the end of arrSkinList lands in catch and also yields 1.
            try
            {
                if (heroInfoItem.arrSkinList[result - 1] == null || heroInfoItem.arrSkinList[result - 1].iSkinUnlock == 0)//未解锁该皮肤
                {
                    result = 1;
                    PlayerPrefs.SetInt(playId + "_HeroLastSkin" + iSelectRole.ToString(), result);
                }

            }
            catch {
                result = 1;
                PlayerPrefs.SetInt(playId + "_HeroLastSkin" + iSelectRole.ToString(), result);
            }
            return (byte)result;
       
        }
        /// <summary>
        /// 解锁皮肤
        /// </summary>
        /// <param name="type">Type.1.砖石2.碎片</param>
		void SendUnlockSkin(byte type){//发送解锁皮肤
			manager.doAddLoading ();
			NetBitStream sendBitStream = new NetBitStream ();
			sendBitStream.BeginWrite (SendType.UNLOCK_SKIN);
			Debug.LogError ("发送了10009");
			Debug.Log(iSelectSkin);
			sendBitStream.WriteByte (iSelectSkin);
			sendBitStream.WriteByte (type);
			AppFacade.netMgr.Send (sendBitStream);
		}
		public void UpdateMoneyAndDiamond(){
			// Copies cached money and diamonds into the labels; called from Awake and after a
			// successful unlock.
			transform.Find ("money/num").GetComponent<Text> ().text = AppDelegate.sharedApplication ().homeManager.roleInfo.money.ToString ();
			transform.Find ("diamond/num").GetComponent<Text> ().text = AppDelegate.sharedApplication ().homeManager.roleInfo.diamond.ToString ();
		}
	}

}
