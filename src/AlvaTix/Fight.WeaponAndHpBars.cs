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

        public bool showWeapon()
        {
            if (this.attackTarget == null)
            {
                return false;
            }
            Vector3 a = new Vector3(0f, 1f, 0f);
            Vector3 b = Vector3.zero;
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
            int num = 0;
            if (this.mySkill != null && this.mySkill.buffKey1 == 46 && this.mySkill.iNowDurTimes > 1)
            {
                num = 1;
                this.mySkill.iNowDurTimes = 1;
            }
            if (this.mountSkill != null && this.mountSkill.buffKey1 == 46 && this.mountSkill.iNowDurTimes > 1)
            {
                num = 1;
                this.mountSkill.iNowDurTimes = 1;
            }
            if (this.mySkill != null && this.mySkill.buffKey1 == 45 && this.mySkill.iNowDurTimes > 1)
            {
                num = 2;
                this.mySkill.iNowDurTimes = 1;
            }
            if (this.mountSkill != null && this.mountSkill.buffKey1 == 45 && this.mountSkill.iNowDurTimes > 1)
            {
                num = 2;
                this.mountSkill.iNowDurTimes = 1;
            }
            int num2 = 0;
            int num3 = 0;
            if (this.weaponCs.range > 10)
            {
                // Ranged branch (weapon range above 10): the projectile is spawned far off-screen
                // at (-1000,-1000,-1000) and only moved to its muzzle point once the per-weapon
                // offset below is known, so it never appears at the origin for a frame.
                GameObject gameObject = AppFacade.panelMgr.InitUIPrefebByName(this.weaponCs.path, this.mainGameManger.transform, new Vector3(-1000f, -1000f, -1000f), -1);
                if (this.weaponCs.iId == 7)
                {
                    // Every muzzle offset follows one pattern: rotate up (0,1,0) by the facing
                    // angle about -Z, flip Y, normalise, then round each component to four
                    // decimals through castFloatToInt so every client derives the same direction
                    // from integer angles.
                    b = Quaternion.AngleAxis((float)(this.iManAngle - 15), new Vector3(0f, 0f, -1f)) * a;
                    b.y *= -1f;
                    b = b.normalized;
                    b = new Vector3(Fight.castFloatToInt(b.x * 10000f) / 10000f, Fight.castFloatToInt(b.y * 10000f) / 10000f, b.z);
                    // Muzzle distance grows with iBig: the base is (1 + (iBig-1)*0.1) * 0.3 / 2,
                    // plus a per-weapon margin. With iBig = 1 and a 0.2 margin it is 0.15 + 0.2 =
                    // 0.35; with iBig = 11 it is 0.3 + 0.2 = 0.5.
                    float d = (1f + (float)(this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.2f;
                    Vector3 vector = this.iRealPosition + b * d;
                    gameObject.transform.localPosition = vector;
                    // num2/num3 hold the spawn point in fixed-point units of 1/10000; the bullet
                    // is initialised from these integers rather than the float position.
                    num2 = Fight.castFloatToInt(vector.x * 10000f);
                    num3 = Fight.castFloatToInt(vector.y * 10000f);
                }
                else if (this.weaponCs.iId == 4)
                {
                    b = Quaternion.AngleAxis((float)this.iManAngle, new Vector3(0f, 0f, -1f)) * a;
                    b.y *= -1f;
                    b = b.normalized;
                    b = new Vector3(Fight.castFloatToInt(b.x * 10000f) / 10000f, Fight.castFloatToInt(b.y * 10000f) / 10000f, b.z);
                    float d2 = (1f + (float)(this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.1f;
                    // Unlike the other weapons, this one subtracts the offset, so the projectile
                    // starts behind the fighter along its facing.
                    Vector3 vector2 = this.iRealPosition - b * d2;
                    gameObject.transform.localPosition = vector2;
                    num2 = Fight.castFloatToInt(vector2.x * 10000f);
                    num3 = Fight.castFloatToInt(vector2.y * 10000f);
                }
                else if (this.weaponCs.iId == 9 || this.weaponCs.iId == 27)
                {
                    b = Quaternion.AngleAxis((float)this.iManAngle, new Vector3(0f, 0f, -1f)) * a;
                    b.y *= -1f;
                    b = b.normalized;
                    b = new Vector3(Fight.castFloatToInt(b.x * 10000f) / 10000f, Fight.castFloatToInt(b.y * 10000f) / 10000f, b.z);
                    float d3 = (1f + (float)(this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.2f;
                    Vector3 vector3 = this.iRealPosition + b * d3;
                    gameObject.transform.localPosition = vector3;
                    num2 = Fight.castFloatToInt(vector3.x * 10000f);
                    num3 = Fight.castFloatToInt(vector3.y * 10000f);
                }
                else if (this.weaponCs.iId == 8)
                {
                    b = Quaternion.AngleAxis((float)(this.iManAngle - 15), new Vector3(0f, 0f, -1f)) * a;
                    b.y *= -1f;
                    b = b.normalized;
                    b = new Vector3(Fight.castFloatToInt(b.x * 10000f) / 10000f, Fight.castFloatToInt(b.y * 10000f) / 10000f, b.z);
                    float d4 = (1f + (float)(this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.1f;
                    Vector3 vector4 = this.iRealPosition + b * d4;
                    gameObject.transform.localPosition = vector4;
                    num2 = Fight.castFloatToInt(vector4.x * 10000f);
                    num3 = Fight.castFloatToInt(vector4.y * 10000f);
                }
                else if (this.weaponCs.iId == 11)
                {
                    b = Quaternion.AngleAxis((float)(this.iManAngle - 35), new Vector3(0f, 0f, -1f)) * a;
                    b.y *= -1f;
                    b = b.normalized;
                    b = new Vector3(Fight.castFloatToInt(b.x * 10000f) / 10000f, Fight.castFloatToInt(b.y * 10000f) / 10000f, b.z);
                    float d5 = (1f + (float)(this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.1f;
                    Vector3 vector5 = this.iRealPosition + b * d5;
                    gameObject.transform.localPosition = vector5;
                    num2 = Fight.castFloatToInt(vector5.x * 10000f);
                    num3 = Fight.castFloatToInt(vector5.y * 10000f);
                }
                else if (this.weaponCs.iId == 1 || this.weaponCs.iId == 41)
                {
                    b = Quaternion.AngleAxis((float)(this.iManAngle - 20), new Vector3(0f, 0f, -1f)) * a;
                    b.y *= -1f;
                    b = b.normalized;
                    b = new Vector3(Fight.castFloatToInt(b.x * 10000f) / 10000f, Fight.castFloatToInt(b.y * 10000f) / 10000f, b.z);
                    float d6 = (1f + (float)(this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.2f;
                    Vector3 vector6 = this.iRealPosition + b * d6;
                    gameObject.transform.localPosition = vector6;
                    num2 = Fight.castFloatToInt(vector6.x * 10000f);
                    num3 = Fight.castFloatToInt(vector6.y * 10000f);
                }
                else if (this.weaponCs.iId == 6)
                {
                    b = Quaternion.AngleAxis((float)(this.iManAngle - 15), new Vector3(0f, 0f, -1f)) * a;
                    b.y *= -1f;
                    b = b.normalized;
                    b = new Vector3(Fight.castFloatToInt(b.x * 10000f) / 10000f, Fight.castFloatToInt(b.y * 10000f) / 10000f, b.z);
                    float d7 = (1f + (float)(this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.2f;
                    Vector3 vector7 = this.iRealPosition + b * d7;
                    gameObject.transform.localPosition = vector7;
                    num2 = Fight.castFloatToInt(vector7.x * 10000f);
                    num3 = Fight.castFloatToInt(vector7.y * 10000f);
                }
                else if (this.weaponCs.iId == 12)
                {
                    b = Quaternion.AngleAxis((float)(this.iManAngle - 20), new Vector3(0f, 0f, -1f)) * a;
                    b.y *= -1f;
                    b = b.normalized;
                    b = new Vector3(Fight.castFloatToInt(b.x * 10000f) / 10000f, Fight.castFloatToInt(b.y * 10000f) / 10000f, b.z);
                    float d8 = (1f + (float)(this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.2f;
                    Vector3 vector8 = this.iRealPosition + b * d8;
                    gameObject.transform.localPosition = vector8;
                    num2 = Fight.castFloatToInt(vector8.x * 10000f);
                    num3 = Fight.castFloatToInt(vector8.y * 10000f);
                }
                else if (this.weaponCs.iId == 14)
                {
                    b = Quaternion.AngleAxis((float)(this.iManAngle - 20), new Vector3(0f, 0f, -1f)) * a;
                    b.y *= -1f;
                    b = b.normalized;
                    b = new Vector3(Fight.castFloatToInt(b.x * 10000f) / 10000f, Fight.castFloatToInt(b.y * 10000f) / 10000f, b.z);
                    float d9 = (1f + (float)(this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.2f;
                    Vector3 vector9 = this.iRealPosition + b * d9;
                    gameObject.transform.localPosition = vector9;
                    num2 = Fight.castFloatToInt(vector9.x * 10000f);
                    num3 = Fight.castFloatToInt(vector9.y * 10000f);
                }
                else if (this.weaponCs.iId == 22)
                {
                    // This weapon and those with ids 30 and 36 aim from iMountAngle instead of
                    // iManAngle, so their direction follows the mount's facing, not the rider's.
                    b = Quaternion.AngleAxis((float)this.iMountAngle, new Vector3(0f, 0f, -1f)) * a;
                    b.y *= -1f;
                    b = b.normalized;
                    b = new Vector3(Fight.castFloatToInt(b.x * 10000f) / 10000f, Fight.castFloatToInt(b.y * 10000f) / 10000f, b.z);
                    float d10 = (1f + (float)(this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.4f;
                    Vector3 vector10 = this.iRealPosition + b * d10;
                    gameObject.transform.localPosition = vector10;
                    num2 = Fight.castFloatToInt(vector10.x * 10000f);
                    num3 = Fight.castFloatToInt(vector10.y * 10000f);
                }
                else if (this.weaponCs.iId == 24)
                {
                    b = Quaternion.AngleAxis((float)(this.iManAngle - 15), new Vector3(0f, 0f, -1f)) * a;
                    b.y *= -1f;
                    b = b.normalized;
                    b = new Vector3(Fight.castFloatToInt(b.x * 10000f) / 10000f, Fight.castFloatToInt(b.y * 10000f) / 10000f, b.z);
                    float d11 = (1f + (float)(this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.2f;
                    Vector3 vector11 = this.iRealPosition + b * d11;
                    gameObject.transform.localPosition = vector11;
                    num2 = Fight.castFloatToInt(vector11.x * 10000f);
                    num3 = Fight.castFloatToInt(vector11.y * 10000f);
                }
                else if (this.weaponCs.iId == 28)
                {
                    b = Quaternion.AngleAxis((float)(this.iManAngle - 15), new Vector3(0f, 0f, -1f)) * a;
                    b.y *= -1f;
                    b = b.normalized;
                    b = new Vector3(Fight.castFloatToInt(b.x * 10000f) / 10000f, Fight.castFloatToInt(b.y * 10000f) / 10000f, b.z);
                    float d12 = (1f + (float)(this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.15f;
                    Vector3 vector12 = this.iRealPosition + b * d12;
                    gameObject.transform.localPosition = vector12;
                    num2 = Fight.castFloatToInt(vector12.x * 10000f);
                    num3 = Fight.castFloatToInt(vector12.y * 10000f);
                }
                else if (this.weaponCs.iId == 29 || this.weaponCs.iId == 32)
                {
                    b = Quaternion.AngleAxis((float)(this.iManAngle - 15), new Vector3(0f, 0f, -1f)) * a;
                    b.y *= -1f;
                    b = b.normalized;
                    b = new Vector3(Fight.castFloatToInt(b.x * 10000f) / 10000f, Fight.castFloatToInt(b.y * 10000f) / 10000f, b.z);
                    float d13 = (1f + (float)(this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.1f;
                    Vector3 vector13 = this.iRealPosition + b * d13;
                    gameObject.transform.localPosition = vector13;
                    num2 = Fight.castFloatToInt(vector13.x * 10000f);
                    num3 = Fight.castFloatToInt(vector13.y * 10000f);
                }
                else if (this.weaponCs.iId == 30)
                {
                    b = Quaternion.AngleAxis((float)this.iMountAngle, new Vector3(0f, 0f, -1f)) * a;
                    b.y *= -1f;
                    b = b.normalized;
                    b = new Vector3(Fight.castFloatToInt(b.x * 10000f) / 10000f, Fight.castFloatToInt(b.y * 10000f) / 10000f, b.z);
                    float d14 = (1f + (float)(this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.05f;
                    // The negated distance places the spawn point behind along the mount's facing,
                    // the same effect as subtracting the offset.
                    d14 *= -1f;
                    Vector3 vector14 = this.iRealPosition + b * d14;
                    gameObject.transform.localPosition = vector14;
                    num2 = Fight.castFloatToInt(vector14.x * 10000f);
                    num3 = Fight.castFloatToInt(vector14.y * 10000f);
                }
                else if (this.weaponCs.iId == 36)
                {
                    b = Quaternion.AngleAxis((float)this.iMountAngle, new Vector3(0f, 0f, -1f)) * a;
                    b.y *= -1f;
                    b = b.normalized;
                    b = new Vector3(Fight.castFloatToInt(b.x * 10000f) / 10000f, Fight.castFloatToInt(b.y * 10000f) / 10000f, b.z);
                    float d15 = (1f + (float)(this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.6f;
                    Vector3 vector15 = this.iRealPosition + b * d15;
                    gameObject.transform.localPosition = vector15;
                    num2 = Fight.castFloatToInt(vector15.x * 10000f);
                    num3 = Fight.castFloatToInt(vector15.y * 10000f);
                }
                else
                {
                    // Default branch for every ranged weapon without its own case: no angle skew
                    // and a 0.2 margin. Only this branch hides the weapon before the shared hide
                    // further down.
                    b = Quaternion.AngleAxis((float)this.iManAngle, new Vector3(0f, 0f, -1f)) * a;
                    b.y *= -1f;
                    b = b.normalized;
                    b = new Vector3(Fight.castFloatToInt(b.x * 10000f) / 10000f, Fight.castFloatToInt(b.y * 10000f) / 10000f, b.z);
                    float d16 = (1f + (float)(this.iBig - 1) * 0.1f) * 0.3f / 2f + 0.2f;
                    Vector3 vector16 = this.iRealPosition + b * d16;
                    gameObject.transform.localPosition = vector16;
                    num2 = Fight.castFloatToInt(vector16.x * 10000f);
                    num3 = Fight.castFloatToInt(vector16.y * 10000f);
                    this.chgWeaponShow(false);
                }
                int num4 = 0;
                // num4 is a fire bonus from buff 112. It applies only when a finished (iBuildTime
                // == 0) building of type 5 or 59, owned by a teammate, lies within 10000 units. It
                // adds num4 percent to damage and lights the bullet's "img/fire" child.
                if (this.arrBuffKey[112] != 0)
                {
                    List<int> canCheckBuild = this.mainGameManger.getCanCheckBuild(this.iPosX, this.iPosY);
                    for (int i = 0; i < canCheckBuild.Count; i++)
                    {
                        List<BuildCs> list = this.mainGameManger.arrMoreBuild[canCheckBuild[i]];
                        for (int j = 0; j < list.Count; j++)
                        {
                            BuildCs buildCs = list[j];
                            if (buildCs.buildInfo != null)
                            {
                                if (buildCs.buildInfo.iId == 5 || buildCs.buildInfo.iId == 59)
                                {
                                    if (buildCs.belongFight != null && buildCs.belongFight.iPlayerTeam == this.iPlayerTeam && buildCs.iBuildTime == 0)
                                    {
                                        if (GameItemCs.findDistance(this.iPosX, this.iPosY, buildCs.iPosX, buildCs.iPosY) < 10000)
                                        {
                                            num4 = this.arrBuffKey[112];
                                            // This break leaves only the inner loop; the outer
                                            // loop keeps scanning, but num4 can only be set again
                                            // to the same buff value.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Ranged damage = (base + skin attack) * (1 + buff2% + buff100% + fire% - buff121%
                // + buff179%), rounded through castFloatToInt. For example, base 100, skin 0,
                // buff2 = 20 and everything else 0 gives 120. Flat bonuses are added after the
                // multiplier, so they are not scaled.
                int num5 = Fight.castFloatToInt((float)(this.weaponCs.damage_base + this.iSkinAttack) * (1f + (float)this.arrBuffKey[2] / 100f + (float)this.arrBuffKey[100] / 100f + (float)num4 / 100f - (float)this.arrBuffKey[121] / 100f + (float)this.arrBuffKey[179] / 100f));
                num5 += this.iKillAddGongji;
                if (this.roleCs.iId == 8 && this.arrExolveCs[0].bAwake && this.rideTower != null)
                {
                    // The role-8 awakened bonus (only while riding a tower) and the super-attack
                    // bonus each add 30% of damage_base alone, unaffected by skin or buff
                    // multipliers.
                    num5 += Fight.castFloatToInt((float)this.weaponCs.damage_base * 0.3f);
                }
                if (this.bSuperAttack)
                {
                    num5 += Fight.castFloatToInt((float)this.weaponCs.damage_base * 0.3f);
                }
                int x = num2;
                int y = num3;
                // The transform is re-set from the rounded fixed-point coordinates, so the visible
                // start matches the integer position passed to the bullet.
                gameObject.transform.localPosition = new Vector3((float)x / 10000f, (float)y / 10000f, 0f);
                if (this.mount != null && this.weaponCs.iId != 1 && this.weaponCs.iId != 5)
                {
                    gameObject.GetComponent<BulletCs>().initBulletInfo(this.iPlayerId, this.iPlayerTeam, b, this.weaponCs, this.attackTarget, this, num5, num2, num3, true, num, this.bDuWeapon, 0);
                }
                else
                {
                    gameObject.GetComponent<BulletCs>().initBulletInfo(this.iPlayerId, this.iPlayerTeam, b, this.weaponCs, this.attackTarget, this, num5, num2, num3, true, num, this.bDuWeapon, 0);
                }
                if (num4 != 0 && gameObject.transform.Find("img/fire") != null)
                {
                    gameObject.transform.Find("img/fire").gameObject.SetActive(true);
                }
                else if (gameObject.transform.Find("img/fire") != null)
                {
                    gameObject.transform.Find("img/fire").gameObject.SetActive(false);
                }
                // bDuWeapon is handed to this one bullet, then cleared, so it affects only a
                // single shot.
                this.bDuWeapon = false;
                // Bullets must be registered in arrBullet to be updated by the game manager. The
                // weapon sprite is hidden after firing.
                this.mainGameManger.arrBullet.Add(gameObject.GetComponent<BulletCs>());
                this.chgWeaponShow(false);
                if (num == 1 && this.weaponCs.iId == 21)
                {
                    this.PlaySounds("dajianbo");
                }
                else
                {
                    this.PlaySounds(this.weaponCs.sounds);
                }
                // With buff 121 and a second target queued, the method calls itself once for that
                // target. attackTarget1 is cleared before the call, so recursion stops at depth
                // one. Buff 121 also lowers each shot's damage multiplier above. Weapon-7 ammo and
                // the hand-build count below are consumed again by the second shot.
                if (this.attackTarget1 != null && this.arrBuffKey[121] != 0)
                {
                    this.attackTarget = this.attackTarget1;
                    this.attackTarget1 = null;
                    this.showWeapon();
                }
            }
            else
            {
                // Melee branch. num6 is the strike radius in thousandths of the 1000-unit scale
                // used below. Role 6 scales it by buff 134 percent; role 7 with its second
                // awakening gets 1.2x (e.g. Jinzhan_X of 10 becomes 12).
                int num6 = Contans.Jinzhan_X;
                if (this.roleCs.iId == 6)
                {
                    num6 = Fight.castFloatToInt((float)num6 * (1f + (float)this.arrBuffKey[134] / 100f));
                }
                else if (this.roleCs.iId == 7 && this.arrExolveCs[1].bAwake)
                {
                    num6 = Fight.castFloatToInt((float)num6 * 1.2f);
                }
                // Melee damage swaps the fire bonus and buff 121 for the team-wide skill bonus at
                // arrTeamSkillAdd[team-1][2]. iPlayerTeam is therefore taken as 1-based.
                int num7 = Fight.castFloatToInt((float)(this.weaponCs.damage_base + this.iSkinAttack) * (1f + (float)this.arrBuffKey[2] / 100f + (float)this.arrBuffKey[100] / 100f + this.mainGameManger.arrTeamSkillAdd[this.iPlayerTeam - 1][2] / 100f + (float)this.arrBuffKey[179] / 100f));
                // A stored hidden super attack adds buff 129 percent of damage_base once. The
                // counter resets to 0 whatever its value.
                if (this.iHideSuperAttackTimes > 0)
                {
                    num7 += Fight.castFloatToInt((float)this.weaponCs.damage_base * ((float)this.arrBuffKey[129] / 100f));
                    this.iHideSuperAttackTimes = 0;
                }
                num7 += this.iKillAddGongji;
                // Buildings are struck only when the weapon's target is not 1 and bFirstBorn is
                // set. The scan walks every list in arrMoreBuild, so the returned candidate list
                // is ignored here.
                if (this.weaponCs.target != 1 && this.bFirstBorn)
                {
                    this.mainGameManger.getCanCheckBuild(this.iPosX, this.iPosY);
                    for (int k = 0; k < this.mainGameManger.arrMoreBuild.Count; k++)
                    {
                        List<BuildCs> list2 = this.mainGameManger.arrMoreBuild[k];
                        for (int l = 0; l < list2.Count; l++)
                        {
                            BuildCs buildCs2 = list2[l];
                            if (buildCs2.belongFight == null || buildCs2.belongFight.iPlayerTeam != this.iPlayerTeam)
                            {
                                float num8 = Vector2.Distance(new Vector2((float)buildCs2.iPosX, (float)buildCs2.iPosY), new Vector2((float)this.iPosX, (float)this.iPosY));
                                // Hit test: the rounded distance must be within (radius + the
                                // victim's iBeAttackDis) * 1000. Unowned and enemy buildings are
                                // hit; allied ones are skipped.
                                if (Fight.castFloatToInt(num8) <= (num6 + buildCs2.iBeAttackDis) * 1000)
                                {
                                    int num15 = num7;
                                    if (buildCs2.bNeedBuild && this.arrBuffKey[125] != 0)
                                    {
                                        // The buff-125 bonus applies only to this building's hit.
                                        num15 += Fight.castFloatToInt((float)this.weaponCs.damage_base * ((float)this.arrBuffKey[125] / 100f));
                                    }
                                    buildCs2.beAttackByBuild(num15, this, true, 0);
                                }
                            }
                        }
                    }
                }
                // Target 2 restricts the swing to buildings; any other value also hits enemy
                // players, pets, bosses and other buildings.
                if (this.weaponCs.target != 2)
                {
                    for (int m = 0; m < this.mainGameManger.arrPlayerController.Count; m++)
                    {
                        Fight fight = this.mainGameManger.arrPlayerController[m];
                        if (!fight.bDead && fight.iPlayerTeam != this.iPlayerTeam)
                        {
                            float num9 = Vector2.Distance(new Vector2((float)fight.iPosX, (float)fight.iPosY), new Vector2((float)this.iPosX, (float)this.iPosY));
                            if (Fight.castFloatToInt(num9) <= (num6 + fight.iBeAttackDis) * 1000)
                            {
                                fight.beAttackByBuild(num7, this, true, 0);
                            }
                        }
                        // Pets are checked for every controller, including teammates and dead
                        // owners, and use the owner's iBeAttackDis rather than their own.
                        if (fight.pets.Count != 0)
                        {
                            for (int n = 0; n < fight.pets.Count; n++)
                            {
                                BuildCs buildCs3 = fight.pets[n];
                                float num10 = Vector2.Distance(new Vector2((float)buildCs3.iPosX, (float)buildCs3.iPosY), new Vector2((float)this.iPosX, (float)this.iPosY));
                                if (Fight.castFloatToInt(num10) <= (num6 + fight.iBeAttackDis) * 1000)
                                {
                                    buildCs3.beAttackByBuild(num7, this, true, 0);
                                }
                            }
                        }
                    }
                    for (int num11 = 0; num11 < this.mainGameManger.arrBoss.Count; num11++)
                    {
                        BossManager bossManager = this.mainGameManger.arrBoss[num11];
                        // Bosses that have not spawned yet (bWasBorn false) cannot be hit.
                        if (bossManager.bWasBorn)
                        {
                            float num12 = Vector2.Distance(new Vector2((float)bossManager.iPosX, (float)bossManager.iPosY), new Vector2((float)this.iPosX, (float)this.iPosY));
                            if (Fight.castFloatToInt(num12) <= (num6 + bossManager.iBeAttackDis) * 1000)
                            {
                                bossManager.beAttackByBuild(num7, this, true, 0);
                            }
                        }
                    }
                    for (int num13 = 0; num13 < this.mainGameManger.arrOtherBuild.Count; num13++)
                    {
                        BuildCs buildCs4 = this.mainGameManger.arrOtherBuild[num13];
                        if (buildCs4.belongFight == null || buildCs4.belongFight.iPlayerTeam != this.iPlayerTeam)
                        {
                            float num14 = Vector2.Distance(new Vector2((float)buildCs4.iPosX, (float)buildCs4.iPosY), new Vector2((float)this.iPosX, (float)this.iPosY));
                            if (Fight.castFloatToInt(num14) <= (num6 + buildCs4.iBeAttackDis) * 1000)
                            {
                                buildCs4.beAttackByBuild(num7, this, true, 0);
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
            // A carried build acts as weapon durability: each attack while unmounted spends one
            // hp, and at zero the weapon is removed and handBuild is cleared.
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
            // A super attack lasts for one call only. The method always returns false, in every
            // path.
            this.bSuperAttack = false;
            return false;
        }

        private void doBoomSelf()
        {
            int[] array = new int[3];
            // Buff 145 permanently lowers iBaoLv by its percentage each time this runs, so
            // repeated blasts compound. For example, 50 with buff 20 becomes 40, then 32.
            this.iBaoLv = Fight.castFloatToInt((float)this.iBaoLv * (1f - (float)this.arrBuffKey[145] / 100f));
            // Each resource drop is counted in bundles of 10: stock * 0.4 * iBaoLv% / 10, with at
            // least 1 bundle. With 500 stone and iBaoLv 50 that is 500*0.4*0.5/10 = 10 bundles, or
            // 100 stone.
            array[0] = Mathf.Max(Fight.castFloatToInt((float)this.iStoneNum * 0.4f * ((float)this.iBaoLv / 100f) / 10f), 1);
            array[1] = Mathf.Max(Fight.castFloatToInt((float)this.iWoodNum * 0.4f * ((float)this.iBaoLv / 100f) / 10f), 1);
            array[2] = Mathf.Max(Fight.castFloatToInt((float)this.iMeatNum * 0.4f * ((float)this.iBaoLv / 100f) / 10f), 1);
            // The minimum of one bundle can take more than is held, so each count is clamped at
            // zero afterwards. The drop array still reports the full bundle count even when stock
            // was short.
            this.iStoneNum -= array[0] * 10;
            this.iWoodNum -= array[1] * 10;
            this.iMeatNum -= array[2] * 10;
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
            if (this.bPlayer)
            {
                this.mainGameManger.updateResInfo();
            }
            // The spawned pickups use the bundle counts in array, not the amounts actually
            // removed.
            this.mainGameManger.resoureManager.doBoomMeat(this.iRealPosition, array, Vector3.zero, false);
        }

        public void chgHpShow()
        {
            // The second bar shows the siege tower's hp when riding one, even if a mount is also
            // set; otherwise it shows the mount's hp, and it is hidden when neither is present.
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
            // The fill is a 0-1 ratio of current to maximum hp. A tower max hp of zero would
            // produce a non-finite fill.
            this.playerUi.Find("carHp").GetComponent<Image>().fillAmount = ((float)this.rideTower.iHp * 1f / (float)this.rideTower.getMaxHp());
        }

        public void updateMountHp()
        {
            if (this.bDead)
            {
                return;
            }
            // iMountHp is clamped to [0, max] first; reaching 0 dismounts instead of drawing the
            // bar. A dead fighter is ignored entirely, so its hp is left unclamped.
            if (this.iMountHp < 0)
            {
                this.iMountHp = 0;
            }
            if (this.iMountHp >= this.getMaxMountHp())
            {
                this.iMountHp = this.getMaxMountHp();
            }
            if (this.iMountHp == 0)
            {
                this.chgMount(false);
            }
            else
            {
                if (this.playerUi != null)
                {
                    this.playerUi.Find("carHp").GetComponent<Image>().fillAmount = ((float)this.iMountHp * 1f / (float)this.getMaxMountHp());
                }
            }
        }
    }
}
