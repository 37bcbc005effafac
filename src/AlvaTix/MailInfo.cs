/*
 * Decodes a mail list from a NetBitStream into plain data objects. The stream holds a count byte,
 * then for each mail: a time, an id, a title, a letter, an award count followed by that many award
 * records, and a flag byte. Reads must follow this exact field order, because the stream carries
 * no field tags. After all mails are read, the list is reordered newest first.
 */
using System.Collections.Generic;
using System.Linq;
namespace AlvaTix
{
    public class AwardItem
    {
        public byte iAwardType;
        public ushort iAwardId;
        public uint iAwardNum;
    }
    public class MailInfoItem {
        public uint iMailTime;
        public uint iMailId;
        public string iTitle;
        public string iLetter;
        public byte iAwardCount;
        public List<AwardItem> arrAwardList;
        public byte bGet;//1表示已领取3表示未领取
    }
    public class MailInfo {
        public byte iMailCount;
        public List<MailInfoItem> arrMailList;
        public void Analysis(NetBitStream bitStream)
        {
            iMailCount = bitStream.ReadByte();
            arrMailList = new List<MailInfoItem>();
            for(int i=0;i<iMailCount;++i)
            {
                MailInfoItem item = new MailInfoItem();
                item.iMailTime = bitStream.ReadUInt();
                item.iMailId = bitStream.ReadUInt();
                item.iTitle = bitStream.ReadString();
                item.iLetter = bitStream.ReadString();
                item.iAwardCount = bitStream.ReadByte();
                item.arrAwardList = new List<AwardItem>();
                for(int j=0;j< item.iAwardCount;++j)
                {
                    AwardItem award = new AwardItem();
                    award.iAwardType = bitStream.ReadByte();
                    award.iAwardId = bitStream.ReadUShort();
                    award.iAwardNum = bitStream.ReadUInt();
                    item.arrAwardList.Add(award);
                    
                }
                item.arrAwardList.OrderBy(AwardItem => AwardItem.iAwardType).ToList();
                item.bGet = bitStream.ReadByte();
                arrMailList.Add(item);
            }
            // Negating the uint time widens it to long, so this sorts by descending time: times
            // 100 and 200 give keys -100 and -200, which puts the time-200 mail first.
            arrMailList = arrMailList.OrderBy(MailInfoItem => -MailInfoItem.iMailTime).ToList();
        }
    }
}
