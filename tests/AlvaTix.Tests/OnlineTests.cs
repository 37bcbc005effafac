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
	/// Team rooms, casual modes and online matches on the battle server. Other players are
	/// raw connections speaking NetBitStream.
	/// </summary>
	public class OnlineTests
	{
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
			// A fixed seed, so the bots and so a casual match's winner (its top scorer) repeat.
			var g = new Game(o => { o.MatchFrames = matchFrames; o.Seed = 1; });
			g.AccountToLobby(account, password);
			return g;
		}

		static Account Acc(Game g, uint id)
		{
			return g.Server.State.FindById(id);
		}

		static string Seat(int i)
		{
			return Room + "Mode1/Info/tx" + i + "/";
		}

		// Create a room, pick a hero, invite an online friend (a raw client) who joins, chat both ways, start
		// refused until the friend is ready, kick, leave.
		[Fact]
		public void TeamRoomInviteChatReadyKickLeave()
		{
			using (var g = Lobby("tester01", "secret01"))
			using (var friend = Raw.Lobby(g, "device-tester02"))
			{
				g.Click(Main + "Mode2/Team_Start");
				g.Until(() => g.Shown(Seat(0) + "self_name") && g.Shown(Room + "Mode1/start"), what: "the room");
				Assert.Equal("测试员一号", g.Text(Seat(0) + "self_name"));
				string row = Room + "Mode2/friendList/ScrollRect/Viewport/Content/friendItem1/";
				Assert.Equal("测试员二号", g.Text(row + "name"));

				g.Find(Room + "Mode1/ScrollView/Viewport/Content/Toggle/Toggle2").GetComponent<Toggle>().isOn = true;
				g.Until(() => g.Server.State.FindTeamOf(10001).Seat(10001).Hero == 2, what: "the hero pick");

				g.Click(row + "apply");
				NetBitStream invite = friend.Next(g, 41001, "the invitation");
				uint team = invite.ReadUInt();
				Assert.Equal(10001u, invite.ReadUInt());
				Assert.Equal("测试员一号", invite.ReadString());
				friend.Send(41002, team);
				Assert.Equal(0, friend.Next(g, 41002).ReadByte());
				friend.Send(41003, (byte)1, (byte)1);
				g.Until(() => g.Shown(Seat(1) + "img") && g.Text(Seat(1) + "self_name") == "测试员二号", what: "the friend's seat");
				Assert.True(g.Shown(Seat(1) + "ti"));
				Assert.Null(g.Find(row));

				g.Type(Room + "Mode3/InputField", "hello");
				g.Click(Room + "Mode3/send");
				NetBitStream chat = friend.Next(g, 41006, "the chat");
				Assert.Equal(10001u, chat.ReadUInt());
				Assert.Equal("测试员一号", chat.ReadString());
				Assert.Equal("hello", chat.ReadString());
				friend.Send(41006, "hi");
				Transform lines = g.Find(Room + "Liaotian/Viewport/Content").transform;
				g.Until(() => lines.childCount == 2 && lines.GetChild(0).GetComponent<Text>().text == "测试员二号:hi", what: "the chat lines");

				g.Click(Room + "Mode1/start");
				g.Until(() => g.Find(Toast) != null, what: "a toast");
				Assert.Equal("所有玩家就绪才能开启游戏", g.Text(Toast));
				friend.Send(41007);
				g.Until(() => g.Shown(Seat(1) + "ok"), what: "the ready mark");

				g.Click(Seat(1) + "ti");
				Assert.Equal(10002u, friend.Next(g, 41005, "the kick").ReadUInt());
				g.Until(() => !g.Shown(Seat(1) + "self_name"), what: "the empty seat");
				Assert.Null(g.Server.State.FindTeamOf(10002));

				g.Click(Room + "back");
				g.Until(() => g.Find("HomeManager/Canvas/TeamGamePanel") == null, what: "the room to close");
				Assert.Empty(g.Server.State.Teams);
			}
		}

		// Casual mode, hero pick, matchmaking, battle-server login, frames to the server's end, the result in the
		// account and the tier push.
		[Fact]
		public void CasualMatchFromPickToServerEnd()
		{
			using (var g = Lobby("tester01", "secret01", 60))
			{
				Account me = Acc(g, 10001);
				int tier = me.Tier, games = me.GameTimes;
				uint gold = me.Gold;
				g.Click(Main + "Mode1/Start");
				g.Until(() => g.Shown("HomeManager/Canvas/RelaxModePanel"), what: "the casual modes");
				g.Click("HomeManager/Canvas/RelaxModePanel/Mode1/Taotai_Start");
				g.Until(() => g.Shown("HomeManager/Canvas/HeroPanel"), what: "the hero pick");
				g.Click("HomeManager/Canvas/HeroPanel/Mode2/Start");
				g.Until(() => Match() != null && Match().iSerFrame > 5, what: "the match");
				Match m = g.Server.State.FindMatchOf(10001);
				Assert.Equal(2, m.Sort);
				Assert.Equal(1, me.MatchState);
				g.Until(() => me.MatchState == 0 && g.Find("HomeManager/Canvas/LevelUpPanel") != null, 600, "the end and the tier push");
				Assert.Equal(60, m.Frames.Count);
				Assert.Equal(2, me.History.Last().Sort);
				Assert.Equal(1, me.History.Last().Place);
				Assert.Equal(tier + 1, me.Tier);
				Assert.Equal(games + 1, me.GameTimes);
				Assert.Equal(gold + 100, me.Gold);
			}
		}

		// A ranked match of a team of two (the mate a raw client, not a friend): matchmaking, battle-server login,
		// both players' spawns reaching the game in the relayed frames, the timed end, both results and tier pushes, and
		// the team result's friend request answered.
		[Fact]
		public void RankedTeamMatchRelaysFramesAndRecordsBothResults()
		{
			using (var g = Lobby("tester01", "secret01", 150))
			using (var mate = Raw.Lobby(g, "raw-mate"))
			{
				Account mateAcc = g.Server.State.FindByDevice("raw-mate");
				mateAcc.Friends.Clear();
				uint mateId = mateAcc.PlayerId;
				g.Click(Main + "Mode2/Team_Start");
				g.Until(() => g.Shown(Room + "Mode1/start"), what: "the room");
				mate.Send(41002, g.Server.State.FindTeamOf(10001).Id);
				mate.Send(41003, (byte)1, (byte)1);
				mate.Send(41007);
				g.Until(() => g.Shown(Seat(1) + "ok"), what: "the mate ready");
				g.Click(Room + "Mode1/start");
				Assert.Equal(0, mate.Next(g, 41009, "matching").ReadByte());
				NetBitStream address = mate.Next(g, 41011, "the battle server");
				Assert.Equal("127.0.0.1", address.ReadString());
				using (var war = new Raw(address.ReadUShort()))
				{
					war.Send(60011, mateId);
					war.Next(g, 60011, "the battle login");
					war.Send(46009);
					NetBitStream setup = war.Next(g, 46009, "the match setup");
					Assert.Equal(0, setup.ReadByte());
					Assert.Equal(1, setup.ReadByte());
					setup.ReadUShort();
					Assert.Equal(2, setup.ReadByte());
					Assert.Equal(10001u, setup.ReadUInt());
					g.Until(() => Match() != null && Match().m_fight != null && !g.Shown("UIPanel/Loading"), what: "the match");
					GameObject sure = Enumerable.Range(1, 3).Select(i => g.Find("UIPanel/remind/model" + i + "/sure")).First(x => x.activeInHierarchy);
					g.Click(PathOf(sure));
					war.Send(46001, new byte[] { 25, 1, 1 });
					Fight mine = Match().m_fight, theirs = Match().arrPlayerController[1];
					g.Until(() => mine.bFirstBorn && theirs.bFirstBorn, what: "both heroes");

					Account me = Acc(g, 10001), other = Acc(g, mateId);
					int myTier = me.Tier, otherTier = other.Tier;
					g.Until(() => me.MatchState == 0, 600, "the result");
					Assert.Equal(2, g.Server.State.Matches.Values.Last().Results.Count);
					int place = me.History.Last().Place;
					Assert.Equal(place, other.History.Last().Place);
					Assert.Equal(myTier + (place == 1 ? 1 : -1), me.Tier);
					Assert.Equal(Math.Max(0, otherTier + (place == 1 ? 1 : -1)), other.Tier);
					Assert.Equal((ushort)other.Tier, mate.Next(g, 46012, "the mate's tier push").ReadUShort());
					NetBitStream marks = mate.Next(g, 46013, "the friend marks");
					Assert.Equal(1, marks.ReadByte());
					Assert.Equal(10001u, marks.ReadUInt());
					Assert.Equal(0, marks.ReadByte());
				}

				// the team result: the mate may be asked for friendship; the request's answer clears the overlay
				g.Until(() => g.Find("HomeManager/Canvas/LevelUpPanel") != null && g.Shown("OtherPanel/bg/quit"), what: "the podium");
				g.Click("OtherPanel/bg/quit");
				g.Until(() => g.Shown(Main + "result_team"), what: "the team result");
				int slot = Array.IndexOf(g.Find(Main + "result_team").GetComponent<TeamResult>().playerId, mateId);
				string add = Main + "result_team/ScrollView/Viewport/Content/Item" + (slot / 3 + 1) + "/item" + (slot % 3 + 1) + "/add";
				Assert.True(g.Shown(add));
				g.Wait(1); // the replies to the lobby's requests after the match come first: each clears the overlay
				g.Click(add);
				g.Until(() => g.Server.State.FindById(mateId).FriendRequests.Contains(10001), what: "the friend request");
				g.Until(() => g.Find(Top + "Loading") == null, 3, "the answer to clear the overlay (the 5 s watchdog would drop the connection)");
			}
		}

		// A player who spawned in a match and left the client logs in again: Team_Start offers the reconnect (41000 [1]),
		// the match loads and replays the frames it missed (the spawn among them); a dropped battle connection in the match
		// catches up the same way.
		[Fact]
		public void LeftMatchIsRejoinedAndCaughtUp()
		{
			using (var g = new Game(o => o.MatchFrames = 1000))
			{
				Match m;
				using (var before = Raw.Lobby(g, "device-tester01"))
				{
					before.Send(10003, (byte)1, (byte)1);
					Assert.Equal(0, before.Next(g, 10003).ReadByte());
					before.Send(41009, (byte)3);
					NetBitStream address = before.Next(g, 41011, "the battle server");
					address.ReadString();
					using (var war = new Raw(address.ReadUShort()))
					{
						war.Send(60011, 10001u);
						war.Next(g, 60011);
						war.Send(46009);
						war.Next(g, 46009);
						war.Send(46001, new byte[] { 15, 1, 1 });
						m = g.Server.State.FindMatchOf(10001);
						g.Until(() => m.Frames.Count > 100, 600, "frames going on without the player");
					}
				}
				g.AccountToLobby("tester01", "secret01");
				g.Click(Main + "Mode2/Team_Start");
				g.Until(() => g.Shown(Top + "RemindAgreeDialog"), what: "the reconnect offer");
				Assert.Equal("是否重连会上一局?", g.Text(Top + "RemindAgreeDialog/name"));
				int missed = m.Frames.Count;
				g.Click(Top + "RemindAgreeDialog/dialogAgree");
				g.Until(() => Match() != null && Match().iNowFrame > missed, 600, "the missed frames replayed");
				Assert.True(Match().m_fight.bFirstBorn);

				MainGameManager game = Match();
				Home().warNetWorkManager.disConnect();
				int dropped = m.Frames.Count;
				g.Until(() => game.iNowFrame > dropped + 20, 600, "the frames after the drop");
				Assert.Same(game, Match());
			}
		}

		// An unfinished match the battle server no longer has: joining fails and the player is free to play again.
		[Fact]
		public void GoneMatchCannotBeRejoined()
		{
			using (var g = Lobby("rejoin01", "secret03"))
			{
				g.Click(Main + "Mode2/Team_Start");
				g.Until(() => g.Shown(Top + "RemindAgreeDialog"), what: "the reconnect offer");
				g.Click(Top + "RemindAgreeDialog/dialogAgree");
				g.Until(() => g.Find(Toast) != null, what: "a toast");
				Assert.Equal("加入游戏失败", g.Text(Toast));
				Assert.Equal(0, Acc(g, 10003).MatchState);
				g.Click(Main + "Mode2/Team_Start");
				g.Until(() => g.Shown(Room + "Mode1/start"), what: "the room");
			}
		}

		static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
			return path;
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
