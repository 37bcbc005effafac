// Stand-in for the game's battle server: logins, match setup, lockstep frames relaying the players' actions, resends, the end.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using AlvaTix;
using MessageIdentifiers;

namespace AlvaTix.Server
{
    /// <summary>
    /// A client connects on 41011's address, logs in (WAR_SER_LOGIN → 60011) and asks for its match (RECONNECT_GAME →
    /// 46009 with the setup, then UPDATE_GAME_END so its clock ends with the server's). Every 60 ms each running match
    /// sends the next frame (REMOTE_ACTION) with the ACTION_INFO bytes received since the last one, unchanged, to the
    /// players that joined it; RECONNECT_GAME_FRAME gets the frames in between again. After Options.MatchFrames frames,
    /// or on SHUIJING_BOOM, REMOTE_GAME_END; the first GAME_RESULT goes into the accounts (gold, games, history, tier with
    /// the 46012 push) and 46013 tells each player which of the others may be asked for friendship (0: neither lists the other).
    /// </summary>
    public class BattleServer : SessionServer
    {
        public const int FrameMs = 60;
        /// <summary>An ended match with no GAME_RESULT this long after its end is given up (its players are free again).</summary>
        public const int ResultWaitMs = 10000;

        /// <summary>Sessions that asked for their match (RECONNECT_GAME answered 0): they get its frames.</summary>
        readonly Dictionary<Session, Match> joined = new Dictionary<Session, Match>();
        readonly Stopwatch clock = Stopwatch.StartNew();
        readonly Random random;
        volatile bool running;

        /// <summary>The lobby, for the end of a match (history, tier push, friend marks).</summary>
        public LobbyServer Lobby;

        public BattleServer(GameState state, ServerOptions options) : base("battle", state, options)
        {
            random = options.Seed >= 0 ? new Random(options.Seed) : new Random();
        }

        public override void Start(int port)
        {
            running = true;
            base.Start(port);
            Background(TickLoop);
        }

        public override void Stop()
        {
            running = false;
            base.Stop();
        }

        /// <summary>
        /// A new match of the given players (in position order) on a random map and seed; frame 1 follows in 60 ms.
        /// Every player's last match is now this one (MatchState 1).
        /// </summary>
        public Match StartMatch(int sort, List<MatchPlayer> players)
        {
            lock (state)
            {
                Match m = new Match();
                m.Id = state.NextMatchId++;
                m.Sort = sort;
                m.Seed = (ushort)random.Next(10000);
                m.Map = random.Next(3) + 1;
                m.Players = players;
                m.StartMs = clock.ElapsedMilliseconds;
                state.Matches[m.Id] = m;
                foreach (MatchPlayer p in players)
                {
                    Account a = state.FindById(p.Id);
                    if (a != null)
                    {
                        a.MatchState = 1;
                    }
                }
                return m;
            }
        }

        protected override void Closed(Session s)
        {
            lock (state)
            {
                joined.Remove(s);
            }
        }

        protected override void Handle(Session s, NetBitStream m)
        {
            Match match;
            joined.TryGetValue(s, out match);
            switch (m.MsgId)
            {
                case MessageHeader.WAR_SER_LOGIN:
                    {
                        s.Account = state.FindById(m.ReadUInt());
                        s.Send(Msg(MessageHeader.WAR_SER_LOGIN, (byte)(s.Account != null ? 0 : 1)));
                        break;
                    }
                case MessageHeader.RECONNECT_GAME:
                    OnJoin(s);
                    break;
                case MessageHeader.ACTION_INFO:
                    if (match != null && !match.Ended)
                    {
                        match.Pending.Add(m.Payload);
                    }
                    break;
                case MessageHeader.RECONNECT_GAME_FRAME:
                    {
                        int upTo = m.ReadUShort();
                        int after = m.ReadUShort();
                        if (match != null)
                        {
                            SendFrames(s, match, after + 1, upTo - 1);
                        }
                        break;
                    }
                case MessageHeader.SHUIJING_BOOM:
                    if (match != null && !match.Ended)
                    {
                        End(match);
                    }
                    break;
                case MessageHeader.SEND_VALINFO:
                    if (match != null)
                    {
                        OnValInfo(match, m);
                    }
                    break;
                case MessageHeader.GAME_RESULT:
                    if (match != null && !match.Finished)
                    {
                        OnResult(match, m);
                    }
                    break;
                default:
                    Console.Error.WriteLine("battle: unknown message " + m.MsgId + " (" + m.Payload.Length + " bytes)");
                    break;
            }
        }

