// Stand-in for the game's lobby server: login, register and real-name binding.
using System;
using AlvaTix;

namespace AlvaTix.Server
{
    public partial class LobbyServer
    {
        // 60001 answers. Device/account login: 0 ok, 1 refused (bad device id / wrong account or password),
        // 2 wrong version byte, 3 wrong resource version. Register: 0 ok, 1 illegal, 2 name taken, 3 and 4 the same version cases.

        /// <summary>
        /// Device (guest) login: [byte version][string deviceId][ushort resource version]. A new device id gets a new guest account.
        /// </summary>
        [Msg(60003, BeforeLogin = true)]
        void OnDeviceLogin(Session s, NetBitStream m)
        {
            byte version = m.ReadByte();
            string deviceId = m.ReadString();
            ushort resVersion = m.ReadUShort();
            byte ret = VersionCheck(version, resVersion, 2);
            if (ret == 0 && deviceId == "")
            {
                ret = 1;
            }
            if (ret == 0)
            {
                Account a = state.FindByDevice(deviceId);
                if (a == null)
                {
                    a = state.CreateAccount();
                    a.DeviceId = deviceId;
                }
                LogIn(s, a);
            }
            s.Send(Msg(60001, ret));
        }

        /// <summary>
        /// Account login: [byte version][string account][string password][ushort resource version].
        /// </summary>
        [Msg((int)MsgID.EN_X_LOGIN_C2S_REQ, BeforeLogin = true)]
        void OnAccountLogin(Session s, NetBitStream m)
        {
            byte version = m.ReadByte();
            string name = m.ReadString();
            string password = m.ReadString();
            ushort resVersion = m.ReadUShort();
            byte ret = VersionCheck(version, resVersion, 2);
            Account a = null;
            if (ret == 0)
            {
                a = name == "" ? null : state.FindByAccountName(name);
                if (a == null || a.Password != password)
                {
                    ret = 1;
                }
            }
            if (ret == 0)
            {
                LogIn(s, a);
            }
            s.Send(Msg(60001, ret));
        }

        /// <summary>
        /// Register: [byte version][string account][string password][string idCard][string realName][ushort resource version].
        /// Creates the account and logs it in.
        /// </summary>
        [Msg((int)MsgID.EN_X_REGISTER_C2S_REQ, BeforeLogin = true)]
        void OnRegister(Session s, NetBitStream m)
        {
            byte version = m.ReadByte();
            string name = m.ReadString();
            string password = m.ReadString();
            string idCard = m.ReadString();
            string realName = m.ReadString();
            ushort resVersion = m.ReadUShort();
            byte ret = VersionCheck(version, resVersion, 3);
            if (ret == 0)
            {
                ret = CheckNewAccount(name, password, idCard, realName);
            }
            if (ret == 0)
            {
                Account a = state.CreateAccount();
                SetAccount(a, name, password, idCard, realName);
                LogIn(s, a);
            }
            s.Send(Msg(60001, ret));
        }

        /// <summary>
        /// Real-name binding of the logged-in (guest) account: [string account][string password][string idCard][string realName].
        /// 10012 answer: 0 ok, 1 illegal, 2 name taken, 3 this role is already bound.
        /// </summary>
        [Msg((int)MsgID.EN_X_LOGIN_REGISTER_UPDATE_C2S_REQ)]
        void OnBind(Session s, NetBitStream m)
        {
            string name = m.ReadString();
            string password = m.ReadString();
            string idCard = m.ReadString();
            string realName = m.ReadString();
            byte ret = s.Account.AccountName != "" ? (byte)3 : CheckNewAccount(name, password, idCard, realName);
            if (ret == 0)
            {
                SetAccount(s.Account, name, password, idCard, realName);
            }
            s.Send(Msg(10012, ret));
        }

        /// <summary>
        /// 0 when both versions match, else firstCode (version byte) or firstCode+1 (resource version).
        /// </summary>
        byte VersionCheck(byte version, ushort resVersion, int firstCode)
        {
            if (version != options.AppVersion)
            {
                return (byte)firstCode;
            }
            if (resVersion != options.ResourceVersion)
            {
                return (byte)(firstCode + 1);
            }
            return 0;
        }

        /// <summary>
        /// 1 illegal (account and password 6-10 characters, ID card 15 or 18, a real name), 2 account name taken, else 0.
        /// </summary>
        byte CheckNewAccount(string name, string password, string idCard, string realName)
        {
            if (name.Length < 6 || name.Length > 10 || password.Length < 6 || password.Length > 10
                || (idCard.Length != 15 && idCard.Length != 18) || realName == "")
            {
                return 1;
            }
            if (state.FindByAccountName(name) != null)
            {
                return 2;
            }
            return 0;
        }

        static void SetAccount(Account a, string name, string password, string idCard, string realName)
        {
            a.AccountName = name;
            a.Password = password;
            a.IdCard = idCard;
            a.RealName = realName;
        }

        void LogIn(Session s, Account a)
        {
            s.Account = a;
            s.LoginTime = DateTime.UtcNow;
        }

        /// <summary>
        /// False (and a log line) when the session has no account yet.
        /// </summary>
        bool LoggedIn(Session s, NetBitStream m)
        {
            if (s.Account == null)
            {
                Console.Error.WriteLine("lobby: message " + m.MsgId + " before login");
                return false;
            }
            return true;
        }
    }
}
