// Stand-in for the game's lobby server: the shop area (diamonds to gold, market card packs, free-market and after-match ad rewards, weekly/monthly cards and discounted cards, cumulative recharge, lucky wheel, sign-in, beginner packs).
using System;
using System.Collections.Generic;
using MessageIdentifiers;

namespace AlvaTix.Server
{
    public partial class LobbyServer
    {
        /// <summary>Free market: seconds a slot (0-2) cools down after a reward.</summary>
        public const int FreeMarketCooldown = 300;
        /// <summary>Free market: rewards a day per slot (Contans.arrMaxLookCount).</summary>
        static readonly int[] freeMarketMax = { 3, 5, 3, 1 };
        /// <summary>Daily diamonds of the weekly and monthly card (Contans.zhoukaDiamond, yuekaDiamond).</summary>
        const uint weekCardDiamonds = 20, monthCardDiamonds = 30;
        /// <summary>Lucky wheel: seconds between free spins, and the cost of one coin or diamond spin (RotatePanelManager).</summary>
        public const int RotaryCooldown = 6 * 3600;
        const uint rotaryCoinCost = 1000, rotaryDiamondCost = 100;
        /// <summary>Sign-in rewards of days 1-7 and of the full week (8): kind 1 diamonds, 2 gold, 3 cards; amount.</summary>
        static readonly int[,] signRewards = { { 2, 500 }, { 1, 20 }, { 2, 1000 }, { 3, 3 }, { 1, 50 }, { 2, 2000 }, { 1, 100 }, { 3, 5 } };
        /// <summary>Beginner packs 1-4: diamonds and gold (as QianDaoPanel shows them), day they open.</summary>
        static readonly uint[] beginnerDiamonds = { 100, 150, 200, 300 }, beginnerGold = { 200, 1000, 2000, 3000 };

        readonly Random shopRandom = new Random();

        /// <summary>
        /// Daily counters start again on a new day: free-market rewards, discounted cards, and the cards'
        /// days left (a card claimed yesterday can be claimed again).
        /// </summary>
        partial void DailyReset(Account a)
        {
            long today = GameState.Today();
            if (a.Day == today)
            {
                return;
            }
            if (a.Day != 0)
            {
                int passed = (int)(today - a.Day);
                Array.Clear(a.FreeMarketCounts);
                a.TehuiBought.Clear();
                if (a.WeekCard != 0)
                {
                    a.WeekCardTimes = Math.Max(0, a.WeekCardTimes - passed);
                    a.WeekCard = a.WeekCardTimes > 0 ? 1 : 0;
                }
                if (a.MonthCard != 0)
                {
                    a.MonthCardTimes = Math.Max(0, a.MonthCardTimes - passed);
                    a.MonthCard = a.MonthCardTimes > 0 ? 1 : 0;
                }
            }
            a.Day = today;
        }

        /// <summary>
        /// Diamonds to gold: [uint gold] → [byte 0 ok, 1 not enough diamonds]. The gold of a store offer costs
        /// that offer's diamonds and gives its bonus too; any other amount is 5 gold a diamond.
        /// </summary>
        [Msg(MessageHeader.DIAMONT_TO_MONEY)]
        void OnDiamondToGold(Session s, NetBitStream m)
        {
            Account a = s.Account;
            uint gold = m.ReadUInt();
            uint cost = (gold + 4) / 5;
            uint add = 0;
            string[] offer = GameState.Table("goldmall").Find(r => uint.Parse(r[2]) == gold);
            if (offer != null)
            {
                cost = uint.Parse(offer[1]);
                add = uint.Parse(offer[3]);
            }
            if (gold == 0 || a.Diamonds < cost)
            {
                s.Send(Msg(MessageHeader.DIAMONT_TO_MONEY, (byte)1));
                return;
            }
            a.Diamonds -= cost;
            a.Gold += gold + add;
            s.Send(Msg(MessageHeader.DIAMONT_TO_MONEY, (byte)0));
        }

