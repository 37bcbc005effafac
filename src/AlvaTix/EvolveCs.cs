/*
 * One row of the "evolve" CSV table plus a static cache keyed by row id. The first lookup parses
 * the whole file into the cache. Every lookup that finds its id returns a fresh copy of the cached
 * row, and an unknown id gives null.
 */
using System.Collections.Generic;

namespace AlvaTix
{
    public class EvolveCs
    {
        public int iId;
        public int roleId;
        public string buildName;
        public string perk1;
        public int value1;
        public string perk2;
        public int value2;
        public string awake;
        public int iLv;
        public bool bAwake;

        public int[] valueList1;
        public int[] valueList2;

        public static Dictionary<int, EvolveCs> arrEvolveCs;

        public static EvolveCs getEvolveCsByIdSelf(int iEvolveId)
        {
            if (arrEvolveCs == null)
            {
                arrEvolveCs = new Dictionary<int, EvolveCs>();
                string[] AStrParam = GameUtils.LoadCsv("evolve").Split('\n');
                // Starts at 1 to skip the header and leaves out the last piece from Split, which
                // is empty when the text ends with a newline.
                for (int i = 1; i < AStrParam.Length - 1; i++)
                {
                    // A plain comma split with no quoting, so fields cannot hold commas; a bad
                    // number makes int.Parse throw after the cache is assigned, leaving it partly
                    // filled and never reloaded.
                    string[] AStr = AStrParam[i].Split(',');
                    EvolveCs cs = new EvolveCs();
                    cs.iId = int.Parse(AStr[0]);
                    cs.roleId = int.Parse(AStr[1]);
                    cs.buildName = AStr[2];
                    cs.perk1 = AStr[3];
                    cs.value1 = int.Parse(AStr[4]);
                    cs.perk2 = AStr[5];
                    cs.value2 = int.Parse(AStr[6]);
                    cs.awake = AStr[7];
                    // Pipe-separated list: "5|10|15" becomes [5, 10, 15]; an empty field throws in
                    // int.Parse.
                    string[] valueStrs1 = AStr[8].Split('|');
                    cs.valueList1 = new int[valueStrs1.Length];
                    for (int z = 0; z < valueStrs1.Length; z++)
                    {
                        cs.valueList1[z] = int.Parse(valueStrs1[z]);
                    }
                    string[] valueStrs2 = AStr[9].Split('|');
                    cs.valueList2 = new int[valueStrs2.Length];
                    for (int z = 0; z < valueStrs2.Length; z++)
                    {
                        cs.valueList2[z] = int.Parse(valueStrs2[z]);
                    }

                    // A duplicate id makes Add throw.
                    arrEvolveCs.Add(cs.iId, cs);
                }

            }

            if (arrEvolveCs.ContainsKey(iEvolveId))
            {
                EvolveCs cs = arrEvolveCs[iEvolveId];
                // Returns a new object so callers can change fields without touching the cache.
                // iLv and bAwake are not copied and stay default. The int arrays
                // are shared with the cache.
                return
                    new EvolveCs()
                    {
                        iId = cs.iId,
                        roleId = cs.roleId,
                        buildName = cs.buildName,
                        perk1 = cs.perk1,
                        value1 = cs.value1,
                        perk2 = cs.perk2,
                        value2 = cs.value2,
                        awake = cs.awake,
                        valueList1 = cs.valueList1,
                        valueList2 = cs.valueList2
                    };
            }



            return null;
        }
    }
}
