// Stand-in for the game's lobby server: card collection, card draws, hero and skin unlocks, building card upgrades.
using System;
using System.Collections.Generic;
using AlvaTix;
using MessageIdentifiers;

namespace AlvaTix.Server
{
    public partial class LobbyServer
    {
        /// <summary>
        /// Cards held: [byte n] n×{ushort card id, uint count}; building cards (hero - 1) * 3 + building, and 10000 the special card.
        /// </summary>
        [Msg(MessageHeader.CARD_COLLECT)]
        void OnCardCollect(Session s, NetBitStream m)
        {
            Account a = s.Account;
            List<KeyValuePair<int, uint>> held = new List<KeyValuePair<int, uint>>();
            foreach (Hero h in a.Heroes)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (h.Cards[i] > 0)
                    {
                        held.Add(new KeyValuePair<int, uint>((h.Id - 1) * 3 + i + 1, h.Cards[i]));
                    }
                }
            }
            if (a.SpecialCards > 0)
            {
                held.Add(new KeyValuePair<int, uint>(HeroTables.SpecialCard, a.SpecialCards));
            }
            NetBitStream r = Msg(MessageHeader.CARD_COLLECT, (byte)held.Count);
            foreach (KeyValuePair<int, uint> c in held)
            {
                r.WriteUShort((ushort)c.Key);
                r.WriteUInt(c.Value);
            }
            s.Send(r);
        }

        /// <summary>
        /// Gold single draw: [byte 1] → [byte 0 ok, 1 not enough gold, 2 failed][if 0: ushort card id]. 1000 gold.
        /// </summary>
        [Msg(MessageHeader.DANCHOU)]
        void OnDrawGold(Session s, NetBitStream m)
        {
            DrawGold(s, m, MessageHeader.DANCHOU, 1, 1000);
        }

        /// <summary>
        /// Gold ten draw: [byte 1] → [byte status][if 0: 10×ushort card id]. 9000 gold.
        /// </summary>
        [Msg(MessageHeader.LIANCHOU)]
        void OnDrawGoldTen(Session s, NetBitStream m)
        {
            DrawGold(s, m, MessageHeader.LIANCHOU, 10, 9000);
        }

        void DrawGold(Session s, NetBitStream m, int msgId, int count, uint price)
        {
            Account a = s.Account;
            byte costType = m.ReadByte();
            if (costType != 1)
            {
                s.Send(Msg(msgId, (byte)2));
                return;
            }
            if (a.Gold < price)
            {
                s.Send(Msg(msgId, (byte)1));
                return;
            }
            a.Gold -= price;
            NetBitStream r = Msg(msgId, (byte)0);
            foreach (int card in Draw(a, count))
            {
                r.WriteUShort((ushort)card);
            }
            s.Send(r);
        }

        /// <summary>
        /// Diamond draw from pool 1-4: [byte 1 single / 2 ten][byte pool] → [byte 0 ok, 1 not enough diamonds, 2 failed]
        /// [if 0: byte 1 single / 2 ten, then 1 or 10 ushort card ids]. 60 / 500 diamonds.
        /// </summary>
        [Msg(MessageHeader.NEW_CHOUKA)]
        void OnDrawDiamond(Session s, NetBitStream m)
        {
            Account a = s.Account;
            byte sort = m.ReadByte();
            byte pool = m.ReadByte();
            if ((sort != 1 && sort != 2) || pool < 1 || pool > 4)
            {
                s.Send(Msg(MessageHeader.NEW_CHOUKA, (byte)2));
                return;
            }
            uint price = sort == 1 ? 60u : 500u;
            if (a.Diamonds < price)
            {
                s.Send(Msg(MessageHeader.NEW_CHOUKA, (byte)1));
                return;
            }
            a.Diamonds -= price;
            NetBitStream r = Msg(MessageHeader.NEW_CHOUKA, (byte)0, sort);
            foreach (int card in Draw(a, sort == 1 ? 1 : 10))
            {
                r.WriteUShort((ushort)card);
            }
            s.Send(r);
        }

        /// <summary>
        /// Draws cards, each of the table's building cards and the special card equally likely, and adds them to the account.
        /// </summary>
        List<int> Draw(Account a, int count)
        {
            List<int> cards = HeroTables.Cards;
            List<int> drawn = new List<int>();
            for (int i = 0; i < count; i++)
            {
                int n = Random.Shared.Next(cards.Count + 1);
                if (n == cards.Count)
                {
                    a.SpecialCards++;
                    drawn.Add(HeroTables.SpecialCard);
                    continue;
                }
                int card = cards[n];
                a.AddCard(card, 1);
                drawn.Add(card);
            }
            return drawn;
        }

        /// <summary>
        /// Hero unlock: [byte hero][byte 1 gold / 2 diamonds] → [byte 0 ok, 1 already owned, 2 not enough, 3 not sold that way].
        /// </summary>
        [Msg(SendType.UNLOCK_ROLE)]
        void OnUnlockHero(Session s, NetBitStream m)
        {
            Account a = s.Account;
            byte heroId = m.ReadByte();
            byte costType = m.ReadByte();
            HeroRow row = HeroTables.Hero(heroId);
            byte ret;
            if (row == null)
            {
                ret = 3;
            }
            else if (a.OwnsHero(heroId))
            {
                ret = 1;
            }
            else if (row.Special == -2 || (costType == 1 && row.Gold <= 0) || (costType == 2 && row.Diamond <= 0) || (costType != 1 && costType != 2))
            {
                ret = 3;
            }
            else if (costType == 1 ? a.Gold < row.Gold : a.Diamonds < row.Diamond)
            {
                ret = 2;
            }
            else
            {
                if (costType == 1)
                {
                    a.Gold -= (uint)row.Gold;
                }
                else
                {
                    a.Diamonds -= (uint)row.Diamond;
                }
                a.GetHero(heroId).Unlocked = true;
                ret = 0;
            }
            s.Send(Msg((int)MsgID.S2C_UNLOCK_ROLE, ret));
        }

        /// <summary>
        /// Skin unlock: [byte skin][byte 1 diamonds / 2 fragments] → [byte 0 ok, 1 not enough fragments, 2 already owned,
        /// 3 not enough diamonds, 4 not sold].
        /// </summary>
        [Msg(SendType.UNLOCK_SKIN)]
        void OnUnlockSkin(Session s, NetBitStream m)
        {
            Account a = s.Account;
            byte skinId = m.ReadByte();
            byte type = m.ReadByte();
            SkinRow row = HeroTables.Skin(skinId);
            HeroRow hero = HeroTables.HeroOfSkin(skinId);
            byte ret;
            if (row == null || hero == null || (type != 1 && type != 2))
            {
                ret = 4;
            }
            else if (hero.Skins[0] == skinId || a.GetSkin(hero.Id, skinId).Unlocked)
            {
                ret = 2;
            }
            else if (row.Special != 0)
            {
                ret = 4;
            }
            else if (type == 1 && a.Diamonds < row.Diamond)
            {
                ret = 3;
            }
            else if (type == 2 && a.GetSkin(hero.Id, skinId).Fragments < row.Fragment)
            {
                ret = 1;
            }
            else
            {
                Skin k = a.GetSkin(hero.Id, skinId);
                if (type == 1)
                {
                    a.Diamonds -= (uint)row.Diamond;
                }
                else
                {
                    k.Fragments -= row.Fragment;
                }
                k.Unlocked = true;
                ret = 0;
            }
            s.Send(Msg((int)MsgID.S2C_UNLOCK_SKIN, ret));
        }

        /// <summary>
        /// Building card upgrade: [byte hero][byte building 1-3] → [byte 0 ok, 1 not enough cards, 2 max level,
        /// 3 hero not owned, 4 not enough gold]. Level n → n+1 costs CoinCost[n] gold and CardCost[n] of that building's cards.
        /// </summary>
        [Msg(11001)]
        void OnUpgradeBuilding(Session s, NetBitStream m)
        {
            Account a = s.Account;
            byte heroId = m.ReadByte();
            byte build = m.ReadByte();
            byte ret;
            if (!a.OwnsHero(heroId) || build < 1 || build > 3)
            {
                ret = 3;
            }
            else
            {
                Hero h = a.GetHero(heroId);
                int lv = h.Build[build - 1];
                if (lv >= HeroTables.MaxBuildLevel)
                {
                    ret = 2;
                }
                else if (h.Cards[build - 1] < HeroTables.CardCost[lv])
                {
                    ret = 1;
                }
                else if (a.Gold < HeroTables.CoinCost[lv])
                {
                    ret = 4;
                }
                else
                {
                    a.Gold -= HeroTables.CoinCost[lv];
                    h.Cards[build - 1] -= HeroTables.CardCost[lv];
                    h.Build[build - 1] = lv + 1;
                    ret = 0;
                }
            }
            s.Send(Msg(11001, ret));
        }
    }
}
