/*
 * Lazily loads the "unlock" CSV into a static table keyed by id. It returns the stored UnlockCs
 * for an id, or null when the id is absent, and the instance is shared rather than copied.
 */
using System;
using System.Collections.Generic;

namespace AlvaTix
{
    public class UnlockCs
    {
        public static Dictionary<int, UnlockCs> arrUnlockCs;

        
        public int iId;
        public string name;
        public int gold;
        public int diamond;
        public int special;
        public string[] arrSkins;

        public static UnlockCs GetUnlockCsByIdSelf(int iUnlockId)
        {
            if (arrUnlockCs == null)
            {
                arrUnlockCs = new Dictionary<int, UnlockCs>();
                string[] arrStr = GameUtils.LoadCsv("unlock").Split('\n');
                // Skips the first line and the element after the final newline, and a repeated id
                // makes Add throw.
                for (int i = 1; i < arrStr.Length - 1; i++)
                {
                    string[] ss = arrStr[i].Split(',');
                    UnlockCs unlockCs = new UnlockCs();
                    unlockCs.iId = int.Parse(ss[0]);
                    unlockCs.name = ss[1];
                    unlockCs.gold = int.Parse(ss[2]);
                    unlockCs.diamond = int.Parse(ss[3]);
                    unlockCs.special = int.Parse(ss[4]);
                    // The sixth field lists skins separated by '|', kept as strings, so "3|5"
                    // becomes {"3", "5"}.
                    unlockCs.arrSkins = ss[5].Split('|');
                    arrUnlockCs.Add(unlockCs.iId, unlockCs);
                }
            }
            if (arrUnlockCs.ContainsKey(iUnlockId))
            {
                return arrUnlockCs[iUnlockId];
            }
            return null;
        }
    }
}
