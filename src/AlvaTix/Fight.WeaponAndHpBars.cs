/*
 * Part of Fight that turns one attack into its effects and keeps the vehicle hp bar in step.
 * showWeapon reads weaponCs, the buff table arrBuffKey and the skill durations. For ranged weapons
 * (range over 10) it spawns a BulletCs at a muzzle point. Otherwise it deals damage at once to
 * fighters, pets, bosses and buildings within reach. It then uses up per-attack state such as
 * bSuperAttack, bDuWeapon and handBuild uses. doRezheYinshen swaps the skill icon and restarts the
 * cooldown, doBoomSelf turns part of the carried stone, wood and meat into dropped bundles, and
 * chgHpShow with the two update methods picks the tower or mount bar and sets its fill from
 * current hp.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
namespace AlvaTix{
    public partial class Fight : GameItemCs
    {
        /// <summary>
        /// With b true, only a player-controlled fighter sees a change: the skill icon becomes
        /// image 99 and the effect plays. With b false, skill 13 has its duration count cut to 1
        /// and the cooldown restarts at full length for every fighter, since iSkillCd and
        /// iSkillCdMax are both set to mySkill.cdTime. A player also gets the skill's own icon
        /// back.
        /// </summary>
        public void doRezheYinshen(bool b)
        {
            if (b)
            {
                if (this.bPlayer)
                {
                    this.mainGameManger.chgSkillIcon(99);
                    this.addEffect("Effect/P_Jianzao1");
                }
            }
            else
            {
                if (this.mySkill != null && this.mySkill.iId == 13)
                {
                    this.mySkill.iNowDurTimes = 1;
                }
                this.iSkillCd = this.mySkill.cdTime;
                this.iSkillCdMax = this.mySkill.cdTime;
                if (this.bPlayer)
                {
                    this.mainGameManger.chgSkillIcon(this.mySkill.image);
                    this.addEffect("Effect/P_Jianzao1");
                }
            }
        }

        /// <summary>
        /// Performs one attack against attackTarget and always returns false, including the early
        /// return when there is no target. Ranged weapons spawn and set up a bullet; other weapons
        /// deal damage at once to everything in strike range. bSuperAttack is cleared at the end,
        /// so it covers exactly one call that gets past the target check.
        /// </summary>
        public bool showWeapon()
        {
            if (this.attackTarget == null)
            {
                return false;
            }
            Vector3 up = new Vector3(0f, 1f, 0f);
            Vector3 dir = Vector3.zero;
            // Weapon 7 has a limited shot count. Each shot decrements iWeaponAttackTimes, and the
            // shot that brings it to 0 triggers doUseSkill(5, true). With the count already at 0
            // the weapon still fires, but nothing more happens here.
            if (this.weaponCs.iId == 7 && this.iWeaponAttackTimes > 0)
            {
                this.iWeaponAttackTimes--;
                if (this.bPlayer)
                {
                    this.updateWeaponTimes();
                }
                if (this.iWeaponAttackTimes == 0)
                {
                    this.doUseSkill(5, true);
                }
            }
            // superSort marks the shot as special for the bullet: 1 for a skill whose buffKey1 is
            // 46, 2 for buffKey1 45, and 0 otherwise. A live duration (iNowDurTimes > 1) is used
            // up by dropping it to 1, so the effect applies to one shot. The checks run in order,
            // so a 45 effect on either skill overrides a 46 found earlier, and both skills are
            // used up if both qualify.
            int superSort = 0;
            if (this.mySkill != null && this.mySkill.buffKey1 == 46 && this.mySkill.iNowDurTimes > 1)
            {
                superSort = 1;
                this.mySkill.iNowDurTimes = 1;
            }
            if (this.mountSkill != null && this.mountSkill.buffKey1 == 46 && this.mountSkill.iNowDurTimes > 1)
            {
                superSort = 1;
                this.mountSkill.iNowDurTimes = 1;
            }
            if (this.mySkill != null && this.mySkill.buffKey1 == 45 && this.mySkill.iNowDurTimes > 1)
            {
                superSort = 2;
                this.mySkill.iNowDurTimes = 1;
            }
            if (this.mountSkill != null && this.mountSkill.buffKey1 == 45 && this.mountSkill.iNowDurTimes > 1)
            {
                superSort = 2;
                this.mountSkill.iNowDurTimes = 1;
            }
            int spawnX = 0;
            int spawnY = 0;
            // A range over 10 selects the projectile path; anything else, including exactly 10, is
            // melee.
            if (this.weaponCs.range > 10)
            {
                // The bullet is created far off-screen, at -1000 on each axis under
                // mainGameManger's transform, and is only moved to the muzzle once the weapon case
                // below has computed it.
                GameObject bulletObj = AppFacade.panelMgr.InitUIPrefebByName(this.weaponCs.path, this.mainGameManger.transform, new Vector3(-1000f, -1000f, -1000f), -1);
                // Each case uses the same steps with its own angle offset and muzzle distance. The
                // up vector is turned by angle a about -z and its y is negated, which gives (sin
                // a, -cos a): 0 points to (0, -1) and 90 to (1, 0). The direction is then
                // normalised and quantised to steps of 1/10000. muzzleDis is half of a 0.3 body
                // size, scaled 10 percent per iBig step above 1, plus an offset. With offset 0.2,
                // iBig 1 gives 0.15 + 0.2 = 0.35 and iBig 3 gives 0.18 + 0.2 = 0.38.
                if (this.weaponCs.iId == 7)
                {
                    // Angle offsets below: -15 for weapons 7, 8, 6, 24, 28, 29 and 32; -20 for 1,
                    // 41, 12 and 14; -35 for 11; none for 4, 9, 27 and the default case.
                    dir = Quaternion.AngleAxis(this.iManAngle - 15, new Vector3(0f, 0f, -1f)) * up;
                    dir.y *= -1f;
                    dir = dir.normalized;
                    dir = new Vector3(Fight.castFloatToInt(dir.x * 10000f) / 10000f, Fight.castFloatToInt(dir.y * 10000f) / 10000f, dir.z);
                    float muzzleDis = (1f + (this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.2f;
                    Vector3 muzzlePos = this.iRealPosition + dir * muzzleDis;
                    bulletObj.transform.localPosition = muzzlePos;
                    // spawnX/spawnY hold the spawn point in fixed-point units of 1/10000; the bullet
                    // is initialised from these integers rather than the float position.
                    spawnX = Fight.castFloatToInt(muzzlePos.x * 10000f);
                    spawnY = Fight.castFloatToInt(muzzlePos.y * 10000f);
                }
                else if (this.weaponCs.iId == 4)
                {
                    // Weapon 4 subtracts the offset, so its spawn point lies behind the fighter,
                    // opposite dir, while dir itself is still passed to the bullet.
                    dir = Quaternion.AngleAxis(this.iManAngle, new Vector3(0f, 0f, -1f)) * up;
                    dir.y *= -1f;
                    dir = dir.normalized;
                    dir = new Vector3(Fight.castFloatToInt(dir.x * 10000f) / 10000f, Fight.castFloatToInt(dir.y * 10000f) / 10000f, dir.z);
                    float muzzleDis = (1f + (this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.1f;
                    Vector3 muzzlePos = this.iRealPosition - dir * muzzleDis;
                    bulletObj.transform.localPosition = muzzlePos;
                    spawnX = Fight.castFloatToInt(muzzlePos.x * 10000f);
                    spawnY = Fight.castFloatToInt(muzzlePos.y * 10000f);
                }
                else if (this.weaponCs.iId == 9 || this.weaponCs.iId == 27)
                {
                    dir = Quaternion.AngleAxis(this.iManAngle, new Vector3(0f, 0f, -1f)) * up;
                    dir.y *= -1f;
                    dir = dir.normalized;
                    dir = new Vector3(Fight.castFloatToInt(dir.x * 10000f) / 10000f, Fight.castFloatToInt(dir.y * 10000f) / 10000f, dir.z);
                    float muzzleDis = (1f + (this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.2f;
                    Vector3 muzzlePos = this.iRealPosition + dir * muzzleDis;
                    bulletObj.transform.localPosition = muzzlePos;
                    spawnX = Fight.castFloatToInt(muzzlePos.x * 10000f);
                    spawnY = Fight.castFloatToInt(muzzlePos.y * 10000f);
                }
                else if (this.weaponCs.iId == 8)
                {
                    dir = Quaternion.AngleAxis(this.iManAngle - 15, new Vector3(0f, 0f, -1f)) * up;
                    dir.y *= -1f;
                    dir = dir.normalized;
                    dir = new Vector3(Fight.castFloatToInt(dir.x * 10000f) / 10000f, Fight.castFloatToInt(dir.y * 10000f) / 10000f, dir.z);
                    float muzzleDis = (1f + (this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.1f;
                    Vector3 muzzlePos = this.iRealPosition + dir * muzzleDis;
                    bulletObj.transform.localPosition = muzzlePos;
                    spawnX = Fight.castFloatToInt(muzzlePos.x * 10000f);
                    spawnY = Fight.castFloatToInt(muzzlePos.y * 10000f);
                }
                else if (this.weaponCs.iId == 11)
                {
                    dir = Quaternion.AngleAxis(this.iManAngle - 35, new Vector3(0f, 0f, -1f)) * up;
                    dir.y *= -1f;
                    dir = dir.normalized;
                    dir = new Vector3(Fight.castFloatToInt(dir.x * 10000f) / 10000f, Fight.castFloatToInt(dir.y * 10000f) / 10000f, dir.z);
                    float muzzleDis = (1f + (this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.1f;
                    Vector3 muzzlePos = this.iRealPosition + dir * muzzleDis;
                    bulletObj.transform.localPosition = muzzlePos;
                    spawnX = Fight.castFloatToInt(muzzlePos.x * 10000f);
                    spawnY = Fight.castFloatToInt(muzzlePos.y * 10000f);
                }
                else if (this.weaponCs.iId == 1 || this.weaponCs.iId == 41)
                {
                    dir = Quaternion.AngleAxis(this.iManAngle - 20, new Vector3(0f, 0f, -1f)) * up;
                    dir.y *= -1f;
                    dir = dir.normalized;
                    dir = new Vector3(Fight.castFloatToInt(dir.x * 10000f) / 10000f, Fight.castFloatToInt(dir.y * 10000f) / 10000f, dir.z);
                    float muzzleDis = (1f + (this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.2f;
                    Vector3 muzzlePos = this.iRealPosition + dir * muzzleDis;
                    bulletObj.transform.localPosition = muzzlePos;
                    spawnX = Fight.castFloatToInt(muzzlePos.x * 10000f);
                    spawnY = Fight.castFloatToInt(muzzlePos.y * 10000f);
                }
                else if (this.weaponCs.iId == 6)
                {
                    dir = Quaternion.AngleAxis(this.iManAngle - 15, new Vector3(0f, 0f, -1f)) * up;
                    dir.y *= -1f;
                    dir = dir.normalized;
                    dir = new Vector3(Fight.castFloatToInt(dir.x * 10000f) / 10000f, Fight.castFloatToInt(dir.y * 10000f) / 10000f, dir.z);
                    float muzzleDis = (1f + (this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.2f;
                    Vector3 muzzlePos = this.iRealPosition + dir * muzzleDis;
                    bulletObj.transform.localPosition = muzzlePos;
                    spawnX = Fight.castFloatToInt(muzzlePos.x * 10000f);
                    spawnY = Fight.castFloatToInt(muzzlePos.y * 10000f);
                }
                else if (this.weaponCs.iId == 12)
                {
                    dir = Quaternion.AngleAxis(this.iManAngle - 20, new Vector3(0f, 0f, -1f)) * up;
                    dir.y *= -1f;
                    dir = dir.normalized;
                    dir = new Vector3(Fight.castFloatToInt(dir.x * 10000f) / 10000f, Fight.castFloatToInt(dir.y * 10000f) / 10000f, dir.z);
                    float muzzleDis = (1f + (this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.2f;
                    Vector3 muzzlePos = this.iRealPosition + dir * muzzleDis;
                    bulletObj.transform.localPosition = muzzlePos;
                    spawnX = Fight.castFloatToInt(muzzlePos.x * 10000f);
                    spawnY = Fight.castFloatToInt(muzzlePos.y * 10000f);
                }
                else if (this.weaponCs.iId == 14)
                {
                    dir = Quaternion.AngleAxis(this.iManAngle - 20, new Vector3(0f, 0f, -1f)) * up;
                    dir.y *= -1f;
                    dir = dir.normalized;
                    dir = new Vector3(Fight.castFloatToInt(dir.x * 10000f) / 10000f, Fight.castFloatToInt(dir.y * 10000f) / 10000f, dir.z);
                    float muzzleDis = (1f + (this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.2f;
                    Vector3 muzzlePos = this.iRealPosition + dir * muzzleDis;
                    bulletObj.transform.localPosition = muzzlePos;
                    spawnX = Fight.castFloatToInt(muzzlePos.x * 10000f);
                    spawnY = Fight.castFloatToInt(muzzlePos.y * 10000f);
                }
                else if (this.weaponCs.iId == 22)
                {
                    // Weapons 22, 30 and 36 aim with iMountAngle instead of iManAngle; 22 and 36
                    // also use the longer offsets 0.4 and 0.6.
                    dir = Quaternion.AngleAxis(this.iMountAngle, new Vector3(0f, 0f, -1f)) * up;
                    dir.y *= -1f;
                    dir = dir.normalized;
                    dir = new Vector3(Fight.castFloatToInt(dir.x * 10000f) / 10000f, Fight.castFloatToInt(dir.y * 10000f) / 10000f, dir.z);
                    float muzzleDis = (1f + (this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.4f;
                    Vector3 muzzlePos = this.iRealPosition + dir * muzzleDis;
                    bulletObj.transform.localPosition = muzzlePos;
                    spawnX = Fight.castFloatToInt(muzzlePos.x * 10000f);
                    spawnY = Fight.castFloatToInt(muzzlePos.y * 10000f);
                }
                else if (this.weaponCs.iId == 24)
                {
                    dir = Quaternion.AngleAxis(this.iManAngle - 15, new Vector3(0f, 0f, -1f)) * up;
                    dir.y *= -1f;
                    dir = dir.normalized;
                    dir = new Vector3(Fight.castFloatToInt(dir.x * 10000f) / 10000f, Fight.castFloatToInt(dir.y * 10000f) / 10000f, dir.z);
                    float muzzleDis = (1f + (this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.2f;
                    Vector3 muzzlePos = this.iRealPosition + dir * muzzleDis;
                    bulletObj.transform.localPosition = muzzlePos;
                    spawnX = Fight.castFloatToInt(muzzlePos.x * 10000f);
                    spawnY = Fight.castFloatToInt(muzzlePos.y * 10000f);
                }
                else if (this.weaponCs.iId == 28)
                {
                    dir = Quaternion.AngleAxis(this.iManAngle - 15, new Vector3(0f, 0f, -1f)) * up;
                    dir.y *= -1f;
                    dir = dir.normalized;
                    dir = new Vector3(Fight.castFloatToInt(dir.x * 10000f) / 10000f, Fight.castFloatToInt(dir.y * 10000f) / 10000f, dir.z);
                    float muzzleDis = (1f + (this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.15f;
                    Vector3 muzzlePos = this.iRealPosition + dir * muzzleDis;
                    bulletObj.transform.localPosition = muzzlePos;
                    spawnX = Fight.castFloatToInt(muzzlePos.x * 10000f);
                    spawnY = Fight.castFloatToInt(muzzlePos.y * 10000f);
                }
                else if (this.weaponCs.iId == 29 || this.weaponCs.iId == 32)
                {
                    dir = Quaternion.AngleAxis(this.iManAngle - 15, new Vector3(0f, 0f, -1f)) * up;
                    dir.y *= -1f;
                    dir = dir.normalized;
                    dir = new Vector3(Fight.castFloatToInt(dir.x * 10000f) / 10000f, Fight.castFloatToInt(dir.y * 10000f) / 10000f, dir.z);
                    float muzzleDis = (1f + (this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.1f;
                    Vector3 muzzlePos = this.iRealPosition + dir * muzzleDis;
                    bulletObj.transform.localPosition = muzzlePos;
                    spawnX = Fight.castFloatToInt(muzzlePos.x * 10000f);
                    spawnY = Fight.castFloatToInt(muzzlePos.y * 10000f);
                }
                else if (this.weaponCs.iId == 30)
                {
                    dir = Quaternion.AngleAxis(this.iMountAngle, new Vector3(0f, 0f, -1f)) * up;
                    dir.y *= -1f;
                    dir = dir.normalized;
                    dir = new Vector3(Fight.castFloatToInt(dir.x * 10000f) / 10000f, Fight.castFloatToInt(dir.y * 10000f) / 10000f, dir.z);
                    float muzzleDis = (1f + (this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.05f;
                    // Negating the distance puts weapon 30's spawn point behind the fighter along
                    // dir, like weapon 4. With the short 0.05 offset, at iBig 1 that is 0.15 +
                    // 0.05 = 0.2 behind.
                    muzzleDis *= -1f;
                    Vector3 muzzlePos = this.iRealPosition + dir * muzzleDis;
                    bulletObj.transform.localPosition = muzzlePos;
                    spawnX = Fight.castFloatToInt(muzzlePos.x * 10000f);
                    spawnY = Fight.castFloatToInt(muzzlePos.y * 10000f);
                }
                else if (this.weaponCs.iId == 36)
                {
                    dir = Quaternion.AngleAxis(this.iMountAngle, new Vector3(0f, 0f, -1f)) * up;
                    dir.y *= -1f;
                    dir = dir.normalized;
                    dir = new Vector3(Fight.castFloatToInt(dir.x * 10000f) / 10000f, Fight.castFloatToInt(dir.y * 10000f) / 10000f, dir.z);
                    float muzzleDis = (1f + (this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.6f;
                    Vector3 muzzlePos = this.iRealPosition + dir * muzzleDis;
                    bulletObj.transform.localPosition = muzzlePos;
                    spawnX = Fight.castFloatToInt(muzzlePos.x * 10000f);
                    spawnY = Fight.castFloatToInt(muzzlePos.y * 10000f);
                }
                else
                {
                    dir = Quaternion.AngleAxis(this.iManAngle, new Vector3(0f, 0f, -1f)) * up;
                    dir.y *= -1f;
                    dir = dir.normalized;
                    dir = new Vector3(Fight.castFloatToInt(dir.x * 10000f) / 10000f, Fight.castFloatToInt(dir.y * 10000f) / 10000f, dir.z);
                    float muzzleDis = (1f + (this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.2f;
                    Vector3 muzzlePos = this.iRealPosition + dir * muzzleDis;
                    bulletObj.transform.localPosition = muzzlePos;
                    spawnX = Fight.castFloatToInt(muzzlePos.x * 10000f);
                    spawnY = Fight.castFloatToInt(muzzlePos.y * 10000f);
                    // Only the default case hides the weapon at this point; chgWeaponShow(false)
                    // is called again for every ranged shot once the bullet is set up.
                    this.chgWeaponShow(false);
                }
                int fireBonus = 0;
                // fireBonus is a fire bonus from buff 112. It applies only when a finished (iBuildTime
                // == 0) building of type 5 or 59, owned by a teammate, lies within 10000 units. It
                // adds fireBonus percent to damage and lights the bullet's "img/fire" child.
                if (this.arrBuffKey[112] != 0)
                {
                    // Only the arrMoreBuild groups whose indices getCanCheckBuild returns for the
                    // fighter's position are searched.
                    List<int> canCheckBuild = this.mainGameManger.getCanCheckBuild(this.iPosX, this.iPosY);
                    for (int i = 0; i < canCheckBuild.Count; i++)
                    {
                        List<BuildCs> buildGroup = this.mainGameManger.arrMoreBuild[canCheckBuild[i]];
                        for (int j = 0; j < buildGroup.Count; j++)
                        {
                            BuildCs buildCs = buildGroup[j];
                            if (buildCs.buildInfo != null)
                            {
                                if (buildCs.buildInfo.iId == 5 || buildCs.buildInfo.iId == 59)
                                {
                                    if (buildCs.belongFight != null && buildCs.belongFight.iPlayerTeam == this.iPlayerTeam && buildCs.iBuildTime == 0)
                                    {
                                        if (GameItemCs.findDistance(this.iPosX, this.iPosY, buildCs.iPosX, buildCs.iPosY) < 10000)
                                        {
                                            fireBonus = this.arrBuffKey[112];
                                            // This break leaves only the inner loop; the outer
                                            // loop keeps scanning, but fireBonus can only be set again
                                            // to the same buff value.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Ranged damage adds buff percentages to a base multiplier of 1. Buffs 2, 100 and
                // 179 and the fire bonus raise it, and buff 121 lowers it. Example: damage_base
                // 100, iSkinAttack 20, buff 2 at 25 and all else 0 give 120 * 1.25 = 150 before
                // the flat additions below.
                int damage = Fight.castFloatToInt((this.weaponCs.damage_base + this.iSkinAttack) * (1f + this.arrBuffKey[2] / 100f + this.arrBuffKey[100] / 100f + fireBonus / 100f - this.arrBuffKey[121] / 100f + this.arrBuffKey[179] / 100f));
                damage += this.iKillAddGongji;
                // Role 8 with its first awakening while riding a tower, and any shot with
                // bSuperAttack set, each add a flat 30 percent of damage_base that buffs do not
                // scale. A base of 100 adds 30 per bonus.
                if (this.roleCs.iId == 8 && this.arrExolveCs[0].bAwake && this.rideTower != null)
                {
                    damage += Fight.castFloatToInt(this.weaponCs.damage_base * 0.3f);
                }
                if (this.bSuperAttack)
                {
                    damage += Fight.castFloatToInt(this.weaponCs.damage_base * 0.3f);
                }
                // The position is reset from the integer spawn point, so the transform matches the
                // quantised coordinates passed to initBulletInfo exactly.
                bulletObj.transform.localPosition = new Vector3(spawnX / 10000f, spawnY / 10000f, 0f);
                if (this.mount != null && this.weaponCs.iId != 1 && this.weaponCs.iId != 5)
                {
                    bulletObj.GetComponent<BulletCs>().initBulletInfo(this.iPlayerId, this.iPlayerTeam, dir, this.weaponCs, this.attackTarget, this, damage, spawnX, spawnY, true, superSort, this.bDuWeapon, 0);
                }
                else
                {
                    bulletObj.GetComponent<BulletCs>().initBulletInfo(this.iPlayerId, this.iPlayerTeam, dir, this.weaponCs, this.attackTarget, this, damage, spawnX, spawnY, true, superSort, this.bDuWeapon, 0);
                }
                // The fire child may be absent from a bullet prefab. When present, it is switched
                // on with a fire bonus and off otherwise; bullets without it are left as they are.
                if (fireBonus != 0 && bulletObj.transform.Find("img/fire") != null)
                {
                    bulletObj.transform.Find("img/fire").gameObject.SetActive(true);
                }
                else if (bulletObj.transform.Find("img/fire") != null)
                {
                    bulletObj.transform.Find("img/fire").gameObject.SetActive(false);
                }
                // bDuWeapon goes to this one bullet and is then cleared, so it affects a single
                // shot.
                this.bDuWeapon = false;
                this.mainGameManger.arrBullet.Add(bulletObj.GetComponent<BulletCs>());
                this.chgWeaponShow(false);
                if (superSort == 1 && this.weaponCs.iId == 21)
                {
                    this.PlaySounds("dajianbo");
                }
                else
                {
                    this.PlaySounds(this.weaponCs.sounds);
                }
                // With buff 121 and a second target, the method calls itself once more to shoot
                // attackTarget1. Clearing attackTarget1 first stops the recursion after that one
                // extra shot. The nested call repeats the per-shot bookkeeping, so weapon 7's
                // count and handBuild's uses are spent again. superSort is 0 there because the
                // durations were already dropped to 1. Buff 121 also lowers the damage of both
                // shots.
                if (this.attackTarget1 != null && this.arrBuffKey[121] != 0)
                {
                    this.attackTarget = this.attackTarget1;
                    this.attackTarget1 = null;
                    this.showWeapon();
                }
            }
            else
            {
                // Melee branch. strikeRadius is the strike radius in thousandths of the 1000-unit scale
                // used below. Role 6 scales it by buff 134 percent; role 7 with its second
                // awakening gets 1.2x (e.g. Jinzhan_X of 10 becomes 12).
                int strikeRadius = Contans.Jinzhan_X;
                if (this.roleCs.iId == 6)
                {
                    strikeRadius = Fight.castFloatToInt(strikeRadius * (1f + this.arrBuffKey[134] / 100f));
                }
                else if (this.roleCs.iId == 7 && this.arrExolveCs[1].bAwake)
                {
                    strikeRadius = Fight.castFloatToInt(strikeRadius * 1.2f);
                }
                // Melee damage uses the same base but adds the team bonus
                // arrTeamSkillAdd[iPlayerTeam - 1][2], so teams are numbered from 1. It has no
                // fire bonus and no buff 121 reduction, and bSuperAttack adds nothing here.
                int damage = Fight.castFloatToInt((this.weaponCs.damage_base + this.iSkinAttack) * (1f + this.arrBuffKey[2] / 100f + this.arrBuffKey[100] / 100f + this.mainGameManger.arrTeamSkillAdd[this.iPlayerTeam - 1][2] / 100f + this.arrBuffKey[179] / 100f));
                // A pending hidden strike adds buff 129 percent of damage_base once.
                // iHideSuperAttackTimes is set to 0 rather than decremented, so any count above 0
                // is spent in one hit.
                if (this.iHideSuperAttackTimes > 0)
                {
                    damage += Fight.castFloatToInt(this.weaponCs.damage_base * (this.arrBuffKey[129] / 100f));
                    this.iHideSuperAttackTimes = 0;
                }
                damage += this.iKillAddGongji;
                // weaponCs.target 1 skips buildings and target 2 skips fighters, pets, bosses and
                // arrOtherBuild; any other value hits both. Hits on arrMoreBuild buildings also
                // require bFirstBorn.
                if (this.weaponCs.target != 1 && this.bFirstBorn)
                {
                    this.mainGameManger.getCanCheckBuild(this.iPosX, this.iPosY);
                    // Every group in arrMoreBuild is scanned, and each building that is unowned or
                    // owned by another team is a candidate.
                    for (int k = 0; k < this.mainGameManger.arrMoreBuild.Count; k++)
                    {
                        List<BuildCs> buildGroup = this.mainGameManger.arrMoreBuild[k];
                        for (int l = 0; l < buildGroup.Count; l++)
                        {
                            BuildCs build = buildGroup[l];
                            if (build.belongFight == null || build.belongFight.iPlayerTeam != this.iPlayerTeam)
                            {
                                float distance = Vector2.Distance(new Vector2(build.iPosX, build.iPosY), new Vector2(this.iPosX, this.iPosY));
                                // Positions are in integer units and reach is (strikeRadius +
                                // iBeAttackDis) * 1000. Example: strikeRadius 10 and iBeAttackDis
                                // 5 allow a distance up to 15000. Every target type below uses the
                                // same test.
                                if (Fight.castFloatToInt(distance) <= (strikeRadius + build.iBeAttackDis) * 1000)
                                {
                                    int buildDamage = damage;
                                    if (build.bNeedBuild && this.arrBuffKey[125] != 0)
                                    {
                                        // The buff-125 bonus applies only to this building's hit.
                                        buildDamage += Fight.castFloatToInt(this.weaponCs.damage_base * (this.arrBuffKey[125] / 100f));
                                    }
                                    build.beAttackByBuild(buildDamage, this, true, 0);
                                }
                            }
                        }
                    }
                }
                if (this.weaponCs.target != 2)
                {
                    for (int m = 0; m < this.mainGameManger.arrPlayerController.Count; m++)
                    {
                        Fight fight = this.mainGameManger.arrPlayerController[m];
                        // Living fighters on another team are hit, with the same distance rule as
                        // the building loop.
                        if (!fight.bDead && fight.iPlayerTeam != this.iPlayerTeam)
                        {
                            float distance = Vector2.Distance(new Vector2(fight.iPosX, fight.iPosY), new Vector2(this.iPosX, this.iPosY));
                            if (Fight.castFloatToInt(distance) <= (strikeRadius + fight.iBeAttackDis) * 1000)
                            {
                                fight.beAttackByBuild(damage, this, true, 0);
                            }
                        }
                        // Pets of each listed fighter are tested with that fighter's iBeAttackDis
                        // as the radius term.
                        if (fight.pets.Count != 0)
                        {
                            for (int n = 0; n < fight.pets.Count; n++)
                            {
                                BuildCs pet = fight.pets[n];
                                float distance = Vector2.Distance(new Vector2(pet.iPosX, pet.iPosY), new Vector2(this.iPosX, this.iPosY));
                                if (Fight.castFloatToInt(distance) <= (strikeRadius + fight.iBeAttackDis) * 1000)
                                {
                                    pet.beAttackByBuild(damage, this, true, 0);
                                }
                            }
                        }
                    }
                    for (int bossIndex = 0; bossIndex < this.mainGameManger.arrBoss.Count; bossIndex++)
                    {
                        BossManager bossManager = this.mainGameManger.arrBoss[bossIndex];
                        // Bosses take part only once bWasBorn is set.
                        if (bossManager.bWasBorn)
                        {
                            float distance = Vector2.Distance(new Vector2(bossManager.iPosX, bossManager.iPosY), new Vector2(this.iPosX, this.iPosY));
                            if (Fight.castFloatToInt(distance) <= (strikeRadius + bossManager.iBeAttackDis) * 1000)
                            {
                                bossManager.beAttackByBuild(damage, this, true, 0);
                            }
                        }
                    }
                    for (int buildIndex = 0; buildIndex < this.mainGameManger.arrOtherBuild.Count; buildIndex++)
                    {
                        BuildCs build = this.mainGameManger.arrOtherBuild[buildIndex];
                        // arrOtherBuild gets the same ownership filter as arrMoreBuild but is not
                        // gated by bFirstBorn.
                        if (build.belongFight == null || build.belongFight.iPlayerTeam != this.iPlayerTeam)
                        {
                            float distance = Vector2.Distance(new Vector2(build.iPosX, build.iPosY), new Vector2(this.iPosX, this.iPosY));
                            if (Fight.castFloatToInt(distance) <= (strikeRadius + build.iBeAttackDis) * 1000)
                            {
                                build.beAttackByBuild(damage, this, true, 0);
                            }
                        }
                    }
                }
                if (this.weaponCs.iId == 17)
                {
                    this.addEffect("Effect/P_Jump2");
                }
                this.PlaySounds(this.weaponCs.sounds);
            }
            // A held building works as a limited-use weapon. Each attack made while not mounted
            // spends one of its hp and refreshes the player's counter. The last use drops it with
            // chgWeapon(false) and clears handBuild. Attacks made while mounted spend nothing.
            if (this.handBuild != null)
            {
                if (this.handBuild.hp > 0 && this.mount == null)
                {
                    this.handBuild.hp--;
                    if (this.bPlayer)
                    {
                        this.updateWeaponTimes();
                    }
                    if (this.handBuild.hp == 0)
                    {
                        this.chgWeapon(false);
                        this.handBuild = null;
                    }
                }
            }
            // Cleared on every path that reaches here; the early return for a missing target
            // leaves it set.
            this.bSuperAttack = false;
            return false;
        }

        /// <summary>
        /// Drops part of the carried resources. iBaoLv is first cut by buff 145 percent and the
        /// lowered value is stored, so repeated calls compound: 50 with buff 20 becomes 40, then
        /// 32. Each resource then yields bundles of 10: max(amount * 0.4 * iBaoLv / 100 / 10, 1).
        /// Example: 500 stone at iBaoLv 50 gives 500 * 0.4 * 0.5 / 10 = 10 bundles, removing 100.
        /// </summary>
        private void doBoomSelf()
        {
            int[] dropBundles = new int[3];
            this.iBaoLv = Fight.castFloatToInt(this.iBaoLv * (1f - this.arrBuffKey[145] / 100f));
            // The floor of 1 means each resource drops at least one bundle, even when little or
            // nothing is carried.
            dropBundles[0] = Mathf.Max(Fight.castFloatToInt(this.iStoneNum * 0.4f * (this.iBaoLv / 100f) / 10f), 1);
            dropBundles[1] = Mathf.Max(Fight.castFloatToInt(this.iWoodNum * 0.4f * (this.iBaoLv / 100f) / 10f), 1);
            dropBundles[2] = Mathf.Max(Fight.castFloatToInt(this.iMeatNum * 0.4f * (this.iBaoLv / 100f) / 10f), 1);
            this.iStoneNum -= dropBundles[0] * 10;
            this.iWoodNum -= dropBundles[1] * 10;
            this.iMeatNum -= dropBundles[2] * 10;
            // Removing bundles * 10 can overshoot small amounts: 4 wood still yields 1 bundle and
            // would fall to -6, so each total is clamped at 0.
            if (this.iStoneNum < 0)
            {
                this.iStoneNum = 0;
            }
            if (this.iWoodNum < 0)
            {
                this.iWoodNum = 0;
            }
            if (this.iMeatNum < 0)
            {
                this.iMeatNum = 0;
            }
            // Only the player's resource display is refreshed.
            if (this.bPlayer)
            {
                this.mainGameManger.updateResInfo();
            }
            // The spawned pickups use the bundle counts in dropBundles, not the amounts actually
            // removed.
            this.mainGameManger.resoureManager.doBoomMeat(this.iRealPosition, dropBundles, Vector3.zero, false);
        }

        /// <summary>
        /// Chooses the secondary bar: hidden with neither a mount nor a ride tower, the tower's bar
        /// when riding a tower even if a mount is also set, and otherwise the mount's. Each bar is
        /// initialised with its maximum before its fill is updated. The main hp bar is initialised
        /// last in every case.
        /// </summary>
        public void chgHpShow()
        {
            if (this.mount == null && this.rideTower == null)
            {
                this.playerUiCs.hideMountHpUi();
            }
            else if (this.rideTower != null)
            {
                this.playerUiCs.initMountHpUi(this.rideTower.getMaxHp());
                this.updateRideTorrowHp();
            }
            else
            {
                this.playerUiCs.initMountHpUi(this.getMaxMountHp());
                this.updateMountHp();
            }
            this.playerUiCs.initHpUi(this.getMaxHp());
        }

        public void updateRideTorrowHp()
        {
            if (this.rideTower == null)
            {
                return;
            }
            // The fill is the tower's hp fraction in the carHp image that the mount bar also uses.
            // Multiplying by 1f forces float division, so 300 of 1200 gives 0.25 instead of
            // integer 0.
            this.playerUi.Find("carHp").GetComponent<Image>().fillAmount = (this.rideTower.iHp * 1f / this.rideTower.getMaxHp());
        }

        /// <summary>
        /// Clamps iMountHp into 0..getMaxMountHp() and stores the clamped value. It then either
        /// dismounts at 0 through chgMount(false) or updates the carHp bar. A dead fighter is left
        /// untouched, including its stored mount hp.
        /// </summary>
        public void updateMountHp()
        {
            if (this.bDead)
            {
                return;
            }
            if (this.iMountHp < 0)
            {
                this.iMountHp = 0;
            }
            if (this.iMountHp >= this.getMaxMountHp())
            {
                this.iMountHp = this.getMaxMountHp();
            }
            // Reaching 0 dismounts instead of drawing an empty bar; otherwise the bar is drawn
            // only when playerUi exists.
            if (this.iMountHp == 0)
            {
                this.chgMount(false);
            }
            else
            {
                if (this.playerUi != null)
                {
                    this.playerUi.Find("carHp").GetComponent<Image>().fillAmount = (this.iMountHp * 1f / this.getMaxMountHp());
                }
            }
        }
    }
}
