/*
 * Reads a comma-separated weapon table once into a static dictionary keyed by weapon id, then
 * returns a fresh Weapon copied from the matching row each time getWeaponById is called. The table
 * is parsed only while arrWeapon is null, so the first call pays the loading cost and later calls
 * only look up. Because callers receive copies, the per-fight adjustments applied afterwards never
 * change the cached rows. When a Fight is given, a chain of branches on the weapon id adds
 * role-dependent flat bonuses from fight.arrExolveCs and applies percentage boosts from
 * fight.arrBuffKey to damage, range, shot timer, explode or speedXishu.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlvaTix
{
    public class Weapon
    {
        /// <summary>
        /// Shared cache of parsed table rows for every caller; it is null until the first
        /// getWeaponById call, and that method only fills it while it is null.
        /// </summary>
        public static Dictionary<int,Weapon> arrWeapon;
        public int iId;
        public string name;
        public int range;
        public int shotTimer;
        public int speed;
        public int damage_base;
        public int target;
        public int lockTarget;
        public int parabola;
        public int view;
        public string path;
        public int release;
        public int total;
        /// <summary>
        /// Stores the table's explode value multiplied by ten at load time.
        /// </summary>
        public int explode;
        public int damage_add;
        public string sounds;
        public string explode_effect;
        /// <summary>
        /// Left at 0 by both the loader and the copy; only the id 35 branch below gives it a value.
        /// </summary>
        public int speedXishu;
		// 特效相关
		public GameObject weaponImg;
        /// <summary>
        /// weaponImg and weaponMesh are neither loaded nor copied by getWeaponById, so they are
        /// null on every Weapon it returns.
        /// </summary>
        public Material weaponMesh;

        /// <summary>
        /// Looks up iRoleId as a weapon id in the cached table and returns a new Weapon carrying
        /// that row's values, or null if no such id exists. With fight null the copy is returned
        /// unchanged; otherwise bonuses that depend on the fight's role and state are applied to
        /// the copy only.
        /// </summary>
        public static Weapon getWeaponById( int iRoleId, Fight fight )
        {
            if(arrWeapon == null)
            {
                arrWeapon = new Dictionary<int, Weapon>();
                string csvTxtWeapon = GameUtils.LoadCsv("weapon");
                string[] arrTxtWeapon = csvTxtWeapon.Split('\n');
                // Row 0 is skipped as the header, and the last element is excluded because a file
                // ending in a newline leaves an empty string after the final split; for text
                // "h\na\nb\n" the split gives four elements and rows 1 and 2 are loaded.
                for( int i=1; i<arrTxtWeapon.Length - 1; i++)
                {
                    // Columns are read by position, 0 through 15, so every data row needs at least
                    // 16 comma-separated fields; a short row throws IndexOutOfRangeException and a
                    // non-numeric value in a parsed column throws FormatException from int.Parse.
                    string[] oneTxt = arrTxtWeapon[i].Split(',');
                    string id = oneTxt[0];
                    Weapon row = new Weapon();
                    row.iId = int.Parse(oneTxt[0]);
                    row.name = oneTxt[1];
                    row.range = int.Parse(oneTxt[2]);
                    row.shotTimer = int.Parse(oneTxt[3]);
                    row.speed = int.Parse(oneTxt[4]);
                    row.damage_base = int.Parse(oneTxt[5]);
                    row.target = int.Parse(oneTxt[6]);
                    row.lockTarget = int.Parse(oneTxt[7]);
                    row.parabola = int.Parse(oneTxt[8]);
                    row.view = int.Parse(oneTxt[9]);
                    row.path = oneTxt[10];
                    row.release = int.Parse(oneTxt[11]);
                    row.total = int.Parse(oneTxt[12]);
                    // The explode column is scaled on load, so a table value of 12 becomes 120
                    // here, and every later use and buff works on the scaled number.
                    row.explode = int.Parse(oneTxt[13]) * 10;
                    row.sounds = oneTxt[14];
                    row.explode_effect = oneTxt[15];
                    // A repeated id in the table makes Dictionary.Add throw ArgumentException.
                    arrWeapon.Add(row.iId, row);
                }
            }
            if ( arrWeapon.ContainsKey( iRoleId ) )
            {
                // Fields are copied one by one into a new object so the adjustments below never
                // reach the cached row; speedXishu, damage_add, weaponImg and weaponMesh are not
                // copied and keep their defaults.
                Weapon cs = new Weapon();
                cs.iId = arrWeapon[iRoleId].iId;
                cs.name = arrWeapon[iRoleId].name;
                cs.range = arrWeapon[iRoleId].range;
                cs.shotTimer = arrWeapon[iRoleId].shotTimer;
                cs.speed = arrWeapon[iRoleId].speed;
                cs.damage_base = arrWeapon[iRoleId].damage_base;
                cs.target = arrWeapon[iRoleId].target;
                cs.lockTarget = arrWeapon[iRoleId].lockTarget;
                cs.parabola = arrWeapon[iRoleId].parabola;
                cs.view = arrWeapon[iRoleId].view;
                cs.path = arrWeapon[iRoleId].path;
                cs.release = arrWeapon[iRoleId].release;
                cs.total = arrWeapon[iRoleId].total;
                cs.explode = arrWeapon[iRoleId].explode;
                cs.sounds = arrWeapon[iRoleId].sounds;
                cs.explode_effect = arrWeapon[iRoleId].explode_effect;
                // From here on fight.roleCs, fight.arrExolveCs and fight.arrBuffKey are used
                // without null checks. A non-null fight therefore needs all three set, arrBuffKey
                // must reach every buff index used below (up to 161), and each iLv that is read
                // must be a valid index into the valueList it selects.
                if(fight != null)
                {
                    // Most branches follow one order: a flat bonus from arrExolveCs[k].valueList1
                    // or valueList2 at index iLv is added when the fight's role matches, then a
                    // percentage from arrBuffKey scales the result, so the buff also scales the
                    // bonus. For example, base 100, bonus 20 and buff value 10 give (100 + 20) ×
                    // 1.1 = 132.
                    if (cs.iId == 3)
                    {
                        // Roles 1 and 2 take the same bonus from arrExolveCs[0].valueList1.
                        if (fight.roleCs.iId == 1)
                        {
                            cs.damage_base += fight.arrExolveCs[0].valueList1[fight.arrExolveCs[0].iLv];
                        }
                        if (fight.roleCs.iId == 2)
                        {
                            cs.damage_base += fight.arrExolveCs[0].valueList1[fight.arrExolveCs[0].iLv];
                        }
                        // The buff value is read as a percent: a value of 25 turns damage 120 into
                        // 120 × 1.25 = 150 before castFloatToInt converts it back to an integer.
                        cs.damage_base = GameItemCs.castFloatToInt(cs.damage_base * (1f + (fight.arrBuffKey[108] / 100f)));
                        // Dividing by 100f keeps the percentage in floating point; dividing by the
                        // integer 100 would turn any buff value below 100 into zero.
                        cs.range = GameItemCs.castFloatToInt(cs.range * (1 + fight.arrBuffKey[109] / 100f));
                    }
                    else if (cs.iId == 4)
                    {
                        if (fight.roleCs.iId == 1)
                        {
                            cs.damage_base += fight.arrExolveCs[1].valueList1[fight.arrExolveCs[1].iLv];
                        }
                        cs.damage_base = GameItemCs.castFloatToInt(cs.damage_base * (1f + (fight.arrBuffKey[110] / 100f)));
                        // Damage and range for id 4 both scale by the same key, 110.
                        cs.range = GameItemCs.castFloatToInt(cs.range * (1 + fight.arrBuffKey[110] / 100f));
                    }
                    else if (cs.iId == 5)
                    {
                        if (fight.roleCs.iId == 5)
                        {
                            cs.damage_base += fight.arrExolveCs[2].valueList1[fight.arrExolveCs[2].iLv];
                        }
                    }
                    else if (cs.iId == 1)
                    {

                        if (fight.roleCs.iId == 1)
                        {
                            cs.damage_base += fight.arrExolveCs[0].valueList2[fight.arrExolveCs[0].iLv];
                        }
                        // Id 1 gets no damage percentage here, only a range boost from key 111,
                        // which id 18 also uses.
                        cs.range = GameItemCs.castFloatToInt(cs.range * (1 + fight.arrBuffKey[111] / 100f));
                    }
                    else if (cs.iId == 6)
                    {
                        if (fight.roleCs.iId == 3)
                        {
                            cs.damage_base += fight.arrExolveCs[0].valueList2[fight.arrExolveCs[0].iLv];
                        }
                    }
                    else if (cs.iId == 18)
                    {
                        if (fight.roleCs.iId == 8)
                        {
                            cs.damage_base += fight.arrExolveCs[0].valueList2[fight.arrExolveCs[0].iLv];
                        }
                        cs.range = GameItemCs.castFloatToInt(cs.range * (1 + fight.arrBuffKey[111] / 100f));
                    }
                    else if (cs.iId == 2)
                    {
                        // Id 2 has no flat bonus; its damage scales by key 118 for every role, and
                        // the shot timer drops to 70% only for role 3 with arrExolveCs[2] awake,
                        // for example from 1000 to 700.
                        cs.damage_base = GameItemCs.castFloatToInt(cs.damage_base * (1f + (fight.arrBuffKey[118] / 100f)));
                        if (fight.roleCs.iId == 3 && fight.arrExolveCs[2].bAwake)
                        {
                            cs.shotTimer = GameItemCs.castFloatToInt(cs.shotTimer * 0.7f);
                        }
                    }
                    else if (cs.iId == 13)
                    {
                        if (fight.roleCs.iId == 3)
                        {
                            cs.damage_base += fight.arrExolveCs[1].valueList2[fight.arrExolveCs[1].iLv];
                        }
                        cs.damage_base = GameItemCs.castFloatToInt(cs.damage_base * (1f + (fight.arrBuffKey[119] / 100f)));
                    }
                    else if (cs.iId == 25)
                    {
                        if (fight.roleCs.iId == 5)
                        {
                            cs.damage_base += fight.arrExolveCs[2].valueList1[fight.arrExolveCs[2].iLv];
                        }
                        cs.damage_base = GameItemCs.castFloatToInt(cs.damage_base * (1f + (fight.arrBuffKey[123] / 100f)));
                    }
                    else if (cs.iId == 26)
                    {
                        if (fight.roleCs.iId == 5)
                        {
                            cs.damage_base += fight.arrExolveCs[0].valueList1[fight.arrExolveCs[0].iLv];
                        }
                        cs.damage_base = GameItemCs.castFloatToInt(cs.damage_base * (1f + (fight.arrBuffKey[122] / 100f)));
                    }
                    else if (cs.iId == 27)
                    {
                        if (fight.roleCs.iId == 4)
                        {
                            cs.damage_base += fight.arrExolveCs[0].valueList1[fight.arrExolveCs[0].iLv];
                        }
                        cs.damage_base = GameItemCs.castFloatToInt(cs.damage_base * (1f + (fight.arrBuffKey[126] / 100f)));
                    }
                    else if (cs.iId == 9)
                    {
                        if (fight.roleCs.iId == 4)
                        {
                            cs.damage_base += fight.arrExolveCs[2].valueList1[fight.arrExolveCs[2].iLv];
                            if (fight.arrExolveCs[2].bAwake)
                            {
                                // Same 70% shot timer cut as id 2, gated here on role 4 and
                                // arrExolveCs[2].
                                cs.shotTimer = GameItemCs.castFloatToInt(cs.shotTimer * 0.7f);
                            }
                        }
                        cs.damage_base = GameItemCs.castFloatToInt(cs.damage_base * (1f + (fight.arrBuffKey[127] / 100f)));
                    }
                    else if (cs.iId == 16)
                    {
                        if (fight.roleCs.iId == 7)
                        {
                            cs.damage_base += fight.arrExolveCs[1].valueList1[fight.arrExolveCs[1].iLv];
                        }
                        cs.damage_base = GameItemCs.castFloatToInt(cs.damage_base * (1f + (fight.arrBuffKey[131] / 100f)));
                    }
                    else if (cs.iId == 14)
                    {
                        if (fight.roleCs.iId == 7)
                        {
                            cs.damage_base += fight.arrExolveCs[2].valueList1[fight.arrExolveCs[2].iLv];
                        }
                    }
                    else if (cs.iId == 12)
                    {
                        if (fight.roleCs.iId == 6)
                        {
                            cs.damage_base += fight.arrExolveCs[2].valueList1[fight.arrExolveCs[2].iLv];
                        }
                        cs.damage_base = GameItemCs.castFloatToInt(cs.damage_base * (1f + (fight.arrBuffKey[135] / 100f)));
                    }
                    else if (cs.iId == 22)
                    {
                        if (fight.roleCs.iId == 9)
                        {
                            cs.damage_base += fight.arrExolveCs[2].valueList2[fight.arrExolveCs[2].iLv];
                        }
                        // Id 22 scales explode, which already holds ten times the table value,
                        // rather than damage or range; explode 120 with buff 50 becomes 180.
                        cs.explode = GameItemCs.castFloatToInt(cs.explode * (1 + fight.arrBuffKey[138] / 100f));
                    }
                    else if (cs.iId == 23)
                    {
                        // Both the buffed damage and the awake extra are computed from the
                        // unbuffed base, so they add rather than compound: base 100, buff 20 and
                        // the awake extra give 120 + 30 = 150.
                        int damage = GameItemCs.castFloatToInt(cs.damage_base * (1f + (fight.arrBuffKey[140] / 100f)));
                        if (fight.roleCs.iId == 9 && fight.arrExolveCs[1].bAwake)
                        {
                            damage += GameItemCs.castFloatToInt(cs.damage_base * 0.3f);
                        }
                        cs.damage_base = damage;
                    }
                    else if (cs.iId == 20)
                    {
                        if (fight.roleCs.iId == 8)
                        {
                            cs.damage_base += fight.arrExolveCs[2].valueList2[fight.arrExolveCs[2].iLv];
                        }
                        cs.damage_base = GameItemCs.castFloatToInt(cs.damage_base * (1f + (fight.arrBuffKey[141] / 100f)));
                    }
                    else if (cs.iId == 19)
                    {
                        cs.damage_base = GameItemCs.castFloatToInt(cs.damage_base * (1f + (fight.arrBuffKey[142] / 100f)));
                    }
                    else if (cs.iId == 30)
                    {
                        if (fight.roleCs.iId == 11)
                        {
                            cs.damage_base += fight.arrExolveCs[2].valueList2[fight.arrExolveCs[2].iLv];
                        }
                        cs.damage_base = GameItemCs.castFloatToInt(cs.damage_base * (1f + (fight.arrBuffKey[151] / 100f)));
                    }
                    else if (cs.iId == 31)
                    {
                        int damage = GameItemCs.castFloatToInt(cs.damage_base * (1f + (fight.arrBuffKey[153] / 100f)));
                        // Same additive pattern as id 23, with arrExolveCs[0] as the awake check;
                        // an awake role 11 also gets range × 1.3, for example 400 to 520.
                        if (fight.roleCs.iId == 11 && fight.arrExolveCs[0].bAwake)
                        {
                            damage += GameItemCs.castFloatToInt(cs.damage_base * 0.3f);
                            cs.range = GameItemCs.castFloatToInt(cs.range * 1.3f);
                        }
                        cs.damage_base = damage;
                    }
                    else if (cs.iId == 7)
                    {
                        if(fight.roleCs.iId == 4)
                        {
                            cs.damage_base += fight.arrExolveCs[0].valueList2[fight.arrExolveCs[0].iLv];
                            // The range boost needs both role 4 and arrExolveCs[2] awake, since
                            // this check sits inside the role test.
                            if (fight.arrExolveCs[2].bAwake)
                            {
                                cs.range = GameItemCs.castFloatToInt(cs.range * 1.2f);
                            }

                        }
                    }
                    else if (cs.iId == 8)
                    {
                        if(fight.roleCs.iId == 5)
                        {
                            cs.damage_base += fight.arrExolveCs[0].valueList2[fight.arrExolveCs[0].iLv];
                        }
                    }
                    else if (cs.iId == 11)
                    {
                        if(fight.roleCs.iId == 6)
                        {
                            cs.damage_base += fight.arrExolveCs[1].valueList2[fight.arrExolveCs[1].iLv];
                        }
                    }
                    else if (cs.iId == 21)
                    {
                        if(fight.roleCs.iId == 8)
                        {
                            cs.damage_base += fight.arrExolveCs[0].valueList2[fight.arrExolveCs[0].iLv];
                        }
                    }
                    else if (cs.iId == 17)
                    {
                        if(fight.roleCs.iId == 6)
                        {
                            cs.damage_base += fight.arrExolveCs[2].valueList2[fight.arrExolveCs[2].iLv];
                        }
                    }
                    else if (cs.iId == 24)
                    {
                        if(fight.roleCs.iId == 10)
                        {
                            cs.damage_base += fight.arrExolveCs[2].valueList2[fight.arrExolveCs[2].iLv];
                        }
                    }
                    else if (cs.iId == 28)
                    {
                        if (fight.roleCs.iId == 11)
                        {
                            cs.damage_base += fight.arrExolveCs[1].valueList2[fight.arrExolveCs[1].iLv];
                        }
                    }

                    else if (cs.iId == 35)
                    {
                        // speedXishu is set to 20000 for id 35 whatever the role, and rises to
                        // 30000 when arrExolveCs[2] is awake; this awake check has no role
                        // condition.
                        cs.speedXishu = 20000;
                        cs.damage_base = GameItemCs.castFloatToInt(cs.damage_base * (1f + (fight.arrBuffKey[154] / 100f)));
                        if (fight.arrExolveCs[2].bAwake)
                        {
                            cs.speedXishu = GameItemCs.castFloatToInt(cs.speedXishu * 1.5f);
                        }
                    }
                    else if (cs.iId == 32)
                    {
                        if (fight.roleCs.iId == 12)
                        {
                            cs.damage_base += fight.arrExolveCs[2].valueList1[fight.arrExolveCs[2].iLv];
                        }
                        cs.damage_base = GameItemCs.castFloatToInt(cs.damage_base * (1f + (fight.arrBuffKey[155] / 100f)));
                    }
                    else if (cs.iId == 33)
                    {
                        if (fight.roleCs.iId == 12)
                        {
                            cs.damage_base += fight.arrExolveCs[1].valueList1[fight.arrExolveCs[1].iLv];
                            // Id 33's shot timer cut is gated on arrExolveCs[1] rather than on
                            // index 2.
                            if (fight.arrExolveCs[1].bAwake)
                            {
                                cs.shotTimer = GameItemCs.castFloatToInt(cs.shotTimer * 0.7f);
                            }
                        }
                        // The range boost from key 156 applies to every role, because it sits
                        // outside the role test.
                        cs.range = GameItemCs.castFloatToInt(cs.range * (1 + fight.arrBuffKey[156] / 100f));
                    }
                    else if (cs.iId == 34)
                    {
                        if (fight.roleCs.iId == 12)
                        {
                            cs.damage_base += fight.arrExolveCs[0].valueList2[fight.arrExolveCs[0].iLv];
                        }
                        cs.damage_base = GameItemCs.castFloatToInt(cs.damage_base * (1f + (fight.arrBuffKey[157] / 100f)));
                    }
                    else if (cs.iId == 29)
                    {
                        if (fight.roleCs.iId == 12)
                        {
                            cs.damage_base += fight.arrExolveCs[1].valueList2[fight.arrExolveCs[1].iLv];
                        }
                    }
                    else if (cs.iId == 41)
                    {
                        if (fight.roleCs.iId == 13)
                        {
                        }
                    }
                    else if (cs.iId == 42)
                    {
                        if (fight.roleCs.iId == 13)
                        {
                            cs.damage_base += fight.arrExolveCs[0].valueList2[fight.arrExolveCs[0].iLv];
                        }
                        cs.range = GameItemCs.castFloatToInt(cs.range * (1 + fight.arrBuffKey[158] / 100f));
                    }
                    else if (cs.iId == 43)
                    {
                        if (fight.roleCs.iId == 13)
                        {
                            cs.damage_base += fight.arrExolveCs[1].valueList2[fight.arrExolveCs[1].iLv];
                        }
                    }
                    else if (cs.iId == 44)
                    {
                        if (fight.roleCs.iId == 13)
                        {
                            cs.damage_base += fight.arrExolveCs[2].valueList2[fight.arrExolveCs[2].iLv];
                        }
                        // Id 44 scales range and damage by two separate keys, 160 and 161; both
                        // run after the role bonus, so the damage percentage covers that bonus
                        // too.
                        cs.range = GameItemCs.castFloatToInt(cs.range * (1 + fight.arrBuffKey[160] / 100f));
                        cs.damage_base = GameItemCs.castFloatToInt(cs.damage_base * (1f + (fight.arrBuffKey[161] / 100f)));
                    }
                }
                // The adjusted copy is returned; it belongs to the caller and is not stored
                // anywhere.
                return cs;
            }
            // An id missing from the table yields null, so callers must check the result before
            // using it.
            return null;
        }
    }
}
