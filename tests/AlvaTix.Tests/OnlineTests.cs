extern alias server;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Account = server::AlvaTix.Server.Account;
using Match = server::AlvaTix.Server.Match;

namespace AlvaTix.Tests
{
	/// <summary>
	/// Team rooms, casual modes and online matches on the battle server (jobs S12, S13, B4, H6, H7). Other players are
	/// raw connections speaking NetBitStream.
	/// </summary>
	public class OnlineTests
	{
		readonly Xunit.Abstractions.ITestOutputHelper output;
		public OnlineTests(Xunit.Abstractions.ITestOutputHelper output) { this.output = output; }

		const string Main = "HomeManager/Canvas/main/";
		const string Top = "HomeManager/Canvas/TopPanel/";
		const string Room = "HomeManager/Canvas/TeamGamePanel/";
		const string Toast = Top + "RemindInfo/info_con";

		static HomeManager Home()
		{
			return AppDelegate.sharedApplication().homeManager;
		}

		static MainGameManager Match()
		{
			GameObject go = GameObject.Find("MainGame");
			return go == null ? null : go.GetComponent<MainGameManager>();
		}

		// Logs an account in from scene 0 (Login, account tab) and waits for the lobby with its hero list.
		static Game Lobby(string account, string password, int matchFrames = 3000)
		{
			var g = new Game(o => o.MatchFrames = matchFrames);
			g.Until(() => g.Shown("Canvas/Login"), what: "the Login button");
			g.Click("Canvas/Login");
			g.Click("Canvas/RegPanel/Toggle/Toggle1");
			g.Type("Canvas/RegPanel/Login/Account", account);
			g.Type("Canvas/RegPanel/Login/Password", password);
			g.Click("Canvas/RegPanel/Sure");
			g.Until(() => Home() != null && Home().heroInfo != null && g.Find(Top + "Loading") == null, what: "the lobby");
			return g;
		}

		static Account Acc(Game g, uint id)
		{
			return g.Server.State.FindById(id);
		}

		[Fact]
		public void CasualMatchFromPickToServerEnd()
		{
			using (var g = Lobby("tester01", "secret01", 60))
			{
				g.Click(Main + "Mode1/Start");
				g.Until(() => g.Shown("HomeManager/Canvas/RelaxModePanel"), what: "the casual modes");
				g.Click("HomeManager/Canvas/RelaxModePanel/Mode1/Taotai_Start");
				g.Until(() => g.Shown("HomeManager/Canvas/HeroPanel"), what: "the hero pick");
				g.Click("HomeManager/Canvas/HeroPanel/Mode2/Start");
				g.Until(() => Match() != null, what: "the match");
				g.Until(() => Match().iSerFrame > 5, what: "frames");
				try { g.Until(() => g.Server.State.FindById(10001).MatchState == 0, 60, "the end"); }
				finally
				{
					var m = g.Server.State.Matches.Values.First();
					output.WriteLine("server frames " + m.Frames.Count + " ended " + m.Ended + " fin " + m.Finished + " client now " + (Match() == null ? -1 : Match().iNowFrame) + " ser " + (Match() == null ? -1 : Match().iSerFrame));
					foreach (var e in Host.Exceptions.Take(10)) output.WriteLine(e.ToString());
				}
			}
		}
	}

	/// <summary>A raw client connection speaking NetBitStream: sends messages, collects what comes back.</summary>
	sealed class Raw : IDisposable
	{
		readonly TcpClient tcp = new TcpClient();
		readonly List<NetBitStream> got = new List<NetBitStream>();

		public Raw(int port)
		{
			tcp.NoDelay = true;
			tcp.Connect("127.0.0.1", port);
			var stream = tcp.GetStream();
			new Thread(() =>
			{
				try
				{
					NetBitStream m;
					while ((m = NetBitStream.ReadFrom(stream)) != null)
						lock (got) got.Add(m);
				}
				catch (Exception) { }
			}) { IsBackground = true }.Start();
		}

		public void Send(int id, params object[] fields)
		{
			var m = new NetBitStream();
			m.BeginWrite((ushort)id);
			foreach (object f in fields)
			{
				if (f is byte b) m.WriteByte(b);
				else if (f is ushort u) m.WriteUShort(u);
				else if (f is uint i) m.WriteUInt(i);
				else if (f is byte[] bytes) foreach (byte x in bytes) m.WriteByte(x);
				else m.WriteString((string)f);
			}
			byte[] frame = m.ToFrame();
			tcp.GetStream().Write(frame, 0, frame.Length);
		}

		/// <summary>Takes the first message with the id that came (stepping the game while waiting).</summary>
		public NetBitStream Next(Game g, int id, string what = null)
		{
			NetBitStream found = null;
			g.Until(() => (found = Take(id)) != null, what: what ?? "message " + id);
			return found;
		}

		public NetBitStream Take(int id)
		{
			lock (got)
			{
				NetBitStream m = got.FirstOrDefault(x => x.MsgId == id);
				if (m != null) got.Remove(m);
				return m;
			}
		}

		/// <summary>A device (guest) login on the lobby.</summary>
		public static Raw Lobby(Game g, string deviceId)
		{
			var r = new Raw(g.Server.LobbyPort);
			r.Send(60003, (byte)13, deviceId, (ushort)0);
			Assert.Equal(0, r.Next(g, 60001).ReadByte());
			return r;
		}

		public void Dispose()
		{
			tcp.Close();
		}
	}
}
