/*
 * Builds an in-memory table of skill rows from the "skill" CSV on the first lookup, then hands out
 * copies keyed by id. The table is static and filled only once, and later calls only read it. Each
 * caller gets its own SkillItem, so it can change fields such as iNowDurTimes without touching the
 * table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AlvaTix
{
    public class SkillItem
    {
        /// <summary>
        /// Null until the first getSkillItem call. After that it holds one entry per parsed line,
        /// keyed by the first column.
        /// </summary>
        public static Dictionary<int, SkillItem> arrTable;

        public int iId;
        public int type;
        public int buffKey1;
        public int buffValue1;
        public int buffKey2;
        public int buffValue2;
        public int extra;
        public int time;
        public int cdTime;
        public string name;
        public int image;
        public string res;
        public string effect;
        public string sounds;
        public string des;
        /// <summary>
        /// Not read from the CSV, so every copy starts at 0.
        /// </summary>
        public int iNowDurTimes;

        public static SkillItem getSkillItem(int iId)
        {
            if (arrTable == null)
            {
                string[] strs = GameUtils.LoadCsv("skill").Split('\n');
                arrTable = new Dictionary<int, SkillItem>();
                // Starts at 1 to skip the first line and stops before the last element, which is
                // the text after the final newline. For example, three lines ending in a newline
                // split into four elements, so i runs from 1 to 2.
                for (int i=1; i<strs.Length-1; i++)
                {
                    string[] str = strs[i].Split(',');
                    SkillItem item = new SkillItem();
                    item.iId = int.Parse(str[0]);
                    item.type = int.Parse(str[1]);
                    item.buffKey1 = int.Parse(str[2]);
                    item.buffValue1 = int.Parse(str[3]);
                    item.buffKey2 = int.Parse(str[4]);
                    item.buffValue2 = int.Parse(str[5]);
                    item.extra = int.Parse(str[6]);
                    item.time = int.Parse(str[7]);
                    item.cdTime = int.Parse(str[8]);
                    item.name = str[9];
                    item.image = int.Parse(str[10]);
                    item.res = str[11];
                    item.effect = str[12];
                    item.sounds = str[13];
                    item.des = str[14];
                    // Add throws on a repeated id, and int.Parse throws on a non-numeric field.
                    arrTable.Add(item.iId, item);
                }
            }
            if (arrTable.ContainsKey(iId))
            {
                // Returns a fresh copy rather than the stored object, so changes the caller makes
                // never reach the shared table.
                return new SkillItem { iId = arrTable[iId].iId, type = arrTable[iId].type, buffKey1 = arrTable[iId].buffKey1, buffValue1 = arrTable[iId].buffValue1, buffKey2 = arrTable[iId].buffKey2, buffValue2 = arrTable[iId].buffValue2, extra = arrTable[iId].extra, time = arrTable[iId].time, cdTime = arrTable[iId].cdTime, name = arrTable[iId].name, image = arrTable[iId].image, res = arrTable[iId].res, effect = arrTable[iId].effect, sounds = arrTable[iId].sounds, des = arrTable[iId].des  };
            }
            return null;
        }
    }
}