        /// <summary>
        /// Market hero packs: → 3 × [byte hero][byte bought].
        /// </summary>
        [Msg(11005)]
        void OnMarketInfo(Session s, NetBitStream m)
        {
            NetBitStream r = Msg(11005);
            foreach (int hero in state.MarketHeroes)
            {
                r.WriteByte((byte)hero);
                r.WriteByte((byte)(s.Account.MarketBought.Contains(hero) ? 1 : 0));
            }
            s.Send(r);
        }

        /// <summary>
        /// Cards of a paid hero pack: [byte hero] → [byte n] n × [byte card][byte count], five cards in all; n = 0
        /// when the pack is not on offer or was given already. The pack's payment is the platform's: no payment
        /// notice reaches this stand-in, so the client's poll after its payment stands for it and is answered
        /// once per hero with the pack (300 diamonds, 30 yuan, five cards).
        /// </summary>
        [Msg(11006)]
        void OnMarketCards(Session s, NetBitStream m)
        {
            Account a = s.Account;
            int hero = m.ReadByte();
            if (!state.MarketHeroes.Contains(hero) || a.MarketBought.Contains(hero))
            {
                s.Send(Msg(11006, (byte)0));
                return;
            }
            a.MarketBought.Add(hero);
            a.Diamonds += 300;
            a.Recharge += 30;
            a.RechargeDiamonds += 300;
            NetBitStream r = Msg(11006, (byte)3);
            for (int slot = 1; slot <= 3; slot++)
            {
                int card = (hero - 1) * 3 + slot;
                uint count = slot < 3 ? 2u : 1u;
                a.AddCard(card, count);
                r.WriteByte((byte)card);
                r.WriteByte((byte)count);
            }
            s.Send(r);
        }

        /// <summary>
        /// Free-market ad reward: [byte type: 1 card, 2 gold, 3 diamonds (ad clicked), 4 diamonds, 7 awakening trial]
        /// → [byte 0 ok, 1 today's rewards used up, 2 cooling down][ushort card id / gold / diamonds / 1].
        /// </summary>
        [Msg(MessageHeader.GET_AD_AWARD_MARKET)]
        void OnFreeMarketAward(Session s, NetBitStream m)
        {
            Account a = s.Account;
            byte type = m.ReadByte();
            int slot = type == 1 ? 0 : type == 2 ? 1 : type == 3 || type == 4 ? 2 : type == 7 ? 3 : -1;
            long now = GameState.Now();
            if (slot < 0 || a.FreeMarketCounts[slot] >= freeMarketMax[slot])
            {
                s.Send(Msg(MessageHeader.GET_AD_AWARD_MARKET, (byte)1));
                return;
            }
            if (slot < 3 && a.FreeMarketNext[slot] > now)
            {
                s.Send(Msg(MessageHeader.GET_AD_AWARD_MARKET, (byte)2));
                return;
            }
            ushort value;
            if (type == 1)
            {
                value = (ushort)SomeCard(a, a.FreeMarketCounts[0]);
                a.AddCard(value, 1);
            }
            else if (type == 2)
            {
                value = 200;
                a.Gold += value;
            }
            else if (type == 3 || type == 4)
            {
                value = (ushort)(type == 3 ? 20 : 10);
                a.Diamonds += value;
            }
            else
            {
                value = 1;
                a.AwakeTrials++;
            }
            a.FreeMarketCounts[slot]++;
            if (slot < 3)
            {
                a.FreeMarketNext[slot] = now + FreeMarketCooldown;
            }
            s.Send(Msg(MessageHeader.GET_AD_AWARD_MARKET, (byte)0, value));
        }

        /// <summary>
        /// Ad bonus on the last solo match's coins: [byte multiplier 2-10] → [byte 0 ok, 1 taken already (or no match)]
        /// [uint gold total]. The match paid its gold once; the bonus adds it (multiplier - 1) times more, once a match.
        /// </summary>
        [Msg(MessageHeader.GET_AD_AWARD_AFTER_GAME)]
        void OnMatchAdAward(Session s, NetBitStream m)
        {
            Account a = s.Account;
            byte multiplier = m.ReadByte();
            if (a.SoloResults.Count == a.MatchAdTaken || multiplier < 2 || multiplier > 10)
            {
                s.Send(Msg(MessageHeader.GET_AD_AWARD_AFTER_GAME, (byte)1));
                return;
            }
            a.Gold += a.SoloResults[a.SoloResults.Count - 1].Gold * (uint)(multiplier - 1);
            a.MatchAdTaken = a.SoloResults.Count;
            s.Send(Msg(MessageHeader.GET_AD_AWARD_AFTER_GAME, (byte)0, a.Gold));
        }

