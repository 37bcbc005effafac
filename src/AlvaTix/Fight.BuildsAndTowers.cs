/*
 * Handles a fighter's build economy, mount and tower interactions, automatic melee switching and
 * several HUD updates. A build's price scales its BuildInfo base cost by the count already owned
 * in arrAllReadyBuild and subtracts the arrBuffKey[150] percentage. updateSkillIcon shows that
 * price, checkSkillCan tests it and costBuildRes deducts it, so the three copies of the formula
 * must agree. The scanning methods get the building groups to check for a position from
 * mainGameManger.getCanCheckBuild and arrMoreBuild, and also walk arrPlayerController and arrBoss.
 * checkCanBuildSuperSkill sets bCanXiaoLong, and updateSkillIcon reads that flag to allow build
 * 62.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using IFix;
using UnityEngine;
using UnityEngine.UI;
namespace AlvaTix
{
	public partial class Fight : GameItemCs
	{
		/// <summary>
		/// Refreshes the skill bar. For each slot it recomputes the price, colours it against
		/// current stock, and greys the slot and disables its button when it cannot be used. The
		/// loop stops one short of arrNowBuild's length, so the last entry never gets a slot. Entry
		/// i maps to the UI node "Skill" + (i + 1).
		/// </summary>
		public void updateSkillIcon()
		{
            #region IFix patch
            // When a hot patch is registered under this numeric id, it replaces the whole method
            // body and returns at once. The same guard, with a different id, opens every method
            // here.
            if (WrappersManagerImpl.IsPatched(127))
            {
                WrappersManagerImpl.GetPatch(127).__Gen_Wrap_1(this);return;
            }
			#endregion
			for (int i = 0; i < this.arrNowBuild.Length - 1; i++)
			{
				Transform skillSlot = this.mainGameManger.uiPanel.Find("Skill" + (i + 1));
				bool canUse = true;
				BuildInfo buildInfoByIdCopy = BuildInfo.getBuildInfoByIdCopy(this.arrNowBuild[i], this);
				// arrAllReadyBuild is indexed by build id and counts builds of that id already
				// owned. Each one raises the price by costAdd percent.
				int ownedCount = this.arrAllReadyBuild[buildInfoByIdCopy.iId];
				if (buildInfoByIdCopy.woodCost != 0)
				{
					GameObject woodBar = skillSlot.Find("woodBar").gameObject;
					// Price = base × (1 + owned × costAdd/100 − arrBuffKey[150]/100). For example,
					// woodCost 100 with two owned, costAdd 15 and buff 0 gives 100 × 1.3, about
					// 130 before castFloatToInt.
					int woodCost = GameItemCs.castFloatToInt(buildInfoByIdCopy.woodCost * (1f + (float)ownedCount * buildInfoByIdCopy.costAdd / 100f - this.arrBuffKey[150] / 100f));
					// Red marks a shortfall and also blocks the slot, while green means the stock
					// covers the price.
					if (this.iWoodNum < woodCost)
					{
						canUse = false;
						woodBar.transform.Find("num1").GetComponent<Text>().color = Contans.redColor;
					}
					else
					{
						woodBar.transform.Find("num1").GetComponent<Text>().color = Contans.greenColor;
					}
					woodBar.transform.Find("num1").GetComponent<Text>().text = "" + woodCost;
				}
				// Stone and meat repeat the wood steps. A zero base cost leaves that bar's text
				// and colour unchanged rather than clearing them.
				if (buildInfoByIdCopy.stoneCost != 0)
				{
					GameObject stoneBar = skillSlot.Find("stoneBar").gameObject;
					int stoneCost = GameItemCs.castFloatToInt(buildInfoByIdCopy.stoneCost * (1f + (float)ownedCount * buildInfoByIdCopy.costAdd / 100f - this.arrBuffKey[150] / 100f));
					if (this.iStoneNum < stoneCost)
					{
						canUse = false;
						stoneBar.transform.Find("num1").GetComponent<Text>().color = Contans.redColor;
					}
					else
					{
						stoneBar.transform.Find("num1").GetComponent<Text>().color = Contans.greenColor;
					}
					stoneBar.transform.Find("num1").GetComponent<Text>().text = "" + stoneCost;
				}
				if (buildInfoByIdCopy.meatCost != 0)
				{
					GameObject meatBar = skillSlot.Find("meatBar").gameObject;
					int meatCost = GameItemCs.castFloatToInt(buildInfoByIdCopy.meatCost * (1f + (float)ownedCount * buildInfoByIdCopy.costAdd / 100f - this.arrBuffKey[150] / 100f));
					if (this.iMeatNum < meatCost)
					{
						canUse = false;
						meatBar.transform.Find("num1").GetComponent<Text>().color = Contans.redColor;
					}
					else
					{
						meatBar.transform.Find("num1").GetComponent<Text>().color = Contans.greenColor;
					}
					meatBar.transform.Find("num1").GetComponent<Text>().text = "" + meatCost;
				}
				// Build 62 also needs bCanXiaoLong, which checkCanBuildSuperSkill sets when a
				// suitable id-61 building is in range.
				if (buildInfoByIdCopy.iId == 62 && !this.bCanXiaoLong)
				{
					canUse = false;
				}
				// Builds whose add1 is 6 are blocked unless the current bChgBuild has id 55.
				if (this.bChgBuild == null || this.bChgBuild.iId != 55)
				{
					if (buildInfoByIdCopy.add1 == 6)
					{
						canUse = false;
					}
				}
				if (!canUse)
				{
					this.mainGameManger.uiPanel.Find("Skill" + (i + 1) + "/Icon/grey").gameObject.SetActive(true);
					this.mainGameManger.uiPanel.Find("Skill" + (i + 1)).GetComponent<Button>().enabled = false;
				}
				else
				{
					this.mainGameManger.uiPanel.Find("Skill" + (i + 1) + "/Icon/grey").gameObject.SetActive(false);
					// The particle effect plays only on a change from disabled to enabled, and not
					// while the loading screen is shown. The button is enabled afterwards, so the
					// next refresh sees it as already enabled and does not replay the effect.
					if (!this.mainGameManger.uiPanel.Find("Skill" + (i + 1)).GetComponent<Button>().enabled && !this.mainGameManger.loading.gameObject.activeSelf)
					{
						this.mainGameManger.uiPanel.Find("Skill" + (i + 1) + "/Effect").GetComponent<ParticleSystem>().Play();
					}
					this.mainGameManger.uiPanel.Find("Skill" + (i + 1)).GetComponent<Button>().enabled = true;
				}
			}
		}
		/// <summary>
		/// Deducts a build's price from the wood, stone and meat stocks using the same scaling as
		/// updateSkillIcon. Balances are not compared here; checkSkillCan makes that comparison
		/// with the identical formula. The owned count is read at call time, so the charge matches
		/// what was displayed only if that count has not changed in between.
		/// </summary>
		public void costBuildRes(BuildInfo buildInfo)
		{
            #region IFix patch
            if (WrappersManagerImpl.IsPatched(401))
            {
                WrappersManagerImpl.GetPatch(401).__Gen_Wrap_8(this, buildInfo);return;
            }
			#endregion
			int ownedCount = this.arrAllReadyBuild[buildInfo.iId];
			if (buildInfo.woodCost != 0)
			{
				this.iWoodNum -= GameItemCs.castFloatToInt(buildInfo.woodCost * (1f + (float)ownedCount * buildInfo.costAdd / 100f - this.arrBuffKey[150] / 100f));
			}
			if (buildInfo.stoneCost != 0)
			{
				this.iStoneNum -= GameItemCs.castFloatToInt(buildInfo.stoneCost * (1f + (float)ownedCount * buildInfo.costAdd / 100f - this.arrBuffKey[150] / 100f));
			}
			if (buildInfo.meatCost != 0)
			{
				this.iMeatNum -= GameItemCs.castFloatToInt(buildInfo.meatCost * (1f + (float)ownedCount * buildInfo.costAdd / 100f - this.arrBuffKey[150] / 100f));
			}
			// Only the local player's resource display is refreshed; other fighters change their
			// numbers without UI updates.
			if (this.bPlayer)
			{
				this.mainGameManger.updateResInfo();
			}
		}
		/// <summary>
		/// Returns whether this fighter may use the given build. Ids 55 and 69 are refused outright
		/// while mounted. After that, every non-zero cost must be covered, and add1 == 6 requires
		/// bChgBuild id 55. The later checks only clear result, so all of them run, and only the
		/// mount refusal reports anything to the user.
		/// </summary>
		public bool checkSkillCan(BuildInfo buildInfo)
		{
            #region IFix patch
            if (WrappersManagerImpl.IsPatched(391))
            {
                return WrappersManagerImpl.GetPatch(391).__Gen_Wrap_64(this, buildInfo);
            }
			#endregion
			if (buildInfo != null)
			{
				if (buildInfo.iId == 55 || buildInfo.iId == 69)
				{
					if (this.mount != null)
					{
						if (this.bPlayer)
						{
							// Only the local player sees the reminder popup; other fighters are
							// refused without a message.
							this.mainGameManger.uiPanel.Find("UI/Info_Remind").GetComponent<InfoRemind>().doShowInfo("骑乘状态下不能使用变身技能");
						}
						return false;
					}
				}
			}
			int ownedCount = this.arrAllReadyBuild[buildInfo.iId];
			bool result = true;
			if (buildInfo.woodCost != 0 && this.iWoodNum < GameItemCs.castFloatToInt(buildInfo.woodCost * (1f + (float)ownedCount * buildInfo.costAdd / 100f - this.arrBuffKey[150] / 100f)))
			{
				result = false;
			}
			if (buildInfo.stoneCost != 0 && this.iStoneNum < GameItemCs.castFloatToInt(buildInfo.stoneCost * (1f + (float)ownedCount * buildInfo.costAdd / 100f - this.arrBuffKey[150] / 100f)))
			{
				result = false;
			}
			if (buildInfo.meatCost != 0 && this.iMeatNum < GameItemCs.castFloatToInt(buildInfo.meatCost * (1f + (float)ownedCount * buildInfo.costAdd / 100f - this.arrBuffKey[150] / 100f)))
			{
				result = false;
			}
			if (this.bChgBuild == null || this.bChgBuild.iId != 55)
			{
				if (buildInfo.add1 == 6)
				{
					result = false;
				}
			}
			return result;
		}
		/// <summary>
		/// Sells the current mount by refunding part of its build cost, scaled by remaining mount
		/// HP, and then dismounts. Nothing happens unless both mountInfo and mount are present.
		/// </summary>
		public void doSell()
		{
            #region IFix patch
            if (WrappersManagerImpl.IsPatched(480))
            {
                WrappersManagerImpl.GetPatch(480).__Gen_Wrap_1(this);return;
            }
			#endregion
			if (this.mountInfo != null && this.mount != null)
			{
				// The refund fraction runs from 30% for a mount at 0 HP to 70% at full HP. For
				// example, stoneCost 200 at half HP gives refundRate = 0.5 and a refund of 100.
				float refundRate = (30f + 40f * this.iMountHp * 1f / this.getMaxMountHp()) / 100f;
				int stoneRefund = GameItemCs.castFloatToInt(this.mountInfo.stoneCost * refundRate);
				int woodRefund = GameItemCs.castFloatToInt(this.mountInfo.woodCost * refundRate);
				int meatRefund = GameItemCs.castFloatToInt(this.mountInfo.meatCost * refundRate);
				this.iStoneNum += stoneRefund;
				this.iWoodNum += woodRefund;
				this.iMeatNum += meatRefund;
				// The refund is taken before chgMount(false) is called, so it uses the mount HP at
				// the moment of sale.
				this.chgMount(false);
				if (this.bPlayer)
				{
					// For the local player, the sell button is hidden and the resource display is
					// refreshed.
					this.mainGameManger.uiPanel.Find("UI/sell").gameObject.SetActive(false);
					this.mainGameManger.updateResInfo();
				}
			}
		}
		/// <summary>
		/// Tests whether a spot is free for building: the given item's grid position, or this
		/// fighter's own when gameItem is null. It returns false as soon as any checked building
		/// lies closer than 7000 by getDistanceByVe2 and has bZhandi set. An empty candidate list
		/// returns true.
		/// </summary>
		public bool checkBuildCan(GameItemCs gameItem = null)
		{
            #region IFix patch
            if (WrappersManagerImpl.IsPatched(396))
            {
                return WrappersManagerImpl.GetPatch(396).__Gen_Wrap_64(this, gameItem);
            }
			#endregion
			int posX = 0;
			int posY = 0;
			if (gameItem != null)
			{
				posX = gameItem.iPosX;
				posY = gameItem.iPosY;
			}
			else
			{
				posX = this.iPosX;
				posY = this.iPosY;
			}
			// getCanCheckBuild returns indices into arrMoreBuild, so only the groups chosen for
			// this position are tested, not every building.
			List<int> canCheckBuild = this.mainGameManger.getCanCheckBuild(posX, posY);
			for (int i = 0; i < canCheckBuild.Count; i++)
			{
				List<BuildCs> buildGroup = this.mainGameManger.arrMoreBuild[canCheckBuild[i]];
				for (int j = 0; j < buildGroup.Count; j++)
				{
					int distance;
					if (gameItem != null)
					{
						distance = GameItemCs.getDistanceByVe2(gameItem, buildGroup[j]);
					}
					else
					{
						distance = GameItemCs.getDistanceByVe2(this, buildGroup[j]);
					}
					if (distance < 7000 && buildGroup[j].bZhandi)
					{
						return false;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Applies skill iSkillId to every living enemy fighter in range. The distance is
		/// multiplied by 10 and converted, so the &lt; 10 test admits targets under roughly 1.0
		/// world unit. The effect and sound play even when no one is hit.
		/// </summary>
		public void doOtherSkll(int iSkillId)
		{
            #region IFix patch
            if (WrappersManagerImpl.IsPatched(451))
            {
                WrappersManagerImpl.GetPatch(451).__Gen_Wrap_13(this, iSkillId);return;
            }
			#endregion
			for (int i = 0; i < this.mainGameManger.arrPlayerController.Count; i++)
			{
				Fight fight = this.mainGameManger.arrPlayerController[i];
				if (!fight.bDead)
				{
					if (fight != this)
					{
						if (fight.iPlayerTeam != this.iPlayerTeam)
						{
							if (GameItemCs.castFloatToInt(Vector3.Distance(fight.iRealPosition, this.iRealPosition) * 10f) < 10)
							{
								fight.beAttackBySkill(iSkillId, Vector3.zero, this);
							}
						}
					}
				}
			}
			this.addEffect("Effect/P_Jump2");
			this.PlaySounds("chuidi");
		}
		/// <summary>
		/// Raises current HP by iPercen percent of iMaxHp, then rebuilds the HP bar; for example,
		/// iMaxHp 800 and iPercen 25 add 200. A zero or negative iPercen skips the heal but still
		/// refreshes the bar from getMaxHp().
		/// </summary>
		public void chgHealthInfo(int iPercen)
		{
            #region IFix patch
            if (WrappersManagerImpl.IsPatched(481))
            {
                WrappersManagerImpl.GetPatch(481).__Gen_Wrap_13(this, iPercen);return;
            }
			#endregion
			if (iPercen > 0)
			{
				this.iHp += GameItemCs.castFloatToInt((float)this.iMaxHp * iPercen / 100f);
			}
			this.playerUiCs.initHpUi(this.getMaxHp());
			this.updateHealth(false);
		}
		/// <summary>
		/// Mount version of chgHealthInfo. mountInfo.hp is the percentage base, while the bar is
		/// sized by getMaxMountHp(). It does nothing at all without a mount.
		/// </summary>
		public void chgMountHealth(int iPercen)
		{
            #region IFix patch
            if (WrappersManagerImpl.IsPatched(482))
            {
                WrappersManagerImpl.GetPatch(482).__Gen_Wrap_13(this, iPercen);return;
            }
			#endregion
			if (this.mount == null)
			{
				return;
			}
			if (iPercen > 0)
			{
				this.iMountHp += GameItemCs.castFloatToInt((float)this.mountInfo.hp * iPercen / 100f);
			}
			this.playerUiCs.initHpUi(this.getMaxMountHp());
			this.updateMountHp();
		}
		/// <summary>
		/// Spawns a floating damage number beside this fighter's HUD. Nothing spawns while the
		/// loading screen is visible or when playerUi is null.
		/// </summary>
		public void addHitNum(int iNum, bool bBaoji)
		{
            #region IFix patch
            if (WrappersManagerImpl.IsPatched(478))
            {
                WrappersManagerImpl.GetPatch(478).__Gen_Wrap_33(this, iNum, bBaoji);return;
            }
			#endregion
			if (this.mainGameManger.loading.gameObject.activeSelf)
			{
				return;
			}
			// A critical hit uses the Num/BjNum prefab, placed 100 units below the spot where
			// ordinary Num/PgNum numbers appear.
			if (bBaoji)
			{
				if (this.playerUi != null)
				{
					GameObject numObj = AppFacade.panelMgr.InitUIPrefebByName("Num/BjNum", this.playerUi.parent);
					// SetAsFirstSibling draws the number beneath the other children of the HUD
					// parent, because Unity UI renders siblings in order.
					numObj.transform.SetAsFirstSibling();
					numObj.transform.localPosition = this.playerUi.localPosition - new Vector3(0f, 100f, 0f);
					numObj.GetComponent<NumCtr>().updateNum(iNum);
					numObj.GetComponent<NumCtr>().doBegin();
					return;
				}
			}
			else if (this.playerUi != null)
			{
				GameObject numObj = AppFacade.panelMgr.InitUIPrefebByName("Num/PgNum", this.playerUi.parent);
				numObj.transform.SetAsFirstSibling();
				numObj.transform.localPosition = this.playerUi.localPosition;
				numObj.GetComponent<NumCtr>().updateNum(iNum);
				numObj.GetComponent<NumCtr>().doBegin();
			}
		}
		/// <summary>
		/// Toggles AI control. An existing AI component is destroyed and its reference cleared;
		/// otherwise setAi() creates one. Two calls in a row return to the starting state.
		/// </summary>
		public void addAiTemp()
		{
            #region IFix patch
            if (WrappersManagerImpl.IsPatched(483))
            {
                WrappersManagerImpl.GetPatch(483).__Gen_Wrap_1(this);return;
            }
			#endregion
			if (this.ai != null)
			{
				UnityEngine.Object.Destroy(this.ai);
				this.ai = null;
				return;
			}
			this.setAi();
		}
		/// <summary>
		/// Forwards to the AI's doCheTui only when an AI is attached; without one, the call does
		/// nothing.
		/// </summary>
		public void doAiCheTuiTemp()
		{
            #region IFix patch
            if (WrappersManagerImpl.IsPatched(484))
            {
                WrappersManagerImpl.GetPatch(484).__Gen_Wrap_1(this);return;
            }
			#endregion
			if (this.ai != null)
			{
				this.ai.doCheTui();
			}
		}
		/// <summary>
		/// Same forwarding pattern for doZongGong.
		/// </summary>
		public void doAiZonggongTemp()
		{
            #region IFix patch
            if (WrappersManagerImpl.IsPatched(485))
            {
                WrappersManagerImpl.GetPatch(485).__Gen_Wrap_1(this);return;
            }
			#endregion
			if (this.ai != null)
			{
				this.ai.doZongGong();
			}
		}
		/// <summary>
		/// Pushes weapon and held-build counts to the HUD through chgWeaponBySort. Weapon 7 sends
		/// iWeaponAttackTimes with first argument 1, and any other weapon sends (0, 0). A held
		/// build with id 11 or 18, or id 17 with a stored oldHandBuild, then adds a second call
		/// carrying that build's hp. Other held ids add nothing.
		/// </summary>
		public void updateWeaponTimes()
		{
            #region IFix patch
            if (WrappersManagerImpl.IsPatched(125))
            {
                WrappersManagerImpl.GetPatch(125).__Gen_Wrap_1(this);return;
            }
			#endregion
			if (this.weaponCs.iId == 7)
			{
				this.playerUiCs.chgWeaponBySort(1, this.iWeaponAttackTimes);
			}
			else
			{
				this.playerUiCs.chgWeaponBySort(0, 0);
			}
			if (this.handBuild != null)
			{
				// While 17 is the temporary melee build swapped in by checkChgWeapon, the HUD
				// shows the hp of the build that was set aside.
				if (this.handBuild.iId == 17 && this.oldHandBuild != null)
				{
					this.playerUiCs.chgWeaponBySort(2, this.oldHandBuild.hp);
					return;
				}
				if (this.handBuild.iId == 11)
				{
					this.playerUiCs.chgWeaponBySort(2, this.handBuild.hp);
					return;
				}
				if (this.handBuild.iId == 18)
				{
					this.playerUiCs.chgWeaponBySort(3, this.handBuild.hp);
					return;
				}
			}
			else if (this.weaponCs.iId != 7)
			{
				// With no held build and a weapon other than 7, role 6 with an oldHandBuild only
				// logs and returns. Other roles repeat the (0, 0) call.
				if (this.roleCs.iId == 6)
				{
					if (this.oldHandBuild != null)
					{
						Debug.LogError("------------------");
						return;
					}
				}
				else
				{
					this.playerUiCs.chgWeaponBySort(0, 0);
				}
			}
		}
		/// <summary>
		/// For role 6 only, switches the held build to melee build 17 when an enemy target is
		/// within reach, and switches back otherwise.
		/// </summary>
		public void checkChgWeapon()
		{
            #region IFix patch
            if (WrappersManagerImpl.IsPatched(422))
            {
                WrappersManagerImpl.GetPatch(422).__Gen_Wrap_1(this);return;
            }
			#endregion
			// Spreads the work across frames: a fighter checks only when iFrameTimeTime and
			// iPlayerId agree modulo 9. For example, player id 4 checks on frames 4, 13, 22 and so
			// on.
			if (this.mainGameManger.iFrameTimeTime % 9 != this.iPlayerId % 9)
			{
				return;
			}
			// No switching happens while mounted or while iAttackTimes is above 0.
			if (this.mount != null)
			{
				return;
			}
			if (this.iAttackTimes > 0)
			{
				return;
			}
			if (this.roleCs != null)
			{
				if (this.roleCs.iId == 6)
				{
					int minDistance = 0;
					int targetIndex = 0;
					int iBeAttackDis = 0;
					// The search starts from a large sentinel. targetIndex stores index + 1, so 0 means
					// no target was found within the cutoff of 50 (5 world units).
					minDistance = 65535;
					List<int> canCheckBuild = this.mainGameManger.getCanCheckBuild(this.iPosX, this.iPosY);
					for (int i = 0; i < canCheckBuild.Count; i++)
					{
						List<BuildCs> buildGroup = this.mainGameManger.arrMoreBuild[canCheckBuild[i]];
						for (int j = 0; j < buildGroup.Count; j++)
						{
							BuildCs buildCs = buildGroup[j];
							// Candidate buildings need bInShadow equal to 1 and bNeedBuild set,
							// and must belong to no fighter or to another team.
							if (buildCs.bInShadow == 1)
							{
								if (buildCs.bNeedBuild)
								{
									if (!(buildCs.belongFight != null) || buildCs.belongFight.iPlayerTeam != this.iPlayerTeam)
									{
										int distance = GameItemCs.castFloatToInt(Vector3.Distance(buildCs.iRealPosition, this.iRealPosition) * 10f);
										if (distance < minDistance && distance < 50)
										{
											minDistance = distance;
											// targetIndex takes indices from three different
											// lists, so only whether it is zero is used
											// afterwards.
											targetIndex = j + 1;
											iBeAttackDis = buildCs.iBeAttackDis;
										}
									}
								}
							}
						}
					}
					for (int k = 0; k < this.mainGameManger.arrPlayerController.Count; k++)
					{
						Fight fight = this.mainGameManger.arrPlayerController[k];
						if (fight.bInShadow == 1 && !fight.bDead && fight != this && fight.iPlayerTeam != this.iPlayerTeam)
						{
							// Enemy pets also count as targets. The reach bonus taken is the
							// owner's iBeAttackDis, and the index stored is the owner's.
							if (fight.pets.Count != 0)
							{
								for (int l = 0; l < fight.pets.Count; l++)
								{
									int petDistance = GameItemCs.castFloatToInt(Vector3.Distance(fight.pets[l].iRealPosition, this.iRealPosition) * 10f);
									if (petDistance < minDistance && petDistance < 50)
									{
										minDistance = petDistance;
										targetIndex = k + 1;
										iBeAttackDis = fight.iBeAttackDis;
									}
								}
							}
							int distance = GameItemCs.castFloatToInt(Vector3.Distance(fight.iRealPosition, this.iRealPosition) * 10f);
							if (distance < minDistance && distance < 50)
							{
								minDistance = distance;
								targetIndex = k + 1;
								iBeAttackDis = fight.iBeAttackDis;
							}
						}
					}
					for (int m = 0; m < this.mainGameManger.arrBoss.Count; m++)
					{
						BossManager bossManager = this.mainGameManger.arrBoss[m];
						if (bossManager.bWasBorn)
						{
							int distance = GameItemCs.castFloatToInt(Vector3.Distance(bossManager.iRealPosition, this.iRealPosition) * 10f);
							if (distance < minDistance && distance < 50)
							{
								minDistance = distance;
								targetIndex = m + 1;
								iBeAttackDis = bossManager.iBeAttackDis;
							}
						}
					}
					// With no target inside the cut-off, any build set aside is restored, and
					// build 17 is dropped if it is still held.
					if (targetIndex == 0)
					{
						if (this.oldHandBuild != null)
						{
							this.handBuild = this.oldHandBuild;
							this.chgWeapon(true);
							this.oldHandBuild = null;
						}
						if (this.handBuild != null)
						{
							if (this.handBuild.iId == 17)
							{
								this.chgWeapon(false);
								this.handBuild = null;
							}
						}
					}
					else if (minDistance < Contans.Jinzhan_X + iBeAttackDis)
					{
						// A target inside Jinzhan_X plus its iBeAttackDis equips build 17. A
						// different held build is first parked in oldHandBuild so it can be
						// restored later. If 17 is already held, nothing changes.
						if (this.handBuild == null)
						{
							this.handBuild = BuildInfo.getBuildInfoByIdCopy(17, this);
							this.chgWeapon(true);
						}
						else if (this.handBuild.iId != 17)
						{
							this.oldHandBuild = this.handBuild;
							this.handBuild = BuildInfo.getBuildInfoByIdCopy(17, this);
							this.chgWeapon(true);
						}
					}
					else
					{
						// A target beyond reach but inside the cut-off is handled the same way as
						// having no target.
						if (this.oldHandBuild != null)
						{
							this.handBuild = this.oldHandBuild;
							this.chgWeapon(true);
							this.oldHandBuild = null;
						}
						if (this.handBuild != null)
						{
							if (this.handBuild.iId == 17)
							{
								this.chgWeapon(false);
								this.handBuild = null;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Runs the automatic attack of mount 57 using weapon 20. It counts down the attack
		/// animation and the cooldown, then strikes every valid target in front of the mount. Any
		/// hit restarts both counters.
		/// </summary>
		public void checkMountAttack()
		{
            #region IFix patch
            if (WrappersManagerImpl.IsPatched(444))
            {
                WrappersManagerImpl.GetPatch(444).__Gen_Wrap_1(this);return;
            }
			#endregion
			if (this.mount == null || this.mountInfo.iId != 57)
			{
				return;
			}
			// iMountAttackTimes counts down the attack animation. The animator's attack flag is
			// cleared when the count reaches zero, or when it is already zero but the flag is
			// still set.
			if (this.iMountAttackTimes > 0)
			{
				this.iMountAttackTimes--;
				if (this.iMountAttackTimes == 0 && this.mount != null)
				{
					this.mount_anim.SetBool("attack", false);
				}
			}
			else if (this.iMountAttackTimes == 0 && this.mount != null && this.mount_anim.GetBool("attack"))
			{
				this.mount_anim.SetBool("attack", false);
			}
			// While the cooldown runs, no targets are scanned on this call.
			if (this.iMountAttackCdTimes > 0)
			{
				this.iMountAttackCdTimes--;
				return;
			}
			bool attacked = false;
			Weapon weaponById = Weapon.getWeaponById(20, this);
			// A weapon target of 1 skips buildings and 2 skips fighters and bosses; any other
			// value checks all three.
			if (weaponById.target != 1)
			{
				List<int> canCheckBuild = this.mainGameManger.getCanCheckBuild(this.iPosX, this.iPosY);
				for (int i = 0; i < canCheckBuild.Count; i++)
				{
					List<BuildCs> buildGroup = this.mainGameManger.arrMoreBuild[canCheckBuild[i]];
					for (int j = 0; j < buildGroup.Count; j++)
					{
						BuildCs buildCs = buildGroup[j];
						if (buildCs.bInShadow == 1)
						{
							if (buildCs.bNeedBuild)
							{
								if (!(buildCs.belongFight != null) || buildCs.belongFight.iPlayerTeam != this.iPlayerTeam)
								{
									// Range uses grid positions: the iPosX/iPosY distance must be
									// within (Jinzhan_X + iBeAttackDis) × 1000, so grid distances
									// are scaled by 1000 relative to Jinzhan_X.
									if (GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(buildCs.iPosX, buildCs.iPosY), new Vector2(this.iPosX, this.iPosY))) <= (Contans.Jinzhan_X + buildCs.iBeAttackDis) * 1000)
									{
										Vector3 targetDir = buildCs.iRealPosition - this.iRealPosition;
										targetDir = targetDir.normalized;
										// Direction and facing are rounded to four decimals
										// through castFloatToInt, so the angle test works on
										// quantized values.
										targetDir = new Vector3(GameItemCs.castFloatToInt(targetDir.x * 10000f) / 10000f, GameItemCs.castFloatToInt(targetDir.y * 10000f) / 10000f, targetDir.z);
										Vector2 targetDirXY = new Vector2(targetDir.x, targetDir.y);
										Vector3 facing = new Vector3(0f, 1f, 0f);
										// Facing starts as +Y, is turned by iMountAngle about −Z,
										// and has y negated before the comparison.
										facing = Quaternion.AngleAxis(this.iMountAngle, new Vector3(0f, 0f, -1f)) * facing;
										facing.y *= -1f;
										facing = new Vector3(GameItemCs.castFloatToInt(facing.x * 10000f) / 10000f, GameItemCs.castFloatToInt(facing.y * 10000f) / 10000f, facing.z);
										// A limit of 60 degrees either side gives a 120-degree
										// cone, tested on the converted integer angle.
										if (GameItemCs.castFloatToInt(Vector2.Angle(targetDirXY, new Vector2(facing.x, facing.y))) <= 60)
										{
											int damage = weaponById.damage_base;
											// Buildings take the arrBuffKey[125] percentage bonus;
											// for example, damage_base 100 with 25 gives 125.
											// Fighters and bosses below receive plain damage_base.
											if (buildCs.bNeedBuild && this.arrBuffKey[125] != 0)
											{
												damage = GameItemCs.castFloatToInt(damage * (1f + this.arrBuffKey[125] / 100f));
											}
											buildCs.beAttackByBuild(damage, this, true, 0);
											attacked = true;
										}
									}
								}
							}
						}
					}
				}
			}
			if (weaponById.target != 2)
			{
				for (int k = 0; k < this.mainGameManger.arrPlayerController.Count; k++)
				{
					Fight fight = this.mainGameManger.arrPlayerController[k];
					if (fight.bInShadow == 1 && fight != this && !fight.bDead)
					{
						if (fight.iPlayerTeam != this.iPlayerTeam)
						{
							if (GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(fight.iPosX, fight.iPosY), new Vector2(this.iPosX, this.iPosY))) <= (Contans.Jinzhan_X + fight.iBeAttackDis) * 1000)
							{
								Vector3 targetDir = fight.iRealPosition - this.iRealPosition;
								targetDir = targetDir.normalized;
								targetDir = new Vector3(GameItemCs.castFloatToInt(targetDir.x * 10000f) / 10000f, GameItemCs.castFloatToInt(targetDir.y * 10000f) / 10000f, targetDir.z);
								Vector2 targetDirXY = new Vector2(targetDir.x, targetDir.y);
								Vector3 facing = new Vector3(0f, 1f, 0f);
								facing = Quaternion.AngleAxis(this.iMountAngle, new Vector3(0f, 0f, -1f)) * facing;
								facing.y *= -1f;
								facing = new Vector3(GameItemCs.castFloatToInt(facing.x * 10000f) / 10000f, GameItemCs.castFloatToInt(facing.y * 10000f) / 10000f, facing.z);
								if (GameItemCs.castFloatToInt(Vector2.Angle(targetDirXY, new Vector2(facing.x, facing.y))) <= 60)
								{
									fight.beAttackByBuild(weaponById.damage_base, this, true, 0);
									attacked = true;
								}
							}
						}
					}
				}
				for (int l = 0; l < this.mainGameManger.arrBoss.Count; l++)
				{
					BossManager bossManager = this.mainGameManger.arrBoss[l];
					if (bossManager.bWasBorn)
					{
						if (GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(bossManager.iPosX, bossManager.iPosY), new Vector2(this.iPosX, this.iPosY))) <= (Contans.Jinzhan_X + bossManager.iBeAttackDis) * 1000)
						{
							Vector3 targetDir = bossManager.iRealPosition - this.iRealPosition;
							targetDir = targetDir.normalized;
							targetDir = new Vector3(GameItemCs.castFloatToInt(targetDir.x * 10000f) / 10000f, GameItemCs.castFloatToInt(targetDir.y * 10000f) / 10000f, targetDir.z);
							Vector2 targetDirXY = new Vector2(targetDir.x, targetDir.y);
							Vector3 facing = new Vector3(0f, 1f, 0f);
							facing = Quaternion.AngleAxis(this.iMountAngle, new Vector3(0f, 0f, -1f)) * facing;
							facing.y *= -1f;
							facing = new Vector3(GameItemCs.castFloatToInt(facing.x * 10000f) / 10000f, GameItemCs.castFloatToInt(facing.y * 10000f) / 10000f, facing.z);
							if (GameItemCs.castFloatToInt(Vector2.Angle(targetDirXY, new Vector2(facing.x, facing.y))) <= 60)
							{
								bossManager.beAttackByBuild(weaponById.damage_base, this, true, 0);
								attacked = true;
							}
						}
					}
				}
			}
			if (attacked)
			{
				// Both counters divide by 0.02. shotTimer 10 with attackSpeed 1 gives about 1 /
				// 0.02 = 50 cooldown counts, and total 500 gives about 0.5 / 0.02 = 25 animation
				// counts.
				this.iMountAttackCdTimes = GameItemCs.castFloatToInt(weaponById.shotTimer / 10f * this.attackSpeed / 0.02f);
				this.iMountAttackTimes = GameItemCs.castFloatToInt(weaponById.total / 1000f / 0.02f);
				this.mount_anim.SetBool("attack", true);
				this.addEffect("Effect/P_Langzhua_2");
			}
		}
		/// <summary>
		/// Boards one of this fighter's own id-58 towers when it walks into one. The tower must be
		/// unoccupied, finished (iBuildTime 0), closer than 2000 grid units, and within 20 degrees
		/// of vec_move. The first match is boarded, and the check is skipped while mounted or while
		/// iRideCd is non-zero.
		/// </summary>
		public void checkOnTower()
		{
            #region IFix patch
            if (WrappersManagerImpl.IsPatched(437))
            {
                WrappersManagerImpl.GetPatch(437).__Gen_Wrap_1(this);return;
            }
			#endregion
			if (this.mount != null || this.iRideCd != 0)
			{
				return;
			}
			List<int> canCheckBuild = this.mainGameManger.getCanCheckBuild(this.iPosX, this.iPosY);
			for (int i = 0; i < canCheckBuild.Count; i++)
			{
				List<BuildCs> buildGroup = this.mainGameManger.arrMoreBuild[canCheckBuild[i]];
				for (int j = 0; j < buildGroup.Count; j++)
				{
					BuildCs buildCs = buildGroup[j];
					if (buildCs.belongFight != null)
					{
						if (buildCs.belongFight == this)
						{
							if (buildCs.buildInfo != null)
							{
								if (buildCs.buildInfo.iId == 58)
								{
									if (buildCs.iRideFight == null)
									{
										if (buildCs.iBuildTime == 0)
										{
											if (GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(this.iPosX, this.iPosY), new Vector2(buildCs.iPosX, buildCs.iPosY))) < 2000)
											{
												Vector3 towerDir = buildCs.iRealPosition - this.iRealPosition;
												towerDir = towerDir.normalized;
												towerDir = new Vector3(GameItemCs.castFloatToInt(towerDir.x * 10000f) / 10000f, GameItemCs.castFloatToInt(towerDir.y * 10000f) / 10000f, towerDir.z);
												if (GameItemCs.castFloatToInt(Vector2.Angle(new Vector2(towerDir.x, towerDir.y), new Vector2(this.vec_move.x, this.vec_move.y))) < 20)
												{
													this.chgOnTower(true, buildCs);
													return;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Attaches this fighter to a tower when b is true and detaches it when b is false. Both
		/// directions set iRideCd to 100, and checkOnTower refuses to board while it is non-zero.
		/// When leaving, buildCs is not read, and rideTower must still hold the tower being left.
		/// </summary>
		public void chgOnTower(bool b, BuildCs buildCs)
		{
            #region IFix patch
            if (WrappersManagerImpl.IsPatched(148))
            {
                WrappersManagerImpl.GetPatch(148).__Gen_Wrap_49(this, b, buildCs);return;
            }
			#endregion
			if (b)
			{
				this.iRideCd = 100;
				this.rideTower = buildCs;
				buildCs.iRideFight = this;
				this.rideTower.GetComponent<CarPos>().carWeaponPos.localEulerAngles = new Vector3(90f, -90f, 0f);
				this.rideTower.playerUi.gameObject.SetActive(false);
				Transform carWeaponPos = this.rideTower.GetComponent<CarPos>().carWeaponPos;
				// Parenting to the Seat node at zero local position makes the fighter move with
				// the tower's weapon mount.
				this.m_trans.parent = carWeaponPos.Find("Seat").transform;
				this.m_trans.localPosition = Vector3.zero;
				this.chgHpShow();
				this.move = false;
				this.UpdateUiPos();
				if (this.bPlayer)
				{
					// The local player's camera follow is switched off while seated and back on
					// after leaving.
					this.mainGameManger.cameFollow.FollowSt(false);
					return;
				}
			}
			else
			{
				this.iRideCd = 100;
				this.rideTower.playerUi.gameObject.SetActive(true);
				// The tower's back-reference is cleared before rideTower is nulled, because it is
				// reached through rideTower.
				this.rideTower.iRideFight = null;
				this.rideTower = null;
				// The fighter goes back under the game manager, placed at its iRealPosition.
				this.m_trans.parent = this.mainGameManger.transform;
				this.m_trans.localPosition = this.iRealPosition;
				this.chgHpShow();
				if (this.bPlayer)
				{
					this.mainGameManger.cameFollow.FollowSt(true);
				}
			}
		}
		/// <summary>
		/// For roles with id 9 or above, finds the nearest same-team id-61 building that is
		/// finished, has no pet and lies within 10000 grid units. It stores that building in
		/// longxue and sets bCanXiaoLong. Both are reset at the start of each call, so they reflect
		/// only the latest scan.
		/// </summary>
		public void checkCanBuildSuperSkill()
		{
            #region IFix patch
            if (WrappersManagerImpl.IsPatched(440))
            {
                WrappersManagerImpl.GetPatch(440).__Gen_Wrap_1(this);return;
            }
			#endregion
			if (this.roleCs.iId < 9)
			{
				return;
			}
			int minDistance = 9999999;
			this.longxue = null;
			bool oldCanXiaoLong = this.bCanXiaoLong;
			this.bCanXiaoLong = false;
			List<int> canCheckBuild = this.mainGameManger.getCanCheckBuild(this.iPosX, this.iPosY);
			for (int i = 0; i < canCheckBuild.Count; i++)
			{
				List<BuildCs> buildGroup = this.mainGameManger.arrMoreBuild[canCheckBuild[i]];
				for (int j = 0; j < buildGroup.Count; j++)
				{
					BuildCs buildCs = buildGroup[j];
					if (buildCs.buildInfo != null)
					{
						if (buildCs.buildInfo.iId == 61 && buildCs.belongFight != null && buildCs.belongFight.iPlayerTeam == this.iPlayerTeam && buildCs.iBuildTime == 0 && buildCs.pet == null)
						{
							int distance = GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(this.iPosX, this.iPosY), new Vector2(buildCs.iPosX, buildCs.iPosY)));
							if (distance < 10000 && distance < minDistance)
							{
								minDistance = distance;
								this.bCanXiaoLong = true;
								this.longxue = buildCs;
							}
						}
					}
				}
			}
			// Icons are refreshed only for the local player and only when availability flips, so
			// an unchanged state does not rerun updateSkillIcon.
			if (this.bPlayer && oldCanXiaoLong != this.bCanXiaoLong)
			{
				this.updateSkillIcon();
			}
		}
		/// <summary>
		/// Applies a mark only when none is active, setting bBiaojiTimes to 500 and showing the
		/// effect. While a mark runs, further calls are ignored: bSuper cannot upgrade it, and its
		/// duration is not refreshed.
		/// </summary>
		public override void addBiaoji(bool bSuper)
		{
            #region IFix patch
            if (WrappersManagerImpl.IsPatched(487))
            {
                WrappersManagerImpl.GetPatch(487).__Gen_Wrap_15(this, bSuper);return;
            }
			#endregion
			if (this.bBiaojiTimes == 0)
			{
				this.bBiaojiSuper = bSuper;
				this.bBiaojiTimes = GameItemCs.castFloatToInt(500f);
				this.addEffect("Effect/P_Biaoji");
			}
		}
	}
}
