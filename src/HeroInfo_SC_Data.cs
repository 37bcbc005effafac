/*
 * Keeps per-hero state in a list indexed by hero id minus one. The constructor builds a default
 * entry for each row of the UnlockCs table, and Analysis then overlays records read from the
 * stream onto those entries. The constructor must therefore run before Analysis, because Analysis
 * writes into arrHeroList by position rather than adding to it. A skin's position in a hero's
 * arrSkinList matches its position in that hero's arrSkins, so the same index works for both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlvaTix;

public class SkinItem
{
    public ushort iSkinId;
    public byte iSkinUnlock;
    public ushort iSkinUnit;
}

public class HeroInfoItem
{
    public byte iHeroId;
    public byte iHeroUnlock;
    public byte iBuildLv1;
    public byte iBuildLv2;
    public byte iBuildLv3;
    public uint iCardNum1;
    public uint iCardNum2;
    public uint iCardNum3;
    public byte iShiwanCount;
    public byte iSkinNum;
    public List<SkinItem> arrSkinList;
}

public class HeroInfo
{
    public byte iAllHeroNum;
    public byte iHeroNum;
    public List<HeroInfoItem> arrHeroList;

    public HeroInfo()
    {
        // The result is discarded; the call runs before arrUnlockCs.Count is read.
        UnlockCs.GetUnlockCsByIdSelf(1);
        iAllHeroNum = (byte) UnlockCs.arrUnlockCs.Count;
        iHeroNum = iAllHeroNum;
        arrHeroList = new List<HeroInfoItem>();
        for (int i = 0; i < iAllHeroNum; i++)
        {
            // Rows are fetched by ids 1 to count, so the table's ids are expected to run without
            // gaps from 1.
            UnlockCs unlockCs = UnlockCs.GetUnlockCsByIdSelf(i + 1);
            HeroInfoItem heroInfoItem = new HeroInfoItem()
            {
                iHeroId = (byte) unlockCs.iId,
                iHeroUnlock = unlockCs.gold == -1 ? (byte) 1 : (byte) 0,
                iBuildLv1 = 0,
                iBuildLv2 = 0,
                iBuildLv3 = 0,

                iCardNum1 = 0,
                iCardNum2 = 0,
                iCardNum3 = 0,
                iShiwanCount = 0,

                iSkinNum = (byte) unlockCs.arrSkins.Length,
                arrSkinList = new List<SkinItem>(),
            };
            for (int j = 0; j < heroInfoItem.iSkinNum; j++)
            {
                SkinItem skinItem=new SkinItem();
                // Skin ids are stored as strings, and ushort.Parse throws on text that is not a
                // number in range.
                skinItem.iSkinId = ushort.Parse(unlockCs.arrSkins[j]);
                // Only the first skin starts unlocked.
                skinItem.iSkinUnlock = j == 0 ? (byte)1 : (byte)0;
                skinItem.iSkinUnit = 0;
                heroInfoItem.arrSkinList.Add(skinItem);
            }

            arrHeroList.Add(heroInfoItem);
        }
    }

    public void Analysis(NetBitStream bitStream)
    {
        // Replaces the table count set by the constructor with the number of records in the
        // stream.
        iHeroNum = bitStream.ReadByte();

        for (int i = 0; i < iHeroNum; i++)
        {
            // A temporary record whose fields are copied onto the existing entry, so id 3 updates
            // arrHeroList[2]; its arrSkinList stays null.
            HeroInfoItem heroInfoItem = new HeroInfoItem()
            {
                iHeroId = bitStream.ReadByte(),
                iHeroUnlock = bitStream.ReadByte(),
                iBuildLv1 = bitStream.ReadByte(),
                iBuildLv2 = bitStream.ReadByte(),
                iBuildLv3 = bitStream.ReadByte(),

                iCardNum1 = bitStream.ReadUInt(),
                iCardNum2 = bitStream.ReadUInt(),
                iCardNum3 = bitStream.ReadUInt(),
                iShiwanCount = bitStream.ReadByte(),

                iSkinNum = bitStream.ReadByte()
            };

            // An id of 0 or above the list size makes the index fall out of range.
            arrHeroList[heroInfoItem.iHeroId - 1].iHeroUnlock = heroInfoItem.iHeroUnlock;
            arrHeroList[heroInfoItem.iHeroId - 1].iBuildLv1 = heroInfoItem.iBuildLv1;
            arrHeroList[heroInfoItem.iHeroId - 1].iBuildLv2 = heroInfoItem.iBuildLv2;
            arrHeroList[heroInfoItem.iHeroId - 1].iBuildLv3 = heroInfoItem.iBuildLv3;

            arrHeroList[heroInfoItem.iHeroId - 1].iCardNum1 = heroInfoItem.iCardNum1;
            arrHeroList[heroInfoItem.iHeroId - 1].iCardNum2 = heroInfoItem.iCardNum2;
            arrHeroList[heroInfoItem.iHeroId - 1].iCardNum3 = heroInfoItem.iCardNum3;
            arrHeroList[heroInfoItem.iHeroId - 1].iShiwanCount = heroInfoItem.iShiwanCount;

            // Each skin record is read in full before any skip, so the stream stays in step for
            // the records after it.
            for (int j = 0; j < heroInfoItem.iSkinNum; j++)
            {
                SkinItem skinItem = new SkinItem()
                {
                    iSkinId = bitStream.ReadUShort(),
                    iSkinUnlock = bitStream.ReadByte(),
                    iSkinUnit = bitStream.ReadUShort()
                };
                // The skin's table position is the same as its position in arrSkinList, because
                // the constructor built that list in table order.
                List<string> listSkins = UnlockCs.GetUnlockCsByIdSelf(heroInfoItem.iHeroId).arrSkins.ToList();
                // IndexOf gives -1 for a skin missing from the table; such a record is skipped.
                int iIndex = listSkins.IndexOf(skinItem.iSkinId.ToString());
                if (iIndex < 0)
                {
                    continue;
                }

                // An unlock flag of 1 sets the skin as unlocked and a 0 leaves it as it was, so a
                // default-unlocked first skin stays unlocked.
                if (skinItem.iSkinUnlock == 1)
                {
                    arrHeroList[heroInfoItem.iHeroId - 1].arrSkinList[iIndex].iSkinUnlock =1;
                }
                arrHeroList[heroInfoItem.iHeroId - 1].arrSkinList[iIndex].iSkinUnit = skinItem.iSkinUnit;
            }

        }
    }
}
