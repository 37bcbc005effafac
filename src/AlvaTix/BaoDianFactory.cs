using System.Collections.Generic;

namespace AlvaTix
{
    /// <summary>
    /// The pickups of one drop (a death of a fighter, building or boss), made by
    /// ResManager.doBoomMeat. Fight eats them when its position is within 8000 units of the drop
    /// centre (iPosX, iPosY); each one eaten leaves through doRemoveRes. What is left after
    /// ResManager.BDF_LIFE_FRAMES steps vanishes.
    /// </summary>
    public class BaoDianFactory
    {
        public int iPosX;
        public int iPosY;
        public bool bBoss;
        public List<Res> arrResList;
        public int iLifeTimes;
        private ResManager resMgr;

        public void init(int iX, int iY, bool bBoss, ResManager resMgr)
        {
            iPosX = iX;
            iPosY = iY;
            this.bBoss = bBoss;
            this.resMgr = resMgr;
            arrResList = new List<Res>();
            iLifeTimes = ResManager.BDF_LIFE_FRAMES;
        }

        public void addRes(Res res)
        {
            // Res.Init clears myBaoDianFactory, so it is set after the pickup is made.
            res.myBaoDianFactory = this;
            arrResList.Add(res);
        }

        public void doRemoveRes(Res res)
        {
            arrResList.Remove(res);
        }

        /// <summary>
        /// One logic step. Returns true once the drop is empty, and then ResManager drops it.
        /// </summary>
        public bool updateByFrame()
        {
            iLifeTimes--;
            if (iLifeTimes <= 0)
            {
                for (int i = 0; i < arrResList.Count; i++)
                {
                    // A pickup still in flight is in allResList too.
                    resMgr.allResList.Remove(arrResList[i]);
                    arrResList[i].doDesByBdf();
                }
                arrResList.Clear();
            }
            return arrResList.Count == 0;
        }
    }
}
