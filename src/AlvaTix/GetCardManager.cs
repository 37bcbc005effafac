/*
 * Runs the card-draw screen: it wires its buttons and two tabs, sends draw requests to the server,
 * and applies the replies to the shared role data and the on-screen balances. A button click picks
 * the currency mode in costType, then one of the three send methods shows a loading indicator and
 * writes a request. ReceiveMessageDelegate handles the matching reply by clearing the loading
 * indicator, showing the drawn cards through the top panel, and deducting the cost chosen by
 * costType. Switching tabs shows one of two layers and replays a staggered jump animation on it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LuaFramework;
using IFix;

namespace AlvaTix
{
    public class GetCardManager : MonoBehaviour
    {
        /// <summary>
        /// Top panel found by name in Awake; it shows the loading indicator, reminder dialogs and
        /// drawn cards, and handles panel push and pop.
        /// </summary>
        private   TopPanelManager           manager;
        /// <summary>
        /// Cost of a single draw: index 0 is the coin price used when costType is 1, and index 1 is
        /// the diamond price used otherwise.
        /// </summary>
        private  int[]                       arrCostDanchou = { 1000, 60 };
        /// <summary>
        /// Cost of a ten-card draw, with the same layout as arrCostDanchou: 9000 coins or 500
        /// diamonds.
        /// </summary>
        private  int[]                       arrCostLianchou = { 9000, 500 };
        /// <summary>
        /// Currency mode of the most recent request, set in doButton before sending: 1 for the two
        /// gold buttons and 2 for the pool buttons. The reply handler reads it to choose which
        /// balance to deduct and which shortage message to show.
        /// </summary>
        private   byte                       costType = 0;

        void Start()
        {
        }

        /// <summary>
        /// Resets all four Layer2 items to their start pose at once, then starts their jump
        /// animations 0.03 s apart.
        /// </summary>
        public void PlayJumpToAnim()
        {
            PlayAnim("Layer2/Item1", "JumpToInit");
            PlayAnim("Layer2/Item2", "JumpToInit");
            PlayAnim("Layer2/Item3", "JumpToInit");
            PlayAnim("Layer2/Item4", "JumpToInit");
            // Invoke looks methods up by their string name, so renaming any PlayJumpToN method
            // silently stops its animation.
            Invoke("PlayJumpTo1", 0.06f);
            Invoke("PlayJumpTo2", 0.09f);
            Invoke("PlayJumpTo3", 0.12f);
            Invoke("PlayJumpTo4", 0.15f);
        }      
        
        /// <summary>
        /// Layer1 counterpart of PlayJumpToAnim, with a single item and the same 0.06 s delay.
        /// </summary>
        public void PlayJumpToAnimLayer1()
        {
            PlayAnim("Layer1", "JumpToInit");
            Invoke("PlayJumpTo5", 0.06f);
        }

        /// <summary>
        /// Finds the child at path and plays the named state on its Animator; the path must exist
        /// and carry an Animator.
        /// </summary>
        void PlayAnim(string path, string animName)
        {
            Transform targetTransform = transform.Find(path);
            targetTransform.GetComponent<Animator>().Play(animName);
        }

        void PlayJumpTo1()
        {
            PlayAnim("Layer2/Item1", "JumpTo");
        }     
        
        void PlayJumpTo2()
        {
            PlayAnim("Layer2/Item2", "JumpTo");
        }      
        
        void PlayJumpTo3()
        {
            PlayAnim("Layer2/Item3", "JumpTo");
        }

        void PlayJumpTo4()
        {
            PlayAnim("Layer2/Item4", "JumpTo");
        }

        void PlayJumpTo5()
        {
            PlayAnim("Layer1", "JumpTo");
        }

        /// <summary>
        /// Setup runs in Awake so that buttons, tabs and balances are ready before the panel is
        /// first shown.
        /// </summary>
        void Awake()
        {
            manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();
            // Registered here and removed in OnDestroy, so a destroyed panel is no longer called
            // with network replies.
            AppFacade.netMgr.AddMessageDelegate(ReceiveMessageDelegate);
            // All buttons share doButton, which tells them apart by GameObject name, so these
            // objects must keep their names.
            EventTriggerListener.Get(transform.Find("back").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Layer2/Item1/chouka1").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Layer2/Item1/lianchou1").gameObject).onClick = doButton;          
            EventTriggerListener.Get(transform.Find("Layer2/Item2/chouka2").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Layer2/Item2/lianchou2").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Layer2/Item3/chouka3").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Layer2/Item3/lianchou3").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Layer2/Item4/chouka4").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Layer2/Item4/lianchou4").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Layer1/choukaGold").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Layer1/lianchouGold").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("diamond/diamond_btn").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("money/money_btn").gameObject).onClick = doButton;
            Transform ToggleTransform = transform.Find("Toggle");
            // Wires the two tab toggles, named Toggle1 and Toggle2, under the Toggle child.
            for (int i = 0; i < 2; i++)
            {
                Transform tempTransform = ToggleTransform.Find("Toggle" + (i + 1));
                Toggle tempToggle = tempTransform.GetComponent<Toggle>();
                // tempTransform is declared inside the loop, so each listener captures its own
                // toggle rather than the last one.
                tempToggle.onValueChanged.AddListener(delegate (bool value)
                {
                    doToggleButton(tempTransform.gameObject, value);
                });
                if (i == 0)
                {
                    // onValueChanged fires only when the value changes, so the direct call makes
                    // sure Layer2 is shown even if the toggle was already on.
                    tempToggle.isOn = true;
                    doToggleButton(tempTransform.gameObject, true);
                }
            }

            // Picks the Item3 label text and which of its two hero images is visible from the
            // role's iLockHero flag: 0 uses the first image and the shorter text.
            if (AppDelegate.sharedApplication().homeManager.roleInfo.iLockHero == 0)
            {
                transform.Find("Layer2/Item3/Text").GetComponent<Text>().text = "半藏 露西 米拉娜";
                transform.Find("Layer2/Item3/Image_hero_2/Image_hero2/Image_hero1").gameObject.SetActive(true);
                transform.Find("Layer2/Item3/Image_hero_2/Image_hero2/Image_hero2").gameObject.SetActive(false);
            }
            else
            {
                transform.Find("Layer2/Item3/Text").GetComponent<Text>().text = "半藏 露西 米拉娜 指挥官";
                transform.Find("Layer2/Item3/Image_hero_2/Image_hero2/Image_hero1").gameObject.SetActive(false);
                transform.Find("Layer2/Item3/Image_hero_2/Image_hero2/Image_hero2").gameObject.SetActive(true);
            }

            UpdateMoneyAndDiamond();
        }

        #region 切换界面

        /// <summary>
        /// Tab handler: an event that turns a tab off is ignored, and turning one on shows its
        /// layer and label and hides the other.
        /// </summary>
        void doToggleButton(GameObject go, bool value)
        {
            // The tab number comes after the six-letter prefix, so Toggle2 gives 2.
            byte idx = byte.Parse(go.name.Substring(6));
            if (value)
            {
                if (idx == 1)
                {
                    transform.Find("Layer1").gameObject.SetActive(false);
                    transform.Find("Layer2").gameObject.SetActive(true);
                    transform.Find("checkLabel1").gameObject.SetActive(true);
                    transform.Find("checkLabel2").gameObject.SetActive(false);
                    PlayJumpToAnim();
                }
                else if (idx == 2)
                {
                    transform.Find("Layer1").gameObject.SetActive(true);
                    transform.Find("Layer2").gameObject.SetActive(false);
                    transform.Find("checkLabel1").gameObject.SetActive(false);
                    transform.Find("checkLabel2").gameObject.SetActive(true);
                    PlayJumpToAnimLayer1();
                }
            }
        }

        #endregion

        /// <summary>
        /// Removes the handler that Awake registered.
        /// </summary>
        void OnDestroy()
        {
            AppFacade.netMgr.DelMessageDelegate(ReceiveMessageDelegate);
        }

        #region 协议

        /// <summary>
        /// Shared network callback; messages with other ids fall through to the default case and
        /// are left untouched.
        /// </summary>
        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {
            if (bitStream != null)
            {

                int msgId = bitStream.MsgId;
                switch (msgId)
                {
                    case MessageIdentifiers.MessageHeader.DANCHOU:
                        // Each handled case pops its message and clears the loading indicator set
                        // by the send method before reading the payload.
                        AppFacade.netMgr.popMsg(msgId);
                        manager.doDeLoading();
                        // Status 0 means success and is followed by one hero id; 1 means the
                        // currency chosen by costType is short; any other value shows a generic
                        // draw-failed reminder.
                        byte status = bitStream.ReadByte();
                        if (status == 0)
                        {
                            ushort serHeroId = bitStream.ReadUShort();
                            manager.ShowCard(serHeroId);
                            doShowEffect(false);
                            // The local balance is reduced by hand with the price for costType,
                            // then updateRoleInfo and UpdateMoneyAndDiamond push it to the shared
                            // role data and this screen.
                            if (costType == 1)
                            {
                                AppDelegate.sharedApplication().homeManager.roleInfo.money -= (uint)arrCostDanchou[0];
                            }
                            else
                            {
                                AppDelegate.sharedApplication().homeManager.roleInfo.diamond -= (uint)arrCostDanchou[1];
                            }
                            AppDelegate.sharedApplication().homeManager.updateRoleInfo();
                            UpdateMoneyAndDiamond();
                        }
                        else if (status == 1)
                        {
                            // The shortage message names coins when costType is 1 and diamonds
                            // otherwise.
                            string tips = costType == 1 ? "金币不足" : "钻石不足";                            
                            manager.addRemindDialog(tips);
                        }
                        else
                        {
                            manager.addRemindDialog("抽卡失败");
                        }
                        break;

                    // Ten-card draw reply: same status codes as a single draw, but success carries
                    // ten hero ids.
                    case MessageIdentifiers.MessageHeader.LIANCHOU:
                        AppFacade.netMgr.popMsg(msgId);
                        manager.doDeLoading();
                        byte lianchouStatus = bitStream.ReadByte();
                        if (lianchouStatus == 0)
                        {
                            // Reads exactly ten ushort ids in stream order into slots 0 to 9.
                            ushort[] arrIds = new ushort[10];
                            for (int i = 1; i < 11; ++i)
                            {
                                ushort tempId = bitStream.ReadUShort();
                                arrIds[i - 1] = tempId;
                            }
                            manager.ShowCard(arrIds);
                            doShowEffect(false);
                            if (costType == 1)
                            {
                                AppDelegate.sharedApplication().homeManager.roleInfo.money -= (uint)arrCostLianchou[0];
                            }
                            else
                            {
                                AppDelegate.sharedApplication().homeManager.roleInfo.diamond -= (uint)arrCostLianchou[1];
                            }
                            AppDelegate.sharedApplication().homeManager.updateRoleInfo();
                            UpdateMoneyAndDiamond();

                            // After a ten-card draw, the hero and team panels are refreshed when
                            // they exist as siblings; the single-draw paths skip this.
                            if (transform.parent.Find("HeroPanel"))
                            {
                                transform.parent.Find("HeroPanel").GetComponent<HeroManager>().UpdateInfo();
                                transform.parent.Find("HeroPanel").GetComponent<HeroManager>().UpdateMoneyAndDiamond();
                            }
                            if (transform.parent.Find("TeamGamePanel"))
                            {
                                transform.parent.Find("TeamGamePanel").GetComponent<TeamGameManagerNew>().UpdateMoneyAndDiamond();
                            }
                        }
                        else if (lianchouStatus == 1)
                        {
                            string tips = costType == 1 ? "金币不足" : "钻石不足";
                            manager.addRemindDialog(tips);
                        }
                        else
                        {
                            manager.addRemindDialog("抽卡失败");
                        }
                        break;
                    // Pool draw reply: after status 0, a byte set to 1 marks a single draw with
                    // one id, and any other value marks a ten-card draw. The costs then follow
                    // costType, which the pool buttons set to 2, so diamonds are charged.
                    case MessageIdentifiers.MessageHeader.NEW_CHOUKA:
                        AppFacade.netMgr.popMsg(msgId);
                        manager.doDeLoading();
                        byte newChoukaStatus = bitStream.ReadByte();
                        if (newChoukaStatus == 0)
                        {
                            byte isOne = bitStream.ReadByte();
                            if (isOne == 1)
                            {
                                ushort serHeroId = bitStream.ReadUShort();
                                manager.ShowCard(serHeroId);
                                doShowEffect(false);
                                if (costType == 1)
                                {
                                    AppDelegate.sharedApplication().homeManager.roleInfo.money -= (uint)arrCostDanchou[0];
                                }
                                else
                                {
                                    AppDelegate.sharedApplication().homeManager.roleInfo.diamond -= (uint)arrCostDanchou[1];
                                }
                                AppDelegate.sharedApplication().homeManager.updateRoleInfo();
                                UpdateMoneyAndDiamond();
                            }
                            else
                            {
                                ushort[] arrIds = new ushort[10];
                                for (int i = 1; i < 11; ++i)
                                {
                                    ushort tempId = bitStream.ReadUShort();
                                    arrIds[i - 1] = tempId;
                                }
                                manager.ShowCard(arrIds);
                                doShowEffect(false);
                                if (costType == 1)
                                {
                                    AppDelegate.sharedApplication().homeManager.roleInfo.money -= (uint)arrCostLianchou[0];
                                }
                                else
                                {
                                    AppDelegate.sharedApplication().homeManager.roleInfo.diamond -= (uint)arrCostLianchou[1];
                                }
                                AppDelegate.sharedApplication().homeManager.updateRoleInfo();
                                UpdateMoneyAndDiamond();

                                if (transform.parent.Find("HeroPanel"))
                                {
                                    transform.parent.Find("HeroPanel").GetComponent<HeroManager>().UpdateInfo();
                                    transform.parent.Find("HeroPanel").GetComponent<HeroManager>().UpdateMoneyAndDiamond();
                                }
                                if (transform.parent.Find("TeamGamePanel"))
                                {
                                    transform.parent.Find("TeamGamePanel").GetComponent<TeamGameManagerNew>().UpdateMoneyAndDiamond();
                                }
                            }
                        }
                        else if (newChoukaStatus == 1)
                        {
                            string tips = costType == 1 ? "金币不足" : "钻石不足";
                            manager.addRemindDialog(tips);
                        }
                        else
                        {
                            manager.addRemindDialog("抽卡失败");
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Routes every click by the sender's name; the exact-name checks must stay ahead of the
        /// Contains checks.
        /// </summary>
        void doButton(GameObject go)
        {
            // lianchouGold also contains lianchou and would reach the pool branch, where
            // Substring(8, 1) returns G and byte.Parse throws.
            if (go.name.Equals("lianchouGold"))
            {
                costType = 1;
                sendLianchouTouSer(costType);
            }
            else if (go.name.Equals("choukaGold"))
            {
                costType = 1;
                sendChoukaTouSer(costType);
            }
            else if (go.name.Contains("lianchou"))
            {
                // The pool number is the character right after lianchou, so lianchou3 sends a
                // ten-card request (sort 2) for pool 3.
                byte poolNum = byte.Parse(go.name.Substring(8, 1));
                costType = 2;
                sendChouka(2, poolNum);
            }
            else if (go.name.Contains("chouka"))
            {
                // chouka2 gives pool 2 and sends a single request (sort 1).
                byte poolNum = byte.Parse(go.name.Substring(6, 1));
                costType = 2;
                sendChouka(1, poolNum);
            }
            else if (go.name.Equals("back"))
            {
                // Asks the home manager to refresh hero info and red-dot state before the top
                // panel pops this screen.
                AppDelegate.sharedApplication().homeManager.SendGetHeroInfo();
                AppDelegate.sharedApplication().homeManager.SendMailAndMissionRed();
                manager.popPanel(gameObject);
            }
            else if (go.name.Equals("diamond_btn"))
            {
                doShowEffect(false);
                // Creates the store under the same parent and names it StorePanel; the other
                // managers look it up by that name.
                GameObject storePanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_StorePanel", transform.parent);
                int index = transform.parent.childCount;
                // childCount includes the new panel, so with 10 children it goes to index 6, with
                // three siblings after it and drawn on top.
                storePanel.transform.SetSiblingIndex(index - 4);
                storePanel.name = "StorePanel";
                storePanel.GetComponent<StoreManager>().InitStoreInfo();
                manager.pushPanel(storePanel);
            }
            else if (go.name.Equals("money_btn"))
            {
                doShowEffect(false);
                GameObject storePanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_StorePanel", transform.parent);
                int index = transform.parent.childCount;
                storePanel.transform.SetSiblingIndex(index - 4);
                storePanel.name = "StorePanel";
                storePanel.GetComponent<StoreManager>().InitStoreInfo();
                // Same as the diamond branch, but also calls Change(2) on the store before it is
                // pushed.
                storePanel.GetComponent<StoreManager>().Change(2);
                manager.pushPanel(storePanel);
            }
        }

        /// <summary>
        /// Single-draw request for the gold tab: shows the loading indicator, which the DANCHOU
        /// reply clears, and sends the currency byte.
        /// </summary>
        public void sendChoukaTouSer(byte num)
        {
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.DANCHOU);
            bitStream.WriteByte(num);
            AppFacade._netWorkManager.Send(bitStream);
        }

        public void sendLianchouTouSer(byte num)
        {
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.LIANCHOU);
            bitStream.WriteByte(num);
            AppFacade._netWorkManager.Send(bitStream);
        }

        /// <summary>
        /// Pool draw request: iSort is 1 for single and 2 for ten, and iNum is the pool number
        /// taken from the button name.
        /// </summary>
        public void sendChouka(byte iSort,byte iNum)
        {
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.NEW_CHOUKA);
            bitStream.WriteByte(iSort);
            bitStream.WriteByte(iNum);
            AppFacade._netWorkManager.Send(bitStream);
        }

        #endregion

        /// <summary>
        /// Copies the shared role's coin and diamond counts into this screen's labels; the other
        /// panels call their own versions after a purchase.
        /// </summary>
        public void UpdateMoneyAndDiamond()
        {
            transform.Find("money/num").GetComponent<Text>().text = AppDelegate.sharedApplication().homeManager.roleInfo.money.ToString();
            transform.Find("diamond/num").GetComponent<Text>().text = AppDelegate.sharedApplication().homeManager.roleInfo.diamond.ToString();
        }

        /// <summary>
        /// Turns the UI_guang2 glow on or off on the four Layer2 items; it is cleared after every
        /// draw and before opening the store.
        /// </summary>
        public void doShowEffect(bool bShow)
        {
            for (int i = 0; i < 4; ++i)
            {
                transform.Find("Layer2/Item" + (i + 1) + "/UI_guang2").gameObject.SetActive(bShow);
            }
        }
    }
}
