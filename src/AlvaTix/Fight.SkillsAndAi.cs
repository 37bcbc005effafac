/*
 * Handles a fighter's active abilities and related helpers. doUseSkill is the entry point: slot 5
 * fires the mount skill or the hero skill, and any other slot looks up a BuildInfo copy. That copy
 * is then placed as a hand weapon, pet or building, or used as a vehicle, and its cost is charged
 * at the end. Skills and buildings share the arrBuffKey array, the pets list, iBuildNum, and the
 * cooldown and motion counters (iSkillCd, iQuickTimes, iAttackCd). getMoveSp, setHide and
 * PlaySounds read or set that same state. The remaining methods pick a nearby ally, attach an AI
 * component and shut the fighter down.
 */
using UnityEngine;
using System;
namespace AlvaTix
{
    public partial class Fight : GameItemCs
    {
        /// <summary>
        /// Returns false when the action is refused and true when it was carried out. For slot 5 it
        /// also returns true while the skill is still cooling down, without doing anything.
        /// </summary>
        public bool doUseSkill(int iSkillNum, bool bCanWait = true)
        {
            if (bDead)
                return false;
            // Any running hit, tool, knock or charge counter blocks every slot. This includes
            // iQuickTimes, so a skill cannot be fired while a charge or jump from an earlier skill
            // is still moving the fighter.
            if (iBeToolTimes != 0 || iBeAttackTimes != 0 || iQuickTimes > 0 || iBeBdTimes != 0)
                return false;
            if (5 == iSkillNum)//use mount tool
            {
                // A non-zero cooldown makes slot 5 report success without effect, so callers
                // cannot tell a cooldown apart from a real cast by the return value.
                if (iSkillCd != 0)
                    return true;
                // A mount skill takes priority over the hero skill. Once this branch runs it
                // always ends in its own return and never reaches the hero code below.
                if (mountSkill != null)//坐骑技能
                {
                    if (45 == mountSkill.buffKey1)//标记击杀
                    {
                        if (null == attackTarget)
                            return false;
                        GameItemCs item = attackTarget.GetComponent<GameItemCs>();
                        // The awakened second exolve of role 8 passes true to addBiaoji, every
                        // other case passes false.
                        if (8 == roleCs.iId && arrExolveCs[1].bAwake)
                        {
                            item.addBiaoji(true);
                        }
                        else
                        {
                            item.addBiaoji(false);
                        }
                    }
                    // The cooldown is cdTime divided by 10 and then by 0.02, which is the same as
                    // multiplying by 5. For example, cdTime 100 gives 500.
                    iSkillCd = castFloatToInt(mountSkill.cdTime / 10f / 0.02f);
                    // Buff slot 106 shortens the cooldown by that percentage. For example, 500
                    // with a value of 20 becomes 500 * 0.8 = 400.
                    if (arrBuffKey[106] != 0)
                    {
                        iSkillCd = castFloatToInt(iSkillCd * (1 - arrBuffKey[106] / 100f));
                    }
                    iSkillCdMax = iSkillCd;
                    mountSkill.iNowDurTimes = castFloatToInt(mountSkill.time / 10f / 0.02f);
                    // This check and the later buffKey 11, 47 and 48 checks in this branch read
                    // mySkill, the hero skill, not mountSkill.
                    if (mySkill.buffKey1 == 52)
                    {
                        bool use = doCommanderControlPet();
                        if (use)
                        {
                            chgAnim(Animator_Action.SKILL);
                            iAttackCd = 30;
                        }
                        else
                        {
                            // By this point iSkillCd and iNowDurTimes have already been assigned.
                            return false;
                        }
                    }
                    // The string "0" in res means no effect.
                    if (!mountSkill.res.Equals("0"))
                    {
                        addEffect(mountSkill.res);
                    }
                    // Only timed skills add their buffs and are kept in arrSkill. buffKey is
                    // 1-based with 0 meaning none, so key 20 adds to arrBuffKey[19].
                    if (mountSkill.time != 0)
                    {
                        if (mountSkill.buffKey1 != 0)
                            arrBuffKey[mountSkill.buffKey1 - 1] += mountSkill.buffValue1;
                        if (mountSkill.buffKey2 != 0)
                            arrBuffKey[mountSkill.buffKey2 - 1] += mountSkill.buffValue2;
                        arrSkill.Add(mountSkill);
                    }
                    // On a mount, charge uses buff key 20. The hero charge below uses key 10.
                    if (20 == mountSkill.buffKey1 || 20 == mountSkill.buffKey2)//冲锋
                    {
                        vec_move = getSkillDir();
                        iQuickTimes = mountSkill.iNowDurTimes;
                        chgAnim(Animator_Action.SKILL);
                    }
                    if (21 == mountSkill.buffKey1 || 21 == mountSkill.buffKey2)//跳跃
                    {
                        vec_move = getSkillDir();
                        // Predicts the landing point as four times moveSp per tick over the whole
                        // duration. For example, moveSp 10 over 50 ticks moves 2000 units along
                        // vec_move.
                        int iSpeed = moveSp * 2 * 2 * mountSkill.iNowDurTimes;
                        int iNowx = iPosX + castFloatToInt(vec_move.x * iSpeed);
                        int iNowy = iPosY + castFloatToInt(vec_move.y * iSpeed);
                        // bCanCross is false when the predicted landing point hits static
                        // collision, and true otherwise.
                        if (checkStaticStaticColPoint(iNowx, iNowy))
                        {
                            bCanCross = false;
                        }
                        else
                        {
                            bCanCross = true;
                        }
                        iQuickTimes = mountSkill.iNowDurTimes;
                        jumpTime = iQuickTimes;
                        // The initial vertical speed uses the moveSpYAdd value held before this
                        // call, and the line after resets it to 0.007. For example, with 0.007 and
                        // 50 ticks, moveSpY is -0.175.
                        moveSpY = moveSpYAdd * iQuickTimes / 2 * -1;
                        moveSpYAdd = 0.007f;
                        chgAnim(Animator_Action.SKILL);
                    }
                    if (11 == mySkill.buffKey1 || 11 == mySkill.buffKey2)//放出屏障
                    {
                        // Spawns a Trap prefab as a sibling of this fighter and registers it with
                        // the game manager's trap list.
                        TrapCs bar = AppFacade.panelMgr.InitUIPrefebByName("Building/Trap", m_trans.parent).GetComponent<TrapCs>();
                        bar.initSort(0, this);
                        mainGameManger.arrTrapCs.Add(bar);
                    }
                    if (47 == mySkill.buffKey1)//巫医续命
                    {
                        doWuyiAddHp();
                        chgAnim(Animator_Action.SKILL);
                        iAttackCd = 30;
                    }
                    if (48 == mySkill.buffKey1)//天宫医师续命
                    {
                        doGcShiAddHp();
                        chgAnim(Animator_Action.SKILL);
                        iAttackCd = 30;
                    }
                    // Both the mount's and the hero's sounds are requested. PlaySounds may cut the
                    // first off, as it reuses one audio source.
                    PlaySounds(mountSkill.sounds);
                    PlaySounds(mySkill.sounds);
                    return true;
                }
                //英雄技能
                if (45 == mySkill.buffKey1)//标记击杀
                {
                    if (null == attackTarget)
                        return false;
                    GameItemCs item = attackTarget.GetComponent<GameItemCs>();
                    if (8 == roleCs.iId && arrExolveCs[1].bAwake)
                    {
                        item.addBiaoji(true);
                    }
                    else
                    {
                        item.addBiaoji(false);
                    }
                }
                // Skill id 13 toggles its stealth state. When bInShadow is not 1 the fighter is
                // revealed and true is returned at once. When bInShadow is 1 the stealth is
                // entered unless a qizi or a mount is attached. In neither case does this block
                // assign a cooldown.
                if (13 == mySkill.iId)//锐者 隐身
                {
                    if (bInShadow != 1)
                    {
                        setHide(1);
                        doRezheYinshen(false);
                        return true;
                    }
                    else
                    {
                        if (null != qizi)
                        {
                            return false;
                        }
                        if (null != mount)
                        {
                            return false;
                        }
                        doRezheYinshen(true);
                    }
                }
                else
                {
                    // Same conversion and buff-106 reduction as the mount cooldown above.
                    iSkillCd = castFloatToInt(mySkill.cdTime / 10f / 0.02f);
                    if (arrBuffKey[106] != 0)
                    {
                        iSkillCd = castFloatToInt(iSkillCd * (1 - arrBuffKey[106] / 100f));
                    }
                    iSkillCdMax = iSkillCd;
                }
                // When doCommanderControlPet reports failure, the call is refused. The cooldown
                // for non-13 skills has already been set by then.
                if (mySkill.buffKey1 == 52)
                {
                    bool use = doCommanderControlPet();
                    if (use)
                    {
                        chgAnim(Animator_Action.SKILL);
                        iAttackCd = 30;
                    }
                    else
                    {
                        return false;
                    }
                }
                // The duration in ticks uses the same times-5 conversion, for example time 20
                // gives 100 ticks. Later code such as charge reads this field.
                mySkill.iNowDurTimes = castFloatToInt(mySkill.time / 10f / 0.02f);
                if (!mySkill.res.Equals("0"))
                {
                    addEffect(mySkill.res);
                }
                if (mySkill.time != 0)
                {
                    if (mySkill.buffKey1 != 0)
                        arrBuffKey[mySkill.buffKey1 - 1] += mySkill.buffValue1;
                    if (mySkill.buffKey2 != 0)
                        arrBuffKey[mySkill.buffKey2 - 1] += mySkill.buffValue2;
                    arrSkill.Add(mySkill);
                }
                // A charge keeps moving along the skill direction for iNowDurTimes ticks.
                // getMoveSp returns charge speed while iQuickTimes is above zero.
                if (10 == mySkill.buffKey1 || 10 == mySkill.buffKey2)//冲锋
                {
                    vec_move = getSkillDir();
                    iQuickTimes = mySkill.iNowDurTimes;
                    chgAnim(Animator_Action.SKILL);
                }
                if (11 == mySkill.buffKey1 || 11 == mySkill.buffKey2)//放出屏障
                {
                    TrapCs bar = AppFacade.panelMgr.InitUIPrefebByName("Building/Trap", m_trans.parent).GetComponent<TrapCs>();
                    bar.initSort(0, this);
                    mainGameManger.arrTrapCs.Add(bar);
                }
                // The visibility depends on the local viewer's team: allies see a half-transparent
                // fighter (2), while others see it fully hidden (0).
                if (13 == mySkill.buffKey1 || 13 == mySkill.buffKey2)//隐身
                {
                    if (iPlayerTeam == mainGameManger.iMyTeam)
                    {
                        setHide(2);
                    }
                    else
                    {
                        setHide(0);
                    }
                }
                // Heals 300, or 450 for role 1 with its second exolve awakened.
                if (9 == mySkill.iId)//星光恢复血量
                {
                    int iAddHp = 300;
                    if (1 == roleCs.iId && arrExolveCs[1].bAwake)
                    {
                        iAddHp = 450;
                    }
                    doHealthChg(iAddHp);
                }
                if (47 == mySkill.buffKey1)//巫医续命
                {
                    doWuyiAddHp();
                    chgAnim(Animator_Action.SKILL);
                    iAttackCd = 30;
                }
                if (48 == mySkill.buffKey1)//天宫医师续命
                {
                    doGcShiAddHp();
                    chgAnim(Animator_Action.SKILL);
                    iAttackCd = 30;
                }
                // hitSpSlow is compared against a buff key here. On a match, the attack combo
                // counter is also reset to 0.
                if (mySkill.buffKey1 == hitSpSlow)
                {
                    chgAnim(Animator_Action.SKILL);
                    iAttackCd = 30;
                    iAttackTimes = 0;
                }
                PlaySounds(mySkill.sounds);
                return true;
            }
            //建造或使用 使用
            BuildInfo buildInfo = BuildInfo.getBuildInfoByIdCopy(arrNowBuild[iSkillNum - 1], this);
            if (!checkSkillCan(buildInfo))
            {
                return false;
            }
            // A speed of 0 marks items placed or held on foot. Any other speed goes to the vehicle
            // branch further down.
            if (0 == buildInfo.speed)//使用打击类
            {
                // add1 of 2 first shows a Boom object on this fighter's hand, then on the first
                // pet's hand. Once both are shown nothing more is displayed, but the cost at the
                // end is still charged.
                if (2 == buildInfo.add1)
                {
                    if (!bHaveQibao1)
                    {
                        bHaveQibao1 = true;
                        man.GetComponent<WeaponHandPos>().pos2.Find("Boom").gameObject.SetActive(true);
                    }
                    else if (pets.Count != 0 && !bHaveQibao2)
                    {
                        bHaveQibao2 = true;
                        pets[0].transform.Find("Man").GetComponent<WeaponHandPos>().pos2.Find("Boom").gameObject.SetActive(true);
                    }
                }
                else if (3 == buildInfo.add1 || 6 == buildInfo.add1)
                {
                    // add1 6 is only allowed while bChgBuild is the id 55 item. add1 3 and 6 are
                    // both refused while mounted.
                    if (null == bChgBuild || 55 != bChgBuild.iId)//非突击手
                    {
                        if (6 == buildInfo.add1)
                        {
                            return false;
                        }
                    }
                    if (null != mount)
                    {
                        return false;
                    }
                    // The held item is stored as its own fresh copy, and chgWeapon switches to it.
                    handBuild = BuildInfo.getBuildInfoByIdCopy(buildInfo.iId, this);
                    chgWeapon(true);
                }
                else
                {
                    // Pets are capped at 1, or at 2 for role 3 with its second exolve awakened.
                    // Role 13 skips this cap and uses the shared building limit instead.
                    int iPetsMaxNum = 1;
                    if (3 == roleCs.iId && arrExolveCs[1].bAwake)//工程师2
                    {
                        iPetsMaxNum = 2;
                    }
                    if (1 == buildInfo.add1 && 0 == buildInfo.add2 && pets.Count >= iPetsMaxNum && 13 != roleCs.iId)//留影可以召唤多个随从
                    {
                        return false;
                    }
                    if (13 == roleCs.iId)
                    {
                        if (null == pets || pets.Count == 0)
                        {
                            // The building limit is checked before any spawn. For example, with
                            // iBuildNum 4 and buildnum 2, placement fails whenever MAX_BUILD is
                            // below 6.
                            if (iBuildNum + buildInfo.buildnum > Contans.MAX_BUILD)
                            {
                                if (bPlayer)
                                {
                                    mainGameManger.uiPanel.Find("UI/Info_Remind").GetComponent<InfoRemind>().doShowInfo("超出该英雄随从上限");
                                }
                                return false;
                            }
                            else
                            {
                                iBuildNum += buildInfo.buildnum;
                                // The first summon of role 13 becomes a pet with input index -1
                                // and the flag false, so it is not put into arrMoreBuild.
                                GameObject buildObj = AppFacade.panelMgr.InitUIPrefebByName(buildInfo.path, transform.parent, iRealPosition, -1);
                                buildObj.transform.localEulerAngles = new Vector3(0f, -90f, 90f);
                                BuildCs build = buildObj.GetComponent<BuildCs>();
                                build.initInfo(BuildSort.Private, buildInfo, mainGameManger, iPosX, iPosY, -1, this, 1, false);
                                pets.Add(build);
                                if (bPlayer)
                                {
                                    updateSkillIcon();
                                    UpdateCommanderSkillIcon();
                                }
                            }
                        }
                        else
                        {
                            if (iBuildNum + buildInfo.buildnum > Contans.MAX_BUILD)
                            {
                                if (bPlayer)
                                {
                                    mainGameManger.uiPanel.Find("UI/Info_Remind").GetComponent<InfoRemind>().doShowInfo("超出该英雄随从上限");
                                }
                                return false;
                            }
                            else
                            {
                                // Later role 13 summons need a free build spot and are registered
                                // in arrMoreBuild at the index getInputBuildNum gives for the
                                // current position, not in pets.
                                if (!checkBuildCan(null))
                                {
                                    if (bPlayer)
                                    {
                                        mainGameManger.uiPanel.Find("UI/Info_Remind").GetComponent<InfoRemind>().doShowInfo("当前位置建造随从冲突");
                                    }
                                    return false;
                                }
                                iBuildNum += buildInfo.buildnum;
                                GameObject buildObj = AppFacade.panelMgr.InitUIPrefebByName(buildInfo.path, transform.parent, iRealPosition, -1);
                                buildObj.transform.localEulerAngles = new Vector3(0f, -90f, 90f);
                                BuildCs build = buildObj.GetComponent<BuildCs>();
                                int iRealInputNum = mainGameManger.getInputBuildNum(iPosX, iPosY);
                                build.initInfo(BuildSort.Private, buildInfo, mainGameManger, iPosX, iPosY, iRealInputNum, this, 1, true);
                                mainGameManger.arrMoreBuild[iRealInputNum].Add(build);
                            }
                        }
                    }
                    else if (1 != buildInfo.add1 && 1 != buildInfo.add2)
                    {
                        // These are plain buildings: neither add1 nor add2 is 1. They count toward
                        // iBuildNum and need a free spot.
                        if (iBuildNum + buildInfo.buildnum > Contans.MAX_BUILD)
                        {
                            if (bPlayer)
                            {
                                mainGameManger.uiPanel.Find("UI/Info_Remind").GetComponent<InfoRemind>().doShowInfo("超出建筑物上限");
                            }
                            return false;
                        }
                        if (!checkBuildCan(null))
                        {
                            if (bPlayer)
                            {
                                // During help step 9 a blocked placement is replaced by a building
                                // at a fixed spot. Because this path returns false and skips the
                                // shared tail, it charges costs, counts and sound itself.
                                if (9 == mainGameManger.iHelpNum)//亡灵引导
                                {
                                    GameObject buildObj = AppFacade.panelMgr.InitUIPrefebByName(buildInfo.path, transform.parent, new Vector3(1.35f, 1f, 0f), -1);
                                    buildObj.transform.localEulerAngles = new Vector3(0f, -90f, 90f);
                                    BuildCs build = buildObj.GetComponent<BuildCs>();
                                    int iRealInputNum = mainGameManger.getInputBuildNum(-50000, 16500);
                                    build.initInfo(BuildSort.Private, buildInfo, mainGameManger, -50000, 16500, iRealInputNum, this, 1, true);
                                    mainGameManger.arrMoreBuild[iRealInputNum].Add(build);
                                    iBuildNum += buildInfo.buildnum;
                                    costBuildRes(buildInfo);
                                    if (buildInfo.costAdd != 0)
                                    {
                                        arrAllReadyBuild[buildInfo.iId] += 1;
                                    }
                                    PlaySounds(buildInfo.sound1);
                                }
                                else
                                {
                                    mainGameManger.uiPanel.Find("UI/Info_Remind").GetComponent<InfoRemind>().doShowInfo("当前位置建筑物冲突");
                                }
                            }
                            // Every other blocked placement fails without spending anything.
                            return false;
                        }
                        iBuildNum += buildInfo.buildnum;
                        GameObject buildObj2 = AppFacade.panelMgr.InitUIPrefebByName(buildInfo.path, transform.parent, iRealPosition, -1);
                        buildObj2.transform.localEulerAngles = new Vector3(0f, -90f, 90f);
                        BuildCs build2 = buildObj2.GetComponent<BuildCs>();
                        int iRealInputNum2 = mainGameManger.getInputBuildNum(iPosX, iPosY);
                        build2.initInfo(BuildSort.Private, buildInfo, mainGameManger, iPosX, iPosY, iRealInputNum2, this, 1, true);
                        mainGameManger.arrMoreBuild[iRealInputNum2].Add(build2);
                    }
                    else
                    {
                        // In this branch only item id 8 is checked against the building limit.
                        if (8 == buildInfo.iId && iBuildNum + buildInfo.buildnum > Contans.MAX_BUILD)
                        {
                            if (bPlayer)
                            {
                                mainGameManger.uiPanel.Find("UI/Info_Remind").GetComponent<InfoRemind>().doShowInfo("超出建筑物上限");
                            }
                            return false;
                        }
                        if (1 == buildInfo.add1 && 2 == buildInfo.add2)
                        {
                            if (!checkBuildCan(null))
                            {
                                if (bPlayer)
                                {
                                    mainGameManger.uiPanel.Find("UI/Info_Remind").GetComponent<InfoRemind>().doShowInfo("当前位置建筑物冲突");
                                }
                                return false;
                            }
                        }
                        GameObject buildObj = AppFacade.panelMgr.InitUIPrefebByName(buildInfo.path, transform.parent, iRealPosition, -1);
                        buildObj.transform.localEulerAngles = new Vector3(0f, -90f, 90f);
                        BuildCs build = buildObj.GetComponent<BuildCs>();
                        // add1 1 with add2 2 is placed as a counted building in arrMoreBuild.
                        // Other combinations get input index -1, are not counted in iBuildNum and
                        // are not listed there.
                        if (1 == buildInfo.add1 && 2 == buildInfo.add2)
                        {
                            int iRealInputNum = mainGameManger.getInputBuildNum(iPosX, iPosY);
                            build.initInfo(BuildSort.Private, buildInfo, mainGameManger, iPosX, iPosY, iRealInputNum, this, 1, true);
                            iBuildNum += buildInfo.buildnum;
                            mainGameManger.arrMoreBuild[iRealInputNum].Add(build);
                        }
                        else
                        {
                            build.initInfo(BuildSort.Private, buildInfo, mainGameManger, iPosX, iPosY, -1, this, 1, false);
                        }
                        // add1 1 with add2 0 becomes a pet and takes on the owner's current
                        // visibility, except item id 15.
                        if (1 == buildInfo.add1 && 0 == buildInfo.add2)
                        {
                            pets.Add(build);
                            if (bPlayer)
                            {
                                updateSkillIcon();
                            }
                            if (15 != buildInfo.iId)
                            {
                                build.setHide(bInShadow);
                            }
                        }
                    }
                }
            }
            else//载具等
            {
                if (55 == buildInfo.iId)//处决者
                {
                    // Item 55 is a toggle: the first use selects it and changes the model, the
                    // second use undoes it.
                    if (null == bChgBuild)//选中
                    {
                        bChgBuild = buildInfo;
                        chgMan(true);
                        addEffect("Effect/P_Jianzao1");
                        if (bPlayer)
                        {
                            updateSkillIcon();
                        }
                    }
                    else//取消
                    {
                        // Switching back is refused while standing on a static collision point.
                        if (checkStaticStaticColPoint(iPosX, iPosY))
                        {
                            return false;
                        }
                        bChgBuild = null;
                        chgMan(false);
                        addEffect("Effect/P_Jianzao1");
                        if (bPlayer)
                        {
                            updateSkillIcon();
                        }
                    }
                }
                else if (69 == buildInfo.iId)//大火炉
                {
                    // Item 69 sets bChgBuild without any toggle or cancel check.
                    bChgBuild = buildInfo;
                    chgYanMo(true);
                    addEffect("Effect/P_Jianzao1");
                }
                else if (62 == buildInfo.iId)//召唤小龙
                {
                    // Item 62 spawns at longxue's position with input index 100. It goes into
                    // arrOtherBuild and is handed to longxue as a pet, not to this fighter.
                    if (!bCanXiaoLong || null == longxue)
                    {
                        return false;
                    }
                    GameObject xiaolongObj = AppFacade.panelMgr.InitUIPrefebByName(buildInfo.path, transform.parent, longxue.iRealPosition, -1);
                    BuildCs build = xiaolongObj.transform.GetComponent<BuildCs>();
                    build.transform.localEulerAngles = new Vector3(0f, -90f, 90f);
                    build.initInfo(BuildSort.Private, buildInfo, mainGameManger, longxue.iPosX, longxue.iPosY, 100, this, 1, true);
                    mainGameManger.arrOtherBuild.Add(build);
                    longxue.addPet(build);
                }
                else
                {
                    // Any other item is ridden as a mount. It is refused while riding a tower, and
                    // a current mount is dismounted first, so only one is held.
                    if (null != rideTower)
                    {
                        return false;
                    }
                    if (null != mount)
                    {
                        chgMount(false);
                    }
                    // The mount is parented to this fighter's own transform and centred on it
                    // further down.
                    mount = AppFacade.panelMgr.InitUIPrefebByName(buildInfo.path, transform, iRealPosition, -1).transform;
                    if (null != mount.Find("yinying"))
                    {
                        mount.Find("yinying").gameObject.SetActive(false);
                    }
                    mount_anim = mount.GetComponent<Animator>();
                    // Each vehicle id sets a fixed rest angle for its weapon seat. Ids not listed
                    // keep the prefab's angle.
                    if (54 == buildInfo.iId || hitSpSlow == buildInfo.iId || 51 == buildInfo.iId || 56 == buildInfo.iId)//战车
                    {
                        mount.GetComponent<CarPos>().carWeaponPos.localEulerAngles = Vector3.zero;
                    }
                    else if (53 == buildInfo.iId)
                    {
                        mount.GetComponent<CarPos>().carWeaponPos.localEulerAngles = new Vector3(-217.31f, 90f, -90f);
                    }
                    else if (52 == buildInfo.iId)
                    {
                        mount.GetComponent<CarPos>().carWeaponPos.localEulerAngles = new Vector3(-90f, 0f, -90f);
                    }
                    else if (57 == buildInfo.iId)
                    {
                        mount.GetComponent<CarPos>().carWeaponPos.localEulerAngles = new Vector3(-90f, 180f, 0);
                    }
                    else if (60 == buildInfo.iId)
                    {
                        mount.GetComponent<CarPos>().carWeaponPos.localEulerAngles = new Vector3(-90f, 180f, 0);
                    }
                    else if (63 == buildInfo.iId)
                    {
                        mount.GetComponent<CarPos>().carWeaponPos.localEulerAngles = new Vector3(-180f, 180f, 90f);
                    }
                    else if (66 == buildInfo.iId)
                    {
                        mount.GetComponent<CarPos>().carWeaponPos.localEulerAngles = new Vector3(-90f, 180f, 0);
                        mount.transform.Find("effect").gameObject.SetActive(true);
                    }
                    // mountSeat reuses the CarPos weapon point, and iMountHp starts at full.
                    mountSeat = mount.GetComponent<CarPos>().carWeaponPos;
                    mount.localPosition = Vector3.zero;
                    mountInfo = buildInfo;
                    iMountHp = getMaxMountHp();
                    chgMount(true);
                    Rot();
                    // Replays the current action so the new body shows the right animation.
                    chgAnim(nowAction);
                }
            }
            // This shared tail runs only on paths that did not return early. It charges the cost,
            // counts the item in arrAllReadyBuild when costAdd is set, and plays the place sound.
            costBuildRes(buildInfo);
            if (buildInfo.costAdd != 0)
            {
                arrAllReadyBuild[buildInfo.iId] += 1;
            }
            PlaySounds(buildInfo.sound1);
            return true;
        }
        /// <summary>
        /// Returns the nearest living teammate other than itself, or null. Distance is in world
        /// units times 100, so 1.5 units becomes 150.
        /// </summary>
        public Fight getCanHelpPlayer()
        {
            int bestNumber = 65535;
            Fight bestTarget = null;
            for (int i = 0; i < mainGameManger.arrPlayerController.Count; i++)
            {
                Fight tempAttack = mainGameManger.arrPlayerController[i];
                if (!tempAttack.bDead
                    && tempAttack != this
                    && tempAttack.iPlayerTeam == iPlayerTeam)
                {
                    int distance = castFloatToInt(Vector3.Distance(tempAttack.iRealPosition, iRealPosition) * 100);
                    // The target must be closer than both the best so far (starting at 65535) and
                    // hitSpQuickAndLes. With strict less-than, the first of two equal distances is
                    // kept.
                    if (distance < bestNumber && distance < hitSpQuickAndLes)
                    {
                        bestTarget = tempAttack;
                        bestNumber = distance;
                    }
                }
            }
            if (null != bestTarget)
            {
                return bestTarget;
            }
            return null;
        }
        /// <summary>
        /// Every existing entry takes the incoming iTimes, and the new buffer is only appended when
        /// the list is empty.
        /// </summary>
        public void addBuffer(Buffer buffer)
        {
            bool bExits = false;
            for (int i = 0; i < arrBuffer.Count; i++)
            {
                arrBuffer[i].iTimes = buffer.iTimes;
                bExits = true;
            }
            if (!bExits)
            {
                arrBuffer.Add(buffer);
            }
        }
        /// <summary>
        /// Restarts the named state on layers 0 and 1 at time 0, but only when base layer 0 is
        /// already in that state and has advanced past its start.
        /// </summary>
        public void resetAnim(string name)
        {
            AnimatorStateInfo main = man_ani.GetCurrentAnimatorStateInfo(1);
            AnimatorStateInfo bas = man_ani.GetCurrentAnimatorStateInfo(0);
            if (bas.IsName(name) && bas.normalizedTime > 0)
            {
                man_ani.Play(name, 0, 0);
                man_ani.Play(name, 1, 0);
            }
        }
        /// <summary>
        /// While charging, speed is a fixed multiple of moveSp and ignores buffs and slows. For
        /// example, moveSp 100 gives 400, 520 for the awakened role 2 or role 6 cases, and 800
        /// during a tiaoban jump.
        /// </summary>
        public int getMoveSp()
        {
            if (iQuickTimes > 0)//冲锋状态
            {
                if (2 == roleCs.iId && arrExolveCs[1].bAwake && !bTiaobanJump)
                {
                    return castFloatToInt(moveSp * 2 * 2 * 1.3f);
                }
                if (6 == roleCs.iId && arrExolveCs[2].bAwake && !bTiaobanJump)
                {
                    return castFloatToInt(moveSp * 2 * 2 * 1.3f);
                }
                if (bTiaobanJump)
                {
                    return moveSp * 2 * 2 * 2;//越障速度是冲锋2倍
                }
                return moveSp * 2 * 2;//冲锋速度是移动2倍
            }
            // Roles 4 and 9 gain 15% and 20% when their named exolve is awakened.
            int iCmpRate = 0;
            if (4 == roleCs.iId && arrExolveCs[1].bAwake)
            {
                iCmpRate = 15;
            }
            else if (9 == roleCs.iId && arrExolveCs[2].bAwake)
            {
                iCmpRate = 20;
            }
            // Adds the role bonus and buff slots 0, 124 and 181 as percentages. For example,
            // moveSp 100 with 15% and 10% gives 125.
            int iLocalMovesp = castFloatToInt(moveSp * (1 + iCmpRate / 100f + arrBuffKey[0] / 100f + arrBuffKey[124] / 100f + arrBuffKey[181] / 100f));
            float iExjiaSlowRate = 1;
            int iSlowRate = 0;

            // The two slows add together. For example, 20 and 10 give 30, so the factor is 0.7. If
            // they add up to more than 100, the factor turns negative.
            if (iSlowTimes > 0)
            {
                iSlowRate += iSlowXishu;
            }
            if (iSlowByArcherTimes > 0)
            {
                iSlowRate += iSlowByArcherXishu;
            }


            iExjiaSlowRate *= (100 - iSlowRate) / 100f;
            // All flat bonuses are added, then doubled and slowed. For example, 125 with no flat
            // bonus and a 0.7 factor gives 175.
            return castFloatToInt((iLocalMovesp + moveSpAdd + moveSpAddByPet + moveSpAddByTeamPetTimes + moveSpAddTool + moveSpAddBySkill + moveSpAddByRun) * 2 * iExjiaSlowRate);
        }
        /// <summary>
        /// Stores the state in bInShadow and sets _Alpha on body, weapon, extra build and bomb
        /// meshes. Any value other than 0 or 1 is drawn as half-transparent.
        /// </summary>
        public void setHide(int bTrue)//0:隐藏 1:显示 2:半透明
        {
            bInShadow = bTrue;
            if (bTrue == 1)
            {
                manMesh.SetFloat("_Alpha", 1f);
                if (null != weaponCs.weaponMesh)
                {
                    weaponCs.weaponMesh.SetFloat("_Alpha", 1f);
                }
                // The null check is on addBuild, but the material changed is addBuildMesh.
                if (null != addBuild)
                {
                    addBuildMesh.SetFloat("_Alpha", 1f);
                }
                if (null != boomMesh)
                {
                    boomMesh.SetFloat("_Alpha", 1f);
                }
                if (!bDead)
                {
                    chgUIShow(true);
                }
                // Puts the shadow back under the fighter. The hidden branch moves it far off at
                // -1000.
                m_trans.Find("yinying").localPosition = new Vector3(0f, 0f, -0.01f);
                if (null != handBuild && 16 == handBuild.weaponId)
                {
                    man.GetComponent<WeaponHandPos>().otherEff1.gameObject.SetActive(true);
                    man.GetComponent<WeaponHandPos>().otherEff2.gameObject.SetActive(true);
                }
                // Pets get the same state, so summoned units hide and show with their owner.
                if (pets.Count > 0)
                {
                    for (int j = 0; j < pets.Count; j++)
                    {
                        pets[j].setHide(bTrue);
                    }
                }
                // Every child of man whose name contains "P_" is switched along with the fighter.
                for (int i = man.childCount - 1; i >= 0; i--)
                {
                    if (man.GetChild(i).name.IndexOf("P_") != -1)
                    {
                        man.GetChild(i).gameObject.SetActive(true);
                    }
                }
                chgWeaponShow(true);
                return;
            }
            if (bTrue == 0)
            {
                manMesh.SetFloat("_Alpha", 0f);
                if (null != weaponCs.weaponMesh)
                {
                    weaponCs.weaponMesh.SetFloat("_Alpha", 0f);
                }
                if (null != addBuild)
                {
                    addBuildMesh.SetFloat("_Alpha", 0f);
                }
                if (null != boomMesh)
                {
                    boomMesh.SetFloat("_Alpha", 0f);
                }
                // Fully hidden fighters lose their UI even if alive. The visible and half states
                // only restore it when not dead.
                chgUIShow(false);
                m_trans.Find("yinying").localPosition = new Vector3(-1000f, -1000f, -1000f);
                if (pets.Count > 0)
                {
                    for (int j = 0; j < pets.Count; j++)
                    {
                        pets[j].setHide(bTrue);
                    }
                }
                if (null != handBuild && 16 == handBuild.weaponId)
                {
                    man.GetComponent<WeaponHandPos>().otherEff1.gameObject.SetActive(false);
                    man.GetComponent<WeaponHandPos>().otherEff2.gameObject.SetActive(false);
                }
                for (int i = man.childCount - 1; i >= 0; i--)
                {
                    if (man.GetChild(i).name.IndexOf("P_") != -1)
                    {
                        man.GetChild(i).gameObject.SetActive(false);
                    }
                }
                chgWeaponShow(false);
                return;
            }
            // The half-transparent state keeps effects and UI on but does not move the shadow or
            // call chgWeaponShow.
            manMesh.SetFloat("_Alpha", 0.5f);
            if (null != weaponCs.weaponMesh)
            {
                weaponCs.weaponMesh.SetFloat("_Alpha", 0.5f);
            }
            if (null != addBuild)
            {
                addBuildMesh.SetFloat("_Alpha", 0.5f);
            }
            if (null != boomMesh)
            {
                boomMesh.SetFloat("_Alpha", 0.5f);
            }
            if (pets.Count > 0)
            {
                for (int j = 0; j < pets.Count; j++)
                {
                    pets[j].setHide(bTrue);
                }
            }
            if (!bDead)
            {
                chgUIShow(true);
            }
            if (null != handBuild && 16 == handBuild.weaponId)
            {
                man.GetComponent<WeaponHandPos>().otherEff1.gameObject.SetActive(true);
                man.GetComponent<WeaponHandPos>().otherEff2.gameObject.SetActive(true);
            }
            for (int i = man.childCount - 1; i >= 0; i--)
            {
                if (man.GetChild(i).name.IndexOf("P_") != -1)
                {
                    man.GetChild(i).gameObject.SetActive(true);
                }
            }
        }
        public void updateKillMe()
        {
            if (null != killMe)
            {
                if (killMe != this)
                {
                }
            }
        }
        public void setKillMe(Fight fight)
        {
        }
        public void chgToMowang(bool bShow)
        {
        }
        /// <summary>
        /// Adds a new PlayerAi each call, seeded with the manager's shared random. Calling it twice
        /// leaves two components.
        /// </summary>
        public void setAi()
        {
            ai = m_trans.gameObject.AddComponent<PlayerAi>();
            ai.init(mainGameManger.resoureManager.random);
        }
        /// <summary>
        /// Same as above but with the caller's random source.
        /// </summary>
        public void setAi(System.Random aiRandom, bool bInit = true)
        {
            ai = m_trans.gameObject.AddComponent<PlayerAi>();
            ai.init(aiRandom);
        }
        /// <summary>
        /// Deactivates an AI fighter and sets iScore to -1.
        /// </summary>
        public void doAiDes()
        {
            gameObject.SetActive(false);
            bAiDes = true;
            iScore = -1;
        }
        /// <summary>
        /// Deactivates the fighter and clears bDead.
        /// </summary>
        public void doPlayDes()
        {
            gameObject.SetActive(false);
            bDead = false;
        }
        public void doGameEnd()
        {
            // Gives playerUi's object to panelMgr's pool disposal.
            AppFacade.panelMgr.doDesPoolGameObject(playerUi.gameObject);
        }
        /// <summary>
        /// Plays nothing when the sound key is 0 or the loading screen is up. Uses the single
        /// audioSource, so a new clip replaces one that is playing.
        /// </summary>
        public void PlaySounds(string name)
        {
            if (0 == AppFacade.musicMgr.KEY_2)//音效
            {
                return;
            }
            if (mainGameManger.loading.gameObject.activeSelf)
            {
                return;
            }
            // Looping movement sounds are dropped while something plays, so footsteps and wheels
            // do not cut off other clips.
            if (audioSource.isPlaying)
            {
                if (name.Equals(MusicManager.RUN) || name.Equals("chelun") || name.Equals("jumoxingzou") || name.Equals("haiguixingzou") || name.Equals("mati"))
                {
                    return;
                }
            }
            audioSource.volume = 0.3f;
            audioSource.clip = AppFacade.musicMgr.LoadAudioClip(name);
            audioSource.Play();
        }
    }
}
