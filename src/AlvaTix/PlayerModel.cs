/*
 * Decodes one frame's action list from a NetBitStream, reading fields in a fixed order and handing
 * any trailing join data to Player_New_JoinList.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace AlvaTix
{
    public class ActionItem
    {
        public byte iAction1;
        public byte iAction2;
        public byte iAction3;
        public ushort iAction4;
    }
    public class ActionList
    {
        public ushort iFrameNum; //自由帧
        public byte iActionNum; //行为条数
        public ActionItem[] arrActionItem;
        public byte bHaveJoin; //是否有加入信息
        public Player_New_JoinList joinList;

        public void Analysis( NetBitStream bitStream )
        {
            iFrameNum = bitStream.ReadUShort();
            iActionNum = bitStream.ReadByte();
            arrActionItem = new ActionItem[iActionNum];
            for ( int i = 0; i < iActionNum; i++)
            {
                ActionItem cs = new ActionItem();
                // The packed byte's ones digit goes to iAction1 and the rest of the value to
                // iAction2; for example, 47 gives iAction1 7 and iAction2 4.
                byte packed = bitStream.ReadByte();
                cs.iAction1 = (byte)(packed % 10);
                cs.iAction2 = (byte)(packed / 10);
                // The read widths depend on iAction1: one ushort when it is 1, otherwise two
                // single bytes, so a wrong width here shifts every later field.
                if (cs.iAction1 == 1)
                {
                    cs.iAction3 = 1;
                    cs.iAction4 = bitStream.ReadUShort();
                }
                else
                {
                    cs.iAction3 = bitStream.ReadByte();
                    cs.iAction4 = bitStream.ReadByte();
                }
                arrActionItem[i] = cs;
            }
            bHaveJoin = bitStream.ReadByte();
            // A nonzero flag means join data follows; the flag value itself is passed on to
            // Player_New_JoinList.Analysis along with the frame number.
            if (bHaveJoin != 0)
            {
                joinList = new Player_New_JoinList();
                joinList.iFrameNum = iFrameNum;
                joinList.Analysis(bitStream,bHaveJoin);
            }
        }

    }
}
