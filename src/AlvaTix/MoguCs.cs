using UnityEngine;

namespace AlvaTix
{
    /// <summary>
    /// A mushroom pickup ("Mogu/MouguHong|MouguLv|MouguHuang"). A fighter within 3000 units eats
    /// it (Fight.checkMogu) and gets SkillItem 52 + iSort; doDes marks it eaten, and
    /// MainGameManager then calls doTrueDis in the same step and drops it from arrMoguCs.
    /// </summary>
    public class MoguCs : MonoBehaviour
    {
        public int iPosX;
        public int iPosY;
        public int iSort;
        public bool bDead;
        public bool bTrueDis;

        public void doBirth(int x, int y, int iSort)
        {
            iPosX = x;
            iPosY = y;
            this.iSort = iSort;
            bDead = false;
            bTrueDis = false;
        }

        public void doDes()
        {
            bDead = true;
            bTrueDis = true;
        }

        public void doTrueDis()
        {
            AppFacade.panelMgr.doDesPoolGameObject(gameObject);
        }
    }
}
