using System.Collections.Generic;

namespace AlvaTix
{
    /// <summary>
    /// Row of the "mission" CSV table: one daily mission.
    /// Columns: 0 iId, 1 type (1,2 casual; 3-9 ranked; 10 other), 2 des (may hold "[角色]"),
    /// 3 count (finish count needed), 4 gold, 5 diamond.
    /// </summary>
    public class MissionCs
    {
        public static Dictionary<int, MissionCs> arrMissionCs;

        public int iId;
        public int type;
        public string des;
        public int count;
        public int gold;
        public int diamond;

        public static MissionCs GetMissionCsByIdSelf(int iMissionId)
        {
            if (arrMissionCs == null)
            {
                arrMissionCs = new Dictionary<int, MissionCs>();
                string[] arrStr = GameUtils.LoadCsv("mission").Split('\n');
                // The header row and the empty element after the trailing newline are skipped.
                for (int i = 1; i < arrStr.Length - 1; i++)
                {
                    string[] ss = arrStr[i].Split(',');
                    MissionCs missionCs = new MissionCs();
                    missionCs.iId = int.Parse(ss[0]);
                    missionCs.type = int.Parse(ss[1]);
                    missionCs.des = ss[2];
                    missionCs.count = int.Parse(ss[3]);
                    missionCs.gold = int.Parse(ss[4]);
                    missionCs.diamond = int.Parse(ss[5]);
                    arrMissionCs.Add(missionCs.iId, missionCs);
                }
            }
            if (arrMissionCs.ContainsKey(iMissionId))
            {
                // Returns the shared instance, as the other tables do.
                return arrMissionCs[iMissionId];
            }
            return null;
        }
    }
}
