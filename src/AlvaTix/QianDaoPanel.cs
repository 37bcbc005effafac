/*
 * Runs a Unity panel with seven daily slots, a bonus slot and four timed packages, all driven by
 * server messages. Awake registers a network listener, wires every button to doButton and requests
 * the current state. The QIANDAO_INFO reply fills the shared arrays, which updateQiandaoInfo and
 * updateXinshouInfo then draw. Clicks send DO_QIANDAO or XINSHOU_LIBAO_LINGQU requests. Their
 * replies update homeManager.roleInfo, show rewards through manager and request the state again.
 * Each request turns on the loading indicator, and each handled reply turns it off.
 */
using UnityEngine;
using LuaFramework;
using System;
using UnityEngine.UI;

namespace AlvaTix
{
    public class QianDaoPanel : MonoBehaviour
    {
        /// <summary>
        /// Looked up once in Awake on the object named "TopPanel". It handles loading, dialogs,
        /// ads, the reward display and closing this panel.
        /// </summary>
        TopPanelManager manager;

        /// <summary>
        /// Comes from the info reply. Slot indices below it count as past, and slot iNowDays-1 is
        /// the current one. For example, 3 makes slots 0 and 1 past, slot 2 current, and slots 3 to
        /// 6 blank.
        /// </summary>
        byte iNowDays;

        /// <summary>
        /// Number of day entries that follow in the info reply. It also picks the bonus slot state:
        /// 7 shows Quanqin, 8 shows its yilingqu marker.
        /// </summary>
        byte iHaveQiandao;

        /// <summary>
        /// Reallocated with 8 zeroed entries on each info reply. An entry is 1 when the server
        /// listed that day.
        /// </summary>
        byte[] arrQianDao;

        /// <summary>
        /// Per-package flag read from the info reply; 0 means the package is still open.
        /// </summary>
        byte[] arrLibaoInfo = new byte[4];

        /// <summary>
        /// Seconds left per package, counted down once a second by updateTimes. At 0 the package
        /// can be claimed.
        /// </summary>
        uint[] arrTimes = new uint[4];

        /// <summary>
        /// Set by any reply that grants cards, so that leaving the panel asks homeManager to reload
        /// hero data.
        /// </summary>
        bool bChgCard;

        /// <summary>
        /// Slot digit stored when a buqian button is clicked. It is sent later by
        /// doAdQianDaoCallBack, not at click time.
        /// </summary>
        byte iSelectBuqianIndex;

        /// <summary>
        /// 1-based package number kept from the click until the claim reply arrives, where it
        /// indexes the reward tables.
        /// </summary>
        byte iSelectXinshouLibao;

        /// <summary>
        /// These two tables give the diamond and money amounts shown after a package claim, indexed
        /// by package number minus one; package 2 shows 150 diamond and 1000 money.
        /// </summary>
        uint[] arrXinshouDiamond = new uint[4] { 100, 150, 200, 300 };
        uint[] arrXinshouMoney = new uint[4] { 200, 1000, 2000, 3000 };

