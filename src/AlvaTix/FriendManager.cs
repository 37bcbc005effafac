/*
 * Runs a friends panel with three layers: the friend list, incoming friend applications, and a
 * player search. Two toggles and an add button switch between them. Each user action becomes a
 * request packet sent through AppFacade.netMgr, always preceded by manager.doAddLoading.
 * ReceiveMessageDelegate handles the replies: it clears the loading state, parses a FriendList
 * into the matching field and rebuilds that layer's rows. Row buttons find their data by parsing
 * the index out of the row name, so each list field must still match the rows built from it.
 */
using LuaFramework;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
    public class FriendManager : MonoBehaviour
    {
       /// <summary>
       /// Last friend list received; updateFriendList builds Layer1 rows from it, and delete clicks
       /// index into it.
       /// </summary>
       public FriendList friendList;
        /// <summary>
        /// Last application list received; agree and unagree clicks index into it by row number.
        /// </summary>
        public FriendList friendListsq;
        /// <summary>
        /// Last search result; the add button on a Layer3 row reads the player id from this list.
        /// </summary>
        public FriendList friendListsearch;
        TopPanelManager manager;
        /// <summary>
        /// Player id held between the delete click and the confirming "sure" click, because the
        /// confirmation dialog is shared and carries no row reference.
        /// </summary>
        uint iDelId;
        void Awake()
        {
            // Needs a live object named "TopPanel" with a TopPanelManager, or every later manager
            // call fails.
            manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();
            // Paired with the removal in OnDestroy, which passes a delegate over the same instance
            // and method; such delegates compare equal.
            AppFacade.netMgr.AddMessageDelegate(new NetworkManager.ReceiveMessageDelegate(ReceiveMessageDelegate));
            // Wires Toggle1 and Toggle2. The toggle variable is declared inside the loop, so each
            // lambda captures its own toggle rather than the last one.
            for (int i = 0; i < 2; i++)
            {
                GameObject toggle = transform.Find("Toggle/Toggle" + (i + 1)).gameObject;
                toggle.GetComponent<Toggle>().onValueChanged.AddListener
                    (
                        (value) => {
                            doToggleButton(toggle, value);
                        }
                    );
            }

            // Every static button routes to doButton, which branches on the clicked object's name,
            // so these object names must stay unique within the panel.
            EventTriggerListener.Get(transform.Find("Layer3/Search").gameObject).onClick = this.doButton;
            EventTriggerListener.Get(transform.Find("back").gameObject).onClick = this.doButton;
            EventTriggerListener.Get(transform.Find("queren/xx/sure").gameObject).onClick = this.doButton;
            EventTriggerListener.Get(transform.Find("queren/xx/cancel").gameObject).onClick = this.doButton;
            EventTriggerListener.Get(transform.Find("Layer1/add_btn").gameObject).onClick = this.doButton;
            EventTriggerListener.Get(transform.Find("Layer3/add_back").gameObject).onClick = this.doButton;

            // Sets the application red dot from the count the manager already holds, before any
            // list has been fetched here.
            updateRemind();
        }

        // Update is called once per frame
        void Update()
        {

        }
        void updateRemind()
        {
            // Any non-zero iApplyRed shows the dot on the applications tab; ReceiveMessageDelegate
            // sets this value to 0 or 1 from the application count.
            if(manager.iApplyRed!=0)
            transform.Find("Toggle/Toggle2/point").gameObject.SetActive(true);
            else
            {
                transform.Find("Toggle/Toggle2/point").gameObject.SetActive(false);
            }
        }
        public void doButton(GameObject go)
        {
          
            if (go.name.Equals("back"))
            {
                manager.popPanel(this.gameObject);
            }
            else if (go.name.Equals("Search"))
            {
                Debug.LogError("进入了点击");
                // An empty search box sends nothing, so no loading indicator is started that would
                // wait for a reply.
                if (!transform.Find("Layer3/InputField").GetComponent<InputField>().text.Equals(""))
                {
                    doSubSearch(transform.Find("Layer3/InputField").GetComponent<InputField>().text);
                }
            }
            else if(go.name.Equals("delete"))
            {
                transform.Find("queren/xx/info").GetComponent<Text>().text = "确认删除好友？";
                transform.Find("queren").gameObject.SetActive(true);
                // Rows are named "friendItem" plus a 1-based index, and "friendItem" is 10
                // characters long. Substring(10) therefore leaves the number: "friendItem3" gives
                // 3, which selects arrFriend[2].
                int iNo = int.Parse((go.transform.parent).name.Substring(10));
                // Only records the target here; the delete request is sent later, from the "sure"
                // branch.
                iDelId = friendList.arrFriend[iNo - 1].iPlayerId;
            }else if(go.name.Equals("add"))
            {
                // Swaps the row's add button for the "ok" mark before any server reply arrives;
                // the FRIEND_APPLY reply does not change it back.
                go.transform.parent.Find("ok").gameObject.SetActive(true);
                go.gameObject.SetActive(false);
                int iNo = int.Parse((go.transform.parent).name.Substring(10));
                subAddFriend(friendListsearch.arrFriend[iNo - 1].iPlayerId);
            }else if(go.name.Equals("agree"))
            {
                int iNo = int.Parse((go.transform.parent).name.Substring(10));
                // The last argument is the accept flag written as one byte: 1 accepts, and the
                // unagree branch sends 0 to refuse.
                doSubAgree(friendListsq.arrFriend[iNo - 1].iPlayerId, 1);
            }
           else if (go.name.Equals("unagree"))
            {
                int iNo = int.Parse((go.transform.parent).name.Substring(10));
                doSubAgree(friendListsq.arrFriend[iNo - 1].iPlayerId,0);
            }
           else if (go.name.Equals("sure"))
            {
                // Uses the id stored by the earlier delete click. If no delete click came first,
                // the field still holds its default value.
                subDelFriend(iDelId);
                transform.Find("queren").gameObject.SetActive(false);
            }else if(go.name.Equals("cancel"))
            {
                transform.Find("queren").gameObject.SetActive(false);
            }else if(go.name.Equals("add_btn"))
            {
                transform.Find("Layer3").gameObject.SetActive(true);
            }else if(go.name.Equals("add_back"))
            {
                transform.Find("Layer3").gameObject.SetActive(false);
            }
        }

        void doToggleButton(GameObject go, bool value)
        {
            // Takes the last character of the toggle name as the layer number, so "Toggle2" maps
            // to "Layer2". This only works for single-digit names.
            int layerNum = int.Parse(go.name.Substring(go.name.Length-1, 1));
            if (value)
            {
                // Turning a tab on always refetches its list from the server. Turning it off only
                // hides the layer.
                if (layerNum == 1)
                {
                    getFriendList();
                }
                else if (layerNum == 2)
                {
                    getSqFriendList();
                }
                transform.Find("Layer" + layerNum).gameObject.SetActive(true);
            }
            else
            {
                transform.Find("Layer" + layerNum).gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Public entry point that refreshes the friend list through the same request the first tab
        /// uses.
        /// </summary>
        public void checkNeedInfo()
        {
            getFriendList();
        }



        /// <summary>
        /// 获取好友列表，字节流
        /// </summary>
        void getFriendList()
        {
            // Every request first raises the loading state. The matching doDeLoading happens in
            // ReceiveMessageDelegate when the reply arrives.
            manager.doAddLoading();
            NetBitStream m_bitStream = new NetBitStream();
            m_bitStream.BeginWrite(MessageIdentifiers.MessageHeader.FRIEND_LIST);
            AppFacade.netMgr.Send(m_bitStream);
        }

        /// <summary>
        /// 获取申请好友列表，字节流
        /// </summary>
        void getSqFriendList()
        {
            manager.doAddLoading();
            NetBitStream m_bitStream = new NetBitStream();
            m_bitStream.BeginWrite(MessageIdentifiers.MessageHeader.FRIEND_SQ_LIST);
            AppFacade.netMgr.Send(m_bitStream);
        }

        /// <summary>
        /// 删除好友,字节流
        /// </summary>
        void subDelFriend(uint iId)
        {
            manager.doAddLoading();
             NetBitStream m_bitStream = new NetBitStream();
            m_bitStream.BeginWrite(MessageIdentifiers.MessageHeader.FRIEND_UNLOCK);
            // The wire format is the header followed by the player id as an unsigned int; the
            // FRIEND_UNLOCK reply triggers a friend-list refetch.
            m_bitStream.WriteUInt(iId);
            AppFacade.netMgr.Send(m_bitStream);
        }

        /// <summary>
        /// 添加好友，字节流
        /// </summary>

        void subAddFriend(uint iId)
        {
            manager.doAddLoading();
             NetBitStream m_bitStream = new NetBitStream();
            m_bitStream.BeginWrite(MessageIdentifiers.MessageHeader.FRIEND_APPLY);
            m_bitStream.WriteUInt(iId);
            AppFacade.netMgr.Send(m_bitStream);

        }

        /// <summary>
        /// 搜索，字节流
        /// </summary>
        void doSubSearch(string name)
        {
            Debug.LogError("发送了搜索"+name);
            manager.doAddLoading();
            NetBitStream m_bitStream = new NetBitStream();
            m_bitStream.BeginWrite(MessageIdentifiers.MessageHeader.FRIEND_SEARCH);
            // Sends the raw input text. doButton has already made sure it is not empty.
            m_bitStream.WriteString(name);
            AppFacade.netMgr.Send(m_bitStream);
        }
        /// <summary>
        /// 同意添加好友，字节流
        /// </summary>
        void doSubAgree(uint iId,byte bOk)
        {
            manager.doAddLoading();
             NetBitStream m_bitStream = new NetBitStream();
            m_bitStream.BeginWrite(MessageIdentifiers.MessageHeader.FRIEND_AGREE);
            m_bitStream.WriteUInt(iId);
            // Layout: header, player id, then one byte set to 1 to accept or 0 to refuse.
            m_bitStream.WriteByte(bOk);
            AppFacade.netMgr.Send(m_bitStream);

        }

        void OnDestroy()
        {
            // Unregisters on destroy, so the network manager stops calling into a destroyed panel.
            AppFacade.netMgr.DelMessageDelegate(new NetworkManager.ReceiveMessageDelegate(ReceiveMessageDelegate));
        }

        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {
            // A null stream is ignored. Message ids not listed below fall through the switch
            // without being popped.
            if (bitStream != null)
            {
                int messageid = bitStream.MsgId;
                switch (messageid)
                {
                    case MessageIdentifiers.MessageHeader.FRIEND_LIST:
                        {
                            manager.doDeLoading();
                            FriendList data = new FriendList();
                            // Analysis reads the list from the stream. The new object replaces the
                            // field only after parsing, so rows are built from this reply alone.
                            data.Analysis(bitStream);
                            
                                friendList = data;
                               
                                updateFriendList();
                            AppFacade.netMgr.popMsg(messageid); 
                        }break;
                    case MessageIdentifiers.MessageHeader.FRIEND_SQ_LIST:
                        {
                            manager.doDeLoading();
                            FriendList data = new FriendList();
                            data.Analysis(bitStream);
                        
                                friendListsq = data;

                               
                                updateFriendShenQingList();
                            // The application count drives the red dot: 0 clears iApplyRed, any
                            // other count sets it to 1. The panel dot and the manager's own red
                            // points are then refreshed.
                            if (data.iNum==0) {
                                manager.iApplyRed = 0;
                            }
                            else
                            {
                                manager.iApplyRed = 1;
                            }
                            updateRemind();
                            manager.updateRedPoint();
                            AppFacade.netMgr.popMsg(messageid);
                        }break;
                    case MessageIdentifiers.MessageHeader.FRIEND_SEARCH:
                        {
                            Debug.LogError("收到了搜索");
                            manager.doDeLoading();
                            FriendList data = new FriendList();
                            data.Analysis(bitStream);
                         
                                friendListsearch = data;
                               
                                updateSearchList();
                            AppFacade.netMgr.popMsg(messageid);
                        }break;
                    case MessageIdentifiers.MessageHeader.FRIEND_AGREE:
                        {
                            byte iReuslt = bitStream.ReadByte();
                            manager.doDeLoading();
                            // A result byte of 0 clears the friend list and asks for it again. The
                            // refreshed rows arrive in a later FRIEND_LIST reply.
                            if (iReuslt == 0)
                            {
                                //传入空，背让其掉用重新获取
                                friendList = null;
                                getFriendList();
                            }
                            AppFacade.netMgr.popMsg(messageid);
                        }break;
                    case MessageIdentifiers.MessageHeader.FRIEND_YQ_AGREE:
                        {
                            byte iReuslt = bitStream.ReadByte();
                            manager.doDeLoading();
                            // Same pattern for the application list: a result of 0 clears it and
                            // requests a new FRIEND_SQ_LIST.
                            if (iReuslt == 0)
                            {
                                //传入空，背让其掉用重新获取
                                friendListsq = null;
                                getSqFriendList();
                            }
                            AppFacade.netMgr.popMsg(messageid);
                        }
                        break;
                    case MessageIdentifiers.MessageHeader.FRIEND_UNLOCK:
                        {
                            // The result byte is read but not checked; the friend list is
                            // refetched whatever the outcome.
                            bitStream.ReadByte();
                            manager.doDeLoading();
                            getFriendList();
                            AppFacade.netMgr.popMsg(messageid);
                        }break;
                    case MessageIdentifiers.MessageHeader.FRIEND_APPLY:
                        {
                            // The result is read only to consume it. The row already shows "ok"
                            // from the click, so only the loading state is cleared.
                            byte iReuslt = bitStream.ReadByte();

                            manager.doDeLoading();
                            AppFacade.netMgr.popMsg(messageid);
                        }break;

                }
            }
        }

        public void updateFriendList()
        {
            PanelManager panelManager;

            // Destroy takes effect at the end of the frame, so childCount and the child indices
            // stay stable while this loop runs.
            for (int i = 0; i < transform.Find("Layer1/ScrollView/Viewport/Content").childCount; i++)
            {
                GameObject.Destroy(transform.Find("Layer1/ScrollView/Viewport/Content").GetChild(i).gameObject);
            }
            panelManager = AppFacade.Instance.GetManager<PanelManager>("PanelManager");
            for (int i = 0; i < friendList.iNum; i++)
            {
                GameObject rDesk = panelManager.InitUIPrefebByName("Item_friend_item", transform.Find("Layer1/ScrollView/Viewport/Content"));
                rDesk.transform.Find("name").gameObject.GetComponent<Text>().text = friendList.arrFriend[i].name;
                // This 1-based name is what doButton parses back into an arrFriend index, so the
                // name and the list order must match.
                rDesk.name = "friendItem" + (i + 1);
                int iRank = friendList.arrFriend[i].iLv;
                rDesk.transform.Find("on").gameObject.SetActive(friendList.arrFriend[i].isOn == 1 ? true : false);
                int iLv = 0;
                if (iRank == 0)
                {
                    iLv = 1;
                }
                else
                {
                    int iTemp = iRank;
                    // Groups ranks in blocks of nine, with rank 0 treated as level 1. For example,
                    // rank 10 gives (9 / 9) + 1 = 2, and rank 63 gives (62 / 9) + 1 = 7.
                    iLv = ((iRank - 1) / 9) + 1;
                    int iTempx = (iRank - 1) % 9;
                    int iDui = iTempx / 3;
                    int iDoa = iTempx % 3;
                }
                // Caps the level at 7. Without the cap, rank 64 would give (63 / 9) + 1 = 8, and
                // there is no separate case above 7.
                if (iRank >= 64)
                {
                    iLv = 7;
                }


                // Head and level sprites are loaded by composed resource names. A missing resource
                // yields null, and the Image is then left with no sprite.
                Sprite headSprite = Resources.Load("images/head_" + (friendList.arrFriend[i].headId), typeof(Sprite)) as Sprite;
                Sprite lvSprite = Resources.Load("images/duan_" + (iLv), typeof(Sprite)) as Sprite;

                rDesk.transform.Find("head/img").GetComponent<Image>().sprite = headSprite;
                rDesk.transform.Find("lv").GetComponent<Image>().sprite = lvSprite;
                rDesk.transform.Find("delete").GetComponent<Button>().onClick.AddListener(() =>
                {
                    doButton(rDesk.transform.Find("delete").gameObject);
                });
            }
            // Rows are laid out two per line at 81 units each, so 5 friends give CeilToInt(2.5) =
            // 3 lines, or 243 in height.
            transform.Find("Layer1/ScrollView/Viewport/Content").gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 81 * Mathf.CeilToInt(friendList.iNum / 2f));
            // With an empty list, the remind text is shown in place of rows.
            if (friendList.iNum == 0)
            {
                transform.Find("Layer1/remind").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("Layer1/remind").gameObject.SetActive(false);
            }
        }

        public void updateFriendShenQingList()
        {
            PanelManager panelManager;

            for (int i = 0; i < transform.Find("Layer2/ScrollView/Viewport/Content").childCount; i++)
            {
                GameObject.Destroy(transform.Find("Layer2/ScrollView/Viewport/Content").GetChild(i).gameObject);
            }
            panelManager = AppFacade.Instance.GetManager<PanelManager>("PanelManager");
            for (int i = 0; i < friendListsq.iNum; i++)
            {
                GameObject rDesk = panelManager.InitUIPrefebByName("Item_friend_apply_item", transform.Find("Layer2/ScrollView/Viewport/Content"));
                rDesk.transform.Find("name").gameObject.GetComponent<Text>().text = friendListsq.arrFriend[i].name;
                // Shares the "friendItem" naming with the friend list, so the agree and unagree
                // handlers can parse the index into friendListsq the same way.
                rDesk.name = "friendItem" + (i + 1);
                rDesk.transform.Find("agree").GetComponent<Button>().onClick.AddListener(() =>
                {
                    doButton(rDesk.transform.Find("agree").gameObject);
                });
                rDesk.transform.Find("unagree").GetComponent<Button>().onClick.AddListener(() =>
                {
                    doButton(rDesk.transform.Find("unagree").gameObject);
                });
            }
            // Same height rule of two rows per line at 81 units, with the width fixed at 568
            // instead of 0.
            transform.Find("Layer2/ScrollView/Viewport/Content").gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(568, 81 * Mathf.CeilToInt(friendListsq.iNum / 2f));
            if (friendListsq.iNum == 0)
            {
                transform.Find("Layer2/remind").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("Layer2/remind").gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 更新搜索的列表
        /// </summary>
        public void updateSearchList()
        {
            PanelManager panelManager;

            for (int i = 0; i < transform.Find("Layer3/ScrollView/Viewport/Content").childCount; i++)
            {
                GameObject.Destroy(transform.Find("Layer3/ScrollView/Viewport/Content").GetChild(i).gameObject);
            }
            panelManager = AppFacade.Instance.GetManager<PanelManager>("PanelManager");
            Debug.LogError("----" + friendListsearch.iNum);
            for (int i = 0; i < friendListsearch.iNum; i++)
            {
                GameObject rDesk = panelManager.InitUIPrefebByName("Item_friend_search", transform.Find("Layer3/ScrollView/Viewport/Content"));
                rDesk.transform.Find("name").gameObject.GetComponent<Text>().text = friendListsearch.arrFriend[i].name;
               
                rDesk.name = "friendItem" + (i + 1);


                // An isOn value of exactly 1 shows the online marker; any other value hides it.
                rDesk.transform.Find("on").gameObject.SetActive(friendListsearch.arrFriend[i].isOn==1?true:false);

                int iRank = friendListsearch.arrFriend[i].iLv;
                int iLv = 0;
                if (iRank == 0)
                {
                    iLv = 1;
                }
                else
                {
                    int iTemp = iRank;
                    // Same nine-per-block level mapping as in the friend list, followed by the
                    // same cap at 7.
                    iLv = ((iRank - 1) / 9) + 1;
                    int iTempx = (iRank - 1) % 9;
                    int iDui = iTempx / 3;
                    int iDoa = iTempx % 3;

                }

                if (iRank >= 64)
                {
                    iLv = 7;
                }

                Sprite lvSprite = Resources.Load("images/duan_" + (iLv), typeof(Sprite)) as Sprite;
                Sprite headSprite = Resources.Load("images/head_" + (friendListsearch.arrFriend[i].headId), typeof(Sprite)) as Sprite;
                rDesk.transform.Find("head/img").GetComponent<Image>().sprite = headSprite;
                rDesk.transform.Find("lv").GetComponent<Image>().sprite = lvSprite;

                rDesk.transform.Find("add").GetComponent<Button>().onClick.AddListener(() =>
                {
                    doButton(rDesk.transform.Find("add").gameObject);
                });
            }
            // Sizes one line per result at 81 units, so 4 results give a height of 324. Unlike the
            // other two lists, no empty-list remind is toggled here.
            transform.Find("Layer3/ScrollView/Viewport/Content").gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 81 * Mathf.CeilToInt(friendListsearch.iNum));
        }
    }
}
