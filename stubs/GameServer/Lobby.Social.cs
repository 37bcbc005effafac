// Stand-in for the game's lobby server: mail, daily missions, ranks, friends, avatar, match history and the tier change after a match.
using System;
using System.Collections.Generic;
using AlvaTix;
using MessageIdentifiers;

namespace AlvaTix.Server
{
    public partial class LobbyServer
    {
        /// <summary>Rows of the world rank (12000).</summary>
        const int WorldRankSize = 50;
        /// <summary>Matches sent in the history (13003), newest first.</summary>
        const int HistorySize = 20;
        /// <summary>Mission of the mission table done by adding a friend.</summary>
        const int AddFriendMission = 22;

        /// <summary>
        /// Mail list: [byte n] n×{uint time, uint id, string title, string letter, [byte awards] awards×{byte type, ushort id, uint num}, byte claimed}.
        /// </summary>
        [Msg(MessageHeader.MAIL_INFO)]
        void OnMailInfo(Session s, NetBitStream m)
        {
            List<Mail> mails = s.Account.Mails;
            NetBitStream r = Msg(MessageHeader.MAIL_INFO, (byte)mails.Count);
            foreach (Mail mail in mails)
            {
                r.WriteUInt(mail.Time);
                r.WriteUInt(mail.Id);
                r.WriteString(mail.Title);
                r.WriteString(mail.Letter);
                r.WriteByte((byte)mail.Awards.Count);
                foreach (MailAward w in mail.Awards)
                {
                    r.WriteByte((byte)w.Type);
                    r.WriteUShort((ushort)w.Id);
                    r.WriteUInt(w.Num);
                }
                r.WriteByte((byte)(mail.Claimed ? 1 : 0));
            }
            s.Send(r);
        }

        /// <summary>
        /// Claim a mail's awards: [uint mailId] → [byte 0 ok, 1 no such mail, nothing to claim or already claimed].
        /// </summary>
        [Msg(MessageHeader.MAIL_GET_AWARD)]
        void OnMailGetAward(Session s, NetBitStream m)
        {
            uint id = m.ReadUInt();
            Account a = s.Account;
            Mail mail = a.Mails.Find(x => x.Id == id);
            if (mail == null || mail.Claimed || mail.Awards.Count == 0)
            {
                s.Send(Msg(MessageHeader.MAIL_GET_AWARD, (byte)1));
                return;
            }
            mail.Claimed = true;
            foreach (MailAward w in mail.Awards)
            {
                if (w.Type == 1)
                {
                    a.Gold += w.Num;
                }
                else if (w.Type == 2)
                {
                    a.Diamonds += w.Num;
                }
                else if (w.Type == 3)
                {
                    a.AddCard(w.Id, w.Num);
                }
                else if (w.Type == 4)
                {
                    a.GetHero(w.Id).Unlocked = true;
                }
                else if (w.Type == 5)
                {
                    a.GetSkin(w.Hero, w.Id).Unlocked = true;
                }
            }
            s.Send(Msg(MessageHeader.MAIL_GET_AWARD, (byte)0));
        }

        /// <summary>Mail red dot: a mail with awards not claimed.</summary>
        partial void MailRed(Account a, ref byte red)
        {
            red = (byte)(a.Mails.Exists(x => !x.Claimed && x.Awards.Count > 0) ? 1 : 0);
        }

        /// <summary>Mission red dot: a mission done and not claimed.</summary>
        partial void MissionRed(Account a, ref byte red)
        {
            red = 0;
            foreach (string[] row in GameState.Table("mission"))
            {
                MissionProgress p = a.Missions.Find(x => x.Id == int.Parse(row[0]));
                if (p != null && !p.Claimed && p.Done >= int.Parse(row[3]))
                {
                    red = 1;
                }
            }
        }

        /// <summary>
        /// Daily missions not yet claimed: [byte n] n×{byte id, byte done}[byte hero of the "[角色]" missions].
        /// </summary>
        [Msg(MessageHeader.MISSION_DAILY)]
        void OnMissionDaily(Session s, NetBitStream m)
        {
            Account a = s.Account;
            List<MissionProgress> open = new List<MissionProgress>();
            foreach (string[] row in GameState.Table("mission"))
            {
                MissionProgress p = a.GetMission(int.Parse(row[0]));
                if (!p.Claimed)
                {
                    open.Add(p);
                }
            }
            NetBitStream r = Msg(MessageHeader.MISSION_DAILY, (byte)open.Count);
            foreach (MissionProgress p in open)
            {
                r.WriteByte((byte)p.Id);
                r.WriteByte((byte)Math.Min(p.Done, 255));
            }
            r.WriteByte((byte)a.MissionHero);
            s.Send(r);
        }

