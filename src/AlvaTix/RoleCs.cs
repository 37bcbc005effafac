using System.Collections.Generic;

namespace AlvaTix
{
    /// <summary>
    /// Row of the "role" CSV table: one hero.
    /// Columns: 0 iId, 1 name, 2 speed, 3 hp, 4 weapon_id, 5 path (model prefab), 6 skill ids
    /// "a|b" (arrSkill, [0] is the hero skill), 7 build ids of slots 1-4 "a|b|c|d" (arrBuild),
    /// 8 level-up perk ids "a|b|c|..." (arrSelectSkill, rows of other_skill_add), 9 attackR,
    /// 10 speedR, 11 hpR, 12 rangeR (bar ratings in percent).
    /// </summary>
    public class RoleCs
    {
        private static Dictionary<int, RoleCs> _roleCs;

        /// <summary>
        /// The table by hero id. Reading it loads the table when needed, so roleCs[id] and
        /// getRoleCsById(id) always read the same rows. Setting it to null drops the cache.
        /// </summary>
        public static Dictionary<int, RoleCs> roleCs
        {
            get
            {
                if (_roleCs == null)
                {
                    loadRoleCs();
                }
                return _roleCs;
            }
            set
            {
                _roleCs = value;
            }
        }

        public int iId;
        public string name;
        public int speed;
        public int hp;
        public int weapon_id;
        public string path;
        public int[] arrSkill;
        public int[] arrBuild;
        public int[] arrSelectSkillId;
        public List<Other_Skill_Add> arrSelectSkill;
        public int attackR;
        public int speedR;
        public int hpR;
        public int rangeR;

        private static void loadRoleCs()
        {
            _roleCs = new Dictionary<int, RoleCs>();
            string[] arrStr = GameUtils.LoadCsv("role").Split('\n');
            // The header row and the empty element after the trailing newline are skipped.
            for (int i = 1; i < arrStr.Length - 1; i++)
            {
                string[] ss = arrStr[i].Split(',');
                RoleCs cs = new RoleCs();
                cs.iId = int.Parse(ss[0]);
                cs.name = ss[1];
                cs.speed = int.Parse(ss[2]);
                cs.hp = int.Parse(ss[3]);
                cs.weapon_id = int.Parse(ss[4]);
                cs.path = ss[5];
                cs.arrSkill = parseIntList(ss[6]);
                cs.arrBuild = parseIntList(ss[7]);
                cs.arrSelectSkillId = parseIntList(ss[8]);
                cs.arrSelectSkill = new List<Other_Skill_Add>();
                for (int z = 0; z < cs.arrSelectSkillId.Length; z++)
                {
                    cs.arrSelectSkill.Add(Other_Skill_Add.getOtherSkillAddCopy(cs.arrSelectSkillId[z]));
                }
                cs.attackR = int.Parse(ss[9]);
                cs.speedR = int.Parse(ss[10]);
                cs.hpR = int.Parse(ss[11]);
                cs.rangeR = int.Parse(ss[12]);
                _roleCs.Add(cs.iId, cs);
            }
        }

        private static int[] parseIntList(string s)
        {
            string[] arr = s.Split('|');
            int[] result = new int[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                result[i] = int.Parse(arr[i]);
            }
            return result;
        }

        /// <summary>
        /// Returns a copy of the row with its own perk copies: a fighter raises perk levels
        /// (bHave, iNowLv) during a match, and that must not reach other fighters of the same hero
        /// or the next match. Unknown ids give null.
        /// </summary>
        public static RoleCs getRoleCsById(int iRoleId)
        {
            if (!roleCs.ContainsKey(iRoleId))
            {
                return null;
            }
            RoleCs cs = roleCs[iRoleId];
            RoleCs copy = new RoleCs()
            {
                iId = cs.iId,
                name = cs.name,
                speed = cs.speed,
                hp = cs.hp,
                weapon_id = cs.weapon_id,
                path = cs.path,
                arrSkill = cs.arrSkill,
                arrBuild = cs.arrBuild,
                arrSelectSkillId = cs.arrSelectSkillId,
                attackR = cs.attackR,
                speedR = cs.speedR,
                hpR = cs.hpR,
                rangeR = cs.rangeR
            };
            copy.arrSelectSkill = new List<Other_Skill_Add>();
            for (int i = 0; i < cs.arrSelectSkillId.Length; i++)
            {
                copy.arrSelectSkill.Add(Other_Skill_Add.getOtherSkillAddCopy(cs.arrSelectSkillId[i]));
            }
            return copy;
        }
    }
}
