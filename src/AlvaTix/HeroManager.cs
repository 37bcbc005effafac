/*
 * Drives the hero screen: a hero list in Mode1 and a detail view in Mode2 with stats, skill, three
 * buildings, skin slots and the unlock and start buttons. Awake builds the hero toggles and wires
 * every button, and turning a toggle on runs the refresh chain. A hero toggle runs doToggleButton,
 * then UpdateInfo, LoadBuildInfo and UpdateSkinList; a skin toggle runs doSkinToggleButton, then
 * UpdateSkinInfo and UpdateHeroAndSkinButton. Unlock requests record the chosen payment in a
 * field, send a message and show a loading mask. ReceiveMessageDelegate later reads that field,
 * deducts the cost locally and refreshes. Player and hero data are re-read from homeManager on
 * each refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LuaFramework;


namespace AlvaTix {
	public class HeroManager : MonoBehaviour {
		TopPanelManager manager;
		/// <summary>
		/// Upgrade gold cost per building level, read at indexes 0 to 4; callers check level &lt; 5
		/// before indexing.
		/// </summary>
		readonly uint[] arrCoinCost = Contans.arrCoinCost;
		/// <summary>
		/// Upgrade card count per building level, indexed the same way as arrCoinCost.
		/// </summary>
		readonly uint[] arrCardCost = Contans.arrCardCost;

		/// <summary>
		/// Switches the screen into the pre-game picker. Locked heroes and skins are hidden instead
		/// of shown with a lock, and Start replaces the unlock and upgrade buttons.
		/// </summary>
		public bool bByStartGame;

		//选中英雄
		public byte iSelectRole;
		//选中皮肤
		public byte iSelectSkin;

		/// <summary>
		/// Skin slot number (1 to 10) of the selected skin inside the selected hero's skin list.
		/// This is not a skin id, and it is what SendRole and the PlayerPrefs entry store.
		/// </summary>
		byte iSkinNum;

		/// <summary>
		/// Building levels and card counts copied from the selected hero by UpdateInfo;
		/// LoadBuildInfo reads them, so it relies on UpdateInfo having run first.
		/// </summary>
		byte iBuildLv1;
		byte iBuildLv2;
		byte iBuildLv3;
		uint iCardNum1;
		uint iCardNum2;
		uint iCardNum3;

		/// <summary>
		/// Payment for the pending hero unlock: 1 is gold, 2 is diamonds. It is set before
		/// SendUnlockRole and read back when the S2C_UNLOCK_ROLE reply arrives.
		/// </summary>
		byte costType;
		/// <summary>
		/// Payment chosen for the pending skin unlock: 1 is diamonds, 2 is fragments.
		/// </summary>
		byte skinCostType;
		PanelManager panelManager;
		HeroInfo heroInfo;

		/// <summary>
		/// Registers for network messages, hides the detail popups, binds click and press handlers,
		/// then builds one hero toggle per configured hero. Toggles are turned on after their
		/// listeners are attached, so if isOn actually changes, the first selection runs the full
		/// refresh right here.
		/// </summary>
		void Awake () {
			AppFacade.netMgr.AddMessageDelegate (ReceiveMessageDelegate);
			manager = GameObject.Find ("TopPanel").GetComponent<TopPanelManager> ();
			panelManager = AppFacade.Instance.GetManager<PanelManager> ("PanelManager");
			transform.Find ("Mode2/Details/skill_detail").gameObject.SetActive (false);
			transform.Find ("Mode2/UpgradeButton").gameObject.SetActive (false);
			transform.Find ("Mode2/UpgradeButton_hui").gameObject.SetActive (false);
			transform.Find ("Huodong").gameObject.SetActive (false);
			EventTriggerListener.Get (transform.Find ("back").gameObject).onClick = doButton;
			EventTriggerListener.Get (transform.Find ("Mode2/Start").gameObject).onClick = doButton;
			EventTriggerListener.Get (transform.Find ("Mode2/MoneyForHero").gameObject).onClick = doButton;
			EventTriggerListener.Get (transform.Find ("Mode2/DiamondForHero").gameObject).onClick = doButton;
			EventTriggerListener.Get (transform.Find ("cardButton").gameObject).onClick = doButton;
			EventTriggerListener.Get (transform.Find ("Mode2/unlockSkin_btn").gameObject).onClick = doButton;
			EventTriggerListener.Get (transform.Find ("Mode2/unlockSkin_btn2").gameObject).onClick = doButton;
			EventTriggerListener.Get (transform.Find ("Mode2/Image2_skill/skillImage").gameObject).onDown = doButtonDown;
			EventTriggerListener.Get (transform.Find ("Mode2/Image2_skill/skillImage").gameObject).onUp = doButtonUp;
			EventTriggerListener.Get (transform.Find ("Huodong/Qianwang").gameObject).onClick = doButton;
			EventTriggerListener.Get (transform.Find ("Huodong/Goumai").gameObject).onClick = doButton;
			EventTriggerListener.Get (transform.Find ("Huodong/return").gameObject).onClick = doButton;
			// This local HeroInfo is only used for iAllHeroNum while building toggles;
			// InitHeroList replaces it with homeManager's copy.
			heroInfo = new HeroInfo ();
			Transform skin_tt = transform.Find ("Mode2/sc/Viewport/Content/Toggle");
			for (int i = 0; i < 10; i++) {
				Transform skin_t = skin_tt.Find ("Toggle" + (i + 1));
				Toggle toggle = skin_t.GetComponent<Toggle> ();
				// The lambda captures skin_t from this iteration, so each slot reports its own
				// GameObject and doSkinToggleButton can parse its number from the name.
				toggle.onValueChanged.AddListener ((bool value) => {
					doSkinToggleButton (skin_t.gameObject, value);
				});

				// Turning on slot 1 here runs UpdateSkinInfo, which returns at once because no
				// hero is selected yet (iSelectRole is still 0).
				if (i == 0) {
					toggle.isOn = true;
				}
			}
			ToggleGroup toggleGroup = transform.Find ("Mode1/Scroll View/Viewport/Content/Toggle").GetComponent<ToggleGroup> ();
			//摧毁原有对象
			for (int i = transform.Find ("Mode1/Scroll View/Viewport/Content/Toggle").childCount; i > 0; i--) {
				// Children are removed from the last index down so the remaining indexes stay
				// valid. DestroyImmediate keeps the old objects from being found later by the same
				// "ToggleN" names used for the new ones.
				DestroyImmediate (transform.Find ("Mode1/Scroll View/Viewport/Content/Toggle").GetChild (i - 1).gameObject);
			}
			for (int i = 0; i < heroInfo.iAllHeroNum; i++) {
				GameObject heroToggle = panelManager.InitUIPrefebByName ("Item_hero_toggle_item", transform.Find ("Mode1/Scroll View/Viewport/Content/Toggle"));
				heroToggle.SetActive (false);
				heroToggle.name = "Toggle" + (i + 1).ToString ();//name=Toggle1
				// The list icon for hero i+1 is the head image of that hero's first configured
				// skin.
				int skin = int.Parse (UnlockCs.GetUnlockCsByIdSelf (i + 1).arrSkins[0]);
				Sprite sprite = Resources.Load ("images/UI/SkinAndHead/skinh" + skin.ToString (), typeof(Sprite)) as Sprite;
				heroToggle.transform.Find ("Image").GetComponent<Image> ().sprite = sprite;
				heroToggle.transform.Find ("unlock/Image").GetComponent<Image> ().sprite = sprite;
				heroToggle.GetComponent<Toggle> ().group = toggleGroup;
				//Toggle点击事件绑定
				Toggle toggle = heroToggle.GetComponent<Toggle> ();
				// The toggles share one ToggleGroup, so a click fires false on the old toggle and
				// true on the new one; doToggleButton acts only on true.
				toggle.onValueChanged.AddListener ((bool value) => {
					doToggleButton (heroToggle, value);
				});
				if (i == 0) {
					toggle.isOn = true;
				}


			}
			// Building indexes are 1 to 3 here and match the press1..press3 and Upgrade1..Upgrade3
			// names dispatched in doButtonDown and doButton.
			for (int i = 1; i < 4; i++) {
				transform.Find ("Mode2/Details/build_detail" + i.ToString ()).gameObject.SetActive (false);
				EventTriggerListener.Get (transform.Find ("Mode2/Image3_build/build" + i.ToString () + "/Img/press" + i).gameObject).onDown = doButtonDown;
				EventTriggerListener.Get (transform.Find ("Mode2/Image3_build/build" + i.ToString () + "/Img/press" + i).gameObject).onUp = doButtonUp;
				EventTriggerListener.Get (transform.Find ("Mode2/UpgradeButton/Upgrade" + i.ToString ()).gameObject).onClick = doButton;
			}
			EventTriggerListener.Get (transform.Find ("diamond/diamond_btn").gameObject).onClick = doButton;
			EventTriggerListener.Get (transform.Find ("money/money_btn").gameObject).onClick = doButton;
			UpdateMoneyAndDiamond ();
			InitHeroList ();
		}
	

		// Use this for initialization
		void Start () {
			// Plays the entry slide once the object is active; PlayExitToAnim is its counterpart.
			PlayJumpToAnim ();

		}

		public void PlayJumpToAnim () {
			PlayAnim ("Mode1", "RightTo");
			PlayAnim ("Mode2", "LeftTo");
		}

		public void PlayExitToAnim () {
			PlayAnim ("Mode1", "LeftTo");
			PlayAnim ("Mode2", "Right");

		}

		void PlayAnim (string path, string animName) {
			transform.Find (path).GetComponent<Animator> ().Play (animName);
		}

		void OnDestroy () {
			// Removes the delegate registered in Awake so messages stop reaching this panel after
			// it is destroyed.
			AppFacade.netMgr.DelMessageDelegate (ReceiveMessageDelegate);
		}

		/// <summary>
		/// 服务器返回消息回调
		/// </summary>
		/// <param name="bitStream">Bit stream.</param>
		public void ReceiveMessageDelegate (NetBitStream bitStream) {
			if (null != bitStream) {
				// Each reply pops its message from the net queue and clears the loading mask that
				// the matching Send method raised.
				int id = bitStream.MsgId;
				switch (id) {
				case (int)MsgID.S2C_UNLOCK_ROLE:
					{
						RoleInfo roleInfo = AppDelegate.sharedApplication ().homeManager.roleInfo;
						heroInfo = AppDelegate.sharedApplication ().homeManager.heroInfo;
						// The reply carries no hero or skin id; the code assumes iSelectRole and
						// iSkinNum are still what they were when the request was sent.
						UnlockCs unlock = UnlockCs.GetUnlockCsByIdSelf (iSelectRole);
						AppFacade.netMgr.popMsg (id);
						manager.doDeLoading ();
						byte result = bitStream.ReadByte ();
						// The result byte indexes arrStr directly: 0 success, 1 already unlocked,
						// 2 not enough of the currency named by costType, 3 data error.
						string costStr = (costType == 1) ? "金币不足" : "钻石不足";
						string[] arrStr = { "解锁成功", "此角色已解锁", costStr, "数据异常" };
						if (result == 0) {
							// On success, the hero is marked unlocked and the price is subtracted
							// locally, using the same UnlockCs gold or diamond value the button
							// checked. Then the list and the detail view are rebuilt.
							heroInfo.arrHeroList [iSelectRole - 1].iHeroUnlock = 1;
							if (costType == 1) {
								roleInfo.money -= (uint)unlock.gold;
							} else {
								roleInfo.diamond -= (uint)unlock.diamond;
							}
							manager.ShowGetHeroOrSkin (iSelectSkin, 1);
							InitHeroList ();
							UpdateInfo ();
						}
						AppDelegate.sharedApplication ().homeManager.updateRoleInfo ();
						UpdateMoneyAndDiamond ();
						// The Huodong popup is closed whatever the result, because the Goumai
						// button inside it also sends this request.
						transform.Find ("Huodong").gameObject.SetActive (false);
						manager.addRemindDialog (arrStr [result]);

					}
					break;
				case (int)MsgID.S2C_UNLOCK_SKIN:
					{
						RoleInfo roleInfo = AppDelegate.sharedApplication ().homeManager.roleInfo;
						heroInfo = AppDelegate.sharedApplication ().homeManager.heroInfo;
						// The slot is read before the result byte, using the slot selected when
						// the request was sent.
						SkinItem skinItem = heroInfo.arrHeroList [iSelectRole - 1].arrSkinList [iSkinNum - 1];
						AppFacade.netMgr.popMsg (id);
						manager.doDeLoading ();

						byte result = bitStream.ReadByte ();
						// Result codes map by position: 0 success, 1 not enough fragments, 2
						// already unlocked, 3 not enough diamonds, 4 data error.
						string[] arrStr = { "解锁成功", "碎片不足", "此皮肤已解锁", "钻石不足", "数据异常" };
						if (result == 0) {
							skinItem.iSkinUnlock = 1;
							// Only the diamond path is subtracted locally; when paying with
							// fragments (skinCostType 2) no local count changes here.
							if (skinCostType == 1) {
								roleInfo.diamond -= (uint)SkinCs.GetSkinCsByIdSelf (iSelectSkin).diamond;
							}
							manager.ShowGetHeroOrSkin (iSelectSkin, 2);
							Debug.LogError (iSelectSkin);
							// UpdateSkinList (also run by updateRoleInfo) resets the toggles to the
							// remembered last skin. The slot is saved first so the newly unlocked
							// skin can be re-selected afterwards.
							byte skinNum = iSkinNum;
							AppDelegate.sharedApplication ().homeManager.updateRoleInfo ();
							UpdateMoneyAndDiamond ();
							UpdateSkinList ();
							transform.Find ("Mode2/sc/Viewport/Content/Toggle/Toggle" + skinNum).GetComponent<Toggle> ().isOn = true;
						}
						manager.addRemindDialog (arrStr [result]);

					}
					break;
				default:
					break;
				}

			}



		}
		/// <summary>
		/// 初始化HeroList
		/// </summary>
		public void InitHeroList () {
			heroInfo = AppDelegate.sharedApplication ().homeManager.heroInfo;
			int unlockNum = 0;
			for (int i = 0; i < heroInfo.iHeroNum; i++) {
				
				HeroInfoItem heroItem = heroInfo.arrHeroList [i];
				// Toggles are found by hero id, so this relies on the ids in heroInfo matching the
				// 1-based toggle names created in Awake.
				Transform tran = transform.Find ("Mode1/Scroll View/Viewport/Content/Toggle" + "/Toggle" + heroItem.iHeroId.ToString ());

				if (bByStartGame) {
					// In picker mode a locked hero is hidden completely; otherwise it stays
					// visible with its lock overlay on.
					if (heroItem.iHeroUnlock == 0) {
						tran.gameObject.SetActive (false);
					} else {
						tran.Find ("unlock").gameObject.SetActive (false);
						tran.gameObject.SetActive (true);
						unlockNum++;
					}
					
				} else {
					if (heroItem.iHeroUnlock == 0) {
						tran.Find ("unlock").gameObject.SetActive (true);
					} else {
						tran.Find ("unlock").gameObject.SetActive (false);
					}
					tran.gameObject.SetActive (true);
				}
			}
			// Two heroes per row, rounded up; for example 7 heroes give 4 rows and a height of
			// 106*4+5 = 429.
			int iGridNum = (heroInfo.iHeroNum % 2 == 0) ? (heroInfo.iHeroNum / 2) : (heroInfo.iHeroNum / 2 + 1);
			if (bByStartGame) {
				// In picker mode only unlocked heroes are shown, so height comes from their count;
				// for example 3 unlocked give ceil(1.5) = 2 rows, so 217.
				transform.Find ("Mode1/Scroll View/Viewport/Content").GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, 106 * Mathf.Ceil (unlockNum / 2f) + 5);
			} else {
				transform.Find ("Mode1/Scroll View/Viewport/Content").GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, 106 * iGridNum + 5);
			}
		}
		/// <summary>
		/// 按钮按下回调
		/// </summary>
		/// <param name="go">Go.</param>
		private void doButtonDown (GameObject go) {
			// RoleCs is looked up for the current hero so the skill or building shown matches the
			// selection when the press begins.
			RoleCs r = RoleCs.roleCs[iSelectRole];
			if (go.name.Equals ("skillImage")) {
				//显示技能详情
				transform.Find ("Mode2/Details/skill_detail").gameObject.SetActive (true);
				SkillItem skillItem = SkillItem.getSkillItem (r.arrSkill [0]);
				transform.Find ("Mode2/Details/skill_detail/name").GetComponent<Text> ().text = skillItem.name;
				transform.Find ("Mode2/Details/skill_detail/des").GetComponent<Text> ().text = skillItem.des;

			} else if (go.name.Equals ("press1")) {
				transform.Find ("Mode2/Details/build_detail1").gameObject.SetActive (true);
				BuildInfo buildInfo = BuildInfo.getBuildInfoByIdSelf (r.arrBuild [0]);
				transform.Find ("Mode2/Details/build_detail1/des").GetComponent<Text> ().text = buildInfo.effectDes;


			} else if (go.name.Equals ("press2")) {
				transform.Find ("Mode2/Details/build_detail2").gameObject.SetActive (true);
				BuildInfo buildInfo = BuildInfo.getBuildInfoByIdSelf (r.arrBuild [1]);
				transform.Find ("Mode2/Details/build_detail2/des").GetComponent<Text> ().text = buildInfo.effectDes;
			} else if (go.name.Equals ("press3")) {
				transform.Find ("Mode2/Details/build_detail3").gameObject.SetActive (true);
				BuildInfo buildInfo = BuildInfo.getBuildInfoByIdSelf (r.arrBuild [2]);
				transform.Find ("Mode2/Details/build_detail3/des").GetComponent<Text> ().text = buildInfo.effectDes;
			}
		}
		/// <summary>
		/// 按钮抬起回调
		/// </summary>
		private void doButtonUp (GameObject go) {
			if (go.name.Equals ("skillImage")) {
				transform.Find ("Mode2/Details/skill_detail").gameObject.SetActive (false);

			} else if (go.name.Equals ("press1")) {
				transform.Find ("Mode2/Details/build_detail1").gameObject.SetActive (false);
			} else if (go.name.Equals ("press2")) {
				transform.Find ("Mode2/Details/build_detail2").gameObject.SetActive (false);
			} else if (go.name.Equals ("press3")) {
				transform.Find ("Mode2/Details/build_detail3").gameObject.SetActive (false);
			}
		}
		/// <summary>
		/// 按钮点击回调
		/// </summary>
		/// <param name="go">Go.</param>
		private void doButton (GameObject go) {
			if (go.name.Equals ("back")) {
				manager.UpdateHeroRedPoint ();
				manager.popPanel (gameObject);
				//返回,继续上一层逻辑
				if (transform.parent.Find ("RelaxModePanel") != null) {
					transform.parent.Find ("RelaxModePanel").GetComponent<RelaxPanelManager> ().PlayJumpToAnim ();
				} else if (transform.GetSiblingIndex () == 1) {
					AppDelegate.sharedApplication ().homeManager.PlayJumpToAnim ();
				}
			} else if (go.name.Equals ("Start")) {
				manager.popPanel (gameObject);
				// In solo play the hero and slot go straight to startSoloGame. Online, the slot is
				// first saved as this hero's last skin, then SELECT_ROLE is sent and the join
				// screen opens.
				if (AppDelegate.sharedApplication ().homeManager.bDanji) {
					AppDelegate.sharedApplication ().homeManager.startSoloGame (iSelectRole, iSkinNum);
				} else {
					PlayerPrefs.SetInt (AppDelegate.sharedApplication ().homeManager.roleInfo.playerId + "_HeroLastSkin" + iSelectRole.ToString (), iSkinNum);
					SendRole (iSelectRole);
					AppDelegate.sharedApplication ().homeManager.showJoinGame ();
				}
			} else if (go.name.Equals ("unlockSkin_btn")) {
				// Diamonds are checked on the client before sending; the fragment button below
				// sends without a check because UpdateHeroAndSkinButton shows it only when
				// fragments suffice.
				if (AppDelegate.sharedApplication ().homeManager.roleInfo.diamond < SkinCs.GetSkinCsByIdSelf (iSelectSkin).diamond) {
					manager.addRemindDialog ("您的钻石不足");
					return;
				}
				SendUnlockSkin (1);
			} else if (go.name.Equals ("unlockSkin_btn2")) {
				SendUnlockSkin (2);
			} else if (go.name.Equals ("MoneyForHero")) {
				RoleInfo roleInfo = AppDelegate.sharedApplication ().homeManager.roleInfo;
				UnlockCs unlock = UnlockCs.GetUnlockCsByIdSelf (iSelectRole);
				if (roleInfo.money < unlock.gold) {
					manager.addRemindDialog ("您的金币不足");
					return;
				}
				// costType must be set before sending because the reply handler reads it to pick
				// the currency to deduct and the failure text.
				costType = 1;
				SendUnlockRole ();
			} else if (go.name.Equals ("DiamondForHero")) {
				RoleInfo roleInfo = AppDelegate.sharedApplication ().homeManager.roleInfo;
				UnlockCs unlock = UnlockCs.GetUnlockCsByIdSelf (iSelectRole);
				// For the unlock entry with id 13, the diamond button opens the Huodong popup
				// instead of buying; Goumai in that popup then repeats the diamond purchase.
				if (unlock.iId == 13) {
					transform.Find ("Huodong").gameObject.SetActive (true);
					return;
				}
				if (roleInfo.diamond < unlock.diamond) {
					manager.addRemindDialog ("您的钻石不足");
					return;
				}
				costType = 2;
				SendUnlockRole ();
			} else if (go.name.Equals ("Qianwang")) {
				GameObject panel = AppFacade.Instance.GetManager<PanelManager> ("PanelManager").InitUIPrefebByName ("Panel_NewHeroPanel", transform.parent);

				int siblingIndex = transform.parent.childCount;
				// If the new panel was added as the parent's last child, index childCount-4 leaves
				// three existing siblings drawn above it. The other panel-opening branches below
				// do the same.
				panel.transform.SetSiblingIndex (siblingIndex - 4);
				panel.name = "NewHeroPanel";
				manager.pushPanel (panel);
				transform.Find ("Huodong").gameObject.SetActive (false);
			} else if (go.name.Equals ("Goumai")) {
				RoleInfo roleInfo = AppDelegate.sharedApplication ().homeManager.roleInfo;
				UnlockCs unlock = UnlockCs.GetUnlockCsByIdSelf (iSelectRole);
				if (roleInfo.diamond < unlock.diamond) {
					manager.addRemindDialog ("您的钻石不足");
					return;
				}
				costType = 2;
				SendUnlockRole ();
			} else if (go.name.Equals ("return")) {
				transform.Find ("Huodong").gameObject.SetActive (false);
			} else if (go.name.Equals ("Upgrade1")) {
				GameObject panel = AppFacade.Instance.GetManager<PanelManager> ("PanelManager").InitUIPrefebByName ("Panel_BuildUpgradePanel", transform.parent);
				int siblingIndex = transform.parent.childCount;
				panel.transform.SetSiblingIndex (siblingIndex - 4);
				panel.name = "BuildUpgradePanel";
				// Passes the hero and the 1-based building index so the upgrade panel knows which
				// building to show.
				panel.GetComponent<BuildUpgradeManager> ().InitBuildInfo (iSelectRole, 1);
				manager.pushPanel (panel);
			} else if (go.name.Equals ("Upgrade2")) {
				GameObject panel = AppFacade.Instance.GetManager<PanelManager> ("PanelManager").InitUIPrefebByName ("Panel_BuildUpgradePanel", transform.parent);
				int siblingIndex = transform.parent.childCount;
				panel.transform.SetSiblingIndex (siblingIndex - 4);
				panel.name = "BuildUpgradePanel";
				panel.GetComponent<BuildUpgradeManager> ().InitBuildInfo (iSelectRole, 2);
				manager.pushPanel (panel);
			} else if (go.name.Equals ("Upgrade3")) {
				GameObject panel = AppFacade.Instance.GetManager<PanelManager> ("PanelManager").InitUIPrefebByName ("Panel_BuildUpgradePanel", transform.parent);
				int siblingIndex = transform.parent.childCount;
				panel.transform.SetSiblingIndex (siblingIndex - 4);
				panel.name = "BuildUpgradePanel";
				panel.GetComponent<BuildUpgradeManager> ().InitBuildInfo (iSelectRole, 3);
				manager.pushPanel (panel);
			} else if (go.name.Equals ("cardButton")) {
				GameObject panel = AppFacade.Instance.GetManager<PanelManager> ("PanelManager").InitUIPrefebByName ("Panel_CardsCollectPanel", transform.parent);
				int siblingIndex = transform.parent.childCount;
				panel.transform.SetSiblingIndex (siblingIndex - 4);
				panel.name = "CardsCollectPanel";
				manager.pushPanel (panel);
			} else if (go.name.Equals ("diamond_btn")) {
				GameObject panel = AppFacade.Instance.GetManager<PanelManager> ("PanelManager").InitUIPrefebByName ("Panel_StorePanel", transform.parent);
				int siblingIndex = transform.parent.childCount;
				panel.transform.SetSiblingIndex (siblingIndex - 4);
				panel.name = "StorePanel";
				panel.GetComponent<StoreManager> ().InitStoreInfo ();
				manager.pushPanel (panel);
			} else if (go.name.Equals ("money_btn")) {
				GameObject panel = AppFacade.Instance.GetManager<PanelManager> ("PanelManager").InitUIPrefebByName ("Panel_StorePanel", transform.parent);
				int siblingIndex = transform.parent.childCount;
				panel.transform.SetSiblingIndex (siblingIndex - 4);
				panel.name = "StorePanel";
				panel.GetComponent<StoreManager> ().InitStoreInfo ();
				// Same store panel as diamond_btn, but switched with Change(2) after
				// InitStoreInfo.
				panel.GetComponent<StoreManager> ().Change (2);
				manager.pushPanel (panel);
			}

		}

		/// <summary>
		/// 角色Toggle按钮点击回调
		/// </summary>
		/// <param name="go">Go.</param>
		/// <param name="value">If set to <c>true</c> value.</param>
		void doToggleButton (GameObject go, bool value) {
			// The number comes from the name set in Awake, for example "Toggle12" gives hero 12.
			byte heroIndex = byte.Parse (go.name.Substring ("Toggle".Length));
			if (value) {
				iSelectRole = heroIndex;
				// The slot is restored from PlayerPrefs before UpdateInfo, because UpdateSkinList
				// uses GetLastSkinNum to turn on the right skin toggle.
				iSkinNum = GetLastSkinNum ();
				UpdateInfo ();
			}
		}

		/// <summary>
		/// 皮肤Toggle按钮点击回调
		/// </summary>
		/// <param name="go">Go.</param>
		/// <param name="value">If set to <c>true</c> value.</param>
		void doSkinToggleButton (GameObject go, bool value) {
			byte skinIndex = byte.Parse (go.name.Substring ("Toggle".Length));
			if (value) {
				// Only true events update the slot; the false event from the slot being switched
				// off is ignored.
				iSkinNum = skinIndex;
				UpdateSkinInfo ();
			}
		}

		/// <summary>
		/// 更新数据
		/// </summary>
		public void UpdateInfo () {
			// Guards against refreshes before a hero is chosen, since every lookup below indexes
			// arrHeroList with iSelectRole - 1.
			if (iSelectRole == 0) {
				Debug.LogError ("选中英雄0");
				return;
			}

			heroInfo = AppDelegate.sharedApplication ().homeManager.heroInfo;
			iBuildLv1 = heroInfo.arrHeroList [iSelectRole - 1].iBuildLv1;
			iBuildLv2 = heroInfo.arrHeroList [iSelectRole - 1].iBuildLv2;
			iBuildLv3 = heroInfo.arrHeroList [iSelectRole - 1].iBuildLv3;
			iCardNum1 = heroInfo.arrHeroList [iSelectRole - 1].iCardNum1;
			iCardNum2 = heroInfo.arrHeroList [iSelectRole - 1].iCardNum2;
			iCardNum3 = heroInfo.arrHeroList [iSelectRole - 1].iCardNum3;
			RoleCs r = RoleCs.getRoleCsById (iSelectRole);

			transform.Find ("Mode2/Image1_property/name").GetComponent<Text> ().text = r.name;
			// Stat ratings are on a 0 to 100 scale; a rating of 75 fills the bar to 0.75.
			transform.Find ("Mode2/Image1_property/Pro1/pro").GetComponent<Image> ().fillAmount = r.attackR / 100f;
			transform.Find ("Mode2/Image1_property/Pro2/pro").GetComponent<Image> ().fillAmount = r.speedR / 100f;
			transform.Find ("Mode2/Image1_property/Pro3/pro").GetComponent<Image> ().fillAmount = r.hpR / 100f;
			transform.Find ("Mode2/Image1_property/Pro4/pro").GetComponent<Image> ().fillAmount = r.rangeR / 100f;
			SkillItem skillItem = SkillItem.getSkillItem (r.arrSkill [0]);
			Sprite skill = Resources.Load ("images/skill_icon" + skillItem.image, typeof(Sprite)) as Sprite;
			transform.Find ("Mode2/Image2_skill/skillImage").GetComponent<Image> ().sprite = skill;
			// Upgrade buttons are hidden in picker mode, greyed for a locked hero, and active for
			// an unlocked one.
			if (bByStartGame) {
				transform.Find ("Mode2/UpgradeButton").gameObject.SetActive (false);
				transform.Find ("Mode2/UpgradeButton_hui").gameObject.SetActive (false);
			} else if (heroInfo.arrHeroList [iSelectRole - 1].iHeroUnlock == 0) {
				transform.Find ("Mode2/UpgradeButton").gameObject.SetActive (false);
				transform.Find ("Mode2/UpgradeButton_hui").gameObject.SetActive (true);
			} else {
				transform.Find ("Mode2/UpgradeButton").gameObject.SetActive (true);
				transform.Find ("Mode2/UpgradeButton_hui").gameObject.SetActive (false);
			}

			// Buildings are drawn first, then the skin list is rebuilt, which re-selects the
			// remembered skin and so refreshes the skin details.
			LoadBuildInfo ();
			UpdateSkinList ();

		}
		/// <summary>
		/// 刷新建筑信息
		/// </summary>
		public void LoadBuildInfo () {
			RoleCs r = RoleCs.getRoleCsById (iSelectRole);
			Transform tf_buildPanel = transform.Find ("Mode2/Image3_build");
			// Loops over the three buildings, taking each building's level and card count from the
			// fields UpdateInfo filled.
			for (int build = 0; build < 3; build++) {
				byte lv;
				uint cardNum;
				switch (build) {
				case 0:
					lv = iBuildLv1;
					cardNum = iCardNum1;
					break;
				case 1:
					lv = iBuildLv2;
					cardNum = iCardNum2;
					break;
				case 2:
					lv = iBuildLv3;
					cardNum = iCardNum3;
					break;
				default:
					lv = 0; cardNum = 0;
					break;
				}
				Transform tf_build = tf_buildPanel.Find ("build" + (build + 1).ToString ());
				Transform tf_buildNew = tf_buildPanel.Find ("buildNew" + (build + 1));
				//EvolveCs达成数值相关，右侧build系统
				EvolveCs evolveCs = EvolveCs.getEvolveCsByIdSelf ((r.iId - 1) * 3 + build + 1);
				//EvolveCs中属性名字相关，左侧roleInfo
				tf_build.transform.Find ("build_buff/Text1").GetComponent<Text> ().text = evolveCs.perk1 + "+" + evolveCs.valueList1 [lv];
				tf_build.transform.Find ("build_buff/Text2").GetComponent<Text> ().text = evolveCs.perk2 + "+" + evolveCs.valueList2 [lv];
				Sprite huiSprite = Resources.Load("images/lv_btn",typeof(Sprite))as Sprite;
				Sprite huangSprite = Resources.Load("images/huang_btn",typeof(Sprite))as Sprite;
				transform.Find("Mode2/UpgradeButton/Upgrade"+(build+1)+"/Text1").gameObject.SetActive(false);
				transform.Find("Mode2/UpgradeButton/Upgrade"+(build+1)+"/Text2").gameObject.SetActive(false);
				transform.Find("Mode2/UpgradeButton/Upgrade"+(build+1)).GetComponent<Image>().sprite = huiSprite;
				// Below level 5 the plain upgrade label shows; at level 5 the awake text, the
				// other button sprite and the second label appear instead.
				if (lv < 5) {
					tf_build.transform.Find ("build_buff/Text3").GetComponent<Text> ().text = "";
					transform.Find("Mode2/UpgradeButton/Upgrade"+(build+1)+"/Text1").gameObject.SetActive(true);
				} else if (lv == 5) {
					tf_build.transform.Find ("build_buff/Text3").GetComponent<Text> ().text = evolveCs.awake;
					transform.Find("Mode2/UpgradeButton/Upgrade"+(build+1)).GetComponent<Image>().sprite = huangSprite;
					transform.Find("Mode2/UpgradeButton/Upgrade"+(build+1)+"/Text2").gameObject.SetActive(true);
				}
				Sprite sprite = Resources.Load ("images/UI/UIDesign/kapai_" + evolveCs.iId, typeof(Sprite)) as Sprite;
				tf_buildNew.transform.Find ("build_upgrade/Image").GetComponent<Image> ().sprite = sprite;
				tf_buildNew.transform.Find ("build_upgrade/num").GetComponent<Text> ().text = cardNum.ToString ();
				//roleInfo中build名字相关，左侧 png加载
				BuildInfo buildInfo = BuildInfo.getBuildInfoByIdSelf (r.arrBuild [build]);
				tf_build.transform.Find ("Img/Text").GetComponent<Text> ().text = buildInfo.name + "lv." + lv.ToString ();
				tf_buildNew.transform.Find ("Img/Text").GetComponent<Text> ().text = buildInfo.name + "lv." + lv.ToString ();
				tf_buildNew.transform.Find ("Img/des").GetComponent<Text> ().text = buildInfo.effectDes;
				Sprite buildBg = Resources.Load ("images/build_icon_" + buildInfo.iId, typeof(Sprite)) as Sprite;
				tf_build.transform.Find ("Img/icon").GetComponent<Image> ().sprite = buildBg;
				tf_buildNew.transform.Find ("Img/icon").GetComponent<Image> ().sprite = buildBg;

				Sprite sprite1 =null, sprite2 = null;
				int cost1 = 0, cost2 = 0 , costCount=0;

				// At most two costs are shown. Meat goes in slot 1; wood goes in slot 1 if there
				// is no meat, else slot 2; stone always writes slot 2. Unused slots keep a null
				// sprite and "x0".
				if(buildInfo.meatCost != 0){
					sprite1 = Resources.Load("images/roukuai",typeof(Sprite))as Sprite;
					cost1 = buildInfo.meatCost;
					costCount++;
				}
				if(buildInfo.woodCost != 0){
					if(costCount == 0){
						sprite1 = Resources.Load("images/mucai",typeof(Sprite))as Sprite;
						cost1 = buildInfo.woodCost;
					}else {
						sprite2 = Resources.Load("images/mucai",typeof(Sprite))as Sprite;
						cost2 = buildInfo.woodCost;
					}
					costCount++;
				}
				if(buildInfo.stoneCost != 0){
					sprite2 = Resources.Load("images/shikuai",typeof(Sprite))as Sprite;
					cost2 = buildInfo.stoneCost;
				}
				tf_build.transform.Find ("cost/icon1").GetComponent<Image> ().sprite = sprite1;
				tf_build.transform.Find ("cost/icon2").GetComponent<Image> ().sprite = sprite2;
				tf_build.transform.Find ("cost/num1").GetComponent<Text> ().text = "x" + cost1;
				tf_build.transform.Find ("cost/num2").GetComponent<Text> ().text = "x" + cost2;
				tf_buildNew.transform.Find ("cost/icon1").GetComponent<Image> ().sprite = sprite1;
				tf_buildNew.transform.Find ("cost/icon2").GetComponent<Image> ().sprite = sprite2;
				tf_buildNew.transform.Find ("cost/num1").GetComponent<Text> ().text = "x" + cost1;
				tf_buildNew.transform.Find ("cost/num2").GetComponent<Text> ().text = "x" + cost2;
				// Picker mode uses the plain build layout; otherwise the buildNew layout with card
				// counts is shown.
				if (bByStartGame) {
					tf_build.gameObject.SetActive (true);
					tf_buildNew.gameObject.SetActive (false);
				} else {
					tf_build.gameObject.SetActive (false);
					tf_buildNew.gameObject.SetActive (true);
				}

				transform.Find("Mode2/UpgradeButton/Upgrade"+(build+1)+"/hongdian").gameObject.SetActive(false);
				// The red dot shows when another level exists and both gold and cards reach that
				// level's price. The lv < 5 test comes first, so the cost arrays are never read at
				// index 5.
				if(lv < 5 && AppDelegate.sharedApplication().homeManager.roleInfo.money >= arrCoinCost[lv]
				   && cardNum >= arrCardCost[lv] ){
					transform.Find("Mode2/UpgradeButton/Upgrade"+(build+1)+"/hongdian").gameObject.SetActive(true);
				}
			}
		}


		public void UpdateSkinList () {
			heroInfo = AppDelegate.sharedApplication ().homeManager.heroInfo;
			HeroInfoItem heroInfoItem = heroInfo.arrHeroList [iSelectRole - 1];
			UnlockCs unlock = UnlockCs.GetUnlockCsByIdSelf (heroInfoItem.iHeroId);
			int unlockNum = 0;
			// Every one of the 10 slots is first reset to visible, locked and off. Then the
			// remembered slot is turned on, which runs doSkinToggleButton and UpdateSkinInfo for
			// it.
			for (int i = 0; i < 10; i++) {
				GameObject skinToggle = transform.Find ("Mode2/sc/Viewport/Content/Toggle/Toggle" + (i + 1)).gameObject;
				skinToggle.SetActive (true);
				skinToggle.transform.Find ("unlock").gameObject.SetActive (true);
				skinToggle.GetComponent<Toggle> ().isOn = false;
				byte lastSkin = GetLastSkinNum ();
				if (i + 1 == lastSkin) {
					skinToggle.GetComponent<Toggle> ().isOn = true;
				}

			}

			// Only the hero's configured skins are filled in; slots past arrSkins.Length are
			// hidden by the loop after this one.
			for (int i = 0; i < unlock.arrSkins.Length; i++) {
				Transform tf = transform.Find ("Mode2/sc/Viewport/Content/Toggle/Toggle" + (i + 1));
				//获取image并设置其sprite
				int skin = int.Parse (unlock.arrSkins [i]);
				Sprite sprite = Resources.Load ("images/UI/SkinAndHead/skinh" + skin.ToString (), typeof(Sprite)) as Sprite;
				tf.Find ("Image").GetComponent<Image> ().sprite = sprite;
				tf.Find ("unlock/Image2").GetComponent<Image> ().sprite = sprite;
				SkinItem skinItem = heroInfoItem.arrSkinList [i];
				SkinCs s = SkinCs.GetSkinCsByIdSelf (skinItem.iSkinId);
				if (bByStartGame) {
					if (skinItem.iSkinUnlock == 0) {
						tf.gameObject.SetActive (false);
					} else {
						tf.Find ("unlock").gameObject.SetActive (false);
						tf.gameObject.SetActive (true);
						unlockNum++;
					}

				} else {
					// Slot 1 stays locked while the hero itself is locked, even if its SkinItem
					// says unlocked.
					if (i == 0 && heroInfoItem.iHeroUnlock == 0) {
						tf.Find ("unlock").gameObject.SetActive (true);
					} else if (skinItem.iSkinUnlock == 0) {
						tf.Find ("unlock").gameObject.SetActive (true);
					} else {
						tf.Find ("unlock").gameObject.SetActive (false);
					}
					tf.Find ("hongdian").gameObject.SetActive (false);
					// A skin's red dot is shown only for slots after the first that have special
					// 0, are still locked, and have at least the required fragments.
					if (i != 0 && s.special == 0 && skinItem.iSkinUnlock == 0 && skinItem.iSkinUnit >= s.fragment) {
						tf.Find ("hongdian").gameObject.SetActive (true);
					}
				}

			}
			//其余隐藏
			for (int i = unlock.arrSkins.Length; i < 10; i++) {
				transform.Find ("Mode2/sc/Viewport/Content/Toggle/Toggle" + (i + 1)).gameObject.SetActive (false);
			}
			//设置Content大小
			if (bByStartGame) {
				// Each visible slot is 127 wide; for example 4 skins give a width of 508.
				transform.Find ("Mode2/sc/Viewport/Content").GetComponent<RectTransform> ().sizeDelta = new Vector2 (127f * Mathf.Ceil (unlockNum), 0f);
			} else {
				transform.Find ("Mode2/sc/Viewport/Content").GetComponent<RectTransform> ().sizeDelta = new Vector2 (127 * (unlock.arrSkins.Length), 0f);
			}
		}
		/// <summary>
		/// 更新皮肤显示
		/// </summary>
		private void UpdateSkinInfo () {
			if (iSelectRole == 0) {
				return;
			}
			// Converts the slot to a skin id through the hero's configured skin list; slot 2 reads
			// arrSkins[1].
			byte skin = byte.Parse (UnlockCs.GetUnlockCsByIdSelf (iSelectRole).arrSkins [iSkinNum - 1]);
			iSelectSkin = skin;
			// The large portrait uses "skin"+id, while the slot toggles use the head image
			// "skinh"+id.
			Sprite sprite = Resources.Load ("images/UI/SkinAndHead/skin" + skin, typeof(Sprite)) as Sprite;
			transform.Find ("Mode2/Image4_Skin/Skin").GetComponent<Image> ().sprite = sprite;
			SkinCs skinItem = SkinCs.GetSkinCsByIdSelf (skin);

			transform.Find ("Mode2/Image4_Skin/Name").GetComponent<Text> ().text = skinItem.name;
			// Only one bonus line is shown: attack if nonzero, else hp, else blank.
			if (skinItem.attack != 0) {
				transform.Find ("Mode2/Image4_Skin/Text1").GetComponent<Text> ().text = "攻击+" + skinItem.attack;
			} else if (skinItem.hp != 0) {
				transform.Find ("Mode2/Image4_Skin/Text1").GetComponent<Text> ().text = "血量+" + skinItem.hp;
			} else {
				transform.Find ("Mode2/Image4_Skin/Text1").GetComponent<Text> ().text = "";
			}
			//隐藏角色解锁显示按钮
			transform.Find ("Mode2/MoneyForHero").gameObject.SetActive (false);
			transform.Find ("Mode2/DiamondForHero").gameObject.SetActive (false);
			//隐藏皮肤解锁显示按钮
			transform.Find ("Mode2/unlockSkin_btn").gameObject.SetActive (false);
			transform.Find ("Mode2/unlockSkin_btn2").gameObject.SetActive (false);
			transform.Find ("Mode2/unlockSkin_btn3").gameObject.SetActive (false);
			transform.Find ("Mode2/skinDesText").gameObject.SetActive (false);
			transform.Find ("Mode2/heroDesText").gameObject.SetActive (false);
			transform.Find ("Mode2/Start").gameObject.SetActive (false);
			if (bByStartGame) {
				transform.Find ("Mode2/Start").gameObject.SetActive (true);
			} else {
				UpdateHeroAndSkinButton ();
			}
		}
		/// <summary>
		/// 更新按钮显示，并处理红点
		/// </summary>
		private void UpdateHeroAndSkinButton () {
			heroInfo = AppDelegate.sharedApplication ().homeManager.heroInfo;
			HeroInfoItem heroInfoItem = heroInfo.arrHeroList [iSelectRole - 1];
			SkinItem skinItem = heroInfoItem.arrSkinList [iSkinNum - 1];
			UnlockCs unlock = UnlockCs.GetUnlockCsByIdSelf (iSelectRole);
			SkinCs s = SkinCs.GetSkinCsByIdSelf (iSelectSkin);
			// Slot 1 stands for the hero itself, so its buttons unlock the hero; other slots
			// unlock that skin.
			if (iSkinNum == 1) {
				if (heroInfoItem.iHeroUnlock == 0) {
					//充值
					if (unlock.special == -2) {
						transform.Find ("Mode2/heroDesText").GetComponent<Text> ().text = "充值获得";
						transform.Find ("Mode2/heroDesText").gameObject.SetActive (true);
						return;
					}
					// A gold price of -1 shows no buy button. A price of 0 shows only the diamond
					// button at x 326; any other price shows both, with diamonds moved to x 390.
					if (unlock.gold != -1) {
						if (unlock.gold == 0) {
							transform.Find ("Mode2/DiamondForHero/num").GetComponent<Text> ().text = unlock.diamond.ToString ();
							transform.Find ("Mode2/DiamondForHero").localPosition = new Vector3 (326, -154, 0);
							transform.Find ("Mode2/DiamondForHero").gameObject.SetActive (true);
						} else {
							transform.Find ("Mode2/MoneyForHero/num").GetComponent<Text> ().text = unlock.gold.ToString ();
							transform.Find ("Mode2/DiamondForHero/num").GetComponent<Text> ().text = unlock.diamond.ToString ();
							transform.Find ("Mode2/DiamondForHero").localPosition = new Vector3 (390, -154, 0);
							transform.Find ("Mode2/MoneyForHero").gameObject.SetActive (true);
							transform.Find ("Mode2/DiamondForHero").gameObject.SetActive (true);
						}
					}

				}
			} else {
				//解锁皮肤
				if (skinItem.iSkinUnlock == 0) {
					//特殊 赛季 充值
					if (s.special > 0) {
						transform.Find ("Mode2/skinDesText").GetComponent<Text> ().text = "第" + s.special + "赛季皮肤";
						transform.Find ("Mode2/skinDesText").gameObject.SetActive (true);
						return;
					} else if (s.special == -1) {
						transform.Find ("Mode2/skinDesText").GetComponent<Text> ().text = "初始皮肤";
						transform.Find ("Mode2/skinDesText").gameObject.SetActive (true);
						return;
					} else if (s.special == -2) {
						transform.Find ("Mode2/skinDesText").GetComponent<Text> ().text = "充值获得";
						transform.Find ("Mode2/skinDesText").gameObject.SetActive (true);
						return;
					}
					transform.Find ("Mode2/unlockSkin_btn/num").GetComponent<Text> ().text = s.diamond.ToString ();
					transform.Find ("Mode2/unlockSkin_btn").gameObject.SetActive (true);
					int fragment = s.fragment;
					transform.Find ("Mode2/unlockSkin_btn3/num").GetComponent<Text> ().text = skinItem.iSkinUnit + "/" + fragment;
					transform.Find ("Mode2/unlockSkin_btn2/num").GetComponent<Text> ().text = skinItem.iSkinUnit + "/" + fragment;
					// The fragment button is shown only when the owned count reaches the
					// requirement; otherwise the display-only counter unlockSkin_btn3 takes its
					// place.
					if (skinItem.iSkinUnit >= fragment) {
						transform.Find ("Mode2/unlockSkin_btn2").gameObject.SetActive (true);
					} else {
						transform.Find ("Mode2/unlockSkin_btn3").gameObject.SetActive (true);
					}

				}
			}
		}
		/// <summary>
		/// 开始调用
		/// </summary>
		public void initByStartGame () {
			// The flag has to be set before the rebuilds, because InitHeroList, UpdateInfo and
			// UpdateHeroRedPoint all branch on it.
			bByStartGame = true;
			InitHeroList ();
			UpdateInfo ();
			UpdateHeroRedPoint ();
		}

		/// <summary>
		/// Sends the role.
		/// </summary>
		/// <param name="id">Identifier.</param>
		void SendRole (byte id) {
			manager.doAddLoading ();
			NetBitStream netBitStream = new NetBitStream ();
			netBitStream.BeginWrite (SendType.SELECT_ROLE);
			netBitStream.WriteByte (id);
			// Sends the slot number, not the skin id, along with the role id.
			netBitStream.WriteByte (iSkinNum);
			AppFacade.netMgr.Send (netBitStream);
		}
	
		void SendUnlockRole () {
			manager.doAddLoading ();
			NetBitStream netBitStream = new NetBitStream ();
			netBitStream.BeginWrite (SendType.UNLOCK_ROLE);
			netBitStream.WriteByte (iSelectRole);
			netBitStream.WriteByte (costType);
			AppFacade.netMgr.Send (netBitStream);
		}
		/// <summary>
		/// Sends the unlock skin.
		/// </summary>
		/// <param name="type">1钻石，2碎片</param>
		void SendUnlockSkin (byte type) {
			manager.doAddLoading ();
			NetBitStream netBitStream = new NetBitStream ();
			netBitStream.BeginWrite (SendType.UNLOCK_SKIN);
			Debug.LogError ("发送了10009");
			Debug.Log (iSelectSkin);
			// Sends the skin id and the payment type, and records the type for the S2C_UNLOCK_SKIN
			// handler.
			netBitStream.WriteByte (iSelectSkin);
			netBitStream.WriteByte (type);
			skinCostType = type;
			AppFacade.netMgr.Send (netBitStream);
		}
		/// <summary>
		/// 设置选择的英雄和皮肤
		/// </summary>
		/// <param name="heroId">Hero identifier.</param>
		/// <param name="skinNum">Skin number.</param>
		public void ChangeChooseHeroAndSkin (byte heroId, byte skinNum) {
			// The hero is selected first, because its refresh resets the skin toggles; selecting
			// the skin afterwards makes the requested slot win.
			transform.Find ("Mode1/Scroll View/Viewport/Content/Toggle/Toggle" + heroId).GetComponent<Toggle> ().isOn = true;
			// For hero ids 9 and above, the list content is also moved to a fixed offset of 380.
			if (heroId >= 9) {
				transform.Find ("Mode1/Scroll View/Viewport/Content").GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 380);
			}
			transform.Find ("Mode2/sc/Viewport/Content/Toggle/Toggle" + (skinNum)).GetComponent<Toggle> ().isOn = true;
		}
		/// <summary>
		/// Updates the money and diamond.
		/// </summary>
		public void UpdateMoneyAndDiamond () {
			transform.Find ("money/num").GetComponent<Text> ().text = AppDelegate.sharedApplication ().homeManager.roleInfo.money.ToString ();
			transform.Find ("diamond/num").GetComponent<Text> ().text = AppDelegate.sharedApplication ().homeManager.roleInfo.diamond.ToString ();
			// Red dots depend on gold, so they are recomputed whenever the balances are redrawn.
			UpdateHeroRedPoint ();
		}
		/// <summary>
		/// 皮肤内存取
		/// </summary>
		/// <returns>The last skin number.</returns>
		public byte GetLastSkinNum () {
			// The PlayerPrefs key combines player id and hero id, so each account and hero keeps
			// its own last slot.
			uint playerId = AppDelegate.sharedApplication ().homeManager.roleInfo.playerId;
			int lastSkin = PlayerPrefs.GetInt (playerId + "_HeroLastSkin" + iSelectRole.ToString ());
			// A missing entry reads as 0 and is replaced with slot 1 and saved; a slot beyond the
			// hero's configured skins falls back to 1 without saving.
			if (lastSkin == 0) {
				lastSkin = 1;
				PlayerPrefs.SetInt (playerId + "_HeroLastSkin" + iSelectRole.ToString (), lastSkin);
			} else {
				//防止检验上一个皮肤时发生越界
				UnlockCs unlockCs = UnlockCs.GetUnlockCsByIdSelf (iSelectRole);
				if (lastSkin > unlockCs.arrSkins.Length) {
					lastSkin = 1;
				}
			}
			heroInfo = AppDelegate.sharedApplication ().homeManager.heroInfo;
			HeroInfoItem heroInfoItem = heroInfo.arrHeroList [iSelectRole - 1];
			// A locked hero, or a hero with no skin list, always starts on slot 1.
			if (heroInfoItem.iHeroUnlock == 0 || heroInfoItem.arrSkinList == null) {
				lastSkin = 1;
				PlayerPrefs.SetInt (playerId + "_HeroLastSkin" + iSelectRole.ToString (), lastSkin);
			}
			// A slot that is empty, locked or out of range falls back to slot 1 and is saved. For
			// example, a stored 3 with only two skins in the list throws, and the catch saves 1.
			try {
				if (heroInfoItem.arrSkinList [lastSkin - 1] == null || heroInfoItem.arrSkinList [lastSkin - 1].iSkinUnlock == 0) {
					lastSkin = 1;
					PlayerPrefs.SetInt (playerId + "_HeroLastSkin" + iSelectRole.ToString (), lastSkin);
				}
			} catch {
				lastSkin = 1;
				PlayerPrefs.SetInt (playerId + "_HeroLastSkin" + iSelectRole.ToString (), lastSkin);
			}
			return (byte)lastSkin;
		}
		/// <summary>
		/// 设置角色和皮肤红点
		/// 
		/// </summary>
		public void UpdateHeroRedPoint () {

			uint money = AppDelegate.sharedApplication ().homeManager.roleInfo.money;
			heroInfo = AppDelegate.sharedApplication ().homeManager.heroInfo;
			// A hero's dot is on if, outside picker mode, the unlocked hero has any building that
			// can be upgraded. Independently, any skin with special 0 that is locked but has
			// enough fragments also turns it on.
			for (int index = 0; index < heroInfo.iHeroNum; index++) {
				transform.Find ("Mode1/Scroll View/Viewport/Content/Toggle/Toggle" + (index + 1) + "/hongdian").gameObject.SetActive (false);
				HeroInfoItem heroInfoItem = heroInfo.arrHeroList [index];
				byte lv1 = heroInfoItem.iBuildLv1;
				byte lv2 = heroInfoItem.iBuildLv2;
				byte lv3 = heroInfoItem.iBuildLv3;
				//角色是否解锁
				if (!bByStartGame && heroInfoItem.iHeroUnlock == 1) {
					if (lv1 < 5 && money >= arrCoinCost [lv1]
					    && heroInfoItem.iCardNum1 >= arrCardCost [lv1]) {
						transform.Find ("Mode1/Scroll View/Viewport/Content/Toggle/Toggle" + (index + 1) + "/hongdian").gameObject.SetActive (true);

					} else if (lv2 < 5 && money >= arrCoinCost [lv2]
					           && heroInfoItem.iCardNum2 >= arrCardCost [lv2]) {
						transform.Find ("Mode1/Scroll View/Viewport/Content/Toggle/Toggle" + (index + 1) + "/hongdian").gameObject.SetActive (true);
					} else if (lv3 < 5 && money >= arrCoinCost [lv3]
					           && heroInfoItem.iCardNum3 >= arrCardCost [lv3]) {
						transform.Find ("Mode1/Scroll View/Viewport/Content/Toggle/Toggle" + (index + 1) + "/hongdian").gameObject.SetActive (true);
					}
				}
				// Unlike UpdateSkinList, this loop also checks the first skin and does not depend
				// on picker mode.
				for (int skinIndex = 0; skinIndex < heroInfoItem.arrSkinList.Count; skinIndex++) {
					SkinItem skinItem = heroInfoItem.arrSkinList [skinIndex];
					SkinCs s = SkinCs.GetSkinCsByIdSelf (skinItem.iSkinId);
					if (s.special == 0 && skinItem.iSkinUnlock == 0 && skinItem.iSkinUnit >= s.fragment) {
						transform.Find ("Mode1/Scroll View/Viewport/Content/Toggle/Toggle" + (index + 1) + "/hongdian").gameObject.SetActive (true);
					}
				}
			}
		}
	}


}
