// Stand-in for the game's servers: what the lobby keeps of local matches (solo results, the tutorial's end).
using System.Collections.Generic;

namespace AlvaTix.Server
{
    public partial class Account
    {
        /// <summary>Solo matches reported with SOLO_GAME_RESULT, oldest first.</summary>
        public List<SoloResult> SoloResults = new List<SoloResult>();
    }

    /// <summary>
    /// One SOLO_GAME_RESULT: the hero played, the team's place (1-3), kills, assists, deaths, MVP (1 yes, 0 no, 255 the
    /// MVP mark was taken by a teammate) and the gold it paid.
    /// </summary>
    public class SoloResult
    {
        public int Hero;
        public int TeamRank;
        public int Kills;
        public int Assists;
        public int Deaths;
        public int Mvp;
        public uint Gold;
    }
}