        /// <summary>
        /// Daily diamonds of a card: [byte 1 weekly, 2 monthly] → [byte 0 ok, 1 no card or expired, 2 claimed today].
        /// </summary>
        [Msg(MessageHeader.TEHUILINGQU)]
        void OnCardClaim(Session s, NetBitStream m)
        {
            Account a = s.Account;
            byte card = m.ReadByte();
            int cardState = card == 1 ? a.WeekCard : card == 2 ? a.MonthCard : 0;
            int days = card == 1 ? a.WeekCardTimes : card == 2 ? a.MonthCardTimes : 0;
            if (cardState == 0 || days == 0)
            {
                s.Send(Msg(MessageHeader.TEHUILINGQU, (byte)1));
                return;
            }
            if (cardState == 2)
            {
                s.Send(Msg(MessageHeader.TEHUILINGQU, (byte)2));
                return;
            }
            if (card == 1)
            {
                a.Diamonds += weekCardDiamonds;
                a.WeekCard = 2;
            }
            else
            {
                a.Diamonds += monthCardDiamonds;
                a.MonthCard = 2;
            }
            s.Send(Msg(MessageHeader.TEHUILINGQU, (byte)0));
        }

        /// <summary>
        /// Discounted building cards: → 2 × [byte hero][3 × byte bought today].
        /// </summary>
        [Msg(MessageHeader.TEHUI_HERO)]
        void OnTehuiInfo(Session s, NetBitStream m)
        {
            NetBitStream r = Msg(MessageHeader.TEHUI_HERO);
            foreach (int hero in state.TehuiHeroes)
            {
                int[] bought = TehuiBought(s.Account, hero);
                r.WriteByte((byte)hero);
                for (int i = 0; i < 3; i++)
                {
                    r.WriteByte((byte)bought[i]);
                }
            }
            s.Send(r);
        }

        /// <summary>
        /// Buy a discounted card: [byte hero][byte slot 1-3] → [byte 0 ok, 1 not enough diamonds, 2 ten bought today
        /// or not on offer][uint diamonds left][ushort card id]. The n-th card of a day costs 60 + 20n diamonds.
        /// </summary>
        [Msg(MessageHeader.TEHUI_HERO_BUY)]
        void OnTehuiBuy(Session s, NetBitStream m)
        {
            Account a = s.Account;
            int hero = m.ReadByte();
            int slot = m.ReadByte();
            if (!state.TehuiHeroes.Contains(hero) || slot < 1 || slot > 3 || TehuiBought(a, hero)[slot - 1] >= 10)
            {
                s.Send(Msg(MessageHeader.TEHUI_HERO_BUY, (byte)2));
                return;
            }
            int[] bought = TehuiBought(a, hero);
            uint price = (uint)(60 + 20 * bought[slot - 1]);
            if (a.Diamonds < price)
            {
                s.Send(Msg(MessageHeader.TEHUI_HERO_BUY, (byte)1));
                return;
            }
            a.Diamonds -= price;
            bought[slot - 1]++;
            int card = (hero - 1) * 3 + slot;
            a.AddCard(card, 1);
            s.Send(Msg(MessageHeader.TEHUI_HERO_BUY, (byte)0, a.Diamonds, (ushort)card));
        }

        static int[] TehuiBought(Account a, int hero)
        {
            int[] bought;
            if (!a.TehuiBought.TryGetValue(hero, out bought))
            {
                bought = new int[3];
                a.TehuiBought[hero] = bought;
            }
            return bought;
        }

