using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
    /// <summary>
    /// A floating hit number ("Num/BjNum" for critical hits, "Num/PgNum" otherwise). updateNum
    /// writes the number into the Text on the same object; doBegin lets it rise for a short time
    /// and then gives it back to the pool. Display only: it runs on render time, not on logic
    /// frames.
    /// </summary>
    public class NumCtr : MonoBehaviour
    {
        // Seconds the number stays on screen and how far it rises per second, in canvas units.
        public float fShowTime = 0.8f;
        public float fRiseSpeed = 60f;
        private float fLeftTime;

        public void updateNum(int iNum)
        {
            GetComponent<Text>().text = "" + iNum;
        }

        public void doBegin()
        {
            fLeftTime = fShowTime;
        }

        void Update()
        {
            if (fLeftTime <= 0)
            {
                return;
            }
            fLeftTime -= Time.deltaTime;
            transform.localPosition += new Vector3(0, fRiseSpeed * Time.deltaTime, 0);
            if (fLeftTime <= 0)
            {
                AppFacade.panelMgr.doDesPoolGameObject(gameObject);
            }
        }
    }
}
