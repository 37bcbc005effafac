/*
 * Offer panel for a new hero: sets the price label from the store flag, closes on back, and
 * otherwise starts a purchase, either through a direct platform pay call or by opening a recharge
 * panel for 20.
 */
using UnityEngine;

namespace AlvaTix {
	public class NewHeroPanel : MonoBehaviour {

        private TopPanelManager manager;

        void Awake()
        {
            manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();
            EventTriggerListener.Get(transform.Find("bg1/Button").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("back").gameObject).onClick = doButton;

            // The label reads 25 when B_APPSTORE is set, otherwise 20.
            if (Contans.B_APPSTORE)
            {
                transform.Find("bg1/Button/Text").GetComponent<UnityEngine.UI.Text>().text = "25元    购买";
            }
            else
            {
                transform.Find("bg1/Button/Text").GetComponent<UnityEngine.UI.Text>().text = "20元    购买";
            }
        }

        void doButton(GameObject go)
        {
            if (go.name.Equals("back"))
            {
                doClose();
            }
            else
            {
                // Platform sort 2 pays through GameUtils; other platforms go through the recharge
                // panel. Both paths set reChangeNum to 7.
                if (Contans.I_PLATFORM_SORT == 2)//4399
                {
                    AppDelegate.sharedApplication().reChangeNum = 7;
                    GameUtils.doPay4399("");
                }
                else
                {
                    GameObject RechargePanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_RechargePanel", transform.parent);
                    int iZindex = transform.parent.childCount;
                    // Uses the same placement as other panels: four positions from the end of the
                    // parent's children.
                    RechargePanel.transform.SetSiblingIndex(iZindex - 4);
                    RechargePanel.name = "RechargePanel";
                    int Amount = 20;
                    // The price string and the amount passed to valRechang are both 20.
                    RechargePanel.GetComponent<RechargeManager>().iPrice = "20";
                    RechargePanel.GetComponent<RechargeManager>().iExt = "";
                    manager.pushPanel(RechargePanel);
                    AppDelegate.sharedApplication().reChangeNum = 7;
                    RechargePanel.GetComponent<RechargeManager>().valRechang(Amount);
                }
            }
        }

        public void doClose()
        {

            // Leaves removal to the top panel's stack instead of destroying the object here.
            manager.popPanel(gameObject);

        }

	}
}
