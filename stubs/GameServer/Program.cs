// Stand-in for the game's servers: the console start. Settings: --web --lobby --battle ports, --data file, --update folder,
// --resver, --canconnect, --force, --appver, --frames. Commands on stdin: push41001 <toPlayerId> <fromPlayerId>, quit.
using System;
using System.IO;
using System.Threading;

namespace AlvaTix.Server
{
    /// <summary>
    /// Reads the arguments as flag and value pairs into ServerOptions, where an unknown flag
    /// returns exit code 2 and a last argument without a value is ignored. It then starts the
    /// GameServer, prints its addresses and reads console commands until quit stops it and returns
    /// 0.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            ServerOptions o = new ServerOptions();
            o.DataFile = Path.Combine(AppContext.BaseDirectory, "data.json");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string v = args[i + 1];
                switch (args[i])
                {
                    case "--web": o.WebPort = int.Parse(v); break;
                    case "--lobby": o.LobbyPort = int.Parse(v); break;
                    case "--battle": o.BattlePort = int.Parse(v); break;
                    case "--data": o.DataFile = v; break;
                    case "--update": o.UpdateDir = v; break;
                    case "--resver": o.ResourceVersion = int.Parse(v); break;
                    case "--canconnect": o.CanConnect = int.Parse(v); break;
                    case "--force": o.ForceUpdate = int.Parse(v); break;
                    case "--appver": o.AppVersion = int.Parse(v); break;
                    case "--frames": o.MatchFrames = int.Parse(v); break;
                    case "--seed": o.Seed = int.Parse(v); break;
                    default:
                        Console.Error.WriteLine("unknown setting " + args[i]);
                        return 2;
                }
            }
            GameServer server = new GameServer(o);
            server.Start();
            Console.WriteLine("web    " + server.WebAddress);
            Console.WriteLine("lobby  127.0.0.1:" + server.LobbyPort);
            Console.WriteLine("battle 127.0.0.1:" + server.BattlePort);
            while (true)
            {
                string line = Console.ReadLine();
                if (line == null)
                {
                    // no console (started in the background): run until killed
                    Thread.Sleep(Timeout.Infinite);
                }
                string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0)
                {
                    continue;
                }
                if (w[0] == "quit")
                {
                    server.Stop();
                    return 0;
                }
                if (w[0] == "push41001" && w.Length == 3)
                {
                    bool ok = server.PushInvitation(uint.Parse(w[1]), uint.Parse(w[2]));
                    Console.WriteLine(ok ? "pushed" : "player not online or unknown");
                    continue;
                }
                Console.WriteLine("commands: push41001 <toPlayerId> <fromPlayerId>, quit");
            }
        }
    }
}
