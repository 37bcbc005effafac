// Stand-in for the game's servers: the settings of one run (ports, data file, what the version page answers).
namespace AlvaTix.Server
{
    /// <summary>
    /// Settings of the server stand-in. A port of 0 takes a free port (read the bound one from GameServer).
    /// </summary>
    public class ServerOptions
    {
        public int WebPort = 8480;
        public int LobbyPort = 8481;
        public int BattlePort = 8482;

        /// <summary>JSON file with accounts, notice, gift codes (see data.json). Null: no seed data.</summary>
        public string DataFile;

        /// <summary>Folder the update files are served from, under the path the client asks (e.g. UpdateDir/tower/res1/3/update_xml.txt).</summary>
        public string UpdateDir;

        /// <summary>Resource version on the version page; logins must send the same ushort.</summary>
        public int ResourceVersion = 0;

        /// <summary>Version page field 4: 1 open, 2 maintenance, 3 closed, 0 new version.</summary>
        public int CanConnect = 1;

        /// <summary>Version page field 2: 1 asks for a new app download.</summary>
        public int ForceUpdate = 0;

        /// <summary>Version byte the logins must send (the client sends UpdateTools.APP_VERSION_CONTROL).</summary>
        public int AppVersion = 13;

        /// <summary>Frames after which a battle ends (used by the battle server).</summary>
        public int MatchFrames = 3000;

        /// <summary>Seeds the battle server's draws (match seed and map) so that runs repeat; below 0: a new seed each run.</summary>
        public int Seed = -1;
    }
}
