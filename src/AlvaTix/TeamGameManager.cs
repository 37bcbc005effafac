/*
 * Runs the team-room panel as a Unity component. Awake registers a network callback, wires button
 * and toggle clicks, hides locked roles and requests the friend list. Each user action, such as
 * inviting, quitting, chatting, changing role, getting ready, kicking or starting a match, builds
 * a NetBitStream under one message header and sends it. Server replies come back through
 * ReceiveMessageDelegate, which reads the fields in a fixed order, updates the shared state
 * (arrTeamInfo, friendList, roomMsgList, iTeamId, stMatch) and redraws the UI. Senders that call
 * doAddLoading rely on the matching reply handler calling doDeLoading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 组队游戏管理
/// </summary>
namespace AlvaTix
{
    /// <summary>
    /// Every child lookup goes by a fixed path under this transform, so the prefab must contain
    /// objects named start, back, send, ready, kuaijie, kuaijieInfo/kj1-4, Info/tx0-2, friendList,
    /// Liaotian, InputField and the ten role toggles.
    /// </summary>
    public class TeamGameManager : MonoBehaviour
    {
        //顶部管理
        TopPanelManager manager;

        //好友列表
        FriendList friendList;

        //房间内成员
        List<RoomItem> arrTeamInfo;
        /// <summary>
        /// Filled from the uint carried in a TEAM_GAME_APPLY_SEND reply.
        /// </summary>
        public uint iTeamId;

        //队长
        bool bCaptain = false;

        //匹配等待中
        bool stMatch = false;
        /// <summary>
        /// Reset to zero each time matching starts.
        /// </summary>
        float matchTimer = 0;
        Text matchText;

        //创建者ID
        uint iCreatePlayerId;

        //房间聊天信息
        List<RoomMsgInfo> roomMsgList;

        /// <summary>
        /// The delegate is registered before getFriendList runs at the end, so the FRIEND_LIST
        /// reply to that request is already caught. The TopPanel lookup must also come first,
        /// because the loading calls below use it.
        /// </summary>
        void Awake()
        {
            //初始化消息
            AppFacade.netMgr.AddMessageDelegate(ReceiveMessageDelegate);

            //得到顶部实例
            manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();

            // All three buttons share doButton, which picks the action from the clicked object's
            // name.
            EventTriggerListener.Get(transform.Find("start").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("back").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("send").gameObject).onClick = doButton;

            roomMsgList = new List<RoomMsgInfo>();

            // Toggle1 to Toggle10 are the role choices. The toggle local is declared inside the
            // loop, so each listener captures its own object.
            for (int i = 0; i < 10; i++)
            {
                GameObject toggle = transform.Find("ScrollView/Viewport/Content/Toggle/Toggle" + (i+1)).gameObject;
                toggle.GetComponent<Toggle>().onValueChanged.AddListener((value) => { doToggleButton(toggle, value); });
            }

            // The kuaijie button opens the quick-phrase panel. Buttons kj1 to kj4 send arrKj[0] to
            // arrKj[3].
            EventTriggerListener.Get(transform.Find("kuaijie").gameObject).onClick = doButton;
            for (int i = 0; i < 4; i++)
            {
                EventTriggerListener.Get(transform.Find("kuaijieInfo/kj"+(i+1)).gameObject).onClick = doButton;
            }

            // Kick buttons are wired only for slots tx1 and tx2. Slot tx0 holds the first member,
            // and no kick button is set up for it.
            EventTriggerListener.Get(transform.Find("Info/tx"+1+"/ti").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("Info/tx" + 2 + "/ti").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("ready").gameObject).onClick = doButton;

            // Hides locked roles before any server reply arrives.
            updateAnchorInfo();

            getFriendList();
        }

        /// <summary>
        /// The toggle name gives the role number: "Toggle3" becomes Substring(6) = "3", which is 3.
        /// Byte.Parse throws if the name is not a number from 0 to 255.
        /// </summary>
        void doToggleButton(GameObject go,bool value) {
            byte iValue = Byte.Parse(go.name.Substring(6));

            // Only switching a toggle on sends a request. The event for the toggle switching off
            // is ignored.
            if (value)
            {
                doChgRole(iValue);
            }
        }

        void FixedUpdate()
        {
        }

        /// <summary>
        /// Unregisters the callback so replies are not delivered to a destroyed panel.
        /// </summary>
        void OnDestroy()
        {
            AppFacade.netMgr.DelMessageDelegate(ReceiveMessageDelegate);
        }

        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {
            // A null stream is ignored. Every handled case reads its fields in the order the
            // server wrote them, then calls popMsg with the id.
            if (bitStream == null)
            {
                return;
            }
            int iMsgId = bitStream.MsgId;
            switch (iMsgId)
            {
                case MessageIdentifiers.MessageHeader.FRIEND_LIST://得到好友列表
                    manager.doDeLoading();
                    // The parsed list is kept in friendList so it can be filtered again when the
                    // member list changes.
                    FriendList fl = new FriendList();
                    fl.Analysis(bitStream);
                    friendList = fl;
                    updateFriendList(fl);
                    transform.Find("friendList").gameObject.SetActive(true);
                    AppFacade.netMgr.popMsg(iMsgId);
                    break;
                case MessageIdentifiers.MessageHeader.TEAM_GAME_APPLY_SEND://加入房间ID
                    manager.doDeLoading();
                    iTeamId = bitStream.ReadUInt();
                    AppFacade.netMgr.popMsg(iMsgId);
                    break;
                case MessageIdentifiers.MessageHeader.TEAM_GAME_QUIT://开始比赛
                    manager.doDeLoading();
                    {
                        // 0 closes this panel through the top manager. Any other value only shows
                        // a reminder dialog.
                        byte iType = bitStream.ReadByte();
                        if (iType == 0)
                            manager.popPanel(gameObject);                        
                        else
                            manager.addRemindDialog("已开始比赛");
                    }
                    
                    AppFacade.netMgr.popMsg(iMsgId);
                    break;
                case MessageIdentifiers.MessageHeader.TEAM_GAME_CHG_ROLE://得到房间成员列表
                    manager.doDeLoading();
                    // The reply layout is the creator id, a member count byte, then for each
                    // member a uint id, a name string, a role byte, a ushort level and a ready
                    // byte.
                    iCreatePlayerId = bitStream.ReadUInt();
                    byte iPayerNum = bitStream.ReadByte();
                    // The list is replaced only when the count is above zero. With a count of 0,
                    // the previous arrTeamInfo stays as it was.
                    if (iPayerNum > 0)
                    {
                        arrTeamInfo = new List<RoomItem>();
                    }
                    for (int i = 0; i < iPayerNum; i++)
                    {
                        RoomItem ri = new RoomItem();
                        ri.iPlayerId = bitStream.ReadUInt();
                        ri.name = bitStream.ReadString();
                        ri.iSelect = bitStream.ReadByte();
                        ri.iLv = bitStream.ReadUShort();
                        ri.bReady = bitStream.ReadByte();
                        arrTeamInfo.Add(ri);
                    }

                    // Slots are redrawn first. The friend list is then filtered again, so anyone
                    // now in the room drops off the invite list.
                    updateRoomList();

                    updateFriendList(friendList);

                    AppFacade.netMgr.popMsg(iMsgId);
    
                    break;
                case MessageIdentifiers.MessageHeader.TEAM_GAME_BEGIN://开始匹配
                    manager.doDeLoading();
                    // 0 enters the matching state and 3 leaves it. Any other value only clears the
                    // loading indicator.
                    byte iMatching = bitStream.ReadByte();
                    if (iMatching == 0)
                    {
                        Matching();
                    }
                    else if (iMatching == 3)
                    {
                        EndMatching();
                    }
                    AppFacade.netMgr.popMsg(iMsgId);
                    break;
                case MessageIdentifiers.MessageHeader.TEAM_GAME_MSG:
                    manager.doDeLoading();
                    // Each chat line is appended to roomMsgList, and the whole chat view is
                    // rebuilt from it.
                    RoomMsgInfo rmi = new RoomMsgInfo();
                    rmi.iPlayerId = bitStream.ReadUInt();
                    rmi.sName = bitStream.ReadString();
                    rmi.sInfo = bitStream.ReadString();
                    roomMsgList.Add(rmi);
                    updateRoomMsgInfo();
                    AppFacade.netMgr.popMsg(iMsgId);
                    break;
                default:
                    // An expel reply carries the removed player's id. The panel closes only if
                    // that id is the local player's. Otherwise only the loading indicator is
                    // cleared.
                    if (iMsgId == MessageIdentifiers.MessageHeader.TEAM_GAME_EXPEL_TEAM_PLAYER)
                    {
                        manager.doDeLoading();
                        if (bitStream.ReadUInt() == AppDelegate.sharedApplication().homeManager.roleInfo.playerId)
                        {
                            //离开游戏啊
                            manager.popPanel(gameObject);
                        }                        
                        AppFacade.netMgr.popMsg(iMsgId);
                    }
                    break;
            }
        }

        /// <summary>
        /// 虚拟按钮
        /// </summary>
        /// <param name="go"></param>
        void doButton(GameObject go)
        {
            // While stMatch is true, every click routed here is dropped, including back.
            if (stMatch)//匹配中，啥也不干
            {
                return;
            }
            if (go.name.Equals("back"))
            {
                doQuit();
            }
            else if (go.name.Equals("jia"))
            {//点击 + 会出现好友列表
                getFriendList();
            }
            else if (go.name.Equals("close"))
            {
                transform.Find("friendList").gameObject.SetActive(false);
            }
            else if (go.name.Equals("apply"))
            {
                // A friend row is named "friendItemN". Substring(10) gives N, and minus 1 gives
                // the arrFriend index, so "friendItem4" maps to arrFriend[3].
                int tag = int.Parse(go.transform.parent.name.Substring(10))-1;
                Debug.LogError("当前Itag" + friendList.arrFriend[tag].iPlayerId);
                doSubApply(friendList.arrFriend[tag].iPlayerId);
            }
            else if (go.name.Equals("start"))
            {
                //检查是否都准备了
                bool bReady = true;
                // Starts at 1, so slot 0, the first member, is never checked. A room with one
                // member always passes.
                for (int i = 1; i < arrTeamInfo.Count; i++)
                {
                    if (arrTeamInfo[i].bReady == 0)
                    {
                        bReady = false;
                    }
                }
                if (!bReady) {
                    manager.addRemindDialog("所有玩家就绪才能开启游戏");
                    return;
                }
                doStartMatch();                
            }
            else if (go.name.Equals("send"))
            {
                string s = transform.Find("InputField").GetComponent<InputField>().text;
                // Empty input is not sent. The input field is not cleared here.
                if (!s.Equals(""))
                {
                    doSendInfo(s);
                }
            }
            else if (go.name.Equals("kuaijie")) {
                transform.Find("kuaijieInfo").gameObject.SetActive(!transform.Find("kuaijieInfo").gameObject.activeSelf);
            }
            else if (go.name.IndexOf("kj") != -1) {
                transform.Find("kuaijieInfo").gameObject.SetActive(false);
                int iTag = int.Parse(go.transform.name.Substring(2));
                doSendInfo(arrKj[iTag-1]);
            }
            else if (go.name.IndexOf("ti") != -1)
            {
                // The kick button's parent is "txN". Substring(2) gives N, which indexes
                // arrTeamInfo directly, so tx2 kicks arrTeamInfo[2].
                int iTag = int.Parse(go.transform.parent.name.Substring(2));
                doTichu(arrTeamInfo[iTag].iPlayerId);
            }
            else if (go.name.Equals("ready")) {
                doSendReady();
            }
        }

        /// <summary>
        /// 获得好友列表
        /// </summary>
        public void getFriendList()
        {
            // The FRIEND_LIST reply clears this loading indicator and shows the friendList panel.
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.FRIEND_LIST);
            AppFacade.netMgr.Send(bitStream);
        }

        /// <summary>
        /// 发送好友邀请
        /// </summary>
        public void doSubApply(uint iId)
        {
            // No loading indicator is added here, yet the reply handler still calls doDeLoading.
            Debug.LogError("发送了邀请");
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.TEAM_GAME_APPLY_SEND);
            bitStream.WriteUInt(iId);
            AppFacade.netMgr.Send(bitStream);
        }

        /// <summary>
        /// 退出房间
        /// </summary>
        public void doQuit() {
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.TEAM_GAME_QUIT);
            AppFacade.netMgr.Send(bitStream);
        }

        /// <summary>
        /// 发送聊天消息
        /// </summary>
        /// <param name="s"></param>
        public void doSendInfo(string s) {
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.TEAM_GAME_MSG);
            bitStream.WriteString(s);
            AppFacade.netMgr.Send(bitStream);
        }

        /// <summary>
        /// 更新编辑信息，
        /// </summary>
        public void updateTeamInfo(string name, int selectIndex)
        {
            // Uses the paths tx0/... and textures/ren_, not the Info/txN and images/UI/ren_ paths
            // used by updateRoomList. It also marks this client as captain, which lets EndMatching
            // show start again.
            transform.Find("tx0/self_name").gameObject.GetComponent<Text>().text = name;
            Sprite sp = Resources.Load("textures/ren_"+selectIndex, typeof(Sprite)) as Sprite;
            transform.Find("tx0/img").gameObject.GetComponent<Image>().sprite = sp;
            transform.Find("start").gameObject.SetActive(true);
            bCaptain = true;
        }

        /// <summary>
        /// 更新好友列表消息
        /// </summary>
        public void updateFriendList(FriendList friendList)
        {
            // friendList is null until the first FRIEND_LIST reply, and a member-list reply can
            // arrive before that.
            if (friendList == null)
            {
                return;
            }
            if (friendList.iNum == 0)
            {
                //显示 似乎没有好友了呢    
                transform.Find("friendList/remind").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("friendList/remind").gameObject.SetActive(false);
            }

            // Destroy runs at the end of the frame, so childCount does not shrink during the loop
            // and every old row is removed.
            for (int i = 0; i < transform.Find("friendList/ScrollRect/Viewport/Content").childCount; i++)
            {
                Destroy(transform.Find("friendList/ScrollRect/Viewport/Content").GetChild(i).gameObject);
            }

            Debug.LogError("xxxx" + friendList.iNum);

            PanelManager panelMgr = AppFacade.Instance.GetManager<PanelManager>("PanelManager");
            for (int i = 0; i < friendList.iNum; i++)
            {
                // Only entries with isOn equal to 1 that are not already room members get a row.
                if (friendList.arrFriend[i].isOn == 1)
                {
                    bool notInRoom = true;

                    for (int j = 0; arrTeamInfo != null && j < arrTeamInfo.Count; j++)
                    {
                        if (arrTeamInfo[j].iPlayerId == friendList.arrFriend[i].iPlayerId)
                        {
                            notInRoom = false;
                        }
                    }

                    if (notInRoom)
                    {
                        GameObject room = panelMgr.InitUIPrefebByName("Item_game_friend_item", transform.Find("friendList/ScrollRect/Viewport/Content"));
                        room.transform.Find("name").gameObject.GetComponent<Text>().text = friendList.arrFriend[i].name;
                        // The name uses the index in the full arrFriend list, not the visible
                        // position. The apply handler therefore resolves the right friend even
                        // when earlier entries were skipped.
                        room.name = "friendItem" + (i + 1);
                        Sprite headSprite = Resources.Load("images/head_" + friendList.arrFriend[i].headId,typeof(Sprite)) as Sprite;
                        // The badge is level / 12 + 1. Levels 0 to 11 give duan_1, and level 25
                        // gives 25/12 = 2, so duan_3.
                        Sprite lvSprite = Resources.Load("images/duan_" + (friendList.arrFriend[i].iLv / 12 + 1),typeof(Sprite)) as Sprite;

                        room.transform.Find("head/img").GetComponent<Image>().sprite = headSprite;
                        room.transform.Find("lv").GetComponent<Image>().sprite = lvSprite;
                        // The listener captures this row's room object and sends its apply button
                        // to doButton.
                        room.transform.Find("apply").GetComponent<Button>().onClick.AddListener(() => { doButton(room.transform.Find("apply").gameObject);});
                    }
                }
            }
            // Height is 84 per entry in iNum, counting friends that were filtered out, so the
            // scroll area can be taller than the visible rows.
            transform.Find("friendList/ScrollRect/Viewport/Content").gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 84 * friendList.iNum);
        }

        /// <summary>
        /// 更新房间列表
        /// </summary>
        public void updateRoomList()
        {           
            AppDelegate app = AppDelegate.sharedApplication();
            // Slots tx0 to tx2 show arrTeamInfo[0] to [2]. Slots with no member are blanked, so
            // members who left disappear.
            for (int i = 0; i < 3; i++)//先将所有都隐藏 全部更新一遍时
            {
                if (i < arrTeamInfo.Count)//该位置有人
                {
                    transform.Find("Info/tx" + (i) + "/self_name").gameObject.GetComponent<Text>().text = arrTeamInfo[i].name;
                    transform.Find("Info/tx" + (i) + "/self_name").gameObject.SetActive(true);
                    Sprite sp = Resources.Load("images/UI/ren_" + arrTeamInfo[i].iSelect, typeof(Sprite)) as Sprite;
                    transform.Find("Info/tx" + (i) + "/img").gameObject.GetComponent<Image>().sprite = sp;
                    transform.Find("Info/tx" + (i) + "/img").gameObject.SetActive(true);
                    // Kick buttons appear on slots 1 and 2 only when the local player is the
                    // creator. The slot 0 kick button is left unchanged.
                    if (iCreatePlayerId == app.homeManager.roleInfo.playerId && i > 0)
                    {
                        transform.Find("Info/tx" + (i) + "/ti").gameObject.SetActive(true);
                    }
                    else if (i > 0)
                        transform.Find("Info/tx" + (i) + "/ti").gameObject.SetActive(false);
                    
                }
                else//没人
                {
                    transform.Find("Info/tx" + (i) + "/self_name").gameObject.GetComponent<Text>().text = "";
                    transform.Find("Info/tx" + (i) + "/img").gameObject.SetActive(false);
                    transform.Find("Info/tx" + (i) + "/self_name").gameObject.SetActive(false);
                    transform.Find("Info/tx" + (i) + "/ok").gameObject.SetActive(false);
                    transform.Find("Info/tx" + (i) + "/ti").gameObject.SetActive(false);
                }

                // In the local player's slot, start is shown for the creator. Everyone else gets
                // ready, which stays visible until their ready byte is 1.
                if (i < arrTeamInfo.Count)
                {
                    if (arrTeamInfo[i].iPlayerId == app.homeManager.roleInfo.playerId)
                    {
                        if (iCreatePlayerId == arrTeamInfo[i].iPlayerId)
                        {
                            transform.Find("start").gameObject.SetActive(true);
                            transform.Find("ready").gameObject.SetActive(false);
                        }
                        else {
                            transform.Find("start").gameObject.SetActive(false);
                            if (arrTeamInfo[i].bReady == 1)
                            {
                                transform.Find("ready").gameObject.SetActive(false);
                            }
                            else {
                                transform.Find("ready").gameObject.SetActive(true);
                            }
                        }
                    }

                    // The ok mark follows the ready byte for slots 1 and 2 only. Slot 0's mark is
                    // touched only when that slot is empty.
                    if (i != 0)
                    {
                        if (arrTeamInfo[i].bReady == 1)
                    {
                            transform.Find("Info/tx" + (i) + "/ok").gameObject.SetActive(true);
                    } else {
                            transform.Find("Info/tx" + (i) + "/ok").gameObject.SetActive(false);
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// 开始匹配
        /// </summary>
        public void doStartMatch()
        {
            // The current gametype is sent as a single byte. showJoinGame is called right after
            // sending, without waiting for the TEAM_GAME_BEGIN reply.
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.TEAM_GAME_BEGIN);
            Debug.LogError("进入了这里当前哪个模式" + AppDelegate.sharedApplication().gametype);
            bitStream.WriteByte(AppDelegate.sharedApplication().gametype);
            AppFacade.netMgr.Send(bitStream);

            AppDelegate.sharedApplication().homeManager.showJoinGame();
        }

        /// <summary>
        /// 更换人物
        /// </summary>
        /// <param name="iNum"></param>
        public void doChgRole(byte iNum) {
            // The reply to this request is the full member list, which redraws every slot,
            // including this player's new role.
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.TEAM_GAME_CHG_ROLE);
            bitStream.WriteByte(iNum);
            AppFacade.netMgr.Send(bitStream);
        }

        /// <summary>
        /// 等待开始匹配
        /// </summary>
        private void Matching()
        {
            // Setting stMatch blocks all doButton actions until EndMatching clears it.
            stMatch = true;
            matchTimer = 0;
        }
        /// <summary>
        /// 取消匹配，进入房间
        /// </summary>
        private void EndMatching()
        {
            Debug.Log("end");
            stMatch = false;
            // Start comes back only if bCaptain was set by updateTeamInfo. Otherwise it stays in
            // whatever state it had.
            transform.Find("matching").gameObject.SetActive(false);
            if (bCaptain)
            {
                transform.Find("start").gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Indices 0 to 3 are the phrases behind buttons kj1 to kj4.
        /// </summary>
        public static string[] arrKj = new string[] { "来个肉盾", "来个输出", "快点开始吧,我好急", "我们最强" };

        /// <summary>
        /// No loading indicator is added. The local panel reacts only to the
        /// TEAM_GAME_EXPEL_TEAM_PLAYER message that comes back.
        /// </summary>
        void doTichu(uint iPlayerId) {
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.TEAM_GAME_EXPEL_TEAM_PLAYER);
            bitStream.WriteUInt(iPlayerId);
            AppFacade.netMgr.Send(bitStream);
        }

        /// <summary>
        /// 准备
        /// </summary>
        void doSendReady()
        {
            // The server's answer is expected to be a new member list, in which this player's
            // ready byte flips the ready button and ok mark.
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.TEAM_GAME_READY);
            AppFacade.netMgr.Send(bitStream);
        }


        /// <summary>
        /// 添加文字信息
        /// </summary>
        void updateRoomMsgInfo() {
            //清理
            for (int i = 0; i < transform.Find("Liaotian/Viewport/Content").childCount; i++)
            {
                // Destroy is deferred to the end of the frame, so the loop visits every old chat
                // line before any is removed.
                Destroy(transform.Find("Liaotian/Viewport/Content").GetChild(i).gameObject);
            }


            AppDelegate app = AppDelegate.sharedApplication();
            PanelManager panelMgr = AppFacade.Instance.GetManager<PanelManager>("PanelManager");
            // Lines are created newest first. Each also gets a y scale of -1, so the order seen on
            // screen depends on how the content container is oriented.
            for (int i = roomMsgList.Count - 1; i >= 0; i--)
            {
                RoomMsgInfo rmi = roomMsgList[i];
                GameObject msg = panelMgr.InitUIPrefebByName("Item_Message_info",transform.Find("Liaotian/Viewport/Content"));
                msg.GetComponent<Text>().text = rmi.sName + ":" + rmi.sInfo;
                msg.transform.localScale = new Vector3(1,-1,1);
                // The local player's own messages are shown in yellow, and all others in white.
                if (rmi.iPlayerId == app.homeManager.roleInfo.playerId)
                {
                    msg.GetComponent<Text>().color = Color.yellow;
                }
                else {
                    msg.GetComponent<Text>().color = Color.white;
                }
            }
            // Height is 30 per message. With 5 messages the content is 150 high.
            transform.Find("Liaotian/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0,30*roomMsgList.Count);
        }
        /// <summary>
        /// Shows Toggle(i+1) only when arrRoleLock[i] is not zero, for i from 0 to 9, so the role
        /// array must have at least ten entries. Height is 90 per visible toggle: 4 unlocked roles
        /// give 360.
        /// </summary>
        void updateAnchorInfo() {
            //最高为10
            int iCheckNum = 0;
            RoleInfo role = AppDelegate.sharedApplication().homeManager.roleInfo;
            for (int i = 0; i < 10; i++)
            {
                Transform selectTranform = transform.Find("ScrollView/Viewport/Content/Toggle/Toggle" + (i + 1));
                if (role.arrRoleLock[i] == 0)
                {
                    selectTranform.gameObject.SetActive(false);
                }
                else {
                    selectTranform.gameObject.SetActive(true);
                    iCheckNum++;
                }
            }
            transform.Find("ScrollView/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0,iCheckNum*90);
         }
    }

    /// <summary>
    /// 列表成员类
    /// </summary>
    public class RoomItem
    {
        /// <summary>
        /// Compared with the local player's id to find the local slot and decide the start and
        /// ready buttons.
        /// </summary>
        public uint iPlayerId;
        public string name;
        /// <summary>
        /// Role index appended to the ren_ sprite path for the slot image.
        /// </summary>
        public byte iSelect;
        public ushort iLv;
        /// <summary>
        /// 1 means ready. Any other value is treated as not ready by the ok mark and the ready
        /// button, while the start check blocks only on 0.
        /// </summary>
        public byte bReady;
        public byte iSelectSkinId;
    }

    /// <summary>
    /// 房间聊天文字信息
    /// </summary>
    public class RoomMsgInfo {
        /// <summary>
        /// Compared with the local player's id to color that player's own lines.
        /// </summary>
        public uint iPlayerId;
        public string sName;
        public string sInfo;
    }
}
