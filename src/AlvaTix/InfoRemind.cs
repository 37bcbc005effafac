using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
    /// <summary>
    /// The short notice line of the battle UI ("UI/Info_Remind" under the battle panel): shows a
    /// text in its child "info_con" and hides itself again after fShowTime seconds.
    /// </summary>
    public class InfoRemind : MonoBehaviour
    {
        public float fShowTime = 1.5f;
        private float fLeftTime;

        public void doShowInfo(string sInfo)
        {
            transform.Find("info_con").GetComponent<Text>().text = sInfo;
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
