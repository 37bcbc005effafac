/*
 * Shows a rank-change result panel and handles its confirm button. showAdd reads a level, a
 * balance and a reward amount from a network stream. It writes the level and balance into the
 * shared role info and fills in the rank icon, rank text, stars and reward line. The reward byte
 * is also kept in the money field, so when the confirm button calls doButton, a nonzero reward
 * opens an ad-award panel carrying that amount before this panel is popped.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix {
	public class LevelUpPanel : MonoBehaviour {
		TopPanelManager manager;
		public byte money;
		void Awake () {
			// If the child is missing, no click handler is attached and doButton is never wired
			// here.
			if (this.transform.Find ("queding1") != null) {
				EventTriggerListener.Get (this.transform.Find ("queding1").gameObject).onClick = doButton;
			}

		}
		

		void OnDestroy () {
			AppDelegate.sharedApplication().bDoReChange = false;
		}

		// Update is called once per frame
		void Update () {

		}

		public void doButton(GameObject go){
			manager = GameObject.Find ("TopPanel").GetComponent<TopPanelManager> ();
			// money holds the reward byte stored by the stream overload of showAdd; zero skips the
			// ad panel.
			if (money != 0) {
				GameObject adPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_AdAwardMoneyPanel",this.transform.parent);
				int index=this.transform.parent.childCount;
				adPanel.transform.SetSiblingIndex (index-4);
				adPanel.name = "AdAwardMoneyPanel";
				AppDelegate.sharedApplication ().lookAdType = 2;
				adPanel.GetComponent<AdAwardMoneyPanel> ().money = money;
				adPanel.GetComponent<AdAwardMoneyPanel> ().UpdateLayer ();
				manager.pushPanel (adPanel);
			}
			// Runs on every click, whether or not an ad panel was pushed first.
			manager.popPanel (this.gameObject);

		}

		/// <summary>
		/// 展示段位升级
		/// </summary>
		[IFix.Patch]
		public void showAdd(NetBitStream bit){
			// The reads must stay in this order (ushort level, uint balance, byte reward) to match
			// the stream layout.
			ushort ixxLv = bit.ReadUShort ();
			uint ixxMoney = bit.ReadUInt ();
			byte tempMoney = bit.ReadByte ();
			money = tempMoney;
			GameUtils.doDebug (tempMoney.ToString ());
			showAdd (ixxLv, ixxMoney, tempMoney);
		}

		[IFix.Patch]
		public void showAdd(ushort ixxLv,uint ixxMoney,byte tempMoney){
			ushort lv = ixxLv;

			uint money = ixxMoney;
			byte tempMoneys = tempMoney;

			/// <summary>
			/// type
			/// 0--保级
			/// 1--升级
			/// 2--降级
			/// </summary>
			int type=0;

			int daiNum=0;
			int levelNum=0;
			int starNum = 0;

			AppDelegate.sharedApplication ().homeManager.roleInfo.money = money;
			if (AppDelegate.sharedApplication ().homeManager.roleInfo.lv < lv) {
				this.transform.Find("chouduan/Text").GetComponent<Text> ().text = "段位提升";
				type = 1;
				if (lv == 0) {
					daiNum = 1;
					levelNum = 0;
					starNum = 0;
				} else {
					// Every 9 levels advance daiNum and every 3 advance levelNum. For lv 14:
					// daiNum = 13/9+1 = 2, levelNum = 13%9/3 = 1, starNum = 13%3+1 = 2.
					daiNum = (lv - 1) / 9 + 1;
					levelNum = (lv - 1) % 9 / 3;
					starNum = (lv - 1) % 3 + 1;
					// Clamps the top tier: lv 64 gives 63/9+1 = 8, shown as daiNum 7 with levelNum
					// 2.
					if (daiNum > 7) {
						daiNum = 7;
						levelNum = 2;
					}
				}
			} else if(AppDelegate.sharedApplication ().homeManager.roleInfo.lv > lv){
				this.transform.Find("chouduan/Text").GetComponent<Text> ().text = "段位降低";
				type = 2;
				if (AppDelegate.sharedApplication ().homeManager.roleInfo.lv == 0) {
					daiNum = 1;
					levelNum = 0;
					starNum = 0;
				} else {
					// When dropping, the displayed rank comes from the stored previous level,
					// because the new level is only saved further down.
					daiNum = (AppDelegate.sharedApplication ().homeManager.roleInfo.lv - 1) / 9 + 1;
					levelNum = (AppDelegate.sharedApplication ().homeManager.roleInfo.lv - 1) % 9 / 3;
					starNum = (AppDelegate.sharedApplication ().homeManager.roleInfo.lv - 1) % 3 + 1;
					if (daiNum > 7) {
						daiNum = 7;
						levelNum = 2;
					}
				}
			} else {
				this.transform.Find("chouduan/Text").GetComponent<Text> ().text = "当前段位";
				type = 0;
				if (lv == 0) {
					daiNum = 1;
					levelNum = 0;
					starNum = 0;
				} else {
					daiNum = (lv - 1) / 9 + 1;
					levelNum = (lv - 1) % 9 / 3;
					starNum = (lv - 1) % 3 + 1;
					if (daiNum > 7) {
						daiNum = 7;
						levelNum = 2;
					}
				}
			}
			// Stored only after the comparisons above, which need the old value.
			AppDelegate.sharedApplication ().homeManager.roleInfo.lv = lv;
			// daiNum is always 1 to 7 here, so it picks both the sprite name and the arrLvString
			// index daiNum - 1.
			Sprite sp = Resources.Load ("images/duan_" + daiNum, typeof(Sprite)) as Sprite;
			this.transform.Find ("duan/duanwei").GetComponent<Image> ().sprite = sp;
			this.transform.Find ("lvTxt").GetComponent<Text> ().text = Contans.arrLvString [daiNum - 1] + " " + Contans.lvTxt [levelNum];
			this.transform.Find ("money/num").GetComponent<Text> ().text ="+"+tempMoney;
			// This reads as (lv == 63 && type == 2) || lv >= 64. In that case the three stars are
			// replaced by a counter; for example, lv 64 shows "x4".
			if (lv == 63 && type == 2 || lv >= 64) {
				for (int i = 0; i < 3; i++) {
					this.transform.Find ("star_" + (i + 1) + "/star").gameObject.SetActive (false);
					this.transform.Find ("starBg"+(i+1)).gameObject.SetActive (false);
				}
				this.transform.Find ("starNum").gameObject.SetActive (true);
				this.transform.Find ("starNum/Text").GetComponent<Text> ().text = "x" + (lv - 60);
				if (type != 0) {
					this.transform.Find ("starNum").GetComponent<Animator> ().Play ("starshow");
				}
			} else {
				this.transform.Find ("starNum").gameObject.SetActive (false);
				// On a rise or drop, the highest lit star plays "starshow" when rising and
				// "stardis" when dropping. An unchanged rank plays no animation.
				if (type == 1 || type == 2) {
					for (int i = 0; i < 3; i++) {
						this.transform.Find ("starBg"+(i+1)).gameObject.SetActive (true);
						if (i < starNum) {
							this.transform.Find ("star_" + (i + 1) + "/star").gameObject.SetActive (true);
							if (i == starNum - 1) {
								if (type == 1) {
									this.transform.Find ("star_" + (i + 1)).GetComponent<Animator> ().Play ("starshow");
								} else {
									this.transform.Find ("star_" + (i + 1)).GetComponent<Animator> ().Play ("stardis");
								}

							}
						} else {
							this.transform.Find ("star_" + (i + 1) + "/star").gameObject.SetActive (false);
						}
					}
				} else {
					for (int i = 0; i < 3; i++) {
						this.transform.Find ("starBg"+(i+1)).gameObject.SetActive (true);
						if (i < starNum) {
							this.transform.Find ("star_" + (i + 1) + "/star").gameObject.SetActive (true);
						} else {
							this.transform.Find ("star_" + (i + 1) + "/star").gameObject.SetActive (false);
						}
					}
				}
			}
			// The hint is shown only when the reward is zero, which is the same case in which
			// doButton opens no ad panel.
			if (tempMoney == 0) {
				this.transform.Find ("remindMoney").gameObject.SetActive (true);
			} else {
				this.transform.Find ("remindMoney").gameObject.SetActive (false);
			}
			// Called after both money and lv have been written to roleInfo.
			AppDelegate.sharedApplication ().homeManager.updateRoleInfo ();
		}



	}
}
