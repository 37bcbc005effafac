using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
	/// <summary>
	/// Game entity for buildings, towers, traps, summoned companions and capturable public points.
	/// Positions are integers in units of 1/10000 of a local unit: iPosX 25000 sits at
	/// localPosition.x 2.5. Combat runs in updateByFrame and the damage entry points; Update only
	/// refreshes visuals.
	/// </summary>
	public class BuildCs : GameItemCs
	{
		private void Start()
		{
		}

		/// <summary>
		/// The health bar follows the entity every rendered frame, but only while it is alive. The
		/// "Rou" child, when shown, spins 5 degrees per frame around X.
		/// </summary>
		private void Update()
		{
			if (!this.bDead)
			{
				this.updateUiPos();
			}
			if (this.rou != null && this.rou.gameObject.activeSelf)
			{
				this.xRouPos += 5;
				this.rou.localEulerAngles = new Vector3((float)this.xRouPos, 42.4f, 0f);
			}
		}

		/// <summary>
		/// Throttled check: it runs only on frames where the frame counter and the owner's player
		/// id agree modulo 9. For ids 74, 75 and 76 it hides the "P_Suicongdingwei" child. It needs
		/// m_trans, which only initInfo sets.
		/// </summary>
		private void FixedUpdate()
		{
			if (this.belongFight != null && this.mainGameManager.iFrameTimeTime % 9 == this.belongFight.iPlayerId % 9 && this.buildInfo != null && (this.buildInfo.iId == 74 || this.buildInfo.iId == 75 || this.buildInfo.iId == 76))
			{
				this.m_trans.Find("P_Suicongdingwei").gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Sets up a timed blast that is tied to addToFight rather than placed on the map. After
		/// 150 calls to updateByFight it deals weapon.damage_base around addToFight's position and
		/// returns itself to the pool.
		/// </summary>
		public void initInfoOther(BuildInfo buildInfo, MainGameManager mainGameManager, Fight belongTo, Fight addToFight)
		{
			this.buildInfo = buildInfo;
			this.mainGameManager = mainGameManager;
			this.belongFight = belongTo;
			this.addToFight = addToFight;
			this.weapon = Weapon.getWeaponById(buildInfo.weaponId, this.belongFight);
			this.iCdTimes = 150;
			this.bDead = false;
		}

		/// <summary>
		/// Returns true only on the call that detonates and pools the object, so the caller can
		/// drop it from its list. Returns false while it counts down or once it is dead.
		/// </summary>
		public bool updateByFight()
		{
			if (this.bDead)
			{
				return false;
			}
			if (this.iCdTimes > 0)
			{
				this.iCdTimes--;
				// The blast radius compares distance in raw integer position units with explode *
				// 100. With explode = 30 the reach is 3000 units, or 0.3 local units.
				if (this.iCdTimes == 0)
				{
					// target 1 leaves out buildings and target 2 leaves out players; any other
					// value hits both. The building lists are searched only in the grid cells that
					// getCanCheckBuild returns for addToFight's position.
					if (this.weapon.target != 1)
					{
						List<int> canCheckBuild = this.mainGameManager.getCanCheckBuild(this.addToFight.iPosX, this.addToFight.iPosY);
						for (int i = 0; i < canCheckBuild.Count; i++)
						{
							List<BuildCs> list = this.mainGameManager.arrMoreBuild[canCheckBuild[i]];
							for (int j = 0; j < list.Count; j++)
							{
								BuildCs buildCs = list[j];
								if ((buildCs.belongFight == null || buildCs.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && (float)GameItemCs.castFloatToInt(Vector2.Distance(new Vector2((float)buildCs.iPosX, (float)buildCs.iPosY), new Vector2((float)this.addToFight.iPosX, (float)this.addToFight.iPosY))) <= this.weapon.explode * 100f)
								{
									buildCs.beAttackByBuild(this.weapon.damage_base, this.belongFight, false, 0);
								}
							}
						}
					}
					if (this.weapon.target != 2)
					{
						for (int k = 0; k < this.mainGameManager.arrPlayerController.Count; k++)
						{
							Fight fight = this.mainGameManager.arrPlayerController[k];
							if (!fight.bDead && fight.iPlayerTeam != this.belongFight.iPlayerTeam && (float)GameItemCs.castFloatToInt(Vector2.Distance(new Vector2((float)fight.iPosX, (float)fight.iPosY), new Vector2((float)this.addToFight.iPosX, (float)this.addToFight.iPosY))) <= this.weapon.explode * 100f)
							{
								fight.beAttackByBuild(this.weapon.damage_base, this.belongFight, false, 0);
							}
						}
						for (int l = 0; l < this.mainGameManager.arrOtherBuild.Count; l++)
						{
							BuildCs buildCs2 = this.mainGameManager.arrOtherBuild[l];
							if ((buildCs2.belongFight == null || buildCs2.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && (float)GameItemCs.castFloatToInt(Vector2.Distance(new Vector2((float)buildCs2.iPosX, (float)buildCs2.iPosY), new Vector2((float)this.addToFight.iPosX, (float)this.addToFight.iPosY))) <= this.weapon.explode * 100f)
							{
								buildCs2.beAttackByBuild(this.weapon.damage_base, this.belongFight, false, 0);
							}
						}
					}
					// Marked dead before pooling, so a second call returns false at once instead
					// of exploding again.
					this.bDead = true;
					AppFacade.panelMgr.doDesPoolGameObject(base.gameObject);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Resets every pooled field before use, because instances are reused through the panel
		/// manager's pool and old state would carry over. bNeedBuild true means a player places the
		/// building and it goes through the rise-up build phase. Public buildings take publicSort:
		/// 1 and 2 are resource points whose icon and name are set here, 3 is removed when
		/// destroyed, and 4 changes owner in a cycle.
		/// </summary>
		public void initInfo(BuildSort buildSort, BuildInfo buildInfo, MainGameManager mainGameManager, int tempX, int tempY, int iListPos, Fight belongTo = null, int publicSort = 1, bool bNeedBuild = false)
		{
			this.buildInfo = buildInfo;
			this.buildSort = buildSort;
			this.mainGameManager = mainGameManager;
			this._canvas = this.transform.Find("/UIPanel").GetComponent<Canvas>();
			this.m_trans = base.transform;
			// These ids, when not player-built, start offset by +2000 units on both axes from the
			// requested point.
			if (buildInfo != null && (buildInfo.iId == 15 || buildInfo.iId == 9 || buildInfo.iId == 67 || buildInfo.iId == 71 || buildInfo.iId == 74 || buildInfo.iId == 75 || buildInfo.iId == 76) && !bNeedBuild)
			{
				this.iPosX = tempX + 2000;
				this.iPosY = tempY + 2000;
			}
			else
			{
				this.iPosX = tempX;
				this.iPosY = tempY;
			}
			// iLongxue* keep the spawn spot as the home point that doGoBackToHome and the leash
			// range in checkPetAction measure from.
			this.iRealPosition = new Vector3((float)this.iPosX / 10000f, (float)this.iPosY / 10000f, 0f);
			this.iLongxueRealPos = this.iRealPosition;
			this.iLongxuePosX = this.iPosX;
			this.iLongxuePosY = this.iPosY;
			this.m_trans.localPosition = this.iRealPosition;
			this.playerUi = null;
			// Each building has its own health-bar UI under /UIPanel. Every removal path has to
			// return it to the pool (doDes, doDesBySelf, doGameEnd, publicSort 3 death).
			this.playerUi = AppFacade.panelMgr.InitUIPrefebByName("Role/PlayerUI", GameObject.Find("/UIPanel").transform, Vector3.zero, -1).transform;
			this.playerUi.SetAsFirstSibling();
			this.playerUiCs = this.playerUi.GetComponent<PlayerUiCs>();
			this.playerUiCs.init();
			// Ids 8 and 9 skip the building-level health layout.
			if (buildInfo != null && buildInfo.iId != 8 && buildInfo.iId != 9)
			{
				this.playerUiCs.initBuildHp(buildInfo.iBuildNowLv, buildInfo.iOtherSkillLv);
			}
			this.iBeforeHit = 0;
			this.iHideTimes = 0;
			this.iAddHpTimes = 0;
			this.iBeAttackTimes = 0;
			this.bBiaojiTimes = 0;
			this.bBiaojiSuper = false;
			this.iTreeAddTimes = 0;
			this.iDuCd = 0;
			this.iListPos = iListPos;
			this.pet = null;
			this.myLongxue = null;
			this.bCanAttackTarget = null;
			this.iRideFight = null;
			this.attackFight = null;
			this.weapon = null;
			this.iCdTimes = 0;
			this.attackFight1 = null;
			this.bShow = true;
			this.anchorTrans = null;
			this.iManAngle = 0;
			this.iChgAnim = 0;
			this.bRun = false;
			this.animator = null;
			this.petModel = null;
			this.iAttackTimes = 0;
			this.addToFight = null;
			this.bInShadow = 1;
			this.iBuildTime = 0;
			this.iAllBuildTime = 0;
			this.iHpAdd = 0;
			this.iZhanlingCd = 0;
			this.bNeedBuild = false;
			this.iHaveMeat = 0;
			this.buildSkill = null;
			this.iBeforeHit = 0;
			this.iWaringTime = 0;
			this.buildIcon = null;
			this.bUiPosInit = false;
			this.jianzaoEffect = null;
			this.iBeforAttackTimes = 0;
			this.iDiCiFix = 0f;
			this.iGouhuoAddHpTimes = 0;
			this.iGuoHuoHuiXueHp = 0;
			this.iDuTimes = 0;
			this.iBeDuFight = null;
			this.bSuperAttack = false;
			this.bHaveFruit = false;
			// Fruit trees start with no fruit. The fruit appears once iCdTimes counts down in
			// updateByFrame.
			if (buildInfo != null && (buildInfo.iId == 12 || buildInfo.iId == 13 || buildInfo.iId == 14))
			{
				this.m_trans.Find("juma/fruit").gameObject.SetActive(false);
				this.bHaveFruit = false;
			}
			Transform transform = mainGameManager.uiPanel.Find("Map");
			if (buildSort == BuildSort.Public)
			{
				this.publicSort = publicSort;
				this.buildIcon = AppFacade.panelMgr.InitUIPrefebByName("Building/buildIconPc", transform, new Vector3(0f, 0f, 0f), -1);
				// The minimap uses a scale of 8 minimap units per local unit.
				this.buildIcon.transform.localPosition = this.iRealPosition * 8f;
				this.updateMapIconPc();
				this.buildIcon.transform.Find("waring").gameObject.SetActive(false);
				this.bNeedBuild = bNeedBuild;
				this.iItemSort = 4;
				this.iBeAttackDis = 2;
				if (mainGameManager.iHelpNum == 1)
				{
					this.iHp = 400;
					this.iMaxHp = 400;
				}
				else if (buildInfo == null)
				{
					this.iHp = 1000;
					this.iMaxHp = 1000;
				}
				else
				{
					this.iHp = buildInfo.hp;
					this.iMaxHp = this.iHp;
				}
				if (publicSort == 1)
				{
					this.playerUi.Find("name").GetComponent<Text>().text = "矿井";
				}
				else if (publicSort == 2)
				{
					this.playerUi.Find("name").GetComponent<Text>().text = "伐木场";
				}
				else if (buildInfo != null)
				{
					this.playerUi.Find("name").GetComponent<Text>().text = buildInfo.name;
				}
				this.playerUi.Find("Hp").GetComponent<Image>().color = Color.grey;
				// Any help stage gives public points the enemy red color.
				if (mainGameManager.iHelpNum != 0)
				{
					this.playerUi.Find("Hp").GetComponent<Image>().color = new Color(1f, 0.16862746f, 0.22745098f, 1f);
					this.playerUi.Find("name").GetComponent<Text>().color = new Color(1f, 0.16862746f, 0.22745098f, 1f);
				}
				// publicSort 3 has no static collider to register.
				if (publicSort != 3)
				{
					base.transform.Find("collider").GetComponent<StaticCs>().doInit();
				}
				if (buildInfo != null && buildInfo.iId == 73)
				{
					this.weapon = Weapon.getWeaponById(buildInfo.weaponId, null);
					this.animator = this.m_trans.Find("Man").GetComponent<Animator>();
					this.petModel = this.m_trans.Find("Man");
				}
				this.bDead = false;
			}
			else
			{
				this.bNeedBuild = bNeedBuild;
				this.belongFight = belongTo;
				if (bNeedBuild)
				{

                    // Build time in frames = total cost / 20 * 50 / 2. A cost of 200 gives
                    // 200/20*50/2 = 250 frames.
                    iBuildTime = castFloatToInt((float) (buildInfo.meatCost + buildInfo.woodCost + buildInfo.stoneCost) / 20f * 50f / 2f);
					this.iAllBuildTime = this.iBuildTime;
					if (!this.mainGameManager.loading.gameObject.activeSelf)
					{
						this.jianzaoEffect = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_Jianzao", base.transform.parent).transform;
						this.jianzaoEffect.localPosition = this.m_trans.localPosition;
						this.jianzaoEffect.localEulerAngles = this.m_trans.localEulerAngles;
						this.jianzaoEffect.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_Jianzao", false, 60);
						this.jianzaoEffect.Find("Now").GetComponent<ParticleSystem>().Play();
					}
					if (buildInfo.iId == 58)
					{
						this.m_trans.localPosition = new Vector3((float) this.iPosX / 10000f, (float) this.iPosY / 10000f, 0f);
					}
					else
					{
						this.m_trans.localPosition = new Vector3((float) this.iPosX / 10000f, (float) this.iPosY / 10000f, (float) buildInfo.high / 1000f);
					}
					// Starts at half HP. iHpAdd is added every 5th frame, so over iBuildTime
					// frames it adds iHpAdd * iBuildTime/5, which is about iHp: 500 HP over 250
					// frames gives iHpAdd 10, added 50 times. On completion iHp is overwritten
					// with max minus the damage taken in the meantime.
					this.iHp = this.getMaxHp() / 2;
                    iHpAdd = castFloatToInt((float) iHp * 5 / (float) iBuildTime);
					if (belongFight.iPlayerTeam == this.mainGameManager.iMyTeam)
					{
						this.buildIcon = AppFacade.panelMgr.InitUIPrefebByName("Building/buildIcon", transform, new Vector3(0f, 0f, 0f), -1);
						this.buildIcon.transform.localPosition = this.iRealPosition * 8f;
						this.buildIcon.transform.SetAsFirstSibling();
						this.buildIcon.transform.Find("waring").gameObject.SetActive(false);
					}
					this.bDead = false;
					this.bNeedBuild = bNeedBuild;
				}
				else
				{
					this.iHp = this.getMaxHp();
					if (!this.mainGameManager.loading.gameObject.activeSelf)
					{
						GameObject gameObject = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_Jianzao1", base.transform.parent);
						gameObject.transform.localPosition = this.m_trans.localPosition;
						gameObject.transform.localEulerAngles = this.m_trans.localEulerAngles;
						gameObject.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_Jianzao1", false, 60);
					}
					this.bDead = false;
				}
				this.iBeAttackDis = 1;
				// weaponId 100 means the building has no weapon. Then iCdTimes serves as the timer
				// for that building's own periodic effect.
				if (buildInfo.weaponId != 100)
				{
					this.weapon = Weapon.getWeaponById(buildInfo.weaponId, belongFight);
					if (buildInfo.iId == 4)
					{
                        // Id 4 range is raised by buff 109 as a percentage. Range 20 with a 50%
                        // buff gives 30.
                        weapon.range = castFloatToInt((float) weapon.range * (1f + (belongFight.arrBuffKey[109] / 100f)));
					}
					// Cooldown frames = shotTimer * 5.
					this.iCdTimes = this.weapon.shotTimer * 5;
				}
				else if (buildInfo.iId == 12)
				{
					this.iCdTimes = 500;
				}
				else if (buildInfo.iId == 13)
				{
					this.iCdTimes = 750;
				}
				else if (buildInfo.iId == 14)
				{
					this.iCdTimes = 1000;
				}
				else if (buildInfo.iId == 19)
				{
					this.iCdTimes = 500;
				}
				else if (buildInfo.iId == 59)
				{
					this.rou = this.m_trans.Find("Rou");
					this.rou.gameObject.SetActive(false);
				}
				else
				{
					this.weapon = null;
					this.iCdTimes = 50;
				}
				// add1 1 marks a companion with a "Man" model. add2 0 makes it follow the owner
				// straight away unless it is still being built.
				if (buildInfo.add1 == 1)
				{
					if (buildInfo.add2 == 0 && !bNeedBuild)
					{
						this.anchorTrans = belongFight;
					}
					this.petModel = this.m_trans.Find("Man");
					this.petModel.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
				}
				if (buildInfo.add1 == 10)
				{
					this.petModel = this.m_trans.Find("Man");
					this.petModel.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
					this.animator = this.m_trans.Find("Man").GetComponent<Animator>();
				}
				if (buildInfo.iId == 58)
				{
					this.petModel = this.m_trans.Find("Man");
					this.petModel.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
				}
				if (buildInfo.iId == 68)
				{
					this.animator = this.m_trans.Find("Man").GetComponent<Animator>();
					this.petModel = this.m_trans.Find("Man");
					this.petModel.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
				}
				if (buildInfo.iId == 70)
				{
					this.animator = this.m_trans.Find("Man").GetComponent<Animator>();
					this.petModel = this.m_trans.Find("Man");
					this.petModel.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
				}
				if (buildInfo.iId == 71)
				{
					this.animator = this.m_trans.Find("Man").GetComponent<Animator>();
					this.petModel = this.m_trans.Find("Man");
					this.petModel.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
				}
				if (buildInfo.iId == 74)
				{
					this.animator = this.m_trans.Find("Man").GetComponent<Animator>();
					this.petModel = this.m_trans.Find("Man");
					this.petModel.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
				}
				if (buildInfo.iId == 75)
				{
					this.animator = this.m_trans.Find("Man").GetComponent<Animator>();
					this.petModel = this.m_trans.Find("Man");
					this.petModel.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
				}
				if (buildInfo.iId == 76)
				{
					this.animator = this.m_trans.Find("Man").GetComponent<Animator>();
					this.petModel = this.m_trans.Find("Man");
					this.petModel.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
				}
				if ((buildInfo.iId == 74 || buildInfo.iId == 75 || buildInfo.iId == 76) && this.animator != null)
				{
					this.animator.SetFloat("speed", 0f);
				}
				this.playerUi.Find("name").GetComponent<Text>().text = buildInfo.name;
				if (buildInfo.iId == 8 || buildInfo.iId == 9)
				{
					this.playerUi.Find("name").GetComponent<Text>().text = belongFight.playerName;
				}
				this.playerUi.Find("Hp").GetComponent<Image>().color = Color.green;
				// The shared random is drawn here even when the value goes unused. This keeps the
				// sequence aligned across clients.
				int num = mainGameManager.random.Next();
				if (belongFight.iPlayerTeam != this.mainGameManager.iMyTeam)
				{
					// Works out which opposing team gets red; the other gets magenta. Teams are
					// assumed to be numbered from 1.
					int num2 = 1;
					if (this.mainGameManager.iMyTeam == 1)
					{
						num2 = 2;
					}
					else
					{
						num2 = 1;
					}
					if (belongFight.iPlayerTeam == num2)
					{
						this.playerUi.Find("Hp").GetComponent<Image>().color = new Color(1f, 0.16862746f, 0.22745098f, 1f);
						this.playerUi.Find("name").GetComponent<Text>().color = new Color(1f, 0.16862746f, 0.22745098f, 1f);
					}
					else
					{
						this.playerUi.Find("Hp").GetComponent<Image>().color = new Color(0.99215686f, 0f, 0.72156864f, 1f);
						this.playerUi.Find("name").GetComponent<Text>().color = new Color(0.99215686f, 0f, 0.72156864f, 1f);
					}
					// Enemy spike traps (id 7) sit 0.08 higher and show no health bar.
					if (buildInfo.iId == 7)
					{
						this.m_trans.localPosition += new Vector3(0f, 0f, 0.08f);
						this.iDiCiFix = 0.08f;
						this.playerUi.gameObject.SetActive(false);
					}
				}
				else
				{
					this.playerUi.Find("Hp").GetComponent<Image>().color = Color.green;
					this.playerUi.Find("name").GetComponent<Text>().color = Color.green;
					// Own buildings sink by 0 to 0.0095 at random, in steps of 0.0005.
					float num3 = (float)(num % 20) * 0.0005f;
					this.iDiCiFix = -1f * num3;
				}
				if (buildInfo.iId == 7)
				{
					this.bInShadow = 0;
				}
				if (buildInfo.iId == 9 || buildInfo.iId == 15 || buildInfo.iId == 7 || buildInfo.iId == 16 || buildInfo.iId == 8 || buildInfo.iId == 20 || buildInfo.iId == 58 || buildInfo.iId == 67)
				{
					this.animator = this.m_trans.Find("Man").GetComponent<Animator>();
					if (buildInfo.iId == 58)
					{
						this.animator.SetInteger("state", 2);
					}
				}
				// Weapons 25 and 26 use a character model. Its skin texture comes from the owner's
				// role id and skin index, both counted from 1.
				if (this.weapon != null && (this.weapon.iId == 25 || this.weapon.iId == 26))
				{
					this.weapon.weaponImg = this.m_trans.Find("Man").GetComponent<WeaponHandPos>().pos.Find("Weapon").gameObject;
					this.manMesh = this.m_trans.Find("Man/renzhe").GetComponent<Renderer>().material;
					this.weapon.weaponMesh = this.weapon.weaponImg.GetComponent<Renderer>().material;
					this.setHide(1);
					if (buildInfo.iId == 9)
					{
						this.boomMesh = this.m_trans.Find("Man").GetComponent<WeaponHandPos>().pos2.Find("Boom/qibaofu/qibaofu001").GetComponent<Renderer>().material;
					}
					this.manMesh.SetTexture("_MainTex", PanelManager.arrSkinTexture[belongFight.roleCs.iId - 1][belongFight.iSkinSort - 1]);
				}
				if (buildInfo.iId == 6 || buildInfo.iId == 12 || buildInfo.iId == 13 || buildInfo.iId == 14)
				{
					this.m_trans.Find("fang").GetComponent<StaticCs>().doInit();
				}
				if (buildInfo.iId == 64 || buildInfo.iId == 65)
				{
					this.manMesh = this.m_trans.Find("tuteng1").GetComponent<Renderer>().material;
					this.setHide(1);
				}
				if (buildInfo.iId == 9 || buildInfo.iId == 15)
				{
					this.bZhandi = false;
				}
			}
			// publicSort 3 and higher keep the health UI from initBuildHp, or none at all.
			if (publicSort <= 2)
			{
				this.playerUiCs.initHpUi(this.getMaxHp());
			}
		}

		/// <summary>
		/// Moves the health bar to the model's screen position and pulses the minimap warning icon.
		/// </summary>
		private void updateUiPos()
		{
			if (this.playerUi != null)
			{
				this.bUiPosInit = true;
				Canvas canvas = this._canvas;
				float num = 0f;
				if (this.buildInfo != null)
				{
					num = (float)this.buildInfo.hpPosFix / 100f;
				}
				Vector2 vector;
				// Z is flattened to 0 before projecting, so the model's height does not push the
				// bar upward.
				RectTransformUtility.ScreenPointToLocalPointInRectangle((canvas.transform as RectTransform), Camera.main.WorldToScreenPoint(new Vector3(this.m_trans.position.x, this.m_trans.position.y, 0f)), canvas.worldCamera, out vector);
				(this.playerUi as RectTransform).anchoredPosition = vector + new Vector2(0f, 57f + num);
			}
			if (this.iWaringTime != 0)
			{
				this.iWaringTime--;
				if (this.buildIcon != null)
				{
					// The warning icon scale repeats every 20 frames, from 0.3 up to 0.3 +
					// 0.033*19 ≈ 0.93.
					this.buildIcon.transform.Find("waring").transform.localScale = new Vector3(0.3f + 0.033f * (float)((100 - this.iWaringTime) % 20), 0.3f + 0.033f * (float)((100 - this.iWaringTime) % 20), 1f);
				}
				if (this.buildIcon != null && this.iWaringTime == 0)
				{
					this.buildIcon.transform.Find("waring").gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Bullet damage path. The order of the modifiers matters: construction bonus, id 9
		/// reduction, id 20 cap, id 75 block, mark ×1.3, tutorial zeroing, then lifesteal on the
		/// final value.
		/// </summary>
		public override void beAttackByWeapon(BulletCs bulletCs)
		{
			if (this.bDead)
			{
				return;
			}
			if (this.buildInfo != null && this.buildInfo.iId == 7)
			{
				return;
			}
			if (bulletCs.belongFight != null && this.belongFight != null && bulletCs.belongFight.iPlayerTeam == this.belongFight.iPlayerTeam)
			{
				return;
			}
			// A role 1 awakened owner keeps id 4 untouchable while it is still being built.
			if (this.buildInfo != null && this.buildInfo.iId == 4 && this.belongFight != null && this.belongFight.roleCs.iId == 1 && this.belongFight.arrExolveCs[0].bAwake && this.iBuildTime > 0)
			{
				return;
			}
			int num = bulletCs.damage;
			// Buff 125 adds percent damage against player-built or public targets. A 100 hit with
			// a 50 buff becomes 150.
			if ((this.bNeedBuild || this.buildSort == BuildSort.Public) && bulletCs.bByPlayer && bulletCs.belongFight.arrBuffKey[125] != 0)
			{
                num += castFloatToInt((float) (bulletCs.damage * (bulletCs.belongFight.arrBuffKey[125] / 100f)));
			}
			if (this.buildInfo != null && this.buildInfo.iId == 9 && this.belongFight != null && bulletCs.weapon != null && bulletCs.weapon.lockTarget == 0)
			{
                num += castFloatToInt((float) (bulletCs.damage * -this.belongFight.arrBuffKey[120] / 100f));
			}
			// Id 20 caps each hit at 40 only while it is off cooldown, and at 10 with role 7
			// awakened.
			if (this.buildInfo != null && this.buildInfo.iId == 20 && this.iCdTimes == 0)
			{
				if (num > 40)
				{
					num = 40;
				}
				if (this.belongFight != null && this.belongFight.roleCs.iId == 7 && this.belongFight.arrExolveCs[0].bAwake && num > 10)
				{
					num = 10;
				}
			}
			if (this.buildInfo != null && this.buildInfo.iId == 75 && this.belongFight != null)
			{
				int num2 = this.belongFight.arrBuffKey[159];
				// Block chance = buff 159 percent. A blocked hit still shows a 0 damage number.
				if (this.mainGameManager.random.Next() % 100 < num2)
				{
					num = 0;
					this.addHitNum(num, false);
				}
			}
			if (this.bBiaojiSuper)
			{
                num = castFloatToInt((float) num * 1.3f);
			}
			// During tutorials only player id 1 can do damage.
			if (this.mainGameManager.iHelpNum != 0 && bulletCs.belongFight != null && bulletCs.belongFight.iPlayerId != 1)
			{
				num = 0;
			}
			if (bulletCs.bByPlayer && bulletCs.belongFight == this.mainGameManager.m_fight)
			{
				this.addHitNum(num, false);
			}
			// Lifesteal heals half the damage scaled by buff 103. 100 damage with a 40 buff heals
			// 20. Weapon 25 bullets heal the owner's first pet instead.
			if (bulletCs.belongFight != null && bulletCs.belongFight.arrBuffKey[103] != 0)
			{
				if (bulletCs.bByPlayer)
				{
                    int num3 = castFloatToInt((float) ((float) num * 0.5f * (bulletCs.belongFight.arrBuffKey[103] / 100f)));
					bulletCs.belongFight.doHealthChg(num3);
				}
				else if (bulletCs.weapon != null && bulletCs.weapon.iId == 25)
				{
                    int delta = castFloatToInt((float) ((float) num * 0.5f * (bulletCs.belongFight.arrBuffKey[103] / 100f)));
					if (bulletCs.belongFight.pets.Count != 0)
					{
						bulletCs.belongFight.pets[0].iHp += delta;
						bulletCs.belongFight.pets[0].updateHealth();
					}
				}
			}
			// iBeAttackTimes 200 stops passive regen for 200 frames.
			this.iHp -= num;
			this.iBeAttackTimes = 200;
			this.iBeforAttackTimes = 120;
			if (this.belongFight != null && this.belongFight.iPlayerTeam == this.mainGameManager.iMyTeam)
			{
				this.iWaringTime = 100;
				if (this.buildIcon != null)
				{
					this.buildIcon.transform.Find("waring").gameObject.SetActive(true);
				}
			}
			if (this.iBuildTime > 0)
			{
				this.iBeforeHit += num;
			}
			// Revive is checked before the death branch, so a successful 50% roll restores HP and
			// the building survives.
			if (this.buildInfo != null && this.buildInfo.iId == 75 && this.belongFight != null && this.belongFight.arrExolveCs[1].bAwake && this.iHp <= 0 && this.mainGameManager.random.Next() % 100 < 50)
			{
				this.doWarriorRevive();
			}
			if (this.iHp <= 0)
			{
				this.removeBiaoji();
				// Public points do not die, except publicSort 3. They reset HP and change owner.
				if (this.buildSort == BuildSort.Public)
				{
					if (this.publicSort == 3)
					{
						this.iHp = 0;
						this.bInShadow = 0;
						if (this.playerUi != null)
						{
							AppFacade.panelMgr.doDesPoolGameObject(this.playerUi.gameObject);
							this.playerUi = null;
							this.playerUiCs = null;
						}
						this.mainGameManager.arrMoreBuild[this.iListPos].Remove(this);
						this.bDead = true;
					}
					else if (this.publicSort == 4 && this.belongFight != null)
					{
						this.iHp = this.buildInfo.hp;
						this.belongFight = null;
						this.animator.SetBool("belong", false);
						this.playerUi.Find("Hp").GetComponent<Image>().color = Color.grey;
						this.animator.Play("bianzhongli");
						this.iCdTimes = 50;
						this.updateHealth();
						if (this.buildIcon != null)
						{
							this.updateMapIconPc();
						}
					}
					else
					{
						this.iHp = this.iMaxHp;
						if (this.buildInfo != null && this.buildInfo.iId == 73 && this.belongFight == null)
						{
							this.animator.Play("zhanju");
						}
						// Resource point counts per team are indexed by team - 1. The old owner
						// loses a point before the new one gains it.
						if (this.publicSort == 2 || this.publicSort == 1)
						{
							if (this.belongFight != null)
							{
								if (this.publicSort == 1)
								{
									this.mainGameManager.arrShiPointNum[this.belongFight.iPlayerTeam - 1]--;
								}
								else
								{
									this.mainGameManager.arrMuPointNum[this.belongFight.iPlayerTeam - 1]--;
								}
							}
							if (bulletCs.belongFight != null)
							{
								if (this.publicSort == 1)
								{
									this.mainGameManager.arrShiPointNum[bulletCs.belongFight.iPlayerTeam - 1]++;
								}
								else
								{
									this.mainGameManager.arrMuPointNum[bulletCs.belongFight.iPlayerTeam - 1]++;
								}
							}
							this.mainGameManager.updateResPoint();
						}
						if (bulletCs.belongFight != null)
						{
							this.belongFight = bulletCs.belongFight;
						}
						if (this.publicSort == 4)
						{
							this.animator.SetBool("belong", true);
							this.iCdTimes = 50;
						}
						if (this.buildIcon != null)
						{
							this.updateMapIconPc();
						}
						if (this.belongFight != null && this.belongFight.iPlayerTeam != this.mainGameManager.iMyTeam)
						{
							int num4 = 1;
							if (this.mainGameManager.iMyTeam == 1)
							{
								num4 = 2;
							}
							else
							{
								num4 = 1;
							}
							if (this.belongFight.iPlayerTeam == num4)
							{
								this.playerUi.Find("Hp").GetComponent<Image>().color = new Color(1f, 0.16862746f, 0.22745098f, 1f);
								this.playerUi.Find("name").GetComponent<Text>().color = new Color(1f, 0.16862746f, 0.22745098f, 1f);
							}
							else
							{
								this.playerUi.Find("Hp").GetComponent<Image>().color = new Color(0.99215686f, 0f, 0.72156864f, 1f);
								this.playerUi.Find("name").GetComponent<Text>().color = new Color(0.99215686f, 0f, 0.72156864f, 1f);
							}
						}
						else
						{
							this.playerUi.Find("Hp").GetComponent<Image>().color = Color.green;
							this.playerUi.Find("name").GetComponent<Text>().color = Color.green;
						}
						if (this.mainGameManager.iHelpNum == 7 || this.mainGameManager.iHelpNum == 27)
						{
							this.mainGameManager.doChgHelp();
						}
						if (this.belongFight.bPlayer)
						{
							this.belongFight.PlaySounds("zhanling");
						}
						// The first capture after frame 4000 spawns a reward, then waits 6000
						// frames before it can spawn again.
						if (this.mainGameManager.iNowFrame > 4000 && this.iZhanlingCd == 0)
						{
							this.iZhanlingCd = 6000;
							this.mainGameManager.createMogu(this.belongFight);
						}
					}
				}
				else
				{
					// Destroying a player building refunds build count, never below 0, and
					// resource drops.
					if (this.buildSkill != null)
					{
						this.checkBuildBoomRemoveBuffKey();
					}
					if (this.belongFight != null && this.buildInfo != null && this.buildInfo.buildnum != 0)
					{
						
                            this.belongFight.iBuildNum -= this.buildInfo.buildnum;
						if (this.belongFight.iBuildNum < 0)
						{
							this.belongFight.iBuildNum = 0;
						}
					}
					// Adds to arrAllReadyBuild for this id.
					if (this.bNeedBuild && this.buildInfo.costAdd != 0)
					{
						this.belongFight.arrAllReadyBuild[this.buildInfo.iId]++;
						if (this.belongFight.bPlayer)
						{
							this.belongFight.updateSkillIcon();
						}
					}
					if (this.belongFight.bPlayer)
					{
						this.mainGameManager.updateResInfo();
					}
					// Meat stored in a farm goes to the killer.
					if (this.iHaveMeat > 0 && bulletCs.belongFight != null)
					{
						bulletCs.belongFight.doAddRes(3, this.iHaveMeat);
					}
					// iListPos 100 means arrOtherBuild and -1 means no list (following a player).
					// Any other value is a grid cell index.
					if (this.iListPos == 100)
					{
						this.mainGameManager.arrOtherBuild.Remove(this);
					}
					else if (this.iListPos != -1)
					{
						this.mainGameManager.arrMoreBuild[this.iListPos].Remove(this);
					}
					this.doDes(bulletCs.belongFight);
				}
			}
			else if (bulletCs.bDuWeapon && this.buildInfo != null && (this.buildInfo.iId == 9 || this.buildInfo.iId == 15 || this.buildInfo.iId == 62))
			{
				this.doShangdu(bulletCs.belongFight);
			}
			if (!this.bDead)
			{
				this.updateHealth();
			}
			if (this.iRideFight != null)
			{
				this.iRideFight.updateRideTorrowHp();
			}
		}

		/// <summary>
		/// Damage path for non-bullet sources. Unlike bullets, spike traps (id 7) take damage here
		/// from a null source, which is how they wear themselves down.
		/// </summary>
		public override void beAttackByBuild(int damage, Fight attackFight, bool bByPlayer = false, int iKillSort = 0)
		{
			if (this.bDead)
			{
				return;
			}
			if (this.buildInfo != null && attackFight != null && this.buildInfo.iId == 7)
			{
				return;
			}
			if (attackFight != null && this.belongFight != null && attackFight.iPlayerTeam == this.belongFight.iPlayerTeam)
			{
				return;
			}
			if (this.buildInfo != null && this.buildInfo.iId == 20 && this.iCdTimes == 0)
			{
				if (damage > 40)
				{
					damage = 40;
				}
				if (this.belongFight != null && this.belongFight.roleCs.iId == 7 && this.belongFight.arrExolveCs[0].bAwake && damage > 10)
				{
					damage = 10;
				}
			}
			if (this.buildInfo != null && this.buildInfo.iId == 75 && this.belongFight != null)
			{
				int num = this.belongFight.arrBuffKey[159];
				if (this.mainGameManager.random.Next() % 100 < num)
				{
					damage = 0;
					Debug.LogError("格挡");
					this.addHitNum(damage, false);
				}
				else
				{
                    // Buff 120 reduces damage to id 75 by a percentage. With 20, a 100 hit becomes
                    // 80.
                    damage += castFloatToInt((float) (damage * -this.belongFight.arrBuffKey[120] / 100f));
				}
			}
			if (this.bBiaojiSuper)
			{
                damage = castFloatToInt((float) damage * 1.3f);
			}
			if (this.buildInfo != null && this.buildInfo.iId == 9 && this.belongFight != null && bByPlayer)
			{
                // Id 9 takes player hits scaled by (100 - buff 120)%.
                damage = castFloatToInt((float) (damage * (100 - this.belongFight.arrBuffKey[120]) / 100f));
			}
			if (bByPlayer && attackFight != null && attackFight == this.mainGameManager.m_fight)
			{
				this.addHitNum(damage, false);
			}
			this.iHp -= damage;
			this.iBeAttackTimes = 200;
			this.iBeforAttackTimes = 120;
			if (this.belongFight != null && this.belongFight.iPlayerTeam == this.mainGameManager.iMyTeam)
			{
				this.iWaringTime = 100;
				if (this.buildIcon != null)
				{
					this.buildIcon.transform.Find("waring").gameObject.SetActive(true);
				}
			}
			if (this.iBuildTime > 0)
			{
				this.iBeforeHit += damage;
			}
			if (bByPlayer && attackFight != null && attackFight.arrBuffKey[103] != 0)
			{
                int num2 = castFloatToInt((float) damage * 0.5f * (attackFight.arrBuffKey[103] / 100f));
				attackFight.doHealthChg(num2);
			}
			if (this.buildInfo != null && this.buildInfo.iId == 75 && this.belongFight != null && this.belongFight.arrExolveCs[1].bAwake && this.iHp <= 0 && this.mainGameManager.random.Next() % 100 < 50)
			{
				this.doWarriorRevive();
			}
			if (this.iHp <= 0)
			{
				if (this.buildSort == BuildSort.Public)
				{
					this.removeBiaoji();
					if (this.publicSort == 3)
					{
						this.iHp = 0;
						this.bInShadow = 0;
						if (this.playerUi != null)
						{
							AppFacade.panelMgr.doDesPoolGameObject(this.playerUi.gameObject);
							this.playerUi = null;
							this.playerUiCs = null;
						}
						this.bDead = true;
						this.mainGameManager.arrMoreBuild[this.iListPos].Remove(this);
					}
					else if (this.publicSort == 4 && this.belongFight != null)
					{
						this.iHp = this.buildInfo.hp;
						this.belongFight = null;
						this.animator.SetBool("belong", false);
						this.playerUi.Find("Hp").GetComponent<Image>().color = Color.grey;
						this.animator.Play("bianzhongli");
						this.iCdTimes = 50;
						if (this.buildIcon != null)
						{
							this.updateMapIconPc();
						}
						this.updateHealth();
					}
					else
					{
						this.iHp = this.iMaxHp;
						if (this.buildInfo != null && this.buildInfo.iId == 73 && this.belongFight == null)
						{
							this.animator.Play("zhanju");
						}
						if (this.publicSort == 2 || this.publicSort == 1)
						{
							if (this.belongFight != null)
							{
								if (this.publicSort == 1)
								{
									this.mainGameManager.arrShiPointNum[this.belongFight.iPlayerTeam - 1]--;
								}
								else
								{
									this.mainGameManager.arrMuPointNum[this.belongFight.iPlayerTeam - 1]--;
								}
							}
							if (attackFight != null)
							{
								if (this.publicSort == 1)
								{
									this.mainGameManager.arrShiPointNum[attackFight.iPlayerTeam - 1]++;
								}
								else
								{
									this.mainGameManager.arrMuPointNum[attackFight.iPlayerTeam - 1]++;
								}
							}
							this.mainGameManager.updateResPoint();
						}
						if (attackFight != null)
						{
							this.belongFight = attackFight;
						}
						if (this.publicSort == 4)
						{
							this.animator.SetBool("belong", true);
							this.iCdTimes = 50;
						}
						if (this.buildIcon != null)
						{
							this.updateMapIconPc();
						}
						if (this.belongFight != null && this.belongFight.iPlayerTeam != this.mainGameManager.iMyTeam)
						{
							int num3 = 1;
							if (this.mainGameManager.iMyTeam == 1)
							{
								num3 = 2;
							}
							else
							{
								num3 = 1;
							}
							if (this.belongFight.iPlayerTeam == num3)
							{
								this.playerUi.Find("Hp").GetComponent<Image>().color = new Color(1f, 0.16862746f, 0.22745098f, 1f);
								this.playerUi.Find("name").GetComponent<Text>().color = new Color(1f, 0.16862746f, 0.22745098f, 1f);
							}
							else
							{
								this.playerUi.Find("Hp").GetComponent<Image>().color = new Color(0.99215686f, 0f, 0.72156864f, 1f);
								this.playerUi.Find("name").GetComponent<Text>().color = new Color(0.99215686f, 0f, 0.72156864f, 1f);
							}
						}
						else
						{
							this.playerUi.Find("Hp").GetComponent<Image>().color = Color.green;
							this.playerUi.Find("name").GetComponent<Text>().color = Color.green;
						}
					}
				}
				else
				{
					if (this.buildSkill != null)
					{
						this.checkBuildBoomRemoveBuffKey();
					}
					if (this.belongFight != null && this.buildInfo != null && this.buildInfo.buildnum != 0)
					{
						
                            this.belongFight.iBuildNum -= this.buildInfo.buildnum;
						if (this.belongFight.iBuildNum < 0)
						{
							this.belongFight.iBuildNum = 0;
						}
					}
					if (this.bNeedBuild && this.buildInfo.costAdd != 0)
					{
						this.belongFight.arrAllReadyBuild[this.buildInfo.iId]++;
						if (this.belongFight.bPlayer)
						{
							this.belongFight.updateSkillIcon();
						}
					}
					if (this.belongFight.bPlayer)
					{
						this.mainGameManager.updateResInfo();
					}
					if (attackFight != null && this.iHaveMeat > 0)
					{
						attackFight.doAddRes(3, this.iHaveMeat);
					}
					if (this.iListPos == 100)
					{
						this.mainGameManager.arrOtherBuild.Remove(this);
					}
					else if (this.iListPos != -1)
					{
						this.mainGameManager.arrMoreBuild[this.iListPos].Remove(this);
					}
					this.doDes(attackFight);
				}
			}
			if (!this.bDead)
			{
				this.updateHealth();
			}
			if (this.iRideFight != null)
			{
				this.iRideFight.updateRideTorrowHp();
			}
		}

		/// <summary>
		/// Step toward the target at speed*10 units per frame. The direction is truncated to 4
		/// decimals to keep integer positions deterministic.
		/// </summary>
		public void doMove()
		{
			if (this.bCanAttackTarget == null)
			{
				return;
			}
			this.animator.SetFloat("speed", 0.02f);
			Vector3 a = (this.bCanAttackTarget.GetComponent<GameItemCs>().iRealPosition - this.iRealPosition).normalized;
            // Truncating to 4 decimals keeps the result the same across machines.
            a = new Vector3((float) castFloatToInt(a.x * 10000f) / 10000f, (float) castFloatToInt(a.y * 10000f) / 10000f, a.z);
            int num = castFloatToInt(a.x * (float) this.buildInfo.speed * 10f);
			int num2 = castFloatToInt(a.y * (float) this.buildInfo.speed * 10f);
			this.iPosX += num;
			this.iPosY += num2;
			this.iRealPosition = new Vector3((float) this.iPosX / 10000f, (float) this.iPosY / 10000f, 0f);
			this.m_trans.localPosition = new Vector3((float) this.iPosX / 10000f, (float) this.iPosY / 10000f, 0f);
			this.doRot(true);
		}

		/// <summary>
		/// Walks back to the home point using the same quantized step as doMove.
		/// </summary>
		public void doGoBackToHome()
		{
			this.iAttackTimes = 0;
			this.animator.SetInteger("state", 0);
			this.animator.SetFloat("speed", 0.02f);
			this.petModel.localPosition = new Vector3(0f, 0.15f, 0f);
			Vector3 a = (this.iLongxueRealPos - this.iRealPosition).normalized;
            a = new Vector3((float) castFloatToInt(a.x * 10000f) / 10000f, (float) castFloatToInt(a.y * 10000f) / 10000f, a.z);
            int num = castFloatToInt(a.x * (float) this.buildInfo.speed * 10f);
			int num2 = castFloatToInt(a.y * (float) this.buildInfo.speed * 10f);
			this.iPosX += num;
			this.iPosY += num2;
			this.iRealPosition = new Vector3((float) this.iPosX / 10000f, (float) this.iPosY / 10000f, 0f);
			this.m_trans.localPosition = new Vector3((float) this.iPosX / 10000f, (float) this.iPosY / 10000f, 0f);
			this.doRot(true);
		}

		/// <summary>
		/// Per-frame logic tick. While iBuildTime &gt; 0 only the build phase runs, and the method
		/// returns before any combat.
		/// </summary>
		public void updateByFrame()
		{
			if (this.iBeforAttackTimes > 0)
			{
				this.iBeforAttackTimes--;
			}
			if (this.bBiaojiTimes > 0)
			{
				this.bBiaojiTimes--;
				if (this.bBiaojiTimes == 0)
				{
					this.removeBiaoji();
				}
			}
			if (this.iGouhuoAddHpTimes > 0)
			{
				this.iGouhuoAddHpTimes--;
			}
			if (this.iBeAttackTimes > 0)
			{
				this.iBeAttackTimes--;
				if (this.iBeAttackTimes == 0)
				{
					this.iAddHpTimes = 0;
				}
			}
			if (this.iHideTimes > 0)
			{
				this.iHideTimes--;
				if (this.iHideTimes == 0)
				{
					this.rou.gameObject.SetActive(false);
				}
			}
			if (this.iZhanlingCd > 0)
			{
				this.iZhanlingCd--;
			}
			if (this.iBuildTime > 0)
			{
				this.iBuildTime--;
				// HP grows every 5th frame while building. The bar is filled against buildInfo.hp.
				if (this.iBuildTime % 5 == 0)
				{
					this.iHp += this.iHpAdd;
					if (this.playerUi != null)
					{
						this.playerUi.Find("Hp").GetComponent<Image>().fillAmount = (float)this.iHp * 1f / (float)this.buildInfo.hp;
					}
				}
				if (this.buildInfo.iId == 7)
				{
					// The model rises from below as the build goes on. Height = high/1000 *
					// remaining/total, reaching 0 when done.
					this.m_trans.localPosition = new Vector3((float)this.iPosX / 10000f, (float)this.iPosY / 10000f, (float)this.buildInfo.high / 1000f * (float)this.iBuildTime / (float)this.iAllBuildTime + this.iDiCiFix);
				}
				else if (this.buildInfo.iId != 58)
				{
					this.m_trans.localPosition = new Vector3((float)this.iPosX / 10000f, (float)this.iPosY / 10000f, (float)this.buildInfo.high / 1000f * (float)this.iBuildTime / (float)this.iAllBuildTime);
				}
				if (this.iBuildTime == 0)
				{
					if (this.jianzaoEffect != null)
					{
						this.jianzaoEffect.GetComponent<EffectCtr>().doDes();
						this.jianzaoEffect = null;
						if (!this.mainGameManager.loading.gameObject.activeSelf)
						{
							GameObject gameObject = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_Jianzao1", base.transform.parent);
							gameObject.transform.localPosition = this.m_trans.localPosition;
							gameObject.transform.localEulerAngles = this.m_trans.localEulerAngles;
							gameObject.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_Jianzao1", false, 60);
						}
					}
					if (this.animator != null)
					{
						this.animator.SetInteger("state", 0);
					}
					// Completion sets HP to max minus the damage taken during the build.
					this.iHp = this.getMaxHp() - this.iBeforeHit;
					this.m_trans.localPosition = new Vector3((float)this.iPosX / 10000f, (float)this.iPosY / 10000f, 0f + this.iDiCiFix);
					this.chgHealthInfo(0);
					if (this.buildSkill != null)
					{
						this.checkBuildAddBuffKey();
					}
					if (this.mainGameManager.iHelpNum == 9)
					{
						this.mainGameManager.doChgHelp();
					}
				}
				return;
			}
			if (this.bDead)
			{
				return;
			}
			if (this.anchorTrans != null)
			{
				this.doFollow();
			}
			if (this.iBuildTime == 0 && this.buildInfo != null && (this.buildInfo.iId == 64 || this.buildInfo.iId == 65) && this.belongFight != null && this.belongFight.roleCs.iId == 10 && this.belongFight.arrExolveCs[0].bAwake)
			{
				this.checkYinshen();
			}
			if (this.iGuoHuoHuiXueHp > 0)
			{
				this.doGuoHuoHuixue();
				this.iGuoHuoHuiXueHp = 0;
			}
			if (this.iDuTimes > 0)
			{
				// Poison hits for 10% of max HP every 150 frames, starting on the first frame. 750
				// frames gives 5 hits.
				if (this.iDuTimes % 150 == 1)
				{
                    beAttackByBuild(castFloatToInt((float) (this.getMaxHp() * 0.1f)), this.iBeDuFight, false, 0);
				}
				this.iDuTimes--;
				if (this.iDuTimes == 0 && this.duEffect != null)
				{
					this.duEffect.GetComponent<EffectCtr>().doDes();
					this.duEffect = null;
				}
			}
			// A pet belonging to this building is healed for 50, then waits 50 frames.
			if (this.pet != null && this.pet.bNotFullHp() && this.iGouhuoAddHpTimes == 0)
			{
				this.iGouhuoAddHpTimes = 50;
				this.pet.checkGouHuoHuixue(50);
			}
			// Id 62 chases targets within the leash, retreats home if it is more than 5 units
			// away, and stops at range*10 - 20.
			if (this.buildInfo != null && this.buildInfo.iId == 62)
			{
				this.checkPetAction();
				if (this.bCanAttackTarget == null)
				{
					this.attackFight = null;
					if (GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, this.iLongxueRealPos) * 100f) > 5)
					{
						this.doGoBackToHome();
					}
					else
					{
						this.animator.SetFloat("speed", 0f);
					}
				}
				else if (GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, this.bCanAttackTarget.GetComponent<GameItemCs>().iRealPosition) * 100f) > (float)(this.weapon.range * 10 - 20))
				{
					this.doMove();
				}
				else
				{
					this.animator.SetFloat("speed", 0.02f);
				}
			}
			// Id 65 every 100 frames poisons the first enemy within 300. If there is none, it arms
			// the first ally within 300.
			if (this.buildInfo != null && this.buildInfo.iId == 65)
			{
				if (this.iDuCd > 0)
				{
					this.iDuCd--;
				}
				if (this.iDuCd == 0)
				{
					bool flag = false;
					Fight fight = null;
					Fight fight2 = null;
					for (int i = 0; i < this.mainGameManager.arrPlayerController.Count; i++)
					{
						Fight fight3 = this.mainGameManager.arrPlayerController[i];
						if (!fight3.bDead && (float)GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight3.iRealPosition) * 100f) < 300f)
						{
							if (fight3.iPlayerTeam != this.belongFight.iPlayerTeam)
							{
								if (fight == null)
								{
									fight = fight3;
								}
							}
							else if (!(fight != null) && fight2 == null)
							{
								fight2 = fight3;
							}
						}
					}
					if (fight != null)
					{
						if (fight.doShangdu(this.belongFight))
						{
							flag = true;
						}
					}
					else if (fight2 != null && fight2.AddDuWeapong())
					{
						flag = true;
					}
					if (flag && !this.mainGameManager.loading.gameObject.activeSelf && this.m_trans.Find("effect") != null)
					{
						this.m_trans.Find("effect").GetComponent<ParticleSystem>().Simulate(0.1f);
						this.m_trans.Find("effect").GetComponent<ParticleSystem>().Play();
					}
					this.iDuCd = 100;
				}
			}
			// Private buildings act by id below. Public ones use the income branch.
			if (this.buildSort == BuildSort.Private)
			{
				if (this.weapon != null)
				{
					if (this.buildInfo.iId == 70)
					{
						if (this.iCdTimes == 0)
						{
							this.getRandomAttack();
							if (this.attackFight != null)
							{
								// Attack length in frames = total ms / 20 ms per frame. Total 1200
								// gives 60.
								this.iAttackTimes = GameItemCs.castFloatToInt((float)this.weapon.total / 1000f / 0.02f);
								this.iCdTimes = this.weapon.shotTimer * 5;
								this.animator.SetInteger("state", 1);
							}
						}
						else
						{
							this.iCdTimes--;
						}
					}
					else if (this.buildInfo.iId == 68)
					{
						// Id 68 switches mode: heal when an ally in range 100 is hurt, shoot when
						// an enemy is in range, otherwise idle.
						bool flag2 = false;
						bool flag3 = false;
						for (int j = 0; j < this.mainGameManager.arrPlayerController.Count; j++)
						{
							Fight fight4 = this.mainGameManager.arrPlayerController[j];
							if (!fight4.bDead)
							{
								int num = GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight4.iRealPosition) * 100f);
								if ((float)num < 100f && fight4.iPlayerTeam == this.belongFight.iPlayerTeam)
								{
									if (fight4.bNotFullHp())
									{
										if (this.iCdTimes == 0 && fight4.iGouhuoAddHpTimes == 0)
										{
                                            // The heal multiplies 50 by the integer-truncated
                                            // factor, so iHuiXueXishu 150 gives 50 and under 100
                                            // gives 0.
                                            fight4.checkGouHuoHuixue(50 * GameItemCs.castFloatToInt((float) ((float) this.buildInfo.iHuiXueXishu / 100f)));
										}
										flag2 = true;
									}
									if (fight4.pets.Count != 0)
									{
										for (int k = 0; k < fight4.pets.Count; k++)
										{
											BuildCs buildCs = fight4.pets[k];
											if (buildCs.bNotFullHp())
											{
												if (this.iCdTimes == 0 && buildCs.iGouhuoAddHpTimes == 0)
												{
                                                    buildCs.checkGouHuoHuixue(50 * GameItemCs.castFloatToInt((float) ((float) this.buildInfo.iHuiXueXishu / 100f)));
												}
												flag2 = true;
											}
										}
									}
								}
								else if ((float)num < (float)this.weapon.range * 10f && fight4.iPlayerTeam != this.belongFight.iPlayerTeam)
								{
									flag3 = true;
								}
							}
						}
						List<int> canCheckBuild = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
						for (int l = 0; l < canCheckBuild.Count; l++)
						{
							List<BuildCs> list = this.mainGameManager.arrMoreBuild[canCheckBuild[l]];
							for (int m = 0; m < list.Count; m++)
							{
								BuildCs buildCs2 = list[m];
								if ((buildCs2.belongFight == null || buildCs2.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && buildCs2.bInShadow == 1 && !buildCs2.bDead && GameItemCs.castFloatToInt(Vector3.Distance(buildCs2.iRealPosition, this.iRealPosition) * 100f) < this.weapon.range * 10)
								{
									flag3 = true;
								}
								if (buildCs2.buildInfo != null && (buildCs2.buildInfo.iId == 74 || buildCs2.buildInfo.iId == 75 || buildCs2.buildInfo.iId == 76) && buildCs2.belongFight != null && buildCs2.belongFight.iPlayerTeam == this.belongFight.iPlayerTeam && buildCs2.iBuildTime == 0 && GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, buildCs2.iRealPosition) * 100f) < 100f && buildCs2.bNotFullHp())
								{
									if (this.iCdTimes == 0 && buildCs2.iGouhuoAddHpTimes == 0)
									{
                                        buildCs2.checkGouHuoHuixue(50 * GameItemCs.castFloatToInt((float) ((float) this.buildInfo.iHuiXueXishu / 100f)));
									}
									flag2 = true;
								}
							}
						}
						for (int n = 0; n < this.mainGameManager.arrBoss.Count; n++)
						{
							BossManager bossManager = this.mainGameManager.arrBoss[n];
							if (bossManager.bWasBorn && (float)GameItemCs.castFloatToInt(Vector3.Distance(bossManager.iRealPosition, this.iRealPosition) * 100f) < (float)this.weapon.range * 10f)
							{
								flag3 = true;
							}
						}
						if (flag2)
						{
							this.playAnimByState(1);
						}
						else if (flag3)
						{
							int attackTarget = this.getAttackTarget();
							// 65535 from getAttackTarget means no target.
							int num2 = 65535;
							if (attackTarget < num2)
							{
								this.playAnimByState(2);
								this.doRot(false);
								if (this.iCdTimes == 0)
								{
									this.petModel.Find("effect").GetComponent<ParticleSystem>().Play();
									this.doShot();
								}
							}
						}
						else
						{
							this.playAnimByState(0);
						}
						if (this.iCdTimes > 0)
						{
							this.iCdTimes--;
						}
					}
					else if (this.buildInfo.iId == 76)
					{
						if (this.iCdTimes == 0)
						{
							if (this.doPasterAddHp())
							{
								this.iAttackTimes = GameItemCs.castFloatToInt((float)this.weapon.total / 1000f / 0.02f);
								this.iCdTimes = this.weapon.shotTimer * 5;
							}
						}
						else
						{
							this.iCdTimes--;
						}
					}
					else if (this.iCdTimes == 0)
					{
						// Id 9 attacks only while visible.
						if (this.buildInfo.iId != 9 || this.bInShadow == 1)
						{
							int attackTarget2 = this.getAttackTarget();
							int num3 = 65535;
							if (attackTarget2 < num3)
							{
								if (this.buildInfo.add1 == 1)
								{
									this.animator.SetInteger("state", 1);
									if (this.buildInfo.add2 != 0)
									{
										this.doRot(false);
										if (this.bInShadow != 1)
										{
											this.setHide(1);
											if (this.belongFight.arrExolveCs[0].bAwake)
											{
												this.bSuperAttack = true;
											}
										}
									}
									if (this.buildInfo.iId == 74 || this.buildInfo.iId == 75 || this.buildInfo.iId == 76)
									{
										if (this.anchorTrans == null)
										{
											this.doRot(false);
										}
									}
									// Id 75 uses the left and right hands in turn.
									if (this.buildInfo.iId == 75)
									{
										if (this.bWarriorAttackLeftHand)
										{
											this.animator.SetInteger("attacHand", 0);
											this.bWarriorAttackLeftHand = false;
											this.petModel.Find("effect1").GetComponent<ParticleSystem>().Play();
										}
										else
										{
											this.animator.SetInteger("attacHand", 1);
											this.bWarriorAttackLeftHand = true;
											this.petModel.Find("effect2").GetComponent<ParticleSystem>().Play();
										}
									}
									this.iAttackTimes = GameItemCs.castFloatToInt((float)this.weapon.total / 1000f / 0.02f);
								}
								else if (this.buildInfo.add1 == 10)
								{
									this.animator.SetInteger("state", 1);
									this.doRot(false);
									this.iAttackTimes = GameItemCs.castFloatToInt((float)this.weapon.total / 1000f / 0.02f);
								}
								else
								{
									if (this.buildInfo.iId == 58)
									{
										this.doRot(false);
									}
									else
									{
										this.doShot();
									}
									if (this.animator != null)
									{
										this.animator.SetInteger("state", 1);
									}
									if (this.buildInfo.iId == 58)
									{
										this.iAttackTimes = GameItemCs.castFloatToInt((float)this.weapon.total / 1000f / 0.02f);
									}
									else
									{
										this.iAttackTimes = GameItemCs.castFloatToInt((float)(this.weapon.shotTimer * 5 - 10));
									}
								}
								this.iCdTimes = this.weapon.shotTimer * 5;
							}
							else if (this.buildInfo.add2 != 0 && this.bInShadow == 1)
							{
								if (this.belongFight.iPlayerTeam == this.mainGameManager.iMyTeam)
								{
									this.setHide(2);
								}
								else
								{
									this.setHide(0);
								}
							}
						}
					}
					else if (this.iCdTimes > 0)
					{
						this.iCdTimes--;
						if (this.iCdTimes == 0 && this.weapon.weaponImg != null)
						{
							this.weapon.weaponImg.gameObject.SetActive(true);
						}
					}
				}
				else if (this.buildInfo.iId == 5)
				{
					// Campfire heals allies and their pets within 100, every 50 frames.
					if (this.iCdTimes == 0)
					{
						for (int num4 = 0; num4 < this.mainGameManager.arrPlayerController.Count; num4++)
						{
							Fight fight5 = this.mainGameManager.arrPlayerController[num4];
							if (!fight5.bDead && fight5.iPlayerTeam == this.belongFight.iPlayerTeam && (float)GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight5.iRealPosition) * 100f) < 100f)
							{
								if (fight5.iGouhuoAddHpTimes == 0 && fight5.bNotFullHp())
								{
                                    fight5.checkGouHuoHuixue(50 * GameItemCs.castFloatToInt((float) ((float) this.buildInfo.iHuiXueXishu / 100f)));
								}
								if (fight5.pets.Count != 0)
								{
									for (int num5 = 0; num5 < fight5.pets.Count; num5++)
									{
										BuildCs buildCs3 = fight5.pets[num5];
										if (buildCs3.iGouhuoAddHpTimes == 0 && buildCs3.bNotFullHp())
										{
                                            buildCs3.checkGouHuoHuixue(50 * GameItemCs.castFloatToInt((float) ((float) this.buildInfo.iHuiXueXishu / 100f)));
										}
									}
								}
							}
						}
						List<int> canCheckBuild2 = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
						for (int num6 = 0; num6 < canCheckBuild2.Count; num6++)
						{
							List<BuildCs> list2 = this.mainGameManager.arrMoreBuild[canCheckBuild2[num6]];
							for (int num7 = 0; num7 < list2.Count; num7++)
							{
								BuildCs buildCs4 = list2[num7];
								if (buildCs4.buildInfo != null && (buildCs4.buildInfo.iId == 74 || buildCs4.buildInfo.iId == 75 || buildCs4.buildInfo.iId == 76) && buildCs4.belongFight != null && buildCs4.belongFight.iPlayerTeam == this.belongFight.iPlayerTeam && buildCs4.iBuildTime == 0 && GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, buildCs4.iRealPosition) * 100f) < 100f && buildCs4.iGouhuoAddHpTimes == 0 && buildCs4.bNotFullHp())
								{
                                    buildCs4.checkGouHuoHuixue(50 * GameItemCs.castFloatToInt((float) ((float) this.buildInfo.iHuiXueXishu / 100f)));
								}
							}
						}
						this.iCdTimes = 50;
					}
					else if (this.iCdTimes > 0)
					{
						this.iCdTimes--;
					}
				}
				else if (this.buildInfo.iId == 20)
				{
					// Id 20 hits every enemy within 100 for add1. The cooldown is set only if
					// something was hit.
					if (this.iCdTimes == 0)
					{
						int num8 = this.buildInfo.add1;
						for (int num9 = 0; num9 < this.mainGameManager.arrPlayerController.Count; num9++)
						{
							Fight fight6 = this.mainGameManager.arrPlayerController[num9];
							if (!fight6.bDead && fight6.iPlayerTeam != this.belongFight.iPlayerTeam && fight6.bInShadow == 1 && (float)GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight6.iRealPosition) * 100f) < 100f)
							{
								this.animator.Play("Attack");
								fight6.beAttackByBuild(num8, this.belongFight, false, this.buildInfo.iId);
								this.iCdTimes = 50;
							}
						}
						List<int> canCheckBuild3 = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
						for (int num10 = 0; num10 < canCheckBuild3.Count; num10++)
						{
							List<BuildCs> list3 = this.mainGameManager.arrMoreBuild[canCheckBuild3[num10]];
							for (int num11 = 0; num11 < list3.Count; num11++)
							{
								BuildCs buildCs5 = list3[num11];
								if ((buildCs5.belongFight == null || buildCs5.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && buildCs5.bInShadow == 1 && (float)GameItemCs.castFloatToInt(Vector3.Distance(buildCs5.iRealPosition, this.iRealPosition) * 100f) < 100f)
								{
									this.animator.Play("Attack");
									buildCs5.beAttackByBuild(num8, this.belongFight, false, 0);
									this.iCdTimes = 50;
								}
							}
						}
						for (int num12 = 0; num12 < this.mainGameManager.arrOtherBuild.Count; num12++)
						{
							BuildCs buildCs6 = this.mainGameManager.arrOtherBuild[num12];
							if ((buildCs6.belongFight == null || buildCs6.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && buildCs6.bInShadow == 1 && (float)GameItemCs.castFloatToInt(Vector3.Distance(buildCs6.iRealPosition, this.iRealPosition) * 100f) < 100f)
							{
								this.animator.Play("Attack");
								buildCs6.beAttackByBuild(num8, this.belongFight, false, 0);
								this.iCdTimes = 50;
							}
						}
						if (this.iCdTimes == 0)
						{
							this.animator.Play("Stand");
						}
						else
						{
							this.m_trans.Find("eff").GetComponent<ParticleSystem>().Play();
						}
					}
					else if (this.iCdTimes > 0)
					{
						this.iCdTimes--;
					}
				}
				else if (this.buildInfo.iId == 7)
				{
					if (this.iCdTimes == 0)
					{
						int num13 = this.buildInfo.add1;
						bool flag4 = false;
						for (int num14 = 0; num14 < this.mainGameManager.arrPlayerController.Count; num14++)
						{
							Fight fight7 = this.mainGameManager.arrPlayerController[num14];
							// A spike hits within 45. Each frame it hits anything, it loses 20 HP
							// of its own.
							if (!fight7.bDead && fight7.iPlayerTeam != this.belongFight.iPlayerTeam && (float)GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight7.iRealPosition) * 100f) < 45f)
							{
								this.animator.Play("Attack");
								fight7.beAttackByBuild(num13, this.belongFight, false, this.buildInfo.iId);
								if (this.belongFight != null && this.belongFight.arrExolveCs[0].bAwake)
								{
									fight7.doInTrapByDiCi();
								}
								this.iCdTimes = 20;
								flag4 = true;
							}
						}
						List<int> canCheckBuild4 = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
						for (int num15 = 0; num15 < canCheckBuild4.Count; num15++)
						{
							List<BuildCs> list4 = this.mainGameManager.arrMoreBuild[canCheckBuild4[num15]];
							for (int num16 = 0; num16 < list4.Count; num16++)
							{
								BuildCs buildCs7 = list4[num16];
								if (buildCs7.bInShadow == 1 && !buildCs7.bNeedBuild && buildCs7.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam && (float)GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, buildCs7.iRealPosition) * 100f) < 45f)
								{
									this.animator.Play("Attack");
									buildCs7.beAttackByBuild(num13, this.belongFight, false, 0);
									this.iCdTimes = 20;
									flag4 = true;
								}
							}
						}
						for (int num17 = 0; num17 < this.mainGameManager.arrOtherBuild.Count; num17++)
						{
							BuildCs buildCs8 = this.mainGameManager.arrOtherBuild[num17];
							if (buildCs8.bInShadow == 1 && !buildCs8.bNeedBuild && buildCs8.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam && (float)GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, buildCs8.iRealPosition) * 100f) < 45f)
							{
								this.animator.Play("Attack");
								buildCs8.beAttackByBuild(num13, this.belongFight, false, 0);
								this.iCdTimes = 20;
								flag4 = true;
							}
						}
						if (flag4)
						{
							this.beAttackByBuild(20, null, false, 0);
						}
					}
					else if (this.iCdTimes > 0)
					{
						this.iCdTimes--;
					}
				}
				else if (this.buildInfo.iId == 12 || this.buildInfo.iId == 13 || this.buildInfo.iId == 14)
				{
					// Trees regenerate 1 HP every 10 frames, or 2 with role 6 awakened.
					if (this.iBuildTime == 0 && !this.bDead && this.iTreeAddTimes < 10)
					{
						this.iTreeAddTimes++;
						if (this.iTreeAddTimes == 10)
						{
							if (this.iHp < this.getMaxHp())
							{
								this.iHp++;
								if (this.belongFight != null && this.belongFight.roleCs.iId == 6 && this.belongFight.arrExolveCs[0].bAwake)
								{
									this.iHp++;
								}
								this.updateHealth();
							}
							this.iTreeAddTimes = 0;
						}
					}
					if (!this.bHaveFruit)
					{
						if (this.iCdTimes == 0)
						{
							this.bHaveFruit = true;
							this.m_trans.Find("juma/fruit").gameObject.SetActive(true);
						}
						else if (this.iCdTimes > 0)
						{
							this.iCdTimes--;
						}
					}
					else
					{
						for (int num18 = 0; num18 < this.mainGameManager.arrPlayerController.Count; num18++)
						{
							Fight fight8 = this.mainGameManager.arrPlayerController[num18];
							if (!fight8.bDead && fight8.iPlayerTeam == this.belongFight.iPlayerTeam && (float)GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight8.iRealPosition) * 100f) < 45f)
							{
								if (this.buildInfo.iId == 12 && fight8.iHp < fight8.getMaxHp())
								{
									fight8.addEffect("Effect/P_huixue");
									fight8.iHealthTimesTool = 30;
									fight8.doHealthChg(200);
									this.m_trans.Find("juma/fruit").gameObject.SetActive(false);
									this.bHaveFruit = false;
									this.iCdTimes = 500;
									if (!(this.belongFight != null))
									{
										break;
									}
                                    // Buff 136 cuts the fruit regrow time. 500 frames with a 20
                                    // buff gives 400.
                                    iCdTimes = castFloatToInt((float) (this.iCdTimes * (1f - (this.belongFight.arrBuffKey[136] / 100f))));
									break;
								}
								else if ((this.buildInfo.iId == 13 || this.buildInfo.iId == 14) && fight8.doAddSkill(24 + this.buildInfo.iId - 13))
								{
									this.bHaveFruit = false;
									// Fruit cooldown id 13: 15*50 = 750 frames; id 14: 20*50 =
									// 1000.
									this.iCdTimes = (10 + (this.buildInfo.iId - 12) * 5) * 50;
									this.m_trans.Find("juma/fruit").gameObject.SetActive(false);
									if (!this.belongFight.arrExolveCs[1].bAwake)
									{
										break;
									}
									fight8.doAddSkill(25);
									break;
								}
							}
						}
					}
				}
				else if (this.buildInfo.iId == 19)
				{
					if (this.iCdTimes == 0)
					{
						// The farm gains 10 meat every 500 frames, up to 100. The first ally
						// within 45 collects it.
						this.iCdTimes = 500;
						if (this.iHaveMeat < 100)
						{
							this.iHaveMeat += 10;
							if (this.playerUi != null)
							{
								this.playerUi.Find("name").GetComponent<Text>().text = "农场(" + this.iHaveMeat + "/100)";
							}
						}
					}
					else if (this.iCdTimes > 0)
					{
						this.iCdTimes--;
					}
					if (this.iHaveMeat > 0)
					{
						for (int num19 = 0; num19 < this.mainGameManager.arrPlayerController.Count; num19++)
						{
							Fight fight9 = this.mainGameManager.arrPlayerController[num19];
							if (!fight9.bDead && fight9.iPlayerTeam == this.belongFight.iPlayerTeam && (float)GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight9.iRealPosition) * 100f) < 45f)
							{
								fight9.doAddRes(3, this.iHaveMeat);
								this.iHaveMeat = 0;
								if (!(this.playerUi != null))
								{
									break;
								}
								this.playerUi.Find("name").GetComponent<Text>().text = "农场";
								break;
							}
						}
					}
				}
				else if (this.buildInfo.iId == 59)
				{
					bool flag5 = false;
					for (int num20 = 0; num20 < this.mainGameManager.arrPlayerController.Count; num20++)
					{
						Fight fight10 = this.mainGameManager.arrPlayerController[num20];
						// Meat station heals allies with more than 5 meat for 5 meat each, every
						// 50 frames.
						if (!fight10.bDead && fight10.iPlayerTeam == this.belongFight.iPlayerTeam && fight10.iMeatNum > 5 && fight10.bNotFullHp() && (float)GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight10.iRealPosition) * 100f) < 100f)
						{
							flag5 = true;
						}
					}
					if (flag5)
					{
						this.iHideTimes = 0;
						this.rou.gameObject.SetActive(true);
					}
					else if (this.iHideTimes == 0)
					{
						this.iHideTimes = 30;
					}
					if (this.iCdTimes == 0)
					{
						for (int num21 = 0; num21 < this.mainGameManager.arrPlayerController.Count; num21++)
						{
							Fight fight11 = this.mainGameManager.arrPlayerController[num21];
							if (!fight11.bDead && fight11.iPlayerTeam == this.belongFight.iPlayerTeam && fight11.iMeatNum > 5 && fight11.bNotFullHp() && (float)GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight11.iRealPosition) * 100f) < 100f)
							{
								bool flag6 = true;
								if (fight11.iGouhuoAddHpTimes == 0)
								{
                                    // Buff 143 scales the 100 HP heal by a percentage.
                                    int iAddHp = castFloatToInt((float) (100f * (1f + (this.belongFight.arrBuffKey[143] / 100f))));
									fight11.checkGouHuoHuixue(iAddHp);
									flag6 = true;
								}
								if (flag6)
								{
									fight11.doAddRes(3, -5);
								}
							}
						}
						this.iCdTimes = 50;
					}
					else if (this.iCdTimes > 0)
					{
						this.iCdTimes--;
					}
				}
				else if (this.buildInfo.iId == 67)
				{
					// Id 67 repairs the nearest, and with role 11 awakened the second nearest,
					// damaged player building within 200.
					if (this.iCdTimes == 0)
					{
						bool flag7 = false;
						int num22 = 2147483647;
						int num23 = 2147483647;
						BuildCs buildCs9 = null;
						BuildCs buildCs10 = null;
						List<int> canCheckBuild5 = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
						for (int num24 = 0; num24 < canCheckBuild5.Count; num24++)
						{
							List<BuildCs> list5 = this.mainGameManager.arrMoreBuild[canCheckBuild5[num24]];
							for (int num25 = 0; num25 < list5.Count; num25++)
							{
								BuildCs buildCs11 = list5[num25];
								if (buildCs11.bNeedBuild && buildCs11.iBuildTime == 0 && !buildCs11.bDead && buildCs11.belongFight != null && buildCs11.belongFight.iPlayerTeam == this.anchorTrans.iPlayerTeam && buildCs11.bNotFullHp() && (buildCs11.buildInfo == null || buildCs11.buildInfo.iId != 73))
								{
									int num26 = GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, buildCs11.iRealPosition) * 100f);
									if ((float)num26 < 200f)
									{
										if (num26 < num22)
										{
											buildCs10 = buildCs9;
											buildCs9 = buildCs11;
											num23 = num22;
											num22 = num26;
										}
										else if (num26 < num23)
										{
											buildCs10 = buildCs11;
											num23 = num26;
										}
										flag7 = true;
									}
								}
							}
						}
						if (flag7)
						{
							this.animator.SetInteger("state", 1);
							int num27 = GameItemCs.castFloatToInt(50f * (1f + (this.belongFight.arrBuffKey[152] / 100f)));
							if (buildCs9 != null)
							{
								buildCs9.addBuildHp(num27);
							}
							if (buildCs10 != null && this.belongFight != null && this.belongFight.roleCs.iId == 11 && this.belongFight.arrExolveCs[1].bAwake)
							{
								buildCs10.addBuildHp(num27);
							}
							this.iCdTimes = 50;
						}
						else if (!flag7)
						{
							this.animator.SetInteger("state", 0);
						}
					}
					else
					{
						this.iCdTimes--;
					}
				}
			}
			else if (this.buildInfo != null && this.buildInfo.iId == 73 && this.belongFight != null)
			{
				if (this.iCdTimes == 0)
				{
					// Id 73 keeps its target until it dies or joins its own team, then picks a
					// random enemy building from any list.
					if (this.attackFight == null || this.attackFight.GetComponent<BuildCs>().bDead || (this.attackFight.GetComponent<BuildCs>().belongFight != null && this.attackFight.GetComponent<BuildCs>().belongFight.iPlayerTeam == this.belongFight.iPlayerTeam))
					{
						List<GameItemCs> list6 = new List<GameItemCs>();
						this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
						for (int num28 = 0; num28 < this.mainGameManager.arrMoreBuild.Count; num28++)
						{
							List<BuildCs> list7 = this.mainGameManager.arrMoreBuild[num28];
							for (int num29 = 0; num29 < list7.Count; num29++)
							{
								BuildCs buildCs12 = list7[num29];
								if (buildCs12.belongFight != null && buildCs12.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam && buildCs12.bInShadow == 1 && !buildCs12.bDead)
								{
									list6.Add(buildCs12);
								}
							}
						}
						if (list6.Count == 0)
						{
							this.attackFight = null;
						}
						else
						{
							int index = this.mainGameManager.random.Next() % list6.Count;
							this.attackFight = list6[index].transform;
						}
					}
					if (this.attackFight != null)
					{
						this.iAttackTimes = GameItemCs.castFloatToInt((float)this.weapon.total / 1000f / 0.02f);
						this.iCdTimes = this.weapon.shotTimer * 5;
						this.animator.Play("Attack");
					}
				}
				else if (this.iCdTimes > 0)
				{
					this.iCdTimes--;
				}
			}
			else
			{
				// Owned resource points pay out every 400 frames, on the tick where iCdTimes is 1.
				if (this.iCdTimes == 0)
				{
					if (this.belongFight != null)
					{
						this.iCdTimes = 400;
					}
				}
				else if (this.iCdTimes > 0)
				{
					if (this.iCdTimes == 1 && this.belongFight != null)
					{
						for (int num30 = 0; num30 < this.mainGameManager.arrPlayerController.Count; num30++)
						{
							if (this.mainGameManager.arrPlayerController[num30].iPlayerTeam == this.belongFight.iPlayerTeam)
							{
								this.mainGameManager.arrPlayerController[num30].doAddRes(this.publicSort, 15);
								if (this.publicSort == 2)
								{
									this.mainGameManager.arrPlayerController[num30].doAddRes(3, 8);
								}
							}
						}
						if (this.mainGameManager.iModel == 2)
						{
							this.mainGameManager.updateWinScore(10, this.belongFight.iPlayerTeam);
						}
						if (this.belongFight.iPlayerTeam == this.mainGameManager.iMyTeam)
						{
							if (this.publicSort == 2)
							{
								if (this.playerUi != null)
								{
									this.playerUi.Find("res2/addScore").gameObject.GetComponent<Text>().text = "+" + 10;
									this.playerUi.Find("res2").gameObject.SetActive(false);
									this.playerUi.Find("res2").gameObject.SetActive(true);
									this.playerUi.Find("res2").GetComponent<Animation>().Play();
								}
								base.Invoke("showMeat", 0.2f);
							}
							if (this.publicSort == 1 && this.playerUi != null)
							{
								this.playerUi.Find("res1/addScore").gameObject.GetComponent<Text>().text = "+" + 10;
								this.playerUi.Find("res1").gameObject.SetActive(false);
								this.playerUi.Find("res1").gameObject.SetActive(true);
								this.playerUi.Find("res1").GetComponent<Animation>().Play();
							}
						}
					}
					this.iCdTimes--;
				}
				// Public points regenerate 3% of max HP every 60 frames once 200 frames pass
				// without damage.
				if (this.iBeAttackTimes == 0)
				{
					this.iAddHpTimes++;
					if (this.iAddHpTimes % 60 == 59)
					{
						this.iHp += GameItemCs.castFloatToInt((float)this.getMaxHp() * 0.03f);
						this.updateHealth();
					}
				}
			}
			if (this.iAttackTimes > 0)
			{
				this.iAttackTimes--;
				if (this.buildInfo.add1 == 1 || this.buildInfo.add1 == 10 || this.buildInfo.iId == 58 || this.buildInfo.iId == 70 || this.buildInfo.iId == 73)
				{
					if (this.buildInfo.iId == 70 && this.iAttackTimes == 55 && !this.mainGameManager.loading.gameObject.activeSelf)
					{
						this.m_trans.Find("effect").GetComponent<ParticleSystem>().Simulate(0.1f);
						this.m_trans.Find("effect").GetComponent<ParticleSystem>().Play();
					}
					if (this.buildInfo.iId == 73 && this.iAttackTimes == 55 && !this.mainGameManager.loading.gameObject.activeSelf)
					{
						this.m_trans.Find("attack").GetComponent<ParticleSystem>().Simulate(0.1f);
						this.m_trans.Find("attack").GetComponent<ParticleSystem>().Play();
					}
					// The shot fires at the release fraction. total 1200 and release 3 give 60 -
					// 42 = 18 frames left.
					if (this.iAttackTimes == GameItemCs.castFloatToInt((float)this.weapon.total / 1000f / 0.02f * (1f - (float)this.weapon.release / 10f)))
					{
						if (this.buildInfo.iId == 70)
						{
							this.doYunshitaShot();
							return;
						}
						if (this.buildInfo.iId == 73)
						{
							this.doDapaoShot();
							// Each shot costs the cannon 200 HP. At 0 it turns neutral instead of
							// dying.
							this.iHp -= 200;
							if (this.iHp <= 0)
							{
								this.iHp = this.buildInfo.hp;
								this.belongFight = null;
								this.animator.SetBool("belong", false);
								this.playerUi.Find("Hp").GetComponent<Image>().color = Color.grey;
								if (this.buildIcon != null)
								{
									this.updateMapIconPc();
								}
							}
							this.updateHealth();
							return;
						}
						if (this.buildInfo.iId != 76)
						{
							this.doShot();
							return;
						}
					}
					else if (this.iAttackTimes == 0)
					{
						this.animator.SetInteger("state", 0);
						if (this.buildInfo.iId == 73)
						{
							if (this.belongFight == null)
							{
								this.animator.Play("bianzhongli");
								this.iCdTimes = 50;
							}
							else
							{
								this.animator.Play("Stand");
							}
						}
					}
				}
				else if (this.animator != null && this.iAttackTimes == 0)
				{
					this.animator.SetInteger("state", 0);
				}
			}
		}

		/// <summary>
		/// Picks a uniformly random in-range enemy as attackFight, or null.
		/// </summary>
		public void getRandomAttack()
		{
			List<GameItemCs> list = new List<GameItemCs>();
			List<int> canCheckBuild = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
			for (int i = 0; i < canCheckBuild.Count; i++)
			{
				List<BuildCs> list2 = this.mainGameManager.arrMoreBuild[canCheckBuild[i]];
				for (int j = 0; j < list2.Count; j++)
				{
					BuildCs buildCs = list2[j];
					if ((buildCs.belongFight == null || buildCs.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && buildCs.bInShadow == 1 && !buildCs.bDead && GameItemCs.castFloatToInt(Vector3.Distance(buildCs.iRealPosition, this.iRealPosition) * 100f) < this.weapon.range * 10)
					{
						list.Add(buildCs);
					}
				}
			}
			for (int k = 0; k < this.mainGameManager.arrPlayerController.Count; k++)
			{
				Fight fight = this.mainGameManager.arrPlayerController[k];
				if (fight.pets.Count != 0 && fight.iPlayerTeam != this.belongFight.iPlayerTeam)
				{
					for (int l = 0; l < fight.pets.Count; l++)
					{
						BuildCs buildCs2 = fight.pets[l];
						// Pets are range-checked at their owner's position.
						if (buildCs2.bInShadow == 1 && GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight.iRealPosition) * 100f) < this.weapon.range * 10)
						{
							list.Add(buildCs2);
						}
					}
				}
				if (!fight.bDead && fight.iPlayerTeam != this.belongFight.iPlayerTeam && fight.bInShadow == 1 && fight.rideTower == null && GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight.iRealPosition) * 100f) < this.weapon.range * 10)
				{
					list.Add(fight);
				}
			}
			for (int m = 0; m < this.mainGameManager.arrOtherBuild.Count; m++)
			{
				BuildCs buildCs3 = this.mainGameManager.arrOtherBuild[m];
				if ((buildCs3.belongFight == null || buildCs3.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && buildCs3.bInShadow == 1 && !buildCs3.bDead && GameItemCs.castFloatToInt(Vector3.Distance(buildCs3.iRealPosition, this.iRealPosition) * 100f) < this.weapon.range * 10)
				{
					list.Add(buildCs3);
				}
			}
			if (list.Count == 0)
			{
				this.attackFight = null;
				return;
			}
			int index = this.mainGameManager.random.Next() % list.Count;
			this.attackFight = list[index].transform;
		}

		/// <summary>
		/// Nearest-target search. Marked targets take priority over unmarked ones whatever the
		/// distance. Runs only on this owner's slot in the 9-frame cycle and returns 65535
		/// otherwise. attackFight1 holds the previous best.
		/// </summary>
		public int getAttackTarget()
		{
			int result = 65535;
			if (this.belongFight != null && this.mainGameManager.iFrameTimeTime % 9 != this.belongFight.iPlayerId % 9)
			{
				return result;
			}
			this.attackFight = null;
			this.attackFight1 = null;
			GameItemCs gameItemCs = null;
			if (this.buildInfo != null && this.buildInfo.iId == 62 && this.bCanAttackTarget == null)
			{
				return result;
			}
			List<int> canCheckBuild = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
			for (int i = 0; i < canCheckBuild.Count; i++)
			{
				List<BuildCs> list = this.mainGameManager.arrMoreBuild[canCheckBuild[i]];
				for (int j = 0; j < list.Count; j++)
				{
					BuildCs buildCs = list[j];
					if ((buildCs.belongFight == null || buildCs.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && buildCs.bInShadow == 1 && !buildCs.bDead)
					{
						int num = GameItemCs.castFloatToInt(Vector3.Distance(buildCs.iRealPosition, this.iRealPosition) * 100f);
						if (num < this.weapon.range * 10)
						{
							bool flag = false;
							if (this.attackFight != null)
							{
								if (buildCs.bBiaojiTimes != 0 && gameItemCs.bBiaojiTimes == 0)
								{
									flag = true;
								}
								else
								{
									if (buildCs.bBiaojiTimes == 0 && gameItemCs.bBiaojiTimes != 0)
									{
										continue;
									}
									if (num < result)
									{
										flag = true;
									}
								}
							}
							else if (num < result)
							{
								flag = true;
							}
							if (flag)
							{
								result = num;
								if (this.attackFight != null)
								{
									this.attackFight1 = this.attackFight;
								}
								this.attackFight = buildCs.m_trans;
								gameItemCs = buildCs;
							}
						}
					}
				}
			}
			for (int k = 0; k < this.mainGameManager.arrPlayerController.Count; k++)
			{
				Fight fight = this.mainGameManager.arrPlayerController[k];
				if (fight.pets.Count != 0 && fight.iPlayerTeam != this.belongFight.iPlayerTeam)
				{
					int num2 = GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight.iRealPosition) * 100f);
					for (int l = 0; l < fight.pets.Count; l++)
					{
						BuildCs buildCs2 = fight.pets[l];
						if (buildCs2.bInShadow == 1 && num2 < this.weapon.range * 10)
						{
							bool flag2 = false;
							if (this.attackFight != null)
							{
								if (buildCs2.bBiaojiTimes != 0 && gameItemCs.bBiaojiTimes == 0)
								{
									flag2 = true;
								}
								else
								{
									if (buildCs2.bBiaojiTimes == 0 && gameItemCs.bBiaojiTimes != 0)
									{
										continue;
									}
									if (num2 < result)
									{
										flag2 = true;
									}
								}
							}
							else if (num2 < result)
							{
								flag2 = true;
							}
							if (flag2)
							{
								result = num2;
								if (this.attackFight != null)
								{
									this.attackFight1 = this.attackFight;
								}
								this.attackFight = buildCs2.m_trans;
								gameItemCs = buildCs2;
							}
						}
					}
				}
				if (!fight.bDead && fight.iPlayerTeam != this.belongFight.iPlayerTeam && fight.bInShadow == 1 && fight.rideTower == null)
				{
					int num3 = GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight.iRealPosition) * 100f);
					if (num3 < this.weapon.range * 10)
					{
						bool flag3 = false;
						if (this.attackFight != null)
						{
							if (fight.bBiaojiTimes != 0 && gameItemCs.bBiaojiTimes == 0)
							{
								flag3 = true;
							}
							else
							{
								if (fight.bBiaojiTimes == 0 && gameItemCs.bBiaojiTimes != 0)
								{
									continue;
								}
								if (num3 < result)
								{
									flag3 = true;
								}
							}
						}
						else if (num3 < result)
						{
							flag3 = true;
						}
						if (flag3)
						{
							result = num3;
							if (this.attackFight != null)
							{
								this.attackFight1 = this.attackFight;
							}
							this.attackFight = fight.m_trans;
							gameItemCs = fight;
						}
					}
				}
			}
			for (int m = 0; m < this.mainGameManager.arrOtherBuild.Count; m++)
			{
				BuildCs buildCs3 = this.mainGameManager.arrOtherBuild[m];
				if ((buildCs3.belongFight == null || buildCs3.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && buildCs3.bInShadow == 1 && !buildCs3.bDead)
				{
					int num4 = GameItemCs.castFloatToInt(Vector3.Distance(buildCs3.iRealPosition, this.iRealPosition) * 100f);
					if (num4 < this.weapon.range * 10)
					{
						bool flag4 = false;
						if (this.attackFight != null)
						{
							if (buildCs3.bBiaojiTimes != 0 && gameItemCs.bBiaojiTimes == 0)
							{
								flag4 = true;
							}
							else
							{
								if (buildCs3.bBiaojiTimes == 0 && gameItemCs.bBiaojiTimes != 0)
								{
									continue;
								}
								if (num4 < result)
								{
									flag4 = true;
								}
							}
						}
						else if (num4 < result)
						{
							flag4 = true;
						}
						if (flag4)
						{
							result = num4;
							if (this.attackFight != null)
							{
								this.attackFight1 = this.attackFight;
							}
							this.attackFight = buildCs3.m_trans;
							gameItemCs = buildCs3;
						}
					}
				}
			}
			for (int n = 0; n < this.mainGameManager.arrBoss.Count; n++)
			{
				BossManager bossManager = this.mainGameManager.arrBoss[n];
				if (bossManager.bWasBorn)
				{
					int num5 = GameItemCs.castFloatToInt(Vector3.Distance(bossManager.iRealPosition, this.iRealPosition) * 100f);
					if (num5 < this.weapon.range * 10)
					{
						bool flag5 = false;
						if (this.attackFight != null)
						{
							if (bossManager.bBiaojiTimes != 0 && gameItemCs.bBiaojiTimes == 0)
							{
								flag5 = true;
							}
							else
							{
								if (bossManager.bBiaojiTimes == 0 && gameItemCs.bBiaojiTimes != 0)
								{
									continue;
								}
								if (num5 < result)
								{
									flag5 = true;
								}
							}
						}
						else if (num5 < result)
						{
							flag5 = true;
						}
						if (flag5)
						{
							result = num5;
							if (this.attackFight != null)
							{
								this.attackFight1 = this.attackFight;
							}
							this.attackFight = bossManager.m_trans;
							gameItemCs = bossManager;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Spawns the id 70 projectile at the target's position.
		/// </summary>
		public void doYunshitaShot()
		{
			if (this.mainGameManager.iHelpNum == 4)
			{
				return;
			}
			GameObject gameObject = AppFacade.panelMgr.InitUIPrefebByName(this.weapon.path, base.transform.parent);
			int iPosX = this.attackFight.GetComponent<GameItemCs>().iPosX;
			int iPosY = this.attackFight.GetComponent<GameItemCs>().iPosY;
			Vector3 one = Vector3.zero;
			int damage = this.weapon.damage_base;
			gameObject.transform.localPosition = new Vector3((float) iPosX / 10000f, (float) iPosY / 10000f, 0f);
			gameObject.GetComponent<BulletCs>().initBulletInfo(this.belongFight.iPlayerId, this.belongFight.iPlayerTeam, one, this.weapon, this.attackFight, this.belongFight, damage, iPosX, iPosY, false, 0, false, this.buildInfo.iId);
			this.mainGameManager.arrBullet.Add(gameObject.GetComponent<BulletCs>());
		}

		public void doDapaoShot()
		{
			if (this.mainGameManager.iHelpNum == 4 || this.belongFight == null)
			{
				return;
			}
			GameObject gameObject = AppFacade.panelMgr.InitUIPrefebByName(this.weapon.path, base.transform.parent);
			int iPosX = this.attackFight.GetComponent<GameItemCs>().iPosX;
			int iPosY = this.attackFight.GetComponent<GameItemCs>().iPosY;
			Vector3 one = Vector3.zero;
			int damage = this.weapon.damage_base;
			gameObject.transform.localPosition = new Vector3((float) iPosX / 10000f, (float) iPosY / 10000f, 0f);
			gameObject.GetComponent<BulletCs>().initBulletInfo(this.belongFight.iPlayerId, this.belongFight.iPlayerTeam, one, this.weapon, this.attackFight, this.belongFight, damage, iPosX, iPosY, false, 0, false, 0);
			this.mainGameManager.arrBullet.Add(gameObject.GetComponent<BulletCs>());
		}

		/// <summary>
		/// Ranged weapons (range &gt; 14) fire a projectile from a muzzle offset. Melee hits
		/// everything within a 60° cone.
		/// </summary>
		public void doShot()
		{
			if (this.mainGameManager.iHelpNum == 4)
			{
				return;
			}
			if (this.bInShadow != 1)
			{
				this.setHide(1);
			}
			if (this.attackFight == null)
			{
				return;
			}
			int targetX = 0;
			int targetY = 0;
			int num = this.weapon.damage_base;
			if (this.buildInfo != null && this.buildInfo.iId == 9 && this.belongFight != null && this.belongFight.arrBuffKey[121] != 0)
			{
                num = castFloatToInt((float) (this.weapon.damage_base * (1f - (this.belongFight.arrBuffKey[121] / 100f))));
			}
			if (this.bSuperAttack)
			{
                num += castFloatToInt((float) (this.weapon.damage_base * 0.3f));
			}
			// Each weapon id has its own muzzle offset and angle.
			if (this.weapon.range > 14)
			{
				GameObject gameObject = AppFacade.panelMgr.InitUIPrefebByName(this.weapon.path, base.transform.parent);
				Vector3 vector9;
				if (this.weapon.iId == 25 || this.weapon.iId == 26)
				{
					Vector3 to = new Vector3(0f, 1f, 0f);
					Vector3 vector = Quaternion.AngleAxis((float)(this.iManAngle - 15), new Vector3(0f, 0f, -1f)) * to;
					vector.y *= -1f;
					vector = vector.normalized;
                    vector = new Vector3((float) castFloatToInt(vector.x * 10000f) / 10000f, (float) castFloatToInt(vector.y * 10000f) / 10000f, 0f);
					vector9 = vector;
					float d = 0.25f;
					Vector3 vector2 = this.iRealPosition + vector * d;
					gameObject.transform.localPosition = vector2;
                    targetX = castFloatToInt(vector2.x * 10000f);
                    targetY = castFloatToInt(vector2.y * 10000f);
				}
				else if (this.weapon.iId == 19)
				{
					Vector3 to2 = new Vector3(0f, 1f, 0f);
					Vector3 vector3 = Quaternion.AngleAxis((float)(this.iManAngle - 30), new Vector3(0f, 0f, -1f)) * to2;
					vector3.y *= -1f;
					vector3 = vector3.normalized;
                    vector3 = new Vector3((float) castFloatToInt(vector3.x * 10000f) / 10000f, (float) castFloatToInt(vector3.y * 10000f) / 10000f, 0f);
					vector9 = vector3;
					float d2 = 0.25f;
					Vector3 position = this.iRealPosition + vector3 * d2;
					gameObject.transform.localPosition = position;
                    targetX = castFloatToInt(position.x * 10000f);
                    targetY = castFloatToInt(position.y * 10000f);
				}
				else if (this.weapon.iId == 23)
				{
					Vector3 to3 = new Vector3(0f, 1f, 0f);
					Vector3 vector4 = Quaternion.AngleAxis((float)this.iManAngle, new Vector3(0f, 0f, -1f)) * to3;
					vector4.y *= -1f;
					vector4 = vector4.normalized;
                    vector4 = new Vector3((float) castFloatToInt(vector4.x * 10000f) / 10000f, (float) castFloatToInt(vector4.y * 10000f) / 10000f, 0f);
					vector9 = vector4;
					float d3 = 0.35000002f;
					Vector3 vector5 = this.iRealPosition + vector4 * d3;
					gameObject.transform.localPosition = vector5;
                    targetX = castFloatToInt(vector5.x * 10000f);
                    targetY = castFloatToInt(vector5.y * 10000f);
				}
				else if (this.weapon.iId == 31)
				{
					Vector3 to4 = new Vector3(0f, 1f, 0f);
					Vector3 vector6 = Quaternion.AngleAxis((float)this.iManAngle, new Vector3(0f, 0f, -1f)) * to4;
					vector6.y *= -1f;
					vector6 = vector6.normalized;
                    vector6 = new Vector3((float) castFloatToInt(vector6.x * 10000f) / 10000f, (float) castFloatToInt(vector6.y * 10000f) / 10000f, 0f);
					vector9 = vector6;
					float d4 = 0.45000002f;
					Vector3 vector7 = this.iRealPosition + vector6 * d4;
					gameObject.transform.localPosition = vector7;
                    targetX = castFloatToInt(vector7.x * 10000f);
                    targetY = castFloatToInt(vector7.y * 10000f);
				}
				else if (this.weapon.iId == 42)
				{
					Vector3 to5 = new Vector3(0f, 1f, 0f);
					Vector3 vector8 = Quaternion.AngleAxis((float)this.iManAngle, new Vector3(0f, 0f, -1f)) * to5;
					vector8.y *= -1f;
					vector8 = vector8.normalized;
                    vector8 = new Vector3((float) castFloatToInt(vector8.x * 10000f) / 10000f, (float) castFloatToInt(vector8.y * 10000f) / 10000f, 0f);
					vector9 = vector8;
					float d5 = 0.35000002f;
					Vector3 position2 = this.iRealPosition + vector8 * d5;
					gameObject.transform.localPosition = position2;
                    targetX = castFloatToInt(position2.x * 10000f);
                    targetY = castFloatToInt(position2.y * 10000f);
				}
				else
				{
					vector9 = this.attackFight.GetComponent<GameItemCs>().iRealPosition - this.iRealPosition;
					vector9 = new Vector3((float) castFloatToInt(vector9.x * 10000f) / 10000f, (float) castFloatToInt(vector9.y * 10000f) / 10000f, 0f);
					gameObject.transform.localPosition = this.iRealPosition;
					targetX = this.iPosX;
					targetY = this.iPosY;
					gameObject.transform.localPosition = new Vector3((float)this.iPosX / 10000f, (float)this.iPosY / 10000f, 0f);
				}
				int num2 = 0;
				if (this.buildInfo != null)
				{
					num2 = this.buildInfo.iId;
				}
				if (this.weapon.lockTarget == 0)
				{
					gameObject.GetComponent<BulletCs>().initBulletInfo(this.belongFight.iPlayerId, this.belongFight.iPlayerTeam, vector9, this.weapon, this.attackFight, this.belongFight, num, targetX, targetY, false, 0, false, num2);
				}
				else
				{
					gameObject.GetComponent<BulletCs>().initBulletInfo(this.belongFight.iPlayerId, this.belongFight.iPlayerTeam, vector9, this.weapon, this.attackFight, this.belongFight, num, targetX, targetY, false, 0, false, num2);
				}
				this.mainGameManager.arrBullet.Add(gameObject.GetComponent<BulletCs>());
				if (this.weapon.weaponImg != null)
				{
					this.weapon.weaponImg.gameObject.SetActive(false);
				}
				this.iCdTimes = this.weapon.shotTimer * 5;
				// With buff 121, id 9 fires a second shot at attackFight1. Both shots use reduced
				// damage.
				if (this.buildInfo != null && this.buildInfo.iId == 9 && this.belongFight != null && this.belongFight.arrBuffKey[121] != 0 && this.attackFight1 != null)
				{
					this.attackFight = this.attackFight1;
					this.attackFight1 = null;
					this.doShot();
				}
				this.bSuperAttack = false;
				return;
			}
			if (this.weapon.target != 1)
			{
				List<int> canCheckBuild = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
				for (int i = 0; i < canCheckBuild.Count; i++)
				{
					List<BuildCs> list = this.mainGameManager.arrMoreBuild[canCheckBuild[i]];
					for (int j = 0; j < list.Count; j++)
					{
						BuildCs buildCs = list[j];
						if (buildCs.bInShadow == 1 && buildCs.bNeedBuild && (buildCs.belongFight == null || buildCs.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && GameItemCs.castFloatToInt(Vector2.Distance(new Vector2((float)buildCs.iPosX, (float)buildCs.iPosY), new Vector2((float)this.iPosX, (float)this.iPosY))) <= (this.weapon.range + buildCs.iBeAttackDis) * 1000)
						{
							Vector3 from = buildCs.iRealPosition - this.iRealPosition;
							from = from.normalized;
                            from = new Vector3((float) castFloatToInt(from.x * 10000f) / 10000f, (float) castFloatToInt(from.y * 10000f) / 10000f, from.z);
							Vector2 vector = new Vector2(from.x, from.y);
							Vector3 to2 = new Vector3(0f, 1f, 0f);
							Vector3 vector2 = Quaternion.AngleAxis((float)this.iManAngle, new Vector3(0f, 0f, -1f)) * to2;
							vector2.y *= -1f;
                            vector2 = new Vector3((float) castFloatToInt(vector2.x * 10000f) / 10000f, (float) castFloatToInt(vector2.y * 10000f) / 10000f, vector2.z);
							if (GameItemCs.castFloatToInt(Vector2.Angle(vector, new Vector2(vector2.x, vector2.y))) <= 60)
							{
								num = this.weapon.damage_base;
								if (buildCs.bNeedBuild && this.belongFight.arrBuffKey[125] != 0)
								{
                                    num = castFloatToInt((float) (num * (1f + (this.belongFight.arrBuffKey[125] / 100f))));
								}
								buildCs.beAttackByBuild(num, this.belongFight, true, 0);
							}
						}
					}
				}
			}
			if (this.weapon.target != 2)
			{
				for (int k = 0; k < this.mainGameManager.arrPlayerController.Count; k++)
				{
					Fight fight = this.mainGameManager.arrPlayerController[k];
					if (fight.bInShadow == 1 && fight != this && !fight.bDead && fight.iPlayerTeam != this.belongFight.iPlayerTeam)
					{
						if (GameItemCs.castFloatToInt(Vector2.Distance(new Vector2((float) fight.iPosX, (float) fight.iPosY), new Vector2((float) this.iPosX, (float) this.iPosY))) <= (this.weapon.range + (float) fight.iBeAttackDis) * 1000f)
						{
							Vector3 from2 = fight.iRealPosition - this.iRealPosition;
							from2 = from2.normalized;
                            from2 = new Vector3((float) castFloatToInt(from2.x * 10000f) / 10000f, (float) castFloatToInt(from2.y * 10000f) / 10000f, from2.z);
							Vector2 vector3 = new Vector2(from2.x, from2.y);
							Vector3 to3 = new Vector3(0f, 1f, 0f);
							Vector3 vector4 = Quaternion.AngleAxis((float)this.iManAngle, new Vector3(0f, 0f, -1f)) * to3;
							vector4.y *= -1f;
                            vector4 = new Vector3((float) castFloatToInt(vector4.x * 10000f) / 10000f, (float) castFloatToInt(vector4.y * 10000f) / 10000f, vector4.z);
							if (GameItemCs.castFloatToInt(Vector2.Angle(vector3, new Vector2(vector4.x, vector4.y))) <= 60)
							{
								num = this.weapon.damage_base;
								fight.beAttackByBuild(num, this.belongFight, true, 0);
							}
						}
						if (fight.pets.Count != 0)
						{
							for (int l = 0; l < fight.pets.Count; l++)
							{
								BuildCs buildCs2 = fight.pets[l];
								if (GameItemCs.castFloatToInt(Vector2.Distance(new Vector2((float)buildCs2.iPosX, (float)buildCs2.iPosY), new Vector2((float)this.iPosX, (float)this.iPosY))) <= (this.weapon.range + buildCs2.iBeAttackDis) * 1000)
								{
									Vector3 from3 = buildCs2.iRealPosition - this.iRealPosition;
									from3 = from3.normalized;
                                    from3 = new Vector3((float) castFloatToInt(from3.x * 10000f) / 10000f, (float) castFloatToInt(from3.y * 10000f) / 10000f, from3.z);
									Vector2 vector5 = new Vector2(from3.x, from3.y);
									Vector3 to4 = new Vector3(0f, 1f, 0f);
									Vector3 vector6 = Quaternion.AngleAxis((float)this.iManAngle, new Vector3(0f, 0f, -1f)) * to4;
									vector6.y *= -1f;
                                    vector6 = new Vector3((float) castFloatToInt(vector6.x * 10000f) / 10000f, (float) castFloatToInt(vector6.y * 10000f) / 10000f, vector6.z);
									if (GameItemCs.castFloatToInt(Vector2.Angle(vector5, new Vector2(vector6.x, vector6.y))) <= 60)
									{
										num = this.weapon.damage_base;
										buildCs2.beAttackByBuild(num, this.belongFight, true, 0);
									}
								}
							}
						}
					}
				}
				for (int m = 0; m < this.mainGameManager.arrBoss.Count; m++)
				{
					BossManager bossManager = this.mainGameManager.arrBoss[m];
					if (bossManager.bWasBorn && GameItemCs.castFloatToInt(Vector2.Distance(new Vector2((float)bossManager.iPosX, (float)bossManager.iPosY), new Vector2((float)this.iPosX, (float)this.iPosY))) <= (this.weapon.range + bossManager.iBeAttackDis) * 1000)
					{
						Vector3 from4 = bossManager.iRealPosition - this.iRealPosition;
						from4 = from4.normalized;
                        from4 = new Vector3((float) castFloatToInt(from4.x * 10000f) / 10000f, (float) castFloatToInt(from4.y * 10000f) / 10000f, from4.z);
						Vector2 vector7 = new Vector2(from4.x, from4.y);
						Vector3 to5 = new Vector3(0f, 1f, 0f);
						Vector3 vector8 = Quaternion.AngleAxis((float)this.iManAngle, new Vector3(0f, 0f, -1f)) * to5;
						vector8.y *= -1f;
                        vector8 = new Vector3((float) castFloatToInt(vector8.x * 10000f) / 10000f, (float) castFloatToInt(vector8.y * 10000f) / 10000f, vector8.z);
						if (GameItemCs.castFloatToInt(Vector2.Angle(vector7, new Vector2(vector8.x, vector8.y))) <= 60)
						{
							num = this.weapon.damage_base;
							bossManager.beAttackByBuild(num, this.belongFight, true, 0);
						}
					}
				}
			}
			this.bSuperAttack = false;
		}

		/// <summary>
		/// Follows the anchor. Follow distances depend on the pet type and on the owner's mount.
		/// </summary>
		public void doFollow()
		{
			if (!this.bShow)
			{
				return;
			}
			if (this.bDead)
			{
				return;
			}
			if (this.buildInfo != null)
			{
				if (this.buildInfo.iId == 67)
				{
					this.iFollowDis = 50;
				}
				else if (this.buildInfo.iId == 71)
				{
					this.iFollowDis = 40;
				}
				else if (this.buildInfo.iId == 74 || this.buildInfo.iId == 75 || this.buildInfo.iId == 76)
				{
					this.iFollowDis = 50;
				}
				else if (this.buildInfo.iId == 15 && this.belongFight != null)
				{
					if (this.belongFight.pets.Count == 1)
					{
						this.iFollowDis = 25;
					}
					else if (this.belongFight.pets.Count == 2)
					{
						if (this.belongFight.pets.IndexOf(this) == 0)
						{
							this.iFollowDis = 25;
						}
						else
						{
							this.iFollowDis = 60;
						}
					}
					else
					{
						this.iFollowDis = 25;
					}
				}
				else
				{
					this.iFollowDis = 25;
				}
			}
			if (this.belongFight != null && this.belongFight.mount != null && this.belongFight.mountInfo.iId == 72)
			{
				this.iFollowDis += 40;
			}
			float speed = 0f;
			try
			{
				if (this.anchorTrans.man_ani.GetFloat("speed") > 0.01f)
				{
					speed = 0.02f;
				}
				if (this.anchorTrans.mount != null && this.anchorTrans.mount_anim != null && this.anchorTrans.mount_anim.GetFloat("speed") > 0.01f)
				{
					speed = 0.02f;
				}
			}
			catch (Exception)
			{
			}
			this.animator.SetFloat("speed", speed);
			bool flag = false;
			int num = GameItemCs.castFloatToInt(Vector3.Distance(this.iRealPosition, this.anchorTrans.iRealPosition) * 100f);
			if (num >= this.iFollowDis)
			{
				// If the anchor is more than 250 away, the pet jumps almost onto it instead of
				// walking.
				if (num > 250)
				{
					Vector3 vector = (this.anchorTrans.iRealPosition - this.iRealPosition).normalized;
                    vector = new Vector3((float) castFloatToInt(vector.x * 10000f) / 10000f, (float) castFloatToInt(vector.y * 10000f) / 10000f, vector.z);
					int num2 = castFloatToInt(vector.x * (float)(num - 0.5f) * 100f);
					int num3 = castFloatToInt(vector.y * (float)(num - 0.5f) * 100f);
					this.iPosX += num2;
					this.iPosY += num3;
					this.iRealPosition = new Vector3((float)this.iPosX / 10000f, (float)this.iPosY / 10000f, 0f);
					this.m_trans.localPosition = new Vector3((float)this.iPosX / 10000f, (float)this.iPosY / 10000f, 0f);
				}
				else
				{
					Vector3 vector2 = (this.anchorTrans.iRealPosition - this.iRealPosition).normalized;
                    vector2 = new Vector3((float) castFloatToInt(vector2.x * 10000f) / 10000f, (float) castFloatToInt(vector2.y * 10000f) / 10000f, vector2.z);
                    int num4 = castFloatToInt(vector2.x * this.anchorTrans.getMoveSp());
					int num5 = castFloatToInt(vector2.y * this.anchorTrans.getMoveSp());
					this.iPosX += num4;
					this.iPosY += num5;
					this.iRealPosition = new Vector3((float)this.iPosX / 10000f, (float)this.iPosY / 10000f, 0f);
					this.m_trans.localPosition = new Vector3((float)this.iPosX / 10000f, (float)this.iPosY / 10000f, 0f);
				}
			}
			this.doRot(flag);
		}

		/// <summary>
		/// Turns petModel to face the target, the anchor or home, in that order. iManAngle keeps
		/// the total integer heading.
		/// </summary>
		public void doRot(bool bMove)
		{
			Vector3 vector = Vector3.zero;
			if (this.attackFight == null || this.attackFight == base.transform)
			{
				if (this.bCanAttackTarget != null)
				{
					GameItemCs component = this.bCanAttackTarget.GetComponent<GameItemCs>();
					vector = new Vector3((float) castFloatToInt((component.iRealPosition - this.iRealPosition).x * 10000f) / 10000f, (float) castFloatToInt((component.iRealPosition - this.iRealPosition).y * 10000f) / 10000f, 0f);
				}
				else if (this.anchorTrans != null)
				{
					vector = new Vector3((float) castFloatToInt((this.anchorTrans.iRealPosition - this.iRealPosition).x * 10000f) / 10000f, (float) castFloatToInt((this.anchorTrans.iRealPosition - this.iRealPosition).y * 10000f) / 10000f, 0f);
				}
				else
				{
					vector = new Vector3((float) castFloatToInt((this.iLongxueRealPos - this.iRealPosition).x * 10000f) / 10000f, (float) castFloatToInt((this.iLongxueRealPos - this.iRealPosition).y * 10000f) / 10000f, 0f);
				}
			}
			else if (this.attackFight != null)
			{
				GameItemCs component2 = this.attackFight.GetComponent<GameItemCs>();
				vector = new Vector3((component2.iRealPosition - this.iRealPosition).x, (component2.iRealPosition - this.iRealPosition).y, 0f);
			}
			Vector3 to = new Vector3(0f, 1f, 0f);
			Vector3 vector2 = Quaternion.AngleAxis((float)this.iManAngle, new Vector3(0f, 0f, -1f)) * to;
			vector2.y *= -1f;
			float num = Vector3.Angle(vector2, vector);
			float z = Vector3.Cross(vector2, vector).z;
			int num2 = 1;
			if (z < 0f)
			{
				num2 = -1;
			}
            int num3 = castFloatToInt( (float)(num2 * num));
			this.iManAngle += num3;
            this.petModel.Rotate(Vector3.forward, (float)num3, Space.World);
		}

		/// <summary>
		/// Drops 2% of each cost over 10, with a minimum of 1 for costs above zero. A cost of 200
		/// drops 4.
		/// </summary>
		public void doBoomSelf(Fight attackFight)
		{
			int num = this.buildInfo.stoneCost;
			int num2 = this.buildInfo.woodCost;
			int num3 = this.buildInfo.meatCost;
			if (attackFight != null)
			{
                num = castFloatToInt((float) (num * (1f + (attackFight.arrBuffKey[128] / 100f))));
                num2 = castFloatToInt((float) (num2 * (1f + (attackFight.arrBuffKey[128] / 100f))));
                num3 = castFloatToInt((float) (num3 * (1f + (attackFight.arrBuffKey[128] / 100f))));
			}
			else
			{
                num = castFloatToInt((float) num);
                num2 = castFloatToInt((float) num2);
                num3 = castFloatToInt((float) num3);
			}
			int[] array = new int[3];
			if (this.buildInfo.stoneCost != 0)
			{
                array[0] = Mathf.Max(castFloatToInt((float) (this.buildInfo.stoneCost * 0.2f / 10f)), 1);
			}
			if (this.buildInfo.woodCost != 0)
			{
                array[1] = Mathf.Max(castFloatToInt((float) (this.buildInfo.woodCost * 0.2f / 10f)), 1);
			}
			if (this.buildInfo.meatCost != 0)
			{
                array[2] = Mathf.Max(castFloatToInt((float) (this.buildInfo.meatCost * 0.2f / 10f)), 1);
			}
			this.mainGameManager.resoureManager.doBoomMeat(this.iRealPosition, array, Vector3.zero, false);
			if (this.buildInfo != null && (this.buildInfo.iId == 4 || this.buildInfo.iId == 5 || this.buildInfo.iId == 6 || this.buildInfo.iId == 16 || this.buildInfo.iId == 19))
			{
				if (!this.mainGameManager.loading.gameObject.activeSelf)
				{
					Transform transform = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_Explode", base.transform.parent).transform;
					transform.localPosition = new Vector3((float) this.iPosX / 10000f, (float) this.iPosY / 10000f, 0f);
					ParticleSystem component = transform.GetComponent<ParticleSystem>();
					component.Simulate(0.01f);
					component.Play();
				}
			}
		}

		public void doDesBySelf()
		{
			this.mainGameManager.arrMoreBuild[this.iListPos].Remove(this);
			if (this.buildIcon != null)
			{
				AppFacade.panelMgr.doDesPoolGameObject(this.buildIcon);
			}
			this.bDead = true;
			if (this.playerUi != null)
			{
				AppFacade.panelMgr.doDesPoolGameObject(this.playerUi.gameObject);
			}
			this.playerUi = null;
			AppFacade.panelMgr.doDesPoolGameObject(base.gameObject);
			if (this.jianzaoEffect != null)
			{
				this.jianzaoEffect.GetComponent<EffectCtr>().doDes();
				this.jianzaoEffect = null;
			}
			this.removeBiaoji();
		}

		/// <summary>
		/// 50% chance unless awakened: deals 500 damage to every enemy within 15000 units.
		/// </summary>
		public void doCheckBoom()
		{
			if (this.mainGameManager.random.Next() % 2 == 0 && !this.belongFight.arrExolveCs[0].bAwake)
			{
				return;
			}
			if (!this.mainGameManager.loading.gameObject.activeSelf)
			{
				Transform transform = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_YuansuBoom", base.transform.parent).transform;
				transform.localPosition = new Vector3((float)this.iPosX / 10000f, (float)this.iPosY / 10000f, 0f);
				ParticleSystem component = transform.GetComponent<ParticleSystem>();
				component.Simulate(0.01f);
				component.Play();
				if (AppFacade.musicMgr.KEY_2 == 1 && !this.mainGameManager.loading.gameObject.activeSelf)
				{
					transform.GetComponent<AudioSource>().volume = 0.3f;
					transform.GetComponent<AudioSource>().minDistance = 0.5f;
					transform.GetComponent<AudioSource>().maxDistance = 5f;
					transform.GetComponent<AudioSource>().Play();
				}
			}
			List<int> canCheckBuild = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
			for (int i = 0; i < canCheckBuild.Count; i++)
			{
				List<BuildCs> list = this.mainGameManager.arrMoreBuild[canCheckBuild[i]];
				for (int j = 0; j < list.Count; j++)
				{
					BuildCs buildCs = list[j];
					if ((buildCs.belongFight == null || buildCs.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && (float)GameItemCs.castFloatToInt(Vector2.Distance(new Vector2((float)buildCs.iPosX, (float)buildCs.iPosY), new Vector2((float)this.iPosX, (float)this.iPosY))) <= 15000f)
					{
						buildCs.beAttackByBuild(500, this.belongFight, false, 0);
					}
				}
			}
			for (int k = 0; k < this.mainGameManager.arrPlayerController.Count; k++)
			{
				Fight fight = this.mainGameManager.arrPlayerController[k];
				if (!fight.bDead && fight.iPlayerTeam != this.belongFight.iPlayerTeam && fight.rideTower == null)
				{
					if ((float)GameItemCs.castFloatToInt(Vector2.Distance(new Vector2((float)fight.iPosX, (float)fight.iPosY), new Vector2((float)this.iPosX, (float)this.iPosY))) <= 15000f)
					{
						fight.beAttackByBuild(500, this.belongFight, false, 0);
					}
					if (fight.pets.Count != 0)
					{
						for (int l = 0; l < fight.pets.Count; l++)
						{
							BuildCs buildCs2 = fight.pets[l];
							if ((float)GameItemCs.castFloatToInt(Vector2.Distance(new Vector2((float)buildCs2.iPosX, (float)buildCs2.iPosY), new Vector2((float)this.iPosX, (float)this.iPosY))) <= 15000f)
							{
								buildCs2.beAttackByBuild(500, this.belongFight, false, 0);
							}
						}
					}
				}
			}
			for (int m = 0; m < this.mainGameManager.arrBoss.Count; m++)
			{
				BossManager bossManager = this.mainGameManager.arrBoss[m];
				if (bossManager.bWasBorn && (float)GameItemCs.castFloatToInt(Vector2.Distance(new Vector2((float)bossManager.iPosX, (float)bossManager.iPosY), new Vector2((float)this.iPosX, (float)this.iPosY))) <= 15000f)
				{
					bossManager.beAttackByBuild(500, this.belongFight, false, 0);
				}
			}
			for (int n = 0; n < this.mainGameManager.arrOtherBuild.Count; n++)
			{
				BuildCs buildCs3 = this.mainGameManager.arrOtherBuild[n];
				if ((buildCs3.belongFight == null || buildCs3.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && (float)GameItemCs.castFloatToInt(Vector2.Distance(new Vector2((float)buildCs3.iPosX, (float)buildCs3.iPosY), new Vector2((float)this.iPosX, (float)this.iPosY))) <= 15000f)
				{
					buildCs3.beAttackByBuild(500, this.belongFight, false, 0);
				}
			}
		}

		/// <summary>
		/// Destruction: drops, cleanup of links, pooling. A pet with an awakened owner outlives its
		/// home.
		/// </summary>
		public void doDes(Fight attackFight)
		{
			if (this.buildIcon != null)
			{
				AppFacade.panelMgr.doDesPoolGameObject(this.buildIcon);
			}
			this.doBoomSelf(attackFight);
			if (this.buildInfo != null && this.buildInfo.iId == 71)
			{
				this.doCheckBoom();
			}
			this.bDead = true;
			if (this.pet != null)
			{
				if (this.belongFight.arrExolveCs[1].bAwake)
				{
					this.pet.myLongxue = null;
					this.pet = null;
				}
				else
				{
					this.pet.beAttackByBuild(9999, attackFight, false, 0);
					this.pet = null;
				}
			}
			if (this.iRideFight != null)
			{
				this.iRideFight.chgOnTower(false, null);
			}
			if (this.myLongxue != null)
			{
				this.myLongxue.pet = null;
				this.myLongxue = null;
			}
			if (this.buildInfo.iId == 6 || this.buildInfo.iId == 12 || this.buildInfo.iId == 13 || this.buildInfo.iId == 14)
			{
				this.m_trans.Find("fang").GetComponent<StaticCs>().doEnd();
			}
			if (this.buildInfo != null && this.buildInfo.iId == 64 && attackFight != null && this.iBuildTime == 0)
			{
				attackFight.bJiyun();
			}
			if (this.playerUi != null)
			{
				AppFacade.panelMgr.doDesPoolGameObject(this.playerUi.gameObject);
			}
            if ((this.buildInfo.iId == 9 || this.buildInfo.iId == 15 || this.buildInfo.iId == 67 || this.buildInfo.iId == 71) && this.belongFight != null)
            {
                this.belongFight.pets.Remove(this);
            }
            if ((this.buildInfo.iId == 74 || this.buildInfo.iId == 75 || this.buildInfo.iId == 76) && this.belongFight != null && this.anchorTrans != null)
            {
                this.belongFight.pets.Remove(this);
                if (this.belongFight.bPlayer)
                {
                    this.belongFight.UpdateCommanderSkillIcon();
                }
            }
			this.playerUi = null;
			AppFacade.panelMgr.doDesPoolGameObject(base.gameObject);
			if (attackFight != null && AppFacade.musicMgr.KEY_2 == 1 && !this.mainGameManager.loading.gameObject.activeSelf)
			{
				Transform p = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_Sounds", base.transform.parent).transform;
				p.localPosition = new Vector3((float) this.iPosX / 10000f, (float) this.iPosY / 10000f, 0f);
				p.GetComponent<AudioSource>().clip = AppFacade.musicMgr.LoadAudioClip(this.buildInfo.sound2);
				p.GetComponent<AudioSource>().volume = 0.3f;
				p.GetComponent<AudioSource>().minDistance = 0.5f;
				p.GetComponent<AudioSource>().maxDistance = 5f;
				p.GetComponent<AudioSource>().Play();
			}
			if (this.jianzaoEffect != null)
			{
				this.jianzaoEffect.GetComponent<EffectCtr>().doDes();
				this.jianzaoEffect = null;
			}
			this.removeBiaoji();
		}

		public void doShow(bool bShow)
		{
			this.m_trans.gameObject.SetActive(bShow);
			this.playerUi.gameObject.SetActive(bShow);
		}

		/// <summary>
		/// 1 means visible, 0 hidden and 2 half transparent. Hidden objects move shadow and
		/// collider far off the map.
		/// </summary>
		public void setHide(int bTrue)
		{
			if (this.manMesh == null)
			{
				return;
			}
			this.bInShadow = bTrue;
			if (bTrue == 1)
			{
				this.manMesh.SetFloat("_Alpha", 1f);
				if (this.weapon != null)
				{
					this.weapon.weaponMesh.SetFloat("_Alpha", 1f);
				}
				if (this.boomMesh != null)
				{
					this.boomMesh.SetFloat("_Alpha", 1f);
				}
				this.playerUi.gameObject.SetActive(true);
				if (this.m_trans.Find("Man/yinying") != null)
				{
					this.m_trans.Find("Man/yinying").localPosition = new Vector3(0f, 0.01f, 0f);
				}
				if (this.m_trans.Find("fang") != null)
				{
					this.m_trans.Find("fang").localPosition = new Vector3(0f, 0.01f, 0f);
				}
				for (int i = this.m_trans.childCount - 1; i >= 0; i--)
				{
					if (this.m_trans.GetChild(i).name.IndexOf("P_") != -1)
					{
						this.m_trans.GetChild(i).gameObject.SetActive(true);
					}
				}
			}
			else if (bTrue == 0)
			{
				this.manMesh.SetFloat("_Alpha", 0f);
				if (this.weapon != null)
				{
					this.weapon.weaponMesh.SetFloat("_Alpha", 0f);
				}
				if (this.boomMesh != null)
				{
					this.boomMesh.SetFloat("_Alpha", 0f);
				}
				this.playerUi.gameObject.SetActive(false);
				if (this.m_trans.Find("Man/yinying") != null)
				{
					this.m_trans.Find("Man/yinying").localPosition = new Vector3(-1000f, -1000f, -1000f);
				}
				if (this.m_trans.Find("fang") != null)
				{
					this.m_trans.Find("fang").localPosition = new Vector3(-1000f, -1000f, -1000f);
				}
				for (int j = this.m_trans.childCount - 1; j >= 0; j--)
				{
					if (this.m_trans.GetChild(j).name.IndexOf("P_") != -1)
					{
						this.m_trans.GetChild(j).gameObject.SetActive(false);
					}
				}
			}
			else
			{
				this.manMesh.SetFloat("_Alpha", 0.5f);
				if (this.weapon != null)
				{
					this.weapon.weaponMesh.SetFloat("_Alpha", 0.5f);
				}
				if (this.boomMesh != null)
				{
					this.boomMesh.SetFloat("_Alpha", 0.5f);
				}
				this.playerUi.gameObject.SetActive(false);
				this.playerUi.gameObject.SetActive(true);
				if (this.m_trans.Find("Man/yinying") != null)
				{
					this.m_trans.Find("Man/yinying").localPosition = new Vector3(0f, 0.01f, 0f);
				}
				if (this.m_trans.Find("fang") != null)
				{
					this.m_trans.Find("fang").localPosition = new Vector3(0f, 0.01f, 0f);
				}
				for (int k = this.m_trans.childCount - 1; k >= 0; k--)
				{
					if (this.m_trans.GetChild(k).name.IndexOf("P_") != -1)
					{
						this.m_trans.GetChild(k).gameObject.SetActive(true);
					}
				}
			}
		}

		public void doGameEnd()
		{
			AppFacade.panelMgr.doDesPoolGameObject(this.playerUi.gameObject);
			this.playerUi = null;
		}

		/// <summary>
		/// Public buildings use iMaxHp. Private ones always use buildInfo.hp.
		/// </summary>
		public int getMaxHp()
		{
			if (this.buildSort == BuildSort.Public)
			{
				return this.iMaxHp;
			}
			return this.buildInfo.hp;
		}

		/// <summary>
		/// Keeps HP at or below max. HP can be left negative.
		/// </summary>
		public void updateHealth()
		{
			if (this.iHp > this.getMaxHp())
			{
				this.iHp = this.getMaxHp();
			}
			if (this.playerUi != null)
			{
				this.playerUi.Find("Hp").GetComponent<Image>().fillAmount = (float)this.iHp * 1f / (float)this.getMaxHp();
			}
		}

		public void chgHealthInfo(int iPercen)
		{
			if (this.buildInfo == null)
			{
				return;
			}
			if (iPercen > 0)
			{
                this.iHp += castFloatToInt((float) this.buildInfo.hp * (float)iPercen / 100f);
			}
			this.playerUiCs.initHpUi(this.getMaxHp());
			this.updateHealth();
		}

		public void checkBuildAddBuffKey()
		{
		}

		public void checkBuildBoomRemoveBuffKey()
		{
		}

		public void addHitNum(int iNum, bool bBaoji)
		{
			if (this.mainGameManager.loading.gameObject.activeSelf)
			{
				return;
			}
			if (bBaoji)
			{
				GameObject gameObject = AppFacade.panelMgr.InitUIPrefebByName("Num/BjNum", this.playerUi.parent);
				gameObject.transform.SetAsFirstSibling();
				gameObject.transform.localPosition = this.playerUi.localPosition - new Vector3(0f, 100f, 0f);
				gameObject.GetComponent<NumCtr>().updateNum(iNum);
				gameObject.GetComponent<NumCtr>().doBegin();
			}
			else
			{
				GameObject gameObject2 = AppFacade.panelMgr.InitUIPrefebByName("Num/PgNum", this.playerUi.parent);
				gameObject2.transform.SetAsFirstSibling();
				gameObject2.transform.localPosition = this.playerUi.localPosition;
				gameObject2.GetComponent<NumCtr>().updateNum(iNum);
				gameObject2.GetComponent<NumCtr>().doBegin();
			}
		}

		public void showMeat()
		{
			this.playerUi.Find("res3/addScore").gameObject.GetComponent<Text>().text = "+" + 5;
			this.playerUi.Find("res3").gameObject.SetActive(false);
			this.playerUi.Find("res3").gameObject.SetActive(true);
			this.playerUi.Find("res3").GetComponent<Animation>().Play();
		}

		public void addPet(BuildCs bs)
		{
			this.pet = bs;
			this.pet.myLongxue = this;
			this.pet.iLongxueRealPos = this.iRealPosition;
		}

		public int checkPetAction()
		{
			int result = 65535;
			this.bCanAttackTarget = null;
			List<int> canCheckBuild = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
			for (int i = 0; i < canCheckBuild.Count; i++)
			{
				List<BuildCs> list = this.mainGameManager.arrMoreBuild[canCheckBuild[i]];
				for (int j = 0; j < list.Count; j++)
				{
					BuildCs buildCs = list[j];
					if ((buildCs.belongFight == null || buildCs.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && buildCs.bInShadow == 1 && !buildCs.bDead)
					{
						int num = GameItemCs.castFloatToInt(Vector3.Distance(buildCs.iRealPosition, this.iLongxueRealPos) * 100f);
						int num2 = GameItemCs.castFloatToInt(Vector3.Distance(buildCs.iRealPosition, this.iRealPosition) * 100f);
						if (num < 300 && num2 < result)
						{
							this.bCanAttackTarget = buildCs.m_trans;
							result = num2;
						}
					}
				}
			}
			for (int k = 0; k < this.mainGameManager.arrPlayerController.Count; k++)
			{
				Fight fight = this.mainGameManager.arrPlayerController[k];
				if (fight.iPlayerTeam != this.belongFight.iPlayerTeam && fight.pets.Count != 0)
				{
					int num3 = GameItemCs.castFloatToInt(Vector2.Distance(this.iLongxueRealPos, fight.iRealPosition) * 100f);
					for (int l = 0; l < fight.pets.Count; l++)
					{
						BuildCs buildCs2 = fight.pets[l];
						if (buildCs2.bInShadow == 1)
						{
							int num4 = GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight.iRealPosition) * 100f);
							if (num3 < 300 && num4 < result)
							{
								this.bCanAttackTarget = buildCs2.m_trans;
								result = num4;
							}
						}
					}
				}
				if (!fight.bDead && fight.iPlayerTeam != this.belongFight.iPlayerTeam && fight.bInShadow == 1)
				{
					int num5 = GameItemCs.castFloatToInt(Vector2.Distance(this.iLongxueRealPos, fight.iRealPosition) * 100f);
					int num6 = GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight.iRealPosition) * 100f);
					if (num5 < 300 && num6 < result)
					{
						this.bCanAttackTarget = fight.m_trans;
						result = num6;
					}
				}
			}
			for (int m = 0; m < this.mainGameManager.arrOtherBuild.Count; m++)
			{
				BuildCs buildCs3 = this.mainGameManager.arrOtherBuild[m];
				if ((buildCs3.belongFight == null || buildCs3.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && buildCs3.bInShadow == 1 && !buildCs3.bDead)
				{
					int num7 = GameItemCs.castFloatToInt(Vector3.Distance(buildCs3.iRealPosition, this.iLongxueRealPos) * 100f);
					int num8 = GameItemCs.castFloatToInt(Vector3.Distance(buildCs3.iRealPosition, this.iRealPosition) * 100f);
					if (num7 < 300 && num8 < result)
					{
						this.bCanAttackTarget = buildCs3.m_trans;
						result = num8;
					}
				}
			}
			for (int n = 0; n < this.mainGameManager.arrBoss.Count; n++)
			{
				BossManager bossManager = this.mainGameManager.arrBoss[n];
				if (bossManager.bWasBorn)
				{
					int num9 = GameItemCs.castFloatToInt(Vector3.Distance(bossManager.iRealPosition, this.iLongxueRealPos) * 100f);
					int num10 = GameItemCs.castFloatToInt(Vector3.Distance(bossManager.iRealPosition, this.iRealPosition) * 100f);
					if (num9 < 300 && num10 < result)
					{
						this.bCanAttackTarget = bossManager.m_trans;
						result = num10;
					}
				}
			}
			return result;
		}

		public override void addBiaoji(bool bSuper)
		{
			if (this.bBiaojiTimes == 0)
			{
				this.bBiaojiSuper = bSuper;
				this.bBiaojiTimes = GameItemCs.castFloatToInt(500f);
				if (!this.mainGameManager.loading.gameObject.activeSelf)
				{
					this.biaojiEffect = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_Biaoji", base.transform).transform;
					this.biaojiEffect.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_Biaoji", false, 60);
				}
			}
		}

		public void removeBiaoji()
		{
			this.bBiaojiTimes = 0;
			this.bBiaojiSuper = false;
			if (this.biaojiEffect != null)
			{
				this.biaojiEffect.GetComponent<EffectCtr>().doDes();
				this.biaojiEffect = null;
			}
		}

		public void doAddHpByLongxue()
		{
			if (!this.mainGameManager.loading.gameObject.activeSelf)
			{
				Transform transform = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_huixue", base.transform).transform;
				transform.localPosition = Vector3.zero;
				transform.localEulerAngles = Vector3.zero;
				transform.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_huixue", true, 60);
			}
			this.iHp += 50;
			this.updateHealth();
		}

		public void updateMapIconPc()
		{
			if (this.buildIcon != null)
			{
				// The icon prefab is expected to have at least 17 children.
				for (int i = 0; i < 17; i++)
				{
					Transform child = this.buildIcon.transform.GetChild(i);
					if (child.name.IndexOf("waring") == -1)
					{
						child.gameObject.SetActive(false);
					}
				}
				// Icon color: 1 neutral, 2 own team, 3 red enemy, 4 other enemy.
				int num = 1;
				if (this.belongFight == null)
				{
					num = 1;
				}
				else if (this.belongFight.iPlayerTeam == this.mainGameManager.iMyTeam)
				{
					num = 2;
				}
				else
				{
					int num2 = 1;
					if (this.mainGameManager.iMyTeam == 1)
					{
						num2 = 2;
					}
					else
					{
						num2 = 1;
					}
					if (this.belongFight.iPlayerTeam == num2)
					{
						num = 3;
					}
					else
					{
						num = 4;
					}
				}
				string name = string.Concat(new object[]
				{
					"img_",
					this.publicSort,
					"_",
					num
				});
				this.buildIcon.transform.Find(name).gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Keeps only the largest heal offered this frame. It is applied once on the next frame.
		/// </summary>
		public void checkGouHuoHuixue(int iAddHp)
		{
			if (iAddHp > this.iGuoHuoHuiXueHp)
			{
				this.iGuoHuoHuiXueHp = iAddHp;
			}
		}

		public bool bNotFullHp()
		{
			return this.iHp < this.getMaxHp();
		}

		public void doGuoHuoHuixue()
		{
			this.iHp += this.iGuoHuoHuiXueHp;
			this.iGouhuoAddHpTimes = 50;
			this.updateHealth();
			if (!this.mainGameManager.loading.gameObject.activeSelf)
			{
				Transform transform = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_huixue", base.transform).transform;
				transform.localPosition = Vector3.zero;
				transform.localEulerAngles = Vector3.zero;
				transform.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_huixue", true, 60);
			}
		}

		public void doAddHpBySkill(int iNum)
		{
			this.iHp += iNum;
			this.updateHealth();
			if (!this.mainGameManager.loading.gameObject.activeSelf)
			{
				Transform transform = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_huixue", base.transform).transform;
				transform.localPosition = Vector3.zero;
				transform.localEulerAngles = Vector3.zero;
				transform.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_huixue", true, 60);
			}
		}

		/// <summary>
		/// Poison lasts 750 frames, extended by buff 147. It cannot be refreshed while active.
		/// </summary>
		public bool doShangdu(Fight fight)
		{
			if (this.iDuTimes > 0)
			{
				return false;
			}
			this.iDuTimes = 750;
			if (fight != null)
			{
                this.iDuTimes = castFloatToInt((float) this.iDuTimes * (1f + fight.arrBuffKey[147] / 100f));
			}
			this.iBeDuFight = fight;
			if (this.duEffect == null && !this.mainGameManager.loading.gameObject.activeSelf)
			{
				this.duEffect = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_Du", base.transform).transform;
				this.duEffect.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_Du", false, 60);
			}
			return true;
		}

		/// <summary>
		/// Changes mode between idle 0, heal 1 and shoot 2. A switch into heal or shoot locks for
		/// 60 frames.
		/// </summary>
		public void playAnimByState(int idoAnimState)
		{
			bool flag = false;
			if (idoAnimState == 1)
			{
				if (this.iAnimState == 2)
				{
					this.animator.Play("jiqiangVzhangpeng");
					this.iCdTimes = 60;
					flag = true;
				}
				else if (this.iAnimState == 0)
				{
					this.animator.Play("chilunVzhangpeng");
					this.iCdTimes = 60;
					flag = true;
				}
			}
			else if (idoAnimState == 2)
			{
				if (this.iAnimState == 1)
				{
					this.animator.Play("zhangpengVjiqiang");
					this.iCdTimes = 60;
					flag = true;
				}
				else if (this.iAnimState == 0)
				{
					this.animator.Play("chilunVjiqiang");
					this.iCdTimes = 60;
					flag = true;
				}
			}
			else if (idoAnimState == 0)
			{
				if (this.iAnimState == 1)
				{
					this.animator.Play("zhangpengVchilun");
					flag = true;
				}
				else if (this.iAnimState == 2)
				{
					this.animator.Play("jiqiangVchilun");
					flag = true;
				}
			}
			if (!this.mainGameManager.loading.gameObject.activeSelf && flag)
			{
				GameObject gameObject = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_Jianzao1", base.transform.parent);
				gameObject.transform.localPosition = this.m_trans.localPosition;
				gameObject.transform.localEulerAngles = this.m_trans.localEulerAngles;
				gameObject.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_Jianzao1", false, 60);
			}
			this.iAnimState = idoAnimState;
		}

		public void addBuildHp(int iadd)
		{
			if (!this.mainGameManager.loading.gameObject.activeSelf)
			{
				GameObject gameObject = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_BuildAddHp", base.transform);
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.localEulerAngles = Vector3.zero;
				gameObject.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_BuildAddHp", true, 60);
			}
			this.iHp += iadd;
			this.updateHealth();
		}

		public void addBuildHpByPaster(int iadd)
		{
			if (!this.mainGameManager.loading.gameObject.activeSelf)
			{
				this.addBuildEffect("Effect/P_muShiZhiLiao");
			}
			this.iHp += iadd;
			this.updateHealth();
		}

		public void checkYinshen()
		{
			bool flag = true;
			for (int i = 0; i < this.mainGameManager.arrPlayerController.Count; i++)
			{
				Fight fight = this.mainGameManager.arrPlayerController[i];
				if (!fight.bDead && fight.iPlayerTeam != this.belongFight.iPlayerTeam && GameItemCs.castFloatToInt(Vector2.Distance(new Vector2((float)fight.iPosX, (float)fight.iPosY), new Vector2((float)this.iPosX, (float)this.iPosY))) <= 20000)
				{
					flag = false;
				}
			}
			if (flag && this.bInShadow == 1)
			{
				if (this.belongFight.iPlayerTeam == this.mainGameManager.iMyTeam)
				{
					this.setHide(2);
					return;
				}
				this.setHide(0);
				return;
			}
			else if (!flag && this.bInShadow != 1)
			{
				this.setHide(1);
			}
		}

		/// <summary>
		/// Heals the nearest and second nearest damaged ally or pet. Healing itself is the last
		/// resort. The second target needs the third awakening.
		/// </summary>
		public bool doPasterAddHp()
		{
			bool result = false;
			Transform transform = null;
			Transform transform2 = null;
			int num = this.weapon.range * 10;
			int num2 = this.weapon.range * 10;
			bool bRole = false;
			bool bRole2 = false;
			for (int i = 0; i < this.mainGameManager.arrPlayerController.Count; i++)
			{
				Fight fight = this.mainGameManager.arrPlayerController[i];
				if (!fight.bDead && fight.iPlayerTeam == this.belongFight.iPlayerTeam && fight.bInShadow == 1 && fight.rideTower == null && fight.bNotFullHp())
				{
					int num3 = GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight.iRealPosition) * 100f);
					if (num3 < num)
					{
						result = true;
						if (transform != null)
						{
							num2 = num;
							transform2 = transform;
							bRole2 = bRole;
						}
						num = num3;
						transform = fight.m_trans;
						bRole = true;
					}
					else if (num3 < num2)
					{
						num2 = num3;
						transform2 = fight.m_trans;
						bRole2 = true;
					}
				}
				if (fight.pets.Count != 0 && fight.iPlayerTeam == this.belongFight.iPlayerTeam)
				{
					for (int j = 0; j < fight.pets.Count; j++)
					{
						BuildCs buildCs = fight.pets[j];
						if (!(buildCs == this) && buildCs.bNotFullHp())
						{
							int num4 = GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, buildCs.iRealPosition) * 100f);
							if (num4 < num)
							{
								result = true;
								if (transform != null)
								{
									num2 = num;
									transform2 = transform;
									bRole2 = bRole;
								}
								num = num4;
								transform = buildCs.m_trans;
								bRole = false;
							}
							else if (num4 < num2)
							{
								num2 = num4;
								transform2 = buildCs.m_trans;
								bRole2 = false;
							}
						}
					}
				}
			}
			List<int> canCheckBuild = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
			for (int k = 0; k < canCheckBuild.Count; k++)
			{
				List<BuildCs> list = this.mainGameManager.arrMoreBuild[canCheckBuild[k]];
				for (int l = 0; l < list.Count; l++)
				{
					BuildCs buildCs2 = list[l];
					if (!(buildCs2 == this))
					{
						if (!(buildCs2.belongFight == null))
						{
							if (buildCs2.buildInfo != null)
							{
								if ((buildCs2.buildInfo.iId == 74 || buildCs2.buildInfo.iId == 75 || buildCs2.buildInfo.iId == 76) && buildCs2.belongFight.iPlayerTeam == this.belongFight.iPlayerTeam && buildCs2.bNotFullHp() && buildCs2.iBuildTime == 0)
								{
									int num5 = GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, buildCs2.iRealPosition) * 100f);
									if (num5 < num)
									{
										result = true;
										if (transform != null)
										{
											num2 = num;
											transform2 = transform;
											bRole2 = bRole;
										}
										num = num5;
										transform = buildCs2.m_trans;
										bRole = false;
									}
									else if (num5 < num2)
									{
										num2 = num5;
										transform2 = buildCs2.m_trans;
										bRole2 = false;
									}
								}
							}
						}
					}
				}
			}
			if (transform == null)
			{
				if (this.bNotFullHp())
				{
					result = true;
					transform = this.m_trans;
					bRole = false;
				}
			}
			else if (transform2 == null && this.bNotFullHp())
			{
				result = true;
				transform2 = this.m_trans;
				bRole2 = false;
			}
			if (this.belongFight != null && !this.belongFight.arrExolveCs[2].bAwake)
			{
				transform2 = null;
			}
			int iAddHp = this.weapon.damage_base;
			if (result)
			{
				this.attackFight = transform;
				if (this.anchorTrans == null)
				{
					this.doRot(false);
				}
				this.doPasterAddHpCheck(iAddHp, transform, transform2, bRole, bRole2);
				this.iCdTimes = this.weapon.shotTimer * 5;
				this.animator.SetInteger("state", 1);
			}
			else
			{
				this.attackFight = null;
				this.animator.SetInteger("state", 0);
			}
			return result;
		}

		private void doPasterAddHpCheck(int iAddHp, Transform nearlyTrans = null, Transform nearlyTrans2 = null, bool bRole = false, bool bRole2 = false)
		{
			if (nearlyTrans != null)
			{
				if (bRole)
				{
					nearlyTrans.GetComponent<Fight>().doHealthChg(iAddHp);
					nearlyTrans.GetComponent<Fight>().addEffect("Effect/P_muShiZhiLiao");
				}
				else
				{
					nearlyTrans.GetComponent<BuildCs>().addBuildHpByPaster(iAddHp);
				}
			}
			if (nearlyTrans2 != null)
			{
				if (bRole2)
				{
					nearlyTrans2.GetComponent<Fight>().doHealthChg(iAddHp);
					nearlyTrans2.GetComponent<Fight>().addEffect("Effect/P_muShiZhiLiao");
					return;
				}
				nearlyTrans2.GetComponent<BuildCs>().addBuildHpByPaster(iAddHp);
			}
		}

		private void doWarriorRevive()
		{
			this.addBuildEffect("Effect/P_Fuhuo");
			this.belongFight.PlaySounds("zhanshifuhuo");
			this.iHp = this.buildInfo.hp;
		}

		private void doWarriorDefend()
		{
		}

		public void addBuildEffect(string path)
		{
			if (this.mainGameManager.loading.gameObject.activeSelf)
			{
				return;
			}
			GameObject gameObject = null;
			Transform chInTrans = GameUtils.getChInTrans(base.transform, path);
			if (chInTrans != null)
			{
				gameObject = chInTrans.gameObject;
			}
			if (gameObject != null)
			{
				return;
			}
			try
			{
				GameObject gameObject2 = AppFacade.panelMgr.InitUIPrefebByName(path, base.transform);
				gameObject2.transform.localPosition = Vector3.zero;
				gameObject2.transform.localEulerAngles = Vector3.zero;
				gameObject2.GetComponent<EffectCtr>().doPlayByFight(null, path, true, 60);
			}
			catch (Exception)
			{
			}
		}

		public void updateBuildIconPosInMap()
		{
			Transform parent = this.mainGameManager.uiPanel.Find("Map");
			if (this.belongFight.iPlayerTeam == this.mainGameManager.iMyTeam)
			{
				if (this.buildIcon == null)
				{
					this.buildIcon = AppFacade.panelMgr.InitUIPrefebByName("Building/buildIcon", parent, new Vector3(0f, 0f, 0f), -1);
				}
				this.buildIcon.transform.localPosition = this.iRealPosition * 8f;
				this.buildIcon.transform.SetAsFirstSibling();
				this.buildIcon.transform.Find("waring").gameObject.SetActive(false);
				this.buildIcon.SetActive(true);
			}
		}

		/// <summary>
		/// Turns a placed companion into a follower and takes it out of the grid.
		/// </summary>
		public void doAnchorFollow()
		{
			this.anchorTrans = this.belongFight;
			this.bNeedBuild = false;
			this.bZhandi = false;
			this.mainGameManager.arrMoreBuild[this.iListPos].Remove(this);
			this.belongFight.pets.Add(this);
			this.iListPos = -1;
			if (this.buildIcon != null)
			{
				this.buildIcon.SetActive(false);
			}
		}

		/// <summary>
		/// Places a follower into the grid cell for its current position.
		/// </summary>
		public void doAnchorSet()
		{
			this.anchorTrans = null;
			if (this.animator != null)
			{
				this.animator.SetFloat("speed", 0f);
			}
			this.bZhandi = true;
			this.bNeedBuild = true;
			int inputBuildNum = this.mainGameManager.getInputBuildNum(this.iPosX, this.iPosY);
			this.iListPos = inputBuildNum;
			this.belongFight.pets.Remove(this);
			this.mainGameManager.arrMoreBuild[inputBuildNum].Add(this);
			this.updateBuildIconPosInMap();
		}

		public int iHp;

		public int iMaxHp;

		public Fight belongFight;

		public Transform playerUi;

		private Canvas _canvas;

		public BuildSort buildSort;

		public BuildInfo buildInfo;

		public Weapon weapon;

		public int iCdTimes;

		private MainGameManager mainGameManager;

		public Transform attackFight;

		public Transform attackFight1;

		private int iNowiFrame;

		private Fight anchorTrans;

		private Transform petTrans;

		public int iManAngle;

		private int iChgAnim;

		private bool bRun;

		public Animator animator;

		private Transform petModel;

		private int iAttackTimes;

		private Fight addToFight;

		private bool bHaveFruit;

		public Material manMesh;

		private Material weaponMesh;

		private Material boomMesh;

		private int publicSort;

		public int iBuildTime;

		private int iAllBuildTime;

		public Transform modelInfo;

		private int iHpAdd;

		public bool bNeedBuild;

		private int iHaveMeat;

		private SkillItem buildSkill;

		private int iBeforeHit;

		private PlayerUiCs playerUiCs;

		private int iWaringTime;

		private GameObject buildIcon;

		private bool bUiPosInit;

		private Transform jianzaoEffect;

		public int iBeforAttackTimes;

		private float iDiCiFix;

		private int iBeAttackTimes;

		private int iAddHpTimes;

		public int iGouhuoAddHpTimes;

		private Transform rou;

		private int iHideTimes;

		private int iTreeAddTimes;

		public Fight iRideFight;

		public BuildCs pet;

		public Transform bCanAttackTarget;

		public BuildCs myLongxue;

		public int iLongxuePosX;

		public int iLongxuePosY;

		public Vector3 iLongxueRealPos;

		private Transform biaojiEffect;

		private Transform duEffect;

		public int iUpAndDownTimes;

		public int iGuoHuoHuiXueHp;

		public int iListPos;

		public int iDuCd;

		public int iDuTimes;

		public Fight iBeDuFight;

		public int iZhanlingCd;

		private int iFollowDis;

		private int iAnimState;

		private bool bBiaojiSuper;

		private bool bSuperAttack;

		private bool bWarriorAttackLeftHand;

		private bool bShow = true;

		public int bInShadow = 1;

		public bool bZhandi = true;

		public bool bDead = true;

		private int xRouPos = -90;

		public BuildCs()
		{
		}

		public static int hp_cell_len = 6;

	}
}
