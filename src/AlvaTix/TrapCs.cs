/*
 * Runs one trap at its owner's position: initSort resets it, updateByFrame ticks it, and doTrueDis
 * returns its object to the pool. A trap lasts 1000 ticks unless an enemy comes within range,
 * which snaps it and ends it 50 ticks later. bTrueDes marks the end and stops further ticks.
 */
using UnityEngine;

namespace AlvaTix
{
    public class TrapCs : MonoBehaviour
    {
        private MainGameManager mainGameManger;
        private Transform m_trans;

        public int iPosX;
        public int iPosY;
        public TrapStates iStatus;
        public int iDurTimes;
        private int iDisTimes;
        public Fight beLongTo;

        public bool bTrueDes;

        public void Awake()
        {
            m_trans = transform;
        }

        public void doTrueDis()
        {
            AppFacade._panelManager.doDesPoolGameObject(gameObject);
        }

        public void initSort(int iUserSkillIcon, Fight beLongTo)
        {
            m_trans.Find("Jiazi").gameObject.SetActive(true);
            iStatus = TrapStates.WAIT;
            bTrueDes = false;
            iDisTimes = 0;
            iDurTimes = 1000;
            mainGameManger = beLongTo.mainGameManger;
            // The Jiazi child is shown only to the local player's team, and others see it once the
            // trap fires.
            if(beLongTo.iPlayerTeam != mainGameManger.iMyTeam) m_trans.Find("Jiazi").gameObject.SetActive(false);
            this.beLongTo = beLongTo;
            iPosX = beLongTo.iPosX;
            iPosY = beLongTo.iPosY;
            this.m_trans.localPosition = new Vector3((float)(iPosX) / 10000, (float)(iPosY) / 10000, 0);
        }

        public void updateByFrame()
        {
            if (bTrueDes) return;
            if (iDurTimes > 0)
            {
                iDurTimes--;
                // The life timer and the disarm timer both count down, and whichever reaches zero
                // first finishes the trap.
                if (iDurTimes == 0) bTrueDes = true;
            }
            if (iDisTimes > 0)
            {
                iDisTimes--;
                if(iDisTimes == 0) bTrueDes = true;
            }

            if (!bTrueDes && iDisTimes == 0)
            {
                bool bCanDis = false;
                for (int i = 0; i < mainGameManger.arrPlayerController.Count; i++)
                {
                    Fight fightTemp = mainGameManger.arrPlayerController[i];
                    // Skips teammates, dead players and anyone with iWudiTimes left.
                    if (fightTemp.iPlayerTeam != beLongTo.iPlayerTeam && !fightTemp.bDead && fightTemp.iWudiTimes<=0)
                    {
                        // Distance is in fixed-point units, at 10000 per world unit, so 3000 is
                        // 0.3 units. An enemy 2000 away on both axes is about 2828 away and is
                        // caught.
                        int distemp = GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(iPosX, iPosY), new Vector2(fightTemp.iPosX, fightTemp.iPosY)));
                        if (iStatus == TrapStates.WAIT && distemp <= 3000)
                        {
                            fightTemp.doInTrap(TrapSort.BD, beLongTo);
                            // Every enemy in range on this tick is trapped, not only the first.
                            bCanDis = true;
                        }
                    }
                }
                if (bCanDis)
                {
                    m_trans.Find("Jiazi").gameObject.SetActive(true);
                    m_trans.Find("Jiazi").GetComponent<Animator>().Play("Attack");
                    // A nonzero disarm timer blocks further checks until the trap ends 50 ticks
                    // later.
                    iDisTimes = 50;
                }
            }
        }
    }
}
