// Stand-in for the game's lobby server: its sessions (SessionServer), dispatch by message id.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace AlvaTix.Server
{
    /// <summary>
    /// Marks a LobbyServer method (Session, NetBitStream) as the handler of a message id.
    /// Each area's handlers live in their own file (partial class LobbyServer in Lobby.Area.cs).
    /// A message is handled only on a logged-in session unless BeforeLogin is set.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class MsgAttribute : Attribute
    {
        public readonly int Id;
        public bool BeforeLogin;
        public MsgAttribute(int id) { Id = id; }
    }

    public partial class LobbyServer : SessionServer
    {
        readonly Dictionary<int, Action<Session, NetBitStream>> handlers = new Dictionary<int, Action<Session, NetBitStream>>();
        /// <summary>Message ids handled before a login too.</summary>
        readonly HashSet<int> beforeLogin = new HashSet<int>();

        /// <summary>Battle server port sent in 41011.</summary>
        public int BattlePort;

        public LobbyServer(GameState state, ServerOptions options) : base("lobby", state, options)
        {
            foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                foreach (MsgAttribute a in m.GetCustomAttributes<MsgAttribute>())
                {
                    handlers[a.Id] = (Action<Session, NetBitStream>)m.CreateDelegate(typeof(Action<Session, NetBitStream>), this);
                    if (a.BeforeLogin)
                    {
                        beforeLogin.Add(a.Id);
                    }
                }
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

        // Daily counters start again on a new day, before any message reads them (Lobby.Shop.cs).
        partial void DailyReset(Account a);

        // What follows a handled message (Lobby.Social.cs: the tier change after a solo result).
        partial void AfterMessage(Session s, NetBitStream msg);

        protected override void Handle(Session s, NetBitStream msg)
        {
            Action<Session, NetBitStream> handler;
            if (!handlers.TryGetValue(msg.MsgId, out handler))
            {
                Console.Error.WriteLine("lobby: unknown message " + msg.MsgId + " (" + msg.Payload.Length + " bytes)");
                return;
            }
            if (!beforeLogin.Contains(msg.MsgId) && !LoggedIn(s, msg))
            {
                return;
            }
            if (s.Account != null)
            {
                DailyReset(s.Account);
            }
            handler(s, msg);
            AfterMessage(s, msg);
        }
    }
}
