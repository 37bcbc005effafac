/*
 * Runs the per-combatant side of a match: setup, spawning, movement ticks and reset between lives.
 * initInfo builds a combatant from a role id, three evolve levels and a skin index. It calls
 * initBaseInfo for resources, containers, audio and UI lookups, then initManInfo to pick a spawn
 * point for the current map sort. createMan reads the roleCs and manWeapon that initInfo assigns,
 * so it must run after it, and Update needs the animator that createMan hooks up. FixedUpdate and
 * Update do nothing until bBegin is true. doResetInfo clears transient combat state, and
 * doFrameMove plays movement sounds and advances the position each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace AlvaTix
{
	public partial class Fight : GameItemCs
	{
		public const int hitSpQuick = 160;
		public const int hitSpQuickAndLes = 250;
		public const int hitBySelfSpQuick = 200;
		public const int hitSpSlow = 50;
		public const int COST_GUN = 3;
		public bool bPlayer;
		public Transform base_man;
		public Transform man;
		public Transform man1;
		public Animator man_ani;
		public Fight owner;
		private Vector3 tar;
		public int moveSpAdd;
		public int moveSpAddTool;
		public int moveSpAddByPet;
		public int moveSpAddBySkill;
		public int moveSpAddByTeamPet;
		public int moveSpAddByTeamPetTimes;
		private bool rot;
		public Transform attackTarget;
		public Transform attackTarget1;
		public int iMyPos;
		public bool move;
		public MainGameManager mainGameManger;
		public int iPlayerTeam;
		public int iPlayerId;
		public int iAttackTimes;
		public int iAttackCd;
		private int iAttackCombTimes;
		private bool bComb;
		private int iBeAttackTimes;
		private int iCanNotAttackTimes;
		private int iBeToolTimes;
		private int iBeBdTimes;
		public int iWudiTimes;
		private int iQuickTimes;
		private int iQuickLockTimes;
		private int iHealthTimes;
		public int iHealthTimesTool;
		private Vector3 hitVc;
		public bool bHitVc;
		private int iTiliAddTimes;
		public int iLv;
		private int iAddLv;
		public int iExp;
		public int iScore;
		public int iLvDeadNum;
		private Transform playerUi;
		private PlayerUiCs playerUiCs;
		private Canvas _canvas;
		public Tool_Sort iToolId;
		public Tool_Sort beToolSort;
		public bool bStop;
		public int iDeadTimes;
		private bool bAttackPlayer;
		public int iKillNum;
		public int iAssets;
		public int iDeadNum;
		public int iAddEatDis;
		public bool bHaveSkill;
		public int bSkillUseTool;
		public int SkillCost;
		private Fight hitFight;
		public int iUseSkillSort;
		private int iUseSkillSortLv;
		private int iSkillMoveTimes;
		public int beHitSkillTimes;
		private int iHitEffectTimes;
		private Vector3 oldVc3;
		private bool bOldVc3;
		private List<Buffer> arrBuffer;
		public int iUseSKillTimes;
		public int iUseSkillIcon;
		private Fight helpPlayerFight;
		private bool bSkillComb;
		private bool bSkillCombed;
		public bool bHaveNextDir;
		public int bCombSkillTimes;
		public Player_Opts iNextAction;
		public int iNextActionTimes;
		public bool bFly;
		public bool bInCaoCong;
		private List<ToolManager> arrCaoCong;
		public string playerName;
		public bool bInPaopao;
		public int bInPaopaoId;
		public int iPaopaoNum;
		public int iNeedTili;
		public int iNeedTiliTimes;
		public Fight killMe;
		public int killMeDeadNum;
		public PlayerAi ai;
		public bool bAiDes;
		public bool bFirstBorn;
		private bool bMoWang;
		public int iMoWangTimes;
		public int iContinusKill;
		public bool bContinusKill;
		public int iContinusTimes;
		public int iMaxContinusKill;
		public int iEatSignTimes;
		public bool bGuaji;
		public int iGuajiTimes;
		public int iAddGold;
		public int iChengHao;
		public int iHurtNum;
		public int iBeHurtNum;
		public int iRankGoldAdd;
		public uint iTruePlayerId;
		public bool bSbyr;
		public byte teamRank;
		public byte iRank;
		public int iMvp;
		public int moveSpAddByRun;
		public int moveSpAddByRunTimes;
		private AudioSource audioSource;
		private int iShowDeadLayer;
		private int iAddMeatInTime;
		private int iAddWoodInTime;
		private int iAddStoneInTime;
		private int iDeadMoveTime;
		private bool bBegin;
		private Transform helpDir;
		public Vector3 helpPos;
		private bool bInHelp;
		private int iSkinerLv;
		private int iTiliHufuLv;
		private int iBoomLv;
		private Material weapon;
		public Material manMesh;
		private bool bShowMove;
		private Vector3 bShowMoveDir;
		private bool bHaveShandian;
		private bool bUIShow;
		public RoleCs roleCs;
		public Weapon weaponCs;
		public Weapon manWeapon;
		public float attackSpeed;
		public float damageAdd;
		public Transform mount;
		public Transform mountSeat;
		public Animator mount_anim;
		public BuildInfo mountInfo;
		public Weapon mount_Weapon;
		public int iMountHp;
		public Animator_Action nowAction;
		private SkillItem mySkill;
		private SkillItem mountSkill;
		private List<SkillItem> arrSkill;
		public int[] arrBuffKey;
		public int[] arrBuffKeyLv;
		public List<BuildCs> pets;
		private bool bHaveQibao1;
		private bool bHaveQibao2;
		private bool beQibao;
		private BuildCs addBuild;
		private Material addBuildMesh;
		private Material boomMesh;
		private BuildInfo handBuild;
		private BuildInfo bChgBuild;
		private BuildInfo oldHandBuild;
		private Image skillPro;
		private Image buildPro;
		private int jumpTime;
		private int iXingXingJumpCd;
		private bool bCanCross;
		private float moveSpY;
		public int iSkillCd;
		private int iSkillCdMax;
		private int iSlowTimes;
		private int iSlowXishu;
		private int iSlowByArcherTimes;
		private int iSlowByArcherXishu;
		private int iWarHorseReviveTimes;
		public int iBuildNum;
		private int iResUp;
		private int iCanNotInShadow;
		public int[] arrNowBuild;
		public int iUpdateBuildCd;
		public int[] arrAllReadyBuild;
		public int bTopOrDown;
		private int iAddHpTimes;
		private int iAutoAddScoreTims;
		public int iGouhuoAddHpTimes;
		public int iMountAttackCdTimes;
		public int iMountAttackTimes;
		public BuildCs rideTower;
		private int iRideCd;
		private bool bCanXiaoLong;
		private BuildCs longxue;
		private QiziCs qizi;
		private int iQiziAngle;
		private int iCatchQiZiTimes;
		public int iGuoHuoHuiXueHp;
		public Transform playerIcon;
		public int iDuTimes;
		public bool bSuperDu;
		public Fight iBeDuFight;
		public bool bDuWeapon;
		public int iBaoLv;
		public int iHideSuperAttackTimes;
		private Transform skillUi;
		public List<int> arrChoseSkill;
		public EvolveCs[] arrExolveCs;
		private int iKillAddGongji;
		private bool bBiaojiSuper;
		private int iYanMobianshenCd;
		private bool bSuperAttack;
		private bool bTiaobanJump;
		private int iTiaobanCdTimes;
		public int iSkinSort;
		private int iSkinAddHp;
		private int iSkinAttack;
		private int iWeaponShowTimes;
		private int iHelpEatNum;
		/// <summary>
		/// Sets up the state shared by every combatant: starting stone, wood and meat (200 each
		/// when homeManager.bHelp is set, else 100), the skill, evolve, build, buff and pet
		/// containers, a positional AudioSource, and references to the skill and build progress
		/// images. arrBuffKey and arrBuffKeyLv hold 200 slots, and doResetInfo indexes them by buff
		/// key minus one, so buff keys must lie from 1 to 200.
		/// </summary>
		private void initBaseInfo()
		{
			this.iBeAttackDis = 1;
			if (AppDelegate.sharedApplication().homeManager.bHelp)
			{
				this.iStoneNum = 200;
				this.iWoodNum = 200;
				this.iMeatNum = 200;
			}
			else
			{
				this.iStoneNum = 100;
				this.iWoodNum = 100;
				this.iMeatNum = 100;
			}
			this.arrSkill = new List<SkillItem>();
			this.arrExolveCs = new EvolveCs[3];
			this.arrAllReadyBuild = new int[100];
			this.arrBuffKey = new int[200];
			this.arrBuffKeyLv = new int[200];
			this.arrNowBuild = new int[4];
			this.pets = new List<BuildCs>();
			// Fully 3D sound (spatialBlend 1) that fades linearly from full volume at 0.5 units to
			// silence at 5 units, at 30% volume.
			this.audioSource = base.gameObject.AddComponent<AudioSource>();
			this.audioSource.volume = 0.3f;
			this.audioSource.minDistance = 0.5f;
			this.audioSource.maxDistance = 5f;
			this.audioSource.spatialBlend = 1f;
			this.audioSource.rolloffMode = AudioRolloffMode.Linear;
			this.arrCaoCong = new List<ToolManager>();
			this.arrBuffer = new List<Buffer>();
			// Looked up by object name, so the scene must contain a "MainGame" object with a
			// MainGameManager, or GetComponent throws a NullReferenceException.
			this.mainGameManger = GameObject.Find("MainGame").GetComponent<MainGameManager>();
			this.m_trans = base.transform;
			this.tar = this.m_trans.position;
			this.vec_move = Vector3.zero;
			this._canvas = this.mainGameManger.uiPanel.GetComponent<Canvas>();
			// Both progress images start empty (fillAmount 0) so no stale cooldown shows when a
			// combatant is created.
			this.skillPro = this.mainGameManger.uiPanel.Find("Skill/raw").GetComponent<Image>();
			this.skillPro.fillAmount = 0f;
			this.buildPro = this.mainGameManger.uiPanel.Find("ChgBuild/raw").GetComponent<Image>();
			this.buildPro.fillAmount = 0f;
			this.skillUi = this.mainGameManger.uiPanel.Find("SkillChose");
		}
		private void Start()
		{
		}
		/// <summary>
		/// Instantiates the role's model prefab under this transform and turns it 270 degrees about
		/// X. It wires up the animator, the weapon object and its material, and the body material.
		/// Role 5 also caches the material of its "Boom" attachment, and role 13 gets one war-horse
		/// revive. Reads roleCs and manWeapon, which initInfo assigns, and m_trans, which
		/// initBaseInfo assigns.
		/// </summary>
		public void createMan()
		{
			this.man = AppFacade.panelMgr.InitUIPrefebByName(this.roleCs.path, this.m_trans).GetComponent<Transform>();
			this.man.name = "Man";
			this.man.localEulerAngles = new Vector3(270f, 0f, 0f);
			this.man.localPosition = Vector3.zero;
			this.base_man = this.man;
			this.man_ani = this.man.GetComponent<Animator>();
			this.manWeapon.weaponImg = this.man.GetComponent<WeaponHandPos>().pos.Find("Weapon").gameObject;
			this.manWeapon.weaponMesh = this.manWeapon.weaponImg.GetComponent<MeshRenderer>().material;
			this.manMesh = this.man.transform.Find("model").GetComponent<SkinnedMeshRenderer>().material;
			if (this.roleCs.iId == 5)
			{
				this.boomMesh = this.man.GetComponent<WeaponHandPos>().pos2.Find("Boom/qibaofu/qibaofu001").GetComponent<SkinnedMeshRenderer>().material;
			}
			this.chgSkin();
			if (this.roleCs != null && this.roleCs.iId == 13)
			{
				this.iWarHorseReviveTimes = 1;
			}
		}
		/// <summary>
		/// Hiding moves the UI to (-1000, -1000) instead of deactivating it. Showing only records
		/// the flag and does not move the UI back here.
		/// </summary>
		public void chgUIShow(bool bShow)
		{
			this.bUIShow = bShow;
			if (!bShow)
			{
				this.playerUi.localPosition = new Vector3(-1000f, -1000f, 0f);
			}
		}
		/// <summary>
		/// Parks an unused slot: marked AI-destroyed and dead, deactivated, UI hidden, and score
		/// -1. chgUIShow(false) dereferences playerUi, which initInfo creates, so this must follow
		/// initInfo.
		/// </summary>
		public void initBasePlayer()
		{
			this.bAiDes = true;
			this.bDead = true;
			base.gameObject.SetActive(false);
			this.chgUIShow(false);
			this.iScore = -1;
		}
		/// <summary>
		/// iPet becomes iSkinSort, and the skin lookup below indexes arrSkins[iSkinSort - 1].
		/// Mapping 0 to 1 keeps that index from becoming -1.
		/// </summary>
		public void initInfo(int iPlayerId, int iTeamId, bool bPlayer, string sName, uint iTruePlayerId, int iTeamJiRen, byte iRoleId, ushort iPet, byte[] arrTran)
		{
			if (iPet == 0)
			{
				iPet = 1;
			}
			this.attackSpeed = 1f;
			this.initBaseInfo();
			// Each role owns three consecutive evolve ids, 3(r-1)+1 to 3(r-1)+3. For example,
			// iRoleId 2 gives ids 4, 5 and 6. arrTran must hold at least three bytes, one level
			// per evolve, and a level of exactly 5 marks that evolve as awakened.
			this.arrExolveCs[0] = EvolveCs.getEvolveCsByIdSelf((iRoleId - 1) * 3 + 1);
			this.arrExolveCs[1] = EvolveCs.getEvolveCsByIdSelf((iRoleId - 1) * 3 + 2);
			this.arrExolveCs[2] = EvolveCs.getEvolveCsByIdSelf((iRoleId - 1) * 3 + 3);
			this.arrExolveCs[0].iLv = (int)arrTran[0];
			this.arrExolveCs[1].iLv = (int)arrTran[1];
			this.arrExolveCs[2].iLv = (int)arrTran[2];
			if (this.arrExolveCs[0].iLv == 5)
			{
				this.arrExolveCs[0].bAwake = true;
			}
			if (this.arrExolveCs[1].iLv == 5)
			{
				this.arrExolveCs[1].bAwake = true;
			}
			if (this.arrExolveCs[2].iLv == 5)
			{
				this.arrExolveCs[2].bAwake = true;
			}
			this.iSkinSort = (int)iPet;
			this.roleCs = RoleCs.getRoleCsById((int)iRoleId);
			// Role speed is scaled by 10 into the units moveSp uses. For example, a speed of 6
			// gives 60.
			this.moveSp = this.roleCs.speed * 10;
			this.manWeapon = Weapon.getWeaponById(this.roleCs.weapon_id, this);
			this.weaponCs = this.manWeapon;
			this.iPlayerId = iPlayerId;
			this.iPlayerTeam = iTeamId;
			SkinCs skinCsByIdSelf = SkinCs.GetSkinCsByIdSelf(int.Parse(UnlockCs.GetUnlockCsByIdSelf(this.roleCs.iId).arrSkins[this.iSkinSort - 1]));
			// The skin bonuses are stored before getMaxHp is called below.
			this.iSkinAddHp = skinCsByIdSelf.hp;
			this.iSkinAttack = skinCsByIdSelf.attack;
			this.iHp = this.roleCs.hp;
			this.iHpPro = this.roleCs.hp;
			this.iMaxHp = this.roleCs.hp;
			this.iOldHp = this.roleCs.hp;
			// All hp fields are first seeded with the role's base hp, then iHp alone is replaced
			// by getMaxHp().
			this.iHp = this.getMaxHp();
			this.bPlayer = bPlayer;
			this.iTruePlayerId = iTruePlayerId;
			// A team size of 2 gives a gold multiplier of 1.1 and 3 or more gives 1.2. Smaller
			// values leave goldAdd as it was.
			if (iTeamJiRen == 2)
			{
				this.goldAdd = 1.1f;
			}
			else if (iTeamJiRen > 2)
			{
				this.goldAdd = 1.2f;
			}
			// Spawns the name and health plate 100 pixels right of this combatant's screen point.
			// It is moved off-screen right after, until it is positioned elsewhere.
			Vector3 v = Camera.main.WorldToScreenPoint(base.transform.position) + new Vector3(100f, 0f, 0f);
			this.playerUi = AppFacade.panelMgr.InitUIPrefebByName("Role/PlayerUI", GameObject.Find("/UIPanel").transform, v, -1).GetComponent<Transform>();
			this.playerUi.Find("name").GetComponent<Text>().text = sName;
			this.playerUi.GetComponent<Transform>().localPosition = new Vector3(-1000f, -1000f, 0f);
			this.playerUiCs = this.playerUi.GetComponent<PlayerUiCs>();
			this.playerUiCs.init();
			// Own team shows green with a level bar reset to 0. On other teams the level bar is
			// hidden, the team opposite ours between 1 and 2 is red, and any other team is
			// magenta. For example, if iMyTeam is 1, team 2 is red and team 3 is magenta; if
			// iMyTeam is 3, team 1 is red.
			if (this.iPlayerTeam != this.mainGameManger.iMyTeam)
			{
				int enemyTeam = 1;
				if (this.mainGameManger.iMyTeam == 1)
				{
					enemyTeam = 2;
				}
				else
				{
					enemyTeam = 1;
				}
				if (this.iPlayerTeam == enemyTeam)
				{
					this.playerUi.Find("Hp").GetComponent<Image>().color = new Color(1f, 0.16862746f, 0.22745098f, 1f);
					this.playerUi.Find("name").GetComponent<Text>().color = new Color(1f, 0.16862746f, 0.22745098f, 1f);
				}
				else
				{
					this.playerUi.Find("Hp").GetComponent<Image>().color = new Color(0.99215686f, 0f, 0.72156864f, 1f);
					this.playerUi.Find("name").GetComponent<Text>().color = new Color(0.99215686f, 0f, 0.72156864f, 1f);
				}
				this.playerUi.Find("Lv").gameObject.SetActive(false);
			}
			else
			{
				this.playerUi.Find("Hp").GetComponent<Image>().color = Color.green;
				this.playerUi.Find("name").GetComponent<Text>().color = Color.green;
				this.playerUi.Find("Lv").gameObject.SetActive(true);
				this.playerUi.Find("Lv/expPro").GetComponent<Image>().fillAmount = 0f;
				this.playerUi.Find("Lv/lv").GetComponent<Text>().text = "0";
			}
			// As the first sibling it is drawn beneath the UI elements that come after it under
			// UIPanel.
			this.playerUi.SetAsFirstSibling();
			this.playerName = sName;
			this.m_trans = base.transform;
			// Spawn position, hp display and health come before the first skill and weapon timers.
			// Only the local player's weapon timers are updated, and builds are refreshed last
			// with the flag true.
			this.initManInfo();
			this.chgHpShow();
			this.updateHealth(false);
			this.mySkill = SkillItem.getSkillItem(this.roleCs.arrSkill[0]);
			this.initShapInfo(0, 250, 0);
			if (this.bPlayer)
			{
				this.updateWeaponTimes();
			}
			this.doUpdateBuild(true);
		}
		/// <summary>
		/// Chooses a spawn point in fixed-point units, where 10000 equals one world unit, so -80000
		/// maps to -8. When bInHelp is set no point is chosen, but iRealPosition is still rebuilt
		/// from the current iPosX and iPosY.
		/// </summary>
		public void initManInfo()
		{
			if (!this.bInHelp)
			{
				// Map 0 uses fixed corners: team 1 at (-8, -5) and any other team at (8, 5). Only
				// iPosX, iPosY and iRealPosition change here; the transform is not moved.
				if (this.mainGameManger.iNowMapSort == 0)
				{
					if (this.iPlayerTeam == 1)
					{
						this.iPosX = -80000;
						this.iPosY = -50000;
					}
					else
					{
						this.iPosX = 80000;
						this.iPosY = 50000;
					}
				}
				else if (this.mainGameManger.iNowMapSort == 1)
				{
					// 9999999 is a sentinel larger than any expected distance, so the first point
					// compared always replaces it.
					int minDistance = 9999999;
					List<BuildCs> freshBuilds = new List<BuildCs>();
					List<BuildCs> attackedBuilds = new List<BuildCs>();
					// Buildings are gathered only on a first birth. Later respawns find both lists
					// empty and fall through to a random AI point.
					if (this.bFirstBorn)
					{
						this.mainGameManger.getCanCheckBuild(this.iPosX, this.iPosY);
						for (int i = 0; i < this.mainGameManger.arrMoreBuild.Count; i++)
						{
							List<BuildCs> buildGroup = this.mainGameManger.arrMoreBuild[i];
							for (int j = 0; j < buildGroup.Count; j++)
							{
								BuildCs buildCs = buildGroup[j];
								// Only buildings owned by a combatant of the same team count.
								// Those never attacked (iBeforAttackTimes 0) go in freshBuilds and
								// the rest in attackedBuilds.
								if (!(buildCs.belongFight == null) && buildCs.belongFight.iPlayerTeam == this.iPlayerTeam)
								{
									if (buildCs.iBeforAttackTimes == 0)
									{
										freshBuilds.Add(buildCs);
									}
									else
									{
										attackedBuilds.Add(buildCs);
									}
								}
							}
						}
					}
					// Picks a random never-attacked building if there is one, otherwise a random
					// attacked one, then spawns at the AI point nearest to it. The comparison is
					// strict, so among equal distances the earliest point wins. For example, with
					// distances 5, 3 and 3 the second point is chosen.
					if (freshBuilds.Count > 0)
					{
						int buildIndex = this.mainGameManger.resoureManager.random.Next() % freshBuilds.Count;
						BuildCs targetBuild = freshBuilds[buildIndex];
						for (int k = 0; k < this.mainGameManger.arrAi1Point.Count; k++)
						{
							int pointX = this.mainGameManger.arrAi1Point[k].iPosX;
							int pointY = this.mainGameManger.arrAi1Point[k].iPosY;
							int distance = GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(pointX, pointY), new Vector2(targetBuild.iPosX, targetBuild.iPosY)));
							if (distance < minDistance)
							{
								this.iPosX = pointX;
								this.iPosY = pointY;
								this.bTopOrDown = 1;
								minDistance = distance;
							}
						}
					}
					else if (attackedBuilds.Count > 0)
					{
						int buildIndex = this.mainGameManger.resoureManager.random.Next() % attackedBuilds.Count;
						BuildCs targetBuild = attackedBuilds[buildIndex];
						for (int l = 0; l < this.mainGameManger.arrAi1Point.Count; l++)
						{
							int pointX = this.mainGameManger.arrAi1Point[l].iPosX;
							int pointY = this.mainGameManger.arrAi1Point[l].iPosY;
							int distance = GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(pointX, pointY), new Vector2(targetBuild.iPosX, targetBuild.iPosY)));
							if (distance < minDistance)
							{
								this.iPosX = pointX;
								this.iPosY = pointY;
								this.bTopOrDown = 1;
								minDistance = distance;
							}
						}
					}
					else
					{
						// unusedRoll is drawn but never read. It still advances the shared random
						// stream, which changes every later roll. arrAi1Point must not be empty,
						// or the modulo divides by zero.
						int unusedRoll = this.mainGameManger.resoureManager.random.Next() % 2;
						int pointIndex = this.mainGameManger.resoureManager.random.Next() % this.mainGameManger.arrAi1Point.Count;
						int iPosX = this.mainGameManger.arrAi1Point[pointIndex].iPosX;
						int iPosY = this.mainGameManger.arrAi1Point[pointIndex].iPosY;
						this.bTopOrDown = 1;
						this.iPosX = iPosX;
						this.iPosY = iPosY;
					}
					freshBuilds.Clear();
					attackedBuilds.Clear();
					// Map 1 moves the transform at once, converting fixed-point units to world
					// units.
					this.m_trans.localPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
				}
				else if (this.mainGameManger.iNowMapSort == 2)
				{
					// Map 2 spawns by player id 1 to 4, and ids 3 and 4 share one point. Any other
					// id keeps its previous coordinates.
					if (this.iPlayerId == 1)
					{
						this.iPosX = -120000;
						this.iPosY = 10000;
						this.m_trans.localPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
						Debug.LogError("进入了这里" + this.iPosX);
					}
					else if (this.iPlayerId == 2)
					{
						this.iPosX = -60000;
						this.iPosY = 15000;
						this.m_trans.localPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
					}
					else if (this.iPlayerId == 3)
					{
						this.iPosX = 45000;
						this.iPosY = 1750;
						this.m_trans.localPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
					}
					else if (this.iPlayerId == 4)
					{
						this.iPosX = 45000;
						this.iPosY = 1750;
						this.m_trans.localPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
					}
				}
			}
			// iRealPosition is the authoritative position. FixedUpdate snaps the transform back to
			// it when they drift apart.
			this.iRealPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
		}
		/// <summary>
		/// Each physics tick, a live, non-AI-destroyed combatant runs its visual moves and MoveAct,
		/// but not while the loading screen is up. When it is not riding a tower and has drifted
		/// more than 2 world units from iRealPosition, resetLocalPos is called. MoveAct runs even
		/// while riding.
		/// </summary>
		private void FixedUpdate()
		{
			if (!this.bBegin)
			{
				return;
			}
			if (!this.bAiDes && !this.mainGameManger.loading.gameObject.activeSelf)
			{
				if (this.rideTower == null)
				{
					this.doShowMove();
					this.doShowColMove();
					if (Vector3.Distance(this.m_trans.localPosition, this.iRealPosition) > 2f)
					{
						this.resetLocalPos();
					}
				}
				this.MoveAct();
			}
			// Staggers the pet effect across combatants, so each runs it once every 9 frames. For
			// example, player id 4 runs it on frames where iFrameTimeTime % 9 is 4. Only a living
			// local player with role 13 qualifies, and this check ignores bAiDes.
			if (this.mainGameManger.iFrameTimeTime % 9 == this.iPlayerId % 9 && this.roleCs != null && this.roleCs.iId == 13 && this.bPlayer && !this.bDead)
			{
				this.AddEffectToNearlyPet();
			}
		}
		/// <summary>
		/// Each frame it positions the UI and keeps animator layer 0 in step with layer 1. When
		/// both are in "Stand" or both in "Walk" and their normalized times differ by more than
		/// 0.1, layer 0 restarts at layer 1's time. For example, 0.40 against 0.55 jumps layer 0 to
		/// 0.55. man_ani comes from createMan.
		/// </summary>
		public void Update()
		{
			if (!this.bBegin)
			{
				return;
			}
			this.UpdateUiPos();
			AnimatorStateInfo layer1State = this.man_ani.GetCurrentAnimatorStateInfo(1);
			AnimatorStateInfo layer0State = this.man_ani.GetCurrentAnimatorStateInfo(0);
			if (layer0State.IsName("Stand") && layer1State.IsName("Stand") && Mathf.Abs(layer0State.normalizedTime - layer1State.normalizedTime) > 0.1f)
			{
				this.man_ani.Play("Stand", 0, layer1State.normalizedTime);
			}
			if (layer0State.IsName("Walk") && layer1State.IsName("Walk") && Mathf.Abs(layer0State.normalizedTime - layer1State.normalizedTime) > 0.1f)
			{
				this.man_ani.Play("Walk", 0, layer1State.normalizedTime);
			}
			this.updateHealth(false);
		}
		/// <summary>
		/// Clears everything tied to the current life before respawn. It destroys pets, recenters
		/// the model, zeroes timers, speed bonuses and status flags, returns pooled effects, undoes
		/// skill buffs, hides buff icons and resets the AI.
		/// </summary>
		public void doResetInfo()
		{
			if (this.pets.Count != 0)
			{
				// j captures the pet count once, and pets are destroyed from the last to the first
				// before the list is cleared.
				for (int j = this.pets.Count, k = 0; k < j; k++)
				{
					this.pets[this.pets.Count - k - 1].doDes(null);
				}
				this.pets.Clear();
			}
			if (this.mount != null)
			{
				this.mount.localPosition = new Vector3(0f, 0f, 0f);
			}
			else
			{
				this.man.localPosition = new Vector3(0f, 0f, 0f);
			}
			base.transform.localScale = new Vector3(1f, 1f, 1f);
			this.bBiaojiTimes = 0;
			this.bCanXiaoLong = false;
			this.longxue = null;
			this.iRideCd = 0;
			this.rideTower = null;
			this.iMountAttackCdTimes = 0;
			this.iMountAttackTimes = 0;
			this.iGouhuoAddHpTimes = 0;
			this.iCanNotInShadow = 0;
			this.iXingXingJumpCd = 0;
			this.iAddHpTimes = 0;
			this.bChgBuild = null;
			this.oldHandBuild = null;
			this.iHealthTimes = 0;
			this.iHealthTimesTool = 0;
			this.iQuickTimes = 0;
			this.iQuickLockTimes = 0;
			this.iAttackTimes = 0;
			this.iWeaponShowTimes = 0;
			this.bSkillUseTool = 0;
			this.iAttackCombTimes = 0;
			this.iBeToolTimes = 0;
			this.iBeBdTimes = 0;
			this.iBeAttackTimes = 0;
			this.iCanNotAttackTimes = 0;
			this.iToolId = Tool_Sort.TOOL_NULL;
			this.iTiliAddTimes = 0;
			this.iWudiTimes = 0;
			this.bComb = false;
			this.move = false;
			this.bShowMove = false;
			this.vec_move = Vector3.zero;
			this.bShowMoveDir = this.vec_move;
			this.bStop = false;
			this.moveSpAdd = 0;
			this.moveSpAddByTeamPet = 0;
			this.moveSpAddByTeamPetTimes = 0;
			this.moveSpAddByRun = 0;
			this.moveSpAddByRunTimes = 0;
			this.moveSpAddByPet = 0;
			this.moveSpAddTool = 0;
			this.moveSpAddBySkill = 0;
			this.beHitSkillTimes = 0;
			this.mainGameManger.dir = Vector3.zero;
			this.bSkillCombed = false;
			this.bCombSkillTimes = 0;
			this.iNextAction = Player_Opts.NULL;
			this.iNextActionTimes = 0;
			// Unlike most counters, this one resets to 6 instead of 0, and bInShadow resets to 1.
			this.iWeaponAttackTimes = 6;
			this.bFly = false;
			this.bInCaoCong = false;
			this.bInShadow = 1;
			this.iAttackCd = 0;
			this.bBiaojiTimes = 0;
			this.bBiaojiSuper = false;
			this.iGuoHuoHuiXueHp = 0;
			this.attackTarget = null;
			this.attackTarget1 = null;
			this.bHitVc = false;
			this.bHaveNextDir = false;
			this.bOldVc3 = false;
			this.iDuTimes = 0;
			this.bSuperDu = false;
			this.iBaoLv = 0;
			this.iBeDuFight = null;
			this.bDuWeapon = false;
			this.iHideSuperAttackTimes = 0;
			this.bSuperAttack = false;
			this.bTiaobanJump = false;
			this.iTiaobanCdTimes = 0;
			if (this.addBuild != null)
			{
				this.addBuild.doDes(null);
				this.addBuild = null;
			}
			// Children whose names contain "P_" go back to the pool. The loop runs backward so any
			// child the pool detaches does not shift the indices still to be visited.
			for (int l = this.man.childCount - 1; l >= 0; l--)
			{
				if (this.man.GetChild(l).name.IndexOf("P_") != -1)
				{
					AppFacade.panelMgr.doDesPoolGameObject(this.man.GetChild(l).gameObject);
				}
			}
			if (this.man1 != null)
			{
				for (int m = this.man1.childCount - 1; m >= 0; m--)
				{
					if (this.man1.GetChild(m).name.IndexOf("P_") != -1)
					{
						AppFacade.panelMgr.doDesPoolGameObject(this.man1.GetChild(m).gameObject);
					}
				}
			}
			this.beQibao = false;
			this.bHaveQibao1 = false;
			this.bHaveQibao2 = false;
			this.jumpTime = 0;
			this.bCanCross = false;
			this.iSlowTimes = 0;
			this.iSlowXishu = 0;
			this.iSlowByArcherTimes = 0;
			this.iSlowByArcherXishu = 0;
			if (this.man.Find("Boom") != null)
			{
				this.man.Find("Boom").gameObject.SetActive(false);
			}
			if (this.roleCs.iId == 5)
			{
				this.man.GetComponent<WeaponHandPos>().pos2.Find("Boom").gameObject.SetActive(false);
			}
			// Reverses each acquired skill's buffs before the list is cleared; otherwise the
			// totals in arrBuffKey would carry into the next life. Key 0 means no buff. For
			// example, buffKey1 3 with buffValue1 10 subtracts 10 from arrBuffKey[2].
			for (int n = 0; n < this.arrSkill.Count; n++)
			{
				SkillItem skillItem = this.arrSkill[n];
				if (skillItem.buffKey1 != 0)
				{
					this.arrBuffKey[skillItem.buffKey1 - 1] -= skillItem.buffValue1;
				}
				if (skillItem.buffKey2 != 0)
				{
					this.arrBuffKey[skillItem.buffKey2 - 1] -= skillItem.buffValue2;
				}
			}
			this.arrSkill.Clear();
			if (this.playerUi != null)
			{
				this.playerUi.Find("buff1").gameObject.SetActive(false);
				this.playerUi.Find("buff2").gameObject.SetActive(false);
				this.playerUi.Find("buff3").gameObject.SetActive(false);
			}
			this.arrBuffer.Clear();
			// Resets the body shader's "_Value1" property to 0, and setHide(1) follows.
			this.manMesh.SetFloat("_Value1", 0f);
			this.iHitEffectTimes = 0;
			this.setHide(1);
			this.iContinusKill = 0;
			this.iContinusTimes = 0;
			this.bContinusKill = false;
			if (this.ai != null)
			{
				this.ai.doResetInfo();
			}
		}
		/// <summary>
		/// Dead, AI-destroyed and tower-riding combatants do not move. While moving, the mount
		/// picks the sound: ids 50, 51, 54 and 56 play "chelun"; 57 and 60 are silent; 63, 72 and
		/// 77 have their own sounds. With no mount or any other mount, the run sound plays unless
		/// bTiaobanJump is set or the role is 12.
		/// </summary>
		public void doFrameMove()
		{
			if (this.bDead || this.bAiDes)
			{
				return;
			}
			if (this.rideTower != null)
			{
				return;
			}
			if (this.move)
			{
				if (this.mount != null && (this.mountInfo.iId == 50 || this.mountInfo.iId == 51 || this.mountInfo.iId == 54 || this.mountInfo.iId == 56))
				{
					this.PlaySounds("chelun");
				}
				else if (this.mount == null || (this.mountInfo.iId != 57 && this.mountInfo.iId != 60))
				{
					if (this.mount != null && this.mountInfo.iId == 63)
					{
						this.PlaySounds("jumoxingzou");
					}
					else if (this.mount != null && this.mountInfo.iId == 72)
					{
						this.PlaySounds("haiguixingzou");
					}
					else if (this.mount != null && this.mountInfo.iId == 77)
					{
						this.PlaySounds("mati");
					}
					else if (!this.bTiaobanJump && this.roleCs.iId != 12)
					{
						this.PlaySounds(MusicManager.RUN);
					}
				}
			}
			// Move and doColMove are called whether or not move is set.
			this.Move(false);
			this.doColMove();
		}
	}
}
