/*
 * Drives a market panel with four ad-reward slots plus money and diamond counters, all read from
 * the shared role info held by the home manager. Awake caches the top panel, registers a network
 * delegate and wires every button to doButton, which OnDestroy later undoes for the delegate.
 * Slots 0–2 get per-slot cooldown counters from UpdateLayer; FixedUpdate decrements them and
 * UpdateTimes redraws the labels. When a counter reaches zero, a role-info request is sent. Slot 3
 * has no timer and is only toggled by its finish count.
 */
using LuaFramework;

using System;
using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
    public class FreeMarketManager : MonoBehaviour {

        /// <summary>
        /// Assigns the array reference, not a copy, so it shares its contents with Contans; indexed
        /// 0–3, one maximum per slot.
        /// </summary>
        private byte[] arrMaxLookCount = Contans.arrMaxLookCount;

        /// <summary>
        /// Remaining cooldown per slot 0–2 in FixedUpdate ticks (50 per displayed second). arrIsCD
        /// marks which of those slots show a running timer.
        /// </summary>
        private uint[] arrFrameTime = new uint[3];
        private bool[] arrIsCD = new bool[3];

        private TopPanelManager manager;

		// Use this for initialization
		void Awake () {
            // Needs a "TopPanel" object with a TopPanelManager already in the scene; panel
            // push/pop, red points and ads all go through it.
            this.manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();
            AppFacade.netMgr.AddMessageDelegate(this.ReceiveMessageDelegate);


            EventTriggerListener.Get(this.transform.Find("back").gameObject).onClick = doButton;
            EventTriggerListener.Get(this.transform.Find("diamond/diamond_btn").gameObject).onClick = doButton;
            EventTriggerListener.Get(this.transform.Find("money/money_btn").gameObject).onClick = doButton;

            for (int i = 0; i < 4; i++)
            {
                // Button names end in the slot digit ("get_btn0".."get_btn3"); doButton reads that
                // digit back to pick the slot.
                EventTriggerListener.Get(this.transform.Find("Layer/Image" + i + "/get_btn" + i).gameObject).onClick = doButton;
            }

            UpdateMoneyAndDiamond();
		}


        void Start()
        {
            // Sets the flag before sending the request, as UpdateTimes also does.
            AppDelegate.sharedApplication().homeManager.bOnlyGetRoleInfo = true;
            AppDelegate.sharedApplication().homeManager.SendGetRoleInfo();
            PlayJumpToAnim();
        }
        
        /// <summary>
        /// Resets all four slots to "JumpToInit", then starts "JumpTo" staggered 0.06–0.15 s apart
        /// in the order 1, 0, 2, 3.
        /// </summary>
        public void PlayJumpToAnim()
        {
            PlayAnim("Layer/Image1", "JumpToInit");
            PlayAnim("Layer/Image0", "JumpToInit");
            PlayAnim("Layer/Image2", "JumpToInit");
            PlayAnim("Layer/Image3", "JumpToInit");
            // Invoke finds the method by its string name, so renaming a PlayJumpToN method makes
            // this call stop working without a compile error.
            Invoke("PlayJumpTo1", 0.06f);
            Invoke("PlayJumpTo0", 0.09f);
            Invoke("PlayJumpTo2", 0.12f);
            Invoke("PlayJumpTo3", 0.15f);
        }

        private void PlayAnim(string path,string animName)
        {
            transform.Find(path).GetComponent<Animator>().Play(animName);
        }

          private void PlayJumpTo0()
        {
            PlayAnim("Layer/Image0", "JumpTo");
        }
        private void PlayJumpTo1()
        {
            PlayAnim("Layer/Image1", "JumpTo");
        }
        private void PlayJumpTo2()
        {
            PlayAnim("Layer/Image2", "JumpTo");
        }
        private void PlayJumpTo3()
        {
            PlayAnim("Layer/Image3", "JumpTo");
        }


        /// <summary>
        /// Removes the delegate added in Awake, so the network manager stops calling into this
        /// destroyed component.
        /// </summary>
        void OnDestroy()
        {
            AppDelegate.sharedApplication().bDoReChange = false;
            AppFacade.netMgr.DelMessageDelegate(this.ReceiveMessageDelegate);
        }

		// Update is called once per frame
		void Update () {
		}

        void FixedUpdate()
        {
            // Counters stop at zero rather than wrapping, since they are unsigned.
            for (int i = 0; i < 3; i++ )
            {
                if (arrFrameTime[i] > 0)
                {
                    arrFrameTime[i]--;
                }
            }
            UpdateTimes();
        }

        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {
            if(bitStream == null)
            {
                return;
            }

            int iMsgId = bitStream.MsgId;
        }

        void doButton(GameObject go)
        {
            // The branch is chosen by the clicked object's name, so renamed buttons in the prefab
            // fall through every branch.
            if (go.name.Equals("back"))
            {
                AppDelegate.sharedApplication().homeManager.SendGetHeroInfo();

                AppDelegate.sharedApplication().homeManager.SendMailAndMissionRed();
                manager.UpdateFreeMarketRedPoint();

                manager.popPanel(this.gameObject);
                // The home manager replays its jump animation only when this panel was at sibling
                // index 1.
                if (this.transform.GetSiblingIndex() == 1)
                { 
                    AppDelegate.sharedApplication().homeManager.PlayJumpToAnim();
                }
            }
            else if (go.name.Equals("diamond_btn"))
            {
                GameObject storePanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_StorePanel", this.transform.parent);
                int all = this.transform.parent.childCount;
                // Puts the store panel four places from the end of the parent's children rather
                // than on top.
                storePanel.transform.SetSiblingIndex(all - 4);
                storePanel.name = "StorePanel";
                storePanel.GetComponent<StoreManager>().InitStoreInfo();
                manager.pushPanel(storePanel);
            }
            else if (go.name.Equals("money_btn"))
            {
                GameObject storePanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_StorePanel", this.transform.parent);
                int all = this.transform.parent.childCount;
                storePanel.transform.SetSiblingIndex(all - 4);
                storePanel.name = "StorePanel";
                storePanel.GetComponent<StoreManager>().InitStoreInfo();
                // Same as the diamond branch, plus Change(2) on the store.
                storePanel.GetComponent<StoreManager>().Change(2);
                manager.pushPanel(storePanel);
            }
            else if (go.name.Contains("get_btn"))
            {
                // "get_btn" is seven characters, so index 7 is the slot digit; e.g. "get_btn2"
                // gives tag 2 and ad award type 3, while slot 3 maps to type 7.
                int tag = int.Parse(go.name.Substring(7, 1));
                if (tag == 3)
                {
                    AppDelegate.sharedApplication().lookAdType = 0;
                    manager.adAwardType = 7;
                    manager.showAd(manager.adAwardType);
                }
                else
                {
                    manager.adAwardType = (byte)(tag + 1);
                    AppDelegate.sharedApplication().lookAdType = 0;
                    manager.showAd(manager.adAwardType);
                }
            }
        }

        
        /// <summary>
        /// Rebuilds all four slots from roleInfo. Each of slots 0–2 restarts its counter from
        /// arrCDTime and shows one of three states: used up, clickable, or cooling down.
        /// </summary>
        public void UpdateLayer()
        {
            for (int i = 0; i < 3; i++)
            {
                // Seconds become ticks; e.g. arrCDTime 75 gives 3750, which UpdateTimes shows as
                // 01:15.
                arrFrameTime[i] = 50u * AppDelegate.sharedApplication().homeManager.roleInfo.arrCDTime[i];

                Transform slotImage = transform.Find("Layer/Image" + i);
                slotImage.Find("TextCount").GetComponent<Text>().text = "（" + AppDelegate.sharedApplication().homeManager.roleInfo.arrFinishCount[i] + "/" + arrMaxLookCount[i] + "）";

                // Both the overlay and the button are hidden first, so each branch below only has
                // to enable what it needs.
                slotImage.Find("lengque").gameObject.SetActive(false);

                slotImage.Find("get_btn" + i).gameObject.SetActive(false);


                // Only exact equality counts as used up; a finish count above the maximum falls
                // through to the cooldown or clickable checks.
                if (AppDelegate.sharedApplication().homeManager.roleInfo.arrFinishCount[i] == arrMaxLookCount[i])
                {
                    //已用尽
                    slotImage.Find("lengque/lengqueText").GetComponent<Text>().text = "本日次数已用尽";
                    slotImage.Find("lengque").gameObject.SetActive(true);
                }
                else
                {
                    if(AppDelegate.sharedApplication().homeManager.roleInfo.arrCDTime[i] == 0)
                    {
                        //可点击
                        arrIsCD[i] = false;
                        slotImage.Find("get_btn" + i).gameObject.SetActive(true);
                    }
                    else
                    {
                        arrIsCD[i] = true;
                        slotImage.Find("lengque").gameObject.SetActive(true);
                    }
                }
            }
            
            Transform image3 = transform.Find("Layer/Image3");
            image3.Find("TextCount").GetComponent<Text>().text = "（" + AppDelegate.sharedApplication().homeManager.roleInfo.arrFinishCount[3] + "/" + arrMaxLookCount[3] + "）";
            // Slot 3 is available only while its finish count is zero; its maximum is shown but
            // not compared.
            if (AppDelegate.sharedApplication().homeManager.roleInfo.arrFinishCount[3] == 0)
            {
                image3.Find("lengque").gameObject.SetActive(false);
                image3.Find("get_btn" + 3).gameObject.SetActive(true);
            }
            else
            {
                image3.Find("lengque").gameObject.SetActive(true);
                image3.Find("get_btn" + 3).gameObject.SetActive(false);
            }
        }


        private void UpdateTimes()
        {
            for (int i = 0; i < 3; i++)
            {
                
                if (arrIsCD[i])
                {
                    Transform slotImage = transform.Find("Layer/Image" + i);

                    // Integer division drops partial seconds; e.g. 3725 ticks → 74 s → min 1,
                    // second 14 → "01:14". Both branches below give min = time / 60 and second =
                    // time % 60.
                    uint time = arrFrameTime[i] / 50;
                    uint min;
                    uint second;

                    if(time % 60 == 0)
                    {
                        min = time / 60;
                        second = 0;
                    }
                    else
                    {
                        min = time / 60;
                        second = time % 60;
                    }


                    slotImage.Find("lengque/lengqueText").GetComponent<Text>().text = System.String.Format("冷却中 {0:D2}:{1:D2}", min, second);
                    // When a running timer reaches zero, role info is requested once and the flag
                    // is cleared, so the request is not repeated on later ticks.
                    if(arrFrameTime[i] == 0)
                    {
                        AppDelegate.sharedApplication().homeManager.bOnlyGetRoleInfo = true;
                        AppDelegate.sharedApplication().homeManager.SendGetRoleInfo();
                        arrIsCD[i] = false;
                    }
                }
            }
        }

        /// <summary>
        /// Shows whatever roleInfo holds now; it does not fetch anything itself.
        /// </summary>
        public void UpdateMoneyAndDiamond()
        {
            this.transform.Find("money/num").GetComponent<Text>().text = AppDelegate.sharedApplication().homeManager.roleInfo.money.ToString();
            this.transform.Find("diamond/num").GetComponent<Text>().text = AppDelegate.sharedApplication().homeManager.roleInfo.diamond.ToString();
        }
    }
}
