// Stand-in for the game's lobby server: team room requests, invitations, hero picks, match checks, the match start and the battle server address.
using System;
using System.Collections.Generic;
using AlvaTix;
using MessageIdentifiers;

namespace AlvaTix.Server
{
    public partial class LobbyServer
    {
        /// <summary>The battle server the matches run on (set by GameServer).</summary>
        public BattleServer Battle;

        /// <summary>Seats of a team room (tx0..tx2).</summary>
        public const int TeamSize = 3;

        /// <summary>
        /// 0 free to play, 1 an unfinished match (reconnect offered), 2 the last match is settling, 3 maintenance.
        /// </summary>
        byte MatchCheck(Account a)
        {
            return state.Maintenance ? (byte)3 : (byte)a.MatchState;
        }

        /// <summary>
        /// Create a team room: [byte MatchCheck]; on 0 the player leads a new team and gets its member list (41003).
        /// </summary>
        [Msg(MessageHeader.CREATE_TEAM)]
        void OnCreateTeam(Session s, NetBitStream m)
        {
            byte ret = MatchCheck(s.Account);
            Team t = ret == 0 ? state.CreateTeam(s.Account.PlayerId) : null;
            s.Send(Msg(MessageHeader.CREATE_TEAM, ret));
            if (t != null)
            {
                SendTeam(t);
            }
        }

        /// <summary>
        /// Before a solo/relax hero pick: [byte MatchCheck].
        /// </summary>
        [Msg(MessageHeader.CHECK_IN_GAME)]
        void OnCheckInGame(Session s, NetBitStream m)
        {
            s.Send(Msg(MessageHeader.CHECK_IN_GAME, MatchCheck(s.Account)));
        }

        /// <summary>
        /// Battle server address: [string ip][ushort port].
        /// </summary>
        [Msg(MessageHeader.WAR_SER_INFO, BeforeLogin = true)]
        void OnWarServerInfo(Session s, NetBitStream m)
        {
            s.Send(Msg(MessageHeader.WAR_SER_INFO, "127.0.0.1", (ushort)BattlePort));
        }

        /// <summary>
        /// Accept an invitation: [uint teamId] → [byte 0 joined, 1 the team is gone, full or has started]; on 0 every
        /// member gets the new member list.
        /// </summary>
        [Msg(41002)]
        void OnAcceptInvitation(Session s, NetBitStream m)
        {
            uint teamId = m.ReadUInt();
            Team t;
            byte ret = 1;
            if (state.Teams.TryGetValue(teamId, out t) && !t.Started && t.Members.Count < TeamSize
                && !t.Members.Contains(s.Account.PlayerId) && MatchCheck(s.Account) == 0)
            {
                Leave(s.Account.PlayerId);
                t.Members.Add(s.Account.PlayerId);
                ret = 0;
            }
            s.Send(Msg(41002, ret));
            if (ret == 0)
            {
                SendTeam(t);
            }
        }

        /// <summary>
        /// Pushes 41001 (an invitation from fromPlayerId into the team they are in, a new one if none) to a logged-in player.
        /// Returns false when either player is unknown or the invited one is not online.
        /// </summary>
        public bool PushInvitation(uint toPlayerId, uint fromPlayerId)
        {
            lock (state)
            {
                Account from = state.FindById(fromPlayerId);
                Session to = FindSession(toPlayerId);
                if (from == null || to == null)
                {
                    return false;
                }
                Team t = state.FindTeamOf(fromPlayerId);
                if (t == null)
                {
                    t = state.CreateTeam(fromPlayerId);
                }
                to.Send(Msg(MessageHeader.TEAM_GAME_APPLY_SEND, t.Id, from.PlayerId, from.Nickname, (byte)from.Head, (ushort)from.Tier));
                return true;
            }
        }

        /// <summary>
        /// Invite a friend into the room: [uint friendId]; no reply. The friend, if online and not in that room, gets 41001.
        /// </summary>
        [Msg(MessageHeader.TEAM_GAME_APPLY_SEND)]
        void OnInvite(Session s, NetBitStream m)
        {
            uint friendId = m.ReadUInt();
            Team t = state.FindTeamOf(s.Account.PlayerId);
            if (t != null && !t.Members.Contains(friendId) && s.Account.Friends.Contains(friendId))
            {
                PushInvitation(friendId, s.Account.PlayerId);
            }
        }

