/*
 * Reads the world ranking: own rank and level, then a count and that many entries. Unlike the
 * friend ranking, entries have no update time and keep their stream order.
 */
using System.Collections.Generic;
	
public class WorldRank
    {
	public uint myRank;//自己在全服的排名
	public ushort myLv;//自己的等级（这个没用，只是服务器顺手发的，因为请求好友列表包含自己，可以用来对比好友列表自己的等级）。
	public byte iNum;//排行榜人数。
	public List<RankItem> arrWorldRankList;

	public  void Analysis (NetBitStream bitStream)
	{
        myRank = bitStream.ReadUInt();
        myLv = bitStream.ReadUShort();
        iNum = bitStream.ReadByte();

        arrWorldRankList = new List<RankItem>();
        // The count is one byte, so the list holds at most 255 entries.
        for (int i = 0; i < iNum; i++)
        {
            RankItem item = new RankItem();

            item.iPlayerId = bitStream.ReadUInt();
            item.name = bitStream.ReadString();
            item.headId = bitStream.ReadByte();
            item.iLv = bitStream.ReadUShort();
            arrWorldRankList.Add(item);
        }
    }


	
    }