        /// <summary>
        /// Cumulative recharge: → [uint diamonds bought in all][byte 8] 8 × [byte tier claimed].
        /// </summary>
        [Msg(51009)]
        void OnSumRechargeInfo(Session s, NetBitStream m)
        {
            Account a = s.Account;
            NetBitStream r = Msg(51009, a.RechargeDiamonds, (byte)a.SumRechargeGot.Length);
            foreach (bool got in a.SumRechargeGot)
            {
                r.WriteByte((byte)(got ? 1 : 0));
            }
            s.Send(r);
        }

        /// <summary>
        /// Claim a cumulative recharge tier: [byte tier 1-8] → [byte 0 ok, 1 claimed already, 2 not reached][byte card id].
        /// The tier (rechargeAward table) gives gold, cards of one building and fragments of two skins.
        /// </summary>
        [Msg(51010)]
        void OnSumRechargeClaim(Session s, NetBitStream m)
        {
            Account a = s.Account;
            int tier = m.ReadByte();
            string[] row = GameState.Row("rechargeAward", tier);
            if (row == null || tier > a.SumRechargeGot.Length)
            {
                s.Send(Msg(51010, (byte)2));
                return;
            }
            if (a.SumRechargeGot[tier - 1])
            {
                s.Send(Msg(51010, (byte)1));
                return;
            }
            if (a.RechargeDiamonds < uint.Parse(row[1]))
            {
                s.Send(Msg(51010, (byte)2));
                return;
            }
            a.SumRechargeGot[tier - 1] = true;
            a.Gold += uint.Parse(row[2]);
            int card = SomeCard(a, tier);
            a.AddCard(card, uint.Parse(row[3]));
            a.AddSkinFragments(int.Parse(row[5]), int.Parse(row[6]));
            a.AddSkinFragments(int.Parse(row[7]), int.Parse(row[8]));
            s.Send(Msg(51010, (byte)0, (byte)card));
        }

        partial void SumRechargeRed(Account a, ref byte red)
        {
            foreach (string[] row in GameState.Table("rechargeAward"))
            {
                int tier = int.Parse(row[0]);
                if (tier <= a.SumRechargeGot.Length && !a.SumRechargeGot[tier - 1] && a.RechargeDiamonds >= uint.Parse(row[1]))
                {
                    red = 1;
                }
            }
        }

        /// <summary>
        /// Lucky wheel gift ids: → [byte 7] gift ids of coin-wheel slots 9, 10, 13, 14 and diamond-wheel slots 9, 10, 13
        /// (a skin for a skin-fragment prize, a card for a card prize, else 0).
        /// </summary>
        [Msg(51007)]
        void OnRotaryInfo(Session s, NetBitStream m)
        {
            Account a = s.Account;
            s.Send(Msg(51007, (byte)7,
                RotaryGift(a, 2, 9), RotaryGift(a, 2, 10), RotaryGift(a, 2, 13), RotaryGift(a, 2, 14),
                RotaryGift(a, 3, 9), RotaryGift(a, 3, 10), RotaryGift(a, 3, 13)));
        }