        /// <summary>
        /// Pick a hero and skin slot in the room: [byte hero][byte skin slot]. A hero the player owns or may try, with a
        /// slot of its skin list, is taken; every member gets the member list (which also clears the sender's overlay).
        /// </summary>
        [Msg(MessageHeader.TEAM_GAME_CHG_ROLE)]
        void OnTeamPick(Session s, NetBitStream m)
        {
            int hero = m.ReadByte();
            int skin = m.ReadByte();
            Team t = state.FindTeamOf(s.Account.PlayerId);
            if (t == null)
            {
                s.Send(Msg(MessageHeader.TEAM_GAME_CHG_ROLE, (uint)0, (byte)0));
                return;
            }
            if (CanPlay(s.Account, hero, skin))
            {
                TeamSeat seat = t.Seat(s.Account.PlayerId);
                seat.Hero = hero;
                seat.Skin = skin;
            }
            SendTeam(t);
        }

        /// <summary>A member is ready: no payload; every member gets the member list.</summary>
        [Msg(MessageHeader.TEAM_GAME_READY)]
        void OnTeamReady(Session s, NetBitStream m)
        {
            Team t = state.FindTeamOf(s.Account.PlayerId);
            if (t == null)
            {
                s.Send(Msg(MessageHeader.TEAM_GAME_CHG_ROLE, (uint)0, (byte)0));
                return;
            }
            t.Seat(s.Account.PlayerId).Ready = true;
            SendTeam(t);
        }

        /// <summary>
        /// The leader removes a member: [uint playerId]. Every member, the removed one too, gets 41005 [playerId]; the rest
        /// get the member list. Anyone else's request is ignored.
        /// </summary>
        [Msg(MessageHeader.TEAM_GAME_EXPEL_TEAM_PLAYER)]
        void OnTeamExpel(Session s, NetBitStream m)
        {
            uint id = m.ReadUInt();
            Team t = state.FindTeamOf(s.Account.PlayerId);
            if (t == null || t.LeaderId != s.Account.PlayerId || id == t.LeaderId || !t.Members.Contains(id))
            {
                return;
            }
            SendToTeam(t, Msg(MessageHeader.TEAM_GAME_EXPEL_TEAM_PLAYER, id));
            Leave(id);
        }

        /// <summary>Room chat: [string text] → 41006 [uint sender][string name][string text] to every member.</summary>
        [Msg(MessageHeader.TEAM_GAME_MSG)]
        void OnTeamChat(Session s, NetBitStream m)
        {
            string text = m.ReadString();
            Team t = state.FindTeamOf(s.Account.PlayerId);
            if (t != null)
            {
                SendToTeam(t, Msg(MessageHeader.TEAM_GAME_MSG, s.Account.PlayerId, s.Account.Nickname, text));
            }
        }

        /// <summary>
        /// Leave the room: no payload → [byte 0 left, 1 the team has started a match]. The others get the member list
        /// (the next member leads when the leader leaves).
        /// </summary>
        [Msg(MessageHeader.TEAM_GAME_QUIT)]
        void OnTeamQuit(Session s, NetBitStream m)
        {
            Team t = state.FindTeamOf(s.Account.PlayerId);
            if (t != null && t.Started)
            {
                s.Send(Msg(MessageHeader.TEAM_GAME_QUIT, (byte)1));
                return;
            }
            s.Send(Msg(MessageHeader.TEAM_GAME_QUIT, (byte)0));
            Leave(s.Account.PlayerId);
        }

        /// <summary>
        /// The hero for a casual or solo match: [byte hero][byte skin slot] → [byte 0 taken, 1 a hero the player can't
        /// play or a slot it hasn't]. On 0 the client asks to start (TEAM_GAME_BEGIN).
        /// </summary>
        [Msg(SendType.SELECT_ROLE)]
        void OnSelectRole(Session s, NetBitStream m)
        {
            int hero = m.ReadByte();
            int skin = m.ReadByte();
            byte ret = 1;
            if (CanPlay(s.Account, hero, skin))
            {
                s.Account.PickHero = hero;
                s.Account.PickSkin = skin;
                ret = 0;
            }
            s.Send(Msg(SendType.SELECT_ROLE, ret));
        }