        // Use this for initialization
        void Awake()
        {
            manager=GameObject.Find("TopPanel").GetComponent<TopPanelManager>();

            // Removed again in OnDestroy, so a destroyed panel no longer receives messages.
            AppFacade.netMgr.AddMessageDelegate(ReceiveMessageDelegate);
            // Day slots are named Image1 to Image7. Both of their buttons route to doButton, which
            // tells clicks apart by the clicked object's name.
            for (int i=0; i<7; i++)
            {
                EventTriggerListener.Get(transform.Find("Image/Image"+(i+1)+"/buqian").gameObject).onClick = doButton;
                EventTriggerListener.Get(transform.Find("Image/Image" + (i+1) + "/bg_now/Button").gameObject).onClick = doButton;
            }
            EventTriggerListener.Get(transform.Find("back").gameObject).onClick=doButton; 
            EventTriggerListener.Get(transform.Find("Image/Image/Quanqin").gameObject).onClick=doButton;
            EventTriggerListener.Get(transform.Find("Bg/Bg/get_btn2").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Bg").gameObject).onClick = doButton;

            for (int i = 0; i < 4; i++)
            {
                EventTriggerListener.Get(transform.Find("Image1/Image" + (i + 1) + "/Libaolingqu").gameObject).onClick = doButton;
            }

            // Only sends the request; the slots are drawn when the reply reaches
            // ReceiveMessageDelegate.
            getQiandaoInfo();
        }

        void doToggleButton(GameObject go,bool value)
        {
            // Reads the digits from character 6 of the toggle's name on. Index 1 shows the daily
            // view and index 2 shows the package view.
            byte index=byte.Parse(go.name.Substring(6));
            if (value)
            {
                Debug.LogError("进入了这里1");
                if (index == 1)
                {
                    transform.Find("Image").gameObject.SetActive(true);
                    transform.Find("Image1").gameObject.SetActive(false);
                    transform.Find("checkLabel1").gameObject.SetActive(true);
                    transform.Find("checkLabel2").gameObject.SetActive(false);
                }
                else if (index == 2)
                {
                    transform.Find("Image").gameObject.SetActive(false);
                    transform.Find("Image1").gameObject.SetActive(true);
                    transform.Find("checkLabel1").gameObject.SetActive(false);
                    transform.Find("checkLabel2").gameObject.SetActive(true);
                }
            }

        }

        void doButton(GameObject go)
        {
            if (go.name.Equals("Button") )
            {
                // Button sits at ImageN/bg_now/Button, so its grandparent names the slot.
                // Substring(5,1) takes the one character after "Image", for example "Image4" gives
                // 4, so only slots 1 to 9 parse.
                byte index=byte.Parse(go.transform.parent.parent.name.Substring(5,1));
                 

                sendQiandao(index);
     
            }
            else if (go.name.Equals("buqian"))
            {
                // buqian sits directly under ImageN. This only stores the slot and opens the Bg
                // overlay.
                iSelectBuqianIndex=byte.Parse(go.transform.parent.name.Substring(5,1));
                transform.Find("Bg").gameObject.SetActive(true);
            }
            else if (go.name.Equals("Quanqin"))
            {
                
                // Index 8 is one past the seven day slots and stands for the bonus slot.
                sendQiandao(8);
     
            }
            else if (go.name.Equals("back"))
            {
                // Hero info is reloaded only if cards were granted while the panel was open.
                if (bChgCard)
                {
                    AppDelegate.sharedApplication().homeManager.SendGetHeroInfo();
                }   
                manager.popPanel(gameObject); 
            }
            else if (go.name.Equals("get_btn2"))
            {
                transform.Find("Bg").gameObject.SetActive(false);
                // Sets the ad type before showing the ad. The slot sent afterwards is the one held
                // in iSelectBuqianIndex.
                AppDelegate.sharedApplication().lookAdType = 3;
                manager.showAd(6); 
            }
            else if (go.name.Equals("Bg"))
            {
                // A click on the overlay itself closes it. get_btn2 lies under Bg/Bg and has its
                // own name, so it reaches the branch above instead.
                transform.Find("Bg").gameObject.SetActive(false);
            }
            else if (go.name.Equals("Libaolingqu"))
            {
                iSelectXinshouLibao = byte.Parse(go.transform.parent.name.Substring(5, 1));
                doLingqu(iSelectXinshouLibao);
            }
 
        }

        void Start()
        {
        }

        void OnDestroy()
        {
            AppFacade.netMgr.DelMessageDelegate(ReceiveMessageDelegate);
        }

        /// <summary>
        /// Receives every network message but acts only on the three ids below. The reads in each
        /// case must follow the order in which the server writes the fields.
        /// </summary>
        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {  
            if (bitStream!=null)
            {
                int msgId = bitStream.MsgId;

                switch (msgId)
                {
                    case MessageIdentifiers.MessageHeader.QIANDAO_INFO:
                        AppFacade.netMgr.popMsg(msgId);
                        manager.doDeLoading();

                        // A fresh array keeps marks from an earlier reply from carrying over.
                        arrQianDao = new byte[8];

                        iNowDays = bitStream.ReadByte();
                        iHaveQiandao = bitStream.ReadByte();

                        Debug.LogError("当前钱导致"+iHaveQiandao);

                        // Each byte is a 1-based day number. Values 1 and 3 set arrQianDao[0] and
                        // arrQianDao[2].
                        for (int i=0; i<iHaveQiandao; i++)
                        {
                            arrQianDao[bitStream.ReadByte()-1] = 1;
                        }

                        // Four pairs follow, each a byte flag and then a uint of seconds.
                        for (int i = 0; i < 4; i++)
                        {
                            arrLibaoInfo[i] = bitStream.ReadByte();
                            arrTimes[i] = bitStream.ReadUInt();
                        }

                        updateQiandaoInfo();

                        updateXinshouInfo();
                    break;
                    case MessageIdentifiers.MessageHeader.DO_QIANDAO:

                        AppFacade.netMgr.popMsg(msgId);
                        manager.doDeLoading();
                    
                        // 0 means success and carries a reward; 1 and 2 only show a dialog.
                        byte chenggong=bitStream.ReadByte();  

                        if (chenggong ==0)
                        {
                            byte updatatype=bitStream.ReadByte();  //1:钻石  2：金币  3：卡牌
 
                            if (updatatype==1)
                            {
                    
                                ushort diamond= bitStream.ReadUShort(); 
 
                                AppDelegate.sharedApplication().homeManager.roleInfo.diamond+=diamond;

                                AppDelegate.sharedApplication().homeManager.updateRoleInfo();

                                manager.ShowQianDaoJiangLi(null, diamond, 0);
                            }  
                            else if (updatatype == 2)
                            {
                      
                                ushort money = bitStream.ReadUShort();

                                AppDelegate.sharedApplication().homeManager.roleInfo.money += money;

                                AppDelegate.sharedApplication().homeManager.updateRoleInfo();

                                 

                                manager.ShowQianDaoJiangLi(null, 0, money);
                            }
                            else
                            {
                                bChgCard=true;

                                // Card rewards come as a count byte followed by that many card
                                // ids.
                                byte iHerolen = bitStream.ReadByte();

                                byte[] cardIds = new byte[iHerolen];

                                for (int i = 0; i < iHerolen; i++)
                                {
                                     cardIds[i] = bitStream.ReadByte();
                                }

                                // Exactly five cards also add 200 diamond locally and include it
                                // in the reward display.
                                if (iHerolen == 5)
                                {
                                     manager.ShowQianDaoJiangLi(cardIds, 200, 0);
                                    AppDelegate.sharedApplication().homeManager.roleInfo.diamond += 200;
                                    AppDelegate.sharedApplication().homeManager.updateRoleInfo();
                                }
                                else
                                {
                                     manager.ShowQianDaoJiangLi(cardIds, 0, 0);
                                }
                            }     
                        }
                        else if (chenggong ==1)
                        {
                            manager.addRemindDialog("已签到");
                        } 
                        else if (chenggong == 2)
                        {
                            manager.addRemindDialog("领取验证失败");
                        }


                        // The state is requested again after every DO_QIANDAO reply, whatever the
                        // result.
                        getQiandaoInfo();
                        AppDelegate.sharedApplication().homeManager.SendMailAndMissionRed();
                        break;
                    case MessageIdentifiers.MessageHeader.XINSHOU_LIBAO_LINGQU:

                        AppFacade.netMgr.popMsg(msgId);
                        manager.doDeLoading();

                        byte iLingqu = bitStream.ReadByte();//0 成功 ， 1已领取， 2验证失败

                        if (iLingqu == 0)
                        {
                            uint monylingqu = bitStream.ReadUInt();
                            uint diamondlingqu = bitStream.ReadUInt();

                            // This reply carries absolute totals, so they are assigned rather than
                            // added as in DO_QIANDAO.
                            AppDelegate.sharedApplication().homeManager.roleInfo.money = monylingqu;
                            AppDelegate.sharedApplication().homeManager.roleInfo.diamond = diamondlingqu;

                            AppDelegate.sharedApplication().homeManager.updateRoleInfo();

                            byte iherocount = bitStream.ReadByte();
                            // Stays null when no cards came; ShowQianDaoJiangLi is then called
                            // with null cards.
                            byte[] arrcard=null;

                            if (iherocount > 0)
                            {
                                arrcard = new byte[iherocount];
                                for (int i = 0; i < iherocount; i++)
                                {
                                    arrcard[i] = bitStream.ReadByte();
                                }

                                bChgCard = true;
                            }
                            // The amounts shown come from the local tables, not from the reply,
                            // using the package stored at click time.
                            manager.ShowQianDaoJiangLi(arrcard, arrXinshouDiamond[iSelectXinshouLibao - 1], arrXinshouMoney[iSelectXinshouLibao - 1]);
                            manager.addRemindDialog("试玩英雄可前往排位赛界面查看");
                        }
                        else if (iLingqu == 1)
                        {
                            manager.addRemindDialog("礼包已领取");
                        }
                        else if (iLingqu == 2)
                        {
                            manager.addRemindDialog("领取验证失败");
                        }
                        AppDelegate.sharedApplication().homeManager.SendMailAndMissionRed();
                        getQiandaoInfo();
                        break;
                }
            }
            
        }

        /// <summary>
        /// Needs arrQianDao to be filled first, so it runs only after an info reply. With iNowDays
        /// 3 and only day 1 listed, slot 0 shows lingqued and yilingqu, and slot 1 shows buqian if
        /// Contans.hasBuQian is set, otherwise yilingqu. Slot 2 shows bg_now, and slots 3 to 6 show
        /// nothing.
        /// </summary>
        public void updateQiandaoInfo()
        {
            for (int i = 0; i < 7; i++)
                {
                    Transform trsImage = transform.Find("Image/Image" + (i + 1));
                          if (i < iNowDays)
                     {
                         if (arrQianDao[i] == 1)
                         {
                             trsImage.Find("bg_now").gameObject.SetActive(false);
                             trsImage.Find("buqian").gameObject.SetActive(false);
                             trsImage.Find("lingqued").gameObject.SetActive(true);

                             trsImage.Find("yilingqu").gameObject.SetActive(true);
                         }
                        else if (i == iNowDays - 1)
                         {
                             trsImage.Find("bg_now").gameObject.SetActive(true);
                             trsImage.Find("buqian").gameObject.SetActive(false);
                             trsImage.Find("lingqued").gameObject.SetActive(false);

                             trsImage.Find("yilingqu").gameObject.SetActive(false);
                         }
                         else
                         {
                             trsImage.Find("bg_now").gameObject.SetActive(false);
                             trsImage.Find("lingqued").gameObject.SetActive(false);

                             if (Contans.hasBuQian)
                             {
                                 trsImage.Find("yilingqu").gameObject.SetActive(false);
                                 trsImage.Find("buqian").gameObject.SetActive(true);
                            }
                             else
                             {
                                 trsImage.Find("yilingqu").gameObject.SetActive(true);
                                 trsImage.Find("buqian").gameObject.SetActive(false);
                            }

                         }

                     }
                    else
                     {
                         trsImage.Find("bg_now").gameObject.SetActive(false);
                         trsImage.Find("buqian").gameObject.SetActive(false);
                         trsImage.Find("lingqued").gameObject.SetActive(false);

                         trsImage.Find("yilingqu").gameObject.SetActive(false);

                     }
                 }

                 // Any count other than 7 or 8 hides both parts of the bonus slot.
                 if (iHaveQiandao == 7)
                 {
                     transform.Find("Image/Image/Quanqin").gameObject.SetActive(true);
                     transform.Find("Image/Image/yilingqu").gameObject.SetActive(false);
                 }
                 else if (iHaveQiandao == 8)
                 {
                     transform.Find("Image/Image/Quanqin").gameObject.SetActive(false);
                     transform.Find("Image/Image/yilingqu").gameObject.SetActive(true);
                 }
                 else
                 {
                    transform.Find("Image/Image/Quanqin").gameObject.SetActive(false);

                    transform.Find("Image/Image/yilingqu").gameObject.SetActive(false);
                 }
        }

        //获得签到信息
        public void getQiandaoInfo()
        {
            // The loading indicator stays up until the matching reply calls doDeLoading.
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.QIANDAO_INFO);
            AppFacade._netWorkManager.Send(bitStream);
        }


