using System.Collections.Generic;

namespace AlvaTix
{
    /// <summary>
    /// Row of the "rotary" CSV table: one slot of the lucky wheel (ids 1..14).
    /// Columns: 0 iId, then one pair per spin type (free, coin, diamond): item type and amount,
    /// i.e. 1 type1, 2 num1, 3 type2, 4 num2, 5 type3, 6 num3.
    /// Item types: 1 gold, 2 diamonds, 3 weekly card, 4 monthly card, 5 skin fragment,
    /// 6 breakthrough skin, 7 and 8 evolve card.
    /// </summary>
    public class RotaryCs
    {
        // Spin types (getGiftType / upGiftType): 1 free, 2 coins, 3 diamonds.
        public const int RotaryType_Gift = 1;
        public const int RotaryType_Coin = 2;
        public const int RotaryType_Diamond = 3;
        // State byte of the spin reply 51008 that means success.
        public const int SendState_Succ = 0;

        public static Dictionary<int, RotaryCs> arrRotaryCs;

        public int iId;
        // [spin type - 1, 0] = item type, [spin type - 1, 1] = amount.
        public uint[,] arrGift;

        public static RotaryCs GetRotaryCsByIdSelf(int iRotaryId)
        {
            if (arrRotaryCs == null)
            {
                arrRotaryCs = new Dictionary<int, RotaryCs>();
                string[] arrStr = GameUtils.LoadCsv("rotary").Split('\n');
                // The header row and the empty element after the trailing newline are skipped.
                for (int i = 1; i < arrStr.Length - 1; i++)
                {
                    string[] ss = arrStr[i].Split(',');
                    RotaryCs rotaryCs = new RotaryCs();
                    rotaryCs.iId = int.Parse(ss[0]);
                    rotaryCs.arrGift = new uint[3, 2];
                    for (int t = 0; t < 3; t++)
                    {
                        rotaryCs.arrGift[t, 0] = uint.Parse(ss[1 + t * 2]);
                        rotaryCs.arrGift[t, 1] = uint.Parse(ss[2 + t * 2]);
                    }
                    arrRotaryCs.Add(rotaryCs.iId, rotaryCs);
                }
            }
            if (arrRotaryCs.ContainsKey(iRotaryId))
            {
                return arrRotaryCs[iRotaryId];
            }
            return null;
        }
    }
}