        /// <summary>
        /// Claim a mission: [byte id][byte multiple (1, VIP 2-3, ad 3 or 5)] → [byte 0 ok, 1 already claimed, 2 not done].
        /// Pays the table's gold times the multiple and its diamonds.
        /// </summary>
        [Msg(51001)]
        void OnMissionAward(Session s, NetBitStream m)
        {
            int id = m.ReadByte();
            uint multiple = m.ReadByte();
            Account a = s.Account;
            string[] row = GameState.Row("mission", id);
            MissionProgress p = a.GetMission(id);
            byte ret = 0;
            if (row == null || p.Claimed)
            {
                ret = 1;
            }
            else if (p.Done < int.Parse(row[3]))
            {
                ret = 2;
            }
            if (ret == 0)
            {
                p.Claimed = true;
                a.Gold += uint.Parse(row[4]) * multiple;
                a.Diamonds += uint.Parse(row[5]);
            }
            s.Send(Msg(51001, ret));
        }

        /// <summary>
        /// World rank: [uint my place][ushort my tier][byte n] n×{uint id, string name, byte head, ushort tier}, the best tiers first.
        /// </summary>
        [Msg(MessageHeader.RANK_WORLD)]
        void OnRankWorld(Session s, NetBitStream m)
        {
            List<Account> all = ByTier(state.Accounts);
            int n = Math.Min(all.Count, WorldRankSize);
            NetBitStream r = Msg(MessageHeader.RANK_WORLD, (uint)(all.IndexOf(s.Account) + 1), (ushort)s.Account.Tier, (byte)n);
            for (int i = 0; i < n; i++)
            {
                WritePlayer(r, all[i]);
            }
            s.Send(r);
        }

        /// <summary>
        /// Friend rank, the player included: [byte n] n×{uint id, string name, byte head, ushort tier, uint time of the last tier change}.
        /// </summary>
        [Msg(MessageHeader.RANK_FREND)]
        void OnRankFriend(Session s, NetBitStream m)
        {
            List<Account> list = new List<Account> { s.Account };
            list.AddRange(Players(s.Account.Friends));
            NetBitStream r = Msg(MessageHeader.RANK_FREND, (byte)list.Count);
            foreach (Account a in list)
            {
                WritePlayer(r, a);
                r.WriteUInt((uint)a.TierTime);
            }
            s.Send(r);
        }

        static List<Account> ByTier(List<Account> accounts)
        {
            List<Account> list = new List<Account>(accounts);
            list.Sort((x, y) => x.Tier != y.Tier ? y.Tier.CompareTo(x.Tier) : x.TierTime.CompareTo(y.TierTime));
            return list;
        }

        /// <summary>The accounts of these player ids (unknown ids left out).</summary>
        List<Account> Players(List<uint> ids)
        {
            List<Account> list = new List<Account>();
            foreach (uint id in ids)
            {
                Account a = state.FindById(id);
                if (a != null)
                {
                    list.Add(a);
                }
            }
            return list;
        }

        /// <summary>
        /// A friend list reply: [byte n] n×{uint id, string name, byte head, ushort tier, byte online}.
        /// </summary>
        NetBitStream FriendListMsg(int msgId, List<Account> players)
        {
            NetBitStream r = Msg(msgId, (byte)players.Count);
            foreach (Account a in players)
            {
                WritePlayer(r, a);
                r.WriteByte((byte)(FindSession(a.PlayerId) != null ? 1 : 0));
            }
            return r;
        }

        /// <summary>A player in the rank and friend lists: [uint id][string name][byte head][ushort tier].</summary>
        static void WritePlayer(NetBitStream r, Account a)
        {
            r.WriteUInt(a.PlayerId);
            r.WriteString(a.Nickname);
            r.WriteByte((byte)a.Head);
            r.WriteUShort((ushort)a.Tier);
        }

        [Msg(MessageHeader.FRIEND_LIST)]
        void OnFriendList(Session s, NetBitStream m)
        {
            s.Send(FriendListMsg(MessageHeader.FRIEND_LIST, Players(s.Account.Friends)));
        }