        //签到
        public void sendQiandao(byte iIndex) 
        {
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.DO_QIANDAO);
            bitStream.WriteByte(iIndex);
             
            AppFacade._netWorkManager.Send(bitStream);
        }

        public void doAdQianDaoCallBack()
        {
            // Sends the slot stored by the last buqian click through the same request the day
            // buttons use.
            sendQiandao(iSelectBuqianIndex);
        }

        public void updateXinshouInfo()
        {
            for (int i = 0; i < 4; i++)
            {
                Transform trsImage = transform.Find("Image1/Image" + (i + 1));
                // An open package shows its countdown while time remains and its claim button once
                // the time reaches 0.
                if (arrLibaoInfo[i] == 0)
                {
                    //没领
                    trsImage.Find("yilingqu").gameObject.SetActive(false);

                    if (arrTimes[i] == 0)
                    {
                        trsImage.Find("Time").gameObject.SetActive(false);
                        trsImage.Find("Libaolingqu").gameObject.SetActive(true);
                    }
                    else
                    {
                        trsImage.Find("Time").gameObject.SetActive(true);
                        trsImage.Find("Libaolingqu").gameObject.SetActive(false);
                    }
                }
                else
                {
                    trsImage.Find("Time").gameObject.SetActive(false);
                    trsImage.Find("Libaolingqu").gameObject.SetActive(false);
                    trsImage.Find("yilingqu").gameObject.SetActive(true);
                }
            }


            // Cancelling first keeps repeated info replies from starting several parallel
            // once-per-second chains.
            CancelInvoke("updateTimes");
            Invoke("updateTimes", 1.0f);
        }

