/*
 * Mall configuration rows, with rmb, diamond and add per id, read once from the mall CSV into a
 * static dictionary.
 */
using System.Collections.Generic;

namespace AlvaTix {
    public class MallCs {
        public int iId;
        public int rmb;
        public int diamond;
        public int add;

        /// <summary>
        /// 商城配置
        /// </summary>
        static public Dictionary<int, MallCs> arrMallCs;

        /// <summary>
        /// 获取商城信息
        /// </summary>
        /// <param name="iMallId"></param>
        /// <returns></returns>
        static public MallCs getMallInfo(int iMallId) {
            // Loads on first lookup. The header row and the last split piece are skipped, so the
            // text must end with a newline. A parse error or a duplicate id throws and leaves a
            // partial table that is not reloaded.
            if (arrMallCs == null) {
                arrMallCs = new Dictionary<int, MallCs>();
                string[] arr = GameUtils.LoadCsv("mall").Split('\n');
                for (int i = 1; i < arr.Length - 1; i++) {
                    string[] arr3 = arr[i].Split(',');
                    MallCs mallCs = new MallCs();
                    mallCs.iId = int.Parse(arr3[0]);
                    mallCs.rmb = int.Parse(arr3[1]);
                    mallCs.diamond = int.Parse(arr3[2]);
                    mallCs.add = int.Parse(arr3[3]);
                    arrMallCs.Add(mallCs.iId, mallCs);
                }
            }
            // An unknown id returns null.
            if (arrMallCs.ContainsKey(iMallId)) {
                return arrMallCs[iMallId];
            } else {
                return null;
            }
        }
    }
}
