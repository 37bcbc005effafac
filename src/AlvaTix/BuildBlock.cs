/*
 * Places numbered building blocks on a grid, five per row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
    public class BuildBlock
    {

        public List<BuildCs> arrBuildCs = new List<BuildCs>();
        public int iPosX;
        public int iPosY;
        public int iNum;
        public void initBuildBlock(int iNum)
        {
            // Index 7 falls in column 2, row 1: x = -39200 + 39200 = 0 and y = 31000 - 15500 =
            // 15500.
            iPosX = -39200 + 19600 * (iNum % 5);
            iPosY = 31000 - 15500 * (iNum / 5);
            this.iNum = iNum;
        }
    }
}
