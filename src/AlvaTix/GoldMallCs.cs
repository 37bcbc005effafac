/*
 * Gold mall configuration rows, loaded lazily from the goldmall CSV into a static dictionary keyed
 * by id.
 */
using System.Collections.Generic;
namespace AlvaTix {
	public class GoldMallCs {
		public int iId;
		public int diamond;
		public int gold;
		public int add;
		
		/// <summary>
		/// 金币商城配置
		/// </summary>
		static public Dictionary<int,GoldMallCs> arrGoldMallCs;

        /// <summary>
        /// 获取金币商城信息
        /// </summary>
        /// <param name="iGoldMallId"></param>
        /// <returns></returns>
        static public GoldMallCs getGoldMallInfo(int iGoldMallId) {
            // Loads on first lookup. Row 0 is skipped as a header, and so is the last split piece,
            // so the text must end with a newline. A bad number or a duplicate id throws part way,
            // leaving a partly filled table that is never reloaded.
            if (arrGoldMallCs == null) {
                arrGoldMallCs = new Dictionary<int, GoldMallCs>();
                string[] arr = GameUtils.LoadCsv("goldmall").Split('\n');
                for (int i = 1; i < arr.Length - 1; i++) {
                    string[] arr3 = arr[i].Split(',');
                    GoldMallCs goldMallCs = new GoldMallCs();
                    goldMallCs.iId = int.Parse(arr3[0]);
                    goldMallCs.diamond = int.Parse(arr3[1]);
                    goldMallCs.gold = int.Parse(arr3[2]);
                    goldMallCs.add = int.Parse(arr3[3]);
                    arrGoldMallCs.Add(goldMallCs.iId, goldMallCs);
                }
            }
            // An unknown id returns null instead of throwing.
            if (arrGoldMallCs.ContainsKey(iGoldMallId)) {
                return arrGoldMallCs[iGoldMallId];
            } else {
                return null;
            }
        }
    }
}
