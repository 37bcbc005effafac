// Stand-in for the game's servers: team room seats, online matches and what a match leaves in the accounts.
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace AlvaTix.Server
{
    public partial class GameState
    {
        /// <summary>Online matches by id, running and finished (not in the data file).</summary>
        [JsonIgnore]
        public Dictionary<uint, Match> Matches = new Dictionary<uint, Match>();
        [JsonIgnore]
        public uint NextMatchId = 1;

        /// <summary>The match the player is in (running or settling), or null.</summary>
        public Match FindMatchOf(uint playerId)
        {
            foreach (Match m in Matches.Values)
            {
                if (!m.Finished && m.Players.Exists(p => p.Id == playerId))
                {
                    return m;
                }
            }
            return null;
        }
    }

    public partial class Account
    {
        /// <summary>Hero and skin slot (1-based) picked for a casual or solo match (SELECT_ROLE).</summary>
        public int PickHero;
        public int PickSkin;
        /// <summary>Wood, stone and meat the last SEND_VALINFO of the player's last online match reported.</summary>
        public int[] MatchRes = new int[3];
    }

    public partial class Team
    {
        /// <summary>Each member's hero, skin slot and ready mark.</summary>
        public Dictionary<uint, TeamSeat> Seats = new Dictionary<uint, TeamSeat>();

        public TeamSeat Seat(uint playerId)
        {
            TeamSeat seat;
            if (!Seats.TryGetValue(playerId, out seat))
            {
                seat = new TeamSeat();
                Seats[playerId] = seat;
            }
            return seat;
        }
    }

    public class TeamSeat
    {
        /// <summary>0: no hero picked yet.</summary>
        public int Hero;
        /// <summary>1-based slot in the hero's skin list.</summary>
        public int Skin = 1;
        public bool Ready;
    }

    /// <summary>
    /// One online match on the battle server: its setup (46009), the frames sent so far, the actions waiting for the
    /// next frame, and what the clients reported.
    /// </summary>
    public class Match
    {
        public uint Id;
        /// <summary>Game type: 1 ranked, 2 and 3 the casual modes.</summary>
        public int Sort;
        public ushort Seed;
        /// <summary>1-based map number.</summary>
        public int Map;
        /// <summary>In position order (1..n).</summary>
        public List<MatchPlayer> Players = new List<MatchPlayer>();
        /// <summary>Payload of each REMOTE_ACTION sent; frame n is Frames[n - 1].</summary>
        public List<byte[]> Frames = new List<byte[]>();
        /// <summary>ACTION_INFO payloads received since the last frame.</summary>
        public List<byte[]> Pending = new List<byte[]>();
        /// <summary>When frame 1 was due (ms on the battle server's clock).</summary>
        public long StartMs;
        /// <summary>No more frames: REMOTE_GAME_END was sent; the players' last match is settling.</summary>
        public bool Ended;
        public long EndMs;
        /// <summary>The results are in the accounts (or were given up on); the players are free.</summary>
        public bool Finished;
        /// <summary>The last SEND_VALINFO: trophies of teams 1-3 and its frame.</summary>
        public int[] TeamScores = new int[3];
        public int ValFrame;
        /// <summary>The GAME_RESULT lines recorded, in the client's rank order.</summary>
        public List<PlayerResult> Results = new List<PlayerResult>();
    }

    public class MatchPlayer
    {
        public uint Id;
        public string Name = "";
        public int Team;
        public int Hero;
        public int[] Build = new int[3];
        public int Skin;
    }

    /// <summary>One GAME_RESULT line: team place 1-3, kills, assists, deaths, MVP (1 yes, 0 no, 255 none) and the gold paid.</summary>
    public class PlayerResult
    {
        public uint Id;
        public int Place;
        public int Kills;
        public int Assists;
        public int Deaths;
        public int Mvp;
        public uint Gold;
    }
}