        /// <summary>
        /// Spin: [byte type 1 free, 2 coins, 3 diamonds][byte multiplier 1, 5, 10] → [byte 0 ok, 1 not enough coins or
        /// diamonds, 2 free spin cooling down][byte slot 1-14][byte gift id]. The prize is the rotary table's for
        /// that slot and type, times the multiplier.
        /// </summary>
        [Msg(51008)]
        void OnRotarySpin(Session s, NetBitStream m)
        {
            Account a = s.Account;
            int type = m.ReadByte();
            uint multiplier = m.ReadByte();
            long now = GameState.Now();
            if (type < 1 || type > 3 || (multiplier != 1 && multiplier != 5 && multiplier != 10) || (type == 1 && multiplier != 1))
            {
                s.Send(Msg(51008, (byte)1));
                return;
            }
            if (type == 1 && a.RotaryNext > now)
            {
                s.Send(Msg(51008, (byte)2));
                return;
            }
            uint cost = type == 2 ? rotaryCoinCost * multiplier : type == 3 ? rotaryDiamondCost * multiplier : 0;
            if ((type == 2 && a.Gold < cost) || (type == 3 && a.Diamonds < cost))
            {
                s.Send(Msg(51008, (byte)1));
                return;
            }
            if (type == 1)
            {
                a.RotaryNext = now + RotaryCooldown;
            }
            else if (type == 2)
            {
                a.Gold -= cost;
            }
            else
            {
                a.Diamonds -= cost;
            }
            int rotaryId = shopRandom.Next(1, 15);
            string[] row = GameState.Row("rotary", rotaryId);
            int item = int.Parse(row[1 + (type - 1) * 2]);
            uint amount = uint.Parse(row[2 + (type - 1) * 2]) * multiplier;
            byte gift = RotaryGift(a, type, rotaryId);
            if (item == 1)
            {
                a.Gold += amount;
            }
            else if (item == 2)
            {
                a.Diamonds += amount;
            }
            else if (item == 3)
            {
                a.WeekCardTimes += 7 * (int)amount;
                a.WeekCard = Math.Max(a.WeekCard, 1);
            }
            else if (item == 4)
            {
                a.MonthCardTimes += 30 * (int)amount;
                a.MonthCard = Math.Max(a.MonthCard, 1);
            }
            else if (item == 5)
            {
                a.AddSkinFragments(gift, (int)amount);
            }
            else if (item == 6)
            {
                a.GetSkin(HeroTables.HeroOfSkin(gift).Id, gift).Unlocked = true;
            }
            else
            {
                a.AddCard(gift, amount);
            }
            s.Send(Msg(51008, (byte)0, (byte)rotaryId, gift));
        }

        /// <summary>
        /// The skin (prizes 5, 6) or card (prizes 7, 8) a wheel slot gives this player, else 0.
        /// </summary>
        static byte RotaryGift(Account a, int type, int rotaryId)
        {
            int item = int.Parse(GameState.Row("rotary", rotaryId)[1 + (type - 1) * 2]);
            if (item == 5 || item == 6)
            {
                List<int> skins = new List<int>();
                foreach (int hero in a.UnlockedHeroes)
                {
                    skins.AddRange(HeroTables.Hero(hero).Skins);
                }
                return (byte)skins[(rotaryId + type) % skins.Count];
            }
            if (item == 7 || item == 8)
            {
                return (byte)SomeCard(a, rotaryId + type);
            }
            return 0;
        }

        /// <summary>
        /// A card of one of the player's unlocked heroes, chosen by n.
        /// </summary>
        static int SomeCard(Account a, int n)
        {
            List<int> heroes = a.UnlockedHeroes;
            int hero = heroes.Count > 0 ? heroes[n % heroes.Count] : 1;
            return (hero - 1) * 3 + n % 3 + 1;
        }

        /// <summary>
        /// Today's day (1-7) of the sign-in week; a new week starts when the last one is over.
        /// </summary>
        static int SignDay(Account a)
        {
            long today = GameState.Today();
            if (a.SignWeekStart == 0 || today - a.SignWeekStart >= 7)
            {
                a.SignWeekStart = today;
                a.SignedDays.Clear();
            }
            return (int)(today - a.SignWeekStart) + 1;
        }

        /// <summary>Seconds until beginner pack p (1-4) opens: pack p opens p - 1 days after the first look.</summary>
        static long BeginnerWait(Account a, int p, long now)
        {
            if (a.BeginnerStart == 0)
            {
                a.BeginnerStart = now;
            }
            return Math.Max(0, a.BeginnerStart + (p - 1) * 86400L - now);
        }

        /// <summary>
        /// Sign-in and beginner packs: → [byte today][byte n] n × [byte day signed (8: full week taken)],
        /// 4 × [byte pack claimed][uint seconds until it opens].
        /// </summary>
        [Msg(MessageHeader.QIANDAO_INFO)]
        void OnSignInfo(Session s, NetBitStream m)
        {
            Account a = s.Account;
            long now = GameState.Now();
            NetBitStream r = Msg(MessageHeader.QIANDAO_INFO, (byte)SignDay(a), (byte)a.SignedDays.Count);
            foreach (int d in a.SignedDays)
            {
                r.WriteByte((byte)d);
            }
            for (int p = 1; p <= 4; p++)
            {
                r.WriteByte((byte)(a.BeginnerGot[p - 1] ? 1 : 0));
                r.WriteUInt((uint)BeginnerWait(a, p, now));
            }
            s.Send(r);
        }

