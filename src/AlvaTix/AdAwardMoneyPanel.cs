/*
 * Shows a coin-award panel and sends the award or ad request that matches the button pressed.
 * Awake picks one of two layouts once: Mode2 when Contans.hasGameAndMissionAd is set, Mode1
 * otherwise. The caller then sets money and calls UpdateLayer to fill the labels for that same
 * mode. doButton branches on AppDelegate's lookAdType, sending mission awards for 1 and after-game
 * awards for 2. The chosen multiple is kept in TopPanelManager.upMultiple, which GetVipAdd and the
 * ad button overwrite before any request goes out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
	public class AdAwardMoneyPanel : MonoBehaviour 
	{

		/// <summary>
		/// Found by name in Awake. Every button handler and the sound call go through it, so the
		/// scene must contain an object named TopPanel that carries a TopPanelManager.
		/// </summary>
		private TopPanelManager manager;//控制器

		/// <summary>
		/// Coin amount shown in money/num and used for the extra-coin labels. Set it before calling
		/// UpdateLayer, which reads it only once.
		/// </summary>
		public uint money;
		public byte multiple;
		// Use this for initialization

		private void Awake()
		{
			manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();
			// All three buttons share one handler, which tells them apart by GameObject name, so
			// renaming these objects breaks the branching in doButton.
			EventTriggerListener.Get(transform.Find("queding1").gameObject).onClick = doButton;
			EventTriggerListener.Get(transform.Find("Mode2/getmoney_btn2").gameObject).onClick = doButton;
			EventTriggerListener.Get(transform.Find("Mode1/getVIP_btn").gameObject).onClick = doButton;
			// Only one mode stays active. UpdateLayer reads the same flag again and writes labels
			// only under the active mode's children.
			if(Contans.hasGameAndMissionAd){
                
				transform.Find("Mode1").gameObject.SetActive(false);
				transform.Find("Mode2").gameObject.SetActive(true);
			}else{
				transform.Find("Mode2").gameObject.SetActive(false);
				transform.Find("Mode1").gameObject.SetActive(true);
			}
		}
		
		// Use this for initialization
		void Start () 
		{
			manager.PlaySounds("jinbi");
		}
		
		// Update is called once per frame
		void Update () 
		{

		}

		

		
		private void doButton(GameObject go)
		{
			if(go.name.Equals("queding1"))
			{
                
				// Confirming in Mode2 resets the multiple to 1. For lookAdType 1 the mission award
				// is still sent at that multiple, while type 2 sends nothing from this branch.
				if(Contans.hasGameAndMissionAd){
                    manager.upMultiple = 1;
					if(AppDelegate.sharedApplication ().lookAdType == 1){
						GameObject.Find("MissionPanel").GetComponent<MissionManager>().SendMissionAwardTouSer(manager.upMultiple);
					}else if(AppDelegate.sharedApplication ().lookAdType == 2){
					}
				}else{
					// In Mode1 the card-based multiple decides the award. For example, on platform
					// 1 with only iYueka set, GetVipAdd gives 2, so a type 2 panel sends the
					// after-game award at ×2. With no card (1) or on another platform (0), no
					// after-game request is made.
					byte multiple = GetVipAdd();
					if(AppDelegate.sharedApplication ().lookAdType == 1){
						GameObject.Find("MissionPanel").GetComponent<MissionManager>().SendMissionAwardTouSer(multiple);
					}else if(AppDelegate.sharedApplication ().lookAdType == 2){
						if(multiple>1)
							manager.SendGetAdAwardAfterGame (multiple);
					}
				}
				// The panel closes on every confirm path, after any award request has been sent.
				manager.popPanel(gameObject);
			}
			else if(go.name.Equals("getmoney_btn2")){
				// The multiple is stored on the manager before showAd runs, so it is already set
				// while the ad plays. The ad id is 5 for lookAdType 1 and 4 for type 2.
				if(AppDelegate.sharedApplication ().lookAdType == 1){
					manager.upMultiple = Contans.missionAdMuit;
					manager.showAd(5);
				}else if(AppDelegate.sharedApplication ().lookAdType == 2){
					manager.upMultiple = Contans.gameAdMuit;
					manager.showAd (4);
				}
			}
            else if (go.name.Equals("getVIP_btn"))
            {
            
	            // On any platform other than 1, this button does nothing.
	            if(Contans.I_PLATFORM_SORT==1){
	                byte multiple = GetVipAdd();
					if(AppDelegate.sharedApplication ().lookAdType == 1){
						GameObject.Find("MissionPanel").GetComponent<MissionManager>().SendMissionAwardTouSer(multiple);
		            }else if(AppDelegate.sharedApplication ().lookAdType == 2){
						if(multiple>1)
							manager.SendGetAdAwardAfterGame (multiple);
					}
		            // After the award request, a TehuiPanel is created under this panel's parent
		            // and pushed, and only then is this panel popped.
		            GameObject tehuiPanel = AppFacade.Instance.GetManager<PanelManager>(
		                "PanelManager").InitUIPrefebByName("Panel_TehuiPanel", transform.parent);
		            int childCount = transform.parent.childCount;
		            // childCount already includes the new panel, so with 10 children it lands at
		            // index 6, leaving three siblings drawn above it.
		            tehuiPanel.transform.SetSiblingIndex(childCount - 4);
		            tehuiPanel.name = "TehuiPanel";
		            manager.pushPanel(tehuiPanel);
		            manager.popPanel(gameObject);   
				}
            }
		}
		
		/// <summary>
		/// Fills the money label, then the texts for whichever mode Awake activated. It must run
		/// after money is assigned.
		/// </summary>
		public void UpdateLayer()
		{
			transform.Find( "money/num").GetComponent<Text>().text = money.ToString();
			
			// Mode2 shows the Contans multipliers for the current ad type and swaps in a sprite
			// loaded from Resources. A missing asset gives a null sprite.
			if(Contans.hasGameAndMissionAd){
				if(AppDelegate.sharedApplication ().lookAdType == 1){
					transform.Find( "Mode2/getmoney_btn2/Text").GetComponent<Text>().text = "获得金币×"+Contans.missionAdMuit;
					transform.Find( "Mode2/Text2").GetComponent<Text>().text = "内容将获得金币x"+Contans.missionAdMuitMore;
					Sprite spre = Resources.Load("images/UI/UIDesign/3bei", typeof(Sprite)) as Sprite;
					transform.Find("Mode2/Text1/10bei/10").GetComponent<Image>().sprite = spre;
				}else if(AppDelegate.sharedApplication ().lookAdType == 2){
					transform.Find( "Mode2/getmoney_btn2/Text").GetComponent<Text>().text = "获得金币×"+Contans.gameAdMuit;
					transform.Find( "Mode2/Text2").GetComponent<Text>().text = "内容将获得金币x"+Contans.gameAdMuitMore;
					Sprite spre = Resources.Load("images/UI/UIDesign/6bei", typeof(Sprite)) as Sprite;
					transform.Find("Mode2/Text1/10bei/10").GetComponent<Image>().sprite = spre;
				}
			}else{
				// The four branches cover every combination of iZhouka and iYueka being zero or
				// nonzero, matching the cases in GetVipAdd.
				if(AppDelegate.sharedApplication ().homeManager.roleInfo.iZhouka == 0 && AppDelegate.sharedApplication ().homeManager.roleInfo.iYueka == 0){
					transform.Find( "Mode1/getVIP_btn/Text").GetComponent<Text>().text = "购买周卡/月卡";
					transform.Find("Mode1/Text1").GetComponent<Text>().text = "月卡/周卡用户：获得金币×2";
					transform.Find("Mode1/Text2").GetComponent<Text>().text = "月卡+周卡用户：获得金币×3";
					transform.Find("Mode1/Text1").GetComponent<Text>().color = Color.white;
					transform.Find("Mode1/Text2").GetComponent<Text>().color = Color.white;
				}else if(AppDelegate.sharedApplication ().homeManager.roleInfo.iZhouka!=0 && AppDelegate.sharedApplication ().homeManager.roleInfo.iYueka != 0 ){
					transform.Find( "Mode1/getVIP_btn/Text").GetComponent<Text>().text = "查看剩余天数";
					transform.Find("Mode1/Text1").GetComponent<Text>().text = "您是月卡+周卡用户：获得金币×3";
					// With both cards set, the extra shown is twice money. For example, money 100
					// displays +200.
					transform.Find("Mode1/Text2").GetComponent<Text>().text = "额外获得：金币+"+(this.money*2);
					transform.Find("Mode1/Text1").GetComponent<Text>().color = Color.green;
					transform.Find("Mode1/Text2").GetComponent<Text>().color = Color.green;
				}else if(AppDelegate.sharedApplication ().homeManager.roleInfo.iZhouka!=0 && AppDelegate.sharedApplication ().homeManager.roleInfo.iYueka == 0){
					transform.Find( "Mode1/getVIP_btn/Text").GetComponent<Text>().text = "购买月卡";
					transform.Find("Mode1/Text1").GetComponent<Text>().text = "您是周卡用户：额外获得金币"+this.money;
					transform.Find("Mode1/Text2").GetComponent<Text>().text = "月卡+周卡用户：获得金币×3";
					transform.Find("Mode1/Text1").GetComponent<Text>().color = Color.green;
					transform.Find("Mode1/Text2").GetComponent<Text>().color = Color.white;
				}else if(AppDelegate.sharedApplication ().homeManager.roleInfo.iZhouka==0 && AppDelegate.sharedApplication ().homeManager.roleInfo.iYueka != 0 ){
					transform.Find( "Mode1/getVIP_btn/Text").GetComponent<Text>().text = "购买周卡";
					transform.Find("Mode1/Text1").GetComponent<Text>().text = "您是月卡用户：额外获得金币"+this.money;
					transform.Find("Mode1/Text2").GetComponent<Text>().text = "月卡+周卡用户：获得金币×3";
					transform.Find("Mode1/Text1").GetComponent<Text>().color = Color.green;
					transform.Find("Mode1/Text2").GetComponent<Text>().color = Color.white;
				}
			}
		}

		/// <summary>
		/// Returns the card multiple: on platform 1 it is 1 with no card, 2 with one of iZhouka or
		/// iYueka, and 3 with both. On other platforms it is 0.
		/// </summary>
		private byte GetVipAdd(){
			byte add = 0;

			if(Contans.I_PLATFORM_SORT==1){
				if(AppDelegate.sharedApplication ().homeManager.roleInfo.iZhouka == 0 && AppDelegate.sharedApplication ().homeManager.roleInfo.iYueka == 0){
					add = 1;
				}else if(AppDelegate.sharedApplication ().homeManager.roleInfo.iZhouka!=0 && AppDelegate.sharedApplication ().homeManager.roleInfo.iYueka != 0 ){
					add = 3;
				}else if(AppDelegate.sharedApplication ().homeManager.roleInfo.iZhouka!=0 && AppDelegate.sharedApplication ().homeManager.roleInfo.iYueka == 0){
					add = 2;
				}else if(AppDelegate.sharedApplication ().homeManager.roleInfo.iZhouka==0 && AppDelegate.sharedApplication ().homeManager.roleInfo.iYueka != 0 ){
					add = 2;
				}
			}

			// This is a side effect callers rely on: manager.upMultiple is overwritten even when 0
			// is returned.
			manager.upMultiple = add;
			return add;
		}
	}
}
