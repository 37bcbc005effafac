// Stand-in for the game's servers: the social side of an account (mail, daily missions, friends, match history, tier time).
using System.Collections.Generic;

namespace AlvaTix.Server
{
    public partial class Account
    {
        public List<Mail> Mails = new List<Mail>();
        /// <summary>Progress of the daily missions (rows of the mission table); a mission not listed here is at 0.</summary>
        public List<MissionProgress> Missions = new List<MissionProgress>();
        /// <summary>Hero named in the "[角色]" missions (51000 heroId).</summary>
        public int MissionHero = 1;
        /// <summary>Player ids of the friends.</summary>
        public List<uint> Friends = new List<uint>();
        /// <summary>Player ids of those who asked to become this player's friend, waiting for an answer.</summary>
        public List<uint> FriendRequests = new List<uint>();
        /// <summary>Unix seconds of the last tier change (the friend rank puts the earlier first on equal tiers).</summary>
        public long TierTime;
        /// <summary>Matches played, oldest first (13003).</summary>
        public List<MatchRecord> History = new List<MatchRecord>();

        public MissionProgress GetMission(int id)
        {
            MissionProgress p = Missions.Find(x => x.Id == id);
            if (p == null)
            {
                p = new MissionProgress();
                p.Id = id;
                Missions.Add(p);
            }
            return p;
        }
    }

    /// <summary>
    /// A mail. Award types: 1 gold, 2 diamonds, 3 building card (id (hero-1)*3+slot), 4 hero, 5 skin (Hero = its hero).
    /// </summary>
    public class Mail
    {
        public uint Id;
        /// <summary>Unix seconds it was sent (the client lists the newest first).</summary>
        public uint Time;
        public string Title = "";
        public string Letter = "";
        public List<MailAward> Awards = new List<MailAward>();
        public bool Claimed;
    }

    public class MailAward
    {
        public int Type;
        public int Id;
        public uint Num;
        public int Hero;
    }

    public class MissionProgress
    {
        public int Id;
        /// <summary>Times done today; claimable from the table's count.</summary>
        public int Done;
        public bool Claimed;
    }

    /// <summary>One match of the history: place 1 is a win; sort is the game type.</summary>
    public class MatchRecord
    {
        public int Place;
        public int Kills;
        public int Assists;
        public int Deaths;
        public long Time;
        public int Sort;
        public int Hero;
    }
}
