/*
 * Drives a role-selection panel with a toggle list of ten roles, a detail area with stats, a skill
 * and three buildings, and Start/Shiwan buttons that either begin a game with the chosen role or
 * ask the server to unlock it. InitRoleList wires the toggles and selects the first one, and
 * updateRoleInfo or initByStartGame decides which roles are listed. iSelectRole holds the role
 * shown; the unlock cost, lock flag and requests all read it. Server replies arrive through
 * ReceiveMessageDelegate, registered in Start and removed in OnDestroy, which applies a successful
 * unlock locally and refreshes the list and details.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
	public class AnchorManager : MonoBehaviour
	{
		private List<Transform> jueseList = new List<Transform>();		
		private  TopPanelManager manager;

		/// <summary>
		/// When true, locked roles are hidden from the list, and a locked selection shows Shiwan
		/// without a price. Set through initByStartGame.
		/// </summary>
		public bool bByStartGame;
		public byte iSelectRole;

		/// <summary>
		/// Unlock price per role, indexed by role id minus one. For example, role 4 costs
		/// arrCost[3] = 500, and roles 1–3 cost 0.
		/// </summary>
		private uint[] arrCost = new uint[]{0, 0, 0, 500u, 800u, 600u, 1000u, 1500u, 1500u, 1000u}; 

		


		// Use this for initialization
		private void Start()
		{
			manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();			
			// Paired with DelMessageDelegate in OnDestroy, so a destroyed panel stops receiving
			// network messages.
			AppFacade.netMgr.AddMessageDelegate(ReceiveMessageDelegate);

			transform.name = "AnchorPanel";
			transform.Find("detail").gameObject.SetActive(false);

							
			EventTriggerListener.Get(transform.Find("back").gameObject).onClick = doButton;
			EventTriggerListener.Get(transform.Find("Start").gameObject).onClick = doButton;
			EventTriggerListener.Get(transform.Find("Shiwan").gameObject).onClick = doButton;

			// Holding a building slot shows its detail popup (doDown), and releasing it hides the
			// popup again (doUp).
			EventTriggerListener.Get(transform.Find("Image3/Img1").gameObject).onDown = doDown;
			EventTriggerListener.Get(transform.Find("Image3/Img2").gameObject).onDown = doDown;
			EventTriggerListener.Get(transform.Find("Image3/Img3").gameObject).onDown = doDown;

			EventTriggerListener.Get(transform.Find("Image3/Img1").gameObject).onUp = doUp;
			EventTriggerListener.Get(transform.Find("Image3/Img2").gameObject).onUp = doUp;
			EventTriggerListener.Get(transform.Find("Image3/Img3").gameObject).onUp = doUp;
															
		}

		/// <summary>
		/// Refreshes lock state for all ten toggles, then resizes the scroll content to fit the
		/// rows shown.
		/// </summary>
		public void updateRoleInfo()
		{
			RoleInfo info = AppDelegate.sharedApplication ().homeManager.roleInfo;
			int iCount = 0;
			for (int i = 0;i<10;i++ )
			{
				var role = transform.Find("Scroll View/Viewport/Content/Toggle/Toggle"+ (i + 1));

				if (bByStartGame)
				{
					// An arrRoleLock entry of 0 means locked. In start-game mode such roles are
					// hidden and only unlocked ones are counted.
					if (info.arrRoleLock[i] == 0)
					{
						role.gameObject.SetActive(false);					
					}
					else
					{
						role.Find("unlock").gameObject.SetActive(false);
						role.gameObject.SetActive(true);
						iCount++;
					}

				}
				else
				{
					if (info.arrRoleLock[i] == 0)
					{
						role.Find("unlock").gameObject.SetActive(true);
					}
					else
					{
						role.Find("unlock").gameObject.SetActive(false);
					}

				}
			}

			if (bByStartGame)
			{
				// Two roles per row, 106 units each. For example, 5 unlocked roles give ceil(2.5)
				// = 3 rows, which is 318.
				transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0, 106 * Mathf.Ceil(iCount/2f));	
			}
			else
			{
				// Outside start-game mode all ten roles stay visible, so the height is fixed at 5
				// rows, or 530.
				transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0, 106 * 5);	
			}
				
		}





		private void doDown(GameObject go)
		{
			transform.Find("detail").gameObject.SetActive(true);
			// Slot names are Img1–Img3, so Substring(3) yields the slot number. For example, Img2
			// gives 2, which reads arrBuild[1].
			int index = int.Parse(go.name.Substring(3));
			Debug.LogError("xxxxx----"+index);
			BuildInfo build = BuildInfo.getBuildInfoByIdSelf(RoleCs.roleCs[iSelectRole].arrBuild[index - 1]);

			transform.Find("detail/name").GetComponent<Text>().text = build.name;
			transform.Find("detail/des").GetComponent<Text>().text = build.effectDes;

			Sprite s1 = null;
			Sprite s2 = null;

			int v1 = 0;
			int v2 = 0;

			int index1 = 0;

			// Only two cost slots exist. Meat always takes slot 1, and wood takes slot 1 only when
			// there is no meat cost.
			if (build.meatCost != 0)
			{
				s1 = Resources.Load("images/roukuai", typeof(Sprite)) as Sprite;
				v1 = build.meatCost;

				index1 = 1;
			}

			if (build.woodCost != 0)
			{
				if (index1 == 0)
				{
					s1 = Resources.Load("images/mucai", typeof(Sprite)) as Sprite;
					v1 = build.woodCost;
				}
				else
				{
					s2 = Resources.Load("images/mucai", typeof(Sprite)) as Sprite;
					v2 = build.woodCost;
				}

				index1 = 1;
			}

			// Stone always writes slot 2. For example, meat 10 with stone 5 shows meat x10 in slot
			// 1 and stone x5 in slot 2.
			if (build.stoneCost != 0)
			{
				s2 = Resources.Load("images/shikuai", typeof(Sprite)) as Sprite;
				v2 = build.stoneCost;
			}

			transform.Find("detail/cost/icon1").GetComponent<Image>().sprite = s1;
			transform.Find("detail/cost/icon2").GetComponent<Image>().sprite = s2;

			// An unused slot keeps a null sprite and shows x0.
			transform.Find("detail/cost/num1").GetComponent<Text>().text = "x" + v1;
			transform.Find("detail/cost/num2").GetComponent<Text>().text = "x" + v2;





		}

		private void doUp(GameObject go)
		{
			transform.Find("detail").gameObject.SetActive(false);
		}


		void OnDestroy()
		{
			AppFacade.netMgr.DelMessageDelegate(ReceiveMessageDelegate);
		}
		public void ReceiveMessageDelegate(NetBitStream bitStream)
		{
			if (bitStream != null)
			{
				int msgId = bitStream.MsgId;
				if(msgId == (int)MsgID.S2C_UNLOCK_ROLE)
				{
					
					RoleInfo info = AppDelegate.sharedApplication ().homeManager.roleInfo;

					// The message is popped and the loading indicator cleared, ending the wait
					// started by doAddLoading in SendUnlockRole.
					AppFacade.netMgr.popMsg (msgId);
					manager.doDeLoading ();
					byte result = bitStream.ReadByte ();
					// result selects one of three messages, and only 0 changes local state.
					string[] str = {"解锁成功","此角色已解锁","您的金币不足"};

					if (result == 0)
					{
						// On success the role is marked unlocked and its price is deducted from
						// the cached money. The home screen, the list and the details are then
						// refreshed.
						info.arrRoleLock[iSelectRole - 1] = 1;
						info.money -= arrCost[iSelectRole - 1];
						AppDelegate.sharedApplication ().homeManager.updateRoleInfo ();
						updateRoleInfo();
						updateInfo(iSelectRole);
					}
					manager.addRemindDialog (str[result]);

				}
			}
		}

		private void doToggleButton(GameObject go,bool value)
		{
			// Toggle names are ToggleN, so Substring(6) gives N. For example, Toggle10 gives 10.
			byte iId = byte.Parse(go.name.Substring(6));
			// Only a toggle turning on refreshes the details. The change event of the toggle
			// turning off is ignored.
			if (value)
			{
				updateInfo(iId);	
			}
		}

		/// <summary>
		/// Makes iId the selected role and redraws its stats, first skill, three buildings and
		/// button state.
		/// </summary>
		private void updateInfo(byte iId)
		{
			iSelectRole = iId;
			RoleInfo info = AppDelegate.sharedApplication ().homeManager.roleInfo;

			RoleCs role = RoleCs.roleCs[iId];

			transform.Find("Name").GetComponent<Text>().text = role.name;
			// Each stat ratio is treated as a percent. For example, an attackR of 75 fills the bar
			// to 0.75.
			transform.Find("Image1/Pro1/pro").GetComponent<Image>().fillAmount = role.attackR/100f;
			transform.Find("Image1/Pro2/pro").GetComponent<Image>().fillAmount = role.speedR/100f;
			transform.Find("Image1/Pro3/pro").GetComponent<Image>().fillAmount = role.hpR/100f;
			transform.Find("Image1/Pro4/pro").GetComponent<Image>().fillAmount = role.rangeR/100f;

			SkillItem item = SkillItem.getSkillItem(role.arrSkill[0]);

			Sprite sprite = Resources.Load("images/skill_icon"+item.image, typeof(Sprite)) as Sprite;

			transform.Find("Image2/Image").GetComponent<Image>().sprite = sprite;
			transform.Find("Image2/Text1").GetComponent<Text>().text = item.name;
			transform.Find("Image2/Text2").GetComponent<Text>().text = item.des;

			var pos = transform.Find("Image3");

			for (int i = 0; i < 3; i++)
			{
				var slot = pos.Find("Img"+(i + 1));

				BuildInfo build = BuildInfo.getBuildInfoByIdSelf(role.arrBuild[i]);
				slot.transform.Find("Text").GetComponent<Text>().text = build.name;

				Sprite iconSprite = Resources.Load("images/build_icon_"+build.iId, typeof(Sprite)) as Sprite;

				slot.transform.Find("icon").GetComponent<Image>().sprite = iconSprite;




			}

			// Start appears only for an unlocked role in start-game mode. Shiwan appears for any
			// locked role, with its price shown only outside start-game mode.
			bool bLocked = info.arrRoleLock[iId - 1] == 0?true:false ;
			if (bByStartGame)
			{
				if (bLocked)
				{
					transform.Find("Start").gameObject.SetActive(false);
					transform.Find("Shiwan").gameObject.SetActive(true);
				}
				else
				{
					transform.Find("Start").gameObject.SetActive(true);
					transform.Find("Shiwan").gameObject.SetActive(false);
				}
			}
			else
			{
				if (bLocked)
				{
					transform.Find("Start").gameObject.SetActive(false);
					transform.Find("Shiwan").gameObject.SetActive(true);
					transform.Find("Shiwan/num").GetComponent<Text>().text = "" + arrCost[iSelectRole - 1];
				}
				else
				{
					transform.Find("Start").gameObject.SetActive(false);
					transform.Find("Shiwan").gameObject.SetActive(false);
				}
			}
		}


			
		private void SendRole(byte id)
		{
			manager.doAddLoading ();
			NetBitStream bitStream = new NetBitStream();
			// Sends the chosen role id after message 10003. The loading indicator is shown before
			// sending.
			bitStream.BeginWrite(10003);
			bitStream.WriteByte(id);
			AppFacade.netMgr.Send(bitStream);
		}

			
			
		

		private void SendUnlockRole()
		{
			manager.doAddLoading ();
			NetBitStream bitStream = new NetBitStream();
			// Uses the same id that ReceiveMessageDelegate matches for the reply, which carries
			// the result byte.
			bitStream.BeginWrite((ushort)MsgID.S2C_UNLOCK_ROLE);
			bitStream.WriteByte(iSelectRole);
			AppFacade.netMgr.Send(bitStream);
		}



		private void doButton(GameObject go)
		{
			if (go.name.Equals("back"))
			{
				manager.popPanel(gameObject);
			}
			else if (go.name.Equals("Start"))
			{
				// The panel is popped before the game starts or the join screen opens.
				manager.popPanel(gameObject);
				if (AppDelegate.sharedApplication ().homeManager.bDanji)
				{
					AppDelegate.sharedApplication ().homeManager.startSoloGame (iSelectRole, 1);
				}
				else
				{
					SendRole(iSelectRole);
					AppDelegate.sharedApplication ().homeManager.showJoinGame ();
				}
				
			}
			else if (go.name.Equals("Shiwan"))
			{
				// Money is checked locally before asking the server, so no request is sent when
				// the cached money is below the price.
				if (AppDelegate.sharedApplication ().homeManager.roleInfo.money < arrCost[iSelectRole - 1])
				{
					manager.addRemindDialog ("您的金币不足");
					return;
				}
				SendUnlockRole ();
			}
		}

		public void InitRoleList()
		{
			RoleCs cs = RoleCs.getRoleCsById(1);

			var toggleGroup = transform.Find("Scroll View/Viewport/Content/Toggle");

			for (var index = 0; index < RoleCs.roleCs.Count; index++)
			{
				var item = toggleGroup.Find("Toggle"+(index + 1));
				Toggle toggle = item.GetComponent<Toggle>();

				// The handler captures item, so each listener passes its own toggle to
				// doToggleButton.
				toggle.onValueChanged.AddListener(value =>
				{						
					doToggleButton(item.gameObject, value);
				});

				if (index == 0)
				{
					// The first role is also shown directly, because no change event fires if the
					// toggle was already on.
					toggle.isOn = true;
					doToggleButton(item.gameObject, true);
				}
			}


		}


		/// <summary>
		/// Switches the list to start-game mode before refreshing it, so locked roles are hidden.
		/// </summary>
		public void initByStartGame()
		{
			bByStartGame = true;
			updateRoleInfo();
		}


	}


}
