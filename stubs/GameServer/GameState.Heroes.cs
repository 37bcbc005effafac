// Stand-in for the game's servers: heroes, skins and cards of an account, priced by the game's own tables (unlock, skin, evolve).
using System;
using System.Collections.Generic;

namespace AlvaTix.Server
{
    public partial class Account
    {
        /// <summary>Special cards (card id 10000) held.</summary>
        public uint SpecialCards;

        /// <summary>Owned: unlocked on the account, or free in the unlock table (gold -1).</summary>
        public bool OwnsHero(int heroId)
        {
            Hero h = Heroes.Find(x => x.Id == heroId);
            HeroRow row = HeroTables.Hero(heroId);
            return (h != null && h.Unlocked) || (row != null && row.Gold == -1);
        }

        /// <summary>The account's record of a skin of a hero, added when missing.</summary>
        public Skin GetSkin(int heroId, int skinId)
        {
            Hero h = GetHero(heroId);
            Skin k = h.Skins.Find(x => x.Id == skinId);
            if (k == null)
            {
                k = new Skin();
                k.Id = skinId;
                h.Skins.Add(k);
            }
            return k;
        }
    }

    /// <summary>A row of the unlock table: a hero's prices and skins (the first is its base skin).</summary>
    public class HeroRow
    {
        public int Id;
        /// <summary>-1 owned from the start, 0 diamonds only.</summary>
        public int Gold;
        public int Diamond;
        /// <summary>-2: only by recharge.</summary>
        public int Special;
        public int[] Skins;
    }

    /// <summary>A row of the skin table.</summary>
    public class SkinRow
    {
        public int Id;
        public int Diamond;
        /// <summary>0 buyable; else a season, initial or recharge skin.</summary>
        public int Special;
        public int Fragment;
    }

    /// <summary>
    /// The game's tables the lobby prices heroes, skins and cards by (GameState.Table).
    /// </summary>
    public static class HeroTables
    {
        /// <summary>Gold and cards to raise a building card from level i (the client's Contans.arrCoinCost / arrCardCost).</summary>
        public static readonly uint[] CoinCost = { 100, 500, 1000, 2000, 5000 };
        public static readonly uint[] CardCost = { 2, 4, 10, 20, 50 };
        public const int MaxBuildLevel = 5;
        /// <summary>The special card's id.</summary>
        public const int SpecialCard = 10000;

        static SortedDictionary<int, HeroRow> heroes;
        static Dictionary<int, SkinRow> skins;
        static List<int> cards;

        public static SortedDictionary<int, HeroRow> Heroes
        {
            get
            {
                if (heroes == null)
                {
                    heroes = new SortedDictionary<int, HeroRow>();
                    foreach (string[] c in GameState.Table("unlock"))
                    {
                        HeroRow h = new HeroRow();
                        h.Id = int.Parse(c[0]);
                        h.Gold = int.Parse(c[2]);
                        h.Diamond = int.Parse(c[3]);
                        h.Special = int.Parse(c[4]);
                        h.Skins = Array.ConvertAll(c[5].Split('|'), int.Parse);
                        heroes.Add(h.Id, h);
                    }
                }
                return heroes;
            }
        }

        public static HeroRow Hero(int heroId)
        {
            HeroRow h;
            return Heroes.TryGetValue(heroId, out h) ? h : null;
        }

        public static SkinRow Skin(int skinId)
        {
            if (skins == null)
            {
                skins = new Dictionary<int, SkinRow>();
                foreach (string[] c in GameState.Table("skin"))
                {
                    SkinRow k = new SkinRow();
                    k.Id = int.Parse(c[0]);
                    k.Diamond = int.Parse(c[3]);
                    k.Special = int.Parse(c[4]);
                    k.Fragment = int.Parse(c[7]);
                    skins.Add(k.Id, k);
                }
            }
            SkinRow row;
            return skins.TryGetValue(skinId, out row) ? row : null;
        }

        /// <summary>The hero whose skin list holds the skin, or null.</summary>
        public static HeroRow HeroOfSkin(int skinId)
        {
            foreach (HeroRow h in Heroes.Values)
            {
                if (Array.IndexOf(h.Skins, skinId) >= 0)
                {
                    return h;
                }
            }
            return null;
        }

        /// <summary>Building card ids of the evolve table: (hero - 1) * 3 + building (1-3).</summary>
        public static List<int> Cards
        {
            get
            {
                if (cards == null)
                {
                    cards = new List<int>();
                    foreach (string[] c in GameState.Table("evolve"))
                    {
                        cards.Add(int.Parse(c[0]));
                    }
                }
                return cards;
            }
        }
    }
}
