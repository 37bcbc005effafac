/*
 * Reads match history from the stream: one byte gives the record count, then each record holds a
 * byte, three ushorts, a uint and two more bytes. The reads must stay in this order to match the
 * stream layout.
 */
using System.Collections.Generic;

public class PvpHistoryItem
{
    public byte iMingci;
    public ushort iKill;
    public ushort iAssit;
    public ushort iDead;
    public uint Times;
    public byte iSort;
    public byte iRoleId;
}

public class PvpHistory
{
    public byte iNum;
    public List<PvpHistoryItem> arrList;

    public void analysis(NetBitStream bitStream)
    {
        iNum = bitStream.ReadByte();
        // A new list on each call, so earlier records are dropped; a count of zero leaves it
        // empty.
        arrList = new List<PvpHistoryItem>();
        for (int i = 0; i < iNum; i++)
        {
            PvpHistoryItem pvpHistoryItem = new PvpHistoryItem();
            pvpHistoryItem.iMingci = bitStream.ReadByte();
            pvpHistoryItem.iKill = bitStream.ReadUShort();
            pvpHistoryItem.iAssit = bitStream.ReadUShort();
            pvpHistoryItem.iDead = bitStream.ReadUShort();
            pvpHistoryItem.Times = bitStream.ReadUInt();
            pvpHistoryItem.iSort = bitStream.ReadByte();
            pvpHistoryItem.iRoleId = bitStream.ReadByte();
            arrList.Add(pvpHistoryItem);
        }
    }
}
