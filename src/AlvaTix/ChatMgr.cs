/*
 * Chat bubble that addInfo fills with text and the speaker's head sprite, starting a 150-frame
 * countdown. Update counts it down and hands the object back to the pool once it reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
    public class ChatMgr : MonoBehaviour
    {
        private List<ChatInfo> arrChatInfo;
        private Transform m_trans;
        private int bShowTimes = 0;

        // Use this for initialization
        void Start()
        {
            m_trans = transform;
        }

        // Update is called once per frame
        void Update()
        {
            if (bShowTimes > 0)
            {
                bShowTimes--;
                // Counted in frames, not seconds: about 2.5 s at 60 fps. It hits zero once, so the
                // pool call runs once per message.
                if (bShowTimes == 0)
                {
                    AppFacade._panelManager.doDesPoolGameObject(gameObject);
                }
            }
        }

        public void addInfo(string sInfo, Fight fight)
        {
            bShowTimes = 150;
            Sprite spite =
                Resources.Load("images/newUi/sml_head_" + fight.roleCs.iId + "_" + 1, typeof(Sprite)) as Sprite;
            transform.Find("Text").GetComponent<Text>().text = sInfo;
            transform.Find("Image").GetComponent<Image>().sprite = spite;
        }
    }
}
