/*
 * Handles friend requests sent from a result panel. subAddFriend shows the loading indicator,
 * remembers the clicked button and sends FRIEND_APPLY with the target id. When
 * SYS_FRIEND_APPLY_REPLY arrives, the handler hides the loading indicator, shows a notice and
 * hides the remembered button. The message delegate is added in Awake and removed in OnDestroy, so
 * the network manager stops calling this panel once it is gone.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace AlvaTix
{
    using LuaFramework;

    public class SingleResult : MonoBehaviour
    {
        Transform m_trans;

        List<ResultInfo> list;
        private TopPanelManager manager;
        /// <summary>
        /// Holds the clicked add-friend button from the send until the reply arrives, then is
        /// cleared.
        /// </summary>
        private Transform buttonClick;
        void Awake()
        {
            manager = AppDelegate.sharedApplication().homeManager.transform.Find("Canvas/TopPanel").GetComponent<TopPanelManager>();
            AppFacade.netMgr.AddMessageDelegate(ReceiveMessageDelegate);
        }

        void OnDestroy()
        {
            AppFacade.netMgr.DelMessageDelegate(ReceiveMessageDelegate);
        }

        void Update()
        {
        }

        public void Init(List<ResultInfo> result)
        {
        }
        private void WriteInfo(Transform bar, ResultInfo info, int index = 0)
        {
        }
        private bool IfPlayer(ResultInfo info)
        {
            return false;
        }
        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {
            if (bitStream != null)
            {
                int iMsgId = bitStream.MsgId;
                switch (iMsgId)
                {
                    //申请添加好友消息
                    case MessageIdentifiers.MessageHeader.SYS_FRIEND_APPLY_REPLY:
                        // Reads the one-byte reply payload; the notice is shown whatever its
                        // value.
                        bitStream.ReadByte();
                        manager.doDeLoading();
                        addFriendDone();
                        AppFacade.netMgr.popMsg(iMsgId);
                        break;
                }
            }
        }

        private void subAddFriend(uint iId, Transform b)
        {
            manager.doAddLoading();
            buttonClick = b;
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.FRIEND_APPLY);
            bitStream.WriteUInt(iId);
            AppFacade.netMgr.Send(bitStream);
        }

        private void addFriendDone()
        {
            InfoBar.Set("已发送好友申请！", null, 1.5f);
            // Needs buttonClick to have been set by subAddFriend before the reply comes in.
            buttonClick.gameObject.SetActive(false);
            buttonClick = null;
        }
    }
}
