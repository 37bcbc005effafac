/*
 * Data holders for rooms and players; Player_New_JoinList.Analysis fills its array from a
 * NetBitStream.
 */
using System.Collections.Generic;

namespace AlvaTix
{
    public class Room_Item
    {
        public uint iRoomId;
        public string sName;
    }

    public class Player_Item
    {
        public uint playerId;
        public string sName;
        public byte iRoleId;
        public byte iBaseSkill;
        public byte build1;
        public byte build2;
        public byte build3;
        public byte iSkin;
        public bool bMy;
        public int bJiRen;
    }

    public class Player_JoinList
    {
        public ushort iFrameNum;
        public int[] arrSort;
        public List<Player_Item> arrList = new List<Player_Item>();
    }

    public class Player_New_JoinList
    {
        public ushort iFrameNum;
        public byte iPlayerNum;
        public Player_Item[] arrNewJoin;

        /// <summary>
        /// Reads iNum records in a fixed order: id, name, then six bytes for role, base skill, the
        /// three builds and skin. A different order in the writer would shift every later field.
        /// bJiRen receives the batch size, and bMy stays false.
        /// </summary>
        public void Analysis(NetBitStream bitStream, byte iNum)
        {
            iPlayerNum = iNum;
            arrNewJoin = new Player_Item[iPlayerNum];
            for (int i = 0; i < iPlayerNum; i++)
            {
                Player_Item player = new Player_Item();
                player.playerId = bitStream.ReadUInt();
                player.sName = bitStream.ReadString();
                player.iRoleId = bitStream.ReadByte();
                player.iBaseSkill = bitStream.ReadByte();
                player.build1 = bitStream.ReadByte();
                player.build2 = bitStream.ReadByte();
                player.build3 = bitStream.ReadByte();
                player.iSkin = bitStream.ReadByte();
                player.bJiRen = iPlayerNum;
                arrNewJoin[i] = player;
            }
        }
    }
}
