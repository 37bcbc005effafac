// Stand-in for the game's servers: the shop area's state (market, free market, cards, cumulative recharge, wheel, sign-in, beginner packs) and the game tables it reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Serialization;

namespace AlvaTix.Server
{
    public partial class GameState
    {
        /// <summary>Heroes of the market's three hero packs (11005).</summary>
        public List<int> MarketHeroes = new List<int> { 2, 3, 4 };
        /// <summary>Heroes whose building cards are sold at a discount (TEHUI_HERO).</summary>
        public List<int> TehuiHeroes = new List<int> { 2, 3 };

        static readonly Dictionary<string, List<string[]>> tables = new Dictionary<string, List<string[]>>();

        /// <summary>
        /// Rows of a game table (the copies of src/Resources/Csv beside the program), header skipped, cells split on ','.
        /// </summary>
        public static List<string[]> Table(string name)
        {
            lock (tables)
            {
                List<string[]> rows;
                if (!tables.TryGetValue(name, out rows))
                {
                    rows = new List<string[]>();
                    string[] lines = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Csv", name + ".txt")).Replace("\r", "").Split('\n');
                    for (int i = 1; i < lines.Length; i++)
                    {
                        if (lines[i].Trim() != "")
                        {
                            rows.Add(lines[i].Split(','));
                        }
                    }
                    tables[name] = rows;
                }
                return rows;
            }
        }

        /// <summary>The row of a table whose first cell is the id, or null.</summary>
        public static string[] Row(string name, int id)
        {
            return Table(name).Find(r => int.Parse(r[0]) == id);
        }

        /// <summary>Days since 1970 in local time: daily counters belong to one day.</summary>
        public static long Today()
        {
            return (long)(DateTime.Now.Date - new DateTime(1970, 1, 1)).TotalDays;
        }
    }

    public partial class Account
    {
        /// <summary>The day the daily counters (free market, card claims, discounts) belong to.</summary>
        public long Day;
        /// <summary>Heroes whose market pack was paid and its cards given (11006).</summary>
        public List<int> MarketBought = new List<int>();
        /// <summary>Diamonds bought in all (cumulative recharge, 51009).</summary>
        public uint RechargeDiamonds;
        /// <summary>Cumulative recharge tiers 1-8 claimed.</summary>
        public bool[] SumRechargeGot = new bool[8];
        /// <summary>Discounted building cards bought today: hero id → count per building slot.</summary>
        public Dictionary<int, int[]> TehuiBought = new Dictionary<int, int[]>();
        /// <summary>Solo results counted when the last match's ad bonus (11004) was taken.</summary>
        public int MatchAdTaken;
        /// <summary>Awakening trials won in the free market (slot 3), to be spent in a match.</summary>
        public int AwakeTrials;
        /// <summary>First day of the current sign-in week (0: none yet).</summary>
        public long SignWeekStart;
        /// <summary>Days of the current week signed (1-7), and 8 once the full-week reward was taken.</summary>
        public List<int> SignedDays = new List<int>();
        /// <summary>Unix seconds the beginner packs count from (0: not yet).</summary>
        public long BeginnerStart;
        /// <summary>Beginner packs 1-4 claimed.</summary>
        public bool[] BeginnerGot = new bool[4];

        /// <summary>Unlocked hero ids, in order.</summary>
        [JsonIgnore]
        public List<int> UnlockedHeroes
        {
            get
            {
                List<int> ids = new List<int>();
                foreach (Hero h in Heroes)
                {
                    if (h.Unlocked)
                    {
                        ids.Add(h.Id);
                    }
                }
                return ids;
            }
        }

        /// <summary>
        /// Gives one building card; card id = (hero - 1) * 3 + slot (1-3), as the evolve table numbers them.
        /// </summary>
        public void AddCard(int cardId, uint count)
        {
            GetHero((cardId - 1) / 3 + 1).Cards[(cardId - 1) % 3] += count;
        }

        /// <summary>Gives fragments of a skin to the hero whose skin it is.</summary>
        public void AddSkinFragments(int skinId, int count)
        {
            GetSkin(HeroTables.HeroOfSkin(skinId).Id, skinId).Fragments += count;
        }
    }
}
