/*
 * Runs the per-frame movement, facing and attack timing of a fighting unit. It keeps two
 * positions: an integer logic position (iPosX/iPosY in 1/10000 world units, clamped to ±BIANJIE
 * and mirrored into iRealPosition) and a shown transform. Each show method eases the transform 3%
 * of the way toward the logic position. doFrameAction is the tick: it counts down timers and
 * cooldowns, returns early for dead units, then runs targeting, collisions, Rot and Attack in a
 * fixed order. Move and doColMove change the logic position, while doShowMove, beShowDeadMove and
 * doShowColMove change only the transform. Rot and RotMount share the running angles iManAngle and
 * iMountAngle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
    public partial class Fight : GameItemCs
    {
        /// <summary>
        /// The main tick. When bAiDes is set nothing at all runs. The death knock-back, AI update,
        /// UI popups and every cooldown still tick while dead, and only the first bDead check ends
        /// the frame. Combat, skills, buffs and health run only for living units, and a second
        /// bDead check after handleColList stops the rest of the frame if the collisions just
        /// killed the unit.
        /// </summary>
        public void doFrameAction()
        {
            if (bAiDes)
            {
                return;
            }

            // Runs before any bDead return, because it is the only movement a dead unit gets.
            BeDeadMove();
            if (ai != null)
            {
                ai.updateByFrame();
            }
            if (bMoWang)
            {
                iMoWangTimes++;
            }

            // The three resource popups use different frame offsets in each 25-frame cycle (24, 15
            // and 1), so at most one of them starts on any frame. Gains made between popups add up
            // in the iAdd...InTime counters and appear as one "+N" total, after which the counter
            // is reset.
            if (bPlayer)
            {
                if (mainGameManger.iFrameTimeTime % 25 == 24 && iAddMeatInTime > 0)
                {
                    playerUi.Find("res3/addScore").gameObject.GetComponent<Text>().text = "+" + iAddMeatInTime;
                    // Turning the object off and on before Play restarts the popup animation even
                    // if it is still running.
                    playerUi.Find("res3").gameObject.SetActive(false);
                    playerUi.Find("res3").gameObject.SetActive(true);
                    playerUi.Find("res3").GetComponent<Animation>().Play();
                    iAddMeatInTime = 0;
                }

                if (mainGameManger.iFrameTimeTime % 25 == 15 && iAddStoneInTime > 0)
                {
                    playerUi.Find("res1/addScore").gameObject.GetComponent<Text>().text = "+" + iAddStoneInTime;
                    playerUi.Find("res1").gameObject.SetActive(false);
                    playerUi.Find("res1").gameObject.SetActive(true);
                    playerUi.Find("res1").GetComponent<Animation>().Play();
                    iAddStoneInTime = 0;
                }

                if (mainGameManger.iFrameTimeTime % 25 == 1 && iAddWoodInTime > 0)
                {
                    playerUi.Find("res2/addScore").gameObject.GetComponent<Text>().text = "+" + iAddWoodInTime;
                    playerUi.Find("res2").gameObject.SetActive(false);
                    playerUi.Find("res2").gameObject.SetActive(true);
                    playerUi.Find("res2").GetComponent<Animation>().Play();
                    iAddWoodInTime = 0;
                }
            }

            // The revive countdown. The player's timer label shows iShowDeadLayer divided by
            // hitSpSlow, converted with castFloatToInt.
            if (iShowDeadLayer > 0)
            {
                iShowDeadLayer--;
                if (bPlayer)
                {
                    int iTime = castFloatToInt(iShowDeadLayer / hitSpSlow);
                    ((mainGameManger.uiPanel).transform.Find("fhLayer/Time")).GetComponent<Text>().text = iTime + "";
                }
                // The revive panel appears when the countdown reaches 300, with its Relive button
                // hidden. Countdowns that start at or below 300 skip this step.
                if (iShowDeadLayer == 300 && bPlayer)
                {
                    (mainGameManger.uiPanel).transform.Find("fhLayer").gameObject.SetActive(true);
                    (mainGameManger.uiPanel).transform.Find("fhLayer/Relive").gameObject.SetActive(false);
                }
                // At zero, a player gets the Relive button back, and an AI-driven unit revives
                // itself at once through doReLive.
                if (iShowDeadLayer == 0)
                {
                    if (bPlayer)
                        (mainGameManger.uiPanel).transform.Find("fhLayer/Relive").gameObject.SetActive(true);
                    if (ai != null)
                    {
                        doReLive();
                    }
                }
            }

            // Counts frames without limit. Once it passes 5000 the bGuaji flag is set, and this
            // method only ever raises it.
            iGuajiTimes++;
            if (iGuajiTimes > 5000)
            {
                bGuaji = true;
            }

            // When either the attack cooldown or the weapon-show timer runs out while bInShadow is
            // non-zero, chgWeaponShow(true) is called. Both paths can fire on the same frame.
            if (iAttackCd > 0)
            {
                iAttackCd--;
                if (iAttackCd == 0 && bInShadow != 0)
                {
                    chgWeaponShow(true);
                }
            }

            if (iWeaponShowTimes > 0)
            {
                iWeaponShowTimes--;
                if (iWeaponShowTimes == 0 && bInShadow != 0)
                {
                    chgWeaponShow(true);
                }
            }

            if (iHideSuperAttackTimes > 0)
            {
                iHideSuperAttackTimes--;
            }


            if (iSkillCd > 0)
            {
                iSkillCd--;
                if (bPlayer)
                {
                    // The skill bar shows the fraction of the cooldown left. For example, 50 of
                    // 200 frames gives 0.25. The ready effect plays on the frame the cooldown hits
                    // zero, unless the loading screen is showing.
                    skillPro.fillAmount = iSkillCd / (float)iSkillCdMax;
                    if (iSkillCd == 0 && !mainGameManger.loading.gameObject.activeSelf)
                    {
                        (mainGameManger.uiPanel.Find("Skill/Effect")).GetComponent<ParticleSystem>().Play();
                    }
                }
            }

            if (bBiaojiTimes > 0)
            {
                bBiaojiTimes--;
                if (bBiaojiTimes == 0)
                {
                    removeBiaoji();
                }
            }

            if (iUpdateBuildCd > 0)
            {
                iUpdateBuildCd--;
                if (bPlayer)
                {
                    // The build cooldown bar assumes a 500-frame full length, so 250 frames left
                    // draws as half.
                    buildPro.fillAmount = iUpdateBuildCd / 500f;
                }
            }

            if (iGouhuoAddHpTimes > 0)
            {
                iGouhuoAddHpTimes--;
            }

            if (iRideCd > 0)
            {
                iRideCd--;
            }

            // Everything above runs for dead units too. Everything below needs a living unit.
            if (bDead)
            {
                return;
            }

            if (iWarHorseReviveTimes > 0)
            {
                iWarHorseReviveTimes--;
                if (iWarHorseReviveTimes == 0)
                {
                    checkCommanderWarHorse();
                }
            }

            thinkAttack();


            // The poison ticks on frames where iDuTimes % 150 == 1, checked before the decrement.
            // For example, iDuTimes = 301 deals three hits of 10% max HP (at 301, 151 and 1)
            // before it reaches 0. At 0 the poison effect is removed and bSuperDu is cleared.
            if (iDuTimes > 0)
            {
                if (iDuTimes % 150 == 1 && iBeDuFight != null)
                {
                    beAttackByBuild(castFloatToInt(getMaxHp() * 0.1f), iBeDuFight, false);
                }

                iDuTimes--;

                if (iDuTimes == 0)
                {
                    delEffect("Effect/P_Du");
                    bSuperDu = false;
                }
            }

            if (pets.Count > 0)
            {
                for (int i = 0; i < pets.Count; i++)
                {
                    pets[i].updateByFrame();
                }
            }


            // The pending heal amount is used once and then cleared, so it cannot apply twice.
            if (iGuoHuoHuiXueHp > 0)
            {
                doGuoHuoHuixue();
                iGuoHuoHuiXueHp = 0;
            }

            // The buffered input is retried every frame. Attack goes to shouldAttack, and any
            // option at or above Q is passed to doUseSkill as its numeric value. The buffer clears
            // only when a positive iNextActionTimes counts down to 0. If iNextActionTimes is 0,
            // this method never clears the action.
            if (iNextAction != Player_Opts.NULL)
            {
                if (iNextAction == Player_Opts.Attack)
                {
                    shouldAttack();
                }
                else if (iNextAction >= Player_Opts.Q)
                {
                    doUseSkill((int)iNextAction);
                }

                if (iNextActionTimes > 0)
                {
                    iNextActionTimes--;
                    if (iNextActionTimes == 0)
                    {
                        iNextAction = Player_Opts.NULL;
                    }
                }
            }

            checkAddSkill();
            checkChgWeapon();

            // Targeting runs before Rot, so the unit turns toward this frame's target. Collision
            // handling comes next and can kill the unit, which is why bDead is checked again.
            getAttackTarget();
            BeAttackUpdate();
            Rot();

            handleColList();

            if (bDead)
            {
                return;
            }
            checkMogu();
            checkOnTower();
            // These checks depend on the map: map 1 and map 2 each run one extra check.
            if (mainGameManger.iNowMapNum == 1)
            {
                checkHaigui();
            }
            if (mainGameManger.iNowMapNum == 2)
            {
                checkTiaoban();
            }
            checkCanBuildSuperSkill();

            Attack();

            checkMountAttack();

            // updateByFight returning true means the attached build has finished. The reference is
            // then dropped and the burst effect and sound play once.
            if (addBuild != null && addBuild.updateByFight())
            {
                addBuild = null;
                addEffect("Effect/P_qibaofu");
                PlaySounds("baozha");
            }

            SkillUpdate();
            BeToolUpdate();
            BufferUpdate();
            BeWudiUpdate();
            QuickTimeUpdate();
            checkQuanshui();
            checkQiziAddScore();

            HealthTimeUpdate();
            updateWeight();
        }

        void doColMove()
        {
            // Pushes the logic position out of the static items it overlaps. An item is handled
            // only when the unit cannot cross, or when it is a sort-3 item and bTiaobanJump is
            // off. Some overlaps are skipped entirely, and the role-6 overlap can instead start a
            // jump over a friendly build.
            List<CollisionInfo> refVecInfos = checkStaticCol();
            bool bInTiaoBan = false;
            if (refVecInfos != null)
            {
                bool bXingXing = false;
                for (int i = 0; i < refVecInfos.Count; i++)
                {
                    CollisionInfo refVecInfo = refVecInfos[i];
                    if (!bCanCross || (refVecInfo.itemCs.iItemSort == 3 && bTiaobanJump == false))
                    {
                        // With bChgBuild 55 and no mount, a sort-1 overlap never pushes. Instead
                        // it sets the hide state: 2 for the local team and 0 for other teams. It
                        // also marks bInTiaoBan so the role-7 step below does not unhide the unit.
                        if (bChgBuild != null && bChgBuild.iId == 55 && refVecInfo.itemCs.iItemSort == 1 && mount == null)
                        {
                            if (iPlayerTeam == mainGameManger.iMyTeam && bInShadow != 2 && iCanNotInShadow == 0)
                            {
                                setHide(2);
                            }
                            else if (iPlayerTeam != mainGameManger.iMyTeam && bInShadow != 0 && iCanNotInShadow == 0)
                            {
                                setHide(0);
                            }
                            bInTiaoBan = true;
                            continue;
                        }

                        // Role 6 without a mount passes through enemy sort-2 builds. A friendly
                        // one starts a jump when iXingXingJumpCd is 0, and is passed through while
                        // a jump is in the air.
                        if (roleCs.iId == 6 && refVecInfo.itemCs.iItemSort == 2 && mount == null)
                        {
                            if (refVecInfo.itemCs.transform.parent.GetComponent<BuildCs>().belongFight.iPlayerTeam != iPlayerTeam)
                            {
                                continue;
                            }

                            if (iXingXingJumpCd == 0)
                            {
                                bXingXing = true;
                            }
                            else if (jumpTime > 0)
                            {
                                continue;
                            }
                        }

                        // Mount 60 ignores all pushes that reach this point.
                        if (mount != null && mountInfo.iId == 60)
                        {
                            continue;
                        }

                        // Friendly sort-5 items are never pushed against, and neither are friendly
                        // sort-2 items unless a role-6 jump was triggered this frame. In that case
                        // friendly sort-2 overlaps push as well.
                        if (refVecInfo.itemCs.iItemSort == 5 || (refVecInfo.itemCs.iItemSort == 2 && !bXingXing))
                        {
                            if (refVecInfo.itemCs.transform.parent.GetComponent<BuildCs>().belongFight.iPlayerTeam == iPlayerTeam)
                                continue;
                        }

                        // The push is the collision direction scaled to its overlap length,
                        // converted to integer units and clamped to the map bounds. Each overlap
                        // in the list adds its own push.
                        Vector3 dir = refVecInfo.dir.normalized * refVecInfo.iLen;
                        iPosX += castFloatToInt(dir.x);
                        iPosY += castFloatToInt(dir.y);
                        if (iPosX < -Contans.BIANJIE_X)
                            iPosX = -Contans.BIANJIE_X;
                        if (iPosX > Contans.BIANJIE_X)
                            iPosX = Contans.BIANJIE_X;
                        if (iPosY < -Contans.BIANJIE_Y)
                            iPosY = -Contans.BIANJIE_Y;
                        if (iPosY > Contans.BIANJIE_Y)
                            iPosY = Contans.BIANJIE_Y;

                        iRealPosition = new Vector3(iPosX / 10000f, iPosY / 10000f, 0);
                    }
                }

                // The jump lasts 25 frames. Its landing point is four times moveSp per frame along
                // getSkillDir. For example, moveSp 100 with direction (1,0) lands 400·25 = 10000
                // units (1.0 world unit) ahead. bCanCross is off if that point hits a static item
                // and on otherwise.
                if (bXingXing)
                {
                    vec_move = getSkillDir();

                    iXingXingJumpCd = 100;
                    int sp = moveSp * 2 * 2;
                    int iMovePosX = iPosX + castFloatToInt(vec_move.x * sp) * castFloatToInt(25f);
                    int iMovePosY = iPosY + castFloatToInt(vec_move.y * sp) * castFloatToInt(25f);
                    if (checkStaticStaticColPoint(iMovePosX, iMovePosY))
                    {
                        bCanCross = false;
                    }
                    else
                    {
                        bCanCross = true;
                    }

                    iQuickTimes = castFloatToInt(25f);
                    jumpTime = iQuickTimes;
                    // moveSpY is computed from the current moveSpYAdd before that field is reset
                    // to 0.007. With 0.007 the start vertical speed is -0.0875.
                    moveSpY = moveSpYAdd * iQuickTimes / 2f * -1;
                    moveSpYAdd = 0.007f;
                    addEffect("Effect/P_fangun");
                    chgAnim(Animator_Action.SKILL);
                }
            }

            // Role 7 is hidden (state 1) whenever the bChgBuild 55 overlap above did not apply
            // this frame. With buff 129 active, hiding also opens a 150-frame window counted in
            // iHideSuperAttackTimes.
            if (roleCs.iId == 7 && !bInTiaoBan && bInShadow != 1)
            {
                setHide(1);
                if (arrBuffKey[129] != 0)
                {
                    iHideSuperAttackTimes = 150;
                }
            }
        }

        void doShowColMove()
        {
            // The display-side check. It reads collisions for the shown position and filters them
            // like doColMove. Instead of pushing, any overlap that doColMove would push against
            // calls resetLocalPos once. It changes no hide state and starts no jump.
            List<CollisionInfo> refVecInfos = checkStaticCol(true);
            bool bNeedReset = false;
            if (refVecInfos != null)
            {
                bool bXingXing = false;
                for (int i = 0; i < refVecInfos.Count; i++)
                {
                    CollisionInfo refVecInfo = refVecInfos[i];
                    if (!bCanCross || (refVecInfo.itemCs.iItemSort == 3 && bTiaobanJump == false))
                    {
                        if (bChgBuild != null && bChgBuild.iId == 55 && refVecInfo.itemCs.iItemSort == 1 && mount == null)
                        {
                            continue;
                        }

                        if (roleCs.iId == 6 && refVecInfo.itemCs.iItemSort == 2 && mount == null)
                        {
                            if (refVecInfo.itemCs.transform.parent.GetComponent<BuildCs>().belongFight.iPlayerTeam != iPlayerTeam)
                            {
                                continue;
                            }

                            if (iXingXingJumpCd == 0)
                            {
                                bXingXing = true;
                            }
                            else if (jumpTime > 0)
                            {
                                continue;
                            }
                        }

                        if (mount != null && mountInfo.iId == 60)
                        {
                            continue;
                        }

                        if (refVecInfo.itemCs.iItemSort == 5 || (refVecInfo.itemCs.iItemSort == 2 && !bXingXing))
                        {
                            if (refVecInfo.itemCs.transform.parent.GetComponent<BuildCs>().belongFight.iPlayerTeam == iPlayerTeam)
                                continue;
                        }
                        bNeedReset = true;
                    }
                }
            }
            if (bNeedReset)
            {
                resetLocalPos();
            }
        }

        //被击飞时无法控制转向
        int RotMount()
        {
            // Turns the mount toward a target or the move direction and returns the degrees
            // applied this frame, so Rot can offset the rider seat. It returns 0 while any
            // knock-back or stun timer runs, or when there is no target case and the unit is
            // standing still.
            if (iBeAttackTimes == 0 && iBeToolTimes == 0 && iBeBdTimes == 0)
            {
                Vector3 targetDir = Vector3.zero;
                // Only mounts 60 and 72 face the attack target. Others follow vec_move even when a
                // target exists. The offset to the target is truncated to 1/10000 precision to
                // match logic coordinates.
                if (attackTarget != null && (mountInfo.iId == 60 || mountInfo.iId == 72))
                {
                    GameItemCs targetCs = attackTarget.GetComponent<GameItemCs>();
                    if (targetCs != null)
                    {
                        targetDir = new Vector3(castFloatToInt((targetCs.iRealPosition - iRealPosition).x * 10000) / 10000f,
            castFloatToInt((targetCs.iRealPosition - iRealPosition).y * 10000) / 10000f, 0);
                    }
                }
                else
                {

                    if (move)
                    {
                        targetDir = vec_move;
                    }
                    else
                    {
                        return 0;
                    }
                }

                // Facing comes from iMountAngle: up is rotated about -z and y is then flipped.
                // Angle 0 faces (0,-1), and angle 90 faces (1,0).
                Vector3 up = new Vector3(0, 1, 0);
                Quaternion q = Quaternion.AngleAxis(iMountAngle, new Vector3(0, 0, -1));
                Vector3 facing = q * up;

                facing.y = facing.y * -1;

                // Vector3.Angle gives the unsigned gap and the z of the cross product gives its
                // side. A zero targetDir makes the angle 0, so nothing turns.
                float angle = Vector3.Angle(facing, targetDir);
                float cross = Vector3.Cross(facing, targetDir).z;
                int idir = 1;
                if (cross < 0)
                {
                    idir = -1;
                }

                if (angle != 0)
                {
                    // Dashing, or mount_attack 1 with a target, snaps the whole gap in one frame.
                    // Otherwise the turn is capped at rotaSp·0.02 degrees. For example, rotaSp 500
                    // allows 10 degrees a frame, so a 90-degree gap takes 9 frames.
                    if (iQuickTimes > 0)
                    {

                        int rotAngle = castFloatToInt(idir * (angle));
                        mount.Rotate(Vector3.forward, rotAngle, Space.Self);
                        iMountAngle += rotAngle;
                        return rotAngle;
                    }
                    else if (mountInfo.mount_attack == 1 && attackTarget != null)
                    {
                        int rotAngle = castFloatToInt(idir * (angle));
                        mount.Rotate(Vector3.forward, rotAngle, Space.Self);
                        iMountAngle += rotAngle;
                        return rotAngle;
                    }
                    else
                    {
                        int rotAngle = castFloatToInt(idir * Mathf.Min(rotaSp * 0.02f, angle));
                        mount.Rotate(Vector3.forward, rotAngle, Space.Self);
                        iMountAngle += rotAngle;
                        return rotAngle;
                    }
                }
                return 0;
            }
            return 0;
        }
        void Rot()
        {
            // Turns the mount first, then the rider. Mounts with mount_attack 1 or 2 steer alone,
            // and the rider does not turn on its own.
            int iRotAngle = 0;
            if (mount != null)
            {
                iRotAngle = RotMount();
            }

            if (mount != null && mountInfo.mount_attack == 1)
            {
                return;
            }
            if (mount != null && mountInfo.mount_attack == 2)
            {
                return;
            }

            // Nothing turns while any knock-back or stun timer runs.
            if (iBeAttackTimes == 0 && iBeToolTimes == 0 && iBeBdTimes == 0)
            {
                Vector3 targetDir = Vector3.zero;
                // && binds tighter than ||. A dash always follows vec_move, and free movement
                // follows it only when there is no target.
                if (attackTarget == null && move || (iQuickTimes > 0))
                {
                    targetDir = vec_move;
                }
                else if (attackTarget != null)
                {
                    GameItemCs targetCs = attackTarget.GetComponent<GameItemCs>();
                    if (targetCs != null)
                    {
                        targetDir = new Vector3(castFloatToInt((targetCs.iRealPosition - iRealPosition).x * 10000) / 10000f,
                            castFloatToInt((targetCs.iRealPosition - iRealPosition).y * 10000) / 10000f, 0);
                    }
                }
                else
                {
                    // With no target and no movement, an unfinished turn from earlier frames
                    // continues toward the stored oldVc3. With nothing stored, the rider keeps its
                    // facing.
                    if (!bOldVc3)
                    {
                        return;
                    }
                    targetDir = oldVc3;
                }
                oldVc3 = targetDir;
                bOldVc3 = true;

                Vector3 up = new Vector3(0, 1, 0);
                Quaternion q = Quaternion.AngleAxis(iManAngle, new Vector3(0, 0, -1));
                Vector3 facing = q * up;

                facing.y = facing.y * -1;

                float angle = Vector3.Angle(facing, targetDir);
                float cross = Vector3.Cross(facing, targetDir).z;
                int idir = 1;
                if (cross < 0)
                {
                    idir = -1;
                }

                if (angle != 0)
                {
                    // A dash or a target snaps the full gap and clears the stored direction. When
                    // mounted, iManAngle gains the full angle but the seat turns only by the part
                    // the mount did not already turn this frame.
                    if (iQuickTimes > 0)
                    {

                        int rotAngle = castFloatToInt(idir * (angle));
                        iManAngle += rotAngle;
                        if (mount != null)
                        {
                            mountSeat.Rotate(Vector3.forward, rotAngle - iRotAngle, Space.Self);
                        }
                        else
                        {
                            man.Rotate(Vector3.forward, rotAngle, Space.Self);
                        }
                        oldVc3 = Vector3.zero;
                        bOldVc3 = false;
                    }
                    else if (attackTarget != null)
                    {
                        int rotAngle = castFloatToInt(idir * (angle));
                        iManAngle += rotAngle;
                        if (mount != null)
                        {
                            mountSeat.Rotate(Vector3.forward, rotAngle - iRotAngle, Space.Self);
                        }
                        else
                        {
                            man.Rotate(Vector3.forward, rotAngle, Space.Self);
                        }
                        oldVc3 = Vector3.zero;
                        bOldVc3 = false;
                    }
                    else
                    {
                        // A free turn is capped at rotaSp·0.02 degrees. The stored direction is
                        // cleared only on the frame the remaining gap fits in one step, so larger
                        // gaps keep turning on later idle frames.
                        int rotAngle = castFloatToInt(idir * Mathf.Min(rotaSp * 0.02f, angle));
                        if (angle <= rotaSp * 0.02f)
                        {
                            oldVc3 = Vector3.zero;
                            bOldVc3 = false;
                        }


                        if (mount != null)
                        {
                            mountSeat.Rotate(Vector3.forward, rotAngle - iRotAngle, Space.Self);
                        }
                        else
                        {
                            man.Rotate(Vector3.forward, rotAngle, Space.Self);
                        }

                        iManAngle += rotAngle;
                    }

                }
                else
                {
                    // When the rider is already aligned, the seat is turned back by the mount's
                    // turn this frame so it keeps its heading.
                    if (iRotAngle != 0 && mount != null)
                    {
                        mountSeat.Rotate(Vector3.forward, -iRotAngle, Space.Self);
                    }
                }
            }
        }

        //死亡快速击退
        public void BeDeadMove()
        {
            // The death knock-back moves at twice the hit speed and is clamped to the same
            // ±BIANJIE bounds used for normal movement.
            if (iDeadMoveTime > 0 && bDead)
            {
                // A frame is spent even if the step rounds to zero. For example, hitVc (0.5,0)
                // with hitBackSp 100 moves 100 units (0.01 world) per frame.
                iDeadMoveTime--;
                int iRoteX = 0;
                int iRoteY = 0;
                iRoteX = castFloatToInt(hitVc.x * hitBackSp * 2);
                iRoteY = castFloatToInt(hitVc.y * hitBackSp * 2);

                if (iRoteX == 0 && iRoteY == 0)
                    return;

                iPosX += iRoteX;
                iPosY += iRoteY;

                if (iPosX < -Contans.BIANJIE_X)
                    iPosX = -Contans.BIANJIE_X;
                if (iPosX > Contans.BIANJIE_X)
                    iPosX = Contans.BIANJIE_X;
                if (iPosY < -Contans.BIANJIE_Y)
                    iPosY = -Contans.BIANJIE_Y;
                if (iPosY > Contans.BIANJIE_Y)
                    iPosY = Contans.BIANJIE_Y;
                iRealPosition = new Vector3(iPosX / 10000f, iPosY / 10000f, 0);
            }
        }

        //展示死亡快速击退
        public void beShowDeadMove()
        {
            if (iDeadMoveTime > 0 && bDead)
            {
                // Steps the shown transform by the same knock-back, clamps it, then eases it 3%
                // toward the logic position. This method does not decrement iDeadMoveTime, so the
                // logic side alone sets the duration.
                int iMPosX = castFloatToInt(m_trans.localPosition.x * 10000);
                int iMPosY = castFloatToInt(m_trans.localPosition.y * 10000);
                int iRoteX = 0;
                int iRoteY = 0;
                iRoteX = castFloatToInt(hitVc.x * hitBackSp * 2);
                iRoteY = castFloatToInt(hitVc.y * hitBackSp * 2);

                if (iRoteX == 0 && iRoteY == 0)
                    return;

                iMPosX += iRoteX;
                iMPosY += iRoteY;

                if (iMPosX < -Contans.BIANJIE_X)
                    iMPosX = -Contans.BIANJIE_X;
                if (iMPosX > Contans.BIANJIE_X)
                    iMPosX = Contans.BIANJIE_X;
                if (iMPosY < -Contans.BIANJIE_Y)
                    iMPosY = -Contans.BIANJIE_Y;
                if (iMPosY > Contans.BIANJIE_Y)
                    iMPosY = Contans.BIANJIE_Y;

                Vector3 _oldPos = new Vector3(iMPosX, iMPosY, 0);
                Vector3 _newPos = new Vector3(iPosX, iPosY, 0);
                float dist = Vector2.Distance(_oldPos, _newPos);
                // For example, a stepped x of 0 against a logic x of 10000 gives 300, shown as
                // 0.03 world.
                Vector3 vec = Vector3.Lerp(_oldPos, _newPos, .03f);
                vec /= 10000f;
                m_trans.localPosition = vec;
            }
        }
        public void doShowMove()
        {
            // The shown transform of a live unit takes the same step Move would take from its
            // current spot and is then eased 3% toward the logic position. For example, shown 0
            // and logic 10000 end at 300 units (0.03).
            if (bDead || bAiDes)
            {
                return;
            }
            int iMPosX = castFloatToInt(m_trans.localPosition.x * 10000);
            int iMPosY = castFloatToInt(m_trans.localPosition.y * 10000);
            int iRoteX = 0;
            int iRoteY = 0;
            if (iBeAttackTimes == 0)
            {
                // Stun timers freeze the display only when no hit knock-back is running. A
                // knock-back without bHitVc shows no movement.
                if (iBeToolTimes > 0 || iBeBdTimes > 0)
                {
                    return;
                }
                if (move)
                {
                    iRoteX = castFloatToInt(vec_move.x * getMoveSp());
                    iRoteY = castFloatToInt(vec_move.y * getMoveSp());
                }
            }
            else
            {
                if (!bHitVc)
                {
                    return;
                }
                iRoteX = castFloatToInt(hitVc.x * hitBackSp);
                iRoteY = castFloatToInt(hitVc.y * hitBackSp);
            }

            if (iRoteX == 0 && iRoteY == 0)
                return;

            iMPosX += iRoteX;
            iMPosY += iRoteY;

            if (iMPosX < -Contans.BIANJIE_X)
                iMPosX = -Contans.BIANJIE_X;
            if (iMPosX > Contans.BIANJIE_X)
                iMPosX = Contans.BIANJIE_X;
            if (iMPosY < -Contans.BIANJIE_Y)
                iMPosY = -Contans.BIANJIE_Y;
            if (iMPosY > Contans.BIANJIE_Y)
                iMPosY = Contans.BIANJIE_Y;

            Vector3 _oldPos = new Vector3(iMPosX, iMPosY, 0);
            Vector3 _newPos = new Vector3(iPosX, iPosY, 0);
            float dist = Vector2.Distance(_oldPos, _newPos);
            Vector3 vec = Vector3.Lerp(_oldPos, _newPos, .03f);
            vec /= 10000f;
            m_trans.localPosition = vec;
        }
        public void Move(bool supply = false)
        {

            // Moves the logic position one frame. Knock-back (hitVc·hitBackSp, only with bHitVc)
            // replaces steering. Tool or bind timers freeze the unit only when no knock-back is
            // active. A standing unit with no knock-back, or a step that rounds to zero in both
            // axes, returns before any clamp or tutorial check.
            int iRoteX = 0;
            int iRoteY = 0;
            if (iBeAttackTimes == 0)
            {
                if (iBeToolTimes > 0 || iBeBdTimes > 0)
                {
                    return;
                }
                if (move)
                {
                    iRoteX = castFloatToInt(vec_move.x * getMoveSp());
                    iRoteY = castFloatToInt(vec_move.y * getMoveSp());
                }
            }
            else
            {
                if (!bHitVc)
                {
                    return;
                }
                iRoteX = castFloatToInt(hitVc.x * hitBackSp);
                iRoteY = castFloatToInt(hitVc.y * hitBackSp);
            }

            if (iRoteX == 0 && iRoteY == 0)
                return;


            iPosX += iRoteX;
            iPosY += iRoteY;

            if (iPosX < -Contans.BIANJIE_X)
                iPosX = -Contans.BIANJIE_X;
            if (iPosX > Contans.BIANJIE_X)
                iPosX = Contans.BIANJIE_X;
            if (iPosY < -Contans.BIANJIE_Y)
                iPosY = -Contans.BIANJIE_Y;
            if (iPosY > Contans.BIANJIE_Y)
                iPosY = Contans.BIANJIE_Y;

            iRealPosition = new Vector3(iPosX / 10000f, iPosY / 10000f, 0);
            // Tutorial steps 5, 16 and 23 advance when x passes -60000, 2500 and 42000 (-6.0, 0.25
            // and 4.2 world units). They are checked only on frames where the unit actually moved.
            if (mainGameManger.iHelpNum == 5)
            {
                if (iPosX > -60000)
                {
                    mainGameManger.doChgHelp();
                }
            }
            if (mainGameManger.iHelpNum == 16)
            {
                if (iPosX > 2500)
                {
                    mainGameManger.doChgHelp();
                }
            }
            if (mainGameManger.iHelpNum == 23)
            {
                if (iPosX > 42000)
                {
                    mainGameManger.doChgHelp();
                }
            }
        }
        public void Attack()
        {
            // Tool or bind timers pause the swing timer completely until they end.
            if (iBeToolTimes != 0)
            {
                return;
            }
            if (iBeBdTimes != 0)
            {
                return;
            }
            if (iAttackTimes != 0)
            {
                iAttackTimes--;
                // The weapon appears at a frame computed from total and release. For example,
                // total 500 and release 4 give 500/1000/0.02 = 25, times 0.6 = 15, so showWeapon
                // runs when the countdown hits 15.
                if (iAttackTimes == castFloatToInt(weaponCs.total / 1000.0f / 0.02f * (1 - weaponCs.release / 10.0f)))
                {
                    showWeapon();
                }
                else
                {
                    if (iAttackTimes == 0)
                    {
                        // When the swing ends, a player-directed attack reports completion first.
                        if (bAttackPlayer)
                        {
                            checkAttackDone(1);
                        }

                        // A queued combo re-acquires a target and restarts the timer from
                        // shotTimer·attackSpeed. It also moves the animator to the next Attack
                        // state, and Update(0) applies that on this frame. The combo flag is used
                        // up, so each extra hit needs a new request.
                        if (bComb)
                        {
                            getAttackTarget(true);
                            iAttackTimes = castFloatToInt(weaponCs.shotTimer * attackSpeed);
                            iAttackCombTimes += 1;
                            man_ani.SetInteger("attack", iAttackCombTimes + 1);
                            resetAnim("Attack" + (iAttackCombTimes + 1));
                            man_ani.Update(0);
                            man_ani.SetBool("attack_end", false);
                            bComb = false;
                        }
                        else
                        {
                            // Without a queued combo the chain resets to the first attack and the
                            // unit returns to standing.
                            iAttackCombTimes = 0;
                            iAttackTimes = 0;
                            chgAnim(Animator_Action.STAND);
                        }
                    }
                }
            }
        }
    }
}
