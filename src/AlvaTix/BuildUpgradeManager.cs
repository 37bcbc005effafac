/*
 * Shows and upgrades one of three builds belonging to a selected role. InitBuildInfo copies that
 * build's level and card count out of the shared hero list, fills the three tab toggles and detail
 * widgets, then calls LoadBuildInfo to draw the bonus and cost texts. Pressing upgrade checks
 * coins and cards locally against cost tables indexed by the current level, then sends message
 * 11001 with the role and build numbers. The 11001 callback applies the cost and level gain to the
 * shared role and hero data when the status byte is zero, then redraws this panel and the hero
 * panel. The card and money buttons open another panel under the same parent and destroy this one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
    public class BuildUpgradeManager : MonoBehaviour
    {
        /// <summary>
        /// Both tables are indexed by the build's current level, so the entry at the current level
        /// is the price of the next upgrade; the reads in InitBuildInfo and LoadBuildInfo happen
        /// only for levels below 5.
        /// </summary>
        readonly uint[] arrCoinCost = Contans.arrCoinCost;   //等级1-5升级所需金币
        readonly uint[] arrCardCost = Contans.arrCardCost;   //等级1-5升级所需卡数量
        TopPanelManager manager;
        AppDelegate app;
        /// <summary>
        /// Role number, one-based: arrHeroList is read at iSelectRole - 1, while RoleCs.roleCs is
        /// indexed with it directly.
        /// </summary>
        public byte iSelectRole;
        /// <summary>
        /// Chooses among the role's three level and card field pairs and the Toggle1 to Toggle3
        /// children.
        /// </summary>
        public byte iSelectBuildNum;   //1-3
        /// <summary>
        /// Copies of the selected build's level and card count, taken in InitBuildInfo; doButton
        /// checks them before sending, and the 11001 handler uses the level to choose the amounts
        /// to deduct.
        /// </summary>
        byte iBuildLv;
        uint iCardNum;
        /// <summary>
        /// Level whose bonuses LoadBuildInfo displays; InitBuildInfo sets it equal to iBuildLv.
        /// </summary>
        byte iTempBuildLv;
        private void Awake()
        {
            // The delegate added here is removed in OnDestroy, so a destroyed panel stops
            // receiving network replies.
            AppFacade.netMgr.AddMessageDelegate(ReceiveMessageDelegate);
            manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();
            this.transform.name = "BuildUpgradeInfo";
            EventTriggerListener.Get(transform.Find("upgrade_btn").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("back_btn").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("card/card_btn").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("goCard/touchBack_btn").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("goCard/goCard_btn").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("money/money_btn").gameObject).onClick = doButton;

            Transform tranToggle = this.transform.Find("Toggle");
            for (int i = 0; i < 3; i++)
            {
                Transform tToggle = tranToggle.Find("Toggle" + (i + 1));
                // tToggle is declared inside the loop body, so each lambda captures its own toggle
                // rather than a shared variable.
                tToggle.GetComponent<Toggle>().onValueChanged.AddListener((value) => { doToggleButton(tToggle.gameObject, value); });
            }
        }

        void Start()
        {

        }
        void  OnDestroy()
        {
            AppFacade.netMgr.DelMessageDelegate(ReceiveMessageDelegate);
        }
        //界面按钮监听
        void doButton(GameObject go)
        {
            // Coins are checked before cards. With too few coins only a reminder appears. With
            // enough coins but too few cards, the goCard prompt opens and nothing is sent.
            if (go.name.Equals("upgrade_btn"))
            {
                // Indexing by iBuildLv prices the next level; at level 2, both the coin and the
                // card cost come from index 2.
                if (AppDelegate.sharedApplication().homeManager.roleInfo.money < arrCoinCost[iBuildLv])
                {
                    manager.addRemindDialog("金币不足");
                    return;
                }
                if (iCardNum < arrCardCost[iBuildLv])
                {
                    transform.Find("goCard").gameObject.SetActive(true);
                    return;
                }
                SendUpgradeBuild();
            }
            else if(go.name.Equals("back_btn"))
            {
                AppDelegate.sharedApplication().homeManager.SendGetHeroInfo();
                Destroy(gameObject);
            }
            else if (go.name.Equals("touchBack_btn"))
            {
                transform.Find("goCard").gameObject.SetActive(false);
            }
            else if (go.name.Equals("goCard_btn"))
            {
                // The card panel is created under this panel's parent and moved to childCount - 4.
                // It is then named, pushed onto the top panel's stack, and this panel is
                // destroyed. With 10 children, the new panel goes to index 6, so three siblings
                // are drawn after it.
                var cardPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_GetCardPanel", this.transform.parent);
                int childCount = this.transform.parent.childCount;
                cardPanel.transform.SetSiblingIndex(childCount - 4);
                cardPanel.name = "GetCardPanel";
                cardPanel.GetComponent<GetCardManager>().UpdateMoneyAndDiamond();
                manager.pushPanel(cardPanel);
                Destroy(this.gameObject);
            }
            else if (go.name.Equals("card_btn"))
            {
                // Same sequence as goCard_btn, reached directly from the card button instead of
                // from the shortage prompt.
                var cardPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_GetCardPanel", this.transform.parent);
                int childCount = this.transform.parent.childCount;
                cardPanel.transform.SetSiblingIndex(childCount - 4);
                cardPanel.name = "GetCardPanel";
                cardPanel.GetComponent<GetCardManager>().UpdateMoneyAndDiamond();
                manager.pushPanel(cardPanel);
                Destroy(this.gameObject);
            }
            else if (go.name.Equals("money_btn"))
            {
                // Opens the store the same way as the card panel, but first initialises it and
                // calls Change(2) on it.
                var storePanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_StorePanel", this.transform.parent);
                int childCount = this.transform.parent.childCount;
                storePanel.transform.SetSiblingIndex(childCount - 4);
                storePanel.name = "StorePanel";
                storePanel.GetComponent<StoreManager>().InitStoreInfo();
                storePanel.GetComponent<StoreManager>().Change(2);
                manager.pushPanel(storePanel);
                Destroy(this.gameObject);
            }
        }
        void doToggleButton(GameObject go, bool value)
        {
            // Toggle names are "Toggle" followed by a digit, so Substring(6) leaves the build
            // number; "Toggle3" gives 3. Events with value false are ignored, so only a toggle
            // turning on redraws the panel.
            byte bn = byte.Parse(go.name.Substring(6));
            if (value)
            {
                updateLayer(bn);
            }
        }
        /// <summary>
        /// Handles only message 11001, the reply to SendUpgradeBuild; other ids fall through the
        /// switch.
        /// </summary>
        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {
            if (bitStream != null)
            {
                int iAction = bitStream.MsgId;
                switch (iAction)
                {
                    case 11001:
                        {
                            RoleInfo rInfo = AppDelegate.sharedApplication().homeManager.roleInfo;
                            HeroInfoItem hInfoItem = AppDelegate.sharedApplication().homeManager.heroInfo.arrHeroList[iSelectRole - 1];
                            AppFacade.netMgr.popMsg(iAction);
                            // Clears the loading indicator that SendUpgradeBuild showed.
                            manager.doDeLoading();
                            // The status byte indexes sArr, so the reminder text follows the
                            // server's code. Code 0 is the only one that changes local data.
                            byte iTag = bitStream.ReadByte();
                            string[] sArr = { "升级成功", "建筑卡不足", "建筑已达最高级别", "此角色未解锁", "您的金币不足" };
                            if (iTag == 0)      //升级成功
                            {
                                // The deduction uses iBuildLv from before the upgrade, which is
                                // the same index doButton priced the request with. The field is
                                // refreshed only afterwards, when InitBuildInfo rereads the hero
                                // entry.
                                rInfo.money -= arrCoinCost[iBuildLv];
                                switch (iSelectBuildNum)
                                {
                                    case 1:
                                        hInfoItem.iCardNum1 -= arrCardCost[iBuildLv];
                                        hInfoItem.iBuildLv1 += 1;
                                        break;
                                    case 2:
                                        hInfoItem.iCardNum2 -= arrCardCost[iBuildLv];
                                        hInfoItem.iBuildLv2 += 1;
                                        break;
                                    case 3:
                                        hInfoItem.iCardNum3 -= arrCardCost[iBuildLv];
                                        hInfoItem.iBuildLv3 += 1;
                                        break;
                                }
                                AppDelegate.sharedApplication().homeManager.updateRoleInfo();
                                // Redraws this panel from the hero entry for the same role and
                                // build, then has the HeroPanel refresh its info and currency
                                // display.
                                InitBuildInfo(iSelectRole, iSelectBuildNum);
                                AppDelegate.sharedApplication().homeManager.transform.Find("Canvas/HeroPanel").GetComponent<HeroManager>().UpdateInfo();
                                AppDelegate.sharedApplication().homeManager.transform.Find("Canvas/HeroPanel").GetComponent<HeroManager>().UpdateMoneyAndDiamond();
                            }
                            manager.addRemindDialog(sArr[iTag]);
                        }
                        break;
                }
            }
        }
        //初始化建筑信息
        public void InitBuildInfo(byte iSelectRole, byte buildNum)
        {
            // The parameter iSelectRole shadows the field, hence the this. prefix. buildNum is
            // one-based: it is the toggle suffix, and minus one it is the index into the three
            // level and card arrays.
            this.iSelectRole = iSelectRole;
            iSelectBuildNum = buildNum;

            HeroInfoItem heroInfo = AppDelegate.sharedApplication().homeManager.heroInfo.arrHeroList[iSelectRole - 1];
            // The three builds' fields are gathered into arrays so the loop below can test every
            // tab. These locals shadow the fields, which receive only the selected build's values.
            byte[] iBuildLv = new byte[3] { heroInfo.iBuildLv1, heroInfo.iBuildLv2, heroInfo.iBuildLv3 };
            uint[] iCardNum = new uint[3] { heroInfo.iCardNum1, heroInfo.iCardNum2, heroInfo.iCardNum3 };

            this.iBuildLv = this.iTempBuildLv= iBuildLv[buildNum - 1];
            this.iCardNum = iCardNum[buildNum - 1];

            RoleCs roler = RoleCs.roleCs[this.iSelectRole];//当前角色    
            // Setting isOn to true fires the toggle's listener if it was off, which re-enters
            // InitBuildInfo through updateLayer for the same build. The nested call finds the
            // toggle already on, so it goes no deeper.
            transform.Find("Toggle").Find("Toggle" + buildNum).GetComponent<Toggle>().isOn = true;//初始化toggle值
            uint iCoin = AppDelegate.sharedApplication().homeManager.roleInfo.money;

            // For each build, labels and icons are set on both the under and upper variants. The
            // hongdian markers show only when that build is below level 5 and both the current
            // coins and its own cards cover the next cost; at level 3, for example, it needs at
            // least arrCoinCost[3] coins and arrCardCost[3] cards.
            for (int i = 0; i < 3; i++)
            {
                BuildInfo buildInfo = BuildInfo.getBuildInfoByIdSelf(roler.arrBuild[i]); //当前木塔卡牌
                transform.Find("Toggle/Toggle" + (i + 1) + "/under/Label").GetComponent<Text>().text = buildInfo.name;   //初始化toggle值
                transform.Find("Toggle/Toggle" + (i + 1) + "/upper/Label").GetComponent<Text>().text = buildInfo.name;   //初始化toggle值
                Sprite sBuild = Resources.Load("images/build_icon_" + buildInfo.iId, typeof(Sprite)) as Sprite; //当前木塔Icon
                transform.Find("Toggle/Toggle" + (i + 1) + "/under/icon").GetComponent<Image>().sprite = sBuild;   //初始化toggle值
                transform.Find("Toggle/Toggle" + (i + 1) + "/upper/icon").GetComponent<Image>().sprite = sBuild;   //初始化toggle值

                transform.Find("money/num").GetComponent<Text>().text = iCoin.ToString(); //当前金币
                transform.Find("Toggle/Toggle" + (i + 1) + "/under/hongdian").gameObject.SetActive(false);
                transform.Find("Toggle/Toggle" + (i + 1) + "/upper/hongdian").gameObject.SetActive(false);
                // The level test comes first, so the cost arrays are not indexed at level 5.
                if (iBuildLv[i] < 5 && iCoin >= arrCoinCost[iBuildLv[i]] && iCardNum[i] >= arrCardCost[iBuildLv[i]])
                {
                    transform.Find("Toggle/Toggle" + (i + 1) + "/under/hongdian").gameObject.SetActive(true);
                    transform.Find("Toggle/Toggle" + (i + 1) + "/upper/hongdian").gameObject.SetActive(true);
                }

                // The toggle that is on shows its upper variant; every other toggle shows its
                // under variant.
                if (transform.Find("Toggle/Toggle" + (i + 1)).GetComponent<Toggle>().isOn)
                {
                    transform.Find("Toggle/Toggle" + (i + 1) + "/upper").gameObject.SetActive(true);
                    transform.Find("Toggle/Toggle" + (i + 1) + "/under").gameObject.SetActive(false);
                }
                else
                {
                    transform.Find("Toggle/Toggle" + (i + 1) + "/upper").gameObject.SetActive(false);
                    transform.Find("Toggle/Toggle" + (i + 1) + "/under").gameObject.SetActive(true);
                }
            }
            // The upgrade button's marker follows the same rule as the tabs, applied to the
            // selected build only.
            transform.Find("upgrade_btn/hongdian").gameObject.SetActive(false);
            if (this.iBuildLv < 5 && iCoin >= arrCoinCost[this.iBuildLv] && this.iCardNum >= arrCardCost[this.iBuildLv])
            {
                transform.Find("upgrade_btn/hongdian").gameObject.SetActive(true);
            }

            LoadBuildInfo();
        }
        private void LoadBuildInfo()
        {
            RoleCs roler = RoleCs.roleCs[iSelectRole];//当前角色
            // Evolve ids run three per role, so role id 2 with build 3 gives (2 - 1) * 3 + 3 = 6.
            // The same id names the card sprite loaded below.
            EvolveCs evolveCs = EvolveCs.getEvolveCsByIdSelf((roler.iId - 1) * 3 + iSelectBuildNum);
            Sprite sRole = Resources.Load("images/UI/UIDesign/kapai_" + evolveCs.iId, typeof(Sprite)) as Sprite;//当前卡牌

            transform.Find("awakeText").GetComponent<Text>().text = "lv.5 觉醒：" + evolveCs.awake;
            // Below level 5, the panel compares the current bonus, valueList at the level, with
            // the next one at level + 1. At level 5 it shows only the level-5 values, so
            // valueList1 and valueList2 are read up to index 5.
            if (iTempBuildLv < 5)
            {
                transform.Find("awakeText").GetComponent<Text>().color = new Color32(198,201,214,255);
                transform.Find("ImageNow/Text1").GetComponent<Text>().text = evolveCs.perk1 + "+" + evolveCs.valueList1[iTempBuildLv];
                transform.Find("ImageNow/Text2").GetComponent<Text>().text = evolveCs.perk2 + "+" + evolveCs.valueList2[iTempBuildLv];
                transform.Find("ImageNow/Text0").GetComponent<Text>().text = "lv." + iTempBuildLv + "加成";
                if (iTempBuildLv == iBuildLv)
                {
                    transform.Find("ImageNow/Text0").GetComponent<Text>().text = "当前加成";
                }
                transform.Find("ImageUp/Text1").GetComponent<Text>().text = evolveCs.perk1 + "+" + evolveCs.valueList1[iTempBuildLv + 1];
                transform.Find("ImageUp/Text2").GetComponent<Text>().text = evolveCs.perk2 + "+" + evolveCs.valueList2[iTempBuildLv + 1];
                transform.Find("ImageUp/Text0").GetComponent<Text>().text = "lv." + (iTempBuildLv + 1) + "加成";

                transform.Find("Jiantou/icon2").GetComponent<Image>().sprite = sRole;
                transform.Find("Jiantou/num1").GetComponent<Text>().text = arrCoinCost[iTempBuildLv].ToString();
                transform.Find("Jiantou/num2").GetComponent<Text>().text = arrCardCost[iTempBuildLv].ToString();
                transform.Find("ImageNow").gameObject.SetActive(true);
                transform.Find("ImageUp").gameObject.SetActive(true);
                transform.Find("Jiantou").gameObject.SetActive(true);
                transform.Find("TextLv5").gameObject.SetActive(false);
            }
            else if(iTempBuildLv == 5)
            {
                transform.Find("awakeText").GetComponent<Text>().color = Color.green;
                transform.Find("TextLv5/Text1").GetComponent<Text>().text = evolveCs.perk1 + "+" + evolveCs.valueList1[iTempBuildLv];
                transform.Find("TextLv5/Text2").GetComponent<Text>().text = evolveCs.perk2 + "+" + evolveCs.valueList2[iTempBuildLv];
                transform.Find("TextLv5/Text0").GetComponent<Text>().text = "lv.5 满级";

                transform.Find("ImageNow").gameObject.SetActive(false);
                transform.Find("ImageUp").gameObject.SetActive(false); 
                transform.Find("Jiantou").gameObject.SetActive(false);
                transform.Find("TextLv5").gameObject.SetActive(true);
            }

            BuildInfo buildInfo = BuildInfo.getBuildInfoByIdSelf(roler.arrBuild[iSelectBuildNum - 1]); //当前木塔卡牌
            transform.Find("nameText").GetComponent<Text>().text = buildInfo.name + " lv." + iTempBuildLv;  //名称
            Sprite sBuild = Resources.Load("images/build_icon_" + buildInfo.iId, typeof(Sprite)) as Sprite; //当前木塔Icon
            transform.Find("icon").GetComponent<Image>().sprite = sBuild;
            // The cost line and upgrade button depend on iBuildLv, not on the displayed level. At
            // level 5 both are hidden, so doButton cannot be reached with a level-5 cost lookup.
            if (iBuildLv < 5)
            {
                transform.Find("upgrade_cost").gameObject.SetActive(true);
                transform.Find("upgrade_btn").gameObject.SetActive(true);
                transform.Find("upgrade_cost/icon2").GetComponent<Image>().sprite = sRole;
                transform.Find("upgrade_cost").GetComponent<Text>().text = "升级消耗：";
                transform.Find("upgrade_cost/num1").GetComponent<Text>().text = arrCoinCost[iBuildLv].ToString();
                transform.Find("upgrade_cost/num2").GetComponent<Text>().text = arrCardCost[iBuildLv].ToString();
                transform.Find("Text_manji").gameObject.SetActive(false);
            }
            else
            {
                transform.Find("upgrade_cost").gameObject.SetActive(false);
                transform.Find("upgrade_btn").gameObject.SetActive(false);
                transform.Find("Text_manji").gameObject.SetActive(true);
            }
            // The card count shown is the selected build's own count, next to the same card sprite
            // used in the cost rows.
            transform.Find("card/num").GetComponent<Text>().text = iCardNum.ToString();
            transform.Find("card/Image").GetComponent<Image>().sprite = sRole;
        }
        public void updateLayer(byte iTag)
        {
            // Called from the toggle listener, so switching tabs runs a full InitBuildInfo for the
            // current role with the new build number.
            InitBuildInfo(iSelectRole, iTag);
        }

        // Update is called once per frame
        void Update()
        {

        }
        //发送建筑升级请求
        void SendUpgradeBuild()
        {
            // Shows the loading indicator that the 11001 reply clears, then writes the role and
            // build numbers as one byte each after the message id.
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(11001);
            Debug.LogError("发送了11001");
            Debug.Log(iSelectRole + "-----" + iSelectBuildNum);
            bitStream.WriteByte(iSelectRole);
            bitStream.WriteByte(iSelectBuildNum);
            AppFacade.netMgr.Send(bitStream);
        }
    }
}
