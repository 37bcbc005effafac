/*
 * Reads a card collection from the stream: one byte gives the record count, then each record is a
 * ushort card id followed by a uint amount, and the finished list is sorted by id.
 */
using System.Collections.Generic;
using System.Linq;

public class CardCollectItem
{
    public ushort iCardId;
    public uint iCardNum;
}

public class CardCollect
{
    public byte iNum;
    public List<CardCollectItem> arrList;

    public void Analysis(NetBitStream bitStream)
    {
        iNum = bitStream.ReadByte();
        // A new list on each call, so records from an earlier read are dropped; a count of zero
        // leaves it empty.
        arrList = new List<CardCollectItem>();
        for (int i = 0; i < iNum; i++)
        {
            CardCollectItem cardCollectItem = new CardCollectItem();
            cardCollectItem.iCardId = bitStream.ReadUShort();
            cardCollectItem.iCardNum = bitStream.ReadUInt();
            arrList.Add(cardCollectItem);
        }
        // OrderBy is stable, so records with equal ids keep their stream order.
        arrList = arrList.OrderBy(x => x.iCardId).ToList();

    }
}
