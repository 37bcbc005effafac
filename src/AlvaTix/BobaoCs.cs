using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
    /// <summary>
    /// The trophy broadcast of the battle UI ("Bobao"). doShow(1..3): team 1..3 was the first to
    /// pass 500 trophies; doShow(4..6): team 1..3 passed 900. The text goes into the Text on this
    /// object, which hides itself again after fShowTime seconds.
    /// </summary>
    public class BobaoCs : MonoBehaviour
    {
        public float fShowTime = 3f;
        private float fLeftTime;

        public void doShow(int iSort)
        {
            int iTeam = (iSort - 1) % 3 + 1;
            string sInfo;
            if (iSort <= 3)
            {
                sInfo = "第" + iTeam + "队的奖杯数量率先突破了500！";
            }
            else
            {
                sInfo = "第" + iTeam + "队的奖杯数量已经到达了900，离胜利不远了！";
            }
            GetComponent<Text>().text = sInfo;
            gameObject.SetActive(true);
            fLeftTime = fShowTime;
        }

        void Update()
        {
            if (fLeftTime <= 0)
            {
                return;
            }
            fLeftTime -= Time.deltaTime;
            if (fLeftTime <= 0)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
