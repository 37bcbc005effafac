/*
 * Runs the diamond-to-coin exchange screen: the player steps an amount of diamonds in units of 50,
 * and the matching coin amount, five per diamond, is shown beside it. Confirming sends the coin
 * amount to the server. A success reply adds the coins, removes the diamonds from the shared role
 * data, and refreshes every open sibling panel that shows balances. The diamond button opens or
 * raises the store and closes this screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LuaFramework;
using IFix;

namespace AlvaTix
{
    public class GetMoneyManager : MonoBehaviour
    {
        private   TopPanelManager           manager;
        /// <summary>
        /// Diamonds to spend, changed in steps of 50 and never stepped below 50 by the minus
        /// button.
        /// </summary>
        private   uint                       tempDiamond = 50;
        private   uint                       tempCoin = 250;

        void Awake()
        {
            // Paired with DelMessageDelegate in OnDestroy.
            AppFacade.netMgr.AddMessageDelegate(ReceiveMessageDelegate);
            manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();
            EventTriggerListener.Get(transform.Find("back").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("jian_btn").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("jia_btn").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("queren").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("diamond/diamond_btn").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("money/money_btn").gameObject).onClick = doButton;

            UpdateMoneyAndDiamond();
            UpdateInfo();
        }

        void Start()
        {
        }

        void Update()
        {

        }

        void OnDestroy()
        {
            AppFacade.netMgr.DelMessageDelegate(ReceiveMessageDelegate);
        }

        /// <summary>
        /// Status 0 means success and 1 means too few diamonds; the byte is used directly as an
        /// index into the reminder texts.
        /// </summary>
        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {
            if (bitStream != null)
            {

                int msgId = bitStream.MsgId;
                switch (msgId)
                {
                    case MessageIdentifiers.MessageHeader.DIAMONT_TO_MONEY:
                        AppFacade.netMgr.popMsg(msgId);
                        manager.doDeLoading();
                        byte status = bitStream.ReadByte();
                        var itemsTips = new string[] { "领取成功", "钻石不足"};
                        manager.addRemindDialog(itemsTips[status]);
                        if (status == 0)
                        {
                            // Applies the exchange locally with the current tempCoin and
                            // tempDiamond values rather than values returned in the reply.
                            AppDelegate.sharedApplication().homeManager.roleInfo.money += tempCoin;
                            AppDelegate.sharedApplication().homeManager.roleInfo.diamond -= tempDiamond;
                            AppDelegate.sharedApplication().homeManager.updateRoleInfo();
                            UpdateMoneyAndDiamond();
                            // Refreshes whichever balance-showing sibling panels are open: hero,
                            // team and store.
                            if (transform.parent.Find("HeroPanel"))
                            {
                                transform.parent.Find("HeroPanel").GetComponent<HeroManager>().UpdateInfo();
                                transform.parent.Find("HeroPanel").GetComponent<HeroManager>().UpdateMoneyAndDiamond();
                            }
                            if (transform.parent.Find("TeamGamePanel"))
                            {
                                transform.parent.Find("TeamGamePanel").GetComponent<TeamGameManagerNew>().UpdateMoneyAndDiamond();
                            }
                            if (transform.parent.Find("StorePanel"))
                            {
                                transform.parent.Find("StorePanel").GetComponent<StoreManager>().UpdateMoneyAndDiamond();
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        void doButton(GameObject go)
        {
            if (go.name.Equals("back"))
            {
                // Closes by destroying itself rather than asking the top panel to pop it.
                Destroy(gameObject);
            }
            else if (go.name.Equals("jian_btn"))
            {
                // 50 is the floor, so the minus button does nothing at the minimum.
                if (tempDiamond <= 50)
                {
                    return;
                }
                tempDiamond -= 50;
                // Coins are always recomputed as five times the diamonds: 100 diamonds gives 500
                // coins.
                tempCoin = 5 * tempDiamond;
                UpdateInfo();
            }
            else if (go.name.Equals("jia_btn"))
            {
                // A step up is allowed while the current amount is at most the role's diamonds.
                uint diamond = AppDelegate.sharedApplication().homeManager.roleInfo.diamond;
                if (tempDiamond <= diamond)
                {
                    tempDiamond += 50;
                    tempCoin = 5 * tempDiamond;
                    UpdateInfo();
                }
            }
            else if (go.name.Equals("queren"))
            {
                // Only the coin amount is sent; the server gets no diamond count.
                SendDailyMissionTouSer(tempCoin);
            }
            else if (go.name.Equals("diamond_btn"))
            {
                // Reuses an open StorePanel and raises it to three places below the top, otherwise
                // creates, initialises and pushes a new one.
                if (transform.parent.Find("StorePanel"))
                {
                    GameObject storePanel = transform.parent.Find("StorePanel").gameObject;
                    int index = transform.parent.childCount;
                    storePanel.transform.SetSiblingIndex(index - 4);
                }
                else
                {
                    GameObject storePanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_StorePanel", transform.parent);
                    int index = transform.parent.childCount;
                    storePanel.transform.SetSiblingIndex(index - 4);
                    storePanel.name = "StorePanel";
                    storePanel.GetComponent<StoreManager>().InitStoreInfo();
                    manager.pushPanel(storePanel);
                }
                // This screen is destroyed in both cases once the store is arranged.
                Destroy(gameObject);
            }
        }

        //刷新信息
        void UpdateInfo()
        {
            transform.Find("diamondText").GetComponent<Text>().text = tempDiamond.ToString();
            transform.Find("moneyText").GetComponent<Text>().text = tempCoin.ToString();
        }
        /// <summary>
        /// Sends a DIAMONT_TO_MONEY request with a uint coin count and shows the loading indicator,
        /// which the reply clears.
        /// </summary>
        public void SendDailyMissionTouSer(uint coinNum)
        {
            UnityEngine.Debug.Log("发送了50003");
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.DIAMONT_TO_MONEY);
            bitStream.WriteUInt(coinNum);
            AppFacade._netWorkManager.Send(bitStream);
        }

        public void UpdateMoneyAndDiamond()
        {
            transform.Find("money/num").GetComponent<Text>().text = AppDelegate.sharedApplication().homeManager.roleInfo.money.ToString();
            transform.Find("diamond/num").GetComponent<Text>().text = AppDelegate.sharedApplication().homeManager.roleInfo.diamond.ToString();
        }
    }
}
