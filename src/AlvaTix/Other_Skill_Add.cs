using System.Collections.Generic;

namespace AlvaTix
{
    /// <summary>
    /// Row of the "other_skill_add" CSV table: a level-up perk a hero can pick in a match.
    /// Columns: 0 iId, 1 name, 2 des, 3 maxLv, 4 per-level values "a|b|c" (arrLv, index level-1),
    /// 5 buildId (the arrBuffKeyLv slot that records the chosen level).
    /// Picking perk iId writes arrLv[iNowLv-1] into Fight.arrBuffKey[99 + iId].
    /// </summary>
    public class Other_Skill_Add
    {
        public static Dictionary<int, Other_Skill_Add> arrOtherSkillAdd;

        public int iId;
        public string name;
        public string des;
        public int maxLv;
        public int[] arrLv;
        public int buildId;
        // Match state of one fighter's copy: whether it was picked and at which level.
        public bool bHave;
        public int iNowLv;

        /// <summary>
        /// Returns a new copy of the row, so a fighter can raise its level without touching the
        /// cache or another fighter's copy. Unknown ids give null.
        /// </summary>
        public static Other_Skill_Add getOtherSkillAddCopy(int iSkillId)
        {
            if (arrOtherSkillAdd == null)
            {
                arrOtherSkillAdd = new Dictionary<int, Other_Skill_Add>();
                string[] arrStr = GameUtils.LoadCsv("other_skill_add").Split('\n');
                // The header row and the empty element after the trailing newline are skipped.
                for (int i = 1; i < arrStr.Length - 1; i++)
                {
                    string[] ss = arrStr[i].Split(',');
                    Other_Skill_Add cs = new Other_Skill_Add();
                    cs.iId = int.Parse(ss[0]);
                    cs.name = ss[1];
                    cs.des = ss[2];
                    cs.maxLv = int.Parse(ss[3]);
                    string[] arrLvStr = ss[4].Split('|');
                    cs.arrLv = new int[arrLvStr.Length];
                    for (int z = 0; z < arrLvStr.Length; z++)
                    {
                        cs.arrLv[z] = int.Parse(arrLvStr[z]);
                    }
                    cs.buildId = int.Parse(ss[5]);
                    arrOtherSkillAdd.Add(cs.iId, cs);
                }
            }
            if (arrOtherSkillAdd.ContainsKey(iSkillId))
            {
                Other_Skill_Add cs = arrOtherSkillAdd[iSkillId];
                // arrLv is never written, so the copy shares it with the cache.
                return new Other_Skill_Add()
                {
                    iId = cs.iId,
                    name = cs.name,
                    des = cs.des,
                    maxLv = cs.maxLv,
                    arrLv = cs.arrLv,
                    buildId = cs.buildId
                };
            }
            return null;
        }
    }
}
