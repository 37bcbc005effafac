/*
 * Shows a ranking panel with two tabs, friends and world, whose lists come from the server. Awake
 * registers ReceiveMessageDelegate with the network manager and wires the tabs. Turning a tab on
 * shows the top panel's loading and sends a rank request. The matching reply hides the loading, is
 * parsed into FriendRank or WorldRank, and rebuilds the scroll list. Each row and the fixed
 * rankSelf row use the same level-to-tier rules. OnDestroy removes the delegate, so replies keep
 * arriving until the panel is destroyed, which the back button does.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace AlvaTix
{
    public class RankManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and used for the loading overlay that is shown while a rank request is
        /// pending and hidden when its reply arrives.
        /// </summary>
        private TopPanelManager manager;

        /// <summary>
        /// The delegate is registered before the tabs are set up because turning on the first tab
        /// sends a request at once, and its reply must find the delegate.
        /// </summary>
        void Awake()
        {
            //注册消息事件
            AppFacade.netMgr.AddMessageDelegate(new LuaFramework.NetworkManager.ReceiveMessageDelegate(ReceiveMessageDelegate));
            // Must be found before the tab loop, because the first tab calls a send method that
            // uses manager for the loading overlay.
            manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();
            EventTriggerListener.Get(transform.Find("back").gameObject).onClick = doButton;
            Transform p1_toggle = transform.Find("Toggle");
            for (int i = 0; i < 2; i++)
            {
                // Children are named Toggle1 and Toggle2. doToggleButton reads the name after its
                // sixth character, so Toggle1 gives tag 1 (friends) and Toggle2 gives tag 2
                // (world).
                Transform toggleTras = p1_toggle.Find("Toggle" + (i + 1));
                Toggle toggle = toggleTras.GetComponent<Toggle>();
                // toggleTras is declared inside the loop, so each listener captures its own toggle
                // rather than the last one.
                toggle.onValueChanged.AddListener((bool value) =>
                {
                    doToggleButton(toggleTras.gameObject, value);
                });
                if (i == 0)
                {
                    // Setting isOn raises onValueChanged only when the value changes, so the
                    // direct call below still requests the friend list when the toggle was already
                    // on.
                    toggle.isOn = true;
                    doToggleButton(toggleTras.gameObject, true);
                }
            }
        }

        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Removes the delegate added in Awake so that messages arriving after the panel is gone
        /// are not sent to it.
        /// </summary>
        void OnDestroy()
        {
            //注销消息事件
            AppFacade.netMgr.DelMessageDelegate(new LuaFramework.NetworkManager.ReceiveMessageDelegate(ReceiveMessageDelegate));
        }

        /// <summary>
        /// 接收消息的回调函数
        /// </summary>
        /// <param name="bitStream"></param>
        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {

            if (bitStream != null)
            {
                int msgId = bitStream.MsgId;
                // Only the two rank replies are handled; any other message id is left untouched
                // and is not popped here.
                switch (msgId)
                {
                    case MessageIdentifiers.MessageHeader.RANK_FREND:
                        {
                            // Hides the loading shown by the matching send method before the list
                            // is rebuilt.
                            manager.doDeLoading();
                            FriendRank friendRank = new FriendRank();
                            friendRank.Analysis(bitStream);
                            UpdateFriendRankInfo(friendRank);
                            AppFacade.netMgr.popMsg(msgId);
                            break;
                        }
                    case MessageIdentifiers.MessageHeader.RANK_WORLD:
                        {
                            manager.doDeLoading();
                            WorldRank worldRank = new WorldRank();
                            worldRank.Analysis(bitStream);
                            UpdateWorldRankInfo(worldRank);
                            AppFacade.netMgr.popMsg(msgId);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// 按钮单击事件
        /// </summary>
        /// <param name="go"></param>
        private void doButton(GameObject go)
        {
            if (go.name.Equals("back"))
            {
                // Destroying the panel triggers OnDestroy, which unregisters the message delegate.
                Destroy(this.gameObject);
            }
        }

        /// <summary>
        /// toggle按钮的单击
        /// </summary>
        /// <param name="go"></param>
        /// <param name="value"></param>
        private void doToggleButton(GameObject go, bool value)
        {
            // Substring(6) drops the first six characters of the name, so Toggle2 gives 2; a name
            // without a number there would make byte.Parse throw.
            byte iTag = byte.Parse(go.name.Substring(6));
            // Only the tab that turns on sends a request; the tab turning off is ignored.
            if (value)
            {
                UpdateLayer(iTag);
            }
        }

        /// <summary>
        /// 刷新层
        /// </summary>
        private void UpdateLayer(byte iTag)
        {
            // Tag 1 is the friend tab; every other tag requests the world list.
            if (iTag == 1)
            {
                SendFriendRankTouSer();
            }
            else
            {
                SendWorldRankTouSer();
            }
        }

        /// <summary>
        /// 刷新好友排行榜界面
        /// </summary>
        /// <param name="friendRank"></param>
        public void UpdateFriendRankInfo(FriendRank friendRank)
        {
            RoleInfo roleInfo = AppDelegate.sharedApplication().homeManager.roleInfo;
            PanelManager uiPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager");

            // Destroy takes effect at the end of the frame, so childCount stays fixed during this
            // loop and every old row is removed; the new rows are added after it.
            for (int i = 0; i < transform.Find("sc/Viewport/Content").childCount; i++)
            {
                Destroy(transform.Find("sc/Viewport/Content").GetChild(i).gameObject);
            }

            // iNum sets how many rows are built and must not exceed the list's length. The entry's
            // position plus one is the rank shown.
            for (int i = 0; i < friendRank.iNum; i++)
            {
                RankItem rankItem = friendRank.arrFriendRankList[i];

                GameObject item = uiPanel.InitUIPrefebByName("Item_rank_item", transform.Find("sc/Viewport/Content"));
                UpdateRankItem(item, rankItem, i + 1);
                //判断玩家是不是自己
                if (rankItem.iPlayerId == roleInfo.playerId)
                {
                    // When the player appears in the friend list, the fixed rankSelf row copies
                    // that entry and its rank. Otherwise rankSelf keeps what it showed before.
                    GameObject rankSelfItem = transform.Find("rankSelf").gameObject;
                    UpdateRankItem(rankSelfItem, rankItem, i + 1);
                }
            }
            //宽为0，长为单个item长度*个数
            this.transform.Find("sc/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0, 59 * friendRank.iNum); 
            
        }
        /// <summary>
        /// Fills one row from a RankItem with the head sprite, the tier badge and text, an optional
        /// star count, the name and the rank. Ranks 1 to 3 are shown as pictures instead of digits.
        /// </summary>
        private void UpdateRankItem(GameObject item, RankItem rankItem, int num)
        {
            Sprite image = Resources.Load("images/head_" + rankItem.headId, typeof(Sprite)) as Sprite;
            int tempLv0;
            int tempLv1;
            int tempLv2;
            if (rankItem.iLv == 0)
            {
                tempLv0 = 1;
                tempLv1 = 0;
                tempLv2 = 0;
            }
            else
            {
                // Levels come in blocks of nine per tier and three per sub-tier. Level 10 gives
                // tier 2, sub-tier 0, and level 63 gives tier 7, sub-tier 2. Level 0 is handled
                // above as tier 1, sub-tier 0.
                tempLv0 = (rankItem.iLv - 1) / 9 + 1;
                tempLv1 = ((rankItem.iLv - 1) % 9) / 3;
                tempLv2 = ((rankItem.iLv - 1) % 9) % 3 + 1;
            }
            // From level 64 up, the badge stays at tier 7, sub-tier 2, and the levels above 60 are
            // shown as stars: level 64 shows ×4 and level 70 shows ×10.
            if (rankItem.iLv < 64)
            {
                Sprite lvImage = Resources.Load("images/duan_" + tempLv0, typeof(Sprite)) as Sprite;
                item.transform.Find("lv_image").GetComponent<Image>().sprite = lvImage;
                // tempLv0 runs from 1 to 7 here, so arrLvString needs at least seven entries and
                // lvTxt at least three.
                item.transform.Find("lv_text").GetComponent<Text>().text = Contans.arrLvString[tempLv0 - 1] + " " + Contans.lvTxt[tempLv1];
                item.transform.Find("star").gameObject.SetActive(false);
            }
            else
            {
                tempLv0 = 7;
                tempLv1 = 2;
                tempLv2 = rankItem.iLv - 60;
                Sprite lvImage = Resources.Load("images/duan_" + tempLv0, typeof(Sprite)) as Sprite;
                item.transform.Find("lv_image").GetComponent<Image>().sprite = lvImage;
                item.transform.Find("lv_text").GetComponent<Text>().text = Contans.arrLvString[tempLv0 - 1] + " " + Contans.lvTxt[tempLv1];
                item.transform.Find("star/starText").GetComponent<Text>().text = "×" + tempLv2;
                item.transform.Find("star").gameObject.SetActive(true);
            }
            item.transform.Find("headImage/head").GetComponent<Image>().sprite = image;
            item.transform.Find("name").GetComponent<Text>().text = rankItem.name;
            item.transform.Find("num_text").GetComponent<Text>().text = num.ToString();
            // Text is shown and the picture hidden by default. This resets a reused row such as
            // rankSelf before the top-three case below.
            item.transform.Find("num_text").gameObject.SetActive(true);
            item.transform.Find("num_pic").gameObject.SetActive(false);
            // Ranks 1, 2 and 3 load the pictures p_1 to p_3 and replace the number text with that
            // picture.
            if (num>0&&num<4)
            {
                Sprite num_image = Resources.Load("images/UI/UIDesign/p_" + num, typeof(Sprite)) as Sprite;
                item.transform.Find("num_pic").GetComponent<Image>().sprite = num_image;
                item.transform.Find("num_text").gameObject.SetActive(false);
                item.transform.Find("num_pic").gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 刷新世界排行榜界面
        /// </summary>
        /// <param name="worldRank"></param>
        public void UpdateWorldRankInfo(WorldRank worldRank)
        {
            RoleInfo roleInfo = AppDelegate.sharedApplication().homeManager.roleInfo;
            PanelManager uiPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager");

                  
            // Old rows are cleared the same way as in the friend view; the deferred Destroy keeps
            // childCount stable during the loop.
            for (int i = 0; i < transform.Find("sc/Viewport/Content").childCount; i++)
            {
                Destroy(transform.Find("sc/Viewport/Content").GetChild(i).gameObject);
            }

            // Unlike the friend view, rows are not matched against the player. rankSelf is filled
            // from roleInfo and myRank below.
            for (int i = 0; i < worldRank.iNum; i++)
            {
                RankItem rankItem = worldRank.arrWorldRankList[i];

                GameObject item = uiPanel.InitUIPrefebByName("Item_rank_item", transform.Find("sc/Viewport/Content"));
                UpdateRankItem(item, rankItem, i + 1);
            }
            //宽为0，长为单个item长度*个数
            this.transform.Find("sc/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0, 59 * worldRank.iNum);            

            //设置自己的头像框
            GameObject rankSelfItem = transform.Find("rankSelf").gameObject;

            Sprite selfImage = Resources.Load("images/head_" + roleInfo.headId, typeof(Sprite)) as Sprite;
            int tempLv0;
            int tempLv1;
            int tempLv2;
            // Uses the same level-to-tier rules as UpdateRankItem, applied to the player's own
            // level from roleInfo.
            if (roleInfo.lv == 0)
            {
                tempLv0 = 1;
                tempLv1 = 0;
                tempLv2 = 0;
            }
            else
            {
                tempLv0 = (roleInfo.lv - 1) / 9 + 1;
                tempLv1 = ((roleInfo.lv - 1) % 9) / 3;
                tempLv2 = ((roleInfo.lv - 1) % 9) % 3 + 1;
            }
            if (roleInfo.lv < 64)
            {
                Sprite lvImage = Resources.Load("images/duan_" + tempLv0, typeof(Sprite)) as Sprite;
                rankSelfItem.transform.Find("lv_image").GetComponent<Image>().sprite = lvImage;
                rankSelfItem.transform.Find("lv_text").GetComponent<Text>().text = Contans.arrLvString[tempLv0 - 1] + " " + Contans.lvTxt[tempLv1];
                rankSelfItem.transform.Find("star").gameObject.SetActive(false);
            }
            else
            {
                tempLv0 = 7;
                tempLv1 = 2;
                tempLv2 = roleInfo.lv - 60;
                Sprite lvImage = Resources.Load("images/duan_" + tempLv0, typeof(Sprite)) as Sprite;
                rankSelfItem.transform.Find("lv_image").GetComponent<Image>().sprite = lvImage;
                rankSelfItem.transform.Find("lv_text").GetComponent<Text>().text = Contans.arrLvString[tempLv0 - 1] + " " + Contans.lvTxt[tempLv1];
                rankSelfItem.transform.Find("star/starText").GetComponent<Text>().text = "×" + tempLv2;
                rankSelfItem.transform.Find("star").gameObject.SetActive(true);
            }
            rankSelfItem.transform.Find("headImage/head").GetComponent<Image>().sprite = selfImage;
            rankSelfItem.transform.Find("name").GetComponent<Text>().text = roleInfo.name;
           
            rankSelfItem.transform.Find("num_text").GetComponent<Text>().text = worldRank.myRank.ToString();
            rankSelfItem.transform.Find("num_text").gameObject.SetActive(true);
            rankSelfItem.transform.Find("num_pic").gameObject.SetActive(false);

            // myRank is unsigned. A rank of 0 shows a dash, ranks above 5000 show 5000+, and ranks
            // 1 to 3 show a picture. Any other rank keeps the plain number set above.
            uint iNum = worldRank.myRank;
            //设置排名小于三、为0、大于5000的单独显示
            if (iNum > 0 && iNum < 4)
            {
                Sprite num_image = Resources.Load("images/UI/UIDesign/p_" + iNum, typeof(Sprite)) as Sprite;
                rankSelfItem.transform.Find("num_pic").GetComponent<Image>().sprite = num_image;
                rankSelfItem.transform.Find("num_text").gameObject.SetActive(false);
                rankSelfItem.transform.Find("num_pic").gameObject.SetActive(true);
            }
            else if (iNum == 0)
            {
                rankSelfItem.transform.Find("num_text").GetComponent<Text>().text = "-";
            }
            else if (iNum > 5000)
            {
                rankSelfItem.transform.Find("num_text").GetComponent<Text>().text = "5000+";
            }
        }

     
        //发送12000世界排行榜消息
        public void SendWorldRankTouSer()
        {
            Debug.Log("发送了12000");
            //显示loading
            manager.doAddLoading();

            // The request carries only the message header. Its reply reaches
            // ReceiveMessageDelegate, which hides the loading shown just before.
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.RANK_WORLD);
            AppFacade._netWorkManager.Send(bitStream);
        }


        //发送12001好友排行榜消息
        public void SendFriendRankTouSer()
        {
            Debug.Log("发送了12001");
            //显示loading
            manager.doAddLoading();
            // This is the same header-only request as the world list, but with the friend-rank
            // header.
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.RANK_FREND);
            AppFacade._netWorkManager.Send(bitStream);
        }
    }
}