        /// <summary>
        /// Sign a day: [byte day 1-7 (earlier days: catch-up), 8 full week] → [byte 0 ok, 1 signed already, 2 refused
        /// (a later day, or the week not full)][byte kind 1 diamonds, 2 gold, 3 cards] then [ushort amount] or
        /// [byte n] n × [byte card]. Five cards come with 200 diamonds.
        /// </summary>
        [Msg(MessageHeader.DO_QIANDAO)]
        void OnSign(Session s, NetBitStream m)
        {
            Account a = s.Account;
            int day = m.ReadByte();
            int today = SignDay(a);
            int week = a.SignedDays.FindAll(d => d <= 7).Count;
            byte ret = 0;
            if (a.SignedDays.Contains(day))
            {
                ret = 1;
            }
            else if (day < 1 || day > 8 || (day <= 7 && day > today) || (day == 8 && week < 7))
            {
                ret = 2;
            }
            if (ret != 0)
            {
                s.Send(Msg(MessageHeader.DO_QIANDAO, ret));
                return;
            }
            a.SignedDays.Add(day);
            int kind = signRewards[day - 1, 0];
            int amount = signRewards[day - 1, 1];
            NetBitStream r = Msg(MessageHeader.DO_QIANDAO, (byte)0, (byte)kind);
            if (kind == 1)
            {
                a.Diamonds += (uint)amount;
                r.WriteUShort((ushort)amount);
            }
            else if (kind == 2)
            {
                a.Gold += (uint)amount;
                r.WriteUShort((ushort)amount);
            }
            else
            {
                r.WriteByte((byte)amount);
                for (int i = 0; i < amount; i++)
                {
                    int card = SomeCard(a, day + i);
                    a.AddCard(card, 1);
                    r.WriteByte((byte)card);
                }
                if (amount == 5)
                {
                    a.Diamonds += 200;
                }
            }
            s.Send(r);
        }

        partial void QiandaoRed(Account a, ref byte red)
        {
            int today = SignDay(a);
            if (!a.SignedDays.Contains(today) || (a.SignedDays.Count == 7 && !a.SignedDays.Contains(8)))
            {
                red = 1;
            }
        }

        /// <summary>
        /// Claim a beginner pack: [byte pack 1-4] → [byte 0 ok, 1 claimed already, 2 refused (not open yet)]
        /// [uint gold total][uint diamond total][byte n] n × [byte card]. A pack gives diamonds, gold, two cards and
        /// three trial games of a hero.
        /// </summary>
        [Msg(MessageHeader.XINSHOU_LIBAO_LINGQU)]
        void OnBeginnerPack(Session s, NetBitStream m)
        {
            Account a = s.Account;
            int p = m.ReadByte();
            long now = GameState.Now();
            if (p < 1 || p > 4 || (!a.BeginnerGot[p - 1] && BeginnerWait(a, p, now) > 0))
            {
                s.Send(Msg(MessageHeader.XINSHOU_LIBAO_LINGQU, (byte)2));
                return;
            }
            if (a.BeginnerGot[p - 1])
            {
                s.Send(Msg(MessageHeader.XINSHOU_LIBAO_LINGQU, (byte)1));
                return;
            }
            a.BeginnerGot[p - 1] = true;
            a.Diamonds += beginnerDiamonds[p - 1];
            a.Gold += beginnerGold[p - 1];
            a.GetHero(p + 1).Trials += 3;
            NetBitStream r = Msg(MessageHeader.XINSHOU_LIBAO_LINGQU, (byte)0, a.Gold, a.Diamonds, (byte)2);
            for (int i = 0; i < 2; i++)
            {
                int card = SomeCard(a, p + i);
                a.AddCard(card, 1);
                r.WriteByte((byte)card);
            }
            s.Send(r);
        }

        partial void XinshouRed(Account a, ref byte red)
        {
            long now = GameState.Now();
            for (int p = 1; p <= 4; p++)
            {
                if (!a.BeginnerGot[p - 1] && BeginnerWait(a, p, now) == 0)
                {
                    red = 1;
                }
            }
        }
    }
}
