// Stand-in for the game's servers: the sessions of the lobby and battle servers, frames in the game's NetBitStream format.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace AlvaTix.Server
{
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

    /// <summary>
    /// Each connection is a Session whose messages are read in order and handled one at a time under lock (state);
    /// a short or malformed payload is logged and the session kept. Stop() closes every session.
    /// </summary>
    public abstract class SessionServer : TcpService
    {
        protected readonly List<Session> sessions = new List<Session>();
        /// <summary>The server's name in the log lines.</summary>
        readonly string name;

        protected SessionServer(string name, GameState state, ServerOptions options) : base(state, options)
        {
            this.name = name;
        }

        public override void Stop()
        {
            base.Stop();
            lock (sessions)
            {
                foreach (Session s in sessions)
                {
                    s.Tcp.Close();
                }
                sessions.Clear();
            }
        }

        /// <summary>One message of a session, under lock (state).</summary>
        protected abstract void Handle(Session s, NetBitStream msg);

        /// <summary>The session's connection is closed (before it leaves the list).</summary>
        protected virtual void Closed(Session s)
        {
        }

        protected override void Accept(TcpClient tcp)
        {
            tcp.NoDelay = true;
            Session s = new Session();
            s.Tcp = tcp;
            s.Stream = tcp.GetStream();
            lock (sessions)
            {
                sessions.Add(s);
            }
            Background(() => ReadLoop(s));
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
                    lock (state)
                    {
                        try
                        {
                            Handle(s, msg);
                        }
                        catch (Exception e)
                        {
                            Console.Error.WriteLine(name + ": message " + msg.MsgId + " failed: " + e.Message);
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            s.Tcp.Close();
            Closed(s);
            lock (sessions)
            {
                sessions.Remove(s);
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
