/*
 * Applies combat events to a Fight unit: incoming damage from weapon projectiles and from
 * buildings, healing, slows, stuns, a per-call countdown of timed skill buffs, and swaps between
 * the base model and a changed model. Both damage paths follow the same order. They scale the hit
 * down by the target's arrBuffKey reductions, credit the attacker's iHurtNum, and take the damage
 * from mount HP when a mount exists, otherwise from iHp. They then report a kill through doAddKill
 * once iHp is zero or below. doAddSkill adds a skill's buff values into arrBuffKey, and
 * SkillUpdate counts each skill down and subtracts those values again when it expires. chgYanMo
 * and chgMan keep the HP fraction across a max-HP change by storing it in ten-thousandths.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
    public partial class Fight : GameItemCs
    {
        //停止播放音效
        public void StopPlaySounds(string name)
        {
            // Stops audio only when the clip now playing has the given name, so a different sound
            // that took its place keeps playing.
            if (audioSource.isPlaying)
            {
                if (audioSource.clip.name.Equals(name))
                {
                    audioSource.Stop();
                }
            }
        }

        //获取攻击距离
        public int getAttackDis()
        {
            return iAttackDis;
        }

        //正常情况停止攻击
        public void doStopAttack()
        {
            // Clears the attack counter before switching the animation to STAND.
            iAttackTimes = 0;
            chgAnim(Animator_Action.STAND);
        }

        //恢复人物的本地位置
        public void resetLocalPos()
        {
            // While rideTower is set, the local position is left unchanged.
            if (rideTower == null)
            {
                m_trans.localPosition = iRealPosition;
            }
        }

        //自己进入减速陷阱
        public void doInTrapByDiCi()
        {
            // Fixed trap slow. It overwrites any running slow with 100 for iSlowTimes and 20 for
            // iSlowXishu rather than stacking.
            PlaySounds("xianjing");
            addEffect("Effect/P_jiansu");
            iSlowTimes = 100;
            iSlowXishu = 20;
        }

        //被陷阱减速
        public void doInTrap(TrapSort trapSort, Fight fight)
        {
            PlaySounds("xianjing");
            addEffect("Effect/P_jiansu");
            // Deals hitSpSlow damage as non-player building damage with kill sort 0. fight must
            // not be null, since its arrBuffKey is read below.
            beAttackByBuild(hitSpSlow, fight);
            iSlowTimes = hitSpQuickAndLes;
            // Slow coefficient is 50 scaled by the trap owner's buff slot 116. For example, a buff
            // of 40 gives 50 * 1.4 = 70.
            iSlowXishu = castFloatToInt(50 * (1 + fight.arrBuffKey[116] / 100.0f));
        }

        //被弓箭手攻击减速
        public void doInSlowByArcher()
        {
            // Uses its own iSlowByArcher counters, so it does not overwrite a trap slow held in
            // iSlowTimes and iSlowXishu.
            addEffect("Effect/P_jiansu");
            iSlowByArcherTimes = 150;
            iSlowByArcherXishu = 30;
        }

        public void doGetRes()
        {
        }

        //是否不满血
        public bool bNotFullHp()
        {
            // True when own HP is below max, or when mounted and mount HP is below
            // getMaxMountHp(). A unit without a mount is judged on iHp alone.
            if (iHp < getMaxHp())
            {
                return true;
            }
            if (mount != null && iMountHp < getMaxMountHp())
            {
                return true;
            }
            return false;
        }

        //加血
        public bool doHealthChg(int iAddHp)
        {
            // While bSuperDu is set, any positive heal is refused: the method returns false and
            // neither HP pool changes.
            if (bSuperDu && iAddHp > 0)
            {
                iAddHp = castFloatToInt(iAddHp * 0.5f);
                return false;
            }
            bool bDaoheng = false;
            // Healing fills own HP first, and only what is left flows on to the mount. Example:
            // max 100, iHp 80, heal 50. damageHp is 20, iHp becomes 100, and 30 remains for the
            // mount.
            if (iHp < getMaxHp())
            {
                int damageHp = getMaxHp() - iHp;
                if (damageHp > iAddHp)
                {
                    iHp = iHp + iAddHp;
                    iAddHp = 0;
                }
                else
                {
                    iHp = getMaxHp();
                    iAddHp = iAddHp - damageHp;
                }
                updateHealth(false);
                bDaoheng = true;
            }
            // The leftover is added to iMountHp only when mounted, the mount is below its max, and
            // something remains.
            if (mount != null && iMountHp < getMaxMountHp() && iAddHp > 0)
            {
                if (mountInfo.iId == 63)
                {
                    // Mount 63 boosts the leftover by buff slot 148. For example, 30 with a buff
                    // of 50 becomes 45.
                    iAddHp = castFloatToInt(iAddHp * (1 + arrBuffKey[148] / 100.0f));
                }
                iMountHp = iMountHp + iAddHp;
                updateMountHp();
                bDaoheng = true;
            }
            // Returns true when either pool received HP, false when nothing changed.
            return bDaoheng;
        }

        //被武器攻击
        public override void beAttackByWeapon(BulletCs cs)
        {
            // Hits on a unit riding a tower or already dead are ignored entirely: no damage, no
            // lifesteal, no kill credit.
            if (rideTower != null)
            {
                return;
            }
            if (bDead)
            {
                return;
            }
            // Stun chance for player-fired weapon 1, taken from the attacker's buff slot 105 as a
            // percent. random.Next() % 100 lies in 0..99, so a buff of 25 stuns on 25 of 100
            // values. A stun sets iBeAttackTimes and clears the knockback vector.
            if (cs.bByPlayer && cs.weapon != null && cs.weapon.iId == 1 &&
                cs.belongFight != null && cs.belongFight.arrBuffKey[105] != 0 && mainGameManger.resoureManager.random.Next() % 100 < cs.belongFight.arrBuffKey[105])
            {
                iBeAttackTimes = hitSpSlow;
                addEffect("Effect/P_yun");
                hitVc = new Vector3(0, 0, 0);
                bHitVc = false;
            }
            // Same stun roll for player-fired weapon 11, using the attacker's buff slot 133.
            if (cs.bByPlayer && cs.weapon != null && cs.weapon.iId == 11 &&
            cs.belongFight != null && cs.belongFight.arrBuffKey[133] != 0 && mainGameManger.resoureManager.random.Next() % 100 < cs.belongFight.arrBuffKey[133])
            {
                iBeAttackTimes = hitSpSlow;
                addEffect("Effect/P_yun");
                hitVc = new Vector3(0, 0, 0);
                bHitVc = false;
            }
            if (cs.bByPlayer && cs.weapon != null && cs.weapon.iId == 11 &&
                cs.belongFight != null && cs.belongFight.arrBuffKey[133] != 0 && mainGameManger.resoureManager.random.Next() % 100 < cs.belongFight.arrBuffKey[133])
            {
                iBeAttackTimes = hitSpSlow;
                addEffect("Effect/P_yun");
                hitVc = new Vector3(0, 0, 0);
                bHitVc = false;
            }
            // Reductions stack multiplicatively. Buff slot 22 cuts every hit, for example 200 with
            // 25 gives 150. Slot 120 then cuts hits from weapons with lockTarget 0, for example
            // 150 with 20 gives 120.
            int damage = cs.damage;
            if (arrBuffKey[22] != 0)
            {
                damage = castFloatToInt(damage * ((100 - arrBuffKey[22]) / 100.0f));
            }
            if (cs.weapon != null && cs.weapon.lockTarget == 0)
            {
                damage = castFloatToInt(damage * (100 - arrBuffKey[120]) / 100.0f);
            }
            // While mainGameManger.iHelpNum is non-zero, player 1 always takes hitSpSlow, whatever
            // the reductions above produced.
            if (mainGameManger.iHelpNum != 0 && iPlayerId == 1)
            {
                damage = hitSpSlow;
            }
            // Role 5 takes only 20% of the hit when arrExolveCs[1] is awake and bInShadow is not
            // 1. With arrExolveCs[2] awake and a pet present, 30% of what remains goes to the
            // first pet and 70% is kept. Example: 100 becomes 20, then the pet gets 6 and the unit
            // keeps 14. The pet's share passes through the pet's own beAttackByBuild reductions.
            if (roleCs.iId == 5)
            {
                if (arrExolveCs[1].bAwake && bInShadow != 1)
                {
                    damage = castFloatToInt(damage * 0.2f);
                }
                if (arrExolveCs[2].bAwake && pets.Count != 0)
                {
                    int petDamage = castFloatToInt(damage * 0.3f);
                    damage = castFloatToInt(damage * 0.7f);
                    pets[0].beAttackByBuild(petDamage, cs.belongFight, cs.bByPlayer, cs.iBuildSort);
                }
            }

            // Hit numbers are shown only when the attacker is the local fight,
            // mainGameManger.m_fight.
            if (cs.bByPlayer && cs.belongFight != null && cs.belongFight == mainGameManger.m_fight)
            {
                addHitNum(damage, false);
            }
            // Lifesteal from the attacker's buff slot 103 is a percent of final damage; 80 damage
            // with 25 heals 20. Player hits heal through doHealthChg, so the heal can overflow
            // into the attacker's mount. Non-player weapon 25 instead adds straight to the
            // attacker's first pet's iHp.
            if (cs.belongFight != null && (cs.belongFight.arrBuffKey[103] != 0))
            {
                if (cs.bByPlayer)
                {
                    int iHealDamage = castFloatToInt(damage * (cs.belongFight.arrBuffKey[103] * 1.0f / 100));
                    cs.belongFight.doHealthChg(iHealDamage);
                }
                else if (cs.weapon != null && cs.weapon.iId == 25)
                {
                    int iHealDamage = castFloatToInt(damage * (cs.belongFight.arrBuffKey[103] * 1.0f / 100));
                    if (cs.belongFight.pets.Count != 0)
                    {
                        cs.belongFight.pets[0].iHp += iHealDamage;
                        cs.belongFight.pets[0].updateHealth();
                    }
                }
            }
            if (cs.belongFight != null)
            {
                // The attacker is credited with the full reduced damage, even when it exceeds the
                // HP the target had left.
                cs.belongFight.iHurtNum += damage;
            }
            // When mounted, the whole hit comes off mount HP and iHp is untouched. The kill check
            // at the end reads iHp only, so a hit absorbed by the mount credits no kill unless iHp
            // was already zero or below.
            if (mount != null)
            {
                iMountHp -= damage;
                updateMountHp();
            }
            else
            {
                if (iHp - damage <= 0 && cs.belongFight != null)
                {
                    // The drop rate becomes 100 plus the killer's buff 128, before the death drop.
                    iBaoLv = 100 + cs.belongFight.arrBuffKey[128];
                }
                iHp -= damage;
                updateHealth(false);
            }
            // Weapons 2 and 3 play an impact sound.
            if (cs.weapon != null)
            {
                if (cs.weapon.iId == 2 || cs.weapon.iId == 3)
                {
                    PlaySounds("gongjian_jizhong");
                }
            }
            // Weapons 27 and 33 each roll a 30% chance of bJiyun when the attacker's matching
            // arrExolveCs entry (0 or 1) is awake.
            if (
                cs.weapon != null && cs.weapon.iId == 27 && cs.belongFight != null && cs.belongFight.arrExolveCs[0].bAwake)
            {
                if (mainGameManger.resoureManager.random.Next() % 100 < 30)
                {
                    bJiyun();
                }
            }
            else if (cs.weapon != null && cs.weapon.iId == 33 && cs.belongFight != null && cs.belongFight.arrExolveCs[1].bAwake)
            {
                if (mainGameManger.resoureManager.random.Next() % 100 < 30)
                {
                    bJiyun();
                }
            }
            // Weapon 42 with the attacker's arrExolveCs[0] awake always applies the archer slow,
            // without a roll.
            if (cs.weapon != null && cs.weapon.iId == 42 && cs.belongFight != null && cs.belongFight.arrExolveCs[0].bAwake)
            {
                doInSlowByArcher();
            }
            int killSort = cs.iBuildSort;
            // The kill is reported with the bullet's iBuildSort as the kill sort.
            if (iHp <= 0 && cs.belongFight != null)
            {
                cs.belongFight.doAddKill(this, killSort);
            }
        }

        //被建筑攻击
        public override void beAttackByBuild(int damage, Fight attackFight, bool bByPlayer = false, int iKillSort = 0)
        {
            // Same early exits as beAttackByWeapon: tower riders and dead units take nothing.
            if (rideTower != null)
            {
                return;
            }
            if (bDead)
            {
                return;
            }
            int hurt = damage;
            if (arrBuffKey[22] != 0)
            {
                hurt = castFloatToInt(hurt * ((100 - arrBuffKey[22]) / 100.0f));
            }
            // The slot-120 reduction applies when the hit is player-caused or the kill sort is 7.
            if (bByPlayer || iKillSort == 7)
            {
                hurt = castFloatToInt(hurt * (100 - arrBuffKey[120]) / 100.0f);
            }
            if (mainGameManger.iHelpNum != 0 && iPlayerId == 1)
            {
                hurt = hitSpSlow;
            }
            // This lifesteal is computed from the incoming damage argument, before this target's
            // reductions. Damage 100 with buff 10 heals 10 even if hurt was cut to 50.
            if (bByPlayer && attackFight != null && (attackFight.arrBuffKey[103] != 0))
            {
                int iHealDamage = castFloatToInt(damage * (attackFight.arrBuffKey[103] * 1.0f / 100));
                attackFight.doHealthChg(iHealDamage);
            }
            // Stun roll for player-caused hits from an attacker of role 6, using that attacker's
            // buff slot 133 as the percent chance.
            if (bByPlayer && attackFight != null && attackFight.roleCs.iId == 6 && attackFight.arrBuffKey[133] != 0 && mainGameManger.resoureManager.random.Next() % 100 < attackFight.arrBuffKey[133])
            {
                iBeAttackTimes = hitSpSlow;
                addEffect("Effect/P_yun");
                hitVc = new Vector3(0, 0, 0);
                bHitVc = false;
            }
            // Same role-5 split as the weapon path. The pet's share is passed on with the same
            // attacker, player flag and kill sort.
            if (roleCs.iId == 5)
            {
                if (arrExolveCs[1].bAwake && bInShadow != 1)
                {
                    hurt = castFloatToInt(hurt * 0.2f);
                }
                if (arrExolveCs[2].bAwake && pets.Count != 0)
                {
                    int petDamage = castFloatToInt(hurt * 0.3f);
                    hurt = castFloatToInt(hurt * 0.7f);
                    pets[0].beAttackByBuild(petDamage, attackFight, bByPlayer, iKillSort);
                }
            }
            // Unlike the weapon path, this path plays no sound and applies no bJiyun or slow on
            // hit.
            if (bByPlayer && attackFight == mainGameManger.m_fight)
            {
                addHitNum(hurt, false);
            }
            if (attackFight != null)
            {
                attackFight.iHurtNum += hurt;
            }
            // Damage goes to mount HP when mounted, otherwise to iHp. Only the iHp branch can set
            // iBaoLv.
            if (mount != null)
            {
                iMountHp -= hurt;
                updateMountHp();
            }
            else
            {
                if (iHp - hurt <= 0 && attackFight != null)
                {
                    iBaoLv = 100 + attackFight.arrBuffKey[128];
                }
                iHp -= hurt;
                updateHealth(false);
            }
            // The kill is credited with the caller's iKillSort, which defaults to 0.
            if (iHp <= 0 && attackFight != null)
            {
                attackFight.doAddKill(this, iKillSort);
            }
        }


        //改变动画
        public void chgAnim(Animator_Action iStates)
        {
            // The rider animator and, when mounted, the mount animator share the same state value.
            // The "ride" parameter holds the mount's iId when mounted and 0 otherwise. mountInfo
            // must be set whenever mount is.
            man_ani.SetInteger("state", (int)iStates);
            nowAction = iStates;
            if (mount != null)
            {
                man_ani.SetInteger("ride", mountInfo.iId);
                mount_anim.SetInteger("state", (int)iStates);
            }
            else
            {
                man_ani.SetInteger("ride", 0);
            }
        }

        //技能更新
        public void SkillUpdate()
        {
            // Iterates from the end so that arrSkill.Remove inside the loop does not skip the next
            // entry. iBuffNum counts the buff bars shown so far on this call.
            int iBuffNum = 0;
            for (int i = arrSkill.Count - 1; i >= 0; i--)
            {
                SkillItem item = arrSkill[i];
                if (item.iNowDurTimes > 0)
                {
                    item.iNowDurTimes--;
                    // Buff key 26 heals buffValue / 50 on every call while it runs, so a value of
                    // 100 heals 2 per call. Key 184 heals 1 per call.
                    if (item.buffKey1 == 26 || item.buffKey2 == 26)
                    {
                        if (item.buffKey1 == 26)
                        {
                            doHealthChg(castFloatToInt(item.buffValue1 * 1.0f / 50));
                        }
                        if (item.buffKey2 == 26)
                        {
                            doHealthChg(castFloatToInt(item.buffValue2 * 1.0f / 50));
                        }
                    }
                    if (item.buffKey1 == 184 || item.buffKey2 == 184)
                    {
                        doHealthChg(1);
                    }
                    // Skills 53, 54 and 55 each drive their own UI bar. Fill is 1 - remaining /
                    // (time * 50), so time 10 with 250 remaining gives 0.5. Each visible bar sits
                    // 20 units right of the previous one.
                    if (playerUi != null && item.iId == 53)
                    {
                        playerUi.Find("buff1").gameObject.SetActive(true);
                        playerUi.Find("buff1/pro").GetComponent<Image>().fillAmount = 1 - item.iNowDurTimes * 1.0f / (item.time * 50);

                        playerUi.Find("buff1").localPosition = new Vector3(46.5f + 20 * iBuffNum, 43.4f, 0);
                        iBuffNum++;
                    }
                    if (playerUi != null && item.iId == 54)
                    {
                        playerUi.Find("buff2").gameObject.SetActive(true);
                        playerUi.Find("buff2/pro").GetComponent<Image>().fillAmount = 1 - item.iNowDurTimes * 1.0f / (item.time * 50);

                        playerUi.Find("buff2").localPosition = new Vector3(46.5f + 20 * iBuffNum, 43.4f, 0);
                        iBuffNum++;
                    }
                    if (playerUi != null && item.iId == 55)
                    {
                        playerUi.Find("buff3").gameObject.SetActive(true);
                        playerUi.Find("buff3/pro").GetComponent<Image>().fillAmount = 1 - item.iNowDurTimes * 1.0f / (item.time * 50);

                        playerUi.Find("buff3").localPosition = new Vector3(46.5f + 20 * iBuffNum, 43.4f, 0);
                        iBuffNum++;
                    }

                    // On expiry each buff value is subtracted from arrBuffKey at index key - 1,
                    // mirroring doAddSkill, and clamped at 0 so overlapping sources cannot go
                    // negative.
                    if (item.iNowDurTimes == 0)
                    {
                        if (item.buffKey1 != 0)
                        {
                            arrBuffKey[item.buffKey1 - 1] -= item.buffValue1;
                            if (arrBuffKey[item.buffKey1 - 1] < 0)
                            {
                                arrBuffKey[item.buffKey1 - 1] = 0;
                            }
                        }
                        if (item.buffKey2 != 0)
                        {
                            arrBuffKey[item.buffKey2 - 1] -= item.buffValue2;
                            if (arrBuffKey[item.buffKey2 - 1] < 0)
                            {
                                arrBuffKey[item.buffKey2 - 1] = 0;
                            }
                        }
                        if (playerUi != null)
                        {
                            if (item.iId == 53)
                            {
                                playerUi.Find("buff1").gameObject.SetActive(false);
                            }
                            if (item.iId == 54)
                            {
                                playerUi.Find("buff2").gameObject.SetActive(false);
                            }
                            if (item.iId == 55)
                            {
                                playerUi.Find("buff3").gameObject.SetActive(false);
                            }
                        }
                        arrSkill.Remove(item);
                        // Cleanup only for the unit's own skill. Skill 13 calls
                        // doRezheYinshen(false) unless bInShadow is 1, then setHide(1). Buff key
                        // 12 resets iWeaponAttackTimes to 6.
                        if (item == mySkill)
                        {
                            if (item.iId == 13)
                            {
                                if (bInShadow != 1)
                                {
                                    doRezheYinshen(false);
                                }
                                setHide(1);
                            }
                            if (item.buffKey1 == 12 || item.buffKey2 == 12)
                            {
                                iWeaponAttackTimes = 6;
                                if (bPlayer)
                                {
                                    updateWeaponTimes();
                                }
                            }
                        }
                        if (item == mountSkill && mount != null)
                        {
                            mount_anim.SetInteger("state", 0);
                        }
                        // A res of "0" means the skill has no effect to remove.
                        if (!item.res.Equals("0"))
                        {
                            delEffect(item.res);
                        }
                        // Skills whose first buff key is 47, 48, hitSpSlow or 52 return the unit
                        // to STAND when they end.
                        if (item.buffKey1 == 47 || item.buffKey1 == 48 || item.buffKey1 == hitSpSlow || item.buffKey1 == 52)
                        {
                            chgAnim(Animator_Action.STAND);
                        }
                        if (item.iId == 53)
                        {
                            transform.localScale = new Vector3(1, 1, 1);
                        }
                    }
                    else if (item.buffKey1 == hitSpSlow && item.iNowDurTimes == 15)
                    {
                        // Fires once, when the countdown of a hitSpSlow-keyed skill reaches
                        // exactly 15, not at expiry.
                        doShotHuoxi();
                    }
                }
            }
            // Countdown started at 1000 by chgYanMo(true); when it reaches 0 the transformation is
            // undone.
            if (iYanMobianshenCd > 0)
            {
                iYanMobianshenCd--;
                if (iYanMobianshenCd == 0)
                {
                    //人物变身
                    chgYanMo(false);
                    addEffect("Effect/P_Jianzao1");
                }
            }
        }



        public void beAttackByOtherBuild(BuildInfo buildInfo, Fight fight)
        {
            // Spawns the build prefab under the rider model, 0.5 up with zero rotation, and ties
            // it to the attacking fight and this unit. The prefab needs a "qibaofu/qibaofu001"
            // child with a SkinnedMeshRenderer, or the GetComponent call on the null Find result
            // throws.
            addBuild = AppFacade.panelMgr.InitUIPrefebByName(buildInfo.path, man.transform).GetComponent<BuildCs>();
            addBuild.transform.localPosition = new Vector3(0, 0.5f, 0);
            addBuild.transform.localEulerAngles = Vector3.zero;
            addBuild.initInfoOther(buildInfo, mainGameManger, fight, this);
            addBuildMesh = addBuild.transform.Find("qibaofu/qibaofu001").GetComponent<SkinnedMeshRenderer>().material;
        }



        public void beAttackBySkill(int iId, Vector3 vec, Fight fight)
        {
            // Skill 22 stuns for time / 10 / 0.02 ticks, so time 30 gives 150. It then deals a
            // fixed 150 as non-player building damage.
            if (iId == 22)
            {
                SkillItem item = SkillItem.getSkillItem(iId);
                iBeAttackTimes = castFloatToInt(item.time / 10.0f / 0.02f);
                addEffect("Effect/P_yun");
                hitVc = new Vector3(0, 0, 0);
                bHitVc = false;
                beAttackByBuild(150, fight);
            }
            else
            {
                // Other skills knock the target back along the attacker's move direction at the
                // attacker's move speed. The stun lasts the attacker's iQuickTimes capped at 5.
                hitVc = fight.vec_move;
                bHitVc = true;
                if (fight.iQuickTimes < 5)
                {
                    iBeAttackTimes = fight.iQuickTimes;
                }
                else
                {
                    iBeAttackTimes = 5;
                }
                addEffect("Effect/P_yun");
                hitBackSp = fight.getMoveSp();
                // Damage is 30 scaled by the attacker's buff slot 107 (a buff of 50 gives 45) and
                // counts as player-caused.
                beAttackByBuild(castFloatToInt(30 * (1 + fight.arrBuffKey[107] / 100.0f)), fight, true);
            }
        }
        //改变武器显示隐藏
        public void chgWeapon(bool bShow)
        {
            // Both branches read handBuild.weaponId, so handBuild must be set before either call.
            if (bShow)
            {
                weaponCs = Weapon.getWeaponById(handBuild.weaponId, this);
                // Weapon 16 switches to the bianshen skin and shows two extra effects. Weapon 17
                // hides both hand objects. Any other weapon shows Weapon1 and binds it as
                // weaponImg, so chgWeaponShow toggles it later.
                if (handBuild.weaponId == 16)
                {
                    chgBianshenSkin();
                    man.GetComponent<WeaponHandPos>().otherEff1.gameObject.SetActive(true);
                    man.GetComponent<WeaponHandPos>().otherEff2.gameObject.SetActive(true);
                }
                else if (handBuild.weaponId == 17)
                {
                    man.GetComponent<WeaponHandPos>().pos.Find("Weapon").gameObject.SetActive(false);
                    man.GetComponent<WeaponHandPos>().pos.Find("Weapon1").gameObject.SetActive(false);
                }
                else
                {
                    man.GetComponent<WeaponHandPos>().pos.Find("Weapon").gameObject.SetActive(false);
                    man.GetComponent<WeaponHandPos>().pos.Find("Weapon1").gameObject.SetActive(true);
                    weaponCs.weaponImg = man.GetComponent<WeaponHandPos>().pos.Find("Weapon1").gameObject;
                }
                if (bPlayer)
                {
                    updateWeaponTimes();
                }
            }
            else
            {
                if (handBuild.weaponId == 16)
                {
                    chgSkin();
                    man.GetComponent<WeaponHandPos>().otherEff1.gameObject.SetActive(false);
                    man.GetComponent<WeaponHandPos>().otherEff2.gameObject.SetActive(false);
                }
                else if (handBuild.weaponId == 17)
                {
                    man.GetComponent<WeaponHandPos>().pos.Find("Weapon").gameObject.SetActive(true);
                    man.GetComponent<WeaponHandPos>().pos.Find("Weapon1").gameObject.SetActive(false);
                }
                else
                {
                    man.GetComponent<WeaponHandPos>().pos.Find("Weapon1").gameObject.SetActive(false);
                    man.GetComponent<WeaponHandPos>().pos.Find("Weapon").gameObject.SetActive(true);
                }
                // After hiding, the weapon falls back to the changed model's weapon when bChgBuild
                // is set, otherwise to manWeapon.
                if (bChgBuild != null)
                {
                    weaponCs = Weapon.getWeaponById(bChgBuild.weaponId, this);
                }
                else
                {
                    weaponCs = manWeapon;
                }
                if (bPlayer)
                {
                    updateWeaponTimes();
                }
            }
        }

        //增加技能
        public bool doAddSkill(int iId)
        {
            // A skill already active is rejected with false; its duration is not refreshed.
            foreach (SkillItem item in arrSkill)
            {
                if (item.iId == iId)
                {
                    return false;
                }
            }
            SkillItem skillItem = SkillItem.getSkillItem(iId);
            // time / 10 is integer division, so time 25 gives 2 * hitSpSlow.
            skillItem.iNowDurTimes = skillItem.time / 10 * hitSpSlow;
            if (iId == 24)
            {
                // Skill 24 lasts longer by buff slot 137 as a percent; 100 ticks with 20 becomes
                // 120.
                skillItem.iNowDurTimes = castFloatToInt(skillItem.iNowDurTimes * (1 + arrBuffKey[137] / 100.0f));
            }
            // Buff values are added at index key - 1 here and taken back by SkillUpdate on expiry.
            if (skillItem.buffKey1 != 0)
            {
                arrBuffKey[skillItem.buffKey1 - 1] += skillItem.buffValue1;
            }
            if (skillItem.buffKey2 != 0)
            {
                arrBuffKey[skillItem.buffKey2 - 1] += skillItem.buffValue2;
            }

            if (!skillItem.res.Equals("0"))
            {
                addEffect(skillItem.res);
            }
            arrSkill.Add(skillItem);
            return true;
        }

        //增加资源
        public void doAddRes(int iSort, int iNum)
        {
            // Sort 3 adds to meat, 1 to stone and 2 to wood. Any other sort changes nothing but
            // still refreshes the player's resource UI.
            if (iSort == 3)
            {
                iMeatNum += iNum;
            }
            if (iSort == 1)
            {
                iStoneNum += iNum;
            }
            if (iSort == 2)
            {
                iWoodNum += iNum;
            }
            if (bPlayer)
            {
                mainGameManger.updateResInfo();
            }

        }

        //妖魔变身改变
        public void chgYanMo(bool bTrue)
        {
            if (bTrue)
            {
                // Transforming needs bChgBuild. It sets max HP from bChgBuild and fills HP to
                // full, then starts the 1000-count revert timer that SkillUpdate runs down.
                chgBianshenSkin();
                man.Find("yanmo").gameObject.SetActive(true);
                moveSp = bChgBuild.speed * 10;
                weaponCs = Weapon.getWeaponById(bChgBuild.weaponId, this);
                iMaxHp = bChgBuild.hp;
                iHp = getMaxHp();
                updateHealth(false);
                iYanMobianshenCd = 1000;
                if (bPlayer)
                {
                    updateSkillIcon();
                }
            }
            else
            {
                chgSkin();
                man.Find("yanmo").gameObject.SetActive(false);
                weaponCs = manWeapon;
                moveSp = roleCs.speed * 10;
                // Reverting keeps the HP fraction in ten-thousandths. 300 of 600 gives 5000; with
                // a new max of 200, iHp becomes 100.
                int iHpRate = castFloatToInt(iHp * 1.0f / getMaxHp() * 10000);
                iMaxHp = roleCs.hp;

                iHp = castFloatToInt(getMaxHp() * iHpRate / 10000.0f);
                updateHealth(false);
                if (bPlayer)
                {
                    updateSkillIcon();
                }

            }
        }

        //人偶张换
        public void chgMan(bool bTrue)
        {
            if (bTrue)
            {
                // The current rotation is saved so the new model faces the same way once shown.
                Vector3 lastAngle = man.localEulerAngles;
                man.gameObject.SetActive(false);
                if (man1 == null)
                {
                    // The changed-model prefab is created once and reused through man1 on later
                    // changes.
                    man1 = AppFacade.panelMgr.InitUIPrefebByName(bChgBuild.path, m_trans).GetComponent<Transform>();
                }
                man = man1;
                // The qizi object is moved onto the active model at a fixed offset so it follows
                // the new rig.
                if (qizi != null)
                {
                    qizi.transform.parent = man;
                    qizi.transform.localPosition = new Vector3(0, 0.132f, -0.065f);
                    qizi.transform.localEulerAngles = new Vector3(90, 0, -70);
                }
                man.localEulerAngles = new Vector3(270, 0, 0);
                man.localPosition = Vector3.zero;
                man_ani = man.GetComponent<Animator>();
                // The animator and material are re-fetched from the new model, which must have a
                // "model" child with a SkinnedMeshRenderer.
                manMesh = man.transform.Find("model").GetComponent<SkinnedMeshRenderer>().material;
                if (roleCs.iId == 7)
                {
                    chgSkin();//换皮
                }
                man.localEulerAngles = lastAngle;
                man.gameObject.SetActive(true);
                weaponCs = Weapon.getWeaponById(bChgBuild.weaponId, this);
                // The HP fraction is kept the same way as in chgYanMo.
                int iHpRate = castFloatToInt(iHp * 1.0f / getMaxHp() * 10000);
                iMaxHp = bChgBuild.hp;
                iHp = castFloatToInt(getMaxHp() * iHpRate / 10000.0f);
                // Buff slot 132 heals that percent of the new max. Any excess is clamped back to
                // max, though doHealthChg may already have sent part of it to the mount.
                if (arrBuffKey[132] != 0)
                {
                    doHealthChg(castFloatToInt(getMaxHp() * arrBuffKey[132] / 100.0f));
                    if (iHp > getMaxHp())
                    {
                        iHp = getMaxHp();
                    }
                }
                moveSp = bChgBuild.speed * 10;
                manMesh.SetFloat("_Value1", 0);
            }
            else
            {
                {
                    // The held build is dropped first, because chgWeapon(false) reads handBuild
                    // and must run before it is cleared.
                    if (handBuild != null)
                    {
                        chgWeapon(false);
                        handBuild = null;
                        updateWeaponTimes();
                    }
                    Vector3 lastAngle = man.localEulerAngles;
                    man.gameObject.SetActive(false);
                    man = base_man;
                    if (qizi != null)
                    {
                        qizi.transform.parent = man;
                        qizi.transform.localPosition = new Vector3(0, 0.132f, -0.065f);
                        qizi.transform.localEulerAngles = new Vector3(90, 0, -70);
                    }
                    man.localPosition = Vector3.zero;
                    man_ani = man.GetComponent<Animator>();
                    manMesh = man.transform.Find("model").GetComponent<SkinnedMeshRenderer>().material;
                    man.localEulerAngles = lastAngle;
                    man.gameObject.SetActive(true);
                    weaponCs = manWeapon;
                    int iHpRate = castFloatToInt(iHp * 1.0f / getMaxHp() * 10000);
                    iMaxHp = roleCs.hp;
                    iHp = castFloatToInt(getMaxHp() * iHpRate / 10000.0f);
                    updateHealth(false);
                    moveSp = roleCs.speed * 10;
                    manMesh.SetFloat("_Value1", 0);
                    chgWeaponShow(true);
                }
            }
        }

        //武器显示
        public void chgWeaponShow(bool bShow)
        {
            // Only toggles when a weapon image was bound by chgWeapon; otherwise it does nothing.
            if (weaponCs.weaponImg != null)
            {
                weaponCs.weaponImg.SetActive(bShow);
            }
        }

        //获取技能发射方向
        private Vector3 getSkillDir()
        {
            Vector3 skillDir = Vector3.zero;
            // When standing still, the direction comes from the mount angle if mountInfo is set,
            // otherwise from the man angle. It is rotated from up about -z, y is flipped, and x
            // and y are cut to four decimal places through castFloatToInt.
            if (!move)
            {
                Vector3 up = new Vector3(0, 1, 0);
                if (mountInfo != null)
                {
                    skillDir = Quaternion.AngleAxis(iMountAngle, new Vector3(0, 0, -1)) * up;
                }
                else if (move)
                {
                    skillDir = vec_move;
                }
                else
                {
                    skillDir = Quaternion.AngleAxis(iManAngle, new Vector3(0, 0, -1)) * up;
                }
                skillDir.y *= (-1);
                skillDir = new Vector3(castFloatToInt(skillDir.x * 10000) / 10000.0f, castFloatToInt(skillDir.y * 10000) / 10000.0f, skillDir.z);
                // This puts the unit into moving state, so the next call takes the else branch.
                move = true;
                bShowMove = true;
                bStop = true;
            }
            else
            {
                // While moving, a queued bNextDir takes priority over the current move vector.
                if (bHaveNextDir)
                {
                    skillDir = bNextDir;
                }
                else
                {
                    skillDir = vec_move;
                }
            }
            return skillDir;
        }

    }

}
