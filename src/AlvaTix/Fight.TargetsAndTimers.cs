/*
 * Runs the per-tick behaviour of a Fight unit: choosing an attack target, counting down status
 * timers, turning movement input into motion and animation, contact checks against enemies and
 * resources, eating resources and starting attacks. getAttackTarget scans buildings, enemy Fights
 * with their pets, bosses and arrOtherBuild, and leaves a pick in attackTarget and the pick it
 * displaced in attackTarget1. shouldAttack then starts an attack on attackTarget and sets
 * iAttackTimes, which stops getAttackTarget from rescanning until that count runs out. The Update
 * methods count their timers down by one per call and undo the linked effects, colours, animator
 * speed or buffs when a timer reaches zero, so every duration here is measured in calls.
 * SetMoveDir and SetMoveDirByAi only queue a request while iQuickTimes runs, and QuickTimeUpdate
 * applies a queued stop when that period ends. handleColList gathers nearby resources and passes
 * each one to doEat, which credits resources, experience and score.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace AlvaTix
{
    /**
     * 基本对象(存活-人类)
     */
    public partial class Fight : GameItemCs
    {
        /// <summary>
        /// Picks the nearest valid enemy in range as attackTarget, preferring targets with non-zero
        /// bBiaojiTimes, and leaves the pick it displaced last in attackTarget1.
        /// </summary>
        public void getAttackTarget(bool force = false)
        {
            // Unless force is set, a unit scans only when iFrameTimeTime % 9 matches iPlayerId %
            // 9. For example, player 12 scans on frames 3, 12 and 21, which spreads units over
            // nine frames.
            if (!force && mainGameManger.iFrameTimeTime % 9 != iPlayerId % 9)
            {
                return;
            }
            // There is no rescan during an attack, so the target picked before shouldAttack set
            // iAttackTimes stays in place.
            if (iAttackTimes > 0)
            {
                return;
            }
            // iDis holds the scaled distance of the current pick. It starts at 65535 so that any
            // candidate closer than that can win.
            int iDis = 65535;
            // iIndex stays 0 unless some candidate is picked, and the final check uses that to
            // clear both targets. It holds i + 1 or k + 1 from whichever loop made the last pick.
            int iIndex = 0;
            GameItemCs thisTarget = null;
            // Both targets are cleared before scanning, so a target that is now out of range or
            // filtered out is dropped.
            attackTarget = null;
            attackTarget1 = null;
            iDis = 65535;
            int iAttackDis = weaponCs.range;
            // A weaponCs.target of 1 skips this building pass. A value of 2 skips the later pass
            // over enemy Fights, bosses and arrOtherBuild.
            if (weaponCs.target != 1)
            {
                //检测建筑
                List<int> arrCha = mainGameManger.getCanCheckBuild(iPosX, iPosY);
                // Only the arrMoreBuild lists whose indexes getCanCheckBuild returns for iPosX,
                // iPosY are scanned.
                for (int k = 0; k < arrCha.Count; k++)
                {
                    List<BuildCs> arr = mainGameManger.arrMoreBuild[arrCha[k]];
                    for (int i = 0; i < arr.Count; i++)
                    {
                        BuildCs bd = arr[i];
                        // Buildings are skipped when bInShadow is not 1 or bNeedBuild is false.
                        // Enemy Fights get the same bInShadow == 1 test.
                        if (bd.bInShadow != 1 || bd.bNeedBuild == false)
                        {
                            continue;
                        }
                        // Unowned buildings (belongFight null) stay candidates. Owned ones are
                        // skipped when their owner is on this unit's team.
                        if (bd.belongFight != null)
                        {
                            if (bd.belongFight.iPlayerTeam == iPlayerTeam)
                            {
                                continue;
                            }
                        }
                        int iAttackDisAdd = 0;
                        // Weapons with range above 10 use their range as is. Shorter-range weapons
                        // add the target's iBeAttackDis: range 8 against iBeAttackDis 5 accepts
                        // scaled distances up to 12. Every target kind below repeats this rule.
                        if (weaponCs.range > 10)
                        {
                            iAttackDisAdd = 0;
                        }
                        else
                        {
                            iAttackDisAdd = bd.iBeAttackDis;
                        }
                        // Distances are the world distance times 10, made an int by
                        // castFloatToInt, so a world distance of 0.5 becomes 5.
                        int iTmpDis = GameItemCs.castFloatToInt(Vector3.Distance(bd.iRealPosition, iRealPosition) * 10f);
                        if (iTmpDis >= (weaponCs.range + iAttackDisAdd))
                        {
                            continue;
                        }
                        // Every target kind uses the same selection rule. A candidate with
                        // non-zero bBiaojiTimes replaces an unmarked pick even if it is farther.
                        // An unmarked candidate never replaces a marked pick. Otherwise the
                        // strictly nearer one wins, so at equal distance the earlier-scanned
                        // target stays.
                        bool change = false;
                        if (attackTarget != null)
                        {
                            // thisTarget is always set together with attackTarget, so it is
                            // non-null whenever attackTarget is.
                            if (bd.bBiaojiTimes != 0 && thisTarget.bBiaojiTimes == 0)
                            {
                                change = true;
                            }
                            else if (bd.bBiaojiTimes == 0 && thisTarget.bBiaojiTimes != 0)
                            {
                                continue;
                            }
                            else
                            {
                                if (iTmpDis < iDis)
                                {
                                    change = true;
                                }
                            }
                        }
                        else if (iTmpDis < iDis)
                        {
                            change = true;
                        }
                        if (change)
                        {
                            // iDis takes the winner's distance even when a marked target won while
                            // farther away. For example, an unmarked pick at 30 followed by a
                            // marked one at 50 leaves iDis at 50, and later unmarked candidates
                            // must beat 50.
                            iDis = iTmpDis;
                            iIndex = i + 1;
                            // The displaced pick becomes attackTarget1, so attackTarget1 holds the
                            // pick made just before the final one, not necessarily the second
                            // nearest.
                            if (attackTarget != null)
                            {
                                attackTarget1 = attackTarget;
                            }
                            attackTarget = bd.m_trans;
                            thisTarget = bd;
                        }
                    }
                }
            }
            // This enemy pass covers Fights with their pets, then bosses, then arrOtherBuild.
            if (weaponCs.target != 2)
            {
                //敌方Fight
                for (int i = 0; i < mainGameManger.arrPlayerController.Count; i++)
                {
                    Fight fg = mainGameManger.arrPlayerController[i];
                    // Enemy Fights are skipped when they are dead, not at bInShadow 1, this unit
                    // itself or on this team. Their pets are reached only through this check.
                    if (fg.bInShadow != 1 || fg.bDead)
                    {
                        continue;
                    }
                    if (fg == this)
                    {
                        continue;
                    }
                    if (fg.iPlayerTeam == iPlayerTeam)
                    {
                        continue;
                    }
                    int iAttackDisAdd = 0;
                    if (weaponCs.range > 10)
                    {
                        iAttackDisAdd = 0;
                    }
                    else
                    {
                        // The range bonus used for the pets below is the owner Fight's
                        // iBeAttackDis, not the pet's.
                        iAttackDisAdd = fg.iBeAttackDis;
                    }
                    //检测宠物
                    if (fg.pets.Count != 0)
                    {
                        // Pets are scanned before their owner, with no shadow or team test of
                        // their own.
                        for (int j = 0; j < fg.pets.Count; j++)
                        {
                            BuildCs bc = fg.pets[j];
                            int iTmpDis = GameItemCs.castFloatToInt(Vector3.Distance(bc.iRealPosition, iRealPosition) * 10f);
                            if (iTmpDis >= (weaponCs.range + iAttackDisAdd))
                            {
                                continue;
                            }
                            bool change = false;
                            if (attackTarget != null)
                            {
                                if (bc.bBiaojiTimes != 0 && thisTarget.bBiaojiTimes == 0)
                                {
                                    change = true;
                                }
                                else if (bc.bBiaojiTimes == 0 && thisTarget.bBiaojiTimes != 0)
                                {
                                    continue;
                                }
                                else
                                {
                                    if (iTmpDis < iDis)
                                    {
                                        change = true;
                                    }
                                }
                            }
                            else if (iTmpDis < iDis)
                            {
                                change = true;
                            }
                            if (change)
                            {
                                iDis = iTmpDis;
                                // iIndex stores the owner's index i. In this method iIndex is only
                                // compared with 0.
                                iIndex = i + 1;
                                if (attackTarget != null)
                                {
                                    attackTarget1 = attackTarget;
                                }
                                attackTarget = bc.m_trans;
                                thisTarget = bc;
                            }
                        }
                    }

                    // Unlike buildings and pets, a Fight (and a boss below) must already be nearer
                    // than iDis before the selection rule runs. A marked Fight farther than the
                    // current pick therefore cannot take over.
                    int iFightDis = GameItemCs.castFloatToInt(Vector3.Distance(fg.iRealPosition, iRealPosition) * 10f);
                    if (iFightDis < iDis && iFightDis < (weaponCs.range + iAttackDisAdd))
                    {
                        // A Fight with rideTower set is never picked. The continue only ends this
                        // Fight's turn, since nothing follows it in the loop body.
                        if (fg.rideTower != null)
                        {
                            continue;
                        }
                        bool change = false;
                        if (attackTarget != null)
                        {
                            if (fg.bBiaojiTimes != 0 && thisTarget.bBiaojiTimes == 0)
                            {
                                change = true;
                            }
                            else if (fg.bBiaojiTimes == 0 && thisTarget.bBiaojiTimes != 0)
                            {
                                continue;
                            }
                            else
                            {
                                if (iFightDis < iDis)
                                {
                                    change = true;
                                }
                            }
                        }
                        else if (iFightDis < iDis)
                        {
                            change = true;
                        }
                        if (change)
                        {
                            iDis = iFightDis;
                            iIndex = i + 1;
                            if (attackTarget != null)
                            {
                                attackTarget1 = attackTarget;
                            }
                            attackTarget = fg.m_trans;
                            thisTarget = fg;
                        }
                    }
                }
                //敌方Boss
                for(int i = 0; i < mainGameManger.arrBoss.Count; i++)
                {
                    BossManager bm = mainGameManger.arrBoss[i];
                    // Only bosses with bWasBorn true are considered.
                    if(bm.bWasBorn)
                    {
                        int iAttackDisAdd = 0;
                        if (weaponCs.range > 10)
                        {
                            iAttackDisAdd = 0;
                        }
                        else
                        {
                            iAttackDisAdd = bm.iBeAttackDis;
                        }
                        int iTmpDis = GameItemCs.castFloatToInt(Vector3.Distance(bm.iRealPosition, iRealPosition) * 10f);
                        if (iTmpDis < iDis && iTmpDis < (weaponCs.range + iAttackDisAdd))
                        {
                            bool change = false;
                            if (attackTarget != null)
                            {
                                if (bm.bBiaojiTimes != 0 && thisTarget.bBiaojiTimes == 0)
                                {
                                    change = true;
                                }
                                else if (bm.bBiaojiTimes == 0 && thisTarget.bBiaojiTimes != 0)
                                {
                                    continue;
                                }
                                else
                                {
                                    if (iTmpDis < iDis)
                                    {
                                        change = true;
                                    }
                                }
                            }
                            else if (iTmpDis < iDis)
                            {
                                change = true;
                            }
                            if (change)
                            {
                                iDis = iTmpDis;
                                iIndex = i + 1;
                                if (attackTarget != null)
                                {
                                    attackTarget1 = attackTarget;
                                }
                                // iIndex - 1 equals i here, so this is bm.m_trans.
                                attackTarget = mainGameManger.arrBoss[iIndex - 1].m_trans;
                                thisTarget = bm;
                            }
                        }
                    }
                }
                // arrOtherBuild gets the same filters and selection rule as the arrMoreBuild
                // lists. It is scanned in full, and only when weaponCs.target is not 2.
                for (int k = 0; k < mainGameManger.arrOtherBuild.Count; k++)
                {
                    BuildCs bd = mainGameManger.arrOtherBuild[k];
                    if (bd.bInShadow != 1 || bd.bNeedBuild == false)
                    {
                        continue;
                    }
                    if (bd.belongFight != null)
                    {
                        if (bd.belongFight.iPlayerTeam == iPlayerTeam)
                        {
                            continue;
                        }
                    }
                    int iAttackDisAdd = 0;
                    if (weaponCs.range > 10)
                    {
                        iAttackDisAdd = 0;
                    }
                    else
                    {
                        iAttackDisAdd = bd.iBeAttackDis;
                    }
                    int iTmpDis = GameItemCs.castFloatToInt(Vector3.Distance(bd.iRealPosition, iRealPosition) * 10f);
                    if (iTmpDis >= (weaponCs.range + iAttackDisAdd))
                    {
                        continue;
                    }
                    bool change = false;
                    if (attackTarget != null)
                    {
                        if (bd.bBiaojiTimes != 0 && thisTarget.bBiaojiTimes == 0)
                        {
                            change = true;
                        }
                        else if (bd.bBiaojiTimes == 0 && thisTarget.bBiaojiTimes != 0)
                        {
                            continue;
                        }
                        else
                        {
                            if (iTmpDis < iDis)
                            {
                                change = true;
                            }
                        }
                    }
                    else if (iTmpDis < iDis)
                    {
                        change = true;
                    }
                    if (change)
                    {
                        iDis = iTmpDis;
                        iIndex = k + 1;
                        if (attackTarget != null)
                        {
                            attackTarget1 = attackTarget;
                        }
                        attackTarget = mainGameManger.arrOtherBuild[iIndex - 1].m_trans;
                        thisTarget = bd;
                    }
                }
            }
            // No pass made a pick, so both targets stay null from the reset at the start.
            if (iIndex == 0)
            {
                attackTarget = null;
                attackTarget1 = null;
            }
        }

        /// <summary>
        /// Counts iBeAttackTimes and iCanNotAttackTimes down by one per call. shouldAttack refuses
        /// to start an attack while either is non-zero.
        /// </summary>
        public void BeAttackUpdate()
        {
            if (iBeAttackTimes > 0)
            {
                iBeAttackTimes--;
                // Any attack in progress is cancelled on every tick of the count: the combo state
                // is reset and the animator state is set to 0.
                if (iAttackTimes != 0)
                {
                    iAttackTimes = 0;
                    bComb = false;
                    iAttackCombTimes = 0;
                    man_ani.SetInteger("state", 0);
                }
                // P_yun is removed on the tick the countdown reaches 0.
                if (iBeAttackTimes == 0)
                {
                    delEffect("Effect/P_yun");
                }
            }
            if (iCanNotAttackTimes > 0)
            {
                iCanNotAttackTimes--;
            }
        }

        /// <summary>
        /// Counts iBeToolTimes and iBeBdTimes down by one per call, and both block shouldAttack
        /// while non-zero. When iBeBdTimes reaches 0, the body animator speed is set back to 1.
        /// </summary>
        public void BeToolUpdate()
        {
            if (iBeToolTimes > 0)
            {
                iBeToolTimes--;
            }

            if (iBeBdTimes > 0)
            {
                iBeBdTimes--;
                if (iBeBdTimes == 0)
                {
                    man_ani.speed = 1;
                }
            }
        }

        public void BeWudiUpdate()
        {
            if (iWudiTimes > 0)
            {
                iWudiTimes--;

                {
                    // iWudiTimes / 3 % 2 switches every three ticks. Counts 5, 4 and 3 give 0.7
                    // grey, and 2 and 1 give white, so the body flashes while the timer runs.
                    if (iWudiTimes / 3 % 2 == 0)
                    {
                        manMesh.SetColor("_Color", Color.white);
                    }
                    else
                    {
                        manMesh.SetColor("_Color", new Color(0.7f, 0.7f, 0.7f, 1));
                    }
                }

                // On reaching 0, the white set just above on the same tick is overwritten, so the
                // colour ends at 0.7 grey.
                if (iWudiTimes == 0)
                {
                    manMesh.SetColor("_Color", new Color(0.7f, 0.7f, 0.7f, 1));
                }
            }

            // _Value1 follows iHitEffectTimes * 0.1 while the count is above 1, so counts 5 down
            // to 2 give 0.5 down to 0.2. The last tick leaves 0.2 in place, then sets 0 when the
            // count reaches 0.
            if (iHitEffectTimes > 0)
            {
                if (iHitEffectTimes > 1)
                {
                    manMesh.SetFloat("_Value1", iHitEffectTimes * 0.1f);
                }
                iHitEffectTimes--;
                if (iHitEffectTimes == 0)
                {
                    manMesh.SetFloat("_Value1", 0);
                }

            }
        }

        /// <summary>
        /// Runs the per-tick countdowns for iQuickTimes, jumps, slows, iCanNotInShadow, the run
        /// speed bonus and several cooldowns. Most of these drop by one and clear their linked
        /// state on reaching 0.
        /// </summary>
        public void QuickTimeUpdate()
        {
            if (iQuickTimes > 0)
            {
                iQuickTimes--;
                // This is the end of the iQuickTimes period. A stop requested through
                // SetMoveDir(0) while it ran was stored in bStop and is applied now. SetMoveDir
                // takes its normal path because iQuickTimes is already 0.
                if (iQuickTimes == 0)
                {
                    iQuickLockTimes = 0;
                    if (bStop)
                    {
                        bStop = false;
                        SetMoveDir(0);
                    }
                    // Role 2 with arrExolveCs[0] awake gets a SkillItem with iNowDurTimes 150 that
                    // adds hitSpSlow to buff key 3. That key is stored at arrBuffKey[2], since
                    // buffKey1 - 1 is the array index.
                    if(roleCs.iId == 2 && arrExolveCs[0].bAwake)
                    {
                        SkillItem si = new SkillItem();
                        si.iNowDurTimes = 150;
                        si.buffKey1 = 3;
                        si.buffValue1 = hitSpSlow;
                        si.res = "0";
                        arrSkill.Add(si);
                        arrBuffKey[si.buffKey1-1]+=si.buffValue1;
                    }
                    // Ending a bTiaobanJump also stops both real and display movement.
                    if(bTiaobanJump)
                    {
                        bTiaobanJump = false;
                        move = false;
                        bShowMove = false;
                    }
                    chgAnim(Animator_Action.STAND);
                }
            }
            // During a jump, moveSpY grows by moveSpYAdd each tick and is added to the local z of
            // mount if there is one, otherwise of man.
            if (jumpTime > 0)
            {
                if (moveSpY != 0)
                {
                    moveSpY += moveSpYAdd;
                    if (mount != null)
                    {
                        mount.localPosition += new Vector3(0, 0, moveSpY);
                    }
                    else
                    {
                        man.localPosition += new Vector3(0, 0, moveSpY);
                    }
                }
                // Any local z above 0 resets the whole local position, x and y included, to zero,
                // so the offset never stays on the positive side.
                if (mount != null)
                {
                    if (mount.localPosition.z > 0)
                    {
                        mount.localPosition = Vector3.zero;
                    }
                }
                else
                {
                    if (man.localPosition.z > 0)
                    {
                        man.localPosition = Vector3.zero;
                    }
                }
                jumpTime--;
                // When the jump ends, bCanCross is cleared and role 6 triggers doOtherSkll(22).
                if (jumpTime == 0)
                {
                    bCanCross = false;
                    if (roleCs.iId == 6)
                    {
                        doOtherSkll(22);
                    }
                }
            }
            if (iXingXingJumpCd != 0)
            {
                iXingXingJumpCd--;
            }
            // The two slow timers share the P_jiansu effect, which is removed only when both are
            // 0, by whichever timer ends last.
            if (iSlowTimes > 0)
            {
                iSlowTimes--;
                if (iSlowTimes == 0 && iSlowByArcherTimes == 0)
                {
                    delEffect("Effect/P_jiansu");
                }
            }
            if (iSlowByArcherTimes > 0)
            {
                iSlowByArcherTimes--;
                if (iSlowByArcherTimes == 0 && iSlowTimes == 0)
                {
                    delEffect("Effect/P_jiansu");
                }
            }
            if (iCanNotInShadow > 0)
            {
                iCanNotInShadow--;
            }
            // moveSpAddByRun is cleared when its timer reaches 0.
            if (moveSpAddByRunTimes > 0)
            {
                moveSpAddByRunTimes--;
                if (moveSpAddByRunTimes == 0)
                {
                    moveSpAddByRun = 0;
                }
            }

            if(iTiaobanCdTimes > 0)
            {
                iTiaobanCdTimes--;
            }
        }

        /// <summary>
        /// Decrements every buffer's iTimes and removes those at 0. The loop runs backward, so
        /// removing arrBuffer[i - 1] does not shift entries still to be visited. A buffer added
        /// with iTimes 0 is removed on the next call, while one with negative iTimes is neither
        /// decremented nor removed.
        /// </summary>
        public void BufferUpdate()
        {
            for (int i = arrBuffer.Count; i > 0; i--)
            {
                Buffer b = arrBuffer[i - 1];
                {
                    if (b.iTimes > 0)
                    {
                        b.iTimes--;
                    }
                }
                {
                    if (b.iTimes == 0)
                    {
                        arrBuffer.Remove(b);
                    }
                }
            }
        }

        /// <summary>
        /// iHealthTimes drives a heal of 4% of max HP, rounded up, on each tick where the remaining
        /// count is a multiple of 10, skipped at full HP. For example, max HP 260 heals 11, from
        /// 10.4 rounded up.
        /// </summary>
        public void HealthTimeUpdate()
        {
            if (iHealthTimes > 0)
            {
                iHealthTimes--;
                // iHealthTimesTool is decremented here and again below, so it can fall by two per
                // tick while iHealthTimes runs.
                iHealthTimesTool--;
                if (iHealthTimes % 10 == 0)
                {
                    if (iHp < getMaxHp())
                    {
                        doHealthChg(Mathf.CeilToInt(getMaxHp() * 0.04f));
                    }
                }
            }
            // P_huixue is removed only when this second decrement brings iHealthTimesTool to 0.
            if (iHealthTimesTool > 0)
            {
                iHealthTimesTool--;
                if (iHealthTimesTool == 0)
                {
                    delEffect("Effect/P_huixue");
                }
            }
            // Passive regeneration: iAddHpTimes counts every call, and the heal fires once in 60
            // calls, when the count mod 60 is 59, only while alive and with iDuTimes at 0. There
            // is no full-HP test here.
            iAddHpTimes++;
            if (iAddHpTimes % 60 == 59 && iDuTimes == 0 && bDead == false)
            {
                // Role 3 with arrExolveCs[2] awake and role 6 with arrExolveCs[0] awake regain 2%
                // of max HP, and all others 1%. Max HP 500 gives 10 or 5.
                if (roleCs.iId == 3 && arrExolveCs[2].bAwake)
                {
                    doHealthChg(castFloatToInt(getMaxHp() * 0.02f));
                }
                else if (roleCs.iId == 6 && arrExolveCs[0].bAwake)
                {
                    doHealthChg(castFloatToInt(getMaxHp() * 0.02f));
                }
                else
                {
                    doHealthChg(castFloatToInt(getMaxHp() * 0.01f));
                }
                updateHealth(false);
            }
        }

        /// <summary>
        /// Drives the movement animation and trails from move. While moving, animator speed 0.02
        /// goes to mount_anim when the mount has run_anim 1, otherwise to man_ani, except during a
        /// bTiaobanJump.
        /// </summary>
        private void MoveAct()
        {
            if (move)
            {
                if (!bTiaobanJump)
                {
                    if (mount != null && mountInfo.run_anim == 1)
                    {
                        mount_anim.SetFloat("speed", 0.02f);
                    }
                    else
                    {
                        man_ani.SetFloat("speed", 0.02f);
                    }
                }
                checkQiziAnim(true);

                // Trails show only while bInShadow is not 0. With a mount, only the mount's trail
                // shows and its tires turn.
                if (bInShadow != 0)
                {
                    if (mount != null)
                    {
                        mount.Find("Trail").gameObject.SetActive(true);
                        man.Find("Trail").gameObject.SetActive(false);
                        Transform tire1 = mount.Find("Car/tire1");
                        Transform tire2 = mount.Find("Car/tire2");
                        if (tire1 != null)
                        {
                            // The tire angle is -(moveSp / 2) / 0.15 radians converted to degrees,
                            // that is, an arc of moveSp / 2 on radius 0.15. moveSp 0.3 turns the
                            // tires about -57.3 degrees per call.
                            tire1.Rotate(Vector3.forward, -moveSp / 2 * 180 / 0.15f / 3.1415927f, Space.Self);
                        }
                        if (tire2 != null)
                        {
                            tire2.Rotate(Vector3.forward, -moveSp / 2 * 180 / 0.15f / 3.1415927f, Space.Self);
                        }
                    }
                    else
                    {
                        man.Find("Trail").gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (mount != null)
                    {
                        mount.Find("Trail").gameObject.SetActive(false);
                    }
                    man.Find("Trail").gameObject.SetActive(false);
                }

            }
            else
            {

                // When stopped, man_ani speed is always zeroed, but mount_anim only when the mount
                // uses run_anim 1, matching the branch that set it.
                man_ani.SetFloat("speed", 0);
                if (mount != null && mountInfo.run_anim == 1)
                {
                    mount_anim.SetFloat("speed", 0);
                }
                checkQiziAnim(false);
                if (mount != null)
                {
                    mount.Find("Trail").gameObject.SetActive(false);
                }
                man.Find("Trail").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Animates from bShowMove the same way MoveAct does from move, without trails.
        /// </summary>
        private void ShowMoveAct()
        {
            if (bShowMove)
            {
                if (!bTiaobanJump)
                {
                    if (mount != null && mountInfo.run_anim == 1)
                    {
                        mount_anim.SetFloat("speed", 0.02f);
                    }
                    else
                    {
                        man_ani.SetFloat("speed", 0.02f);
                    }
                }
                checkQiziAnim(true);
            }
            else
            {
                man_ani.SetFloat("speed", 0);
                if (mount != null && mountInfo.run_anim == 1)
                {
                    mount_anim.SetFloat("speed", 0);
                }
                checkQiziAnim(false);
            }
            // If the transform's local position is more than 2 units from iRealPosition,
            // resetLocalPos is called.
            if(Vector3.Distance(m_trans.localPosition,iRealPosition) > 2)
            {
                resetLocalPos();
            }

        }

        /// <summary>
        /// Sets bShowMove and bShowMoveDir from an angle. It is ignored while iQuickTimes runs,
        /// when dead, or when bAiDes is set. An angle of 0 means stop.
        /// </summary>
        public void SetShowMoveDir(int iAngle)
        {		
            if (iQuickTimes != 0 || bDead || bAiDes)
            {
                return;
            }
            if (iAngle == 0)
            {
                bShowMove = false;
                bShowMoveDir = Vector3.zero;
                man_ani.SetFloat("speed", 0);
                checkQiziAnim(false);
            }
            else
            {
                // The angle turns the up vector (0,1,0) about -z, which is clockwise: 90 gives
                // (1,0,0) and 180 gives about (0,-1,0). Straight up needs 360, since 0 is the stop
                // value.
                Vector3 v = new Vector3(0, 1, 0);
                Vector3 moveToVc = Quaternion.AngleAxis(iAngle, new Vector3(0, 0, -1)) * v;
                // x and y are cut to four decimals through castFloatToInt, so 45 degrees gives
                // 0.7071 for both.
                moveToVc = new Vector3(castFloatToInt(moveToVc.x * 10000) / 10000f, castFloatToInt(moveToVc.y * 10000) / 10000f, moveToVc.z);
                bShowMove = true;
                bShowMoveDir = moveToVc;
            }
        }

        /// <summary>
        /// Applies a movement angle from input. It is ignored until bFirstBorn is set. On a tower,
        /// input is dropped while iRideCd runs; otherwise the unit first dismounts through
        /// chgOnTower(false, null).
        /// </summary>
        public void SetMoveDir(int iAngle)
        {
            if (bFirstBorn == false)
            {
                return;
            }
            if (rideTower != null)
            {
                if (iRideCd == 0)
                {
                    chgOnTower(false, null);
                }
                else
                {
                    return;
                }
            }
            // While iQuickTimes runs, the request is only queued. An angle of 0 sets bStop, which
            // QuickTimeUpdate applies when the period ends. Any other angle is stored in bNextDir
            // with bHaveNextDir set.
            if (iQuickTimes != 0)
            {
                if (iAngle == 0)
                {
                    bStop = true;
                    bNextDir = Vector3.zero;
                    bHaveNextDir = false;
                }
                else
                {
                    Vector3 v = new Vector3(0, 1, 0);
                    Vector3 moveToVc = Quaternion.AngleAxis(iAngle, new Vector3(0, 0, -1)) * v;
                    moveToVc = new Vector3(castFloatToInt(moveToVc.x * 10000) / 10000f, castFloatToInt(moveToVc.y * 10000) / 10000f, moveToVc.z);
                    bNextDir = moveToVc;
                    bHaveNextDir = true;
                }
            }
            else
            {
                // Outside that period, any queued direction is dropped before the new one applies.
                bNextDir = Vector3.zero;
                bHaveNextDir = false;
                if (iAngle == 0)
                {
                    move = false;
                    vec_move = Vector3.zero;
                    man_ani.SetFloat("speed", 0);
                    checkQiziAnim(false);
                    // For the player, stopping also stops display movement through
                    // SetShowMoveDir(0).
                    if (bPlayer)
                    {
                        SetShowMoveDir(iAngle);
                    }
                }
                else
                {
                    // The same clockwise angle and four-decimal rounding as in SetShowMoveDir
                    // apply here.
                    Vector3 v = new Vector3(0, 1, 0);
                    Vector3 moveToVc = Quaternion.AngleAxis(iAngle, new Vector3(0, 0, -1)) * v;
                    moveToVc = new Vector3(castFloatToInt(moveToVc.x * 10000) / 10000f, castFloatToInt(moveToVc.y * 10000) / 10000f, moveToVc.z);
                    move = true;
                    vec_move = moveToVc;
                }
            }
        }

        /// <summary>
        /// Uses the same queueing as SetMoveDir but takes a ready vector, with no bFirstBorn, tower
        /// or rounding steps. A zero vector is not a stop here: it sets move true with vec_move
        /// zero.
        /// </summary>
        public void SetMoveDirByAi(Vector3 moveToVc)
        {
            if (iQuickTimes != 0)
            {
                bNextDir = moveToVc;
                bHaveNextDir = true;
            }
            else
            {
                bNextDir = Vector3.zero;
                bHaveNextDir = false;
                move = true;
                vec_move = moveToVc;
            }

        }

        /// <summary>
        /// Runs the per-tick contact checks: charge and bomb hits on nearby enemy Fights, then
        /// resource pickup and the qizi catch while alive, and finally the periodic resource
        /// income.
        /// </summary>
        public void handleColList()
        {
            {
                {
                    //判断冲锋技能撞到人
                    if (bHaveQibao1 || iQuickTimes > 0 && roleCs.iId == 1)
                    {
                        // The guard reads as bHaveQibao1 || (iQuickTimes > 0 && roleCs.iId == 1),
                        // because && binds tighter than ||. Both hits below need a live enemy with
                        // getDistanceByVe2 below 5000.
                        for (int i = 0; i < mainGameManger.arrPlayerController.Count; i++)
                        {
                            Fight fg = mainGameManger.arrPlayerController[i];
                            if (fg != this && !fg.bDead && fg.iPlayerTeam != iPlayerTeam)
                            {
                                int iDis = getDistanceByVe2(fg, this);
                                if (iDis < 5000)
                                {
                                    // This test does not re-check roleCs.iId, so when the guard
                                    // passed on bHaveQibao1, any role inside iQuickTimes also
                                    // knocks back. Enemies whose iBeAttackTimes is already set are
                                    // skipped. The knock direction points from this unit to the
                                    // enemy, rounded to four decimals.
                                    if (iQuickTimes > 0 && fg.iBeAttackTimes == 0)
                                    {
                                        Vector3 v = (fg.iRealPosition - iRealPosition);
                                        v = v.normalized;
                                        v = new Vector3(castFloatToInt(v.x * 10000) / 10000f, castFloatToInt(v.y * 10000) / 10000f, v.z);
                                        fg.beAttackBySkill(0, v, this);
                                    }
                                    if (bHaveQibao1)
                                    {
                                        // A bomb hits only an enemy with addBuild null, as build
                                        // info 10. The pet's bomb (pets[0], bHaveQibao2) is used
                                        // before this unit's own, and each use hides its Boom
                                        // object and clears its flag. Two enemies in range on one
                                        // tick can therefore each take one bomb: the first takes
                                        // the pet's, the second this unit's.
                                        if (fg.addBuild == null)
                                        {
                                            if (pets.Count > 0 && bHaveQibao2)
                                            {
                                                bHaveQibao2 = false;
                                                pets[0].m_trans.Find("Man").GetComponent<WeaponHandPos>().pos2.Find("Boom").gameObject.SetActive(false);
                                                fg.beAttackByOtherBuild(BuildInfo.getBuildInfoByIdCopy(10, null), this);
                                            }
                                            else if (bHaveQibao1)
                                            {
                                                bHaveQibao1 = false;
                                                man.GetComponent<WeaponHandPos>().pos2.Find("Boom").gameObject.SetActive(false);
                                                fg.beAttackByOtherBuild(BuildInfo.getBuildInfoByIdCopy(10, null), this);
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
                if (!bDead)
                {
                    //检测资源收集
                    int iFindRes = 0;
                    // Resources are gathered into arrFindRes first and eaten only after both
                    // factory scans.
                    List<Res> arrFindRes = new List<Res>();
                    for (int i = 0; i < mainGameManger.resoureManager.arrBdfMgr.Count; i++)
                    {
                        BaoDianFactory mgf = mainGameManger.resoureManager.arrBdfMgr[i];
                        // A BaoDianFactory's list is scanned only when the factory is within 8000.
                        // Its resources are then taken within (iEatDis + iAddEatDis) * 150, so 10
                        // + 2 gives 1800.
                        int iPosDis = castFloatToInt(Vector2.Distance(new Vector2(iPosX, iPosY), new Vector2(mgf.iPosX, mgf.iPosY)));
                        if (iPosDis <= 8000)
                        {
                            iFindRes++;
                            for (int j = 0; j < mgf.arrResList.Count; j++)
                            {
                                Res res = mgf.arrResList[j];
                                int iDis = castFloatToInt(Vector2.Distance(new Vector2(iPosX, iPosY), new Vector2(res.iResPosX, res.iResPosY)));
                                if (iDis <= (iEatDis + iAddEatDis) * 150)
                                {
                                    arrFindRes.Add(res);
                                }
                            }
                        }
                    }
                    for (int i = 0; i < mainGameManger.resoureManager.arrMgfMgr.Count; i++)
                    {
                        MoGuFactory mgf = mainGameManger.resoureManager.arrMgfMgr[i];
                        int iPosDis = castFloatToInt(Vector2.Distance(new Vector2(iPosX, iPosY), new Vector2(mgf.iPosX, mgf.iPosY)));
                        // MoGuFactory uses a 20000 factory radius and filters on canEat while
                        // gathering. BaoDianFactory resources get that test only at eat time.
                        if (iPosDis <= 20000)
                        {
                            iFindRes++;
                            for (int j = 0; j < mgf.arrResList.Count; j++)
                            {
                                Res res = mgf.arrResList[j];
                                if (res.canEat)
                                {
                                    int iDis = castFloatToInt(Vector2.Distance(new Vector2(iPosX, iPosY), new Vector2(res.iResPosX, res.iResPosY)));
                                    if (iDis <= (iEatDis + iAddEatDis) * 150)
                                    {
                                        arrFindRes.Add(res);
                                    }
                                }
                            }
                        }
                    }
                    for (int i = 0; i < arrFindRes.Count; i++)
                    {
                        Res res = arrFindRes[i];
                        // A resource is eaten only if its name contains "Res", it is not bDes and
                        // canEat is true. doDesRes receives this unit's transform before doEat
                        // credits the resource.
                        if (res.name.Contains("Res"))
                        {
                            if (!res.bDes)
                            {
                                if (res.canEat)
                                {
                                    res.doDesRes(m_trans);
                                    doEat(res);
                                }
                            }
                        }
                    }
                    if (mainGameManger.qizi != null)
                    {
                        if (!mainGameManger.qizi.bCatch)
                        {
                            int iDis = castFloatToInt(Vector2.Distance(new Vector2(iPosX, iPosY), new Vector2(mainGameManger.qizi.iPosX, mainGameManger.qizi.iPosY)));
                            // The qizi is caught through beCatchQizi when it is not yet bCatch and
                            // lies within 5000 of iPosX, iPosY.
                            if (iDis < 5000)
                            {
                                beCatchQizi();
                            }
                        }
                    }
                }
            }

            iResUp++;
            {
                // iResUp counts every call, and one stone, meat and wood are added when iResUp %
                // hitSpQuickAndLes equals 249. With hitSpQuickAndLes 300, that happens at 249, 549
                // and 849. The modulus must be above 249 for this to fire at all, and 0 throws
                // DivideByZeroException.
                if (iResUp % hitSpQuickAndLes == 249)
                {
                    iStoneNum++;
                    iMeatNum++;
                    iWoodNum++;
                    iAutoAddScoreTims++;
                    // Every tenth grant also adds one point to iScore.
                    if(iAutoAddScoreTims >= 10)
                    {
                        iAutoAddScoreTims = 0;
                        iScore++;
                    }
                    if (bPlayer)
                    {
                        // Only the player's unit refreshes the resource UI.
                        mainGameManger.updateResInfo();
                    }
                }
            }
        }

        public void updateWeight()
        {
        }

        /// <summary>
        /// Credits one eaten resource: resources, experience, score, the pickup text, the sound and
        /// help progress. Experience is scaled by a speed value taken from bChgBuild's build info
        /// if set, else from roleCs.speed. A speed of 14 or below gives a factor of 1.2, 18 or
        /// above gives 0.8, and 15 to 17 give 1.
        /// </summary>
        public void doEat(Res res)
        {
            int iReadyTimes = 1;
            if (bChgBuild != null)
            {
                iReadyTimes = BuildInfo.getBuildInfoByIdCopy(bChgBuild.iId, null).speed;
            }
            else
            {
                iReadyTimes = roleCs.speed;
            }
            float fspPer = 1;
            if (iReadyTimes <= 14)
            {
                fspPer = 1.2f;
            }
            else if (iReadyTimes >= 18)
            {
                fspPer = 0.8f;
            }
            int iAddCount = 10;
            // A resource not from a BaoDianFactory gives 10, raised by buff keys 115 and 102 as
            // percentages: values 20 and 30 give 10 * 1.5 = 15. It also gives 80 experience times
            // the factor, which is 96 at speed 12.
            if (res.myBaoDianFactory == null)
            {
                iAddCount = castFloatToInt(10f * (1f + arrBuffKey[115] / 100f + arrBuffKey[102] / 100f));
                doAddRes(res.iSort, iAddCount);
                addExp(castFloatToInt(80f * fspPer));
            }
            else
            {
                // BaoDianFactory resources give a flat 10, plus 50 experience from a bBoss factory
                // or 20 otherwise, both times the factor.
                iAddCount = 10;
                doAddRes(res.iSort, iAddCount);
                if (res.myBaoDianFactory.bBoss)
                {
                    addExp(castFloatToInt(50f * fspPer));
                }
                else
                {
                    addExp(castFloatToInt(20f * fspPer));
                }
            }
            // Sorts 1, 2 and 3 each add iAddCount to their own in-time counter, add one to iScore
            // and show the count under res1, res2 or res3. Other sorts give no score.
            if (res.iSort == 3)
            {
                iAddMeatInTime += iAddCount;
                iScore++;
                playerUi.Find("res3/addScore").GetComponent<Text>().text = "" + iAddCount;
            }
            if (res.iSort == 1)
            {
                iAddStoneInTime += iAddCount;
                iScore++;
                playerUi.Find("res1/addScore").GetComponent<Text>().text = "" + iAddCount;
            }
            if (res.iSort == 2)
            {
                iAddWoodInTime += iAddCount;
                playerUi.Find("res2/addScore").GetComponent<Text>().text = "" + iAddCount;
                iScore++;
            }
            PlaySounds("shiqu");
            // While iHelpNum is non-zero, the fifth eat calls doChgHelp. The test is == 5, so it
            // fires once as iHelpEatNum climbs.
            if (mainGameManger.iHelpNum != 0)
            {
                iHelpEatNum++;
                if (iHelpEatNum == 5)
                {
                    mainGameManger.doChgHelp();
                }
            }
        }

        /// <summary>
        /// Starts an attack on attackTarget when allowed.
        /// </summary>
        public void shouldAttack(bool bCanWait = true)
        {
            if (bDead)
            {
                return;
            }
            // If iBeAttackTimes, iBeToolTimes, iQuickTimes, iCanNotAttackTimes or iBeBdTimes
            // blocks the attack, it is stored as iNextAction = Attack, with iNextActionTimes 15
            // when bCanWait is true, and nothing else changes.
            if (iBeAttackTimes != 0 || iBeToolTimes != 0 || iQuickTimes > 0 || iCanNotAttackTimes > 0 || iBeBdTimes != 0)
            {
                if (bCanWait)
                {
                    iNextActionTimes = 15;
                }
                iNextAction = Player_Opts.Attack;
                return;
            }
            // Past the blocks, any stored action is cleared, even when no attack starts because
            // attackTarget is null.
            iNextAction = Player_Opts.NULL;
            if (attackTarget == null)
            {
                return;
            }
            // A new attack needs no attack running, a cooldown of 0 and iWeaponAttackTimes above
            // 0. The iAttackTimes set here also freezes getAttackTarget until it runs out.
            if (iAttackTimes == 0 && iAttackCd == 0 && iWeaponAttackTimes > 0)
            {
                bComb = false;
                iAttackCombTimes = 0;
                // Both timings are divided by 0.02: iAttackCd = shotTimer / 10 * attackSpeed /
                // 0.02 and iAttackTimes = total / 1000 / 0.02. shotTimer 10 with attackSpeed 1
                // gives 50, and total 500 gives 25.
                iAttackCd = castFloatToInt((weaponCs.shotTimer / 10f * attackSpeed) / 0.02f);
                iAttackTimes = castFloatToInt((weaponCs.total / 1000f) / 0.02f);
                // iWeaponShowTimes is half the cooldown taken before buff key 182 reduces it. A
                // cooldown of 50 gives 25, even when a 20% cut leaves iAttackCd at 40.
                iWeaponShowTimes = castFloatToInt((iAttackCd / 2));
                if (arrBuffKey[182] != 0)
                {
                    iAttackCd = castFloatToInt(iAttackCd * (1f - arrBuffKey[182] / 100f));
                }
                // Role 7 sets iCanNotInShadow to 100 on every attack, and weapon 16 also adds the
                // P_Langzhua effect.
                if (roleCs.iId == 7)
                {
                    iCanNotInShadow = 100;
                    if (weaponCs.iId == 16)
                    {
                        addEffect("Effect/P_Langzhua");
                    }
                }
                // Attacking with bInShadow not 1 calls setHide(1). Role 5 then also calls
                // doRezheYinshen(false), and with arrExolveCs[0] awake it sets bSuperAttack.
                if (bInShadow != 1)
                {
                    {
                        setHide(1);
                    }
                    if (roleCs.iId == 5)
                    {
                        if (arrExolveCs[0].bAwake)
                        {
                            bSuperAttack = true;
                        }
                        doRezheYinshen(false);
                    }
                }
                // Weapon 17 plays ATTACK2; every other weapon plays ATTACK.
                if (weaponCs.iId != 17)
                {
                    chgAnim(Animator_Action.ATTACK);
                }
                else
                {
                    chgAnim(Animator_Action.ATTACK2);
                }
            }
        }
    }
}
