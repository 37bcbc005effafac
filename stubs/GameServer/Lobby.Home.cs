// Stand-in for the game's lobby server: the lobby's start (role info, heroes, red dots, notice), nickname, gift codes, anti-addiction.
using System;
using System.Collections.Generic;
using AlvaTix;
using MessageIdentifiers;

namespace AlvaTix.Server
{
    public partial class LobbyServer
    {
        /// <summary>
        /// Role info, in the order HomeManager reads it.
        /// </summary>
        [Msg(MessageHeader.ROLE_INFO)]
        void OnRoleInfo(Session s, NetBitStream m)
        {
            Account a = s.Account;
            long now = GameState.Now();
            NetBitStream r = Msg(MessageHeader.ROLE_INFO,
                a.PlayerId, (ushort)a.Tier, a.Diamonds, a.Gold, (byte)a.Head,
                (byte)(a.TutorialDone ? 1 : 0), a.Nickname, (byte)a.GameTimes,
                (byte)a.FreeMarketCounts[0], (byte)a.FreeMarketCounts[1], (byte)a.FreeMarketCounts[2],
                SecondsLeft(a.FreeMarketNext[0], now), SecondsLeft(a.FreeMarketNext[1], now), SecondsLeft(a.FreeMarketNext[2], now),
                (byte)(a.NewbieBought ? 1 : 0), (byte)a.WeekCard, (byte)a.MonthCard, (byte)a.WeekCardTimes, (byte)a.MonthCardTimes,
                (byte)(a.NewHeroBought ? 1 : 0), (byte)(a.Bound ? 1 : 0), (byte)a.Age, a.Recharge,
                (byte)a.LockHero, (byte)a.FreeMarketCounts[3], SecondsLeft(a.RotaryNext, now), (byte)state.Season);
            s.Send(r);
        }

        static ushort SecondsLeft(long readyAt, long now)
        {
            return (ushort)Math.Clamp(readyAt - now, 0, ushort.MaxValue);
        }

        /// <summary>
        /// Hero list: [byte n] n×{id, unlocked, 3 building levels, 3 card counts, trials, [byte skins] skins×{ushort id, byte unlocked, ushort fragments}}.
        /// </summary>
        [Msg(10007)]
        void OnHeroInfo(Session s, NetBitStream m)
        {
            // every hero of the unlock table: the client lists only the first n of its own entries
            Account a = s.Account;
            NetBitStream r = Msg(10007, (byte)HeroTables.Heroes.Count);
            foreach (HeroRow row in HeroTables.Heroes.Values)
            {
                Hero h = a.GetHero(row.Id);
                List<Skin> skins = h.Skins.FindAll(k => Array.IndexOf(row.Skins, k.Id) >= 0);
                r.WriteByte((byte)h.Id);
                r.WriteByte((byte)(a.OwnsHero(h.Id) ? 1 : 0));
                for (int i = 0; i < 3; i++)
                {
                    r.WriteByte((byte)h.Build[i]);
                }
                for (int i = 0; i < 3; i++)
                {
                    r.WriteUInt(h.Cards[i]);
                }
                r.WriteByte((byte)h.Trials);
                r.WriteByte((byte)skins.Count);
                foreach (Skin k in skins)
                {
                    r.WriteUShort((ushort)k.Id);
                    r.WriteByte((byte)(k.Unlocked ? 1 : 0));
                    r.WriteUShort((ushort)k.Fragments);
                }
            }
            s.Send(r);
        }

        // Red dots of other areas: each area's file implements its own (no implementation: no dot).
        partial void MailRed(Account a, ref byte red);
        partial void MissionRed(Account a, ref byte red);
        partial void QiandaoRed(Account a, ref byte red);
        partial void XinshouRed(Account a, ref byte red);
        partial void SumRechargeRed(Account a, ref byte red);

        /// <summary>
        /// Red dots: [byte mail][byte mission][byte sign-in][byte beginner packs][byte cumulative recharge].
        /// </summary>
        [Msg(10011)]
        void OnRedDots(Session s, NetBitStream m)
        {
            byte mail = 0, mission = 0, qiandao = 0, xinshou = 0, sumRecharge = 0;
            MailRed(s.Account, ref mail);
            MissionRed(s.Account, ref mission);
            QiandaoRed(s.Account, ref qiandao);
            XinshouRed(s.Account, ref xinshou);
            SumRechargeRed(s.Account, ref sumRecharge);
            s.Send(Msg(10011, mail, mission, qiandao, xinshou, sumRecharge));
        }

        /// <summary>
        /// Lobby notice: 60000 [string notice].
        /// </summary>
        [Msg(MessageHeader.GONGAO, BeforeLogin = true)]
        void OnNotice(Session s, NetBitStream m)
        {
            s.Send(Msg(MessageHeader.GONGAO, state.Notice));
        }

        /// <summary>
        /// Nickname change: [string name] → [byte 0 ok, 1 taken, 2 has a banned word].
        /// </summary>
        [Msg(MessageHeader.CHG_NAME)]
        void OnChangeName(Session s, NetBitStream m)
        {
            string name = m.ReadString();
            byte ret = 0;
            foreach (string w in state.BannedWords)
            {
                if (w != "" && name.Contains(w, StringComparison.OrdinalIgnoreCase))
                {
                    ret = 2;
                }
            }
            Account other = state.FindByNickname(name);
            if (ret == 0 && other != null && other != s.Account)
            {
                ret = 1;
            }
            if (ret == 0)
            {
                s.Account.Nickname = name;
            }
            s.Send(Msg(MessageHeader.CHG_NAME, ret));
        }

        /// <summary>
        /// Gift code: [string code] → [byte 0 ok, 1 no such code, 2 a code of this group already used, 3 expired][byte type][uint value].
        /// </summary>
        [Msg(10006)]
        void OnGiftCode(Session s, NetBitStream m)
        {
            string text = m.ReadString().Trim();
            Account a = s.Account;
            GiftCode code = state.GiftCodes.Find(c => c.Code == text);
            string group = code == null ? "" : (code.Group != "" ? code.Group : code.Code);
            byte ret = 0;
            if (code == null)
            {
                ret = 1;
            }
            else if (code.Expired)
            {
                ret = 3;
            }
            else if (a.GiftGroups.Contains(group))
            {
                ret = 2;
            }
            if (ret != 0)
            {
                s.Send(Msg(10006, ret, (byte)0, 0u));
                return;
            }
            a.GiftGroups.Add(group);
            if (code.Type == 1)
            {
                a.GetHero((int)code.Value).Unlocked = true;
            }
            else if (code.Type == 2)
            {
                a.Gold += code.Value;
            }
            else if (code.Type == 3)
            {
                a.Diamonds += code.Value;
            }
            else if (code.Type == 6)
            {
                a.AddCard((int)code.Value, 3);
            }
            else if (code.Type == 7)
            {
                a.GetSkin(code.Hero, (int)code.Value).Unlocked = true;
            }
            s.Send(Msg(10006, ret, (byte)code.Type, code.Value));
        }

        /// <summary>
        /// Anti-addiction poll: [uint ignored] → [byte 1 remind]. An unbound or under-18 player is reminded
        /// once the session has played AntiAddictionMinutes.
        /// </summary>
        [Msg(10013)]
        void OnAntiAddiction(Session s, NetBitStream m)
        {
            Account a = s.Account;
            bool limited = !a.Bound || a.Age < 18;
            bool timeUp = (DateTime.UtcNow - s.LoginTime).TotalMinutes >= state.AntiAddictionMinutes;
            s.Send(Msg(10013, (byte)(limited && timeUp ? 1 : 0)));
        }
    }
}
