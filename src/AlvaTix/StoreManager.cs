/*
 * Runs a two-page store: Layer1 sells diamonds through a recharge flow and Layer2 trades diamonds
 * for gold with the server. Awake fills six offers per page from MallCs and GoldMallCs entries 1
 * to 6, routes every button to doButton and registers for network messages. OnDestroy unregisters
 * and clears the recharge flag. InitStoreInfo hooks the two tab toggles and opens the diamond
 * page, and updateLayer then swaps pages. A gold trade remembers its offer in getGoldButtonNum and
 * sends DIAMONT_TO_MONEY, and the reply handler applies that offer's amounts to the local role
 * info.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
    public class StoreManager : MonoBehaviour
    {
        TopPanelManager manager;
        byte costType;
        /// <summary>
        /// Index, 1 to 6, of the last gold offer clicked. The reply handler reads it to decide how
        /// much gold and diamond to apply.
        /// </summary>
        int getGoldButtonNum;
        // Use this for initialization
        void Start()
        {
        }
        /// <summary>
        /// Entrance animations for the diamond page; Image1 has no animation here.
        /// </summary>
        public void PlayJumpToAnim()
        {
            PlayAnim("Layer1/Image2", "RightTo");
            PlayAnim("Layer1/Image3", "DownTo");
            PlayAnim("Layer1/Image4", "LeftTo");
            PlayAnim("Layer1/Image5", "RightTo");
            PlayAnim("Layer1/Image6", "UpTo");
        }
        public void PlayJumpToAnim2()
        {
            PlayAnim("Layer2/Image1", "RightTo");
            PlayAnim("Layer2/Image2", "DownTo");
            PlayAnim("Layer2/Image3", "LeftTo");
            PlayAnim("Layer2/Image4", "RightTo");
            PlayAnim("Layer2/Image5", "UpTo");
            PlayAnim("Layer2/Image6", "LeftTo");
        }

        private void PlayAnim(string path, string animName)
        {
            transform.Find(path).GetComponent<Animator>().Play(animName);
        }
        void Awake()
        {
            manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();
            AppFacade.netMgr.AddMessageDelegate(ReceiveMessageDelegate);
            EventTriggerListener.Get(transform.Find("back").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("diamond/diamond_btn").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("money/money_btn").gameObject).onClick = doButton;
            // Offer i fills panel "ImageN" and its button "buyN" with the same number N, which
            // doButton later reads back from the button name.
            for (int i = 1; i < 7; i++)
            {
                //读框的配置文件
                MallCs mall = MallCs.getMallInfo(i);
                transform.Find("Layer1/Image" + i + "/num").GetComponent<Text>().text = mall.diamond + "";
                transform.Find("Layer1/Image" + i + "/buy" + i + "/num").GetComponent<Text>().text = "￥" + mall.rmb;
                // The bonus banner shows only when the offer has a nonzero bonus, and is labelled
                // with that bonus.
                if (mall.add != 0) {
                    transform.Find("Layer1/Image" + i + "/Img_hengfu").gameObject.SetActive(true);
                    transform.Find("Layer1/Image" + i + "/Img_hengfu/Text").GetComponent<Text>().text = "送"+mall.add;
                } else {
                    transform.Find("Layer1/Image" + i + "/Img_hengfu").gameObject.SetActive(false);
                }
                EventTriggerListener.Get(transform.Find("Layer1/Image" + i + "/buy" + i).gameObject).onClick = doButton;
            }
            for (int i = 1; i < 7; i++)
            {
                GoldMallCs mall = GoldMallCs.getGoldMallInfo(i);
                transform.Find("Layer2/Image" + i + "/num").GetComponent<Text>().text = mall.gold.ToString();
                transform.Find("Layer2/Image" + i + "/goldGet" + i + "/num").GetComponent<Text>().text = mall.diamond.ToString();
                if (mall.add != 0) {
                    transform.Find("Layer2/Image" + i + "/Img_hengfu").gameObject.SetActive(true);
                    transform.Find("Layer2/Image" + i + "/Img_hengfu/Text").GetComponent<Text>().text = "送" + mall.add;
                } else {
                    transform.Find("Layer2/Image" + i + "/Img_hengfu").gameObject.SetActive(false);
                }
                EventTriggerListener.Get(transform.Find("Layer2/Image" + i + "/goldGet" + i).gameObject).onClick = doButton;
            }
            // Balances come from the home manager's role info, not from this panel.
            UpdateMoneyAndDiamond();
        }

        private void OnDestroy()
        {
            AppDelegate.sharedApplication().bDoReChange = false;
            AppFacade.netMgr.DelMessageDelegate(ReceiveMessageDelegate);
        }

        /// <summary>
        /// 接收消息协议
        /// </summary>
        /// <param name="bitStream"></param>
        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {
            if (bitStream != null)
            {
                int iMsgId = bitStream.MsgId;
                switch (iMsgId)
                {
                    case MessageIdentifiers.MessageHeader.DIAMONT_TO_MONEY:
                        AppFacade.netMgr.popMsg(iMsgId);
                        manager.doDeLoading();
                        // The result byte indexes the two messages: 0 is success and 1 is not
                        // enough diamonds.
                        byte result = bitStream.ReadByte();
                        string[] strResults = {"兑换成功","钻石不足"};
                        manager.addRemindDialog(strResults[result]);
                        if (result == 0)
                        {
                            //成功扣除钻石 并 添加金币
                            GoldMallCs cs = GoldMallCs.getGoldMallInfo(getGoldButtonNum);
                            // Gold credited is the base amount plus the bonus, and the offer's
                            // diamond cost is taken off. For example, gold 1000 with add 100 and
                            // cost 10 gives money +1100 and diamonds -10.
                            uint iGold = (uint)(cs.gold + cs.add);
                            AppDelegate.sharedApplication().homeManager.roleInfo.money += iGold;
                            AppDelegate.sharedApplication().homeManager.roleInfo.diamond -= (uint)cs.diamond;
                            AppDelegate.sharedApplication().homeManager.updateRoleInfo();
                            UpdateMoneyAndDiamond();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 商店界面按钮处理
        /// </summary>
        /// <param name="go"></param>
        private void doButton(GameObject go)
        {
            if (go.name.Equals("back"))
            {
                // Going back re-triggers the effect on a sibling GetCardPanel if one exists, asks
                // the home manager to refresh hero, mail and mission data, and pops this panel off
                // the stack.
                if (transform.parent.Find("GetCardPanel")) {
                    transform.parent.Find("GetCardPanel").GetComponent<GetCardManager>().doShowEffect(true);
                }
                AppDelegate.sharedApplication().homeManager.SendGetHeroInfo();
                AppDelegate.sharedApplication().homeManager.SendMailAndMissionRed();
                manager.popPanel(gameObject);
            }
            else if (go.name.Contains("buy")) { 
                // Only one digit is read: "buy3" gives Substring(3,1) = "3", so index 3. The
                // chosen entry is stored on AppDelegate for doSendChongzhi to price.
                int index = int.Parse(go.name.Substring(3, 1));
                AppDelegate.sharedApplication().mallCs = MallCs.getMallInfo(index);
                doSendChongzhi();
            }
            else if (go.name.Equals("diamond_btn"))
            {
                // The balance buttons switch tabs by turning on Toggle1 or Toggle2, which fires
                // the toggle listener and so updateLayer.
                Change(1);
            }
            else if (go.name.Equals("money_btn"))
            {
                Change(2);
            }
            else if (go.name.Contains("goldGet")) { 
                // "goldGet5" gives Substring(7,1) = "5", so index 5.
                int index = int.Parse(go.name.Substring(7, 1));
                getGoldButtonNum = index;
                GoldMallCs gold = GoldMallCs.getGoldMallInfo(index);
                // This local check stops the request when the cached diamond balance is below the
                // offer's cost; the server's reply still decides the outcome.
                if (AppDelegate.sharedApplication().homeManager.roleInfo.diamond < gold.diamond)
                {
                    manager.addRemindDialog("钻石不足");
                    return;
                }
                // Only the base gold is sent; the bonus is added locally when the reply reports
                // success.
                uint iGold = (uint)gold.gold;
                SendGetGoldTouSer(iGold);
            }
        }

        private void doToggleButton(GameObject go, bool value)
        {
            // "Toggle2" gives Substring(6) = "2".
            byte iTag = byte.Parse(go.name.Substring(6));
            // Only the toggle being turned on acts, so each tab change runs updateLayer once.
            if (value)
            {
                updateLayer(iTag);
            }
        }

        public void updateLayer(int iTag)
        {
            if (iTag == 1)
            {
                transform.Find("Layer1").gameObject.SetActive(true);
                transform.Find("Layer2").gameObject.SetActive(false);
                transform.Find("checkLabel1").gameObject.SetActive(true);
                transform.Find("checkLabel2").gameObject.SetActive(false);
                // The back button's label is set to the current page's name.
                transform.Find("back/Text").GetComponent<Text>().text = "钻石";
                PlayJumpToAnim();
            }
            else if (iTag == 2)
            {
                transform.Find("Layer1").gameObject.SetActive(false);
                transform.Find("Layer2").gameObject.SetActive(true);
                transform.Find("checkLabel1").gameObject.SetActive(false);
                transform.Find("checkLabel2").gameObject.SetActive(true);
                transform.Find("back/Text").GetComponent<Text>().text = "金币";
                PlayJumpToAnim2();
            }
        }

        public void InitStoreInfo()
        {
            Transform toggleHolder = transform.Find("Toggle");
            for (int i = 0; i < 2; i++)
            {
                // go is declared inside the loop, so each listener captures its own toggle rather
                // than the last one.
                Transform go = toggleHolder.Find("Toggle" + (i + 1));
                Toggle ts = go.GetComponent<Toggle>();
                
                ts.onValueChanged.AddListener((value) => { doToggleButton(go.gameObject, value); });
                
                if (i == 0)
                {
                    ts.isOn = true;
                    // Called directly because setting isOn raises no event when the toggle is
                    // already on. If it was off, the diamond page is set up twice.
                    doToggleButton(go.gameObject, true);
                }
            }
        }

        public void UpdateMoneyAndDiamond()
        {
            transform.Find("money/num").GetComponent<Text>().text = AppDelegate.sharedApplication().homeManager.roleInfo.money.ToString();
            transform.Find("diamond/num").GetComponent<Text>().text = AppDelegate.sharedApplication().homeManager.roleInfo.diamond.ToString();
        }
        /// <summary>
        /// 点击商店充值发送协议进入充值界面
        /// </summary>
        public void doSendChongzhi()
        {
            // Platform sort 2 hands payment to the platform pay call. Every other platform opens
            // the recharge panel, priced from the offer stored by doButton.
            if (Contans.I_PLATFORM_SORT == 2)
            {
                AppDelegate.sharedApplication().reChangeNum = 0;
                GameUtils.doPay4399("");
            } else {
                GameObject chargePanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_RechargePanel", this.transform.parent);
                int children = this.transform.parent.childCount;
                // Same placement as the other panels: childCount minus 4 keeps the last four
                // siblings above the recharge panel.
                chargePanel.transform.SetSiblingIndex(children - 4);
                chargePanel.name = "RechargePanel";
                int price = AppDelegate.sharedApplication().mallCs.rmb;
                // The price is passed both as the panel's iPrice string and as the argument to
                // valRechang.
                chargePanel.GetComponent<RechargeManager>().iPrice = price.ToString();
                manager.pushPanel(chargePanel);
                AppDelegate.sharedApplication().reChangeNum = 0;
                chargePanel.GetComponent<RechargeManager>().valRechang(price);
            }
        }

        /// <summary>
        /// Shows the loading indicator until the DIAMONT_TO_MONEY reply, where
        /// ReceiveMessageDelegate removes it.
        /// </summary>
        public void SendGetGoldTouSer(uint goldNum) {
            Debug.Log("发送了50003");
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.DIAMONT_TO_MONEY);
            bitStream.WriteUInt(goldNum);
            AppFacade._netWorkManager.Send(bitStream);
        }

        public void Change(byte num) {
            // num 1 selects the diamond tab and 2 the gold tab, through the toggles that
            // InitStoreInfo hooked.
            transform.Find("Toggle/Toggle" + num).GetComponent<Toggle>().isOn = true;
        }
    }
}
