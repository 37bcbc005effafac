/*
 * When the panel starts and roleInfo exists, it sends an HTTP GET with the player id and platform
 * sort and shows the response text in Image/Text. The back button pops the panel through the top
 * panel manager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace AlvaTix
{
    public class RechangeJiangliManager : MonoBehaviour
    {
        private TopPanelManager manager;
        void Awake()
        {
            EventTriggerListener.Get(transform.Find("back").gameObject).onClick = doButton;
        }

        void Start()
        {
            if (AppDelegate.sharedApplication().homeManager.roleInfo != null)
            {
                doHtmlSign(AppDelegate.sharedApplication().homeManager.roleInfo.playerId);
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void doButton(GameObject go)
        {
            // The top panel is looked up only when back is pressed.
            manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();
            manager.popPanel(this.gameObject);
            return;
        }

        public void doHtmlSign(uint sKey)
        {
            if (Contans.I_PLATFORM_SORT == 2)
            {
                StartCoroutine(SendGet("http://gm.example/pay_event?aid=" + sKey + "&plat=" + Contans.I_PLATFORM_SORT));
            }
            else
            {
                StartCoroutine(SendGet("http://gm.example/pay_event?aid=" + sKey + "&plat=" + Contans.I_PLATFORM_SORT));
            }


        }

        IEnumerator SendGet(string _url)
        {
            WWW www = new WWW(_url);

            yield return www;
            // If the request fails, the text is left as it was.
            if (www.error == null)
            {
                transform.Find("Image/Text").GetComponent<Text>().text = www.text;
            }
        }
    }

}
