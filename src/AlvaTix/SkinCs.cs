/*
 * Lazily loads the "skin" CSV into a static table keyed by id on the first lookup. It then returns
 * the stored SkinCs for an id, or null when the id is absent.
 */
using System;
using System.Collections.Generic;

namespace AlvaTix
{
    public class SkinCs
    {
        public static Dictionary<int, SkinCs> arrSkinCs;

        
        public int iId;
        public string name;
        public int role;
        public int diamond;
        public int special;
        public int attack;
        public int hp;
        public int fragment;

        public static SkinCs GetSkinCsByIdSelf(int iSkinId)
        {
            if (arrSkinCs == null)
            {
                arrSkinCs = new Dictionary<int, SkinCs>();
                string[] arrStr = GameUtils.LoadCsv("skin").Split('\n');
                // Skips the first line and the element after the final newline. Each remaining
                // line needs at least eight comma-separated fields, and a repeated id makes Add
                // throw.
                for (int i = 1; i < arrStr.Length - 1; i++)
                {
                    string[] ss = arrStr[i].Split(',');
                    SkinCs skinCs = new SkinCs();
                    skinCs.iId = int.Parse(ss[0]);
                    skinCs.name = ss[1];
                    skinCs.role = int.Parse(ss[2]);
                    skinCs.diamond = int.Parse(ss[3]);
                    skinCs.special = int.Parse(ss[4]);
                    skinCs.attack = int.Parse(ss[5]);
                    skinCs.hp = int.Parse(ss[6]);
                    skinCs.fragment = int.Parse(ss[7]);
                    arrSkinCs.Add(skinCs.iId, skinCs);
                }
            }
            if (arrSkinCs.ContainsKey(iSkinId))
            {
                // Unlike SkillItem, this returns the shared instance, so any change a caller makes
                // is seen by every later lookup.
                return arrSkinCs[iSkinId];
            }
            return null;
        }
    }
}
