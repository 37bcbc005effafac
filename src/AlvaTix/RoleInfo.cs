/*
 * Holds a friend list decoded from a network bit stream, and a helper that fills it with generated
 * entries.
 */
using UnityEngine;

namespace AlvaTix
{
    public class FriendList
    {
        public byte iNum;

        public FriendItem[] arrFriend;

        /// <summary>
        /// Reads a one-byte count, then each friend's fields in a fixed order. The order must match
        /// the sender, and the byte count limits the list to 255 entries.
        /// </summary>
        public void Analysis(NetBitStream bitStream)
        {
            this.iNum = bitStream.ReadByte();
            this.arrFriend = new FriendItem[this.iNum];
            for (int i = 0; i < this.iNum; ++i)
            {
                FriendItem item = new FriendItem();
                item.iPlayerId = bitStream.ReadUInt();
                item.name = bitStream.ReadString();
                item.headId = bitStream.ReadByte();
                item.iLv = bitStream.ReadUShort();
                item.isOn = bitStream.ReadByte();

                this.arrFriend[i] = item;
            }
        }

        /// <summary>
        /// Fills twenty made-up friends with cycling head ids 1–5 and levels from 10 upward.
        /// </summary>
        public void test()
        {
            this.iNum = 20;
            this.arrFriend = new FriendItem[this.iNum];
            for (int i = 0; i < this.iNum; ++i)
            {
                FriendItem item = new FriendItem();
                item.iPlayerId = 1;
                item.name = "xxx" + i;
                item.headId = (byte)((i % 5) + 1);
                item.iLv = (byte)(10 + i);
                item.isOn = 1;

                this.arrFriend[i] = item;
            }
        }
    }

    /// <summary>
    /// One friend entry as read by Analysis.
    /// </summary>
    public class FriendItem
    {
        public uint iPlayerId;
        public string name;
        public byte headId;
        public ushort iLv;
        public byte isOn;
    }
}