        /// <summary>
        /// RECONNECT_GAME: [byte 1] when the player has no running match; else [byte 0][byte sort][ushort seed][byte n]
        /// n × {uint id, string name, byte team, byte hero, byte build1-3, byte skin slot}[byte 1][byte own team][byte map],
        /// then UPDATE_GAME_END [ushort last frame]. Frames follow; a client that comes in late asks for the earlier ones.
        /// </summary>
        void OnJoin(Session s)
        {
            joined.Remove(s);
            Match match = s.Account == null ? null : state.FindMatchOf(s.Account.PlayerId);
            if (match == null || match.Ended)
            {
                if (s.Account != null && match == null && s.Account.MatchState == 1)
                {
                    // the match it was in is gone: nothing to go back to
                    s.Account.MatchState = 0;
                }
                s.Send(Msg(MessageHeader.RECONNECT_GAME, (byte)1));
                return;
            }
            MatchPlayer me = match.Players.Find(p => p.Id == s.Account.PlayerId);
            NetBitStream r = Msg(MessageHeader.RECONNECT_GAME, (byte)0, (byte)match.Sort, match.Seed, (byte)match.Players.Count);
            foreach (MatchPlayer p in match.Players)
            {
                r.WriteUInt(p.Id);
                r.WriteString(p.Name);
                r.WriteByte((byte)p.Team);
                r.WriteByte((byte)p.Hero);
                for (int i = 0; i < 3; i++)
                {
                    r.WriteByte((byte)p.Build[i]);
                }
                r.WriteByte((byte)p.Skin);
            }
            r.WriteByte(1);
            r.WriteByte((byte)me.Team);
            r.WriteByte((byte)match.Map);
            s.Send(r);
            s.Send(Msg((int)ERemote.UPDATE_GAME_END, (ushort)options.MatchFrames));
            joined[s] = match;
        }

        /// <summary>REMOTE_RECONNECT_ACTION packets [byte count][count frames] with frames from..to that exist.</summary>
        void SendFrames(Session s, Match match, int from, int to)
        {
            from = Math.Max(from, 1);
            to = Math.Min(to, match.Frames.Count);
            while (from <= to)
            {
                NetBitStream r = new NetBitStream();
                r.BeginWrite((ushort)ERemote.REMOTE_RECONNECT_ACTION);
                int count = 0;
                int size = 1;
                List<byte[]> frames = new List<byte[]>();
                while (from <= to && count < 255 && size + match.Frames[from - 1].Length < 60000)
                {
                    frames.Add(match.Frames[from - 1]);
                    size += match.Frames[from - 1].Length;
                    count++;
                    from++;
                }
                r.WriteByte((byte)count);
                foreach (byte[] f in frames)
                {
                    foreach (byte b in f)
                    {
                        r.WriteByte(b);
                    }
                }
                s.Send(r);
            }
        }

        /// <summary>SEND_VALINFO: [ushort trophies of teams 1-3][byte n] n × {uint id, ushort wood, stone, meat}[ushort frame].</summary>
        void OnValInfo(Match match, NetBitStream m)
        {
            int[] scores = new int[3];
            for (int i = 0; i < 3; i++)
            {
                scores[i] = m.ReadUShort();
            }
            int n = m.ReadByte();
            List<uint> ids = new List<uint>();
            List<int[]> res = new List<int[]>();
            for (int i = 0; i < n; i++)
            {
                ids.Add(m.ReadUInt());
                res.Add(new int[] { m.ReadUShort(), m.ReadUShort(), m.ReadUShort() });
            }
            int frame = m.ReadUShort();
            if (frame < match.ValFrame)
            {
                return;
            }
            match.ValFrame = frame;
            match.TeamScores = scores;
            for (int i = 0; i < n; i++)
            {
                Account a = match.Players.Exists(p => p.Id == ids[i]) ? state.FindById(ids[i]) : null;
                if (a != null)
                {
                    a.MatchRes = res[i];
                }
            }
        }

