/*
 * Drives a Unity UI panel with two tabs: one shows two purchasable cards that pay a fixed diamond
 * amount per claim, and the other offers discounted building cards for two heroes sent by the
 * server. Awake wires every button to the shared doButton dispatcher, selects the first tab and
 * then both requests the hero offers from the server and draws the card state from the locally
 * held roleInfo. Requests go out through doQiandaoLingqu, getTehuiInfo and doBuyCard, each showing
 * a loading overlay. ReceiveMessageDelegate matches each reply by message id, removes the overlay,
 * updates the shared roleInfo and redraws the panel. The subscription made in Awake is removed in
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LuaFramework;

namespace AlvaTix
{
    public class TehuiPanelManager : MonoBehaviour
    {
        /// <summary>
        /// Panel stack owner found in Awake; used for push/pop, loading overlays, reminder dialogs
        /// and card display.
        /// </summary>
        private TopPanelManager manager;
        /// <summary>
        /// Hero ids of the two offer items, filled by updateLayer2 in server order and read by
        /// doBuyCard as arrHeroId[iHero - 1], so a purchase needs a prior TEHUI_HERO reply.
        /// </summary>
        private byte[] arrHeroId = new byte[2];
        /// <summary>
        /// Daily claim amounts are copied from Contans once per instance; the same values feed the
        /// labels and the local diamond increase after a successful claim.
        /// </summary>
        readonly private uint iZhoukaDailyDiamond = Contans.zhoukaDiamond;
        readonly private uint iYuekaDailyDiamond = Contans.yuekaDiamond;

        /// <summary>
        /// Set after any successful hero card purchase so that closing the panel asks the home
        /// manager to reload hero info.
        /// </summary>
        bool bChgCard = false;
        /// <summary>
        /// Which card (1 or 2) the pending claim request was for; the TEHUILINGQU reply carries
        /// only a result code, so this field selects the roleInfo fields to update and the message
        /// to show.
        /// </summary>
        int iSelectKa = 0;

        void Awake()
        {
            // Looks the panel stack up by object name, so a scene without a "TopPanel" object
            // carrying TopPanelManager throws here.
            manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();
            // Subscribes to every incoming network message; ReceiveMessageDelegate filters by id
            // and OnDestroy unsubscribes.
            AppFacade.netMgr.AddMessageDelegate(ReceiveMessageDelegate);

            EventTriggerListener.Get(transform.Find("back").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Kuang/Image1/Goumai").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Kuang/Image1/Lingqu").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Kuang/Image2/Goumai1").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Kuang/Image2/Lingqu1").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("diamond/diamond_btn").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("money/money_btn").gameObject).onClick = doButton;

            // Claim buttons show the daily amount before the fixed label text, e.g. a value of 10
            // renders as "10   " plus the label.
            transform.Find("Kuang/Image1/Lingqu/Text").GetComponent<Text>().text = iZhoukaDailyDiamond + "   领取";
            transform.Find("Kuang/Image2/Lingqu1/Text").GetComponent<Text>().text = iYuekaDailyDiamond + "   领取";
            transform.Find("Kuang/Image1/diamondText").GetComponent<Text>().text = iZhoukaDailyDiamond.ToString();
            transform.Find("Kuang/Image2/diamondText").GetComponent<Text>().text = iYuekaDailyDiamond.ToString();

            Transform trsToggle = transform.Find("Toggle");
            for (int i = 0; i < 2;++i )
            {
                // Children must be named "Toggle1" and "Toggle2", because doToggleButton parses
                // the number from the name.
                Transform t = trsToggle.Find("Toggle" + (i + 1));
                Toggle toggle = t.GetComponent<Toggle>();
                // t is declared inside the loop, so each lambda captures its own toggle object
                // rather than the last one.
                toggle.onValueChanged.AddListener((bool value) =>
                {
                    doToggleButton(t.gameObject, value);
                });

                if(i == 0)
                {
                    // Setting isOn raises onValueChanged only when the value changes, so the
                    // explicit call below makes sure the first tab's layout is applied even if the
                    // toggle was already on.
                    toggle.isOn = true;
                    doToggleButton(t.gameObject, true);
                }
            }
            // Sends the offer request first; the reply arrives later and fills the second tab,
            // while updateTehuiInfo draws the first tab at once from local data.
            getTehuiInfo();
            updateTehuiInfo();
        }

        /// <summary>
        /// Resets both offer items to their start pose, then plays the jump with a stagger: Item1
        /// after 0.09 s and Item2 after 0.12 s.
        /// </summary>
        public void PlayJumpToAnim()
        {
            PlayAnim("Kuang1/Item1", "JumpToInit");
            PlayAnim("Kuang1/Item2", "JumpToInit");
            // Invoke calls by method name, so renaming PlayJumpTo1 or PlayJumpTo2 would silently
            // stop the animation.
            Invoke("PlayJumpTo1", 0.09f);
            Invoke("PlayJumpTo2", 0.12f);
        }

        void PlayAnim(string path, string animName)
        {
            transform.Find(path).GetComponent<Animator>().Play(animName);
        }

        void PlayJumpTo1()
        {
            PlayAnim("Kuang1/Item1", "JumpTo");
        }

        void PlayJumpTo2()
        {
            PlayAnim("Kuang1/Item2", "JumpTo");
        }

        /// <summary>
        /// Switches between the two tab containers and their labels; the number comes from the
        /// object name after six characters, e.g. "Toggle2" gives 2.
        /// </summary>
        void doToggleButton(GameObject go, bool value)
        {
            byte iNum = byte.Parse(go.name.Substring(6));
            // Events with value false are ignored; the layout only follows the toggle that turns
            // on.
            if (value)
            {
                if (iNum == 1)
                {
                    transform.Find("Kuang").gameObject.SetActive(true);
                    transform.Find("Kuang1").gameObject.SetActive(false);
                    transform.Find("checkLabel1").gameObject.SetActive(true);
                    transform.Find("checkLabel2").gameObject.SetActive(false);
                }
                else if (iNum == 2)
                {
                    transform.Find("Kuang").gameObject.SetActive(false);
                    transform.Find("Kuang1").gameObject.SetActive(true);
                    transform.Find("checkLabel1").gameObject.SetActive(false);
                    transform.Find("checkLabel2").gameObject.SetActive(true);
                    // The jump animation replays each time the second tab is shown.
                    PlayJumpToAnim();
                }
            }
        }

        /// <summary>
        /// Single click handler for all panel buttons, dispatching on the clicked object's name, so
        /// scene objects must keep these exact names.
        /// </summary>
        void doButton(GameObject go)
        {
            if (go.name.Equals("Goumai"))
            {
                // When I_PLATFORM_SORT is 2, payment goes through GameUtils.doPay4399 instead of
                // the in-game recharge panel; reChangeNum is set on both paths.
                if (Contans.I_PLATFORM_SORT == 2)
                {
                    AppDelegate.sharedApplication().reChangeNum = 5;
                    GameUtils.doPay4399("");
                }
                else
                {
                    GameObject rechargePanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_RechargePanel", transform.parent);
                    int iChilds = transform.parent.childCount;
                    // Places the recharge panel at childCount minus 4, e.g. 10 children give index
                    // 6, leaving the last three siblings drawn on top of it.
                    rechargePanel.transform.SetSiblingIndex(iChilds - 1 - 3);
                    rechargePanel.name = "RechargePanel";
                    int iNum = 10;
                    // Price and extra field are set as strings before valRechang is called with
                    // the same price as an int.
                    rechargePanel.GetComponent<RechargeManager>().iPrice = "10";
                    rechargePanel.GetComponent<RechargeManager>().iExt = "";

                    manager.pushPanel(rechargePanel);
                    AppDelegate.sharedApplication().reChangeNum = 5;
                    // valRechang runs after pushPanel and after reChangeNum is set, matching the
                    // order used on the other purchase path.
                    rechargePanel.GetComponent<RechargeManager>().valRechang(iNum);
                }
            }
            else if (go.name.Equals("Lingqu"))
            {
                doQiandaoLingqu(1);
            }
            else if (go.name.Equals("Lingqu1"))
            {
                doQiandaoLingqu(2);
            }
            else if (go.name.Equals("Goumai1"))
            {
                if (Contans.I_PLATFORM_SORT == 2)
                {
                    AppDelegate.sharedApplication().reChangeNum = 6;
                    GameUtils.doPay4399("100");
                }
                else
                {
                    GameObject rechargePanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_RechargePanel", transform.parent);
                    int iChilds = transform.parent.childCount;
                    // Same sibling placement as the first purchase button; only the price (30),
                    // the extra value ("100") and reChangeNum (6) differ.
                    rechargePanel.transform.SetSiblingIndex(iChilds - 1 - 3);
                    rechargePanel.name = "RechargePanel";
                    int iNum = 30;
                    rechargePanel.GetComponent<RechargeManager>().iPrice = "30";
                    rechargePanel.GetComponent<RechargeManager>().iExt = "100";

                    manager.pushPanel(rechargePanel);
                    AppDelegate.sharedApplication().reChangeNum = 6;
                    rechargePanel.GetComponent<RechargeManager>().valRechang(iNum);
                }
            }
            else if (go.name.Equals("Button"))
            {
                // Both indices come from fixed positions in ancestor names: a button under
                // "Image3" inside "Item2" gives card 3 of hero slot 2.
                byte iCardNum = byte.Parse(go.transform.parent.name.Substring(5,1));
                byte iHero = byte.Parse(go.transform.parent.parent.name.Substring(4, 1));
                doBuyCard(iHero, iCardNum);
            }
            else if (go.name.Equals("back"))
            {
                // Hero info is refetched only if a card was bought while the panel was open.
                if (bChgCard)
                {
                    AppDelegate.sharedApplication().homeManager.SendGetHeroInfo();
                }
                manager.popPanel(this.gameObject);

                // Checks this panel's sibling index after popping; at index 1 the home screen
                // replays its entry animation.
                if (transform.GetSiblingIndex() == 1)
                {
                    AppDelegate.sharedApplication().homeManager.PlayJumpToAnim();
                }
            }
            else if (go.name.Equals("diamond_btn"))
            {
                GameObject StorePanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_StorePanel", transform.parent);
                int iChilds = transform.parent.childCount;
                StorePanel.transform.SetSiblingIndex(iChilds - 1 - 3);
                StorePanel.name = "StorePanel";
                StorePanel.GetComponent<StoreManager>().InitStoreInfo();

                manager.pushPanel(StorePanel);
            }
            else if (go.name.Equals("money_btn"))
            {
                GameObject StorePanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_StorePanel", transform.parent);
                int iChilds = transform.parent.childCount;
                StorePanel.transform.SetSiblingIndex(iChilds - 1 - 3);
                StorePanel.name = "StorePanel";
                StorePanel.GetComponent<StoreManager>().InitStoreInfo();
                // The money button opens the same store as the diamond button, then switches it
                // with Change(2).
                StorePanel.GetComponent<StoreManager>().Change(2);
                manager.pushPanel(StorePanel);
            }
        }

        /// <summary>
        /// Redraws the first tab and the currency counters from the shared roleInfo; called from
        /// Awake and after a successful claim.
        /// </summary>
        public void updateTehuiInfo()
        {
            // UpdateMoneyAndDiamond reads roleInfo directly, so it runs before the null check
            // below.
            UpdateMoneyAndDiamond();
            RoleInfo roleInfo = AppDelegate.sharedApplication().homeManager.roleInfo;
            // App-store builds replace the description and price texts; outside APP_STATES_NORMAL
            // they also hide the day counters, diamond labels and "main" graphics in favour of
            // "Other".
            if (Contans.B_APPSTORE)
            {
                if (AppDelegate.sharedApplication().iNowAppStates == Contans.APP_STATES_NORMAL)
                {
                    transform.Find("Kuang/Image1/Text").GetComponent<Text>().text = "购买立即获得        120" + "\n" + "每日可领取";
                    transform.Find("Kuang/Image1/Goumai/Text").GetComponent<Text>().text = "￥12     购买";
                }
                else
                {
                    transform.Find("Kuang/Image1/Text").GetComponent<Text>().text = "购买立即获得        120";
                    transform.Find("Kuang/Image2/Text").GetComponent<Text>().text = "购买立即获得        300";
                    transform.Find("Kuang/Image1/Goumai/Text").GetComponent<Text>().text = "￥12     购买";

                    // The Times objects hidden here are switched on again further down when
                    // roleInfo has days left, because that block runs afterwards.
                    transform.Find("Kuang/Image1/Times").gameObject.SetActive(false);
                    transform.Find("Kuang/Image2/Times").gameObject.SetActive(false);
                    transform.Find("Kuang/Image1/main").gameObject.SetActive(false);
                    transform.Find("Kuang/Image1/Other").gameObject.SetActive(true);
                    transform.Find("Kuang/Image2/main").gameObject.SetActive(false);
                    transform.Find("Kuang/Image2/Other").gameObject.SetActive(true);
                    transform.Find("Kuang/Image1/diamondText").gameObject.SetActive(false);
                    transform.Find("Kuang/Image2/diamondText").gameObject.SetActive(false);
                }
            }
            if (roleInfo != null)
            {
                // Card state 0 shows the buy button, 1 shows the claim button and 2 shows the
                // Yingqu object; other values leave the buttons as they were.
                if (roleInfo.iZhouka == 0)
                {
                    transform.Find("Kuang/Image1/Goumai").gameObject.SetActive(true);
                    transform.Find("Kuang/Image1/Yingqu").gameObject.SetActive(false);
                    transform.Find("Kuang/Image1/Lingqu").gameObject.SetActive(false);
                }
                else if (roleInfo.iZhouka == 1)
                {
                    transform.Find("Kuang/Image1/Goumai").gameObject.SetActive(false);
                    transform.Find("Kuang/Image1/Yingqu").gameObject.SetActive(false);
                    transform.Find("Kuang/Image1/Lingqu").gameObject.SetActive(true);
                }
                else if (roleInfo.iZhouka == 2)
                {
                    transform.Find("Kuang/Image1/Goumai").gameObject.SetActive(false);
                    transform.Find("Kuang/Image1/Yingqu").gameObject.SetActive(true);
                    transform.Find("Kuang/Image1/Lingqu").gameObject.SetActive(false);
                }
                if (roleInfo.iYueka == 0)
                {
                    transform.Find("Kuang/Image2/Goumai1").gameObject.SetActive(true);
                    transform.Find("Kuang/Image2/Yingqu").gameObject.SetActive(false);
                    transform.Find("Kuang/Image2/Lingqu1").gameObject.SetActive(false);
                }
                else if (roleInfo.iYueka == 1)
                {
                    transform.Find("Kuang/Image2/Goumai1").gameObject.SetActive(false);
                    transform.Find("Kuang/Image2/Yingqu").gameObject.SetActive(false);
                    transform.Find("Kuang/Image2/Lingqu1").gameObject.SetActive(true);
                }
                else if (roleInfo.iYueka == 2)
                {
                    transform.Find("Kuang/Image2/Goumai1").gameObject.SetActive(false);
                    transform.Find("Kuang/Image2/Yingqu").gameObject.SetActive(true);
                    transform.Find("Kuang/Image2/Lingqu1").gameObject.SetActive(false);
                }

                // The remaining-days line is shown only for a positive count and its text is
                // rebuilt each time.
                if (roleInfo.iZhoukaTimes > 0)
                {
                    transform.Find("Kuang/Image1/Times").gameObject.SetActive(true);
                    transform.Find("Kuang/Image1/Times").GetComponent<Text>().text = "剩余天数：" + roleInfo.iZhoukaTimes;
                }
                else
                {
                    transform.Find("Kuang/Image1/Times").gameObject.SetActive(false);
                }

                if (roleInfo.iYuekaTimes > 0)
                {
                    transform.Find("Kuang/Image2/Times").gameObject.SetActive(true);
                    transform.Find("Kuang/Image2/Times").GetComponent<Text>().text = "剩余天数：" + roleInfo.iYuekaTimes;
                }
                else
                {
                    transform.Find("Kuang/Image2/Times").gameObject.SetActive(false);
                }
            }
        }

        void Start()
        {
        }

        void OnDestroy()
        {
            // Removes the handler added in Awake so the network manager no longer calls into a
            // destroyed component.
            AppFacade.netMgr.DelMessageDelegate(ReceiveMessageDelegate);
        }

        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {
            // Null streams are ignored, and so are message ids not handled below, which are left
            // for other listeners.
            if (bitStream != null)
            {
                switch (bitStream.MsgId)
                {
                    case (int)MessageIdentifiers.MessageHeader.TEHUILINGQU:
                        {
                            // Each handled reply first pops its message and clears the loading
                            // overlay added when the request was sent.
                            AppFacade.netMgr.popMsg(bitStream.MsgId);
                            manager.doDeLoading();
                            byte code = bitStream.ReadByte();
                            // Code 0 is success, 1 selects the expiry message for the selected
                            // card, and any other code shows the already-claimed message.
                            if (code == 0)
                            {
                                if (iSelectKa == 1)
                                {
                                    // The claim is applied locally: the daily amount is added to
                                    // diamonds and the card moves to state 2, which
                                    // updateTehuiInfo draws as the Yingqu state.
                                    AppDelegate.sharedApplication().homeManager.roleInfo.diamond += iZhoukaDailyDiamond;
                                    AppDelegate.sharedApplication().homeManager.roleInfo.iZhouka = 2;
                                }
                                else if (iSelectKa == 2)
                                {
                                    AppDelegate.sharedApplication().homeManager.roleInfo.diamond += iYuekaDailyDiamond;
                                    AppDelegate.sharedApplication().homeManager.roleInfo.iYueka = 2;
                                }
                                manager.addRemindDialog("领取成功");
                                // Home screen counters and its red-dot indicators are refreshed
                                // before this panel redraws itself.
                                AppDelegate.sharedApplication().homeManager.updateRoleInfo();
                                AppDelegate.sharedApplication().homeManager.updateHongdian();
                                UpdateMoneyAndDiamond();
                                updateTehuiInfo();
                            }
                            else if (code == 1)
                            {
                                if (iSelectKa == 1)
                                {
                                    manager.addRemindDialog("周卡已到期");
                                }
                                else if (iSelectKa == 2)
                                {
                                    manager.addRemindDialog("月卡已到期");
                                }
                            }
                            else
                            {
                                manager.addRemindDialog("今日已领取");
                            }
                        }
                        break;
                    case (int)MessageIdentifiers.MessageHeader.TEHUI_HERO:
                        {
                            AppFacade.netMgr.popMsg(bitStream.MsgId);
                            manager.doDeLoading();
                            // The rest of the stream is the offer payload, read by updateLayer2.
                            updateLayer2(bitStream);
                        }
                        break;
                    case (int)MessageIdentifiers.MessageHeader.TEHUI_HERO_BUY:
                        {
                            AppFacade.netMgr.popMsg(bitStream.MsgId);
                            manager.doDeLoading();
                            // Code 0 is success, 1 means too few diamonds, and any other value
                            // means the card limit was reached.
                            byte code = bitStream.ReadByte();
                            if (code == 0)
                            {
                                bChgCard = true;
                                // On success the reply holds a uint with the diamonds left, then a
                                // ushort card id, read in that order.
                                uint leftGoldCoin = bitStream.ReadUInt();
                                ushort cardId = bitStream.ReadUShort();
                                manager.ShowCard(cardId);
                                // The diamond total is replaced with the server value, not
                                // adjusted locally as in the claim path.
                                AppDelegate.sharedApplication().homeManager.roleInfo.diamond = leftGoldCoin;
                                AppDelegate.sharedApplication().homeManager.updateRoleInfo();
                                UpdateMoneyAndDiamond();
                                // Requests the offers again so the remaining counts and prices
                                // reflect the purchase.
                                getTehuiInfo();
                            }
                            else if (code == 1)
                            {
                                manager.addRemindDialog("钻石不足");
                            }
                            else
                            {
                                manager.addRemindDialog("已达到该卡上限");
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Stores the card number before sending so the reply handler knows which card the claim
        /// was for; the request body is that single byte.
        /// </summary>
        public void doQiandaoLingqu(byte iSort)
        {
            iSelectKa = iSort;

            // Each send adds a loading overlay that the matching reply removes.
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.TEHUILINGQU);
            bitStream.WriteByte(iSort);
            AppFacade._netWorkManager.Send(bitStream);
        }

        /// <summary>
        /// Request has a header and no body; the reply is handled in the TEHUI_HERO case.
        /// </summary>
        public void getTehuiInfo()
        {
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.TEHUI_HERO);
            AppFacade._netWorkManager.Send(bitStream);
        }
        /// <summary>
        /// Reads two items of four bytes each from the stream: a hero id and then the bought counts
        /// for the hero's first three buildings, 8 bytes in all.
        /// </summary>
        public void updateLayer2(NetBitStream bitStream)
        {
            for (int i = 0; i < 2; ++i)
            {
                byte huiHeroId = bitStream.ReadByte();
                arrHeroId[i] = huiHeroId;
                byte[] arrNum = new byte[3];
                arrNum[0] = bitStream.ReadByte();
                arrNum[1] = bitStream.ReadByte();
                arrNum[2] = bitStream.ReadByte();
                // Hero, unlock and building data are looked up by the received id; the skin image
                // uses the first entry of arrSkins.
                RoleCs roleCs = RoleCs.getRoleCsById(huiHeroId);
                Transform trsItem = transform.Find("Kuang1/Item" + (i + 1));

                UnlockCs unlockCs = UnlockCs.GetUnlockCsByIdSelf(huiHeroId);
                string skinId = unlockCs.arrSkins[0];
                Sprite skinSprite = Resources.Load("images/UI/SkinAndHead/skin" + skinId, typeof(Sprite)) as Sprite;

                trsItem.Find("xingxiang").GetComponent<Image>().sprite = skinSprite;
                trsItem.Find("name").GetComponent<Text>().text = roleCs.name;

                Sprite sprite1 = Resources.Load("images/build_icon_" + roleCs.arrBuild[0], typeof(Sprite)) as Sprite;
                Debug.LogError("当前建筑物" + roleCs.arrBuild[0]);
                trsItem.Find("Image1/Image").GetComponent<Image>().sprite = sprite1;
                BuildInfo buildInfo = BuildInfo.getBuildInfoByIdCopy(roleCs.arrBuild[0]);
                // A null building name is shown as empty text.
                trsItem.Find("Image1/name").GetComponent<Text>().text = buildInfo.name != null ? buildInfo.name : "";
                // Remaining stock is 10 minus the bought count and the price is 60 plus 20 per
                // card bought, e.g. 3 bought gives 7 left at 80.
                trsItem.Find("Image1/num").GetComponent<Text>().text = "剩余" + (10 - arrNum[0]);
                trsItem.Find("Image1/Button/Text").GetComponent<Text>().text = "" + (60 + arrNum[0] * 20);
                // Registered on every update; the click reaches doButton, which recovers the card
                // and hero slot from this button's parent names.
                EventTriggerListener.Get(trsItem.Find("Image1/Button").gameObject).onClick = doButton;
                // At 10 bought the buy button is replaced by the End marker.
                if (arrNum[0] == 10)
                {
                    trsItem.Find("Image1/Button").gameObject.SetActive(false);
                    trsItem.Find("Image1/End").gameObject.SetActive(true);
                }
                else
                {
                    trsItem.Find("Image1/Button").gameObject.SetActive(true);
                    trsItem.Find("Image1/End").gameObject.SetActive(false);
                }

                Sprite sprite2 = Resources.Load("images/build_icon_" + roleCs.arrBuild[1], typeof(Sprite)) as Sprite;
                trsItem.Find("Image2/Image").GetComponent<Image>().sprite = sprite2;
                // The second and third buildings repeat the first slot's pattern with their own
                // counts.
                BuildInfo buildInfo2 = BuildInfo.getBuildInfoByIdCopy(roleCs.arrBuild[1]);
                trsItem.Find("Image2/name").GetComponent<Text>().text = buildInfo2.name != null ? buildInfo2.name : "";
                trsItem.Find("Image2/num").GetComponent<Text>().text = "剩余" + (10 - arrNum[1]);
                trsItem.Find("Image2/Button/Text").GetComponent<Text>().text = "" + (60 + arrNum[1] * 20);
                EventTriggerListener.Get(trsItem.Find("Image2/Button").gameObject).onClick = doButton;
                if (arrNum[1] == 10)
                {
                    trsItem.Find("Image2/Button").gameObject.SetActive(false);
                    trsItem.Find("Image2/End").gameObject.SetActive(true);
                }
                else
                {
                    trsItem.Find("Image2/Button").gameObject.SetActive(true);
                    trsItem.Find("Image2/End").gameObject.SetActive(false);
                }

                Sprite sprite3 = Resources.Load("images/build_icon_" + roleCs.arrBuild[2], typeof(Sprite)) as Sprite;
                trsItem.Find("Image3/Image").GetComponent<Image>().sprite = sprite3;
                BuildInfo buildInfo3 = BuildInfo.getBuildInfoByIdCopy(roleCs.arrBuild[2]);
                trsItem.Find("Image3/name").GetComponent<Text>().text = buildInfo3.name != null ? buildInfo3.name : "";
                trsItem.Find("Image3/num").GetComponent<Text>().text = "剩余" + (10 - arrNum[2]);
                trsItem.Find("Image3/Button/Text").GetComponent<Text>().text = "" + (60 + arrNum[2] * 20);
                EventTriggerListener.Get(trsItem.Find("Image3/Button").gameObject).onClick = doButton;
                // The third slot uses the same limit of 10 bought before switching to End.
                if (arrNum[2] == 10)
                {
                    trsItem.Find("Image3/Button").gameObject.SetActive(false);
                    trsItem.Find("Image3/End").gameObject.SetActive(true);
                }
                else
                {
                    trsItem.Find("Image3/Button").gameObject.SetActive(true);
                    trsItem.Find("Image3/End").gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// iHero is the 1-based item slot (1 or 2), mapped to the hero id saved by updateLayer2,
        /// and iCardNum is the building slot 1 to 3; the request is those two bytes.
        /// </summary>
        public void doBuyCard(byte iHero,byte iCardNum)
        {
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.TEHUI_HERO_BUY);
            bitStream.WriteByte(arrHeroId[iHero - 1]);
            bitStream.WriteByte(iCardNum);
            AppFacade._netWorkManager.Send(bitStream);
        }

        /// <summary>
        /// Both counters read the home manager's roleInfo, which must be set before this runs.
        /// </summary>
        public void UpdateMoneyAndDiamond()
        {
            transform.Find("money/num").GetComponent<Text>().text = AppDelegate.sharedApplication().homeManager.roleInfo.money.ToString();
            transform.Find("diamond/num").GetComponent<Text>().text = AppDelegate.sharedApplication().homeManager.roleInfo.diamond.ToString();
        }

        /// <summary>
        /// Turning a toggle on here fires its listener and switches tabs through doToggleButton,
        /// but only if it was off.
        /// </summary>
        public void ChangeToggle(byte num)
        {
            transform.Find("Toggle/Toggle" + num).GetComponent<Toggle>().isOn = true;
        }
    }
}
