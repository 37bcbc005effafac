/*
 * Runs a recharge panel. valRechang checks the player's real-name binding and age-based spending
 * limits, maps AppDelegate's reChangeNum to an App Store product id, and starts the iOS purchase.
 * The two chongzhi buttons instead call GameUtils.doPay with the inspector strings iPrice and
 * iExt. Each button pops the panel, and valRechang destroys it after a refusal or an iOS purchase.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
	public class RechargeManager : MonoBehaviour
	{
		private TopPanelManager manager;

		/// <summary>
		/// Passed as strings to GameUtils.doPay by the chongzhi buttons. valRechang's int parameter
		/// of the same name hides this field inside that method.
		/// </summary>
		public string iPrice;
		public string iExt;
		// Use this for initialization
		void Awake ()
		{
			manager = GameObject.Find ("TopPanel").GetComponent<TopPanelManager> ();

			EventTriggerListener.Get (transform.Find ("touchBack_btn").gameObject).onClick = doButton;

			EventTriggerListener.Get (transform.Find ("chongzhi1").gameObject).onClick = doButton;
			EventTriggerListener.Get (transform.Find ("chongzhi2").gameObject).onClick = doButton;
		}

		void Start ()
		{
			
		}

		/// <summary>
		/// Age limits are as follows. Under 8 is refused. Under 16 allows at most 50 per charge and
		/// is refused once the monthly total already exceeds 200. Under 18 allows at most 100 per
		/// charge, with 400 per month. From 18 there is no limit. For example, age 12 with price 60
		/// is refused for the single charge. If homeManager or roleInfo is null, no check runs and
		/// the charge is allowed.
		/// </summary>
		public void valRechang (int iPrice)
		{
			bool bCanRechang = true;

			//是否绑定
			if (AppDelegate.sharedApplication ().homeManager != null && AppDelegate.sharedApplication ().homeManager.roleInfo != null) {
				// An unbound account is sent to the binding dialog and refused.
				if (AppDelegate.sharedApplication ().homeManager.roleInfo.iBeBangDing == 0) { //0未绑定，1绑定
					manager.doOpenBangding ();
					manager.addRemindDialog ("需实名认证才可充值");
					bCanRechang = false;
				} else {
					if (AppDelegate.sharedApplication ().homeManager.roleInfo.iYears < 8) { //8岁以下不允许充值
						manager.addRemindDialog ("8岁以下用户不允许充值");
						bCanRechang = false;
					} else if (AppDelegate.sharedApplication ().homeManager.roleInfo.iYears < 16) { //8-16 单笔充值不得超过50 月累计不得超过200
						if (iPrice > 50) {
							manager.addRemindDialog ("8-16岁用户单次充值不得超过50元");
							bCanRechang = false;
						} else if (AppDelegate.sharedApplication ().homeManager.roleInfo.iRechangMoney > 200) {
							manager.addRemindDialog ("8-16岁用户月累计充值不得超过200元");
							bCanRechang = false;
						}
					} else if (AppDelegate.sharedApplication ().homeManager.roleInfo.iYears < 18) { //16-18 单笔充值不得超过100 月累计不得超过400
						if (iPrice > 100) {
							manager.addRemindDialog ("16-18岁用户单次充值不得超过100元");
							bCanRechang = false;
						} else if (AppDelegate.sharedApplication ().homeManager.roleInfo.iRechangMoney > 400) {
							manager.addRemindDialog ("16-18岁用户月累计充值不得超过400元");
							bCanRechang = false;
						}
					}

				}
			}
			string productIdentifier = "";
			AppDelegate.sharedApplication ().bDoReChange = false;
			// reChangeNum picks the product. A value of 0 uses the mall item's iId minus one, so
			// iId 3 gives new_diamond_2. Values 1 to 7 map to fixed ids, and any other value
			// leaves the id empty so that no purchase starts.
			if (AppDelegate.sharedApplication ().reChangeNum == 0) {
				if (AppDelegate.sharedApplication ().mallCs != null) {
					int iId = AppDelegate.sharedApplication ().mallCs.iId;
					productIdentifier = "new_diamond_" + (iId - 1);
				}
			} else if (AppDelegate.sharedApplication ().reChangeNum == 4) {
				productIdentifier = "new_diamond_6";
			} else if (AppDelegate.sharedApplication ().reChangeNum >= 1 && AppDelegate.sharedApplication ().reChangeNum <= 3) {
				//月卡s
				if (AppDelegate.sharedApplication ().reChangeNum == 1) {
					productIdentifier = "new_diamond_7";
				} else if (AppDelegate.sharedApplication ().reChangeNum == 2) {
					productIdentifier = "new_diamond_11";
				} else if (AppDelegate.sharedApplication ().reChangeNum == 3) {
					productIdentifier = "new_diamond_12";
				}

			} else if (AppDelegate.sharedApplication ().reChangeNum == 5) {
				productIdentifier = "new_diamond_8";
			} else if (AppDelegate.sharedApplication ().reChangeNum == 6) {
				productIdentifier = "new_diamond_9";
			} else if (AppDelegate.sharedApplication ().reChangeNum == 7) {
				productIdentifier = "new_diamond_10";
			}

			// A refused charge closes the panel, but the method goes on. The purchase branch below
			// is then skipped because bCanRechang is false.
			if (!bCanRechang) {
				Destroy (this.gameObject);
			}
			Debug.LogError ("xxxxx" + productIdentifier);
			// A purchase starts only when it is allowed, on an App Store build, and with a product
			// id. Otherwise a permitted charge leaves the panel open.
			if (bCanRechang && Contans.B_APPSTORE && !productIdentifier.Equals ("")) {
				manager.doShowBuyLoading ();

				GameUtils.doIOSPay (productIdentifier);
				Destroy (this.gameObject);
			}
		}

		// Update is called once per frame
		void Update ()
		{
		}

		void doButton (GameObject go)
		{

			if (go.name.Equals ("touchBack_btn")) {
				manager.popPanel (this.gameObject);
			} else if (go.name.Contains ("chongzhi")) {

				// The ninth character of the button name is the index, so chongzhi2 gives 2. Only
				// one digit is read.
				int iIndex = int.Parse (go.name.Substring (8, 1));

				string pid = AppDelegate.sharedApplication ().homeManager.roleInfo.playerId.ToString ();
				GameUtils.doPay (iIndex, pid, iPrice, iExt);

				manager.popPanel (this.gameObject);
			}
		}
	}
}
