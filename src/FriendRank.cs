/*
 * Reads a friend ranking from the network stream: a count byte, then that many entries with fixed
 * fields. It then sorts them by level from highest down, breaking ties with the smaller
 * level-update time first.
 */
using System.Collections.Generic;
using System.Linq;
	
public class FriendRank
    {
	public byte iNum;//u_char;  //排行榜人数。
	public List<RankItem> arrFriendRankList;

	public void Analysis(NetBitStream bitStream)
	{
        // The count is one byte, so at most 255 entries; a zero count yields an empty list.
        iNum = bitStream.ReadByte();

        UnityEngine.Debug.Log("好友数" + iNum);

        arrFriendRankList = new List<RankItem>();
        for (int i = 0; i < iNum; i++)
        {
            RankItem item = new RankItem();

            // These reads must stay in this order to match the stream layout.
            item.iPlayerId = bitStream.ReadUInt();
            item.name =  bitStream.ReadString();
            item.headId = bitStream.ReadByte();
            item.iLv = bitStream.ReadUShort();
            item.iLvUpdateTime = bitStream.ReadUInt();
            arrFriendRankList.Add(item);
        }
        //排序方式;
        arrFriendRankList = arrFriendRankList.OrderBy(FriendRankItem => -FriendRankItem.iLv).ThenBy(FriendRankItem => FriendRankItem.iLvUpdateTime).ToList();
    }
}
