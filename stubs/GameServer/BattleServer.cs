// Stand-in for the game's battle server. FOR THE LATER STEP: for now it only accepts a connection and closes it.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace AlvaTix.Server
{
    /// <summary>
    /// Placeholder listener so 41011 has a real port to give. The battle step replaces this file
    /// (46111/60011/46009 sequence, frames, results).
    /// </summary>
    public class BattleServer
    {
        readonly GameState state;
        readonly ServerOptions options;
        TcpListener listener;

        public int Port;

        public BattleServer(GameState state, ServerOptions options)
        {
            this.state = state;
            this.options = options;
        }

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Thread t = new Thread(AcceptLoop);
            t.IsBackground = true;
            t.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        void AcceptLoop()
        {
            while (true)
            {
                try
                {
                    TcpClient tcp = listener.AcceptTcpClient();
                    Console.Error.WriteLine("battle: not written yet, connection closed");
                    tcp.Close();
                }
                catch (Exception)
                {
                    return;
                }
            }
        }
    }
}
