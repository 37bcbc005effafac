// Stand-in for the game's lobby server: TCP sessions, frames in the game's NetBitStream format, dispatch by message id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace AlvaTix.Server
{
    /// <summary>
    /// Marks a LobbyServer method (Session, NetBitStream) as the handler of a message id.
    /// Each area's handlers live in their own file (partial class LobbyServer in Lobby.Area.cs).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class MsgAttribute : Attribute
    {
        public readonly int Id;
        public MsgAttribute(int id) { Id = id; }
    }

    /// <summary>
    /// One client connection; Account is set by a login.
    /// </summary>
    public class Session
    {
        public TcpClient Tcp;
        public NetworkStream Stream;
        public Account Account;
        /// <summary>When the account logged in on this connection.</summary>
        public DateTime LoginTime;

        public void Send(NetBitStream msg)
        {
            byte[] frame = msg.ToFrame();
            lock (this)
            {
                try
                {
                    Stream.Write(frame, 0, frame.Length);
                }
                catch (Exception)
                {
                    // the client went away; its read loop ends the session
                }
            }
        }
    }

    public partial class LobbyServer
    {
        readonly GameState state;
        readonly ServerOptions options;
        readonly Dictionary<int, Action<Session, NetBitStream>> handlers = new Dictionary<int, Action<Session, NetBitStream>>();
        readonly List<Session> sessions = new List<Session>();
        TcpListener listener;

        /// <summary>The bound port (after Start).</summary>
        public int Port;
        /// <summary>Battle server port sent in 41011.</summary>
        public int BattlePort;

        public LobbyServer(GameState state, ServerOptions options)
        {
            this.state = state;
            this.options = options;
            foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                foreach (MsgAttribute a in m.GetCustomAttributes<MsgAttribute>())
                {
                    handlers[a.Id] = (Action<Session, NetBitStream>)m.CreateDelegate(typeof(Action<Session, NetBitStream>), this);
                }
            }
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
            lock (sessions)
            {
                foreach (Session s in sessions)
                {
                    s.Tcp.Close();
                }
                sessions.Clear();
            }
        }

        /// <summary>
        /// The session a player is logged in on, or null.
        /// </summary>
        public Session FindSession(uint playerId)
        {
            lock (sessions)
            {
                return sessions.Find(s => s.Account != null && s.Account.PlayerId == playerId);
            }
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
                tcp.NoDelay = true;
                Session s = new Session();
                s.Tcp = tcp;
                s.Stream = tcp.GetStream();
                lock (sessions)
                {
                    sessions.Add(s);
                }
                Thread t = new Thread(() => ReadLoop(s));
                t.IsBackground = true;
                t.Start();
            }
        }

        void ReadLoop(Session s)
        {
            try
            {
                while (true)
                {
                    NetBitStream msg = NetBitStream.ReadFrom(s.Stream);
                    if (msg == null)
                    {
                        break;
                    }
                    Dispatch(s, msg);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            s.Tcp.Close();
            lock (sessions)
            {
                sessions.Remove(s);
            }
        }

        // Daily counters start again on a new day, before any message reads them (Lobby.Shop.cs).
        partial void DailyReset(Account a);

        // What follows a handled message (Lobby.Social.cs: the tier change after a solo result).
        partial void AfterMessage(Session s, NetBitStream msg);

        void Dispatch(Session s, NetBitStream msg)
        {
            Action<Session, NetBitStream> handler;
            if (!handlers.TryGetValue(msg.MsgId, out handler))
            {
                Console.Error.WriteLine("lobby: unknown message " + msg.MsgId + " (" + msg.Payload.Length + " bytes)");
                return;
            }
            lock (state)
            {
                try
                {
                    if (s.Account != null)
                    {
                        DailyReset(s.Account);
                    }
                    handler(s, msg);
                    AfterMessage(s, msg);
                }
                catch (Exception e)
                {
                    // a short or malformed payload: log it, keep the session
                    Console.Error.WriteLine("lobby: message " + msg.MsgId + " failed: " + e.Message);
                }
            }
        }

        /// <summary>
        /// A reply or push: the message id and, in order, the fields (byte, ushort, uint, string).
        /// </summary>
        public static NetBitStream Msg(int msgId, params object[] fields)
        {
            NetBitStream m = new NetBitStream();
            m.BeginWrite((ushort)msgId);
            foreach (object f in fields)
            {
                if (f is byte)
                {
                    m.WriteByte((byte)f);
                }
                else if (f is ushort)
                {
                    m.WriteUShort((ushort)f);
                }
                else if (f is uint)
                {
                    m.WriteUInt((uint)f);
                }
                else if (f is string)
                {
                    m.WriteString((string)f);
                }
                else
                {
                    throw new ArgumentException("field type " + f.GetType());
                }
            }
            return m;
        }
    }
}
