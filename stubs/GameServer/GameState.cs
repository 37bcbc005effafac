// Stand-in for the game's servers: the account store, seeded from the JSON data file and kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace AlvaTix.Server
{
    /// <summary>
    /// Everything the servers know. The data file is this class in JSON (camelCase names).
    /// Handlers run under lock (state); a test reading it while the client plays should lock it too.
    /// </summary>
    public partial class GameState
    {
        /// <summary>Notice text: the web notice pages and the lobby notice (60000).</summary>
        public string Notice = "";
        /// <summary>Text of the recharge event page (pay_event).</summary>
        public string PayEventText = "";
        /// <summary>Current season (10000 currentSeason).</summary>
        public int Season = 1;
        /// <summary>Minutes a session may play before an unbound or under-age player is reminded (10013).</summary>
        public int AntiAddictionMinutes = 60;
        /// <summary>Matches can't start: CREATE_TEAM / CHECK_IN_GAME answer 3.</summary>
        public bool Maintenance;
        /// <summary>Words a nickname may not contain (10004 answer 2).</summary>
        public List<string> BannedWords = new List<string>();
        /// <summary>What a new guest account starts with (its ids and names are set on creation).</summary>
        public Account NewAccount = new Account();
        public List<Account> Accounts = new List<Account>();
        public List<GiftCode> GiftCodes = new List<GiftCode>();

        /// <summary>Team rooms (not in the data file).</summary>
        [JsonIgnore]
        public Dictionary<uint, Team> Teams = new Dictionary<uint, Team>();
        [JsonIgnore]
        public uint NextTeamId = 1;

        static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
        };

        public static GameState Load(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return new GameState();
            }
            return JsonSerializer.Deserialize<GameState>(File.ReadAllText(path), jsonOptions);
        }

        public Account FindById(uint playerId)
        {
            return Accounts.Find(a => a.PlayerId == playerId);
        }

        public Account FindByDevice(string deviceId)
        {
            return Accounts.Find(a => a.DeviceId == deviceId);
        }

        public Account FindByAccountName(string name)
        {
            return Accounts.Find(a => a.AccountName == name);
        }

        public Account FindByNickname(string nickname)
        {
            return Accounts.Find(a => a.Nickname == nickname);
        }

        /// <summary>
        /// A new account from the NewAccount template, with the next player id and a default nickname.
        /// </summary>
        public Account CreateAccount()
        {
            Account a = JsonSerializer.Deserialize<Account>(JsonSerializer.Serialize(NewAccount, jsonOptions), jsonOptions);
            uint id = 10001;
            foreach (Account other in Accounts)
            {
                id = Math.Max(id, other.PlayerId + 1);
            }
            a.PlayerId = id;
            a.Nickname = "玩家" + id;
            Accounts.Add(a);
            return a;
        }

        /// <summary>
        /// A new team led by the player (who leaves any other team).
        /// </summary>
        public Team CreateTeam(uint leaderId)
        {
            LeaveTeams(leaderId);
            Team t = new Team();
            t.Id = NextTeamId++;
            t.LeaderId = leaderId;
            t.Members.Add(leaderId);
            Teams[t.Id] = t;
            return t;
        }

        public Team FindTeamOf(uint playerId)
        {
            foreach (Team t in Teams.Values)
            {
                if (t.Members.Contains(playerId))
                {
                    return t;
                }
            }
            return null;
        }

        public void LeaveTeams(uint playerId)
        {
            foreach (Team t in new List<Team>(Teams.Values))
            {
                t.Members.Remove(playerId);
                if (t.Members.Count == 0)
                {
                    Teams.Remove(t.Id);
                }
            }
        }

        public static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }

    public partial class Account
    {
        public uint PlayerId;
        /// <summary>Login name; "" for a guest that has not registered or bound one.</summary>
        public string AccountName = "";
        public string Password = "";
        /// <summary>Device id of guest login (60003).</summary>
        public string DeviceId = "";
        public string IdCard = "";
        public string RealName = "";
        public string Nickname = "";
        public int Head = 1;
        /// <summary>Rank level (10000 lv): tier image (tier-1)/9+1, 64 and up is tier 7.</summary>
        public int Tier;
        public uint Gold;
        public uint Diamonds;
        /// <summary>False: the client runs the tutorial match after the hero list.</summary>
        public bool TutorialDone;
        /// <summary>Ranked games played (relax mode opens at 3).</summary>
        public int GameTimes;
        /// <summary>Free market claims today per slot (0-2; 3 is the awakening trial).</summary>
        public int[] FreeMarketCounts = new int[4];
        /// <summary>Unix seconds when each free market slot (0-2) is ready again.</summary>
        public long[] FreeMarketNext = new long[3];
        public bool NewbieBought;
        public int WeekCard;
        public int MonthCard;
        public int WeekCardTimes;
        public int MonthCardTimes;
        public bool NewHeroBought;
        /// <summary>Total recharged.</summary>
        public uint Recharge;
        /// <summary>Hero of the new-hero bundle (0: none).</summary>
        public int LockHero;
        /// <summary>Unix seconds when the lucky wheel is ready again.</summary>
        public long RotaryNext;
        /// <summary>Last match: 0 none, 1 unfinished (reconnect offered), 2 still settling.</summary>
        public int MatchState;
        /// <summary>Gift code groups already redeemed.</summary>
        public List<string> GiftGroups = new List<string>();
        public List<Hero> Heroes = new List<Hero>();

        /// <summary>Bound to an account with a real name (10000 iBeBangDing).</summary>
        [JsonIgnore]
        public bool Bound
        {
            get { return AccountName != "" && IdCard != ""; }
        }

        /// <summary>Age in years from the ID card's birth date; 0 without one.</summary>
        [JsonIgnore]
        public int Age
        {
            get
            {
                string birth;
                if (IdCard.Length == 18)
                {
                    birth = IdCard.Substring(6, 8);
                }
                else if (IdCard.Length == 15)
                {
                    birth = "19" + IdCard.Substring(6, 6);
                }
                else
                {
                    return 0;
                }
                DateTime day;
                if (!DateTime.TryParseExact(birth, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out day))
                {
                    return 0;
                }
                DateTime today = DateTime.Today;
                int age = today.Year - day.Year;
                if (day.AddYears(age) > today)
                {
                    age--;
                }
                return Math.Max(age, 0);
            }
        }

        public Hero GetHero(int heroId)
        {
            Hero h = Heroes.Find(x => x.Id == heroId);
            if (h == null)
            {
                h = new Hero();
                h.Id = heroId;
                Heroes.Add(h);
            }
            return h;
        }
    }

    public class Hero
    {
        public int Id;
        public bool Unlocked;
        /// <summary>Level (0-5) of the hero's three building cards.</summary>
        public int[] Build = new int[3];
        /// <summary>Cards held for each building.</summary>
        public uint[] Cards = new uint[3];
        /// <summary>Trial games left.</summary>
        public int Trials;
        public List<Skin> Skins = new List<Skin>();
    }

    public class Skin
    {
        public int Id;
        public bool Unlocked;
        /// <summary>Fragments held.</summary>
        public int Fragments;
    }

    /// <summary>
    /// A gift code (10006). Type: 1 hero (value = hero id), 2 gold, 3 diamonds, 6 building card ×3
    /// (value = card id (hero-1)*3+slot), 7 skin (value = skin id, Hero = its hero).
    /// </summary>
    public class GiftCode
    {
        public string Code = "";
        /// <summary>One redemption per account per group; "" means the code itself.</summary>
        public string Group = "";
        public int Type;
        public uint Value;
        public int Hero;
        public bool Expired;
    }

    public partial class Team
    {
        public uint Id;
        public uint LeaderId;
        public List<uint> Members = new List<uint>();
        public bool Started;
    }
}
