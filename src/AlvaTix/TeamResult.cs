/*
 * Drives a team match result screen. Awake wires the confirm buttons and nine add-friend buttons,
 * caches the top panel manager and registers a network message delegate, which OnDestroy removes.
 * An add-friend click maps the button's position to a playerId slot, shows loading and sends a
 * FRIEND_APPLY request; a SYS_FRIEND_APPLY_REPLY message clears the loading. SetAchieve is called
 * once per player and keeps, in achieveInfo, the leading candidate for each of six awards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LuaFramework;

namespace AlvaTix
{
    public class TeamResult : MonoBehaviour
    {
	    Transform m_trans;
		TopPanelManager manager;

        List<ResultInfo> left = new List<ResultInfo>();
        List<ResultInfo> right = new List<ResultInfo>();
		Transform buttonClick;
		/// <summary>
		/// Index order matches achieveInfo slots 0 to 5.
		/// </summary>
		string[] achieveName = new string[]{"MVP","得分狂","输出狂","肉盾","杀手","炮灰"};
        /// <summary>
        /// A null slot means no candidate yet, so the first info passed to SetAchieve fills every
        /// slot, except slot 0 when win is false.
        /// </summary>
        ResultInfo[] achieveInfo = new ResultInfo[6];

		/// <summary>
		/// Indexed by (row - 1) * 3 + (column - 1), giving slots 0 to 8 across a three by three
		/// grid.
		/// </summary>
		public uint[] playerId = new uint[9];

		int scoreLeft;
        int scoreRight;

        void Awake()
        {
            if(transform.Find("queding")!= null)
            {
                 EventTriggerListener.Get(transform.Find("queding").gameObject).onClick = doButton;
            }
            if(transform.Find("win/queding") != null)
            {
                 EventTriggerListener.Get(transform.Find("win/queding").gameObject).onClick = doButton;
            }
            if(transform.Find("lose/queding") != null)
            {
                 EventTriggerListener.Get(transform.Find("lose/queding").gameObject).onClick = doButton;
            }
            if(transform.Find("ScrollView") != null)
            {
                // Each i maps to Item(i/3+1)/item(i%3+1), e.g. i = 5 gives Item2/item3, matching
                // the slot formula in doAddHaoyou.
                for(int i = 0;i<9;i++)
                {
                     string path = "ScrollView/Viewport/Content/Item"+(i/3+1)+"/item"+(i%3+1)+"/add";
		        EventTriggerListener.Get(transform.Find(path).gameObject).onClick = doAddHaoyou;
                     
                }
            }

		manager = AppDelegate.sharedApplication().homeManager.transform.Find("Canvas/TopPanel").GetComponent<TopPanelManager>();

            // Paired with DelMessageDelegate in OnDestroy so the network manager stops calling
            // into a destroyed component.
            AppFacade.netMgr.AddMessageDelegate(ReceiveMessageDelegate);
           
        }

		void OnDestroy()
		{
			AppFacade.netMgr.DelMessageDelegate(ReceiveMessageDelegate);
		}

		void subAddFriend(uint iId)
		{
			// Loading stays up until ReceiveMessageDelegate handles SYS_FRIEND_APPLY_REPLY and
			// calls doDeLoading.
			manager.doAddLoading();
			NetBitStream bitStream = new NetBitStream();
			bitStream.BeginWrite(MessageIdentifiers.MessageHeader.FRIEND_APPLY);//请求加好友                    
			bitStream.WriteUInt(iId);
			AppFacade.netMgr.Send(bitStream);
		}


		public void doAddHaoyou(GameObject go)
		{
			// Substring(4, 1) reads the single digit after "item" or "Item", so only names with
			// digits 1 to 9 parse. For a button under Item3/item2 the slot is (3 - 1) * 3 + (2 -
			// 1) = 7.
			int column = int.Parse (go.transform.parent.name.Substring (4, 1));
			int slotIndex = (int.Parse (go.transform.parent.parent.name.Substring (4, 1)) - 1) * 3 + (column - 1); 
			// The button is hidden before the id check, so it disappears even when no request is
			// sent.
			go.gameObject.SetActive (false);
			// Ids at or above 2100000000 hide the button but send no request.
			if (playerId [slotIndex] < 2100000000) {
				subAddFriend (playerId [slotIndex]);
			}
		}


		public void doButton(GameObject go)
		{
			// "queding1" only hides LevelUpPanel. Any other confirm button calls
			// SendMailAndMissionRed and destroys the whole result object, which also runs
			// OnDestroy.
			if (go.name.Equals ("queding1")) {
				transform.Find("LevelUpPanel").gameObject.SetActive(false);
			} else {
                AppDelegate.sharedApplication().homeManager.SendMailAndMissionRed();
				Destroy (gameObject);
			}
		}

        public void Init(List<ResultInfo> result, byte ran1, byte ran2)
        {
        }

        void WriteInfo(Transform bar, ResultInfo info)
        {
        }

        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {
            if (bitStream != null)
            {
                int msgId = bitStream.MsgId;
                switch (msgId)
                {
                    case MessageIdentifiers.MessageHeader.SYS_FRIEND_APPLY_REPLY://同意玩家A的申请          通知玩家B
                        // The reply byte is read from the stream before loading is cleared and
                        // popMsg is called with the same id.
                        byte res = bitStream.ReadByte();
					manager.doDeLoading();
                        Debug.LogError("收到了添加回复");
					AppFacade.netMgr.popMsg(msgId);
                        break;
                    default:
                        break;

                }

            }
        }

		/// <summary>
		/// Expects buttonClick to be set before the call and clears it afterwards.
		/// </summary>
		void addFriendDone()
		{
			InfoBar.Set ("已发送好友申请！", null, 1.5f);
			buttonClick.gameObject.SetActive (false);
			buttonClick = null;
		}

        void SetAchieve(ResultInfo info, bool win)
        {
            if (win == true)
            {
                if (achieveInfo[0] == null)
                {
                    achieveInfo[0] = info;
                }
                else
                {
                    // Composite score is scores + kill * 100 - dead * 50, e.g. 300 scores, 2 kills
                    // and 1 death give 450. Because the test is >=, an equal composite goes to the
                    // later info.
                    int curScore = info.scores + info.kill * 100 - info.dead * 50;

                    int oldScore = achieveInfo[0].scores + achieveInfo[0].kill * 100 - achieveInfo[0].dead * 50;
                    if (curScore >= oldScore || (curScore == oldScore && info.scores > achieveInfo[0].scores))
                        achieveInfo[0] = info;
                }

            }

            if (achieveInfo[1] == null)
            {
                achieveInfo[1] = info;
            }
            else
            {
                // Strict < keeps the earlier holder on a tie.
                if (achieveInfo[1].scores < info.scores)
                    achieveInfo[1] = info;
            }


            if (achieveInfo[2] == null)
            {
                achieveInfo[2] = info;
            }
            else
            {
                // Ranks by damage, then kills, then scores.
                if (achieveInfo[2].damage < info.damage || (achieveInfo[2].damage == info.damage && (achieveInfo[2].kill < info.kill || (achieveInfo[2].kill == info.kill && achieveInfo[2].scores < info.scores))))
                    achieveInfo[2] = info;
            }


            if (achieveInfo[3] == null)
            {
                achieveInfo[3] = info;
            }
            else
            {
                // Ranks by most damage taken, then fewest deaths, then scores.
                if (achieveInfo[3].damaged < info.damaged || (achieveInfo[3].damaged == info.damaged && (achieveInfo[3].dead > info.dead || (achieveInfo[3].dead == info.dead && achieveInfo[3].scores < info.scores))))
                    achieveInfo[3] = info;
            }


            if (achieveInfo[4] == null)
            {
                achieveInfo[4] = info;
            }
            else
            {
                // Ranks by kills, then damage, then scores.
                if (achieveInfo[4].kill < info.kill || (achieveInfo[4].kill == info.kill && (achieveInfo[4].damage < info.damage || (achieveInfo[4].damage == info.damage && achieveInfo[4].scores < info.scores))))
                    achieveInfo[4] = info;
            }

            if (achieveInfo[5] == null)
            {
                achieveInfo[5] = info;
            }
            else
            {
                // Ranks by most deaths, then most damage taken, then scores.
                if (achieveInfo[5].dead < info.dead || (achieveInfo[5].dead == info.dead && (achieveInfo[5].damaged < info.damaged || (achieveInfo[5].damaged == info.damaged && achieveInfo[5].scores < info.scores))))
                    achieveInfo[5] = info;
            }
        }

        void ShowAchieve(byte ran1, byte ran2)
        {
        }
    }

}