        public void updateTimes()
        {
            for (int i = 0; i < 4; i++)
            {
                Transform trsImage = transform.Find("Image1/Image" + (i + 1));
                // Only open packages with time left are ticked; claimed or ready ones are left
                // alone.
                if (arrLibaoInfo[i] == 0 && arrTimes[i] != 0)
                {
                    uint timer = arrTimes[i];
                
                    uint hh = 0;
                    uint mm = 0;
                    uint ss = 0;
                 
                    // For 3725 seconds this gives 01:02:05. For 90061 it gives hh 25, so the text
                    // shows 25/24+1 = 2 in front of the days suffix.
                    hh = timer / 3600;
                    mm = timer % 3600 / 60;
                    ss = timer % 60;

                    if (hh < 24)
                    {
                    trsImage.Find("Time").GetComponent<Text>().text = string.Format("{0:D2}:{1:D2}:{2:D2}", hh, mm, ss);
                    }
                    else
                    {
                        trsImage.Find("Time").GetComponent<Text>().text = (hh/24+1)+"天后";
                    }

                    // The count drops after it is drawn. On reaching 0, the countdown is swapped
                    // for the claim button, which stops further ticks for that package.
                    arrTimes[i]--;

                    if (arrTimes[i] == 0)
                    {
                        trsImage.Find("Time").gameObject.SetActive(false);
                        trsImage.Find("Libaolingqu").gameObject.SetActive(true);
                    }
                }
            }
            // Reschedules itself each second, independent of the server, until CancelInvoke in
            // updateXinshouInfo restarts it.
            Invoke("updateTimes", 1.0f);
        }

        public void doLingqu(byte iSort)
        {
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.XINSHOU_LIBAO_LINGQU);
            // The package number is sent as read from the slot name, 1 to 4.
            bitStream.WriteByte(iSort);
            AppFacade._netWorkManager.Send(bitStream);
        }

        public void initByQiandao()
        {
            // Sets the title and shows the daily view, hiding the package view; initByLibao does
            // the reverse.
            transform.Find("back/Text").GetComponent<Text>().text="签到礼包";
            transform.Find("Image").gameObject.SetActive(true);
            transform.Find("Image1").gameObject.SetActive(false);
        }

        public void initByLibao()
        {
            transform.Find("back/Text").GetComponent<Text>().text="新手礼包";
            transform.Find("Image").gameObject.SetActive(false);
            transform.Find("Image1").gameObject.SetActive(true);
        }
    }
}
