/*
 * Runs one placed structure or companion unit on the battle map. initInfo, or initInfoOther for a
 * timed charge, sets up position, health, weapon, map icon and floating UI. After that,
 * updateByFrame holds the per-step logic and Unity's Update only repositions the UI. Positions are
 * integers in ten-thousandths of a world unit, and most range checks compare distances scaled to
 * hundredths. Damage arrives through beAttackByWeapon or beAttackByBuild, which either capture or
 * reset a public point or tear a private build down through doDes. Targets come from the manager's
 * grid cells (arrMoreBuild), arrOtherBuild, players, pets and bosses, and random choices draw from
 * mainGameManager.random.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
	/// <summary>
	/// Covers both BuildSort.Public map points, which change hands when their health runs out, and
	/// private builds owned by a Fight. Private builds include companions that sit in the owner's
	/// pets list instead of a grid cell. Behaviour is picked by buildSort, publicSort and
	/// buildInfo.iId, so a new build kind normally needs a branch in initInfo and updateByFrame,
	/// and often in doDes.
	/// </summary>
	public class BuildCs : GameItemCs
	{
		/// <summary>
		/// Left empty: all setup happens in initInfo or initInfoOther, which must run before the
		/// frame methods touch mainGameManager or m_trans.
		/// </summary>
		private void Start()
		{
		}

		/// <summary>
		/// Runs every rendered frame, separately from updateByFrame. It only keeps the floating
		/// health bar over the unit and spins the rou child.
		/// </summary>
		private void Update()
		{
			// bDead starts true through its field initializer, so the UI is not positioned until
			// an init method clears it.
			if (!this.bDead)
			{
				this.updateUiPos();
			}
			if (this.rou != null && this.rou.gameObject.activeSelf)
			{
				// Adds 5 degrees around x per rendered frame, so the spin follows the frame rate
				// rather than the simulation step; xRouPos starts at -90.
				this.xRouPos += 5;
				this.rou.localEulerAngles = new Vector3(this.xRouPos, 42.4f, 0f);
			}
		}

		private void FixedUpdate()
		{
			// Acts only for builds 74, 75 and 76, and only on one fixed step in nine picked by the
			// owner's player id, the same staggering getAttackTarget uses. Example: owner id 11
			// acts when iFrameTimeTime % 9 == 2.
			if (this.belongFight != null && this.mainGameManager.iFrameTimeTime % 9 == this.belongFight.iPlayerId % 9 && this.buildInfo != null && (this.buildInfo.iId == 74 || this.buildInfo.iId == 75 || this.buildInfo.iId == 76))
			{
				this.m_trans.Find("P_Suicongdingwei").gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Sets up a timed charge instead of a standing build: addToFight gives the blast centre
		/// and belongTo the side it fights for. It fills only the fields updateByFight reads and
		/// creates no UI or position, so a component set up this way is driven by updateByFight.
		/// </summary>
		public void initInfoOther(BuildInfo buildInfo, MainGameManager mainGameManager, Fight belongTo, Fight addToFight)
		{
			this.buildInfo = buildInfo;
			this.mainGameManager = mainGameManager;
			this.belongFight = belongTo;
			this.addToFight = addToFight;
			this.weapon = Weapon.getWeaponById(buildInfo.weaponId, this.belongFight);
			// The charge goes off on the 150th call to updateByFight.
			this.iCdTimes = 150;
			this.bDead = false;
		}

		/// <summary>
		/// Counts the charge down one step per call. It returns true only on the call where it
		/// explodes and returns itself to the pool; every other call, including any after death,
		/// returns false.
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
				// The blast runs once, when the counter reaches zero. It hits everything of
				// another team within weapon.explode * 100 raw units of addToFight's position.
				// Example: explode 50 reaches 5000 raw units, half a world unit.
				if (this.iCdTimes == 0)
				{
					// weapon.target picks the victims. Any value but 1 hits builds in the nearby
					// grid cells, and any value but 2 hits players and arrOtherBuild, so 1 and 2
					// each limit the blast to one group and other values hit both.
					if (this.weapon.target != 1)
					{
						// getCanCheckBuild gives the indexes of arrMoreBuild cells near the given
						// raw position, so only builds in those cells are tested.
						List<int> canCheckBuild = this.mainGameManager.getCanCheckBuild(this.addToFight.iPosX, this.addToFight.iPosY);
						for (int i = 0; i < canCheckBuild.Count; i++)
						{
							List<BuildCs> cellBuilds = this.mainGameManager.arrMoreBuild[canCheckBuild[i]];
							for (int j = 0; j < cellBuilds.Count; j++)
							{
								BuildCs buildCs = cellBuilds[j];
								// A neutral build (belongFight null) counts as an enemy. The
								// distance uses raw integer positions, not iRealPosition.
								if ((buildCs.belongFight == null || buildCs.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(buildCs.iPosX, buildCs.iPosY), new Vector2(this.addToFight.iPosX, this.addToFight.iPosY))) <= this.weapon.explode * 100f)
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
							if (!fight.bDead && fight.iPlayerTeam != this.belongFight.iPlayerTeam && GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(fight.iPosX, fight.iPosY), new Vector2(this.addToFight.iPosX, this.addToFight.iPosY))) <= this.weapon.explode * 100f)
							{
								fight.beAttackByBuild(this.weapon.damage_base, this.belongFight, false, 0);
							}
						}
						for (int l = 0; l < this.mainGameManager.arrOtherBuild.Count; l++)
						{
							BuildCs otherBuild = this.mainGameManager.arrOtherBuild[l];
							if ((otherBuild.belongFight == null || otherBuild.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(otherBuild.iPosX, otherBuild.iPosY), new Vector2(this.addToFight.iPosX, this.addToFight.iPosY))) <= this.weapon.explode * 100f)
							{
								otherBuild.beAttackByBuild(this.weapon.damage_base, this.belongFight, false, 0);
							}
						}
					}
					// Marked dead before pooling so that later calls return at once.
					this.bDead = true;
					AppFacade.panelMgr.doDesPoolGameObject(base.gameObject);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Full setup for a public point or a private build. It resets every per-instance field, so
		/// no state left on this component from earlier use carries over. tempX and tempY are raw
		/// positions, and iListPos names the list that holds this build. belongTo is stored only
		/// for private builds, and bNeedBuild starts a construction phase for them.
		/// </summary>
		public void initInfo(BuildSort buildSort, BuildInfo buildInfo, MainGameManager mainGameManager, int tempX, int tempY, int iListPos, Fight belongTo = null, int publicSort = 1, bool bNeedBuild = false)
		{
			this.buildInfo = buildInfo;
			this.buildSort = buildSort;
			this.mainGameManager = mainGameManager;
			// The canvas is cached for updateUiPos, which converts the unit's screen point into
			// this canvas's local space each frame.
			this._canvas = this.transform.Find("/UIPanel").GetComponent<Canvas>();
			this.m_trans = base.transform;
			// For these ids placed without a construction phase, the model is shifted 2000 raw
			// units, 0.2 world units, on both axes from the requested spot.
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
			// Raw positions become world units by dividing by 10000, so 15000 becomes 1.5.
			this.iRealPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
			// The starting spot is kept as the home position. doGoBackToHome, checkPetAction and
			// doRot's fallback read it, and addPet overwrites it on a pet.
			this.iLongxueRealPos = this.iRealPosition;
			this.iLongxuePosX = this.iPosX;
			this.iLongxuePosY = this.iPosY;
			this.m_trans.localPosition = this.iRealPosition;
			this.playerUi = null;
			// A new floating UI is created under /UIPanel and moved to first sibling, so it draws
			// beneath UI added later.
			this.playerUi = AppFacade.panelMgr.InitUIPrefebByName("Role/PlayerUI", GameObject.Find("/UIPanel").transform, Vector3.zero, -1).transform;
			this.playerUi.SetAsFirstSibling();
			this.playerUiCs = this.playerUi.GetComponent<PlayerUiCs>();
			this.playerUiCs.init();
			// Ids 8 and 9 skip the build health layout. Every other non-null info gets one from
			// its build level and other-skill level.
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
			// Fruit-bearing ids start with the fruit hidden; updateByFrame shows it when iCdTimes
			// runs out.
			if (buildInfo != null && (buildInfo.iId == 12 || buildInfo.iId == 13 || buildInfo.iId == 14))
			{
				this.m_trans.Find("juma/fruit").gameObject.SetActive(false);
				this.bHaveFruit = false;
			}
			Transform mapPanel = mainGameManager.uiPanel.Find("Map");
			// Public points get their map icon at once, placed at iRealPosition times 8 in map
			// space. updateMapIconPc picks the image from publicSort and owner.
			if (buildSort == BuildSort.Public)
			{
				this.publicSort = publicSort;
				this.buildIcon = AppFacade.panelMgr.InitUIPrefebByName("Building/buildIconPc", mapPanel, new Vector3(0f, 0f, 0f), -1);
				this.buildIcon.transform.localPosition = this.iRealPosition * 8f;
				this.updateMapIconPc();
				this.buildIcon.transform.Find("waring").gameObject.SetActive(false);
				this.bNeedBuild = bNeedBuild;
				this.iItemSort = 4;
				this.iBeAttackDis = 2;
				// Health order: iHelpNum 1 forces 400, a point with no BuildInfo gets 1000, and
				// otherwise the table hp is used. iMaxHp is what getMaxHp returns for public
				// points.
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
				// publicSort 1 and 2 use fixed name strings. Any other sort falls back to the
				// table name when there is one.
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
				// Any non-zero iHelpNum shows the point in the enemy red instead of neutral grey.
				if (mainGameManager.iHelpNum != 0)
				{
					this.playerUi.Find("Hp").GetComponent<Image>().color = new Color(1f, 0.16862746f, 0.22745098f, 1f);
					this.playerUi.Find("name").GetComponent<Text>().color = new Color(1f, 0.16862746f, 0.22745098f, 1f);
				}
				// publicSort 3 points skip the StaticCs setup that other sorts run on their
				// collider child.
				if (publicSort != 3)
				{
					base.transform.Find("collider").GetComponent<StaticCs>().doInit();
				}
				// Id 73 is a public point that still fights. Its weapon has no owner, and
				// updateByFrame drives it through its own branch once someone holds it.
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
				// belongTo must not be null for private builds: the lines below read its team and
				// name without a check.
				this.bNeedBuild = bNeedBuild;
				this.belongFight = belongTo;
				if (bNeedBuild)
				{

                    // Construction time in steps is the summed cost divided by 20, times 50,
                    // halved. Example: meat 100, wood 100 and stone 0 give 200 / 20 * 50 / 2 = 250
                    // steps.
                    iBuildTime = castFloatToInt((buildInfo.meatCost + buildInfo.woodCost + buildInfo.stoneCost) / 20f * 50f / 2f);
					this.iAllBuildTime = this.iBuildTime;
					// Effects are skipped while the loading screen is up, as everywhere in this
					// class, so game logic must not depend on them.
					if (!this.mainGameManager.loading.gameObject.activeSelf)
					{
						this.jianzaoEffect = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_Jianzao", base.transform.parent).transform;
						this.jianzaoEffect.localPosition = this.m_trans.localPosition;
						this.jianzaoEffect.localEulerAngles = this.m_trans.localEulerAngles;
						this.jianzaoEffect.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_Jianzao", false, 60);
						this.jianzaoEffect.Find("Now").GetComponent<ParticleSystem>().Play();
					}
					// Id 58 stays on the ground. Others start at z = high / 1000, which
					// updateByFrame scales down to zero as construction finishes.
					if (buildInfo.iId == 58)
					{
						this.m_trans.localPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
					}
					else
					{
						this.m_trans.localPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, buildInfo.high / 1000f);
					}
					// Construction starts at half health and adds iHpAdd every 5 steps, so it
					// reaches full health as iBuildTime runs out. Example: max 1000 over 250 steps
					// starts at 500 with iHpAdd = 500 * 5 / 250 = 10, and 50 increments of 10 add
					// the other 500.
					this.iHp = this.getMaxHp() / 2;
                    iHpAdd = castFloatToInt((float) iHp * 5 / iBuildTime);
					// Only the local team's builds get a map icon; enemy builds stay off the
					// minimap.
					if (belongFight.iPlayerTeam == this.mainGameManager.iMyTeam)
					{
						this.buildIcon = AppFacade.panelMgr.InitUIPrefebByName("Building/buildIcon", mapPanel, new Vector3(0f, 0f, 0f), -1);
						this.buildIcon.transform.localPosition = this.iRealPosition * 8f;
						this.buildIcon.transform.SetAsFirstSibling();
						this.buildIcon.transform.Find("waring").gameObject.SetActive(false);
					}
					this.bDead = false;
					this.bNeedBuild = bNeedBuild;
				}
				else
				{
					// A build placed without construction starts at full health and plays the
					// finish effect right away.
					this.iHp = this.getMaxHp();
					if (!this.mainGameManager.loading.gameObject.activeSelf)
					{
						GameObject finishEffect = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_Jianzao1", base.transform.parent);
						finishEffect.transform.localPosition = this.m_trans.localPosition;
						finishEffect.transform.localEulerAngles = this.m_trans.localEulerAngles;
						finishEffect.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_Jianzao1", false, 60);
					}
					this.bDead = false;
				}
				// doShot adds iBeAttackDis to the weapon range when testing this build as a melee
				// target: 1 for private builds, 2 for public points.
				this.iBeAttackDis = 1;
				// weaponId 100 means no weapon. The else-if chain then gives some unarmed ids
				// their own starting cooldown.
				if (buildInfo.weaponId != 100)
				{
					this.weapon = Weapon.getWeaponById(buildInfo.weaponId, belongFight);
					if (buildInfo.iId == 4)
					{
                        // Id 4 widens its range by arrBuffKey[109] as a percent. Example: range 20
                        // with 50 gives 20 * 1.5 = 30.
                        weapon.range = castFloatToInt(weapon.range * (1f + (belongFight.arrBuffKey[109] / 100f)));
					}
					// Cooldowns are shotTimer * 5 steps, so a shotTimer of 10 waits 50 steps.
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
				// add1 1 marks a companion model. With add2 0 and no construction it follows the
				// owner at once, and its Man child becomes petModel, which doRot turns.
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
				// Ids 74, 75 and 76 start their walk blend at zero; doFollow sets it while they
				// move.
				if ((buildInfo.iId == 74 || buildInfo.iId == 75 || buildInfo.iId == 76) && this.animator != null)
				{
					this.animator.SetFloat("speed", 0f);
				}
				this.playerUi.Find("name").GetComponent<Text>().text = buildInfo.name;
				// Ids 8 and 9 show the owner's player name instead of the build name.
				if (buildInfo.iId == 8 || buildInfo.iId == 9)
				{
					this.playerUi.Find("name").GetComponent<Text>().text = belongFight.playerName;
				}
				this.playerUi.Find("Hp").GetComponent<Image>().color = Color.green;
				// The value is drawn before the team test, so each private build takes exactly one
				// value from the shared generator whichever branch runs. Only the local team's
				// branch uses it.
				int randomValue = mainGameManager.random.Next();
				// Enemy colours: with teams 1 and 2, redTeam is whichever of them is not the local
				// team, so its builds show red and any other team number shows magenta. Example:
				// local team 2 makes team 1 red and team 3 magenta.
				if (belongFight.iPlayerTeam != this.mainGameManager.iMyTeam)
				{
					int redTeam = 1;
					if (this.mainGameManager.iMyTeam == 1)
					{
						redTeam = 2;
					}
					else
					{
						redTeam = 1;
					}
					if (belongFight.iPlayerTeam == redTeam)
					{
						this.playerUi.Find("Hp").GetComponent<Image>().color = new Color(1f, 0.16862746f, 0.22745098f, 1f);
						this.playerUi.Find("name").GetComponent<Text>().color = new Color(1f, 0.16862746f, 0.22745098f, 1f);
					}
					else
					{
						this.playerUi.Find("Hp").GetComponent<Image>().color = new Color(0.99215686f, 0f, 0.72156864f, 1f);
						this.playerUi.Find("name").GetComponent<Text>().color = new Color(0.99215686f, 0f, 0.72156864f, 1f);
					}
					// Enemy id 7 is raised 0.08 on z and its UI is hidden. iDiCiFix keeps that
					// offset when construction moves the model.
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
					// Own builds get a small random sink of 0 to 19 steps of 0.0005, stored as a
					// negative iDiCiFix that is applied when construction ends. Example:
					// randomValue 47 gives 47 % 20 = 7, so the fix is -0.0035.
					float sinkDepth = (randomValue % 20) * 0.0005f;
					this.iDiCiFix = -1f * sinkDepth;
				}
				if (buildInfo.iId == 7)
				{
					// bInShadow 0 takes id 7 out of every target search in this class, since they
					// accept only bInShadow 1.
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
				// Weapons 25 and 26 carry a held weapon object and a body material so that setHide
				// can fade them. The body texture comes from arrSkinTexture, indexed by the
				// owner's role id and skin sort, both 1-based.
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
				// These ids have a fang child whose StaticCs is started here and ended by doDes.
				if (buildInfo.iId == 6 || buildInfo.iId == 12 || buildInfo.iId == 13 || buildInfo.iId == 14)
				{
					this.m_trans.Find("fang").GetComponent<StaticCs>().doInit();
				}
				// Ids 64 and 65 register their tuteng1 material so that setHide can fade them.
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
			// publicSort defaults to 1, so private builds also reach this unless the caller passes
			// a sort above 2.
			if (publicSort <= 2)
			{
				this.playerUiCs.initHpUi(this.getMaxHp());
			}
		}

		/// <summary>
		/// Pins the floating UI 57 canvas units, plus hpPosFix / 100, above the unit's screen
		/// point. It also animates the map warning: iWaringTime counts down from 100 and the icon
		/// scale is 0.3 + 0.033 * ((100 - t) % 20). So the icon pulses from 0.3 up to about 0.93
		/// every 20 calls and hides when t reaches 0.
		/// </summary>
		private void updateUiPos()
		{
			if (this.playerUi != null)
			{
				this.bUiPosInit = true;
				Canvas canvas = this._canvas;
				float hpOffset = 0f;
				if (this.buildInfo != null)
				{
					hpOffset = this.buildInfo.hpPosFix / 100f;
				}
				Vector2 localPoint;
				// Only x and y of the world position are projected. Z is dropped, so height
				// changes during construction do not move the bar.
				RectTransformUtility.ScreenPointToLocalPointInRectangle((canvas.transform as RectTransform), Camera.main.WorldToScreenPoint(new Vector3(this.m_trans.position.x, this.m_trans.position.y, 0f)), canvas.worldCamera, out localPoint);
				(this.playerUi as RectTransform).anchoredPosition = localPoint + new Vector2(0f, 57f + hpOffset);
			}
			if (this.iWaringTime != 0)
			{
				this.iWaringTime--;
				if (this.buildIcon != null)
				{
					this.buildIcon.transform.Find("waring").transform.localScale = new Vector3(0.3f + 0.033f * ((100 - this.iWaringTime) % 20), 0.3f + 0.033f * ((100 - this.iWaringTime) % 20), 1f);
				}
				if (this.buildIcon != null && this.iWaringTime == 0)
				{
					this.buildIcon.transform.Find("waring").gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Applies one bullet hit. Guards return first: dead, id 7, same team, or id 4 of an awake
		/// role-1 owner still under construction. Modifiers then run in a fixed order, each on the
		/// running damage: build bonus, id 9 reduction, id 20 cap, id 75 block, mark bonus,
		/// help-mode zero. After that come lifesteal, warning, capture or destruction, and the
		/// health display.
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
			if (this.buildInfo != null && this.buildInfo.iId == 4 && this.belongFight != null && this.belongFight.roleCs.iId == 1 && this.belongFight.arrExolveCs[0].bAwake && this.iBuildTime > 0)
			{
				return;
			}
			int damage = bulletCs.damage;
			// arrBuffKey[125] adds a percent against player-built and public targets when the
			// shooter is a player. The percent is taken from the bullet's base damage. Example:
			// 100 damage with 25 gives 125.
			if ((this.bNeedBuild || this.buildSort == BuildSort.Public) && bulletCs.bByPlayer && bulletCs.belongFight.arrBuffKey[125] != 0)
			{
                damage += castFloatToInt(bulletCs.damage * (bulletCs.belongFight.arrBuffKey[125] / 100f));
			}
			// Id 9 takes arrBuffKey[120] percent off bullets from weapons whose lockTarget is 0.
			// Example: 100 damage with 30 gives 100 - 30 = 70.
			if (this.buildInfo != null && this.buildInfo.iId == 9 && this.belongFight != null && bulletCs.weapon != null && bulletCs.weapon.lockTarget == 0)
			{
                damage += castFloatToInt(bulletCs.damage * -this.belongFight.arrBuffKey[120] / 100f);
			}
			// While id 20's cooldown is zero, one hit is capped at 40, or at 10 when the owner is
			// role 7 with its first arrExolveCs entry awake.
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
				// arrBuffKey[159] is a block chance in percent. A shared-generator draw modulo 100
				// below it zeroes the hit and shows a 0 hit number.
				int blockChance = this.belongFight.arrBuffKey[159];
				if (this.mainGameManager.random.Next() % 100 < blockChance)
				{
					damage = 0;
					this.addHitNum(damage, false);
				}
			}
			// A super mark adds 30 percent. Example: 70 becomes 91.
			if (this.bBiaojiSuper)
			{
                damage = castFloatToInt(damage * 1.3f);
			}
			// When iHelpNum is non-zero, only hits from player id 1 deal damage.
			if (this.mainGameManager.iHelpNum != 0 && bulletCs.belongFight != null && bulletCs.belongFight.iPlayerId != 1)
			{
				damage = 0;
			}
			if (bulletCs.bByPlayer && bulletCs.belongFight == this.mainGameManager.m_fight)
			{
				this.addHitNum(damage, false);
			}
			// arrBuffKey[103] turns half the dealt damage, times its percent, into healing.
			// Example: 200 damage with 20 heals 200 * 0.5 * 0.2 = 20. The shooter gets it, or its
			// first pet when the bullet came from weapon 25 rather than the player.
			if (bulletCs.belongFight != null && bulletCs.belongFight.arrBuffKey[103] != 0)
			{
				if (bulletCs.bByPlayer)
				{
                    int healHp = castFloatToInt(damage * 0.5f * (bulletCs.belongFight.arrBuffKey[103] / 100f));
					bulletCs.belongFight.doHealthChg(healHp);
				}
				else if (bulletCs.weapon != null && bulletCs.weapon.iId == 25)
				{
                    int delta = castFloatToInt(damage * 0.5f * (bulletCs.belongFight.arrBuffKey[103] / 100f));
					if (bulletCs.belongFight.pets.Count != 0)
					{
						bulletCs.belongFight.pets[0].iHp += delta;
						bulletCs.belongFight.pets[0].updateHealth();
					}
				}
			}
			this.iHp -= damage;
			// iBeAttackTimes 200 stops a public point's slow regen until 200 steps pass without a
			// hit; iBeforAttackTimes is a separate 120-step counter.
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
			// Damage taken during construction is summed so that updateByFrame can subtract it
			// when it sets the final health.
			if (this.iBuildTime > 0)
			{
				this.iBeforeHit += damage;
			}
			// Id 75, with the owner's second arrExolveCs entry awake, has an even chance to revive
			// at full health. This runs before the death test, so a revived build skips the branch
			// below.
			if (this.buildInfo != null && this.buildInfo.iId == 75 && this.belongFight != null && this.belongFight.arrExolveCs[1].bAwake && this.iHp <= 0 && this.mainGameManager.random.Next() % 100 < 50)
			{
				this.doWarriorRevive();
			}
			if (this.iHp <= 0)
			{
				this.removeBiaoji();
				// Public points are not pooled here. Sort 3 leaves its cell and dies, and an owned
				// sort 4 reverts to neutral. Every other case is a capture that refills health and
				// hands ownership to the shooter's Fight.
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
						// Mine and lumber counters are kept per team at index team - 1. The old
						// owner's team loses one, the capturer's team gains one, and
						// updateResPoint refreshes the display.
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
							int redTeam = 1;
							if (this.mainGameManager.iMyTeam == 1)
							{
								redTeam = 2;
							}
							else
							{
								redTeam = 1;
							}
							if (this.belongFight.iPlayerTeam == redTeam)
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
						// iHelpNum 7 and 27 advance once a point is captured.
						if (this.mainGameManager.iHelpNum == 7 || this.mainGameManager.iHelpNum == 27)
						{
							this.mainGameManager.doChgHelp();
						}
						if (this.belongFight != null && this.belongFight.bPlayer)
						{
							this.belongFight.PlaySounds("zhanling");
						}
						// Captures after step 4000 spawn createMogu for the new owner, at most
						// once per 6000 steps per point through iZhanlingCd.
						if (this.mainGameManager.iNowFrame > 4000 && this.iZhanlingCd == 0 && this.belongFight != null)
						{
							this.iZhanlingCd = 6000;
							this.mainGameManager.createMogu(this.belongFight);
						}
					}
				}
				else
				{
					// Private destruction: buildnum is taken off the owner's count, clamped at
					// zero, and builds with costAdd count up arrAllReadyBuild for their id. Stored
					// meat goes to the shooter, and the build leaves the list iListPos names
					// before doDes runs.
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
					if (this.iHaveMeat > 0 && bulletCs.belongFight != null)
					{
						bulletCs.belongFight.doAddRes(3, this.iHaveMeat);
					}
					// iListPos 100 means arrOtherBuild, and -1 means no list, as for a companion
					// in the owner's pets; any other value is an arrMoreBuild cell index.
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
			// Skipped after death, so the bar is not redrawn on a UI that was returned to the
			// pool.
			if (!this.bDead)
			{
				this.updateHealth();
			}
			// A Fight riding this build mirrors its health.
			if (this.iRideFight != null)
			{
				this.iRideFight.updateRideTorrowHp();
			}
		}

		/// <summary>
		/// Applies direct damage from a build, an area effect or a self-hit. A null attackFight
		/// skips the id 7 guard and the team guard; id 7 relies on this to damage itself after a
		/// strike. The modifiers differ from beAttackByWeapon: id 20 cap, id 75 block or
		/// arrBuffKey[120] reduction, mark bonus, then id 9's player-hit reduction, and lifesteal
		/// only when bByPlayer. Capture and destruction follow the same rules, with attackFight in
		/// the shooter's place.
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
				int blockChance = this.belongFight.arrBuffKey[159];
				if (this.mainGameManager.random.Next() % 100 < blockChance)
				{
					damage = 0;
					Debug.LogError("格挡");
					this.addHitNum(damage, false);
				}
				else
				{
                    // An unblocked hit on id 75 loses arrBuffKey[120] percent. Example: 100 damage
                    // with 30 gives 70.
                    damage += castFloatToInt(damage * -this.belongFight.arrBuffKey[120] / 100f);
				}
			}
			if (this.bBiaojiSuper)
			{
                damage = castFloatToInt(damage * 1.3f);
			}
			if (this.buildInfo != null && this.buildInfo.iId == 9 && this.belongFight != null && bByPlayer)
			{
                // Player hits on id 9 are scaled by (100 - arrBuffKey[120]) percent. Example: 100
                // damage with 30 gives 100 * 70 / 100 = 70.
                damage = castFloatToInt(damage * (100 - this.belongFight.arrBuffKey[120]) / 100f);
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
                int healHp = castFloatToInt(damage * 0.5f * (attackFight.arrBuffKey[103] / 100f));
				attackFight.doHealthChg(healHp);
			}
			if (this.buildInfo != null && this.buildInfo.iId == 75 && this.belongFight != null && this.belongFight.arrExolveCs[1].bAwake && this.iHp <= 0 && this.mainGameManager.random.Next() % 100 < 50)
			{
				this.doWarriorRevive();
			}
			if (this.iHp <= 0)
			{
				// Unlike beAttackByWeapon, this clears the mark only for public points; private
				// builds clear it in doDes.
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
						// Same per-team point bookkeeping as in beAttackByWeapon, keyed on the
						// attacking Fight.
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
							int redTeam = 1;
							if (this.mainGameManager.iMyTeam == 1)
							{
								redTeam = 2;
							}
							else
							{
								redTeam = 1;
							}
							if (this.belongFight.iPlayerTeam == redTeam)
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
		/// Walks one step toward bCanAttackTarget. The unit direction is rounded to four decimals,
		/// and the step is direction * speed * 10 cast to an int, so raw positions stay integral.
		/// Example: speed 5 straight along x moves 50 raw units, or 0.005 world units.
		/// </summary>
		public void doMove()
		{
			if (this.bCanAttackTarget == null)
			{
				return;
			}
			this.animator.SetFloat("speed", 0.02f);
			Vector3 direction = (this.bCanAttackTarget.GetComponent<GameItemCs>().iRealPosition - this.iRealPosition).normalized;
            direction = new Vector3(castFloatToInt(direction.x * 10000f) / 10000f, castFloatToInt(direction.y * 10000f) / 10000f, direction.z);
            int stepX = castFloatToInt(direction.x * this.buildInfo.speed * 10f);
			int stepY = castFloatToInt(direction.y * this.buildInfo.speed * 10f);
			this.iPosX += stepX;
			this.iPosY += stepY;
			this.iRealPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
			this.m_trans.localPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
			this.doRot(true);
		}

		/// <summary>
		/// Steps the same way as doMove, but toward the home position iLongxueRealPos. It first
		/// drops any running swing (iAttackTimes 0, state 0) and resets the model's local offset.
		/// </summary>
		public void doGoBackToHome()
		{
			this.iAttackTimes = 0;
			this.animator.SetInteger("state", 0);
			this.animator.SetFloat("speed", 0.02f);
			this.petModel.localPosition = new Vector3(0f, 0.15f, 0f);
			Vector3 direction = (this.iLongxueRealPos - this.iRealPosition).normalized;
            direction = new Vector3(castFloatToInt(direction.x * 10000f) / 10000f, castFloatToInt(direction.y * 10000f) / 10000f, direction.z);
            int stepX = castFloatToInt(direction.x * this.buildInfo.speed * 10f);
			int stepY = castFloatToInt(direction.y * this.buildInfo.speed * 10f);
			this.iPosX += stepX;
			this.iPosY += stepY;
			this.iRealPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
			this.m_trans.localPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
			this.doRot(true);
		}

		/// <summary>
		/// Main per-step update. Timers tick first. While iBuildTime is above zero it only advances
		/// construction and returns. After that it follows, heals, takes poison ticks and runs the
		/// logic for its kind. Last, it plays out any swing held in iAttackTimes and fires at the
		/// weapon's release step.
		/// </summary>
		public void updateByFrame()
		{
			if (this.iBeforAttackTimes > 0)
			{
				this.iBeforAttackTimes--;
			}
			// The mark lasts bBiaojiTimes steps and is ended through removeBiaoji, so its effect
			// is destroyed too.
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
				// After 200 hit-free steps the regen counter restarts, beginning a fresh 60-step
				// regen cycle.
				if (this.iBeAttackTimes == 0)
				{
					this.iAddHpTimes = 0;
				}
			}
			// Only id 59 sets iHideTimes; its rou child hides when the count reaches 0.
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
				// Health rises every fifth step; here the bar is scaled by buildInfo.hp directly.
				if (this.iBuildTime % 5 == 0)
				{
					this.iHp += this.iHpAdd;
					if (this.playerUi != null)
					{
						this.playerUi.Find("Hp").GetComponent<Image>().fillAmount = this.iHp * 1f / this.buildInfo.hp;
					}
				}
				// The model sinks linearly from high / 1000 to 0 on z as iBuildTime falls.
				// Example: high 500 gives 0.5 with 250 of 250 steps left and 0.25 with 125 left.
				// Id 7 also keeps its iDiCiFix, and id 58 never left the ground.
				if (this.buildInfo.iId == 7)
				{
					this.m_trans.localPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, this.buildInfo.high / 1000f * this.iBuildTime / this.iAllBuildTime + this.iDiCiFix);
				}
				else if (this.buildInfo.iId != 58)
				{
					this.m_trans.localPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, this.buildInfo.high / 1000f * this.iBuildTime / this.iAllBuildTime);
				}
				// On completion the construction effect is swapped for the finish effect. Health
				// is set to full minus the damage summed in iBeforeHit, the model settles at
				// iDiCiFix and the health UI is rebuilt. Example: max 1000 with 180 taken while
				// building finishes at 820.
				if (this.iBuildTime == 0)
				{
					if (this.jianzaoEffect != null)
					{
						this.jianzaoEffect.GetComponent<EffectCtr>().doDes();
						this.jianzaoEffect = null;
						if (!this.mainGameManager.loading.gameObject.activeSelf)
						{
							GameObject finishEffect = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_Jianzao1", base.transform.parent);
							finishEffect.transform.localPosition = this.m_trans.localPosition;
							finishEffect.transform.localEulerAngles = this.m_trans.localEulerAngles;
							finishEffect.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_Jianzao1", false, 60);
						}
					}
					if (this.animator != null)
					{
						this.animator.SetInteger("state", 0);
					}
					this.iHp = this.getMaxHp() - this.iBeforeHit;
					this.m_trans.localPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f + this.iDiCiFix);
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
				// Returning here keeps follow, healing and attacks from running until construction
				// ends.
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
			// Ids 64 and 65 of an awake role-10 owner turn invisible when no enemy player is near.
			if (this.iBuildTime == 0 && this.buildInfo != null && (this.buildInfo.iId == 64 || this.buildInfo.iId == 65) && this.belongFight != null && this.belongFight.roleCs.iId == 10 && this.belongFight.arrExolveCs[0].bAwake)
			{
				this.checkYinshen();
			}
			// Heals offered through checkGouHuoHuixue are applied once, at the largest amount
			// offered, and then cleared.
			if (this.iGuoHuoHuiXueHp > 0)
			{
				this.doGuoHuoHuixue();
				this.iGuoHuoHuiXueHp = 0;
			}
			// Poison ticks whenever iDuTimes % 150 == 1, for 10 percent of max health. Example:
			// 750 steps tick at 601, 451, 301, 151 and 1, five ticks in all, and then the effect
			// is removed. Ticks go through beAttackByBuild with the poisoner as attacker, so they
			// can capture or destroy.
			if (this.iDuTimes > 0)
			{
				if (this.iDuTimes % 150 == 1)
				{
                    beAttackByBuild(castFloatToInt(this.getMaxHp() * 0.1f), this.iBeDuFight, false, 0);
				}
				this.iDuTimes--;
				if (this.iDuTimes == 0 && this.duEffect != null)
				{
					this.duEffect.GetComponent<EffectCtr>().doDes();
					this.duEffect = null;
				}
			}
			// A home holding a hurt pet offers it 50 health, at most once every 50 steps.
			if (this.pet != null && this.pet.bNotFullHp() && this.iGouhuoAddHpTimes == 0)
			{
				this.iGouhuoAddHpTimes = 50;
				this.pet.checkGouHuoHuixue(50);
			}
			// Id 62 roams from home. With no target within 300 of home, it walks back until within
			// 5 or stands still. With a target, it closes in until within weapon.range * 10 - 20
			// hundredths, then holds its move pose. Example: range 15 stops 130 hundredths away.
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
			// Id 65 acts every 100 steps. The first enemy player within 300 hundredths is
			// poisoned. With none, the first ally found before any enemy gets the poison weapon,
			// and the effect plays only if the call reports success.
			if (this.buildInfo != null && this.buildInfo.iId == 65)
			{
				if (this.iDuCd > 0)
				{
					this.iDuCd--;
				}
				if (this.iDuCd == 0)
				{
					bool acted = false;
					Fight enemy = null;
					Fight ally = null;
					for (int i = 0; i < this.mainGameManager.arrPlayerController.Count; i++)
					{
						Fight player = this.mainGameManager.arrPlayerController[i];
						if (!player.bDead && GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, player.iRealPosition) * 100f) < 300f)
						{
							if (player.iPlayerTeam != this.belongFight.iPlayerTeam)
							{
								if (enemy == null)
								{
									enemy = player;
								}
							}
							else if (!(enemy != null) && ally == null)
							{
								ally = player;
							}
						}
					}
					if (enemy != null)
					{
						if (enemy.doShangdu(this.belongFight))
						{
							acted = true;
						}
					}
					else if (ally != null && ally.AddDuWeapong())
					{
						acted = true;
					}
					if (acted && !this.mainGameManager.loading.gameObject.activeSelf && this.m_trans.Find("effect") != null)
					{
						this.m_trans.Find("effect").GetComponent<ParticleSystem>().Simulate(0.1f);
						this.m_trans.Find("effect").GetComponent<ParticleSystem>().Play();
					}
					this.iDuCd = 100;
				}
			}
			// Private builds: armed ones branch on id for special weapons and otherwise use the
			// shared cooldown and target search. Unarmed ones run their aura, trap, fruit, farm,
			// meat or repair logic.
			if (this.buildSort == BuildSort.Private)
			{
				if (this.weapon != null)
				{
					// Id 70 picks a random target in range when its cooldown is zero and starts a
					// swing; the shot itself is fired from the iAttackTimes block at the end.
					if (this.buildInfo.iId == 70)
					{
						if (this.iCdTimes == 0)
						{
							this.getRandomAttack();
							if (this.attackFight != null)
							{
								this.iAttackTimes = GameItemCs.castFloatToInt(this.weapon.total / 1000f / 0.02f);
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
						bool allyHurt = false;
						bool enemyInRange = false;
						for (int j = 0; j < this.mainGameManager.arrPlayerController.Count; j++)
						{
							Fight player = this.mainGameManager.arrPlayerController[j];
							if (!player.bDead)
							{
								int distance = GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, player.iRealPosition) * 100f);
								if (distance < 100f && player.iPlayerTeam == this.belongFight.iPlayerTeam)
								{
									if (player.bNotFullHp())
									{
										if (this.iCdTimes == 0 && player.iGouhuoAddHpTimes == 0)
										{
                                            // The heal offered is 50 times the int cast of
                                            // iHuiXueXishu / 100; the target applies the largest
                                            // offer on its next step.
                                            player.checkGouHuoHuixue(50 * GameItemCs.castFloatToInt(this.buildInfo.iHuiXueXishu / 100f));
										}
										allyHurt = true;
									}
									if (player.pets.Count != 0)
									{
										for (int k = 0; k < player.pets.Count; k++)
										{
											BuildCs allyPet = player.pets[k];
											if (allyPet.bNotFullHp())
											{
												if (this.iCdTimes == 0 && allyPet.iGouhuoAddHpTimes == 0)
												{
                                                    allyPet.checkGouHuoHuixue(50 * GameItemCs.castFloatToInt(this.buildInfo.iHuiXueXishu / 100f));
												}
												allyHurt = true;
											}
										}
									}
								}
								else if (distance < this.weapon.range * 10f && player.iPlayerTeam != this.belongFight.iPlayerTeam)
								{
									enemyInRange = true;
								}
							}
						}
						List<int> canCheckBuild = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
						for (int l = 0; l < canCheckBuild.Count; l++)
						{
							List<BuildCs> cellBuilds = this.mainGameManager.arrMoreBuild[canCheckBuild[l]];
							for (int m = 0; m < cellBuilds.Count; m++)
							{
								BuildCs cellBuild = cellBuilds[m];
								if ((cellBuild.belongFight == null || cellBuild.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && cellBuild.bInShadow == 1 && !cellBuild.bDead && GameItemCs.castFloatToInt(Vector3.Distance(cellBuild.iRealPosition, this.iRealPosition) * 100f) < this.weapon.range * 10)
								{
									enemyInRange = true;
								}
								if (cellBuild.buildInfo != null && (cellBuild.buildInfo.iId == 74 || cellBuild.buildInfo.iId == 75 || cellBuild.buildInfo.iId == 76) && cellBuild.belongFight != null && cellBuild.belongFight.iPlayerTeam == this.belongFight.iPlayerTeam && cellBuild.iBuildTime == 0 && GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, cellBuild.iRealPosition) * 100f) < 100f && cellBuild.bNotFullHp())
								{
									if (this.iCdTimes == 0 && cellBuild.iGouhuoAddHpTimes == 0)
									{
                                        cellBuild.checkGouHuoHuixue(50 * GameItemCs.castFloatToInt(this.buildInfo.iHuiXueXishu / 100f));
									}
									allyHurt = true;
								}
							}
						}
						for (int n = 0; n < this.mainGameManager.arrBoss.Count; n++)
						{
							BossManager bossManager = this.mainGameManager.arrBoss[n];
							if (bossManager.bWasBorn && GameItemCs.castFloatToInt(Vector3.Distance(bossManager.iRealPosition, this.iRealPosition) * 100f) < this.weapon.range * 10f)
							{
								enemyInRange = true;
							}
						}
						// Healing wins over attacking. playAnimByState sets a 60-step cooldown on
						// a mode switch, so the first action after switching waits.
						if (allyHurt)
						{
							this.playAnimByState(1);
						}
						else if (enemyInRange)
						{
							// getAttackTarget returns 65535 both when nothing is in range and on
							// the eight of nine steps that are not this owner's turn.
							int attackTarget = this.getAttackTarget();
							int noTarget = 65535;
							if (attackTarget < noTarget)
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
								this.iAttackTimes = GameItemCs.castFloatToInt(this.weapon.total / 1000f / 0.02f);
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
						// Generic armed build; id 9 only searches while fully visible.
						if (this.buildInfo.iId != 9 || this.bInShadow == 1)
						{
							int attackTarget = this.getAttackTarget();
							int noTarget = 65535;
							if (attackTarget < noTarget)
							{
								// add1 1 companions swing. Stealthy ones (add2 non-zero) turn,
								// become visible and gain a super attack when the first
								// arrExolveCs entry is awake, and id 75 alternates hands each
								// attack. The swing lasts weapon.total / 1000 / 0.02 steps.
								// Example: total 1000 gives 50 steps.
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
										// A companion that is not following turns toward the
										// target here; a following one is turned by doFollow's
										// doRot.
										if (this.anchorTrans == null)
										{
											this.doRot(false);
										}
									}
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
									this.iAttackTimes = GameItemCs.castFloatToInt(this.weapon.total / 1000f / 0.02f);
								}
								else if (this.buildInfo.add1 == 10)
								{
									this.animator.SetInteger("state", 1);
									this.doRot(false);
									this.iAttackTimes = GameItemCs.castFloatToInt(this.weapon.total / 1000f / 0.02f);
								}
								else
								{
									// Other builds fire at once, except id 58, which only turns
									// now and fires from the swing. For them, iAttackTimes of
									// shotTimer * 5 - 10 times the return to idle.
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
										this.iAttackTimes = GameItemCs.castFloatToInt(this.weapon.total / 1000f / 0.02f);
									}
									else
									{
										this.iAttackTimes = GameItemCs.castFloatToInt(this.weapon.shotTimer * 5 - 10);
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
						// The held weapon model, hidden by doShot, reappears when the cooldown is
						// over.
						if (this.iCdTimes == 0 && this.weapon.weaponImg != null)
						{
							this.weapon.weaponImg.gameObject.SetActive(true);
						}
					}
				}
				else if (this.buildInfo.iId == 5)
				{
					if (this.iCdTimes == 0)
					{
						for (int playerIndex = 0; playerIndex < this.mainGameManager.arrPlayerController.Count; playerIndex++)
						{
							Fight ally = this.mainGameManager.arrPlayerController[playerIndex];
							if (!ally.bDead && ally.iPlayerTeam == this.belongFight.iPlayerTeam && GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, ally.iRealPosition) * 100f) < 100f)
							{
								if (ally.iGouhuoAddHpTimes == 0 && ally.bNotFullHp())
								{
                                    ally.checkGouHuoHuixue(50 * GameItemCs.castFloatToInt(this.buildInfo.iHuiXueXishu / 100f));
								}
								if (ally.pets.Count != 0)
								{
									for (int petIndex = 0; petIndex < ally.pets.Count; petIndex++)
									{
										BuildCs allyPet = ally.pets[petIndex];
										if (allyPet.iGouhuoAddHpTimes == 0 && allyPet.bNotFullHp())
										{
                                            allyPet.checkGouHuoHuixue(50 * GameItemCs.castFloatToInt(this.buildInfo.iHuiXueXishu / 100f));
										}
									}
								}
							}
						}
						List<int> canCheckBuild = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
						for (int cellIndex = 0; cellIndex < canCheckBuild.Count; cellIndex++)
						{
							List<BuildCs> cellBuilds = this.mainGameManager.arrMoreBuild[canCheckBuild[cellIndex]];
							for (int buildIndex = 0; buildIndex < cellBuilds.Count; buildIndex++)
							{
								BuildCs cellBuild = cellBuilds[buildIndex];
								if (cellBuild.buildInfo != null && (cellBuild.buildInfo.iId == 74 || cellBuild.buildInfo.iId == 75 || cellBuild.buildInfo.iId == 76) && cellBuild.belongFight != null && cellBuild.belongFight.iPlayerTeam == this.belongFight.iPlayerTeam && cellBuild.iBuildTime == 0 && GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, cellBuild.iRealPosition) * 100f) < 100f && cellBuild.iGouhuoAddHpTimes == 0 && cellBuild.bNotFullHp())
								{
                                    cellBuild.checkGouHuoHuixue(50 * GameItemCs.castFloatToInt(this.buildInfo.iHuiXueXishu / 100f));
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
					if (this.iCdTimes == 0)
					{
						int damage = this.buildInfo.add1;
						for (int playerIndex = 0; playerIndex < this.mainGameManager.arrPlayerController.Count; playerIndex++)
						{
							Fight enemy = this.mainGameManager.arrPlayerController[playerIndex];
							if (!enemy.bDead && enemy.iPlayerTeam != this.belongFight.iPlayerTeam && enemy.bInShadow == 1 && GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, enemy.iRealPosition) * 100f) < 100f)
							{
								this.animator.Play("Attack");
								enemy.beAttackByBuild(damage, this.belongFight, false, this.buildInfo.iId);
								this.iCdTimes = 50;
							}
						}
						List<int> canCheckBuild = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
						for (int cellIndex = 0; cellIndex < canCheckBuild.Count; cellIndex++)
						{
							List<BuildCs> cellBuilds = this.mainGameManager.arrMoreBuild[canCheckBuild[cellIndex]];
							for (int buildIndex = 0; buildIndex < cellBuilds.Count; buildIndex++)
							{
								BuildCs cellBuild = cellBuilds[buildIndex];
								if ((cellBuild.belongFight == null || cellBuild.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && cellBuild.bInShadow == 1 && GameItemCs.castFloatToInt(Vector3.Distance(cellBuild.iRealPosition, this.iRealPosition) * 100f) < 100f)
								{
									this.animator.Play("Attack");
									cellBuild.beAttackByBuild(damage, this.belongFight, false, 0);
									this.iCdTimes = 50;
								}
							}
						}
						for (int otherIndex = 0; otherIndex < this.mainGameManager.arrOtherBuild.Count; otherIndex++)
						{
							BuildCs otherBuild = this.mainGameManager.arrOtherBuild[otherIndex];
							if ((otherBuild.belongFight == null || otherBuild.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && otherBuild.bInShadow == 1 && GameItemCs.castFloatToInt(Vector3.Distance(otherBuild.iRealPosition, this.iRealPosition) * 100f) < 100f)
							{
								this.animator.Play("Attack");
								otherBuild.beAttackByBuild(damage, this.belongFight, false, 0);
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
						int damage = this.buildInfo.add1;
						bool hitAny = false;
						for (int playerIndex = 0; playerIndex < this.mainGameManager.arrPlayerController.Count; playerIndex++)
						{
							Fight enemy = this.mainGameManager.arrPlayerController[playerIndex];
							if (!enemy.bDead && enemy.iPlayerTeam != this.belongFight.iPlayerTeam && GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, enemy.iRealPosition) * 100f) < 45f)
							{
								this.animator.Play("Attack");
								enemy.beAttackByBuild(damage, this.belongFight, false, this.buildInfo.iId);
								if (this.belongFight != null && this.belongFight.arrExolveCs[0].bAwake)
								{
									enemy.doInTrapByDiCi();
								}
								this.iCdTimes = 20;
								hitAny = true;
							}
						}
						List<int> canCheckBuild = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
						for (int cellIndex = 0; cellIndex < canCheckBuild.Count; cellIndex++)
						{
							List<BuildCs> cellBuilds = this.mainGameManager.arrMoreBuild[canCheckBuild[cellIndex]];
							for (int buildIndex = 0; buildIndex < cellBuilds.Count; buildIndex++)
							{
								BuildCs cellBuild = cellBuilds[buildIndex];
								// Builds flagged bNeedBuild are skipped here, unlike id 20's scan.
								if (cellBuild.bInShadow == 1 && !cellBuild.bNeedBuild && cellBuild.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam && GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, cellBuild.iRealPosition) * 100f) < 45f)
								{
									this.animator.Play("Attack");
									cellBuild.beAttackByBuild(damage, this.belongFight, false, 0);
									this.iCdTimes = 20;
									hitAny = true;
								}
							}
						}
						for (int otherIndex = 0; otherIndex < this.mainGameManager.arrOtherBuild.Count; otherIndex++)
						{
							BuildCs otherBuild = this.mainGameManager.arrOtherBuild[otherIndex];
							if (otherBuild.bInShadow == 1 && !otherBuild.bNeedBuild && otherBuild.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam && GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, otherBuild.iRealPosition) * 100f) < 45f)
							{
								this.animator.Play("Attack");
								otherBuild.beAttackByBuild(damage, this.belongFight, false, 0);
								this.iCdTimes = 20;
								hitAny = true;
							}
						}
						if (hitAny)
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
						for (int playerIndex = 0; playerIndex < this.mainGameManager.arrPlayerController.Count; playerIndex++)
						{
							Fight ally = this.mainGameManager.arrPlayerController[playerIndex];
							if (!ally.bDead && ally.iPlayerTeam == this.belongFight.iPlayerTeam && GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, ally.iRealPosition) * 100f) < 45f)
							{
								// Id 12 heals a hurt ally 200 and regrows in 500 steps, cut by
								// arrBuffKey[136] percent. Example: 20 gives 500 * 0.8 = 400. An
								// unhurt ally leaves the fruit in place.
								if (this.buildInfo.iId == 12 && ally.iHp < ally.getMaxHp())
								{
									ally.addEffect("Effect/P_huixue");
									ally.iHealthTimesTool = 30;
									ally.doHealthChg(200);
									this.m_trans.Find("juma/fruit").gameObject.SetActive(false);
									this.bHaveFruit = false;
									this.iCdTimes = 500;
									if (!(this.belongFight != null))
									{
										break;
									}
                                    iCdTimes = castFloatToInt(this.iCdTimes * (1f - (this.belongFight.arrBuffKey[136] / 100f)));
									break;
								}
								else if ((this.buildInfo.iId == 13 || this.buildInfo.iId == 14) && ally.doAddSkill(24 + this.buildInfo.iId - 13))
								{
									this.bHaveFruit = false;
									this.iCdTimes = (10 + (this.buildInfo.iId - 12) * 5) * 50;
									this.m_trans.Find("juma/fruit").gameObject.SetActive(false);
									if (!this.belongFight.arrExolveCs[1].bAwake)
									{
										break;
									}
									ally.doAddSkill(25);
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
						for (int playerIndex = 0; playerIndex < this.mainGameManager.arrPlayerController.Count; playerIndex++)
						{
							Fight ally = this.mainGameManager.arrPlayerController[playerIndex];
							if (!ally.bDead && ally.iPlayerTeam == this.belongFight.iPlayerTeam && GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, ally.iRealPosition) * 100f) < 45f)
							{
								ally.doAddRes(3, this.iHaveMeat);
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
					bool allyInRange = false;
					for (int playerIndex = 0; playerIndex < this.mainGameManager.arrPlayerController.Count; playerIndex++)
					{
						Fight ally = this.mainGameManager.arrPlayerController[playerIndex];
						if (!ally.bDead && ally.iPlayerTeam == this.belongFight.iPlayerTeam && ally.iMeatNum > 5 && ally.bNotFullHp() && GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, ally.iRealPosition) * 100f) < 100f)
						{
							allyInRange = true;
						}
					}
					if (allyInRange)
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
						for (int playerIndex = 0; playerIndex < this.mainGameManager.arrPlayerController.Count; playerIndex++)
						{
							Fight ally = this.mainGameManager.arrPlayerController[playerIndex];
							if (!ally.bDead && ally.iPlayerTeam == this.belongFight.iPlayerTeam && ally.iMeatNum > 5 && ally.bNotFullHp() && GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, ally.iRealPosition) * 100f) < 100f)
							{
								bool takeMeat = true;
								if (ally.iGouhuoAddHpTimes == 0)
								{
                                    int iAddHp = castFloatToInt(100f * (1f + (this.belongFight.arrBuffKey[143] / 100f)));
									ally.checkGouHuoHuixue(iAddHp);
									takeMeat = true;
								}
								if (takeMeat)
								{
									ally.doAddRes(3, -5);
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
					// Id 67 repairs the nearest hurt, finished, player-built structure of its
					// anchor's team within 200 hundredths, excluding id 73. It also repairs the
					// second nearest for a role-11 owner with the second arrExolveCs entry awake.
					// Each repair is 50 * (1 + arrBuffKey[152] / 100) and starts a 50-step
					// cooldown. It reads anchorTrans, so it must be following an owner.
					if (this.iCdTimes == 0)
					{
						bool found = false;
						int nearestDis = 2147483647;
						int secondDis = 2147483647;
						BuildCs nearestBuild = null;
						BuildCs secondBuild = null;
						List<int> canCheckBuild = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
						for (int cellIndex = 0; cellIndex < canCheckBuild.Count; cellIndex++)
						{
							List<BuildCs> cellBuilds = this.mainGameManager.arrMoreBuild[canCheckBuild[cellIndex]];
							for (int buildIndex = 0; buildIndex < cellBuilds.Count; buildIndex++)
							{
								BuildCs cellBuild = cellBuilds[buildIndex];
								if (cellBuild.bNeedBuild && cellBuild.iBuildTime == 0 && !cellBuild.bDead && cellBuild.belongFight != null && cellBuild.belongFight.iPlayerTeam == this.anchorTrans.iPlayerTeam && cellBuild.bNotFullHp() && (cellBuild.buildInfo == null || cellBuild.buildInfo.iId != 73))
								{
									int distance = GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, cellBuild.iRealPosition) * 100f);
									if (distance < 200f)
									{
										// Keeps the two smallest distances; a new nearest pushes
										// the old one into second place.
										if (distance < nearestDis)
										{
											secondBuild = nearestBuild;
											nearestBuild = cellBuild;
											secondDis = nearestDis;
											nearestDis = distance;
										}
										else if (distance < secondDis)
										{
											secondBuild = cellBuild;
											secondDis = distance;
										}
										found = true;
									}
								}
							}
						}
						if (found)
						{
							this.animator.SetInteger("state", 1);
							int repairHp = GameItemCs.castFloatToInt(50f * (1f + (this.belongFight.arrBuffKey[152] / 100f)));
							if (nearestBuild != null)
							{
								nearestBuild.addBuildHp(repairHp);
							}
							if (secondBuild != null && this.belongFight != null && this.belongFight.roleCs.iId == 11 && this.belongFight.arrExolveCs[1].bAwake)
							{
								secondBuild.addBuildHp(repairHp);
							}
							this.iCdTimes = 50;
						}
						else if (!found)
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
					if (this.attackFight == null || this.attackFight.GetComponent<BuildCs>().bDead || (this.attackFight.GetComponent<BuildCs>().belongFight != null && this.attackFight.GetComponent<BuildCs>().belongFight.iPlayerTeam == this.belongFight.iPlayerTeam))
					{
						List<GameItemCs> targets = new List<GameItemCs>();
						this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
						for (int cellIndex = 0; cellIndex < this.mainGameManager.arrMoreBuild.Count; cellIndex++)
						{
							List<BuildCs> cellBuilds = this.mainGameManager.arrMoreBuild[cellIndex];
							for (int buildIndex = 0; buildIndex < cellBuilds.Count; buildIndex++)
							{
								BuildCs cellBuild = cellBuilds[buildIndex];
								if (cellBuild.belongFight != null && cellBuild.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam && cellBuild.bInShadow == 1 && !cellBuild.bDead)
								{
									targets.Add(cellBuild);
								}
							}
						}
						if (targets.Count == 0)
						{
							this.attackFight = null;
						}
						else
						{
							int index = this.mainGameManager.random.Next() % targets.Count;
							this.attackFight = targets[index].transform;
						}
					}
					if (this.attackFight != null)
					{
						this.iAttackTimes = GameItemCs.castFloatToInt(this.weapon.total / 1000f / 0.02f);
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
						for (int playerIndex = 0; playerIndex < this.mainGameManager.arrPlayerController.Count; playerIndex++)
						{
							if (this.mainGameManager.arrPlayerController[playerIndex].iPlayerTeam == this.belongFight.iPlayerTeam)
							{
								this.mainGameManager.arrPlayerController[playerIndex].doAddRes(this.publicSort, 15);
								if (this.publicSort == 2)
								{
									this.mainGameManager.arrPlayerController[playerIndex].doAddRes(3, 8);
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
				// With no hit in the last 200 steps, the point regains 3 percent of max health
				// every 60 steps. Example: max 1000 gains 30 when iAddHpTimes % 60 == 59.
				if (this.iBeAttackTimes == 0)
				{
					this.iAddHpTimes++;
					if (this.iAddHpTimes % 60 == 59)
					{
						this.iHp += GameItemCs.castFloatToInt(this.getMaxHp() * 0.03f);
						this.updateHealth();
					}
				}
			}
			// Plays out a swing. For swinging kinds the shot fires when iAttackTimes reaches total
			// / 1000 / 0.02 * (1 - release / 10). Example: total 1000 and release 4 give 50 * 0.6
			// = 30, so it fires 20 steps into a 50-step swing. At 0 the animation goes back to
			// idle.
			if (this.iAttackTimes > 0)
			{
				this.iAttackTimes--;
				if (this.buildInfo.add1 == 1 || this.buildInfo.add1 == 10 || this.buildInfo.iId == 58 || this.buildInfo.iId == 70 || this.buildInfo.iId == 73)
				{
					// Ids 70 and 73 start their effect at count 55, so it appears only for swings
					// longer than 55 steps.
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
					if (this.iAttackTimes == GameItemCs.castFloatToInt(this.weapon.total / 1000f / 0.02f * (1f - this.weapon.release / 10f)))
					{
						if (this.buildInfo.iId == 70)
						{
							this.doYunshitaShot();
							return;
						}
						// Each id 73 shot costs it 200 health. At zero it reverts to neutral at
						// full health instead of being destroyed.
						if (this.buildInfo.iId == 73)
						{
							this.doDapaoShot();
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
						// Id 76 already healed through doPasterAddHp when the swing started, so
						// nothing fires here.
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
		/// Fills attackFight with a uniformly random visible enemy in range, or null. Candidates
		/// are enemy and neutral grid builds, enemy players not riding a tower, their pets, and
		/// other builds. Pets are tested by their owner's distance, and range is weapon.range * 10
		/// hundredths of a world unit.
		/// </summary>
		public void getRandomAttack()
		{
			List<GameItemCs> targets = new List<GameItemCs>();
			List<int> canCheckBuild = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
			for (int i = 0; i < canCheckBuild.Count; i++)
			{
				List<BuildCs> cellBuilds = this.mainGameManager.arrMoreBuild[canCheckBuild[i]];
				for (int j = 0; j < cellBuilds.Count; j++)
				{
					BuildCs buildCs = cellBuilds[j];
					if ((buildCs.belongFight == null || buildCs.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && buildCs.bInShadow == 1 && !buildCs.bDead && GameItemCs.castFloatToInt(Vector3.Distance(buildCs.iRealPosition, this.iRealPosition) * 100f) < this.weapon.range * 10)
					{
						targets.Add(buildCs);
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
						BuildCs enemyPet = fight.pets[l];
						if (enemyPet.bInShadow == 1 && GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight.iRealPosition) * 100f) < this.weapon.range * 10)
						{
							targets.Add(enemyPet);
						}
					}
				}
				if (!fight.bDead && fight.iPlayerTeam != this.belongFight.iPlayerTeam && fight.bInShadow == 1 && fight.rideTower == null && GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight.iRealPosition) * 100f) < this.weapon.range * 10)
				{
					targets.Add(fight);
				}
			}
			for (int m = 0; m < this.mainGameManager.arrOtherBuild.Count; m++)
			{
				BuildCs otherBuild = this.mainGameManager.arrOtherBuild[m];
				if ((otherBuild.belongFight == null || otherBuild.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && otherBuild.bInShadow == 1 && !otherBuild.bDead && GameItemCs.castFloatToInt(Vector3.Distance(otherBuild.iRealPosition, this.iRealPosition) * 100f) < this.weapon.range * 10)
				{
					targets.Add(otherBuild);
				}
			}
			if (targets.Count == 0)
			{
				this.attackFight = null;
				return;
			}
			// The index comes from the shared generator, so the pick depends on how many values
			// were drawn before it.
			int index = this.mainGameManager.random.Next() % targets.Count;
			this.attackFight = targets[index].transform;
		}

		/// <summary>
		/// Finds the closest visible enemy within weapon.range * 10 hundredths among grid builds,
		/// enemy pets, players not riding a tower, other builds and bosses. The result goes in
		/// attackFight, and the function returns its distance, or 65535 if there is none. Marked
		/// targets (bBiaojiTimes non-zero) beat unmarked ones at any distance; once a marked one is
		/// held, unmarked ones are skipped.
		/// </summary>
		public int getAttackTarget()
		{
			int result = 65535;
			// Searches only on the owner's turn, one step in nine; other steps return 65535 and
			// leave earlier targets untouched. Example: owner id 20 searches when iFrameTimeTime %
			// 9 == 2.
			if (this.belongFight != null && this.mainGameManager.iFrameTimeTime % 9 != this.belongFight.iPlayerId % 9)
			{
				return result;
			}
			this.attackFight = null;
			this.attackFight1 = null;
			GameItemCs bestTarget = null;
			// Id 62 never picks an attack target without the one its pet logic found.
			if (this.buildInfo != null && this.buildInfo.iId == 62 && this.bCanAttackTarget == null)
			{
				return result;
			}
			List<int> canCheckBuild = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
			for (int i = 0; i < canCheckBuild.Count; i++)
			{
				List<BuildCs> cellBuilds = this.mainGameManager.arrMoreBuild[canCheckBuild[i]];
				for (int j = 0; j < cellBuilds.Count; j++)
				{
					BuildCs buildCs = cellBuilds[j];
					if ((buildCs.belongFight == null || buildCs.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && buildCs.bInShadow == 1 && !buildCs.bDead)
					{
						int distance = GameItemCs.castFloatToInt(Vector3.Distance(buildCs.iRealPosition, this.iRealPosition) * 100f);
						if (distance < this.weapon.range * 10)
						{
							bool better = false;
							if (this.attackFight != null)
							{
								if (buildCs.bBiaojiTimes != 0 && bestTarget.bBiaojiTimes == 0)
								{
									better = true;
								}
								else
								{
									if (buildCs.bBiaojiTimes == 0 && bestTarget.bBiaojiTimes != 0)
									{
										continue;
									}
									if (distance < result)
									{
										better = true;
									}
								}
							}
							else if (distance < result)
							{
								better = true;
							}
							if (better)
							{
								// The replaced best moves to attackFight1, which doShot uses for
								// id 9's second shot.
								result = distance;
								if (this.attackFight != null)
								{
									this.attackFight1 = this.attackFight;
								}
								this.attackFight = buildCs.m_trans;
								bestTarget = buildCs;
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
					// Enemy pets are scored by their owner's distance, not their own.
					int ownerDistance = GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight.iRealPosition) * 100f);
					for (int l = 0; l < fight.pets.Count; l++)
					{
						BuildCs enemyPet = fight.pets[l];
						if (enemyPet.bInShadow == 1 && ownerDistance < this.weapon.range * 10)
						{
							bool better = false;
							if (this.attackFight != null)
							{
								if (enemyPet.bBiaojiTimes != 0 && bestTarget.bBiaojiTimes == 0)
								{
									better = true;
								}
								else
								{
									if (enemyPet.bBiaojiTimes == 0 && bestTarget.bBiaojiTimes != 0)
									{
										continue;
									}
									if (ownerDistance < result)
									{
										better = true;
									}
								}
							}
							else if (ownerDistance < result)
							{
								better = true;
							}
							if (better)
							{
								result = ownerDistance;
								if (this.attackFight != null)
								{
									this.attackFight1 = this.attackFight;
								}
								this.attackFight = enemyPet.m_trans;
								bestTarget = enemyPet;
							}
						}
					}
				}
				if (!fight.bDead && fight.iPlayerTeam != this.belongFight.iPlayerTeam && fight.bInShadow == 1 && fight.rideTower == null)
				{
					int distance = GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight.iRealPosition) * 100f);
					if (distance < this.weapon.range * 10)
					{
						bool better = false;
						if (this.attackFight != null)
						{
							if (fight.bBiaojiTimes != 0 && bestTarget.bBiaojiTimes == 0)
							{
								better = true;
							}
							else
							{
								if (fight.bBiaojiTimes == 0 && bestTarget.bBiaojiTimes != 0)
								{
									continue;
								}
								if (distance < result)
								{
									better = true;
								}
							}
						}
						else if (distance < result)
						{
							better = true;
						}
						if (better)
						{
							result = distance;
							if (this.attackFight != null)
							{
								this.attackFight1 = this.attackFight;
							}
							this.attackFight = fight.m_trans;
							bestTarget = fight;
						}
					}
				}
			}
			for (int m = 0; m < this.mainGameManager.arrOtherBuild.Count; m++)
			{
				BuildCs otherBuild = this.mainGameManager.arrOtherBuild[m];
				if ((otherBuild.belongFight == null || otherBuild.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && otherBuild.bInShadow == 1 && !otherBuild.bDead)
				{
					int distance = GameItemCs.castFloatToInt(Vector3.Distance(otherBuild.iRealPosition, this.iRealPosition) * 100f);
					if (distance < this.weapon.range * 10)
					{
						bool better = false;
						if (this.attackFight != null)
						{
							if (otherBuild.bBiaojiTimes != 0 && bestTarget.bBiaojiTimes == 0)
							{
								better = true;
							}
							else
							{
								if (otherBuild.bBiaojiTimes == 0 && bestTarget.bBiaojiTimes != 0)
								{
									continue;
								}
								if (distance < result)
								{
									better = true;
								}
							}
						}
						else if (distance < result)
						{
							better = true;
						}
						if (better)
						{
							result = distance;
							if (this.attackFight != null)
							{
								this.attackFight1 = this.attackFight;
							}
							this.attackFight = otherBuild.m_trans;
							bestTarget = otherBuild;
						}
					}
				}
			}
			for (int n = 0; n < this.mainGameManager.arrBoss.Count; n++)
			{
				BossManager bossManager = this.mainGameManager.arrBoss[n];
				if (bossManager.bWasBorn)
				{
					int distance = GameItemCs.castFloatToInt(Vector3.Distance(bossManager.iRealPosition, this.iRealPosition) * 100f);
					if (distance < this.weapon.range * 10)
					{
						bool better = false;
						if (this.attackFight != null)
						{
							if (bossManager.bBiaojiTimes != 0 && bestTarget.bBiaojiTimes == 0)
							{
								better = true;
							}
							else
							{
								if (bossManager.bBiaojiTimes == 0 && bestTarget.bBiaojiTimes != 0)
								{
									continue;
								}
								if (distance < result)
								{
									better = true;
								}
							}
						}
						else if (distance < result)
						{
							better = true;
						}
						if (better)
						{
							result = distance;
							if (this.attackFight != null)
							{
								this.attackFight1 = this.attackFight;
							}
							this.attackFight = bossManager.m_trans;
							bestTarget = bossManager;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Creates the bullet at the target's raw position with no motion, so it lands where the
		/// target stands at release. Nothing fires when iHelpNum is 4, and the build id is passed
		/// to the bullet.
		/// </summary>
		public void doYunshitaShot()
		{
			if (this.mainGameManager.iHelpNum == 4)
			{
				return;
			}
			GameObject bullet = AppFacade.panelMgr.InitUIPrefebByName(this.weapon.path, base.transform.parent);
			int iPosX = this.attackFight.GetComponent<GameItemCs>().iPosX;
			int iPosY = this.attackFight.GetComponent<GameItemCs>().iPosY;
			Vector3 moveVc = Vector3.zero;
			int damage = this.weapon.damage_base;
			bullet.transform.localPosition = new Vector3(iPosX / 10000f, iPosY / 10000f, 0f);
			bullet.GetComponent<BulletCs>().initBulletInfo(this.belongFight.iPlayerId, this.belongFight.iPlayerTeam, moveVc, this.weapon, this.attackFight, this.belongFight, damage, iPosX, iPosY, false, 0, false, this.buildInfo.iId);
			this.mainGameManager.arrBullet.Add(bullet.GetComponent<BulletCs>());
		}

		/// <summary>
		/// Same placement as doYunshitaShot for the held id 73, passing 0 as build id; nothing
		/// fires without an owner.
		/// </summary>
		public void doDapaoShot()
		{
			if (this.mainGameManager.iHelpNum == 4 || this.belongFight == null)
			{
				return;
			}
			GameObject bullet = AppFacade.panelMgr.InitUIPrefebByName(this.weapon.path, base.transform.parent);
			int iPosX = this.attackFight.GetComponent<GameItemCs>().iPosX;
			int iPosY = this.attackFight.GetComponent<GameItemCs>().iPosY;
			Vector3 moveVc = Vector3.zero;
			int damage = this.weapon.damage_base;
			bullet.transform.localPosition = new Vector3(iPosX / 10000f, iPosY / 10000f, 0f);
			bullet.GetComponent<BulletCs>().initBulletInfo(this.belongFight.iPlayerId, this.belongFight.iPlayerTeam, moveVc, this.weapon, this.attackFight, this.belongFight, damage, iPosX, iPosY, false, 0, false, 0);
			this.mainGameManager.arrBullet.Add(bullet.GetComponent<BulletCs>());
		}

		/// <summary>
		/// Attacks attackFight. Weapons with range above 14 fire a bullet; shorter ones hit every
		/// enemy in a 60-degree cone at once. Shooting first reveals a hidden build, and any super
		/// attack is spent.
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
			int damage = this.weapon.damage_base;
			// Id 9 with arrBuffKey[121] deals less per shot but fires twice. Example: base 100
			// with 30 gives 70 per shot.
			if (this.buildInfo != null && this.buildInfo.iId == 9 && this.belongFight != null && this.belongFight.arrBuffKey[121] != 0)
			{
                damage = castFloatToInt(this.weapon.damage_base * (1f - (this.belongFight.arrBuffKey[121] / 100f)));
			}
			// A super attack adds 30 percent of the base. Example: 70 + 30 = 100.
			if (this.bSuperAttack)
			{
                damage += castFloatToInt(this.weapon.damage_base * 0.3f);
			}
			if (this.weapon.range > 14)
			{
				GameObject bullet = AppFacade.panelMgr.InitUIPrefebByName(this.weapon.path, base.transform.parent);
				Vector3 direction;
				// These weapons spawn at a muzzle point along the facing. The facing is (0, 1, 0)
				// turned by iManAngle plus an offset about -z and then mirrored in y, so angle 0
				// points along -y and 90 along +x. Example for 25 and 26: angle 15 with offset -15
				// gives (0, -1), and the muzzle sits 0.25 ahead.
				if (this.weapon.iId == 25 || this.weapon.iId == 26)
				{
					Vector3 up = new Vector3(0f, 1f, 0f);
					Vector3 muzzleDir = Quaternion.AngleAxis(this.iManAngle - 15, new Vector3(0f, 0f, -1f)) * up;
					muzzleDir.y *= -1f;
					muzzleDir = muzzleDir.normalized;
                    muzzleDir = new Vector3(castFloatToInt(muzzleDir.x * 10000f) / 10000f, castFloatToInt(muzzleDir.y * 10000f) / 10000f, 0f);
					direction = muzzleDir;
					float muzzleDis = 0.25f;
					Vector3 muzzlePos = this.iRealPosition + muzzleDir * muzzleDis;
					bullet.transform.localPosition = muzzlePos;
                    targetX = castFloatToInt(muzzlePos.x * 10000f);
                    targetY = castFloatToInt(muzzlePos.y * 10000f);
				}
				else if (this.weapon.iId == 19)
				{
					Vector3 up = new Vector3(0f, 1f, 0f);
					Vector3 muzzleDir = Quaternion.AngleAxis(this.iManAngle - 30, new Vector3(0f, 0f, -1f)) * up;
					muzzleDir.y *= -1f;
					muzzleDir = muzzleDir.normalized;
                    muzzleDir = new Vector3(castFloatToInt(muzzleDir.x * 10000f) / 10000f, castFloatToInt(muzzleDir.y * 10000f) / 10000f, 0f);
					direction = muzzleDir;
					float muzzleDis = 0.25f;
					Vector3 muzzlePos = this.iRealPosition + muzzleDir * muzzleDis;
					bullet.transform.localPosition = muzzlePos;
                    targetX = castFloatToInt(muzzlePos.x * 10000f);
                    targetY = castFloatToInt(muzzlePos.y * 10000f);
				}
				else if (this.weapon.iId == 23)
				{
					Vector3 up = new Vector3(0f, 1f, 0f);
					Vector3 muzzleDir = Quaternion.AngleAxis(this.iManAngle, new Vector3(0f, 0f, -1f)) * up;
					muzzleDir.y *= -1f;
					muzzleDir = muzzleDir.normalized;
                    muzzleDir = new Vector3(castFloatToInt(muzzleDir.x * 10000f) / 10000f, castFloatToInt(muzzleDir.y * 10000f) / 10000f, 0f);
					direction = muzzleDir;
					float muzzleDis = 0.35000002f;
					Vector3 muzzlePos = this.iRealPosition + muzzleDir * muzzleDis;
					bullet.transform.localPosition = muzzlePos;
                    targetX = castFloatToInt(muzzlePos.x * 10000f);
                    targetY = castFloatToInt(muzzlePos.y * 10000f);
				}
				else if (this.weapon.iId == 31)
				{
					Vector3 up = new Vector3(0f, 1f, 0f);
					Vector3 muzzleDir = Quaternion.AngleAxis(this.iManAngle, new Vector3(0f, 0f, -1f)) * up;
					muzzleDir.y *= -1f;
					muzzleDir = muzzleDir.normalized;
                    muzzleDir = new Vector3(castFloatToInt(muzzleDir.x * 10000f) / 10000f, castFloatToInt(muzzleDir.y * 10000f) / 10000f, 0f);
					direction = muzzleDir;
					float muzzleDis = 0.45000002f;
					Vector3 muzzlePos = this.iRealPosition + muzzleDir * muzzleDis;
					bullet.transform.localPosition = muzzlePos;
                    targetX = castFloatToInt(muzzlePos.x * 10000f);
                    targetY = castFloatToInt(muzzlePos.y * 10000f);
				}
				else if (this.weapon.iId == 42)
				{
					Vector3 up = new Vector3(0f, 1f, 0f);
					Vector3 muzzleDir = Quaternion.AngleAxis(this.iManAngle, new Vector3(0f, 0f, -1f)) * up;
					muzzleDir.y *= -1f;
					muzzleDir = muzzleDir.normalized;
                    muzzleDir = new Vector3(castFloatToInt(muzzleDir.x * 10000f) / 10000f, castFloatToInt(muzzleDir.y * 10000f) / 10000f, 0f);
					direction = muzzleDir;
					float muzzleDis = 0.35000002f;
					Vector3 muzzlePos = this.iRealPosition + muzzleDir * muzzleDis;
					bullet.transform.localPosition = muzzlePos;
                    targetX = castFloatToInt(muzzlePos.x * 10000f);
                    targetY = castFloatToInt(muzzlePos.y * 10000f);
				}
				else
				{
					// Other weapons fly along the raw, unnormalized vector to the target, starting
					// at the build's own position.
					direction = this.attackFight.GetComponent<GameItemCs>().iRealPosition - this.iRealPosition;
					direction = new Vector3(castFloatToInt(direction.x * 10000f) / 10000f, castFloatToInt(direction.y * 10000f) / 10000f, 0f);
					bullet.transform.localPosition = this.iRealPosition;
					targetX = this.iPosX;
					targetY = this.iPosY;
					bullet.transform.localPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
				}
				int buildId = 0;
				if (this.buildInfo != null)
				{
					buildId = this.buildInfo.iId;
				}
				if (this.weapon.lockTarget == 0)
				{
					bullet.GetComponent<BulletCs>().initBulletInfo(this.belongFight.iPlayerId, this.belongFight.iPlayerTeam, direction, this.weapon, this.attackFight, this.belongFight, damage, targetX, targetY, false, 0, false, buildId);
				}
				else
				{
					bullet.GetComponent<BulletCs>().initBulletInfo(this.belongFight.iPlayerId, this.belongFight.iPlayerTeam, direction, this.weapon, this.attackFight, this.belongFight, damage, targetX, targetY, false, 0, false, buildId);
				}
				this.mainGameManager.arrBullet.Add(bullet.GetComponent<BulletCs>());
				if (this.weapon.weaponImg != null)
				{
					this.weapon.weaponImg.gameObject.SetActive(false);
				}
				// The cooldown is reset here as well as by the caller.
				this.iCdTimes = this.weapon.shotTimer * 5;
				// For id 9's second shot, attackFight1 becomes the target and is cleared before
				// recursing, so only one extra shot fires.
				if (this.buildInfo != null && this.buildInfo.iId == 9 && this.belongFight != null && this.belongFight.arrBuffKey[121] != 0 && this.attackFight1 != null)
				{
					this.attackFight = this.attackFight1;
					this.attackFight1 = null;
					this.doShot();
				}
				this.bSuperAttack = false;
				return;
			}
			// Melee: a target counts when its raw distance is within (range + its iBeAttackDis) *
			// 1000 and the angle between facing and the direction to it is at most 60 degrees.
			// Example: range 10 and iBeAttackDis 1 reach 11000 raw units, 1.1 world units. Grid
			// targets must be flagged bNeedBuild and take arrBuffKey[125] extra.
			if (this.weapon.target != 1)
			{
				List<int> canCheckBuild = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
				for (int i = 0; i < canCheckBuild.Count; i++)
				{
					List<BuildCs> cellBuilds = this.mainGameManager.arrMoreBuild[canCheckBuild[i]];
					for (int j = 0; j < cellBuilds.Count; j++)
					{
						BuildCs buildCs = cellBuilds[j];
						if (buildCs.bInShadow == 1 && buildCs.bNeedBuild && (buildCs.belongFight == null || buildCs.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(buildCs.iPosX, buildCs.iPosY), new Vector2(this.iPosX, this.iPosY))) <= (this.weapon.range + buildCs.iBeAttackDis) * 1000)
						{
							Vector3 toTarget = buildCs.iRealPosition - this.iRealPosition;
							toTarget = toTarget.normalized;
                            toTarget = new Vector3(castFloatToInt(toTarget.x * 10000f) / 10000f, castFloatToInt(toTarget.y * 10000f) / 10000f, toTarget.z);
							Vector2 toTarget2D = new Vector2(toTarget.x, toTarget.y);
							Vector3 up = new Vector3(0f, 1f, 0f);
							Vector3 facing = Quaternion.AngleAxis(this.iManAngle, new Vector3(0f, 0f, -1f)) * up;
							facing.y *= -1f;
                            facing = new Vector3(castFloatToInt(facing.x * 10000f) / 10000f, castFloatToInt(facing.y * 10000f) / 10000f, facing.z);
							if (GameItemCs.castFloatToInt(Vector2.Angle(toTarget2D, new Vector2(facing.x, facing.y))) <= 60)
							{
								damage = this.weapon.damage_base;
								if (buildCs.bNeedBuild && this.belongFight.arrBuffKey[125] != 0)
								{
                                    damage = castFloatToInt(damage * (1f + (this.belongFight.arrBuffKey[125] / 100f)));
								}
								buildCs.beAttackByBuild(damage, this.belongFight, true, 0);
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
						if (GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(fight.iPosX, fight.iPosY), new Vector2(this.iPosX, this.iPosY))) <= (this.weapon.range + (float) fight.iBeAttackDis) * 1000f)
						{
							Vector3 toTarget = fight.iRealPosition - this.iRealPosition;
							toTarget = toTarget.normalized;
                            toTarget = new Vector3(castFloatToInt(toTarget.x * 10000f) / 10000f, castFloatToInt(toTarget.y * 10000f) / 10000f, toTarget.z);
							Vector2 toTarget2D = new Vector2(toTarget.x, toTarget.y);
							Vector3 up = new Vector3(0f, 1f, 0f);
							Vector3 facing = Quaternion.AngleAxis(this.iManAngle, new Vector3(0f, 0f, -1f)) * up;
							facing.y *= -1f;
                            facing = new Vector3(castFloatToInt(facing.x * 10000f) / 10000f, castFloatToInt(facing.y * 10000f) / 10000f, facing.z);
							if (GameItemCs.castFloatToInt(Vector2.Angle(toTarget2D, new Vector2(facing.x, facing.y))) <= 60)
							{
								damage = this.weapon.damage_base;
								fight.beAttackByBuild(damage, this.belongFight, true, 0);
							}
						}
						// Enemy pets are only checked for owners that passed the visible, alive,
						// enemy test.
						if (fight.pets.Count != 0)
						{
							for (int l = 0; l < fight.pets.Count; l++)
							{
								BuildCs enemyPet = fight.pets[l];
								if (GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(enemyPet.iPosX, enemyPet.iPosY), new Vector2(this.iPosX, this.iPosY))) <= (this.weapon.range + enemyPet.iBeAttackDis) * 1000)
								{
									Vector3 toTarget = enemyPet.iRealPosition - this.iRealPosition;
									toTarget = toTarget.normalized;
                                    toTarget = new Vector3(castFloatToInt(toTarget.x * 10000f) / 10000f, castFloatToInt(toTarget.y * 10000f) / 10000f, toTarget.z);
									Vector2 toTarget2D = new Vector2(toTarget.x, toTarget.y);
									Vector3 up = new Vector3(0f, 1f, 0f);
									Vector3 facing = Quaternion.AngleAxis(this.iManAngle, new Vector3(0f, 0f, -1f)) * up;
									facing.y *= -1f;
                                    facing = new Vector3(castFloatToInt(facing.x * 10000f) / 10000f, castFloatToInt(facing.y * 10000f) / 10000f, facing.z);
									if (GameItemCs.castFloatToInt(Vector2.Angle(toTarget2D, new Vector2(facing.x, facing.y))) <= 60)
									{
										damage = this.weapon.damage_base;
										enemyPet.beAttackByBuild(damage, this.belongFight, true, 0);
									}
								}
							}
						}
					}
				}
				for (int m = 0; m < this.mainGameManager.arrBoss.Count; m++)
				{
					BossManager bossManager = this.mainGameManager.arrBoss[m];
					if (bossManager.bWasBorn && GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(bossManager.iPosX, bossManager.iPosY), new Vector2(this.iPosX, this.iPosY))) <= (this.weapon.range + bossManager.iBeAttackDis) * 1000)
					{
						Vector3 toTarget = bossManager.iRealPosition - this.iRealPosition;
						toTarget = toTarget.normalized;
                        toTarget = new Vector3(castFloatToInt(toTarget.x * 10000f) / 10000f, castFloatToInt(toTarget.y * 10000f) / 10000f, toTarget.z);
						Vector2 toTarget2D = new Vector2(toTarget.x, toTarget.y);
						Vector3 up = new Vector3(0f, 1f, 0f);
						Vector3 facing = Quaternion.AngleAxis(this.iManAngle, new Vector3(0f, 0f, -1f)) * up;
						facing.y *= -1f;
                        facing = new Vector3(castFloatToInt(facing.x * 10000f) / 10000f, castFloatToInt(facing.y * 10000f) / 10000f, facing.z);
						if (GameItemCs.castFloatToInt(Vector2.Angle(toTarget2D, new Vector2(facing.x, facing.y))) <= 60)
						{
							damage = this.weapon.damage_base;
							bossManager.beAttackByBuild(damage, this.belongFight, true, 0);
						}
					}
				}
			}
			this.bSuperAttack = false;
		}

		/// <summary>
		/// Keeps a companion near anchorTrans. The follow distance in hundredths is 25 by default,
		/// 50 for ids 67 and 74 to 76, and 40 for id 71. For id 15, the second of two pets keeps
		/// 60, and an owner on mount 72 adds 40. Beyond that distance it steps at the owner's move
		/// speed; beyond 250 it jumps almost onto the owner at once.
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
			// Animation speed copies whether the owner or its mount is moving. Errors while
			// reading their animators are swallowed and leave speed at 0.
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
			bool bMove = false;
			int distance = GameItemCs.castFloatToInt(Vector3.Distance(this.iRealPosition, this.anchorTrans.iRealPosition) * 100f);
			if (distance >= this.iFollowDis)
			{
				// The jump moves (distance - 0.5) * 100 raw units along the direction. Example:
				// distance 300 moves 29950, ending 50 raw units, 0.005 world units, short of the
				// owner.
				if (distance > 250)
				{
					Vector3 direction = (this.anchorTrans.iRealPosition - this.iRealPosition).normalized;
                    direction = new Vector3(castFloatToInt(direction.x * 10000f) / 10000f, castFloatToInt(direction.y * 10000f) / 10000f, direction.z);
					int stepX = castFloatToInt(direction.x * (distance - 0.5f) * 100f);
					int stepY = castFloatToInt(direction.y * (distance - 0.5f) * 100f);
					this.iPosX += stepX;
					this.iPosY += stepY;
					this.iRealPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
					this.m_trans.localPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
				}
				else
				{
					Vector3 direction = (this.anchorTrans.iRealPosition - this.iRealPosition).normalized;
                    direction = new Vector3(castFloatToInt(direction.x * 10000f) / 10000f, castFloatToInt(direction.y * 10000f) / 10000f, direction.z);
                    int stepX = castFloatToInt(direction.x * this.anchorTrans.getMoveSp());
					int stepY = castFloatToInt(direction.y * this.anchorTrans.getMoveSp());
					this.iPosX += stepX;
					this.iPosY += stepY;
					this.iRealPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
					this.m_trans.localPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
				}
			}
			this.doRot(bMove);
		}

		/// <summary>
		/// Turns the model fully toward its focus in one call. The focus is the attack target, else
		/// bCanAttackTarget, else the anchor, else home. The signed angle, with sign from the cross
		/// product's z, is added to iManAngle and applied to petModel around world forward.
		/// Example: facing (0, -1) with the target along +x gives cross z = 1, so the turn is +90.
		/// </summary>
		public void doRot(bool bMove)
		{
			Vector3 toTarget = Vector3.zero;
			// An attackFight equal to this build's own transform counts as no target.
			if (this.attackFight == null || this.attackFight == base.transform)
			{
				if (this.bCanAttackTarget != null)
				{
					GameItemCs targetItem = this.bCanAttackTarget.GetComponent<GameItemCs>();
					toTarget = new Vector3(castFloatToInt((targetItem.iRealPosition - this.iRealPosition).x * 10000f) / 10000f, castFloatToInt((targetItem.iRealPosition - this.iRealPosition).y * 10000f) / 10000f, 0f);
				}
				else if (this.anchorTrans != null)
				{
					toTarget = new Vector3(castFloatToInt((this.anchorTrans.iRealPosition - this.iRealPosition).x * 10000f) / 10000f, castFloatToInt((this.anchorTrans.iRealPosition - this.iRealPosition).y * 10000f) / 10000f, 0f);
				}
				else
				{
					toTarget = new Vector3(castFloatToInt((this.iLongxueRealPos - this.iRealPosition).x * 10000f) / 10000f, castFloatToInt((this.iLongxueRealPos - this.iRealPosition).y * 10000f) / 10000f, 0f);
				}
			}
			else if (this.attackFight != null)
			{
				GameItemCs targetItem = this.attackFight.GetComponent<GameItemCs>();
				toTarget = new Vector3((targetItem.iRealPosition - this.iRealPosition).x, (targetItem.iRealPosition - this.iRealPosition).y, 0f);
			}
			Vector3 up = new Vector3(0f, 1f, 0f);
			Vector3 facing = Quaternion.AngleAxis(this.iManAngle, new Vector3(0f, 0f, -1f)) * up;
			facing.y *= -1f;
			float angle = Vector3.Angle(facing, toTarget);
			float z = Vector3.Cross(facing, toTarget).z;
			int sign = 1;
			if (z < 0f)
			{
				sign = -1;
			}
            int turn = castFloatToInt(sign * angle);
			this.iManAngle += turn;
            this.petModel.Rotate(Vector3.forward, turn, Space.World);
		}

		/// <summary>
		/// Drops resources where the build stood: for each non-zero cost, 20 percent of it divided
		/// by 10, at least 1. Example: stone 100 drops 2, and stone 30 gives 0.6, raised to 1. Ids
		/// 4, 5, 6, 16 and 19 also show an explosion.
		/// </summary>
		public void doBoomSelf(Fight attackFight)
		{
			int stoneCost = this.buildInfo.stoneCost;
			int woodCost = this.buildInfo.woodCost;
			int meatCost = this.buildInfo.meatCost;
			if (attackFight != null)
			{
                stoneCost = castFloatToInt(stoneCost * (1f + (attackFight.arrBuffKey[128] / 100f)));
                woodCost = castFloatToInt(woodCost * (1f + (attackFight.arrBuffKey[128] / 100f)));
                meatCost = castFloatToInt(meatCost * (1f + (attackFight.arrBuffKey[128] / 100f)));
			}
			else
			{
                stoneCost = castFloatToInt(stoneCost);
                woodCost = castFloatToInt(woodCost);
                meatCost = castFloatToInt(meatCost);
			}
			int[] drops = new int[3];
			if (this.buildInfo.stoneCost != 0)
			{
                drops[0] = Mathf.Max(castFloatToInt(this.buildInfo.stoneCost * 0.2f / 10f), 1);
			}
			if (this.buildInfo.woodCost != 0)
			{
                drops[1] = Mathf.Max(castFloatToInt(this.buildInfo.woodCost * 0.2f / 10f), 1);
			}
			if (this.buildInfo.meatCost != 0)
			{
                drops[2] = Mathf.Max(castFloatToInt(this.buildInfo.meatCost * 0.2f / 10f), 1);
			}
			this.mainGameManager.resoureManager.doBoomMeat(this.iRealPosition, drops, Vector3.zero, false);
			if (this.buildInfo != null && (this.buildInfo.iId == 4 || this.buildInfo.iId == 5 || this.buildInfo.iId == 6 || this.buildInfo.iId == 16 || this.buildInfo.iId == 19))
			{
				if (!this.mainGameManager.loading.gameObject.activeSelf)
				{
					Transform explodeEffect = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_Explode", base.transform.parent).transform;
					explodeEffect.localPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
					ParticleSystem particle = explodeEffect.GetComponent<ParticleSystem>();
					particle.Simulate(0.01f);
					particle.Play();
				}
			}
		}

		/// <summary>
		/// Removes a grid build without drops or attacker effects; iListPos must be a valid
		/// arrMoreBuild index here.
		/// </summary>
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
		/// Goes off on a coin flip from the shared generator, or every time when the first
		/// arrExolveCs entry is awake. It deals 500 to enemies within 15000 raw units, 1.5 world
		/// units: grid and other builds, players not riding a tower and their pets, and born
		/// bosses.
		/// </summary>
		public void doCheckBoom()
		{
			if (this.mainGameManager.random.Next() % 2 == 0 && !this.belongFight.arrExolveCs[0].bAwake)
			{
				return;
			}
			if (!this.mainGameManager.loading.gameObject.activeSelf)
			{
				Transform boomEffect = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_YuansuBoom", base.transform.parent).transform;
				boomEffect.localPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
				ParticleSystem particle = boomEffect.GetComponent<ParticleSystem>();
				particle.Simulate(0.01f);
				particle.Play();
				if (AppFacade.musicMgr.KEY_2 == 1 && !this.mainGameManager.loading.gameObject.activeSelf)
				{
					boomEffect.GetComponent<AudioSource>().volume = 0.3f;
					boomEffect.GetComponent<AudioSource>().minDistance = 0.5f;
					boomEffect.GetComponent<AudioSource>().maxDistance = 5f;
					boomEffect.GetComponent<AudioSource>().Play();
				}
			}
			List<int> canCheckBuild = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
			for (int i = 0; i < canCheckBuild.Count; i++)
			{
				List<BuildCs> cellBuilds = this.mainGameManager.arrMoreBuild[canCheckBuild[i]];
				for (int j = 0; j < cellBuilds.Count; j++)
				{
					BuildCs buildCs = cellBuilds[j];
					if ((buildCs.belongFight == null || buildCs.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(buildCs.iPosX, buildCs.iPosY), new Vector2(this.iPosX, this.iPosY))) <= 15000f)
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
					if (GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(fight.iPosX, fight.iPosY), new Vector2(this.iPosX, this.iPosY))) <= 15000f)
					{
						fight.beAttackByBuild(500, this.belongFight, false, 0);
					}
					if (fight.pets.Count != 0)
					{
						for (int l = 0; l < fight.pets.Count; l++)
						{
							BuildCs enemyPet = fight.pets[l];
							if (GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(enemyPet.iPosX, enemyPet.iPosY), new Vector2(this.iPosX, this.iPosY))) <= 15000f)
							{
								enemyPet.beAttackByBuild(500, this.belongFight, false, 0);
							}
						}
					}
				}
			}
			for (int m = 0; m < this.mainGameManager.arrBoss.Count; m++)
			{
				BossManager bossManager = this.mainGameManager.arrBoss[m];
				if (bossManager.bWasBorn && GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(bossManager.iPosX, bossManager.iPosY), new Vector2(this.iPosX, this.iPosY))) <= 15000f)
				{
					bossManager.beAttackByBuild(500, this.belongFight, false, 0);
				}
			}
			for (int n = 0; n < this.mainGameManager.arrOtherBuild.Count; n++)
			{
				BuildCs otherBuild = this.mainGameManager.arrOtherBuild[n];
				if ((otherBuild.belongFight == null || otherBuild.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(otherBuild.iPosX, otherBuild.iPosY), new Vector2(this.iPosX, this.iPosY))) <= 15000f)
				{
					otherBuild.beAttackByBuild(500, this.belongFight, false, 0);
				}
			}
		}

		/// <summary>
		/// Final teardown of a private build. Drops and explosions run first, while the position is
		/// still valid, and then bDead is set. Next it unlinks pet, rider and home and leaves the
		/// pets list. Last it pools UI and self and plays a destruction sound when there is an
		/// attacker.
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
			// A dying home frees its pet when the owner's second arrExolveCs entry is awake;
			// otherwise it kills the pet with 9999, and the pet's own doDes clears its link back
			// to this home.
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
			// A finished id 64 stuns the Fight that destroyed it.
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
            // Ids 74 to 76 leave the pets list only while following, since deployed ones live in a
            // grid cell instead.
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
				p.localPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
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

		/// <summary>
		/// Shows or hides the model and floating UI together; playerUi must exist.
		/// </summary>
		public void doShow(bool bShow)
		{
			this.m_trans.gameObject.SetActive(bShow);
			this.playerUi.gameObject.SetActive(bShow);
		}

		/// <summary>
		/// Sets bInShadow and the look that goes with it: 1 fully visible, 0 invisible, any other
		/// value half transparent with UI shown. Only bInShadow 1 passes this class's target
		/// searches. A build without manMesh is left unchanged, bInShadow included.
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
				// Hidden builds move their shadow and fang children 1000 units away rather than
				// deactivating them; children whose names contain P_ are switched off.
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
				// Deactivating and then reactivating the UI runs its enable callbacks again.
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
		/// Public points use iMaxHp from initInfo. Private builds use the table hp, so buildInfo
		/// must be set for them.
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
		/// Clamps health at the maximum only; low or negative values pass through.
		/// </summary>
		public void updateHealth()
		{
			if (this.iHp > this.getMaxHp())
			{
				this.iHp = this.getMaxHp();
			}
			if (this.playerUi != null)
			{
				this.playerUi.Find("Hp").GetComponent<Image>().fillAmount = this.iHp * 1f / this.getMaxHp();
			}
		}

		/// <summary>
		/// Adds iPercen percent of the table hp, nothing for 0 or less, then rebuilds the bar for
		/// the max. Example: hp 800 with 25 adds 200.
		/// </summary>
		public void chgHealthInfo(int iPercen)
		{
			if (this.buildInfo == null)
			{
				return;
			}
			if (iPercen > 0)
			{
                this.iHp += castFloatToInt((float) this.buildInfo.hp * iPercen / 100f);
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

		/// <summary>
		/// Spawns a floating damage number beside the UI, with critical numbers 100 units lower.
		/// Nothing shows while loading.
		/// </summary>
		public void addHitNum(int iNum, bool bBaoji)
		{
			if (this.mainGameManager.loading.gameObject.activeSelf)
			{
				return;
			}
			if (bBaoji)
			{
				GameObject numObj = AppFacade.panelMgr.InitUIPrefebByName("Num/BjNum", this.playerUi.parent);
				numObj.transform.SetAsFirstSibling();
				numObj.transform.localPosition = this.playerUi.localPosition - new Vector3(0f, 100f, 0f);
				numObj.GetComponent<NumCtr>().updateNum(iNum);
				numObj.GetComponent<NumCtr>().doBegin();
			}
			else
			{
				GameObject numObj = AppFacade.panelMgr.InitUIPrefebByName("Num/PgNum", this.playerUi.parent);
				numObj.transform.SetAsFirstSibling();
				numObj.transform.localPosition = this.playerUi.localPosition;
				numObj.GetComponent<NumCtr>().updateNum(iNum);
				numObj.GetComponent<NumCtr>().doBegin();
			}
		}

		/// <summary>
		/// Invoked 0.2 seconds after a lumber payout to show the meat popup.
		/// </summary>
		public void showMeat()
		{
			this.playerUi.Find("res3/addScore").gameObject.GetComponent<Text>().text = "+" + 5;
			this.playerUi.Find("res3").gameObject.SetActive(false);
			this.playerUi.Find("res3").gameObject.SetActive(true);
			this.playerUi.Find("res3").GetComponent<Animation>().Play();
		}

		/// <summary>
		/// Makes bs this home's pet and sets the pet's home position to this build, which
		/// checkPetAction and doGoBackToHome read.
		/// </summary>
		public void addPet(BuildCs bs)
		{
			this.pet = bs;
			this.pet.myLongxue = this;
			this.pet.iLongxueRealPos = this.iRealPosition;
		}

		/// <summary>
		/// Sets bCanAttackTarget to the closest visible enemy lying within 300 hundredths of home
		/// and returns its distance, or 65535. Pets are judged by their owner's distance to this
		/// unit and to home.
		/// </summary>
		public int checkPetAction()
		{
			int result = 65535;
			this.bCanAttackTarget = null;
			List<int> canCheckBuild = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
			for (int i = 0; i < canCheckBuild.Count; i++)
			{
				List<BuildCs> cellBuilds = this.mainGameManager.arrMoreBuild[canCheckBuild[i]];
				for (int j = 0; j < cellBuilds.Count; j++)
				{
					BuildCs buildCs = cellBuilds[j];
					if ((buildCs.belongFight == null || buildCs.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && buildCs.bInShadow == 1 && !buildCs.bDead)
					{
						int homeDistance = GameItemCs.castFloatToInt(Vector3.Distance(buildCs.iRealPosition, this.iLongxueRealPos) * 100f);
						int distance = GameItemCs.castFloatToInt(Vector3.Distance(buildCs.iRealPosition, this.iRealPosition) * 100f);
						if (homeDistance < 300 && distance < result)
						{
							this.bCanAttackTarget = buildCs.m_trans;
							result = distance;
						}
					}
				}
			}
			for (int k = 0; k < this.mainGameManager.arrPlayerController.Count; k++)
			{
				Fight fight = this.mainGameManager.arrPlayerController[k];
				if (fight.iPlayerTeam != this.belongFight.iPlayerTeam && fight.pets.Count != 0)
				{
					int ownerHomeDistance = GameItemCs.castFloatToInt(Vector2.Distance(this.iLongxueRealPos, fight.iRealPosition) * 100f);
					for (int l = 0; l < fight.pets.Count; l++)
					{
						BuildCs enemyPet = fight.pets[l];
						if (enemyPet.bInShadow == 1)
						{
							int ownerDistance = GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight.iRealPosition) * 100f);
							if (ownerHomeDistance < 300 && ownerDistance < result)
							{
								this.bCanAttackTarget = enemyPet.m_trans;
								result = ownerDistance;
							}
						}
					}
				}
				if (!fight.bDead && fight.iPlayerTeam != this.belongFight.iPlayerTeam && fight.bInShadow == 1)
				{
					int homeDistance = GameItemCs.castFloatToInt(Vector2.Distance(this.iLongxueRealPos, fight.iRealPosition) * 100f);
					int distance = GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight.iRealPosition) * 100f);
					if (homeDistance < 300 && distance < result)
					{
						this.bCanAttackTarget = fight.m_trans;
						result = distance;
					}
				}
			}
			for (int m = 0; m < this.mainGameManager.arrOtherBuild.Count; m++)
			{
				BuildCs otherBuild = this.mainGameManager.arrOtherBuild[m];
				if ((otherBuild.belongFight == null || otherBuild.belongFight.iPlayerTeam != this.belongFight.iPlayerTeam) && otherBuild.bInShadow == 1 && !otherBuild.bDead)
				{
					int homeDistance = GameItemCs.castFloatToInt(Vector3.Distance(otherBuild.iRealPosition, this.iLongxueRealPos) * 100f);
					int distance = GameItemCs.castFloatToInt(Vector3.Distance(otherBuild.iRealPosition, this.iRealPosition) * 100f);
					if (homeDistance < 300 && distance < result)
					{
						this.bCanAttackTarget = otherBuild.m_trans;
						result = distance;
					}
				}
			}
			for (int n = 0; n < this.mainGameManager.arrBoss.Count; n++)
			{
				BossManager bossManager = this.mainGameManager.arrBoss[n];
				if (bossManager.bWasBorn)
				{
					int homeDistance = GameItemCs.castFloatToInt(Vector3.Distance(bossManager.iRealPosition, this.iLongxueRealPos) * 100f);
					int distance = GameItemCs.castFloatToInt(Vector3.Distance(bossManager.iRealPosition, this.iRealPosition) * 100f);
					if (homeDistance < 300 && distance < result)
					{
						this.bCanAttackTarget = bossManager.m_trans;
						result = distance;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Marks for 500 steps; a running mark is not refreshed or upgraded to super.
		/// </summary>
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

		/// <summary>
		/// Heals a flat 50 with an effect.
		/// </summary>
		public void doAddHpByLongxue()
		{
			if (!this.mainGameManager.loading.gameObject.activeSelf)
			{
				Transform healEffect = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_huixue", base.transform).transform;
				healEffect.localPosition = Vector3.zero;
				healEffect.localEulerAngles = Vector3.zero;
				healEffect.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_huixue", true, 60);
			}
			this.iHp += 50;
			this.updateHealth();
		}

		/// <summary>
		/// Hides the first 17 icon children except the warning, then shows
		/// img_&lt;publicSort&gt;_&lt;colour&gt;. Colour 1 is neutral, 2 the local team, 3 the
		/// other of teams 1 and 2, and 4 any other team. The icon prefab needs at least 17
		/// children. Example: a mine held by the local team shows img_1_2.
		/// </summary>
		public void updateMapIconPc()
		{
			if (this.buildIcon != null)
			{
				for (int i = 0; i < 17; i++)
				{
					Transform child = this.buildIcon.transform.GetChild(i);
					if (child.name.IndexOf("waring") == -1)
					{
						child.gameObject.SetActive(false);
					}
				}
				int iconColor = 1;
				if (this.belongFight == null)
				{
					iconColor = 1;
				}
				else if (this.belongFight.iPlayerTeam == this.mainGameManager.iMyTeam)
				{
					iconColor = 2;
				}
				else
				{
					int redTeam = 1;
					if (this.mainGameManager.iMyTeam == 1)
					{
						redTeam = 2;
					}
					else
					{
						redTeam = 1;
					}
					if (this.belongFight.iPlayerTeam == redTeam)
					{
						iconColor = 3;
					}
					else
					{
						iconColor = 4;
					}
				}
				string iconName = "img_" + this.publicSort + "_" + iconColor;
				this.buildIcon.transform.Find(iconName).gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Keeps the largest heal offered before the next updateByFrame, which applies it once;
		/// offers do not add up.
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

		/// <summary>
		/// Applies the stored heal and starts the 50-step iGouhuoAddHpTimes cooldown that the heal
		/// auras check.
		/// </summary>
		public void doGuoHuoHuixue()
		{
			this.iHp += this.iGuoHuoHuiXueHp;
			this.iGouhuoAddHpTimes = 50;
			this.updateHealth();
			if (!this.mainGameManager.loading.gameObject.activeSelf)
			{
				Transform healEffect = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_huixue", base.transform).transform;
				healEffect.localPosition = Vector3.zero;
				healEffect.localEulerAngles = Vector3.zero;
				healEffect.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_huixue", true, 60);
			}
		}

		public void doAddHpBySkill(int iNum)
		{
			this.iHp += iNum;
			this.updateHealth();
			if (!this.mainGameManager.loading.gameObject.activeSelf)
			{
				Transform healEffect = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_huixue", base.transform).transform;
				healEffect.localPosition = Vector3.zero;
				healEffect.localEulerAngles = Vector3.zero;
				healEffect.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_huixue", true, 60);
			}
		}

		/// <summary>
		/// Starts poison unless it is already running and returns whether it did. The length is 750
		/// steps scaled by the poisoner's arrBuffKey[147]. Example: 20 gives 900 steps, six ticks
		/// at 10 percent.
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
                this.iDuTimes = castFloatToInt(this.iDuTimes * (1f + fight.arrBuffKey[147] / 100f));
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
		/// Moves between 0 idle, 1 heal and 2 attack by playing the clip that fits the current
		/// iAnimState; switching into 1 or 2 sets a 60-step cooldown. Staying in the same state
		/// plays nothing.
		/// </summary>
		public void playAnimByState(int idoAnimState)
		{
			bool switched = false;
			if (idoAnimState == 1)
			{
				if (this.iAnimState == 2)
				{
					this.animator.Play("jiqiangVzhangpeng");
					this.iCdTimes = 60;
					switched = true;
				}
				else if (this.iAnimState == 0)
				{
					this.animator.Play("chilunVzhangpeng");
					this.iCdTimes = 60;
					switched = true;
				}
			}
			else if (idoAnimState == 2)
			{
				if (this.iAnimState == 1)
				{
					this.animator.Play("zhangpengVjiqiang");
					this.iCdTimes = 60;
					switched = true;
				}
				else if (this.iAnimState == 0)
				{
					this.animator.Play("chilunVjiqiang");
					this.iCdTimes = 60;
					switched = true;
				}
			}
			else if (idoAnimState == 0)
			{
				if (this.iAnimState == 1)
				{
					this.animator.Play("zhangpengVchilun");
					switched = true;
				}
				else if (this.iAnimState == 2)
				{
					this.animator.Play("jiqiangVchilun");
					switched = true;
				}
			}
			if (!this.mainGameManager.loading.gameObject.activeSelf && switched)
			{
				GameObject switchEffect = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_Jianzao1", base.transform.parent);
				switchEffect.transform.localPosition = this.m_trans.localPosition;
				switchEffect.transform.localEulerAngles = this.m_trans.localEulerAngles;
				switchEffect.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_Jianzao1", false, 60);
			}
			this.iAnimState = idoAnimState;
		}

		/// <summary>
		/// Repair heal with its own effect, clamped by updateHealth.
		/// </summary>
		public void addBuildHp(int iadd)
		{
			if (!this.mainGameManager.loading.gameObject.activeSelf)
			{
				GameObject healEffect = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_BuildAddHp", base.transform);
				healEffect.transform.localPosition = Vector3.zero;
				healEffect.transform.localEulerAngles = Vector3.zero;
				healEffect.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_BuildAddHp", true, 60);
			}
			this.iHp += iadd;
			this.updateHealth();
		}

		/// <summary>
		/// Heal from id 76, sharing addBuildEffect's rule of one effect at a time.
		/// </summary>
		public void addBuildHpByPaster(int iadd)
		{
			if (!this.mainGameManager.loading.gameObject.activeSelf)
			{
				this.addBuildEffect("Effect/P_muShiZhiLiao");
			}
			this.iHp += iadd;
			this.updateHealth();
		}

		/// <summary>
		/// Hides when no living enemy player is within 20000 raw units, 2 world units, and reveals
		/// when one is; the local team sees it half visible.
		/// </summary>
		public void checkYinshen()
		{
			bool noEnemyNear = true;
			for (int i = 0; i < this.mainGameManager.arrPlayerController.Count; i++)
			{
				Fight fight = this.mainGameManager.arrPlayerController[i];
				if (!fight.bDead && fight.iPlayerTeam != this.belongFight.iPlayerTeam && GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(fight.iPosX, fight.iPosY), new Vector2(this.iPosX, this.iPosY))) <= 20000)
				{
					noEnemyNear = false;
				}
			}
			if (noEnemyNear && this.bInShadow == 1)
			{
				if (this.belongFight.iPlayerTeam == this.mainGameManager.iMyTeam)
				{
					this.setHide(2);
					return;
				}
				this.setHide(0);
				return;
			}
			else if (!noEnemyNear && this.bInShadow != 1)
			{
				this.setHide(1);
			}
		}

		/// <summary>
		/// Picks the two nearest hurt allies within weapon.range * 10 hundredths. Candidates are
		/// players not riding a tower, ally pets other than itself, and finished id 74 to 76
		/// builds; itself fills an empty slot when hurt. The second target is kept only when the
		/// third arrExolveCs entry is awake. Each target gets weapon.damage_base health, and the
		/// return says whether anyone was healed.
		/// </summary>
		public bool doPasterAddHp()
		{
			bool result = false;
			Transform nearlyTrans = null;
			Transform nearlyTrans2 = null;
			// Both limits start at the range, so only targets closer than the range are kept.
			int nearlyDis = this.weapon.range * 10;
			int nearlyDis2 = this.weapon.range * 10;
			bool bRole = false;
			bool bRole2 = false;
			for (int i = 0; i < this.mainGameManager.arrPlayerController.Count; i++)
			{
				Fight fight = this.mainGameManager.arrPlayerController[i];
				if (!fight.bDead && fight.iPlayerTeam == this.belongFight.iPlayerTeam && fight.bInShadow == 1 && fight.rideTower == null && fight.bNotFullHp())
				{
					int distance = GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, fight.iRealPosition) * 100f);
					if (distance < nearlyDis)
					{
						result = true;
						if (nearlyTrans != null)
						{
							nearlyDis2 = nearlyDis;
							nearlyTrans2 = nearlyTrans;
							bRole2 = bRole;
						}
						nearlyDis = distance;
						nearlyTrans = fight.m_trans;
						bRole = true;
					}
					else if (distance < nearlyDis2)
					{
						nearlyDis2 = distance;
						nearlyTrans2 = fight.m_trans;
						bRole2 = true;
					}
				}
				if (fight.pets.Count != 0 && fight.iPlayerTeam == this.belongFight.iPlayerTeam)
				{
					for (int j = 0; j < fight.pets.Count; j++)
					{
						BuildCs allyPet = fight.pets[j];
						if (!(allyPet == this) && allyPet.bNotFullHp())
						{
							int distance = GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, allyPet.iRealPosition) * 100f);
							if (distance < nearlyDis)
							{
								result = true;
								if (nearlyTrans != null)
								{
									nearlyDis2 = nearlyDis;
									nearlyTrans2 = nearlyTrans;
									bRole2 = bRole;
								}
								nearlyDis = distance;
								nearlyTrans = allyPet.m_trans;
								bRole = false;
							}
							else if (distance < nearlyDis2)
							{
								nearlyDis2 = distance;
								nearlyTrans2 = allyPet.m_trans;
								bRole2 = false;
							}
						}
					}
				}
			}
			List<int> canCheckBuild = this.mainGameManager.getCanCheckBuild(this.iPosX, this.iPosY);
			for (int k = 0; k < canCheckBuild.Count; k++)
			{
				List<BuildCs> cellBuilds = this.mainGameManager.arrMoreBuild[canCheckBuild[k]];
				for (int l = 0; l < cellBuilds.Count; l++)
				{
					BuildCs cellBuild = cellBuilds[l];
					if (!(cellBuild == this))
					{
						if (!(cellBuild.belongFight == null))
						{
							if (cellBuild.buildInfo != null)
							{
								if ((cellBuild.buildInfo.iId == 74 || cellBuild.buildInfo.iId == 75 || cellBuild.buildInfo.iId == 76) && cellBuild.belongFight.iPlayerTeam == this.belongFight.iPlayerTeam && cellBuild.bNotFullHp() && cellBuild.iBuildTime == 0)
								{
									int distance = GameItemCs.castFloatToInt(Vector2.Distance(this.iRealPosition, cellBuild.iRealPosition) * 100f);
									if (distance < nearlyDis)
									{
										result = true;
										if (nearlyTrans != null)
										{
											nearlyDis2 = nearlyDis;
											nearlyTrans2 = nearlyTrans;
											bRole2 = bRole;
										}
										nearlyDis = distance;
										nearlyTrans = cellBuild.m_trans;
										bRole = false;
									}
									else if (distance < nearlyDis2)
									{
										nearlyDis2 = distance;
										nearlyTrans2 = cellBuild.m_trans;
										bRole2 = false;
									}
								}
							}
						}
					}
				}
			}
			// Itself becomes the first target when nobody else qualifies, or the second when
			// exactly one did.
			if (nearlyTrans == null)
			{
				if (this.bNotFullHp())
				{
					result = true;
					nearlyTrans = this.m_trans;
					bRole = false;
				}
			}
			else if (nearlyTrans2 == null && this.bNotFullHp())
			{
				result = true;
				nearlyTrans2 = this.m_trans;
				bRole2 = false;
			}
			if (this.belongFight != null && !this.belongFight.arrExolveCs[2].bAwake)
			{
				nearlyTrans2 = null;
			}
			int iAddHp = this.weapon.damage_base;
			if (result)
			{
				this.attackFight = nearlyTrans;
				if (this.anchorTrans == null)
				{
					this.doRot(false);
				}
				this.doPasterAddHpCheck(iAddHp, nearlyTrans, nearlyTrans2, bRole, bRole2);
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

		/// <summary>
		/// The bRole flags say whether each target is a Fight or a BuildCs, which decides the heal
		/// call.
		/// </summary>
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

		/// <summary>
		/// Refills to the table hp with a revive effect and sound.
		/// </summary>
		private void doWarriorRevive()
		{
			this.addBuildEffect("Effect/P_Fuhuo");
			this.belongFight.PlaySounds("zhanshifuhuo");
			this.iHp = this.buildInfo.hp;
		}

		private void doWarriorDefend()
		{
		}

		/// <summary>
		/// Adds a one-off effect under this build unless the loading screen is up or a child for
		/// that path already exists. Errors while creating it are swallowed.
		/// </summary>
		public void addBuildEffect(string path)
		{
			if (this.mainGameManager.loading.gameObject.activeSelf)
			{
				return;
			}
			GameObject existingEffect = null;
			Transform chInTrans = GameUtils.getChInTrans(base.transform, path);
			if (chInTrans != null)
			{
				existingEffect = chInTrans.gameObject;
			}
			if (existingEffect != null)
			{
				return;
			}
			try
			{
				GameObject effect = AppFacade.panelMgr.InitUIPrefebByName(path, base.transform);
				effect.transform.localPosition = Vector3.zero;
				effect.transform.localEulerAngles = Vector3.zero;
				effect.GetComponent<EffectCtr>().doPlayByFight(null, path, true, 60);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Only the local team's builds get a minimap icon; it is created on first use and reused
		/// after that.
		/// </summary>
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
		/// Switches a deployed companion to following. It leaves its grid cell, joins the owner's
		/// pets with iListPos -1 and hides its map icon; iListPos must be its current cell.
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
		/// Reverse of doAnchorFollow. It stops, enters the grid cell getInputBuildNum gives for its
		/// position, leaves the pets list and shows its map icon.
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

		/// <summary>
		/// Current health; it can drop below zero until a death branch resets or tears the build
		/// down.
		/// </summary>
		public int iHp;

		public int iMaxHp;

		public Fight belongFight;

		public Transform playerUi;

		private Canvas _canvas;

		public BuildSort buildSort;

		public BuildInfo buildInfo;

		public Weapon weapon;

		/// <summary>
		/// Step countdown reused by kind: weapon cooldown, fruit or farm timer, charge fuse or
		/// public payout cycle.
		/// </summary>
		public int iCdTimes;

		private MainGameManager mainGameManager;

		/// <summary>
		/// Current target; attackFight1 holds the best it replaced, for id 9's second shot.
		/// </summary>
		public Transform attackFight;

		public Transform attackFight1;

		private int iNowiFrame;

		/// <summary>
		/// Owner being followed, null for deployed builds.
		/// </summary>
		private Fight anchorTrans;

		private Transform petTrans;

		/// <summary>
		/// Facing in degrees, summed by doRot and read by doShot; 0 faces -y and 90 faces +x.
		/// </summary>
		public int iManAngle;

		private int iChgAnim;

		private bool bRun;

		public Animator animator;

		private Transform petModel;

		/// <summary>
		/// Steps left in the current swing; the shot fires at the release step.
		/// </summary>
		private int iAttackTimes;

		private Fight addToFight;

		private bool bHaveFruit;

		public Material manMesh;

		private Material weaponMesh;

		private Material boomMesh;

		private int publicSort;

		/// <summary>
		/// Construction steps left. Above zero, updateByFrame does nothing but build.
		/// </summary>
		public int iBuildTime;

		private int iAllBuildTime;

		public Transform modelInfo;

		private int iHpAdd;

		public bool bNeedBuild;

		private int iHaveMeat;

		private SkillItem buildSkill;

		/// <summary>
		/// Damage summed during construction and subtracted at completion.
		/// </summary>
		private int iBeforeHit;

		private PlayerUiCs playerUiCs;

		private int iWaringTime;

		private GameObject buildIcon;

		private bool bUiPosInit;

		private Transform jianzaoEffect;

		public int iBeforAttackTimes;

		/// <summary>
		/// Z offset kept through construction: +0.08 for enemy id 7, a small negative random depth
		/// for own builds.
		/// </summary>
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

		/// <summary>
		/// Home position used by pet roaming and by doRot's fallback.
		/// </summary>
		public Vector3 iLongxueRealPos;

		private Transform biaojiEffect;

		private Transform duEffect;

		public int iUpAndDownTimes;

		/// <summary>
		/// Largest heal offered for the next step, cleared once applied.
		/// </summary>
		public int iGuoHuoHuiXueHp;

		/// <summary>
		/// Which list holds this build: 100 for arrOtherBuild, -1 for none, any other value an
		/// arrMoreBuild cell.
		/// </summary>
		public int iListPos;

		public int iDuCd;

		/// <summary>
		/// Poison steps left; iBeDuFight is credited with each tick.
		/// </summary>
		public int iDuTimes;

		public Fight iBeDuFight;

		/// <summary>
		/// Steps before another capture can spawn createMogu.
		/// </summary>
		public int iZhanlingCd;

		private int iFollowDis;

		private int iAnimState;

		private bool bBiaojiSuper;

		private bool bSuperAttack;

		private bool bWarriorAttackLeftHand;

		private bool bShow = true;

		/// <summary>
		/// Visibility from setHide: 1 visible and targetable, 0 hidden, 2 half visible.
		/// </summary>
		public int bInShadow = 1;

		public bool bZhandi = true;

		/// <summary>
		/// Starts true so the frame methods stay idle until an init method runs.
		/// </summary>
		public bool bDead = true;

		private int xRouPos = -90;

		public BuildCs()
		{
		}

		public static int hp_cell_len = 6;

	}
}
