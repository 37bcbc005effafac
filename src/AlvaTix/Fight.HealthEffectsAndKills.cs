/*
 * Handles a fighter's mount switching, health clamping and death, revival, the position of its
 * overhead bar, its attached effect objects, kill and assist counts and its current build slots.
 * chgMount(true) seats the man on an already loaded mount and takes weapon, skill, ammo and speed
 * from mountInfo. chgMount(false) reverses this and returns the mount to the pool. updateHealth is
 * where iHp is clamped and compared with iOldHp for hit feedback. At zero it may move the fighter
 * to a nearby building that takes the hit, and otherwise it runs the death sequence that doReLive
 * later undoes. Effects are looked up by name under the mount while mounted, or under the man
 * otherwise, and reused before new ones are created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace AlvaTix
{
    /// <summary>
    /// 战斗类
    /// </summary>
    public partial class Fight : GameItemCs
    {
        /// <summary>
        /// Pass true to mount and false to dismount. Mounting reads mount, mountInfo, mountSeat and
        /// roleCs without null checks, so the mount object and its info must already be set.
        /// Dismounting returns at once when no mount exists.
        /// </summary>
        public void chgMount(bool bTrue)
        {
            if (bTrue)
            {
                // Clears the attack cooldown so the fighter does not keep a pending cooldown
                // across the weapon swap.
                iAttackCd = 0;
                // Mount id 72 keeps the hand weapon visible. Every other mount hides it until
                // chgWeaponShow(true) near the end of this branch.
                if (mountInfo.iId != 72)
                {
                    chgWeaponShow(false);
                }
                // The mount takes the man's current world facing and iMountAngle takes over
                // iManAngle, so turning continues from the same heading. The man's own angles are
                // zeroed below because they are now relative to the seat.
                mount.localEulerAngles = man.localEulerAngles;
                iMountAngle = iManAngle;
                mount.localPosition = Vector3.zero;
                // The mount seat needs a child named Seat. Without one, Find returns null and the
                // .transform call throws before the man is reparented.
                man.parent = mountSeat.Find("Seat").transform;
                man.localPosition = Vector3.zero;
                // Mount id 60 sits 0.5 back on z instead of at the origin set just above.
                if (mountInfo.iId == 60)
                {//狮子
                    mount.localPosition = new Vector3(0, 0, -0.5f);
                }
                man.localEulerAngles = Vector3.zero;
                // For roles 2 and 4, the pos2 hand point is hidden only when the mount brings its
                // own weapon and is not id 72. Dismounting turns it back on for these roles with
                // no weapon check.
                if ((roleCs.iId == 2 || roleCs.iId == 4) && (mountInfo.weaponId != 0 && mountInfo.iId != 72))
                {
                    man.GetComponent<WeaponHandPos>().pos2.gameObject.SetActive(false);
                }
                // Refreshes the health display and rotation now that the man sits under the seat.
                chgHpShow();
                Rot();
                // A mount without a weapon, or mount 57, keeps manWeapon. Otherwise a new weapon
                // is bound to the Weapon child of the mount's CarPos bullet point and stored in
                // mount_Weapon, which dismounting clears.
                if (mountInfo.weaponId == 0 || mountInfo.iId == 57)
                {
                    weaponCs = manWeapon;
                }
                else
                {
                    weaponCs = Weapon.getWeaponById(mountInfo.weaponId, this);
                    weaponCs.weaponImg = mount.GetComponent<CarPos>().carBulletPos.Find("Weapon").gameObject;
                    weaponCs.weaponMesh = weaponCs.weaponImg.GetComponent<MeshRenderer>().material;
                    mount_Weapon = weaponCs;
                }
                if (mountInfo.skill != 0)
                {
                    mountSkill = SkillItem.getSkillItem(mountInfo.skill);
                    if (bPlayer)
                    {
                        // Role 13 refreshes its icon through UpdateCommanderSkillIcon, except on
                        // mount 72, where the plain mount skill icon is shown.
                        if (roleCs != null && roleCs.iId == 13 && mountInfo.iId != 72)
                        {
                            UpdateCommanderSkillIcon();
                        }
                        else
                        {
                            this.mainGameManger.chgSkillIcon(mountSkill.image);
                        }
                    }
                }
                else
                {
                    if (bPlayer)
                    {
                        this.mainGameManger.chgSkillIcon(0);
                    }
                }
                // Mounting sets the ammo count to 6. checkAction refuses attacks once this count
                // reaches 0.
                iWeaponAttackTimes = 6;
                if (bPlayer)
                {
                    updateWeaponTimes();
                }
                // Uses the same ×10 scale as the role or transformation speed restored on
                // dismount.
                moveSp = mountInfo.speed * 10;
                if (bPlayer)
                {
                    // The sell panel is shown only when iHelpNum is 0, and dismounting always
                    // hides it again.
                    if (this.mainGameManger.iHelpNum == 0)
                    {
                        this.mainGameManger.uiPanel.Find("UI/sell").gameObject.SetActive(true);
                    }
                    // iBackId picks the single icon to show under UI/sell. Mount 55 skips the icon
                    // and camera changes. Mount 56 shares icon 50. For example, mount 56 gives
                    // iBackId 50, so icon50 is enabled, every other icon50–icon99 that exists is
                    // disabled, and the camera distance becomes 45.
                    int iBackId = mountInfo.iId;
                    if (iBackId != 55)
                    {
                        if (iBackId == 56)
                        {
                            iBackId = 50;
                        }
                        for (int i = 50; i < 100; i++)
                        {
                            if (this.mainGameManger.uiPanel.Find("UI/sell/icon" + i) == null) { continue; }
                            if (i == iBackId)
                            {
                                this.mainGameManger.uiPanel.Find("UI/sell/icon" + i).gameObject.SetActive(true);
                            }
                            else
                            {
                                this.mainGameManger.uiPanel.Find("UI/sell/icon" + i).gameObject.SetActive(false);
                            }
                        }
                        // Mount 51 pulls the camera out to distance 60. All other mounts use 45,
                        // the same value dismounting restores.
                        if (iBackId == 51)
                        {
                            this.mainGameManger.doSetDist(60, 1f);
                        }
                        else
                        {
                            this.mainGameManger.doSetDist(45, 1f);
                        }
                    }
                }
                chgWeaponShow(true);
                // Because mount is set by now, addEffect attaches this effect under the mount.
                this.addEffect("Effect/P_Jianzao1");
            }
            else
            {
                if (mount == null)
                {
                    return;
                }
                // Drops the current target and cooldown so no attack aimed while mounted carries
                // over to the man.
                attackTarget = null;
                iAttackCd = 0;
                if (roleCs.iId == 2 || roleCs.iId == 4)
                {
                    man.GetComponent<WeaponHandPos>().pos2.gameObject.SetActive(true);
                }
                if (mountSkill != null)
                {
                    mountSkill.iNowDurTimes = 1;
                    mountSkill = null;
                }
                if (mountSkill != null)
                {
                    if (mountSkill.buffKey1 == 20 || mountSkill.buffKey2 == 20)
                    {
                        iQuickTimes = 0;
                    }
                }
                // Restores the man's own skill icon, or for role 13 recomputes it through
                // UpdateCommanderSkillIcon.
                if (bPlayer)
                {
                    if (roleCs != null && roleCs.iId == 13)
                    {
                        UpdateCommanderSkillIcon();
                    }
                    else
                    {
                        this.mainGameManger.chgSkillIcon(mySkill.image);
                    }
                }
                // Reparenting keeps the world rotation. Copying eulerAngles into localEulerAngles
                // then makes the seated world facing the man's local facing under the fighter.
                man.parent = this.transform;
                man.localPosition = Vector3.zero;
                man.localEulerAngles = man.eulerAngles;
                if (mount != null)
                {
                    // Pooled children whose names contain P_ are removed before the mount itself
                    // is pooled. The loop runs backwards because removing a child shifts the
                    // indices of the ones after it.
                    for (int i = mount.transform.childCount - 1; i >= 0; i--)
                    {
                        if (mount.transform.GetChild(i).name.IndexOf("P_") != -1)
                        {
                            AppFacade.panelMgr.doDesPoolGameObject(mount.transform.GetChild(i).gameObject);
                        }
                    }
                }

                if (mountInfo != null)
                {
                    // For mounts 60, 66 and 72 the man takes over the mount's heading, so he keeps
                    // facing where the mount faced.
                    if (mountInfo.iId == 60 || mountInfo.iId == 66 || mountInfo.iId == 72)
                    {//狮子狮鹫长颈鹿
                        iManAngle = iMountAngle;
                    }
                }
                if (mountInfo.iId == 72)
                {
                    mainGameManger.haiguiCs.iNextTimes = 3000;
                }
                // The mount goes back to the pool and every mount reference is cleared. Later
                // checks such as mount != null in addEffect and UpdateUiPos then fall back to the
                // man.
                AppFacade.panelMgr.doDesPoolGameObject(mount.gameObject);
                mount = null;
                mount_Weapon = null;
                mountInfo = null;
                iAttackTimes = 0;
                doStopAttack();
                weaponCs = manWeapon;
                chgHpShow();
                Rot();
                chgAnim(nowAction);
                // While bChgBuild is set, speed and weapon come from it instead of from the role,
                // so a transformed fighter stays transformed after dismounting.
                if (bChgBuild == null)
                {
                    moveSp = roleCs.speed * 10;
                }
                else
                {
                    moveSp = bChgBuild.speed * 10;
                    weaponCs = Weapon.getWeaponById(bChgBuild.weaponId, this);
                }
                chgWeaponShow(true);
                if (bPlayer)
                {
                    this.mainGameManger.uiPanel.Find("UI/sell").gameObject.SetActive(false);
                    this.mainGameManger.doSetDist(45, 1f);
                }
                this.man_ani.SetInteger("ride", 0);
                // Role 13 sets this counter to 1000 on dismount. doReLive sets it to 1 instead.
                if (roleCs != null && roleCs.iId == 13)
                {
                    iWarHorseReviveTimes = 1000;
                }
            }
        }

        /// <summary>
        /// 最大血量
        /// </summary>
        public int getMaxHp()
        {
            // iAdd is a per-role evolve bonus read from one or two arrExolveCs entries, each
            // indexed by its own iLv in valueList2. Roles not listed here get no bonus. Role 7
            // reads entry 2 while bChgBuild is set and entry 1 otherwise.
            int iAdd = 0;
            if (roleCs.iId == 1)
            {//勇者
                iAdd = arrExolveCs[1].valueList2[arrExolveCs[1].iLv] + arrExolveCs[2].valueList2[arrExolveCs[2].iLv];
            }
            else if (roleCs.iId == 2)
            {//索菲亚
                iAdd = arrExolveCs[1].valueList2[arrExolveCs[1].iLv];
            }
            else if (roleCs.iId == 3)
            {//艾拉
                iAdd = arrExolveCs[2].valueList2[arrExolveCs[2].iLv];
            }
            else if (roleCs.iId == 4)
            {//弗兰克
                iAdd = arrExolveCs[1].valueList2[arrExolveCs[1].iLv];
            }
            else if (roleCs.iId == 5)
            {//薇拉
                iAdd = arrExolveCs[1].valueList2[arrExolveCs[1].iLv];
            }
            else if (roleCs.iId == 6)
            {//人型兵器
                iAdd = arrExolveCs[0].valueList2[arrExolveCs[0].iLv];
            }
            else if (roleCs.iId == 7)
            {//布洛斯
                if (bChgBuild != null)
                {
                    iAdd = arrExolveCs[2].valueList2[arrExolveCs[2].iLv];
                }
                else
                {
                    iAdd = arrExolveCs[1].valueList2[arrExolveCs[1].iLv];
                }
            }
            else if (roleCs.iId == 8)
            {//蜜法
                iAdd = arrExolveCs[1].valueList2[arrExolveCs[1].iLv];
            }
            else if (roleCs.iId == 9)
            {//雏龙
                iAdd = arrExolveCs[1].valueList2[arrExolveCs[1].iLv];
            }
            else if (roleCs.iId == 10)
            {//罗兹
                iAdd = arrExolveCs[0].valueList2[arrExolveCs[0].iLv] + arrExolveCs[1].valueList2[arrExolveCs[1].iLv];
            }
            else if (roleCs.iId == 11)
            {//敏雅
                iAdd = arrExolveCs[0].valueList2[arrExolveCs[0].iLv];
            }
            // Base plus bonuses is scaled by a percentage: buff keys 6, 101 and 180 plus slot 6 of
            // the team's skill bonus. For example, base 1000, iAdd 200 and a percentage total of
            // 25 give 1200 × 1.25 = 1500. iPlayerTeam must be at least 1 for the team index.
            return castFloatToInt((iMaxHp + iAdd + iSkinAddHp) * (1 + (arrBuffKey[6] + mainGameManger.arrTeamSkillAdd[iPlayerTeam - 1][6] + arrBuffKey[101] + arrBuffKey[180]) / 100f));
        }

        /// <summary>
        /// 获取坐骑血量
        /// </summary>
        public int getMaxMountHp()
        {
            // Reads mountInfo directly, so it must only be called while mounted.
            return mountInfo.hp;
        }


        /// <summary>
        /// 更新血量
        /// </summary>
        public void updateHealth(bool bHpCost = false)
        {
            // Returning early when dead means the death sequence runs once. It can run again only
            // after doReLive clears bDead.
            if (bDead) { return; }
            // Clamps iHp into the range 0 to getMaxHp() before any other check uses it.
            if (iHp < 0) { iHp = 0; }
            if (iHp > getMaxHp()) { iHp = getMaxHp(); }
            // At zero hp the nearby building cells are searched. The first living, finished
            // building of id 64 on the same team within range gives its hp to the fighter, is
            // destroyed, and moves the fighter to its position, so death is skipped.
            if (iHp == 0)
            {
                bool isChuansong = false;
                List<int> arrTemp = this.mainGameManger.getCanCheckBuild(iPosX, iPosY);
                for (int i = 0; i < arrTemp.Count; i++)
                {
                    List<BuildCs> arrBuild = mainGameManger.arrMoreBuild[arrTemp[i]];
                    for (int j = 0; j < arrBuild.Count; j++)
                    {
                        BuildCs buildTemp = arrBuild[j];
                        if (!buildTemp.bDead && buildTemp.buildInfo != null && buildTemp.buildInfo.iId == 64 && buildTemp.iBuildTime == 0 && buildTemp.belongFight != null && buildTemp.belongFight.iPlayerTeam == iPlayerTeam)
                        {
                            // Positions are integers where 10000 units equal one world unit, as
                            // the conversion below shows. The base range of 40000 is therefore 4
                            // world units. An owner buff 146 of 50 raises it to 60000.
                            int iDistance = castFloatToInt(Vector2.Distance(new Vector2(iPosX, iPosY), new Vector2(buildTemp.iPosX, buildTemp.iPosY)));
                            int iAddDist = 40000;
                            if (buildTemp.belongFight != null)
                            {
                                iAddDist = castFloatToInt(iAddDist * (1 + buildTemp.belongFight.arrBuffKey[146] / 100f));
                            }
                            if (iDistance < iAddDist)
                            {
                                iHp = buildTemp.iHp;
                                buildTemp.doDesBySelf();
                                iPosX = buildTemp.iPosX;
                                iPosY = buildTemp.iPosY;
                                iRealPosition = new Vector3(iPosX / 10000.0f, iPosY / 10000.0f, 0);
                                m_trans.localPosition = iRealPosition;
                                isChuansong = true;
                                // The transfer effect is created only when the loading screen is
                                // hidden.
                                if (!this.mainGameManger.loading.gameObject.activeSelf)
                                {
                                    Transform eT = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_Chuansong", this.transform.parent).transform;
                                    eT.localPosition = new Vector3(iPosX / 10000.0f, iPosY / 10000.0f, -0.01f);
                                    ParticleSystem ps = eT.GetComponent<ParticleSystem>();
                                    ps.Simulate(0.01f);
                                    ps.Play();
                                }
                                if (bPlayer)
                                {
                                    this.mainGameManger.cameFollow.locked = false;
                                }
                                break;
                            }
                        }
                    }
                    // Stops the outer cell loop once one building has been used, so a single death
                    // uses at most one building.
                    if (isChuansong)
                    {
                        break;
                    }
                }
            }
            // In help mode, team 1 cannot lose hp: any drop is undone against iOldHp.
            if (bInHelp && iPlayerTeam == 1)
            {
                if (iHp < iOldHp)
                {
                    iHp = iOldHp;
                }
            }
            // A drop shows the hit effect for 10 ticks and ends the iBeBdTimes state with normal
            // animation speed. Callers passing bHpCost keep that state.
            if (iHp < iOldHp)
            {
                iHitEffectTimes = 10;
                if (iBeBdTimes > 0 && !bHpCost)
                {
                    iBeBdTimes = 0;
                    man_ani.speed = 1f;
                }
            }
            // Recorded after the comparison, so the next call measures its drop against this
            // value.
            iOldHp = iHp;
            // The player cannot die while iHelpNum is nonzero. Because iOldHp was already stored
            // as 0, the next call sees no drop from this forced 1.
            if (bPlayer && this.mainGameManger.iHelpNum != 0)
            {//不死
                if (iHp == 0)
                {
                    iHp = 1;
                }
            }
            // The death sequence first undoes role-specific states: role 7 and 12 transformations
            // and the hidden state of role 5. Only then does it set bDead and hand the fighter to
            // the death animation.
            if (iHp == 0)
            {
                if (roleCs.iId == 7 && bChgBuild != null)
                {//变身销毁
                    if (manMesh != null)
                    {
                        manMesh.SetFloat("_Alpha", 1);
                    }
                    bChgBuild = null;
                    chgMan(false);
                    if (bPlayer)
                    {
                        updateSkillIcon();
                    }
                }
                if (roleCs.iId == 12 && bChgBuild != null)
                {
                    bChgBuild = null;
                    chgYanMo(false);
                    iYanMobianshenCd = 0;
                }
                if (roleCs.iId == 5)
                {
                    setHide(1);
                    doRezheYinshen(false);
                }
                iDeadNum++;
                updateKillInfo();
                doBoomSelf();
                doResetInfo();
                bDead = true;
                dropQizi();
                chgUIShow(false);
                resetAnim("Behit1");
                man_ani.SetFloat("speed", 0f);
                checkQiziAnim(false);
                // Animation state 2 with upper layer weight 0. doReLive restores state 0 and
                // weight 1.
                man_ani.SetInteger("state", 2);
                man_ani.SetLayerWeight(1, 0f);
                if (roleCs.iId == 2 || roleCs.iId == 8 || roleCs.iId == 12)
                {
                    PlaySounds("nvsi");
                }
                else if (roleCs.iId == 6 || roleCs.iId == 1)
                {
                    PlaySounds("yerensi");
                }
                else if (roleCs.iId == 9)
                {
                    PlaySounds("longqishisi");
                }
                else if (roleCs.iId == 11)
                {
                    PlaySounds("dijingsiwang");
                }
                else
                {
                    PlaySounds("nansi");
                }
                // An AI fighter is removed, and its team count lowered, when the team has more
                // than 3 members, or in game sort 2 from frame 1000 on. Otherwise it keeps its
                // slot with iShowDeadLayer set to 350.
                if (ai != null)
                {
                    if (this.mainGameManger.arrTeamNum[iPlayerTeam - 1] <= 3)
                    {
                        if (this.mainGameManger.iGameSort == 2)
                        {
                            if (this.mainGameManger.iNowFrame >= 1000)
                            {//杀戮要复位
                                this.mainGameManger.arrTeamNum[iPlayerTeam - 1] -= 1;
                                doAiDes();
                            }
                            else
                            {
                                iShowDeadLayer = 350;  
                            }
                        }
                        else
                        {
                            iShowDeadLayer = 350;
                        }
                    }
                    else
                    {
                        this.mainGameManger.arrTeamNum[iPlayerTeam - 1] -= 1;
                        doAiDes();
                    }
                }
                else
                {
                    // A non-AI fighter only lowers its team count in game sort 2. In other sorts
                    // it waits with iShowDeadLayer 350.
                    if (this.mainGameManger.iGameSort == 2)
                    {
                        this.mainGameManger.arrTeamNum[iPlayerTeam - 1] -= 1;
                    }
                    else
                    {
                        iShowDeadLayer = 350;
                    }
                }
                // Win or loss is checked only in game sort 2.
                if (this.mainGameManger.iGameSort == 2)
                {
                    this.mainGameManger.checkWinOrLose(this);
                }
                if (this.mainGameManger.iHelpNum == 12)
                {
                    this.mainGameManger.doChgHelp();
                }
                // At help number 30, the death of player id 3 adds an AI through checkAddAi, and
                // the death of player id 4 advances the help step.
                if (this.mainGameManger.iHelpNum == 30)
                {//特殊生成队员
                    if (iPlayerId == 3)
                    {
                        this.mainGameManger.checkAddAi(2, true, 2);
                    }
                    else if (iPlayerId == 4)
                    {
                        this.mainGameManger.doChgHelp();
                    }
                }
            }
            if (playerUi != null)
            {
                // The bar fill is iHp over maximum hp, for example 750 / 1500 = 0.5. This also
                // runs on the death call, where it drops to 0.
                playerUi.Find("Hp").GetComponent<Image>().fillAmount = iHp * 1f / getMaxHp();
            }
        }


        /// <summary>
        /// 复活
        /// </summary>
        /// <param name="iSelectPerson">默认选中的人数</param>
        public void doReLive(byte iSelectPerson = 0)
        {
            // Only a dead fighter can revive. iBornTimes counts every call past this check,
            // including the early return for non-players in help mode.
            if (bDead == false) { return; }
            iBornTimes++;
            // The first spawn only activates the object and builds the man. A help-mode player
            // starts at a quarter of maximum hp, for example 1500 / 4 = 375. iOldHp gets the same
            // value, so updateHealth sees no drop and shows no hit effect.
            if (this.bFirstBorn == false)
            {
                this.bFirstBorn = true;
                bBegin = true;
                this.gameObject.SetActive(true);
                chgUIShow(true);
                this.bAiDes = false;
                bDead = false;
                iScore = 0;
                createMan();
                if (bInHelp == true && bPlayer)
                {
                    iHp = (getMaxHp() / 4);
                    iOldHp = (getMaxHp() / 4);
                    iHpPro = iHp;
                    updateHealth();
                }
                // On map sort 2, player id 1 starts moving toward direction 90.
                if (this.mainGameManger.iNowMapSort == 2 && this.iPlayerId == 1)
                {
                    SetMoveDir((byte)90);
                }
            }
            else
            {
                if (bPlayer)
                {
                    PlaySounds("fuhuo");
                }
                else if (this.mainGameManger.iHelpNum != 0)
                {
                    return;
                }
                chgUIShow(true);
                bDead = false;
                // A later revival restores full hp and stamina and grants 10 of each resource. The
                // player's resource display is then refreshed.
                iHp = getMaxHp();
                iHpPro = iHp;
                iTili = iTiliMax;
                initManInfo();
                man_ani.SetFloat("speed", 0f);
                checkQiziAnim(false);
                man_ani.SetInteger("state", 0);
                this.man_ani.SetLayerWeight(1, 1);
                iMeatNum += 10;
                iWoodNum += 10;
                iStoneNum += 10;
                if (bPlayer)
                {
                    this.mainGameManger.updateResInfo();
                }
                chgWeaponShow(true);
                // bDead is already false, so this call clamps hp and refills the bar. Since hp
                // rises above the stored iOldHp, no hit effect plays.
                updateHealth();
                if (roleCs != null && roleCs.iId == 13)
                {
                    iWarHorseReviveTimes = 1;
                }
            }
            if (man != null)
            {
                // Removes leftover P_ effect children from both body transforms, iterating
                // backwards because removal shifts the indices.
                for (int i = man.childCount - 1; i >= 0; i--)
                {
                    if (man.GetChild(i).name.IndexOf("P_") != -1)
                    {
                        AppFacade.panelMgr.doDesPoolGameObject(man.GetChild(i).gameObject);
                    }
                }
            }
            if (man1 != null)
            {
                for (int i = man1.childCount - 1; i >= 0; i--)
                {
                    if (man1.GetChild(i).name.IndexOf("P_") != -1)
                    {
                        AppFacade.panelMgr.doDesPoolGameObject(man1.GetChild(i).gameObject);
                    }
                }
            }
            UpdateUiPos();
        }

        /// <summary>
        /// 设定UI位置
        /// </summary>
        void UpdateUiPos()
        {
            // Only a living fighter with a shown overhead UI is repositioned. The world position
            // goes to the screen through Camera.main, then into canvas local coordinates through
            // the canvas camera.
            if (!bDead && playerUi != null && bUIShow)
            {
                Canvas cCanvas = _canvas;
                Vector2 tempPos;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(cCanvas.transform as RectTransform,
              Camera.main.WorldToScreenPoint(m_trans.position), cCanvas.worldCamera, out tempPos);
                RectTransform rt = playerUi as RectTransform;
                float pFix = 0;
                if (mount != null)
                {
                    // The offset is 57 plus mountInfo.hpPosFix / 100 while mounted. During a
                    // bTiaobanJump the body's z is subtracted ×120. For example, hpPosFix 300 and
                    // z of -0.5 give 57 + 3 + 60 = 120.
                    pFix += mountInfo.hpPosFix / 100f;
                }
                if (bTiaobanJump)
                {
                    if (mount != null)
                    {
                        pFix -= mount.localPosition.z * 120;
                    }
                    else
                    {
                        pFix -= man.localPosition.z * 120;
                    }
                }
                rt.anchoredPosition = tempPos + new Vector2(0, 57 + pFix);
            }
        }

        /// <summary>
        /// 检查动作条件
        /// </summary>
        public bool checkAction(Fight_Action action)
        {
            if (action == Fight_Action.ACTION_ATTACK)
            {//检查是否可以攻击
                // An attack is blocked while any of the hit, quick or no-attack counters is above
                // 10, while the tool or iBeBdTimes counters are positive, or when ammo is 0.
                // Counters of 1 to 10 in the first three still allow attacks. All other actions
                // always pass.
                if (iBeAttackTimes > 10 || iQuickTimes > 10 || iCanNotAttackTimes > 10 || iBeToolTimes > 0 || iBeBdTimes > 0 || iWeaponAttackTimes == 0)
                {
                    return false;
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// 交互
        /// </summary>
        public void doUseTool()
        {
            if (iBeToolTimes == 0 && iAttackTimes == 0 && iBeAttackTimes == 0 && iQuickTimes <= 0 && iBeBdTimes <= 0)
            {

            }
        }

        /// <summary>
        /// 增加特效
        /// </summary>
        public GameObject addEffect(string iSort)
        {
            // Returns null while the loading screen is active, so callers must allow for a null
            // result.
            if (this.mainGameManger.loading.gameObject.activeSelf)
            {
                return null;
            }
            GameObject eObj = null;
            // An existing effect of the same name under the mount, or under the man when
            // unmounted, is reused, so repeated calls restart one instance instead of stacking
            // copies.
            if (mount != null)
            {
                Transform effectTrans = GameUtils.getChInTrans(mount, iSort);
                if (effectTrans != null)
                {
                    eObj = effectTrans.gameObject;
                }
            }
            else
            {
                Transform effectTrans = GameUtils.getChInTrans(man, iSort);
                if (effectTrans != null)
                {
                    eObj = effectTrans.gameObject;
                }
            }
            if (eObj == null)
            {//没找到创建新的
                if (mount != null)
                {
                    eObj = AppFacade.panelMgr.InitUIPrefebByName(iSort, mount);
                }
                else
                {
                    eObj = AppFacade.panelMgr.InitUIPrefebByName(iSort, man);
                }
                eObj.transform.localEulerAngles = Vector3.zero;
            }
            else
            {//找到了
                // For role 7, an existing build effect is moved under the man even when it was
                // found on the mount.
                if (iSort.Equals("Effect/P_Jianzao1"))
                {//建造动画
                    if (roleCs.iId == 7)
                    {
                        eObj.transform.SetParent(man);
                    }
                }
            }
            // The effect is reset to the parent's origin and rotation on every call, then
            // restarted through its EffectCtr if it has one.
            eObj.transform.localEulerAngles = Vector3.zero;
            eObj.transform.localPosition = Vector3.zero;
            if (eObj.GetComponent<EffectCtr>() != null)
            {
                eObj.GetComponent<EffectCtr>().doPlayByFight(this, iSort);
            }
            return eObj;
        }

        void delEffect(string iSort)
        {
            // Searches the mount first and then the man, even while mounted. If neither holds the
            // effect, nothing happens. A found effect must carry an EffectCtr.
            GameObject eObj = null;
            if (mount != null)
            {
                Transform effectTrans = GameUtils.getChInTrans(mount, iSort);
                if (effectTrans != null)
                {
                    eObj = effectTrans.gameObject;
                }
            }
            if (eObj == null)
            {
                Transform effectTrans = GameUtils.getChInTrans(man, iSort);
                if (effectTrans != null)
                {
                    eObj = effectTrans.gameObject;
                }
            }
            if (eObj == null)
            {
                return;
            }
            eObj.GetComponent<EffectCtr>().doDes();
        }

        /// <summary>
        /// 增加单次攻击特效
        /// </summary>
        private void addEffectOnce(EffectOnce_Sort iSort)
        {
            if (this.mainGameManger.loading.gameObject.activeSelf)
            {
                return;
            }
        }

        private void checkAttackDone(int iPri)
        {
            
        }
        /// <summary>
        /// 更新杀戮信息
        /// </summary>
        public void updateKillInfo()
        {
            if (bPlayer)
            {

            }
        }

        /// <summary>
        /// 增加玩家击杀
        /// </summary>
        public void doAddKill(Fight killFight, int iSort)
        {
            // The streak counter is not reset here. Every kill from the third on in a streak is
            // announced.
            iContinusKill++;
            if (iContinusKill >= 3)
            {
                this.mainGameManger.doShowLiansha(iContinusKill, iSort, this, killFight);
            }
            if (roleCs.iId == 7)
            {
                // Role 7 with evolve entry 2 awake heals by hitBySelfSpQuick and gains 5
                // iKillAddGongji on each kill of iSort 0.
                if (arrExolveCs[2].bAwake && iSort == 0)
                {
                    doHealthChg(hitBySelfSpQuick);
                    iKillAddGongji += 5;
                }
            }
            iKillNum++;
            // Each living teammate other than the killer within 6 world units gets an assist. The
            // distance is scaled by 100 and compared with 600, so 5.5 units gives 550 and counts.
            for (int i = 0; i < this.mainGameManger.arrPlayerController.Count; i++)
            {
                Fight feTemp = this.mainGameManger.arrPlayerController[i];
                if (!feTemp.bDead && feTemp.iPlayerTeam == iPlayerTeam && feTemp != this)
                {
                    if (castFloatToInt(Vector3.Distance(feTemp.iRealPosition, iRealPosition) * 100) < 600)
                    {
                        feTemp.doAddAsset();
                    }
                }
            }
            iScore += 10;
        }

        /// <summary>
        /// 增加助攻
        /// </summary>
        public void doAddAsset()
        {
            iAssets++;
            updateKillInfo();
        }



        /// <summary>
        /// 显示魔王图标
        /// </summary>
        /// <param name="show"></param>
        public void showMoWang(bool show)
        {
            // Only level 4 fighters show this icon. Own-team fighters use the M_H child and others
            // use M_L, and playerUi must exist.
            if (iLv != 4) { return; }
            bMoWang = show;
            if (iPlayerTeam == this.mainGameManger.iMyTeam)
            {
                playerUi.Find("M_H").gameObject.SetActive(show);
            }
            else
            {
                playerUi.Find("M_L").gameObject.SetActive(show);
            }
        }
        private void OnDestroy()
        {
            // Returns the overhead UI to the pool, because it is not destroyed together with this
            // object.
            if (playerUi != null)
            {
                AppFacade.panelMgr.doDesPoolGameObject(playerUi.gameObject);
            }
        }

        /// <summary>
        /// 更新建筑
        /// </summary>
        /// <param name="bFore">强制更新</param>
        public void doUpdateBuild(bool bFore = false)
        {
            // Copies the role's four build slots. While iHelpNum is nonzero, slot 1 is forced to
            // 5. Only the player refreshes the build and skill icons.
            arrNowBuild[0] = roleCs.arrBuild[0];
            if (this.mainGameManger.iHelpNum == 0)
            {
                arrNowBuild[1] = roleCs.arrBuild[1];
            }
            else
            {
                arrNowBuild[1] = 5;
            }
            arrNowBuild[2] = roleCs.arrBuild[2];
            arrNowBuild[3] = roleCs.arrBuild[3];
            if (bPlayer)
            {
                this.mainGameManger.updateBuildIcon(arrNowBuild);
                updateSkillIcon();
            }
        }
    }
}
