// Stand-in for the game's servers: a TCP listener on 127.0.0.1 that serves each connection on its own thread (the web, lobby and battle servers).
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace AlvaTix.Server
{
    /// <summary>
    /// Start(port) binds 127.0.0.1 (port 0: a free one, then read Port) and accepts connections until Stop().
    /// </summary>
    public abstract class TcpService
    {
        protected readonly GameState state;
        protected readonly ServerOptions options;
        TcpListener listener;

        /// <summary>The bound port (after Start).</summary>
        public int Port;

        protected TcpService(GameState state, ServerOptions options)
        {
            this.state = state;
            this.options = options;
        }

        public virtual void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Background(AcceptLoop);
        }

        public virtual void Stop()
        {
            listener.Stop();
        }

        /// <summary>
        /// A new connection, on the accepting thread: it hands the connection to a thread of its own and returns.
        /// </summary>
        protected abstract void Accept(TcpClient tcp);

        protected static void Background(ThreadStart work)
        {
            Thread t = new Thread(work);
            t.IsBackground = true;
            t.Start();
        }

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient tcp;
                try
                {
                    tcp = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Accept(tcp);
            }
        }
    }
}
