// Stand-in for the game's lobby server: the battle messages that go to the lobby (solo result, end of the tutorial).
using AlvaTix;
using MessageIdentifiers;

namespace AlvaTix.Server
{
    public partial class LobbyServer
    {
        /// <summary>
        /// End of a solo match: [byte hero][byte team rank][ushort kills][ushort assists][ushort deaths][byte mvp].
        /// No reply; the result screen shows 100 gold for first place and 50 otherwise, and the account gets it.
        /// </summary>
        [Msg(MessageHeader.SOLO_GAME_RESULT)]
        void OnSoloGameResult(Session s, NetBitStream m)
        {
            SoloResult r = new SoloResult();
            r.Hero = m.ReadByte();
            r.TeamRank = m.ReadByte();
            r.Kills = m.ReadUShort();
            r.Assists = m.ReadUShort();
            r.Deaths = m.ReadUShort();
            r.Mvp = m.ReadByte();
            r.Gold = r.TeamRank == 1 ? 100u : 50u;
            s.Account.Gold += r.Gold;
            s.Account.SoloResults.Add(r);
        }

        /// <summary>
        /// The tutorial match reached its last step: no payload, no reply; the next role info says it is done.
        /// </summary>
        [Msg(MessageHeader.MSG_ENDHELP)]
        void OnEndHelp(Session s, NetBitStream m)
        {
            s.Account.TutorialDone = true;
        }
    }
}
