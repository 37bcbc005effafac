/*
 * Drives a mail panel. On Start it requests the mail list; when the reply arrives through the
 * registered network delegate, it decodes it with MailInfo, builds one toggle per mail and selects
 * the first. Selecting a toggle shows that mail's letter and builds and fills reward slots. The
 * claim button sends the selected mail id, and a success reply marks the mail claimed locally and
 * credits some award types. The selection is held as iSelectMailNum, a 1-based index into the
 * sorted list that matches the toggle names, together with iSelectMailId.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
namespace AlvaTix
{
    public class MailManager : MonoBehaviour {
        private TopPanelManager manager;
        /// <summary>
        /// Id of the mail shown now; UpdateMailInfo sets it and the claim button sends it.
        /// </summary>
        public uint iSelectMailId;
        /// <summary>
        /// 1-based position of the selected mail, parsed from the toggle name; every use subtracts
        /// 1 to index arrMailList.
        /// </summary>
        public int iSelectMailNum;
        /// <summary>
        /// Null until the first MAIL_INFO reply; only UpdateMailInfo checks for that and returns
        /// early.
        /// </summary>
        private MailInfo mailInfo;
        private PanelManager panelManager;
        private Transform contentTrans;

        void Awake () {
            
            // Registered here and removed in OnDestroy, so the handler runs only while the panel
            // exists.
            AppFacade.netMgr.AddMessageDelegate(ReceiveMessageDelegate);
            manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();
            EventTriggerListener.Get(transform.Find("back").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("getAward_btn").gameObject).onClick = doButton;
            panelManager = AppFacade.Instance.GetManager<PanelManager>("PanelManager");
            contentTrans = transform.Find("sc2/Viewport/Content");
            // The panel starts with an empty letter and both claim buttons hidden until a mail is
            // selected.
            transform.Find("letterText").GetComponent<Text>().text = "";
            transform.Find("getAward_btn").gameObject.SetActive(false);
            transform.Find("getFinish_btn").gameObject.SetActive(false);
        }

        void Start () {
            SendMailInfoToSer();
        }
        void Update () {
            
        }
        void OnDestroy()
        {
            AppFacade.netMgr.DelMessageDelegate(ReceiveMessageDelegate);
        }
        // 接收消息的响应方法
        public void ReceiveMessageDelegate(NetBitStream bitStream)   {   
            if (bitStream != null) {
                int messageId = bitStream.MsgId;
                switch (messageId) {
                    case MessageIdentifiers.MessageHeader.MAIL_INFO:{
                        AppFacade.netMgr.popMsg(messageId);
                        manager.doDeLoading();
                        mailInfo = new MailInfo();
                        // Analysis must finish before InitToggleList, which reads the count and
                        // the sorted list.
                        mailInfo.Analysis(bitStream);
                        InitToggleList(mailInfo);
                    }
                        break;
                    case MessageIdentifiers.MessageHeader.MAIL_GET_AWARD:
                        {
                        AppFacade.netMgr.popMsg(messageId);
                        manager.doDeLoading();
                        // The result byte indexes the two messages, so 0 shows the success text
                        // and 1 the failure text; only 0 triggers the local refresh.
                        byte ok = bitStream.ReadByte();
                        string[] getRewardInfo = new string[2] { "领取成功", "领取失败" };
                        manager.addRemindDialog(getRewardInfo[ok]);
                        if (ok == 0)
                        {
                            //领取成功进行本地刷新
                                mailInfo.arrMailList[iSelectMailNum - 1].bGet = 1;
                                UpdateData();
                            AppDelegate.sharedApplication().homeManager.SendGetHeroInfo();
                            AppDelegate.sharedApplication().homeManager.SendMailAndMissionRed();
                            AppDelegate.sharedApplication().homeManager.updateRoleInfo();
                        }
                    }
                        break;
                }
                 
            }
        }

        private void doButton(GameObject go)
        {
            if (go.name.Equals("back"))
            {
                // Destroying the panel also runs OnDestroy, which removes the network delegate.
                Destroy(this.gameObject);
            }else if (go.name.Equals("getAward_btn"))
            {
                SendGetMailAwardToSer(iSelectMailId);
            }
        }
        private void doToggleButton(GameObject go,bool value)
        {
            
            // Toggle names are "Toggle" plus a number; skipping those six letters leaves the
            // number, so "Toggle3" gives 3.
            byte mailNum = byte.Parse(go.name.Substring(6));
            // Only the toggle turning on acts; the toggle the group switches off also fires, with
            // false, and is ignored.
            if (value)
            {
                iSelectMailNum = mailNum;
                // UpdateMailInfo must run first, because it creates the slots named item1, item2
                // and so on that UpdateAwardInfo looks up.
                UpdateMailInfo();
                UpdateAwardInfo();
            }
            
        }
        public void InitToggleList(MailInfo mailInfo)
        {
            // Placeholder for an empty list; if there is any mail, turning on the first toggle
            // below replaces it at once with that mail's letter.
            transform.Find("letterText").GetComponent<Text>().text = "您暂时无邮件";
            // Destroy is deferred to the end of the frame, so childCount stays the same while the
            // old toggles are removed.
            for (int i = 0; i < transform.Find("sc/Viewport/Content/Toggle").childCount; ++i)
            {
                Destroy(transform.Find("sc/Viewport/Content/Toggle").GetChild(i).gameObject);
            }
            for (int i = 0; i < mailInfo.iMailCount; ++i)
            {
                
                GameObject toggle = panelManager.InitUIPrefebByName("Item_mail_toggle_item", transform.Find("sc/Viewport/Content/Toggle"));
                // The name carries the 1-based index that doToggleButton parses and UpdateData
                // uses to find this toggle again.
                toggle.name = "Toggle"+(i+1);
                Toggle toggleItem = toggle.GetComponent<Toggle>();
                toggleItem.group = toggle.transform.parent.GetComponent<ToggleGroup>();
                toggleItem.onValueChanged.AddListener((bool value) => {
                    doToggleButton(toggle, value);
                });
                // The listener is attached before isOn is set, so this fires it and shows the
                // first, newest mail.
                if (i == 0)
                {
                    toggleItem.isOn = true;
                }
                toggle.transform.Find("Label").GetComponent<Text>().text = mailInfo.arrMailList[i].iTitle;
                toggle.transform.Find("hongdian").gameObject.SetActive(false);
                // The red dot marks a mail with bGet 0 and at least one award.
                if (mailInfo.arrMailList[i].bGet == 0&&mailInfo.arrMailList[i].arrAwardList.Count!=0)
                {
                    toggle.transform.Find("hongdian").gameObject.SetActive(true);
                }   
            }
            // Each row is 90 units tall, so 4 mails make the list 360 high.
            transform.Find("sc/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0, 90 * mailInfo.iMailCount);
        }
        public void UpdateMailInfo()
        {
            if (mailInfo == null|| mailInfo.arrMailList==null)
            {
                return;
            }
                
                
            // Old slots are destroyed immediately, from the last child down, so the new slots can
            // reuse the names item1 and so on without Find returning an old object.
            for (int i=contentTrans.childCount;i>0;--i)
            {
                DestroyImmediate(contentTrans.GetChild(i-1).gameObject);
                
            }
            MailInfoItem item = mailInfo.arrMailList[iSelectMailNum-1];
            this.iSelectMailId = item.iMailId;

            transform.Find("letterText").GetComponent<Text>().text = item.iLetter;
            // A mail without awards hides both buttons and creates no slots.
            if (item.iAwardCount == 0)
            {
                transform.Find("getAward_btn").gameObject.SetActive(false);
                transform.Find("getFinish_btn").gameObject.SetActive(false);
                return;
            }
            // bGet 0 shows the claim button; any other value shows the claimed button.
            if (item.bGet == 0)
            {
                transform.Find("getAward_btn").gameObject.SetActive(true);
                transform.Find("getFinish_btn").gameObject.SetActive(false);
            }
            else
            {
                transform.Find("getFinish_btn").gameObject.SetActive(true);
                transform.Find("getAward_btn").gameObject.SetActive(false);
            }
            // Each slot is 140 wide, with 25 trimmed from the total: 3 awards give a width of 395.
            contentTrans.GetComponent<RectTransform>().sizeDelta = new Vector2(140*item.iAwardCount-25,0);
            for(int i=0;i< item.iAwardCount;++i)
            {
                AwardItem award = item.arrAwardList[i];
                GameObject mailItem=null;
                // Types 1 and 2 share the money slot prefab, and types 4 and 5 share the hero slot
                // prefab; UpdateAwardInfo finds each slot by the name set below.
                if (award.iAwardType == 1)
                {
                    mailItem = panelManager.InitUIPrefebByName("Item_mail_money_item", contentTrans);
                }else if (award.iAwardType == 2)
                {
                    mailItem = panelManager.InitUIPrefebByName("Item_mail_money_item", contentTrans);
                }else if (award.iAwardType == 3)
                {
                    mailItem = panelManager.InitUIPrefebByName("Item_mail_card_item", contentTrans);
                }else if (award.iAwardType == 4)
                {
                    mailItem = panelManager.InitUIPrefebByName("Item_mail_hero_item", contentTrans);
                }else if (award.iAwardType == 5)
                {
                    mailItem = panelManager.InitUIPrefebByName("Item_mail_hero_item", contentTrans);
                }
                mailItem.name = "item"+(i+1);
            }
        }
        private void UpdateAwardInfo()
        {
            MailInfoItem item = mailInfo.arrMailList[iSelectMailNum - 1];
            
            for(int i=0;i< item.iAwardCount;++i)
            {
                AwardItem award = item.arrAwardList[i];
                // Awards and slots are matched by position, so slot item1 shows the first award's
                // amount and image.
                Transform transItem = contentTrans.Find("item" + (i + 1));
                transItem.Find("num").GetComponent<Text>().text = (award.iAwardNum).ToString();
                if (award.iAwardType == 1)
                {
                    Sprite imageMoney = Resources.Load("images/UI/UIDesign/coin_big", typeof(Sprite)) as Sprite;
                    transItem.Find("img").GetComponent<Image>().sprite = imageMoney;
                }
                else if (award.iAwardType == 2)
                {
                    Sprite imageDimmond = Resources.Load("images/UI/zuan", typeof(Sprite)) as Sprite;
                    transItem.Find("img").GetComponent<Image>().sprite = imageDimmond;
                }
                else if (award.iAwardType == 3)
                {
                    // Card, hero and skin images are loaded by appending the award id to a fixed
                    // path: type 3 with id 12 loads images/UI/UIDesign/kapai_12.
                    Sprite imageCard = Resources.Load("images/UI/UIDesign/kapai_" + award.iAwardId, typeof(Sprite)) as Sprite;
                    transItem.Find("img").GetComponent<Image>().sprite = imageCard;
                }
                else if (award.iAwardType == 4)
                {
                    Sprite imageHero = Resources.Load("images/UI/ren_" + award.iAwardId, typeof(Sprite)) as Sprite;
                    transItem.Find("img").GetComponent<Image>().sprite = imageHero;
                }
                else if (award.iAwardType == 5)
                {
                    Sprite imageSkin = Resources.Load("images/UI/SkinAndHead/skinh" + award.iAwardId, typeof(Sprite)) as Sprite;
                    transItem.Find("img").GetComponent<Image>().sprite = imageSkin;
                }
            }
        }

        private void UpdateData()
        {
            MailInfoItem item = mailInfo.arrMailList[iSelectMailNum - 1];
            // Marks the entry claimed, swaps the buttons and clears the selected toggle's red dot
            // without waiting for a new mail list.
            item.bGet = 1;
            transform.Find("getFinish_btn").gameObject.SetActive(true);
            transform.Find("getAward_btn").gameObject.SetActive(false);
            transform.Find("sc/Viewport/Content/Toggle/Toggle" + iSelectMailNum).transform.Find("hongdian").gameObject.SetActive(false);
            if (item.iAwardCount == 0)
            {
                return;
            }
            // Only type 1 and type 2 awards change local values, adding their amount to roleInfo
            // money and diamond.
            for (int i = 0; i < item.iAwardCount; ++i)
            {
                AwardItem award = item.arrAwardList[i];
                if (award.iAwardType == 1)
                {
                    AppDelegate.sharedApplication().homeManager.roleInfo.money += award.iAwardNum;
                }
                else if (award.iAwardType == 2)
                {
                    AppDelegate.sharedApplication().homeManager.roleInfo.diamond += award.iAwardNum;
                }
            }
        }
        public void SendMailInfoToSer()
        {
            // Loading stays shown until the MAIL_INFO reply clears it in ReceiveMessageDelegate.
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.MAIL_INFO);
            AppFacade._netWorkManager.Send(bitStream);
        }

        public void SendGetMailAwardToSer(uint mailId)
        {
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.MAIL_GET_AWARD);
            // The claim request is the header followed by the mail id as a uint.
            bitStream.WriteUInt(mailId);
            AppFacade._netWorkManager.Send(bitStream);
        }
    }
}
