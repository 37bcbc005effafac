// Stand-in for the game's lobby server: team room requests, invitations, match checks and the battle server address.
using System;
using AlvaTix;
using MessageIdentifiers;

namespace AlvaTix.Server
{
    public partial class LobbyServer
    {
        /// <summary>
        /// 0 free to play, 1 an unfinished match (reconnect offered), 2 the last match is settling, 3 maintenance.
        /// </summary>
        byte MatchCheck(Account a)
        {
            return state.Maintenance ? (byte)3 : (byte)a.MatchState;
        }

        /// <summary>
        /// Create a team room: [byte MatchCheck]; on 0 the player leads a new team.
        /// </summary>
        [Msg(MessageHeader.CREATE_TEAM)]
        void OnCreateTeam(Session s, NetBitStream m)
        {
            if (!LoggedIn(s, m))
            {
                return;
            }
            byte ret = MatchCheck(s.Account);
            if (ret == 0)
            {
                state.CreateTeam(s.Account.PlayerId);
            }
            s.Send(Msg(MessageHeader.CREATE_TEAM, ret));
        }

        /// <summary>
        /// Before a solo/relax hero pick: [byte MatchCheck].
        /// </summary>
        [Msg(MessageHeader.CHECK_IN_GAME)]
        void OnCheckInGame(Session s, NetBitStream m)
        {
            if (!LoggedIn(s, m))
            {
                return;
            }
            s.Send(Msg(MessageHeader.CHECK_IN_GAME, MatchCheck(s.Account)));
        }

        /// <summary>
        /// Battle server address: [string ip][ushort port].
        /// </summary>
        [Msg(MessageHeader.WAR_SER_INFO)]
        void OnWarServerInfo(Session s, NetBitStream m)
        {
            s.Send(Msg(MessageHeader.WAR_SER_INFO, "127.0.0.1", (ushort)BattlePort));
        }

        /// <summary>
        /// Accept an invitation: [uint teamId] → [byte 0 joined, 1 the team is gone or has started].
        /// </summary>
        [Msg(41002)]
        void OnAcceptInvitation(Session s, NetBitStream m)
        {
            if (!LoggedIn(s, m))
            {
                return;
            }
            uint teamId = m.ReadUInt();
            Team t;
            byte ret = 1;
            if (state.Teams.TryGetValue(teamId, out t) && !t.Started)
            {
                state.LeaveTeams(s.Account.PlayerId);
                t.Members.Add(s.Account.PlayerId);
                ret = 0;
            }
            s.Send(Msg(41002, ret));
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
    }
}