        /// <summary>The players waiting for this player's answer to their friend request.</summary>
        [Msg(MessageHeader.FRIEND_SQ_LIST)]
        void OnFriendRequests(Session s, NetBitStream m)
        {
            s.Send(FriendListMsg(MessageHeader.FRIEND_SQ_LIST, Players(s.Account.FriendRequests)));
        }

        /// <summary>
        /// Search: [string text] → the other players whose nickname holds the text, or whose id it is.
        /// </summary>
        [Msg(MessageHeader.FRIEND_SEARCH)]
        void OnFriendSearch(Session s, NetBitStream m)
        {
            string text = m.ReadString().Trim();
            List<Account> found = state.Accounts.FindAll(a => a != s.Account
                && (a.Nickname.Contains(text) || a.PlayerId.ToString() == text));
            if (found.Count > 255)
            {
                found.RemoveRange(255, found.Count - 255);
            }
            s.Send(FriendListMsg(MessageHeader.FRIEND_SEARCH, found));
        }

        /// <summary>
        /// Friend request: [uint id] → [byte 0 sent, 1 unknown player, oneself or already a friend]. An online player gets the
        /// request dot (20006 [1]).
        /// </summary>
        [Msg(MessageHeader.FRIEND_APPLY)]
        void OnFriendApply(Session s, NetBitStream m)
        {
            Account a = s.Account;
            Account to = state.FindById(m.ReadUInt());
            if (to == null || to == a || to.Friends.Contains(a.PlayerId))
            {
                s.Send(Msg(MessageHeader.FRIEND_APPLY, (byte)1));
                return;
            }
            if (!to.FriendRequests.Contains(a.PlayerId))
            {
                to.FriendRequests.Add(a.PlayerId);
            }
            Session other = FindSession(to.PlayerId);
            if (other != null)
            {
                other.Send(Msg(20006, (byte)1));
            }
            s.Send(Msg(MessageHeader.FRIEND_APPLY, (byte)0));
        }

        /// <summary>
        /// Answer a friend request: [uint id][byte 1 accept, 0 decline] → [byte 0 done, 1 no such request], then FRIEND_YQ_AGREE [0]
        /// so that the client lists its requests again. Accepting makes both friends and counts for the add-a-friend mission.
        /// </summary>
        [Msg(MessageHeader.FRIEND_AGREE)]
        void OnFriendAgree(Session s, NetBitStream m)
        {
            Account a = s.Account;
            uint id = m.ReadUInt();
            byte ok = m.ReadByte();
            Account from = state.FindById(id);
            if (!a.FriendRequests.Remove(id) || from == null)
            {
                s.Send(Msg(MessageHeader.FRIEND_AGREE, (byte)1));
                return;
            }
            if (ok == 1 && !a.Friends.Contains(id))
            {
                a.Friends.Add(id);
                from.Friends.Add(a.PlayerId);
                from.FriendRequests.Remove(a.PlayerId);
                a.GetMission(AddFriendMission).Done++;
                from.GetMission(AddFriendMission).Done++;
            }
            s.Send(Msg(MessageHeader.FRIEND_AGREE, (byte)0));
            s.Send(Msg(MessageHeader.FRIEND_YQ_AGREE, (byte)0));
        }

        /// <summary>
        /// Delete a friend (on both sides): [uint id] → [byte 0 done, 1 not a friend].
        /// </summary>
        [Msg(MessageHeader.FRIEND_UNLOCK)]
        void OnFriendDelete(Session s, NetBitStream m)
        {
            Account a = s.Account;
            uint id = m.ReadUInt();
            byte ret = (byte)(a.Friends.Remove(id) ? 0 : 1);
            Account other = state.FindById(id);
            if (other != null)
            {
                other.Friends.Remove(a.PlayerId);
            }
            s.Send(Msg(MessageHeader.FRIEND_UNLOCK, ret));
        }

        /// <summary>
        /// Avatar change: [byte head] → [byte 0 ok, 1 no such avatar (1-5)].
        /// </summary>
        [Msg(MessageHeader.CHG_HEAD)]
        void OnChangeHead(Session s, NetBitStream m)
        {
            byte head = m.ReadByte();
            byte ret = (byte)(head >= 1 && head <= 5 ? 0 : 1);
            if (ret == 0)
            {
                s.Account.Head = head;
            }
            s.Send(Msg(MessageHeader.CHG_HEAD, ret));
        }

