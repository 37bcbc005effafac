/*
 * Shows the cumulative recharge reward panel: the player's total recharged diamonds and the claim
 * state of eight reward tiers, fetched from the server. Awake wires buttons, tabs and the network
 * listener, and Start asks for the data with message 51009. The reply fills the shared fields
 * sumDiamond and arrIsGet, then redraws the tier page and the red dot. Claiming sends 51010 with
 * the current tier; a success adds gold locally and asks for 51009 again, so the claim flags come
 * back from the server rather than being changed here. The listener is removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using LuaFramework;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace AlvaTix
{
    //累计充值奖励界面
    public class SumRechargeManager : MonoBehaviour
    {
        //全局变量================================
        private TopPanelManager manager;

        /// <summary>
        /// One claim flag per tier, indexed by page (page 0 is tier 1); zero means not yet claimed,
        /// any other value means claimed.
        /// </summary>
        private byte[] arrIsGet = new byte[8];
        private uint sumDiamond;
        private byte currentPage;
        /// <summary>
        /// Page of the first unclaimed tier, found after each 51009 reply and opened when the
        /// second tab is chosen; if every flag is nonzero it keeps its earlier value.
        /// </summary>
        private byte firstNoGetPage;//第一个未领取的

        //内建函数===============================
        void Awake()
        {
            //添加监听
            AppFacade.netMgr.AddMessageDelegate(new NetworkManager.ReceiveMessageDelegate(ReceiveMessageDelegate));
            // Every button shares doButton, which tells them apart only by GameObject name, so
            // renaming a button in the prefab breaks its click.
            EventTriggerListener.Get(transform.Find("back").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Layer1/ShanDangPanel/left_btn").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Layer1/ShanDangPanel/right_btn").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Layer1/ShanDangPanel/chongzhi_btn").gameObject).onClick = doButton;

            EventTriggerListener.Get(transform.Find("Layer2/Mode/left").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Layer2/Mode/right").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Layer2/Mode/getAward").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Layer2/Mode/goRecharge").gameObject).onClick = doButton;
            Transform toggles = transform.Find("Toggle");
            // Each toggle object is declared inside the loop, so each lambda captures its own
            // toggle and not the last one.
            for (int i = 0; i < 2; i++)
            {
                Transform Toggle = toggles.Find("Toggle" + (i + 1));
                Toggle toggle = Toggle.GetComponent<Toggle>();
                toggle.onValueChanged.AddListener((value) =>
                {
                    doToggleButton(Toggle.gameObject, value);
                });
                // Turning the first toggle on fires its listener if it was off, which shows Layer1
                // when the panel opens.
                if (i == 0)
                    toggle.isOn = true;
            }
        }

        // Use this for initialization
        void Start()
        {
            // Only in the scene with build index 1 does this find TopPanelManager and request the
            // data; the other methods use manager for loading and panel calls.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)
            {
                manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();
                SendGetSumRechargeInfo();
            }
        }

        private void doToggleButton(GameObject go, bool value)
        {
            // The toggle index is whatever follows the first six characters of the name, e.g.
            // "Toggle2" gives 2; any other naming makes byte.Parse throw.
            byte index = byte.Parse(go.name.Substring(6));
            // Only the toggle being switched on acts; the matching off event from the other toggle
            // is ignored.
            if (value)
            {
                if (index == 1)
                {
                    transform.Find("Layer1").gameObject.SetActive(true);
                    transform.Find("Layer2").gameObject.SetActive(false);

                    transform.Find("Toggle/Toggle1/Background/Label1").gameObject.SetActive(false);
                    transform.Find("checkLabel1").gameObject.SetActive(true);
                    transform.Find("Toggle/Toggle2/Background/Label1").gameObject.SetActive(true);
                    transform.Find("checkLabel2").gameObject.SetActive(false);
                    // The red dot is moved next to the active tab's label, at x -520 for the first
                    // tab and -500 for the second.
                    transform.Find("redpoint").localPosition = new Vector3(-520, 70, 0);
                }
                else if (index == 2)
                {
                    transform.Find("Layer1").gameObject.SetActive(false);
                    transform.Find("Layer2").gameObject.SetActive(true);

                    transform.Find("Toggle/Toggle1/Background/Label1").gameObject.SetActive(true);
                    transform.Find("checkLabel1").gameObject.SetActive(false);
                    transform.Find("Toggle/Toggle2/Background/Label1").gameObject.SetActive(false);
                    transform.Find("checkLabel2").gameObject.SetActive(true);
                    transform.Find("redpoint").localPosition = new Vector3(-500, 70, 0);
                    // Opening the second tab jumps to the first unclaimed tier, not to the page
                    // viewed last.
                    UpdateLayer2(firstNoGetPage);
                }
            }
        }
        void OnDestroy()
        {
            // A new delegate built on the same instance method compares equal to the one added in
            // Awake, so removal can match it.
            AppFacade.netMgr.DelMessageDelegate(new NetworkManager.ReceiveMessageDelegate(ReceiveMessageDelegate));
        }

        //自定义函数=====================
        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {
            if (bitStream != null)
            {
                switch (bitStream.MsgId)
                {
                    // Reply layout: a uint of total recharged diamonds, a byte count, then that
                    // many claim-flag bytes.
                    case 51009://累计充值奖励信息

                        // The message is popped and the loading overlay removed before reading,
                        // undoing the doAddLoading done at send time.
                        AppFacade.netMgr.popMsg(bitStream.MsgId);
                        manager.doDeLoading();
                        sumDiamond = bitStream.ReadUInt();
                        byte flagCount = bitStream.ReadByte();
                        for (byte i = 0; i < flagCount; i++)
                        {
                            // Only as many flags as arrIsGet holds (eight) are stored.
                            if (i < arrIsGet.Length)
                                arrIsGet[i] = bitStream.ReadByte();
                        }
                        // The scan stops at the first zero flag, e.g. flags 1,1,0,... set
                        // firstNoGetPage to 2.
                        for (byte i = 0; i < arrIsGet.Length; i++)
                        {
                            if (arrIsGet[i] == 0)
                            {
                                firstNoGetPage = i;
                                break;
                            }
                        }
                        // The page being viewed is redrawn in place, so a claim refresh keeps the
                        // player on the same tier.
                        UpdateLayer2(currentPage);
                        UpdateRedPoint();

                        break;
                    case 51010://领取累计充值奖励

                        AppFacade.netMgr.popMsg(bitStream.MsgId);
                        manager.doDeLoading();
                        // State 0 is success; it also selects the notice text below, 1 already
                        // claimed and 2 not reached.
                        byte state = bitStream.ReadByte();
                        string[] descriptionl = { "成功", "已领取", "未达成" };
                        if (state == 0)
                        {
                            byte result = bitStream.ReadByte();
                            Debug.LogError(result);
                            // The server's extra result byte is passed with the tier number (page
                            // + 1) to the gift display.
                            manager.ShowSumRechargeGift((byte)(currentPage + 1), result);
                            RechargeAwardCs rechargeCs = RechargeAwardCs.getRechargeAwardInfo(currentPage + 1);
                            // Gold is added to the local role info from the tier's goldAward,
                            // while the claim flags are refreshed by requesting 51009 again.
                            AppDelegate.sharedApplication().homeManager.roleInfo.money += (uint)rechargeCs.goldAward;
                            AppDelegate.sharedApplication().homeManager.updateRoleInfo();
                            SendGetSumRechargeInfo();
                        }
                        manager.addRemindDialog(descriptionl[state]);
                        break;
                }
            }
        }
        private void doButton(GameObject go)
        {
            if (go.name.Equals("left_btn"))
            {
                LoadHeroPanel(12, 1);
            }
            else if (go.name.Equals("right_btn"))
            {
                LoadHeroPanel(12, 3);
            }
            else if (go.name.Equals("chongzhi_btn") || go.name.Equals("goRecharge"))
            {
                // The store panel replaces this one: it is created under the same parent, pushed,
                // and this panel is popped.
                GameObject panel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_StorePanel", this.transform.parent);
                int index = this.transform.parent.childCount;
                // childCount includes the new panel, so this puts it four places before the end
                // and the last siblings keep drawing over it.
                panel.transform.SetSiblingIndex(index - 4);
                panel.name = "StorePanel";
                panel.GetComponent<StoreManager>().InitStoreInfo();
                manager.pushPanel(panel);
                manager.popPanel(this.gameObject);
            }
            else if (go.name.Equals("back"))
            {
                Debug.LogError("进入了这里。。。。");
                // Leaving the panel asks the home screen to refresh hero info and the mail and
                // mission red dots.
                AppDelegate.sharedApplication().homeManager.SendGetHeroInfo();
                AppDelegate.sharedApplication().homeManager.SendMailAndMissionRed();
                manager.popPanel(this.gameObject);
            }
            else if (go.name.Equals("left"))
            {
                // Paging is held to pages 0..7, the eight tiers in arrIsGet.
                if (currentPage > 0)
                    UpdateLayer2((byte)(currentPage - 1));
            }
            else if (go.name.Equals("right"))
            {
                if (currentPage < 7)
                    UpdateLayer2((byte)(currentPage + 1));
            }
            else if (go.name.Equals("getAward"))
            {
                SendGetSumRechargeAward();
            }
        }
        private void UpdateLayer2(byte num)
        {
            // Pages 8 and above are ignored, so arrIsGet[num] below stays in range.
            if (num >= 8)
                return;
            currentPage = num;
            // Tier data is looked up by 1-based id, so page num shows tier num + 1.
            RechargeAwardCs rechargeCs = RechargeAwardCs.getRechargeAwardInfo(num + 1);
            transform.Find("Layer2/Mode/Text").GetComponent<Text>().text = string.Format("充值{0}钻石", rechargeCs.recharge);
            transform.Find("Layer2/Mode/Item1/Image_bg/num").GetComponent<Text>().text = "×" + rechargeCs.goldAward;
            transform.Find("Layer2/Mode/Item2/Image_bg/num").GetComponent<Text>().text = "×" + rechargeCs.cardAward;
            transform.Find("Layer2/Mode/Item3/Image_bg/num").GetComponent<Text>().text = "×" + rechargeCs.skinCardNum1;
            transform.Find("Layer2/Mode/Item4/Image_bg/num").GetComponent<Text>().text = "×" + rechargeCs.skinCardNum2;
            Sprite spriteObj = Resources.Load("images/UI/SkinAndHead/skinsuipian" + rechargeCs.skinCard1, typeof(Sprite)) as Sprite;
            transform.Find("Layer2/Mode/Item3/Image_bg/Image").GetComponent<Image>().sprite = spriteObj;
            spriteObj = Resources.Load("images/UI/SkinAndHead/skinsuipian" + rechargeCs.skinCard2, typeof(Sprite)) as Sprite;
            transform.Find("Layer2/Mode/Item4/Image_bg/Image").GetComponent<Image>().sprite = spriteObj;
            transform.Find("Layer2/Mode/sumNum").GetComponent<Text>().text = string.Format("{0}/{1}", sumDiamond, rechargeCs.recharge);
            // Three states: claimable (enough diamonds, not claimed), in progress, or already
            // claimed, each with its own button set.
            if (arrIsGet[num] == 0)
            {
                if (sumDiamond >= rechargeCs.recharge)
                {
                    transform.Find("Layer2/Mode/Scrollbar/Sliding Area/Handle").GetComponent<Image>().fillAmount = 1;
                    transform.Find("Layer2/Mode/getAward").gameObject.SetActive(true);
                    transform.Find("Layer2/Mode/goRecharge").gameObject.SetActive(false);
                }
                else
                {
                    // The bar shows progress as a fraction, e.g. 300 of 1000 diamonds gives
                    // fillAmount 0.3; the float cast avoids integer division.
                    transform.Find("Layer2/Mode/Scrollbar/Sliding Area/Handle").GetComponent<Image>().fillAmount = (float)sumDiamond / rechargeCs.recharge;
                    transform.Find("Layer2/Mode/getAward").gameObject.SetActive(false);
                    transform.Find("Layer2/Mode/goRecharge").gameObject.SetActive(true);
                }
                transform.Find("Layer2/Mode/hasGot").gameObject.SetActive(false);
            }
            else
            {
                transform.Find("Layer2/Mode/Scrollbar/Sliding Area/Handle").GetComponent<Image>().fillAmount = 1;
                transform.Find("Layer2/Mode/hasGot").gameObject.SetActive(true);
                transform.Find("Layer2/Mode/getAward").gameObject.SetActive(false);
                transform.Find("Layer2/Mode/goRecharge").gameObject.SetActive(false);
            }
        }

        //跳转到英雄界面
        private void LoadHeroPanel(byte heroId, byte skinNum)
        {
            // Same replacement sequence as the store button: create under the parent, place four
            // slots from the end, push, pop this panel.
            GameObject panel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_HeroPanel", transform.parent);
            int index = transform.parent.childCount;
            panel.transform.SetSiblingIndex(index - 4);
            panel.name = "HeroPanel";
            HeroManager heroManager = panel.GetComponent<HeroManager>();
            heroManager.ChangeChooseHeroAndSkin(heroId, skinNum);
            manager.pushPanel(panel);
            manager.popPanel(this.gameObject);
        }

        /// <summary>
        /// The dot is hidden first and then shown if any unclaimed tier has a target the diamond
        /// total has reached.
        /// </summary>
        private void UpdateRedPoint()
        {
            transform.Find("redpoint").gameObject.SetActive(false);
            for (int i = 0; i < arrIsGet.Length; i++)
            {
                if (arrIsGet[i] == 0)
                {
                    RechargeAwardCs rechargeCs = RechargeAwardCs.getRechargeAwardInfo(i + 1);
                    if (sumDiamond >= rechargeCs.recharge)
                    {
                        transform.Find("redpoint").gameObject.SetActive(true);
                    }
                }
            }
        }
        //发送获取累计充值奖励信息请求
        private void SendGetSumRechargeInfo()
        {
            // Each request adds a loading overlay that the matching reply handler removes with
            // doDeLoading.
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite((ushort)51009);
            AppFacade.netMgr.Send(bitStream);
            Debug.LogError("发送了51009");
        }

        //发送领取累计充值奖励请求
        private void SendGetSumRechargeAward()
        {
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite((ushort)51010);
            // The request carries the 1-based tier of the page on screen, so the claim always
            // targets the tier being viewed.
            bitStream.WriteByte((byte)(currentPage + 1));
            AppFacade.netMgr.Send(bitStream);
            Debug.LogError("发送了51010");
        }
    }
}