        /// <summary>
        /// Start a match: [byte game type]. A team's leader starts it for the team (every other member ready, every member
        /// with a hero); a player in no team starts alone with the SELECT_ROLE hero. The players get 41009 [0]
        /// (matching), the match starts on the battle server at once and each gets 41011 with its address. When it
        /// can't start: 41009 [3] (matching ended) to the sender.
        /// </summary>
        [Msg(MessageHeader.TEAM_GAME_BEGIN)]
        void OnBegin(Session s, NetBitStream m)
        {
            int sort = m.ReadByte();
            Team t = state.FindTeamOf(s.Account.PlayerId);
            List<MatchPlayer> players = new List<MatchPlayer>();
            if (t != null)
            {
                if (t.LeaderId == s.Account.PlayerId)
                {
                    foreach (uint id in t.Members)
                    {
                        TeamSeat seat = t.Seat(id);
                        if (seat.Hero == 0 || (!seat.Ready && id != t.LeaderId))
                        {
                            players.Clear();
                            break;
                        }
                        players.Add(Player(state.FindById(id), seat.Hero, seat.Skin));
                    }
                }
            }
            else if (s.Account.PickHero != 0)
            {
                players.Add(Player(s.Account, s.Account.PickHero, s.Account.PickSkin));
            }
            if (sort < 1 || sort > 3 || players.Count == 0 || Battle == null
                || players.Exists(p => MatchCheck(state.FindById(p.Id)) != 0))
            {
                s.Send(Msg(MessageHeader.TEAM_GAME_BEGIN, (byte)3));
                return;
            }
            foreach (MatchPlayer p in players)
            {
                Account a = state.FindById(p.Id);
                Hero h = a.GetHero(p.Hero);
                if (!a.OwnsHero(p.Hero))
                {
                    h.Trials--;
                }
                a.PickHero = 0;
            }
            if (t != null)
            {
                t.Started = true;
                state.Teams.Remove(t.Id);
            }
            NetBitStream matching = Msg(MessageHeader.TEAM_GAME_BEGIN, (byte)0);
            NetBitStream address = Msg(MessageHeader.WAR_SER_INFO, "127.0.0.1", (ushort)BattlePort);
            Battle.StartMatch(sort, players);
            foreach (MatchPlayer p in players)
            {
                Session ps = FindSession(p.Id);
                if (ps != null)
                {
                    ps.Send(matching);
                    ps.Send(address);
                }
            }
        }

        /// <summary>A hero the account owns or has trial games of, and a slot of its skin list.</summary>
        static bool CanPlay(Account a, int hero, int skin)
        {
            HeroRow row = HeroTables.Hero(hero);
            if (row == null || skin < 1 || skin > row.Skins.Length)
            {
                return false;
            }
            return a.OwnsHero(hero) || a.GetHero(hero).Trials > 0;
        }

        /// <summary>A match player on team 1 with the hero's building levels.</summary>
        static MatchPlayer Player(Account a, int hero, int skin)
        {
            MatchPlayer p = new MatchPlayer();
            p.Id = a.PlayerId;
            p.Name = a.Nickname;
            p.Team = 1;
            p.Hero = hero;
            p.Skin = skin;
            Hero h = a.GetHero(hero);
            for (int i = 0; i < 3; i++)
            {
                p.Build[i] = h.Build[i];
            }
            return p;
        }

        /// <summary>
        /// The player leaves their team; the others get the member list (an empty team is gone).
        /// </summary>
        void Leave(uint playerId)
        {
            Team t = state.FindTeamOf(playerId);
            state.LeaveTeams(playerId);
            if (t == null || t.Members.Count == 0)
            {
                return;
            }
            t.Seats.Remove(playerId);
            t.LeaderId = t.Members[0];
            SendTeam(t);
        }

        /// <summary>
        /// 41003 to every member: [uint leader][byte n] n × {uint id, string name, byte hero (0 none), ushort tier,
        /// byte ready, byte skin slot}, the leader first.
        /// </summary>
        void SendTeam(Team t)
        {
            NetBitStream r = Msg(MessageHeader.TEAM_GAME_CHG_ROLE, t.LeaderId, (byte)t.Members.Count);
            foreach (uint id in t.Members)
            {
                Account a = state.FindById(id);
                TeamSeat seat = t.Seat(id);
                r.WriteUInt(id);
                r.WriteString(a.Nickname);
                r.WriteByte((byte)seat.Hero);
                r.WriteUShort((ushort)a.Tier);
                r.WriteByte((byte)(seat.Ready ? 1 : 0));
                r.WriteByte((byte)seat.Skin);
            }
            SendToTeam(t, r);
        }

        void SendToTeam(Team t, NetBitStream msg)
        {
            foreach (uint id in t.Members)
            {
                Session ms = FindSession(id);
                if (ms != null)
                {
                    ms.Send(msg);
                }
            }
        }
    }
}