        /// <summary>
        /// GAME_RESULT: [byte n] n × {uint id, byte team place, ushort kills, ushort assists, ushort deaths, byte mvp}.
        /// The first one of a match counts (every client computes the same): each listed player of the match gets 100 gold
        /// for first place, else 50, one more game played, and the lobby's end of match (history, missions, tier, 46012).
        /// </summary>
        void OnResult(Match match, NetBitStream m)
        {
            int n = m.ReadByte();
            List<PlayerResult> results = new List<PlayerResult>();
            for (int i = 0; i < n; i++)
            {
                PlayerResult r = new PlayerResult();
                r.Id = m.ReadUInt();
                r.Place = m.ReadByte();
                r.Kills = m.ReadUShort();
                r.Assists = m.ReadUShort();
                r.Deaths = m.ReadUShort();
                r.Mvp = m.ReadByte();
                r.Gold = r.Place == 1 ? 100u : 50u;
                results.Add(r);
            }
            End(match);
            foreach (PlayerResult r in results)
            {
                MatchPlayer p = match.Players.Find(x => x.Id == r.Id);
                Account a = p == null ? null : state.FindById(r.Id);
                if (a == null)
                {
                    continue;
                }
                a.Gold += r.Gold;
                a.GameTimes++;
                match.Results.Add(r);
                if (Lobby != null)
                {
                    Lobby.EndOfMatch(r.Id, match.Sort, r.Place, r.Kills, r.Assists, r.Deaths, p.Hero, r.Mvp == 1, r.Gold);
                }
            }
            Finish(match);
            if (Lobby == null)
            {
                return;
            }
            foreach (MatchPlayer p in match.Players)
            {
                Account a = state.FindById(p.Id);
                Session lobby = Lobby.FindSession(p.Id);
                if (a == null || lobby == null)
                {
                    continue;
                }
                NetBitStream marks = Msg(46013, (byte)(match.Players.Count - 1));
                foreach (MatchPlayer other in match.Players)
                {
                    if (other != p)
                    {
                        Account b = state.FindById(other.Id);
                        marks.WriteUInt(other.Id);
                        marks.WriteByte((byte)(a.Friends.Contains(other.Id) || (b != null && b.Friends.Contains(a.PlayerId)) ? 1 : 0));
                    }
                }
                lobby.Send(marks);
            }
        }

        /// <summary>No more frames: REMOTE_GAME_END to the players; their last match is settling until its result.</summary>
        void End(Match match)
        {
            if (match.Ended)
            {
                return;
            }
            match.Ended = true;
            match.EndMs = clock.ElapsedMilliseconds;
            SendToJoined(match, Msg((int)ERemote.REMOTE_GAME_END));
            SetState(match, 2);
        }

        /// <summary>To the sessions that joined the match.</summary>
        void SendToJoined(Match match, NetBitStream msg)
        {
            foreach (KeyValuePair<Session, Match> j in joined)
            {
                if (j.Value == match)
                {
                    j.Key.Send(msg);
                }
            }
        }

        void Finish(Match match)
        {
            match.Finished = true;
            SetState(match, 0);
        }

        void SetState(Match match, int matchState)
        {
            foreach (MatchPlayer p in match.Players)
            {
                Account a = state.FindById(p.Id);
                if (a != null)
                {
                    a.MatchState = matchState;
                }
            }
        }

        /// <summary>Frame n is due n × 60 ms after the start; a late tick sends all that are due, numbered without gaps.</summary>
        void TickLoop()
        {
            while (running)
            {
                lock (state)
                {
                    long now = clock.ElapsedMilliseconds;
                    foreach (Match match in state.Matches.Values)
                    {
                        while (!match.Ended && now >= match.StartMs + (long)(match.Frames.Count + 1) * FrameMs)
                        {
                            NextFrame(match);
                        }
                        if (match.Ended && !match.Finished && now - match.EndMs > ResultWaitMs)
                        {
                            Finish(match);
                        }
                    }
                }
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// REMOTE_ACTION: [ushort frame][byte n][the n ACTION_INFO payloads as received][byte 0 joins]. At most 255
        /// actions a frame; the rest wait for the next.
        /// </summary>
        void NextFrame(Match match)
        {
            int n = Math.Min(match.Pending.Count, 255);
            NetBitStream f = new NetBitStream();
            f.BeginWrite((ushort)ERemote.REMOTE_ACTION);
            f.WriteUShort((ushort)(match.Frames.Count + 1));
            f.WriteByte((byte)n);
            for (int i = 0; i < n; i++)
            {
                foreach (byte b in match.Pending[i])
                {
                    f.WriteByte(b);
                }
            }
            f.WriteByte(0);
            match.Pending.RemoveRange(0, n);
            match.Frames.Add(f.Payload);
            SendToJoined(match, f);
            if (match.Frames.Count >= options.MatchFrames)
            {
                End(match);
            }
        }
    }
}
