/*
 * Handles one fighter's interactions with map features and its progression: healing spots and
 * healing buildings, carrying and scoring the qizi, poison, team healing, experience and level-ups
 * with skill picks, mogu pickups, stun, the haigui mount and the tiaoban jump pads. Map positions
 * are integers where 10000 units equal one Unity local unit, as the divisions in dropQizi and
 * checkTiaoban show. Healing happens in two phases: checkGouHuoHuixue only records the largest
 * offered amount, and doGuoHuoHuixue applies it and sets the cooldown that checkQuanshui tests.
 * addExp raises iLv, checkAddSkill opens a three-way picker while iLv exceeds iAddLv, and
 * doChoseSkill writes the chosen skill into arrBuffKey and rebuilds the weapon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

namespace AlvaTix
{
	public partial class Fight : GameItemCs
	{
		public void removeBiaoji () {
			bBiaojiSuper = false;
			delEffect ("Effect/P_Biaoji");
		}

		/// <summary>
		/// Only offers heal amounts and never heals directly; competing sources collapse to their
		/// maximum in checkGouHuoHuixue. Offers are made only while iGouhuoAddHpTimes is 0.
		/// </summary>
		public void checkQuanshui(){
			List<int> arrCheck;
			// On map sort 1, number 0, the spot near the origin heals this fighter and each pet by
			// hitSpSlow.
			if (mainGameManger.iNowMapSort == 1 && !bDead && mainGameManger.iNowMapNum == 0 && findDistance (iPosX, iPosY, 0, 0) < 10000) {
				if (iGouhuoAddHpTimes == 0 && bNotFullHp ()) {
					checkGouHuoHuixue (hitSpSlow);
				}
				if (pets.Count != 0) {
					for (int i = 0; i < pets.Count; i++) {
						BuildCs pet = pets [i];
						if (pet.iGouhuoAddHpTimes == 0 && pet.bNotFullHp ()) {
							pet.checkGouHuoHuixue (hitSpSlow);
						}
					}
				}
			}
			arrCheck = mainGameManger.getCanCheckBuild (iPosX, iPosY);
			for (int i = 0; i < arrCheck.Count; i++) {
				List<BuildCs> arrBuild = mainGameManger.arrMoreBuild [arrCheck [i]];
				for (int a = 0; a < arrBuild.Count; a++) {
					BuildCs build = arrBuild [a];
					// Build id 61 must be finished (iBuildTime 0) and owned by someone on this
					// team.
					if (build.buildInfo != null && build.buildInfo.iId == 61 && build.belongFight != null && build.belongFight.iPlayerTeam == this.iPlayerTeam && build.iBuildTime == 0) {
						// The owner's first evolve must be awake, except when this fighter's role
						// iId is 9.
						if (!build.belongFight.arrExolveCs [0].bAwake && this.roleCs.iId != 9) {
							continue;
						}
						if (findDistance (iPosX, iPosY, build.iPosX, build.iPosY) < 10000 && iGouhuoAddHpTimes == 0) {
							// Scales the base of 50 by arrBuffKey[139] as a percentage: a value of
							// 20 gives 50 * 1.2 = 60.
							int longShengEffect = castFloatToInt (50 * (1 + arrBuffKey [139] / 100f));
							checkGouHuoHuixue (longShengEffect);
						}

					}
					if (build.buildInfo != null) {
						if (build.buildInfo.iId == 74 || build.buildInfo.iId == 75 || build.buildInfo.iId == 76) {
							// Builds 74 to 76 near the origin heal themselves, but only while this
							// fighter is also off its own cooldown.
							if (build.iBuildTime == 0 && build.iGouhuoAddHpTimes == 0 && build.bNotFullHp () && findDistance (build.iPosX, build.iPosY, 0, 0) < 10000 && iGouhuoAddHpTimes == 0) {
								build.checkGouHuoHuixue (hitSpSlow);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Resets the carry counter, attaches the map's qizi to the man transform with a fixed
		/// local pose and hides its Effect child. Role iId 5 is forced out of yinshen unless
		/// bInShadow is 1, then hidden with DUFF.
		/// </summary>
		public void beCatchQizi (){
			iCatchQiZiTimes = 0;
			qizi = mainGameManger.qizi;
			qizi.doBeCatch (this);
			qizi.transform.parent = man;
			qizi.transform.localPosition = new Vector3 (0, 0.132f, -0.065f);
			qizi.transform.localEulerAngles = new Vector3 (90, 0, -70);
			qizi.transform.Find ("Effect").gameObject.SetActive (false);

			if (roleCs.iId == 5) {
				if (bInShadow != 1) {
					doRezheYinshen (false);
				}
				setHide (Hide_Type.DUFF);
			}
		}

		/// <summary>
		/// Does nothing when nothing is carried. Otherwise the qizi goes back under the manager at
		/// this fighter's map position, so iPosX 25000 becomes local x 2.5.
		/// </summary>
		public void dropQizi () {
			if (qizi != null) {
				qizi.bCatch = false;
				qizi.transform.parent = mainGameManger.transform;
				qizi.initQizi (iPosX, iPosY);
				qizi.transform.localPosition = new Vector3 (iPosX / 10000f, iPosY / 10000f, 0);
				qizi.transform.localEulerAngles = new Vector3 (0, 0, 0);
				qizi.transform.Find ("Effect").gameObject.SetActive (true);
				qizi.chgAnim ("Stand");
				qizi.doBeDrop ();
				qizi = null;
				iQiziAngle = 0;
			}
		}

		public void checkQiziAnim (bool flag){
			if (qizi != null) {
				if (flag) {
					qizi.chgAnim ("Run");
				} else {
					qizi.chgAnim ("Stand");
				}
			}
		}

		/// <summary>
		/// Counts calls while carrying. The equality test fires QiziAddScore once, at 750 (25 *
		/// 30), which also clears qizi and stops further counting.
		/// </summary>
		public void checkQiziAddScore () {
			if (qizi != null) {
				iCatchQiZiTimes++;
				if (iCatchQiZiTimes == 25 * 30) {
					QiziAddScore ();
				}
			}
		}

		/// <summary>
		/// Works on the manager's qizi rather than this fighter's field: it drops it, returns its
		/// object to the pool, clears the reference and adds 100 to this team's win score.
		/// </summary>
		public void QiziAddScore () {
			qizi = null;
			iCatchQiZiTimes = 0;
			mainGameManger.qizi.doBeDrop ();
			AppFacade.panelMgr.doDesPoolGameObject (mainGameManger.qizi.gameObject);
			mainGameManger.qizi = null;
			mainGameManger.updateWinScore (100, iPlayerTeam);
		}

		/// <summary>
		/// Keeps the largest offer: offers of 40, 60 and 50 leave 60.
		/// </summary>
		public void checkGouHuoHuixue (int iAddHp){
			if (iAddHp > iGuoHuoHuiXueHp) {
				iGuoHuoHuiXueHp = iAddHp;
			}
		}

		public void doGuoHuoHuixue () {
			doHealthChg (iGuoHuoHuiXueHp);
			// A value of 50 blocks checkQuanshui from offering again until it counts back to 0.
			iGouhuoAddHpTimes = 50;
			addEffect ("Effect/P_huixue");
			iGouhuoAddHpTimes = 50;
			iHealthTimesTool = 30;
		}

		/// <summary>
		/// Heals each living fighter on this team whose distance, in local units times 10, is under
		/// the weapon range. With the third evolve awake, farther fighters are healed too, at half
		/// value.
		/// </summary>
		public void doWuyiAddHp () {
			bool bThirdAwake = arrExolveCs [2].bAwake;
			for (int i = 0; i < mainGameManger.arrPlayerController.Count; i++) {
				Fight fight = mainGameManger.arrPlayerController [i];
				if (!fight.bDead && fight.iPlayerTeam == this.iPlayerTeam) {
					int length = castFloatToInt (Vector3.Distance (fight.iRealPosition, this.iRealPosition) * 10);
					if (length < weaponCs.range || bThirdAwake) {
						int iAddHp = 0;
						// A mounted skill supplies the amount in place of mySkill.
						if (mountSkill != null) {
							iAddHp = mountSkill.buffValue1;
						} else {
							iAddHp = mySkill.buffValue1;
						}
						if (length >= weaponCs.range) {
							iAddHp = castFloatToInt (iAddHp * 0.5f);
						}
						// Pets receive the amount before the arrBuffKey[144] bonus. For example, a
						// base of 100 out of range becomes 50, and with a bonus of 20 the pets get
						// 50 while the fighter gets 60.
						if (fight.pets.Count != 0) {
							for (int k = 0; k < fight.pets.Count; k++) {
								fight.pets [k].doAddHpBySkill (iAddHp);
							}
						}
						iAddHp = castFloatToInt (iAddHp * (1 + (arrBuffKey [144] / 100f)));
						fight.doHealthChg (iAddHp);
						fight.addEffect ("Effect/P_huixue");
						fight.iHealthTimesTool = 40;
					}
				}
			}
		}

		/// <summary>
		/// Returns false and changes nothing while poison is still running. Otherwise it starts a
		/// 750-count poison, records the source in iBeDuFight and adds the effect.
		/// </summary>
		public bool doShangdu (Fight fight) {
			if (iDuTimes > 0) {
				return false;
			}
			iDuTimes = 25 * 30;
			// A source of role iId 10 with its second evolve awake makes the poison super; fight
			// may be null.
			if (fight != null && fight.roleCs.iId == 10 && fight.arrExolveCs [1].bAwake) {
				bSuperDu = true;
			}
			if (fight != null) {
				// The source's arrBuffKey[148] lengthens it: 50 gives 750 * 1.5 = 1125.
				iDuTimes = castFloatToInt (iDuTimes * (1 + fight.arrBuffKey [148] / 100f));
			}
			iBeDuFight = fight;
			addEffect ("Effect/P_Du");
			return true;
		}

		/// <summary>
		/// Weapons whose target is 2 never become poisoned. The result is true only when the weapon
		/// changes from clean to poisoned, so repeated calls return false.
		/// </summary>
		public bool AddDuWeapong () {
			bool bblue = false;
			if (weaponCs.target != 2) {
				if (!bDuWeapon) {
					bblue = true;
				}
				bDuWeapon = true;
			}
			return bblue;
		}

		/// <summary>
		/// Experience gains are scaled by arrBuffKey[104]. At most one level is gained per call.
		/// </summary>
		public void addExp (int iAddExp){
			iExp += castFloatToInt (iAddExp * (1 + arrBuffKey [104] / 100f));
			// Below level 4 each level costs 500 * (iLv + 1), which is subtracted. For example, at
			// level 1 with 900 exp, gaining 200 gives 1100, which drops to 100 at level 2.
			if (iLv < 4 && iExp >= 500 * (iLv + 1)) {
				iExp -= 500 * (iLv + 1);
				iLv++;
			} else if (iLv < 5 && iExp >= 3000) {
				iLv++;
				if (!mainGameManger.bFirstLvMax) {
					mainGameManger.bFirstLvMax = true;
					mainGameManger.createMogu (this);
				}
			}
			playerUi.transform.Find ("Lv/lv").GetComponent<Text> ().text = "" + iLv;
			if (iLv < 4) {
				// The bar shows progress toward the current threshold, which is 3000 from level 4
				// on.
				playerUi.transform.Find ("Lv/expPro").GetComponent<Image> ().fillAmount = iExp / (500f * (iLv + 1));
			} else {
				playerUi.transform.Find ("Lv/expPro").GetComponent<Image> ().fillAmount = iExp / 3000f;
			}
		}

		public void doAddLv (){
		}


		/// <summary>
		/// Runs only for the local player outside help mode. It opens the picker when a level is
		/// still unspent (iLv &gt; iAddLv), the picker is hidden and iLv is at most 5.
		/// </summary>
		private void checkAddSkill (){
			if (mainGameManger.iHelpNum != 0) {
				return;
			}
			if (!bPlayer || bInHelp) {
				return;
			}
			if (iLv > iAddLv && !skillUi.gameObject.activeSelf && iLv <= 5) {
				// A pending bSendSelectSkill count uses up this call instead of opening the
				// picker.
				if (mainGameManger != null && mainGameManger.bSendSelectSkill > 0) {
					mainGameManger.bSendSelectSkill--;
					return;
				}
				if (arrChoseSkill != null) {
					arrChoseSkill.Clear ();
				}
				arrChoseSkill = new List<int> ();
				List<int> tmpSkill = new List<int> ();
				for (int i = 0; i < roleCs.arrSelectSkill.Count; i++) {
					Other_Skill_Add skill = roleCs.arrSelectSkill [i];
					// Candidates are skills not yet owned or not yet at their max level.
					if (!skill.bHave || skill.maxLv != skill.iNowLv) {
						tmpSkill.Add (i);
					}
				}
				// Draws until three distinct indices are found, so tmpSkill must hold at least
				// three candidates for this loop to finish.
				while (arrChoseSkill.Count < 3) {
					int iRandomId = UnityEngine.Random.Range (0, tmpSkill.Count);
					int indexId = tmpSkill [iRandomId];
					if (!arrChoseSkill.Contains (indexId)) {
						arrChoseSkill.Add (indexId);
					}
				}
				for (int i = 0; i < 3; i++) {
					Other_Skill_Add skill = roleCs.arrSelectSkill [arrChoseSkill [i]];
					Transform btnImg = skillUi.Find ("select_skill_" + (i + 1));
					Sprite sp = Resources.Load ("images/newUi/other_skill_add" + skill.iId, typeof(Sprite)) as Sprite;
					btnImg.Find ("Image").GetComponent<Image> ().sprite = sp;
					// Multi-level skills show the level they would reach, so a skill at level 1
					// reads as its name, then " 2", then the suffix.
					if (skill.maxLv != 1) {
						StringBuilder sb = new StringBuilder ();
						sb.Append (skill.name);
						sb.Append (" ");
						sb.Append (skill.iNowLv + 1);
						sb.Append ("级");
						btnImg.Find ("txt").GetComponent<Text> ().text = sb+"";
					} else {
						btnImg.Find ("txt").GetComponent<Text> ().text = skill.name;
					}
				}
				skillUi.gameObject.SetActive (true);
				tmpSkill.Clear ();
			}
		}



		public void doChoseSkill (byte iChoseSkill){
			// Rejects the pick when no level is unspent or five picks have already been made.
			if (iAddLv >= iLv || iAddLv == 5) {
				return;
			}
			Other_Skill_Add skill = roleCs.arrSelectSkill [iChoseSkill];
			skill.bHave = true;
			if (skill.iNowLv < skill.maxLv) {
				skill.iNowLv++;
			}
			iAddLv++;
			if (bPlayer) {
				Sprite sp = Resources.Load ("images/newUi/other_skill_add" + skill.iId, typeof(Sprite)) as Sprite;
				// iAddLv has just been incremented, so the pick fills slot icon1 to icon5 in
				// order.
				mainGameManger.uiPanel.Find ("SkillSelected/icon" + iAddLv + "/icon").GetComponent<Image> ().sprite = sp;
				mainGameManger.uiPanel.Find ("SkillSelected/icon" + iAddLv + "/icon").gameObject.SetActive (true);
				skillUi.gameObject.SetActive (false);
				mainGameManger.showSelectedSkill (skill.name + ":" + skill.des);
				mainGameManger.bSendSelectSkill = 0;
			}
			// arrBuffKey slot 100 + iId - 1 takes the value for the new level. For example, iId 5
			// at level 2 writes arrLv[1] into arrBuffKey[104].
			arrBuffKey [100 + skill.iId - 1] = skill.arrLv [skill.iNowLv - 1];
			arrBuffKeyLv [skill.buildId] = skill.iNowLv;
			if (weaponCs != null) {
				Weapon newWeaponCs = weaponCs;
				// The weapon is rebuilt from its id so that the new buff values apply, and the old
				// weaponImg is carried over.
				weaponCs = Weapon.getWeaponById (weaponCs.iId, this);
				weaponCs.weaponImg = newWeaponCs.weaponImg;
			}
			if (skill.iId == 51 && bPlayer) {
				updateSkillIcon ();
			}
		}

		public void checkMogu (){
			for (int i = 0; i < mainGameManger.arrMoguCs.Count; i++) {
				MoguCs mogu = mainGameManger.arrMoguCs [i];
				if (mogu.bDead) {
					continue;
				}
				// Distance is measured in map units, so 3000 is 0.3 local units.
				if (castFloatToInt (Vector2.Distance (new Vector2 (iPosX, iPosY), new Vector2 (mogu.iPosX, mogu.iPosY))) <= 3000) {
					eatMogu (mogu.iSort);
					mogu.doDes ();
				}
			}
		}

		public void eatMogu (int iSort){
			// The mogu kind is 52 + iSort. Kind 53 also enlarges the fighter to 1.2 scale.
			SkillItem mogu = SkillItem.getSkillItem (52 + iSort);
			if (mogu.iId == 53) {
				transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
			}
			bool moguExist = false;
			// An already active mogu of the same kind only has its duration refreshed to time *
			// 50, without adding its effect or buffs again.
			for (int i = 0; i < arrSkill.Count; i++) {
				if (mogu.iId == arrSkill [i].iId) {
					arrSkill [i].iNowDurTimes = mogu.time * 50;
					moguExist = true;
					break;
				}
			}
			if (!moguExist) {
				mogu.iNowDurTimes = mogu.time * 50;
				if (!mogu.res.Equals ("0")) {
					addEffect (mogu.res);
				}
				// Buff keys are 1-based and 0 means none: buffKey1 3 writes arrBuffKey[2].
				if (mogu.buffKey1 != 0) {
					arrBuffKey [mogu.buffKey1 - 1] = mogu.buffValue1;
				}
				if (mogu.buffKey2 != 0) {
					arrBuffKey [mogu.buffKey2 - 1] = mogu.buffValue2;
				}
				arrSkill.Add (mogu);
			}
			PlaySounds (mogu.sounds);
		}



		public void bJiyun (){
			if (bDead) {
				return;
			}
			// Stuns the fighter for 50 counts and cancels any knockback vector in progress.
			iBeAttackTimes = 50;
			addEffect ("Effect/P_yun");
			hitVc = Vector3.zero;
			bHitVc = false;
		}

		/// <summary>
		/// Repairs this team's finished, living, built structures nearby except ids 73 to 76.
		/// Distance is in local units times 100 and is compared to hitBySelfSpQuick. The amount is
		/// buffValue1 scaled by arrBuffKey[149].
		/// </summary>
		public void doGcShiAddHp () {
			List<int> arrCheck = mainGameManger.getCanCheckBuild (iPosX, iPosY);
			for (int i = 0; i < arrCheck.Count; i++) {
				List<BuildCs> arrBuild = mainGameManger.arrMoreBuild [arrCheck [i]];
				for (int a = 0; a < arrBuild.Count; a++) {
					BuildCs build = arrBuild [a];
					if (build.bNeedBuild && build.iBuildTime == 0 && !build.bDead && build.belongFight != null && build.belongFight.iPlayerTeam == iPlayerTeam) {
						if (build.buildInfo != null) {
							if (build.buildInfo.iId == 73 || build.buildInfo.iId == 74 || build.buildInfo.iId == 75 || build.buildInfo.iId == 76) {
								continue;
							}
						}
						if (castFloatToInt (Vector2.Distance (iRealPosition, build.iRealPosition) * 100) < hitBySelfSpQuick) {
							int iAddHp = castFloatToInt (mySkill.buffValue1 * (1 + arrBuffKey [149] / 100f));
							build.addBuildHp (iAddHp);
						}
					}
				}
			}
			// With the third evolve awake, the current mount gains the same amount.
			if (arrExolveCs [2].bAwake && mount != null) {
				int iAddHp = castFloatToInt (mySkill.buffValue1 * (1 + arrBuffKey [149] / 100f));
				iMountHp += iAddHp;
				updateMountHp ();
			}
		}

		public void doShotHuoxi () {
			Weapon huoxi = Weapon.getWeaponById (35,this);
			Vector3 outVc = new Vector3 (0, 1f, 0);
			Vector3 shotVc = Vector3.zero;
			GameObject bullet;
			bullet = AppFacade.panelMgr.InitUIPrefebByName (huoxi.path, mainGameManger.transform);
			// Rotates the up vector by iManAngle about -z and flips y, then passes the components
			// through castFloatToInt at a precision of 1/10000.
			shotVc = Quaternion.AngleAxis (iManAngle, new Vector3 (0, 0, -1)) * outVc;
			shotVc.y *= -1;
			shotVc = shotVc.normalized;
			shotVc = new Vector3 (castFloatToInt (shotVc.x * 10000) / 10000f, castFloatToInt (shotVc.y * 10000) / 10000f, shotVc.z);
			// The spawn offset grows with iBig: 1 gives 0.15 + 0.2 = 0.35, and 3 gives 0.18 + 0.2
			// = 0.38.
			float len = (1 + (iBig - 1) * 0.1f) * 0.3f / 2 + 0.2f;
			Vector3 shotPos = iRealPosition + shotVc * len;
			bullet.transform.localPosition = shotPos;
			int bulletDamage = castFloatToInt (mySkill.buffValue1 * (1 + arrBuffKey [154] / 100f));
			int intPosX = castFloatToInt (shotPos.x * 10000);
			int intPosY = castFloatToInt (shotPos.y * 10000);
			bullet.GetComponent<BulletCs> ().initBulletInfo (this.iPlayerId, this.iPlayerTeam, shotVc, huoxi, null, this, bulletDamage, intPosX, intPosY, true, 0, false, 0);
			mainGameManger.arrBullet.Add (bullet.GetComponent<BulletCs> ());

			PlaySounds (weaponCs.sounds);
		}

		public void checkHaigui () {
			// Boarding requires being unmounted, alive and with bInShadow equal to 1.
			if (mount != null || bInShadow != 1 || bDead) {
				return;
			}
			if (mainGameManger.iNowMapSort == 1 && mainGameManger.iNowMapNum == 1 && mainGameManger.haiguiCs != null && mainGameManger.haiguiCs.bCanqicheng && findDistance (iPosX, iPosY, 0, 0) < 3000) {
				iAttackTimes = 0;
				chgWeaponShow (true);
				chgAnim (Animator_Action.STAND);
				man_ani.SetFloat ("speed", 0);
				// Spawns a private haigui mount, hides the shared map haigui, and uses a copy of
				// build info 72 as mountInfo with full mount hp.
				mount = AppFacade.panelMgr.InitUIPrefebByName ("Haigui", transform, iRealPosition, -1).transform;
				mount.parent = transform;
				mainGameManger.haiguiCs.doHaiguiHide ();
				BuildInfo build = BuildInfo.getBuildInfoByIdCopy (72, null);
				mount_anim = mount.GetComponent<Animator> ();
				mount.GetComponent<CarPos> ().carWeaponPos.localEulerAngles = new Vector3 (-90, 0, 0);
				mountSeat = mount.GetComponent<CarPos> ().carWeaponPos;
				mount.localPosition = Vector3.zero;
				mountInfo = build;
				iMountHp = getMaxMountHp ();
				chgMount (true);
				Rot ();
				chgAnim (nowAction);
			}
		}

		public void checkTiaoban () {
			// Works on map sort 1, number 2, only when no dash is running and the cooldown is 0. A
			// pad triggers when this fighter is within 2000 of it.
			if (mainGameManger.iNowMapSort == 1 && mainGameManger.iNowMapNum == 2 && iQuickTimes == 0 && iTiaobanCdTimes == 0) {
				for (int i = 0; i < 4; i++) {
					GameItemCs tiaoban = mainGameManger.arrTiaoBan [i];
					if (findDistance (iPosX, iPosY, tiaoban.iPosX, tiaoban.iPosY) >= 2000) {
						continue;
					}
					Vector3 targetVec;
					int targetX;
					int targetY;
					if (i == 0) {
						targetVec = new Vector3 (-8.3f, 7.5f, 0);
						targetX = -83700;
						targetY = 75000;
					} else if (i == 1) {
						// Pad 1 aims at a random spot with x from -22500 to -12600 and y from
						// 80100 to 100000, in steps of 100. Pad 3 mirrors it.
						int randomX = mainGameManger.resoureManager.random.Next () % 100;
						int randomY = mainGameManger.resoureManager.random.Next () % 200;
						targetX = -22500 + randomX * 100;
						targetY = 100000 - randomY * 100;
						targetVec = new Vector3 (targetX / 10000f, targetY / 10000f);
					} else if (i == 2) {
						targetVec = new Vector3 (8.3f, -7.5f, 0);
						targetX = 83700;
						targetY = -75000;
					} else {
						int randomX = mainGameManger.resoureManager.random.Next () % 100;
						int randomY = mainGameManger.resoureManager.random.Next () % 200;
						targetX = 22500 - randomX * 100;
						targetY = -100000 + randomY * 100;
						targetVec = new Vector3 (targetX / 10000f, targetY / 10000f);
					}
					Vector3 dir = targetVec - iRealPosition;
					dir = dir.normalized;
					dir = new Vector3 (castFloatToInt (dir.x * 10000) / 10000f, castFloatToInt (dir.y * 10000) / 10000f, dir.z);
					vec_move = dir;
					int length = castFloatToInt (Vector2.Distance (new Vector2 (targetX, targetY), new Vector2 (iPosX, iPosY)));
					// The jump duration is the distance over 8 * moveSp: 60000 units at moveSp 50
					// takes 150.
					iQuickTimes = castFloatToInt (length / (moveSp * 8));
					moveSpYAdd = 0.004f;
					jumpTime = iQuickTimes;
					// Vertical speed starts at minus half of moveSpYAdd times the duration, so a
					// duration of 40 starts it at -0.08.
					moveSpY = moveSpYAdd * iQuickTimes / 2f * -1f;
					addEffect ("Effect/P_fangun");
					chgAnim (Animator_Action.STAND);
					bCanCross = true;
					man_ani.SetFloat ("speed", 0);
					if (mount_anim != null) {
						mount_anim.SetFloat ("speed", 0);
					}
					bTiaobanJump = true;
					move = true;
					bShowMove = true;
					iTiaobanCdTimes = hitSpSlow;
					tiaoban.GetComponent<Animator> ().Play ("Jump");
					PlaySounds ("tiaoban");
				}
			}
		}
	}
}
