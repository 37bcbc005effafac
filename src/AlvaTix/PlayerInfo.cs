/*
 * Plain records with public fields and no behaviour: player, building, damage, score, skill and
 * end-of-match result data, plus FrameInfo, which groups per-frame direction, type,
 * building-creation and skill entries into lists. FrameInfo's skillList reuses the SkillInfo
 * record declared further down in this file.
 */
using System.Collections.Generic;

namespace AlvaTix
{
    public class PlayerInfo
    {
        public byte id;
        public ushort dirX;
        public ushort dirY;
        public byte type;
        public ushort hp;
        public ushort chp;
        /// <summary>
        /// Starts as an empty string rather than null, so string operations on a freshly created
        /// record do not throw.
        /// </summary>
        public string name = "";
        public ushort x = 10000;
        public ushort y = 10000;
    }

    public class BuildingInfo
    {
        public ushort id;
        public byte owner;
        public ushort x;
        public ushort y;
        public byte type;
        public ushort hp;
    }

    public class FrameInfo
    {
        public class Dir
        {
            public byte playerId;
            public ushort x;
            public ushort y;
        }
        public class PlayerType
        {
            public byte playerId;
            public byte type;
        }
        public class BuildInit
        {
            public ushort id;
            public byte owner;
            public ushort x;
            public ushort y;
            public byte type;
        }
        /// <summary>
        /// Each list is created along with its FrameInfo, so entries can be added straight away and
        /// a frame with no entries holds empty lists rather than null.
        /// </summary>
        public List<Dir> dirList = new List<Dir>();
        public List<PlayerType> playerTypeList = new List<PlayerType>();
        public List<BuildInit> buildInitList = new List<BuildInit>();
        public List<SkillInfo> skillList = new List<SkillInfo>();
    }

    public class DamageInfo
    {
        public ushort id;
        public ushort damage;
    }

    public class ScoreInfo
    {
        public byte id;
        public ushort score;
    }

    public class SkillInfo
    {
        public byte playerid;
        public byte skillid;
        public ushort x;
        public ushort y;
        public byte time;
    }

    public class ResultInfo
    {
        public byte id;
        public byte role;
        public uint uid;
        public bool bfriend;
        public ushort kill;
        public byte dead;
        public uint damage;
        public uint damaged;
        public ushort scores;
    }
}