        /// <summary>
        /// Match history of a player: [uint id] → [byte n] n×{byte place (1 a win), ushort kills, ushort assists, ushort deaths,
        /// uint unix seconds, byte sort, byte hero}, newest first.
        /// </summary>
        [Msg(MessageHeader.PVP_HISTORY)]
        void OnPvpHistory(Session s, NetBitStream m)
        {
            Account a = state.FindById(m.ReadUInt());
            List<MatchRecord> list = a == null ? new List<MatchRecord>() : new List<MatchRecord>(a.History);
            list.Reverse();
            if (list.Count > HistorySize)
            {
                list.RemoveRange(HistorySize, list.Count - HistorySize);
            }
            NetBitStream r = Msg(MessageHeader.PVP_HISTORY, (byte)list.Count);
            foreach (MatchRecord h in list)
            {
                r.WriteByte((byte)h.Place);
                r.WriteUShort((ushort)h.Kills);
                r.WriteUShort((ushort)h.Assists);
                r.WriteUShort((ushort)h.Deaths);
                r.WriteUInt((uint)h.Time);
                r.WriteByte((byte)h.Sort);
                r.WriteByte((byte)h.Hero);
            }
            s.Send(r);
        }

        /// <summary>
        /// The end of a match for one player (the battle side calls it with the result, after paying the match gold): the match
        /// goes into the history, counts for the daily missions, the tier moves (place 1 +1, else -1, not below 0) and, if the
        /// player is online, 46012 [ushort tier][uint gold][byte gold this match] shows the change. Sort is the game type
        /// (1 ranked, 2 and 3 the casual modes; 0 a local match, whose result does not say). False for an unknown player.
        /// </summary>
        public bool EndOfMatch(uint playerId, int sort, int place, int kills, int assists, int deaths, int hero, bool mvp, uint gold)
        {
            lock (state)
            {
                Account a = state.FindById(playerId);
                if (a == null)
                {
                    return false;
                }
                MatchRecord h = new MatchRecord();
                h.Place = place;
                h.Kills = kills;
                h.Assists = assists;
                h.Deaths = deaths;
                h.Time = GameState.Now();
                h.Sort = sort;
                h.Hero = hero;
                a.History.Add(h);
                CountMissions(a, h, mvp);
                int tier = Math.Max(0, a.Tier + (place == 1 ? 1 : -1));
                if (tier != a.Tier)
                {
                    a.Tier = tier;
                    a.TierTime = h.Time;
                }
                Session s = FindSession(playerId);
                if (s != null)
                {
                    s.Send(Msg(46012, (ushort)a.Tier, a.Gold, (byte)Math.Min(gold, 255u)));
                }
                return true;
            }
        }

        /// <summary>
        /// A solo result (recorded by Lobby.Battle.cs) ends the match here: its result does not say the game type (sort 0).
        /// </summary>
        partial void AfterMessage(Session s, NetBitStream msg)
        {
            if (msg.MsgId == MessageHeader.SOLO_GAME_RESULT && s.Account != null && s.Account.SoloResults.Count > 0)
            {
                SoloResult r = s.Account.SoloResults[s.Account.SoloResults.Count - 1];
                EndOfMatch(s.Account.PlayerId, 0, r.TeamRank, r.Kills, r.Assists, r.Deaths, r.Hero, r.Mvp == 1, r.Gold);
            }
        }

        /// <summary>
        /// Mission types: 1 and 2 casual matches (sort 2, 3), 3 ranked matches, 4 ranked wins, 6 ranked matches with the
        /// mission hero, 7 ranked MVPs, 8 kills, 9 assists. Type 5 (captures, buildings) is not in a result.
        /// </summary>
        static void CountMissions(Account a, MatchRecord h, bool mvp)
        {
            foreach (string[] row in GameState.Table("mission"))
            {
                int type = int.Parse(row[1]);
                bool ranked = h.Sort == 1;
                int add = 0;
                if ((type == 1 && h.Sort == 2) || (type == 2 && h.Sort == 3) || (type == 3 && ranked)
                    || (type == 4 && ranked && h.Place == 1) || (type == 6 && ranked && h.Hero == a.MissionHero)
                    || (type == 7 && ranked && mvp))
                {
                    add = 1;
                }
                else if (type == 8)
                {
                    add = h.Kills;
                }
                else if (type == 9)
                {
                    add = h.Assists;
                }
                a.GetMission(int.Parse(row[0])).Done += add;
            }
        }
    }
}
