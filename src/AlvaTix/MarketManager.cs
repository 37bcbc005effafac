/*
 * Runs a market panel with three hero offers and a fourth starter offer. On Start it requests the
 * offer state with message 11005 and staggers the cards' entry animations. The reply fills
 * arrHeroID and arrIsBuy, which UpdateLayer turns into buy buttons or bought labels. Buy buttons
 * start a payment, either through GameUtils or by opening a recharge panel with a price and the
 * hero id. A 11006 reply lists awarded cards, which are expanded into arrCardId and shown through
 * TopPanelManager, followed by a new 11005 request.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
namespace AlvaTix
{
    public class MarketManager : MonoBehaviour {
        private TopPanelManager manager;
        /// <summary>
        /// Three entries each, read from the 11005 reply; index i belongs to Layer/Image(i+1) and
        /// its button buy(i+1).
        /// </summary>
        public byte[] arrHeroID;
        /// <summary>
        /// A value of 0 shows the buy button; anything else shows the bought label.
        /// </summary>
        public byte[] arrIsBuy;
        public bool bUpdateCard = false;  //口袋兵团是否更新
        public bool bShowCard = false;  //口袋兵团是否弹出恭喜获得动画
        /// <summary>
        /// Up to five card ids from a 11006 reply, one slot per card awarded.
        /// </summary>
        private byte[] arrCardId;
        /// <summary>
        /// Price of the fourth offer, shown on its button and used as the recharge value when it is
        /// bought.
        /// </summary>
        private int xinShouPrice;
        void Awake () {
            manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();
            AppFacade.netMgr.AddMessageDelegate(ReceiveMessageDelegate);
            EventTriggerListener.Get(transform.Find("back").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("diamond/diamond_btn").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("money/money_btn").gameObject).onClick = doButton;
            // Binds buy1 to buy4 under Image1 to Image4.
            for(int i = 1;i < 5;++i) {
                EventTriggerListener.Get(transform.Find("Layer/Image" + i + "/buy"+i).gameObject).onClick = doButton;
            }
            UpdateMoneyAndDiamond();
            // The starter price is 12 when Contans.B_APPSTORE is set and 10 otherwise.
            if (Contans.B_APPSTORE) {
                xinShouPrice = 12;
            }else {
                xinShouPrice = 10;
            }
            transform.Find("Layer/Image4/buy4/num").GetComponent<Text>().text = "￥"+ xinShouPrice; 
        }
        void Start () {
            SendGetRoleCardBagInfo();
            PlayJumpToAnim();
        }
        public void PlayJumpToAnim()
        {
            // All four cards snap to their start pose first; Invoke then starts each JumpTo after
            // a delay, in the order 4, 1, 2, 3, from 0.06 s to 0.15 s.
            PlayAnim("Layer/Image4", "JumpToInit");
            PlayAnim("Layer/Image1", "JumpToInit");
            PlayAnim("Layer/Image2", "JumpToInit");
            PlayAnim("Layer/Image3", "JumpToInit");
            // Invoke finds methods by their name string, so renaming a PlayJumpTo method stops
            // that card's animation.
            Invoke("PlayJumpTo4", 0.06f);
            Invoke("PlayJumpTo1", 0.09f);
            Invoke("PlayJumpTo2", 0.12f);
            Invoke("PlayJumpTo3", 0.15f);
        }
        private void PlayAnim(string path,string animName)
        {
            transform.Find(path).GetComponent<Animator>().Play(animName);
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
        private void PlayJumpTo4()
        {
            PlayAnim("Layer/Image4", "JumpTo");
        }
        void OnDestroy()
        {
            // Closing the panel clears the application's bDoReChange flag.
            AppDelegate.sharedApplication().bDoReChange = false;
            AppFacade.netMgr.DelMessageDelegate(ReceiveMessageDelegate);
        }
        void Update () {
            
        }
        // 接收消息的响应方法
        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {
            if (bitStream != null)
            {
                int messageId = bitStream.MsgId;
                switch (messageId)
                {
                    case 11005:
                        {
                            AppFacade.netMgr.popMsg(messageId);
                            // Clears the loading state opened by SendGetRoleCardBagInfo.
                            manager.doDeLoading();
                            // The reply holds three pairs, each a hero id byte followed by a
                            // bought byte, read in that interleaved order.
                            arrHeroID = new byte[3];
                            arrIsBuy = new byte[3];
                            for (int i = 0; i < 3; ++i)
                            {
                                arrHeroID[i] = bitStream.ReadByte();
                                arrIsBuy[i] = bitStream.ReadByte();
                            }
                            UpdateLayer();
                        }
                        break;
                    case 11006:
                        {
                            AppFacade.netMgr.popMsg(messageId);
                            manager.doDeLoading();
                            //马上要领的奖励数
                            byte getRewardNum = bitStream.ReadByte();
                            // A reply with no rewards stops here, before any card state changes
                            // and without a refresh request.
                            if(getRewardNum == 0) {
                                return;
                            }
                            // Each reward is a card id and a count, expanded into one slot per
                            // card: rewards (7, 2) and (9, 3) fill [7, 7, 9, 9, 9]. The array has
                            // room for five cards.
                            arrCardId = new byte[5];
                            AppDelegate.sharedApplication().homeManager.getCardTimes = 5;
                            bUpdateCard = true;
                            byte cardIndex = 0;
                            for (int i = 0; i < getRewardNum; ++i)
                            {
                                byte cardId = bitStream.ReadByte();
                                byte cardNum = bitStream.ReadByte();
                                for (int j = 0; j < cardNum; ++j)
                                {
                                    arrCardId[cardIndex] = cardId;
                                    cardIndex++;
                                }
                                
                            }
                            int newCardTimes = AppDelegate.sharedApplication().homeManager.getCardTimes;
                            if (bUpdateCard)
                            {
                                // The expanded ids go to the top panel's reward display, and
                                // bShowCard records that it was shown.
                                manager.ShowQianDaoJiangLi(arrCardId, 300, 0);
                                bShowCard = true;
                            }
                            else if(newCardTimes == 5) {
                                //没有弹出框但是也发送了请求  说明是确认签到的请求
                                manager.addRemindDialog("物品或已发放,请去库存查收");
                            }
                            // Re-requests the offer state, which redraws the layer through
                            // UpdateLayer when the reply arrives.
                            SendGetRoleCardBagInfo();
                        }
                        break;
                }
            }
        }
        private void doButton(GameObject go)
        {
            if (go.name.Equals("back"))
            {
                // Leaving calls two home manager refreshes, then pops this panel.
                AppDelegate.sharedApplication().homeManager.SendGetHeroInfo();
                AppDelegate.sharedApplication().homeManager.SendMailAndMissionRed();
                manager.popPanel(this.gameObject);
                // If the panel sits at sibling index 1, the home screen replays its jump-in
                // animation.
                if (this.transform.GetSiblingIndex() == 1)
                {
                    AppDelegate.sharedApplication().homeManager.PlayJumpToAnim();
                }
            }
            else if (go.name.Equals("diamond_btn"))
            {
                //钻石充值
                GameObject diamonPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_StorePanel", transform.parent);
                // The store panel is moved to index childCount - 4; with 10 children it lands at
                // index 6, and the siblings after it draw on top.
                int childNum = transform.parent.childCount;
                diamonPanel.transform.SetSiblingIndex(childNum - 4);
                diamonPanel.name = "StorePanel";
                diamonPanel.GetComponent<StoreManager>().InitStoreInfo();
                manager.pushPanel(diamonPanel);
            }else if (go.name.Equals("money_btn"))
            {
                GameObject diamonPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_StorePanel", transform.parent);
                int childNum = transform.parent.childCount;
                diamonPanel.transform.SetSiblingIndex(childNum - 4);
                diamonPanel.name = "StorePanel";
                diamonPanel.GetComponent<StoreManager>().InitStoreInfo();
                // The money button opens the same store as the diamond button, then calls
                // Change(2) on it.
                diamonPanel.GetComponent<StoreManager>().Change(2);
                manager.pushPanel(diamonPanel);
            }
            else if (go.name.Contains("buy"))
            {
                // Takes the single digit after "buy": "buy3" gives 3, so only buttons 1 to 9 can
                // be told apart.
                byte buyHeroNum = byte.Parse(go.name.Substring(3, 1));
                AppDelegate.sharedApplication().mallCs = MallCs.getMallInfo(buyHeroNum);
                doSendMarketChongzhi(buyHeroNum);
            }
        }
        public void UpdateMoneyAndDiamond()
        {
            transform.Find("money/num").GetComponent<Text>().text = AppDelegate.sharedApplication().homeManager.roleInfo.money.ToString();
            transform.Find("diamond/num").GetComponent<Text>().text = AppDelegate.sharedApplication().homeManager.roleInfo.diamond.ToString();
        }
        public void UpdateLayer()
        {
            // isNewFishBy 1 shows the fourth offer as bought; any other value shows its buy
            // button.
            byte isNewFishBy = AppDelegate.sharedApplication().homeManager.roleInfo.isNewFishBy;
            for (int i=0;i<3;++i)
            {
                // Both states are hidden first, so exactly one of the button or the label ends up
                // visible for each offer.
                transform.Find("Layer/Image" + (i + 1) + "/isBuyText").gameObject.SetActive(false);
                transform.Find("Layer/Image" + (i + 1) + "/buy" + (i + 1)).gameObject.SetActive(false);
                // The hero image uses the first skin id of the hero's unlock entry: skin id 5
                // loads images/UI/SkinAndHead/skin5.
                string skinId = UnlockCs.GetUnlockCsByIdSelf(arrHeroID[i]).arrSkins[0];
                Sprite imageHeroSke = Resources.Load("images/UI/SkinAndHead/skin" + skinId, typeof(Sprite)) as Sprite;
                transform.Find("Layer/Image" + (i + 1) + "/heroImage").GetComponent<Image>().sprite = imageHeroSke;
                if (arrIsBuy[i] == 0)
                {
                    transform.Find("Layer/Image" + (i + 1) + "/buy" + (i + 1)).gameObject.SetActive(true);
                }
                else
                {
                    transform.Find("Layer/Image" + (i + 1) + "/isBuyText").gameObject.SetActive(true);
                }       
            }
            transform.Find("Layer/Image" + (4) + "/isBuyText").gameObject.SetActive(false);
            transform.Find("Layer/Image" + (4) + "/buy" + (4)).gameObject.SetActive(false);
            if (isNewFishBy==1)
            {
                transform.Find("Layer/Image" + (4) + "/isBuyText").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("Layer/Image" + (4) + "/buy" + (4)).gameObject.SetActive(true);
            }
        }
        //点击事件
        public void doSendMarketChongzhi(byte num)
        {
            // On platform sort 2, payment goes through GameUtils with the hero id for offers 1 to
            // 3 and "1" for the fourth; otherwise a recharge panel is opened.
            if (Contans.I_PLATFORM_SORT == 2)
            {
                AppDelegate.sharedApplication().reChangeNum = num;
                string ext = "";
                if (num < 4)
                {
                    // num is 1-based, so num - 1 indexes arrHeroID; this needs a 11005 reply to
                    // have arrived first.
                    ext = arrHeroID[num - 1].ToString();
                }
                else
                {
                    ext = "1";
                }
                GameUtils.doPay4399(ext);
            }
            else
            {
                if (num < 4)
                {
                    GameObject rechargePanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_RechargePanel", transform.parent);
                    int childNum = transform.parent.childCount;
                    // Placed the same way as the store panel, four positions from the end of the
                    // parent's children.
                    rechargePanel.transform.SetSiblingIndex(childNum - 4);
                    rechargePanel.name = "RechargePanel";

                    // Hero offers charge a fixed 30, and iExt carries the hero id to the recharge
                    // panel.
                    int rechargeVal = 30;
                    rechargePanel.GetComponent<RechargeManager>().iPrice = "" + rechargeVal;
                    rechargePanel.GetComponent<RechargeManager>().iExt = "" + arrHeroID[num - 1];
                    manager.pushPanel(rechargePanel);

                    AppDelegate.sharedApplication().reChangeNum = num;
                    // valRechang runs after the panel is pushed, and reChangeNum records which
                    // offer is being bought.
                    rechargePanel.GetComponent<RechargeManager>().valRechang(rechargeVal);
                }
                else
                {
                    GameObject rechargePanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_RechargePanel", transform.parent);
                    int childNum = transform.parent.childCount;
                    rechargePanel.transform.SetSiblingIndex(childNum - 4);
                    rechargePanel.name = "RechargePanel";

                    // The fourth offer charges xinShouPrice and sends "1" as its extra value.
                    int rechargeVal = xinShouPrice;
                    rechargePanel.GetComponent<RechargeManager>().iPrice = "" + rechargeVal;
                    rechargePanel.GetComponent<RechargeManager>().iExt = "" + 1;
                    manager.pushPanel(rechargePanel);

                    AppDelegate.sharedApplication().reChangeNum = num;
                    rechargePanel.GetComponent<RechargeManager>().valRechang(rechargeVal);
                }
            }
        }
        //领取口袋兵团info
        public void SendGetRoleCardBagInfo()
        {
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            // The offer-state request carries only the 11005 header; the doAddLoading above is
            // ended by doDeLoading in the reply handler.
            bitStream.BeginWrite((ushort)11005);
            Debug.LogError("发送了11005");
            AppFacade.netMgr.Send(bitStream);
        }
        //请求口袋兵团的奖励w
        public void SendGetBuildCardBagInfo(byte heroId)
        {
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite((ushort)11006);
            Debug.LogError("发送了11006");
            // The award request sends the hero id as one byte after the 11006 header.
            bitStream.WriteByte(heroId);
            AppFacade.netMgr.Send(bitStream);
        }
    }
}
