// Stand-in for the game's servers: starts the web, lobby and battle servers on 127.0.0.1 over one shared state.
namespace AlvaTix.Server
{
    /// <summary>
    /// new GameServer(options).Start(); read the bound ports, the State, push through Lobby; Stop().
    /// </summary>
    public class GameServer
    {
        public readonly ServerOptions Options;
        public readonly GameState State;
        public readonly WebServer Web;
        public readonly LobbyServer Lobby;
        public readonly BattleServer Battle;

        public int WebPort { get { return Web.Port; } }
        public int LobbyPort { get { return Lobby.Port; } }
        public int BattlePort { get { return Battle.Port; } }

        /// <summary>Base address for the client's WWW (the ALVATIX_WEB setting).</summary>
        public string WebAddress { get { return "http://127.0.0.1:" + WebPort; } }

        public GameServer(ServerOptions options)
        {
            Options = options;
            State = GameState.Load(options.DataFile);
            Web = new WebServer(State, options);
            Lobby = new LobbyServer(State, options);
            Battle = new BattleServer(State, options);
        }

        public void Start()
        {
            Battle.Start(Options.BattlePort);
            Battle.Lobby = Lobby;
            Lobby.Battle = Battle;
            Lobby.BattlePort = Battle.Port;
            Lobby.Start(Options.LobbyPort);
            Web.LobbyPort = Lobby.Port;
            Web.Start(Options.WebPort);
        }

        public void Stop()
        {
            Web.Stop();
            Lobby.Stop();
            Battle.Stop();
        }

        /// <summary>Pushes a team invitation (41001) to a logged-in player; false if not possible.</summary>
        public bool PushInvitation(uint toPlayerId, uint fromPlayerId)
        {
            return Lobby.PushInvitation(toPlayerId, fromPlayerId);
        }
    }
}
