extern alias server;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Account = server::AlvaTix.Server.Account;

namespace AlvaTix.Tests
{
	/// <summary>
	/// Mail, daily missions, ranks, friends, the tier change after a match and the profile.
	/// A new guest account starts from the data file's template: three mails, some missions done, friend 10001,
	/// requests from 10002 and 10003, two matches in its history.
	/// </summary>
	public class SocialTests
	{
		const string Canvas = "HomeManager/Canvas/";
		const string Main = Canvas + "main/";
		const string Top = Canvas + "TopPanel/";
		const string Mail = Canvas + "MailPanel/";
		const string Mission = Canvas + "MissionPanel/";
		const string Award = Canvas + "AdAwardMoneyPanel/";
		const string Rank = Canvas + "RankPanel/";
		const string Friend = Canvas + "Panel_FriendPanel/";
		const string Info = Canvas + "PlayerInfoManager/";

		// The newest mail is shown first; claiming pays its awards (balance in the lobby), a mail without awards has
		// no button, the claim of a mail claimed already (on another device, after this list came) is refused, and the
		// lobby's mail dot goes once every award is taken.
		[Fact]
		public void MailClaimPaysOnceAndRefusesTheSecondClaim()
		{
			var old = new server::AlvaTix.Server.Mail { Id = 4, Time = 1735400000, Title = "补偿" };
			old.Awards.Add(new server::AlvaTix.Server.MailAward { Type = 1, Num = 100 });
			using (var g = Lobby(a => a.Mails.Add(old)))
			{
				Account me = Me(g);
				g.Until(() => g.Shown(Main + "mail_btn/hongdian"), what: "the mail dot");
				g.Click(Main + "mail_btn");
				g.Until(() => g.Shown(Mail + "getAward_btn"), what: "the newest mail");
				string list = Mail + "sc/Viewport/Content/Toggle/";
				Assert.Equal("欢迎来到 AlvaTix", g.Text(list + "Toggle1/Label"));
				Assert.True(g.Shown(list + "Toggle1/hongdian"));
				Assert.False(g.Shown(list + "Toggle3/hongdian"));

				g.Click(Mail + "getAward_btn");
				Assert.Equal("领取成功", Toast(g));
				Assert.Equal("1500", g.Text(Main + "money/num"));
				Assert.Equal(1500u, me.Gold);
				Assert.Equal(150u, me.Diamonds);
				Assert.True(g.Shown(Mail + "getFinish_btn") && !g.Shown(Mail + "getAward_btn"));
				Assert.False(g.Shown(list + "Toggle1/hongdian"));

				g.Click(list + "Toggle3");
				Assert.Equal("服务器维护已完成，感谢耐心等待。", g.Text(Mail + "letterText"));
				Assert.False(g.Shown(Mail + "getAward_btn") || g.Shown(Mail + "getFinish_btn"));

				lock (g.Server.State) me.Mails.Find(m => m.Id == 4).Claimed = true;
				g.Click(list + "Toggle4");
				g.Click(Mail + "getAward_btn");
				Assert.Equal("领取失败", Toast(g));
				Assert.True(g.Shown(Mail + "getAward_btn"));
				Assert.Equal(1500u, me.Gold);

				Assert.True(g.Shown(Main + "mail_btn/hongdian"));
				g.Click(list + "Toggle2");
				g.Click(Mail + "getAward_btn");
				Assert.Equal("领取成功", Toast(g));
				Assert.Equal(2u, me.GetHero(1).Cards[0]);
				g.Until(() => !g.Shown(Main + "mail_btn/hongdian"), what: "the mail dot to go");
			}
		}

		// A done mission opens the reward popup with its gold; the plain claim pays it once and the list drops it.
		[Fact]
		public void MissionClaimPaysTheTableGold()
		{
			using (var g = Lobby())
			{
				Account me = Me(g);
				OpenMissions(g);
				Assert.Equal("完成1场淘汰赛 (1/1)", g.Text(Mission + "sc/Viewport/Content/Item_mission_item/des"));
				Assert.True(g.Shown(Mission + "Toggle/Toggle1/hongdian"));

				ClickMission(g, 1, "getAward_btn");
				g.Until(() => g.Shown(Award + "queding1"), what: "the reward popup");
				Assert.Equal("100", g.Text(Award + "money/num"));
				g.Click(Award + "queding1");
				Assert.Equal("领取成功，获得100金币", Toast(g));
				Assert.Equal(1100u, me.Gold);
				Assert.Null(MissionRow(g, 1));
				Assert.Null(g.Find(Canvas + "AdAwardMoneyPanel"));
			}
		}

		// The VIP button (shown when there are no ads) pays ×2 with a weekly card; a watched ad pays ×3 and closes the
		// popup itself (TopPanelManager looked for a wrong name); the server refuses a mission the list still offers that
		// was claimed (on another device) or is no longer done (a new day).
		[Fact]
		public void MissionClaimByVipOrAdMultipliesAndServerRefusesTheRest()
		{
			using (var g = Lobby(a => { a.WeekCard = 1; a.GetMission(5).Done = 1; }))
			{
				Account me = Me(g);
				Contans.hasGameAndMissionAd = false;
				OpenMissions(g);
				ClickMission(g, 1, "getAward_btn");
				g.Until(() => g.Shown(Award + "Mode1/getVIP_btn"), what: "the VIP offer");
				Assert.Equal("您是周卡用户：额外获得金币100", g.Text(Award + "Mode1/Text1"));
				g.Click(Award + "Mode1/getVIP_btn");
				Assert.Equal("领取成功，获得200金币", Toast(g));
				Assert.Equal(1200u, me.Gold);

				Contans.hasGameAndMissionAd = true;
				g.Until(() => MissionRow(g, 16) != null && MissionRow(g, 1) == null, what: "the list without mission 1");
				ClickMission(g, 16, "getAward_btn");
				g.Until(() => g.Shown(Award + "Mode2/getmoney_btn2"), what: "the ad offer");
				g.Click(Award + "Mode2/getmoney_btn2");
				Assert.Equal("暂无广告,请稍后再试", Toast(g));
				ByteDance.Union.SDK.PlayNextAdForTest();
				g.Click(Award + "Mode2/getmoney_btn2");
				Assert.Equal("领取成功，获得300金币", Toast(g));
				Assert.Null(g.Find(Canvas + "AdAwardMoneyPanel"));
				Assert.Equal(1500u, me.Gold);

				g.Until(() => MissionRow(g, 16) == null && g.Find(Top + "Loading") == null, what: "the list without mission 16");
				Func<int, string> claim = id =>
				{
					ClickMission(g, id, "getAward_btn");
					g.Until(() => g.Shown(Award + "queding1"), what: "the reward popup");
					g.Click(Award + "queding1");
					return Toast(g);
				};
				lock (g.Server.State) me.GetMission(11).Claimed = true;
				Assert.Equal("已领取", claim(11));
				g.Until(() => MissionRow(g, 11) == null && g.Find(Top + "Loading") == null, what: "the list without mission 11");
				Assert.Null(g.Find(Canvas + "AdAwardMoneyPanel"));
				lock (g.Server.State) me.GetMission(5).Done = 0;
				Assert.Equal("您还未完成该任务", claim(5));
				Assert.Equal(1500u, me.Gold);
			}
		}

		// "Go" closes the list and opens the mission's screen; a casual-mode mission before three games says it is locked.
		[Fact]
		public void MissionGoOpensItsScreenUnlessCasualModeIsLocked()
		{
			using (var g = Lobby())
			{
				OpenMissions(g);
				ClickMission(g, 22, "toDo_btn");
				g.Until(() => g.Find(Friend + "Layer1/ScrollView/Viewport/Content/friendItem1") != null, what: "the friend list");
				Assert.Null(g.Find(Canvas + "MissionPanel"));

				OpenMissions(g);
				ClickMission(g, 2, "toDo_btn");
				Assert.Equal("休闲模式未解锁", Toast(g));
				Assert.Null(g.Find(Canvas + "MissionPanel"));
				Assert.Null(g.Find(Canvas + "RelaxModePanel"));
			}
		}

		// The friend rank holds the player and the friends, best tier first, the player's place in its own bar; the world
		// rank lists every player by tier and puts the player's place there.
		[Fact]
		public void RankShowsFriendsAndWorldWithOwnPlace()
		{
			using (var g = Lobby())
			{
				string name = Me(g).Nickname;
				g.Click(Main + "rank_btn");
				g.Until(() => Names(g, Rank + "sc/Viewport/Content").Count == 2, what: "the friend rank");
				Assert.Equal(new List<string> { "测试员一号", name }, Names(g, Rank + "sc/Viewport/Content"));
				Assert.Equal("黄金 III", g.Text(Rank + "sc/Viewport/Content/Item_rank_item/lv_text"));
				Assert.Equal(name, g.Text(Rank + "rankSelf/name"));
				Assert.Equal("2", g.Text(Rank + "rankSelf/num_text"));

				g.Click(Rank + "Toggle/Toggle2");
				g.Until(() => Names(g, Rank + "sc/Viewport/Content").Count == 4, what: "the world rank");
				Assert.Equal(new List<string> { "测试员二号", "测试员一号", "断线玩家", name }, Names(g, Rank + "sc/Viewport/Content"));
				Assert.Equal("4", g.Text(Rank + "rankSelf/num_text"));
				Assert.Equal("青铜 III", g.Text(Rank + "rankSelf/lv_text"));
			}
		}

		// The friend list, deleting a friend (its reply clears the overlay and redraws the list), a search and a request.
		[Fact]
		public void FriendDeleteSearchAndRequest()
		{
			using (var g = Lobby())
			{
				Account me = Me(g);
				string list = Friend + "Layer1/ScrollView/Viewport/Content/";
				g.Click(Main + "friend_btn");
				g.Until(() => g.Find(list + "friendItem1") != null, what: "the friend list");
				Assert.Equal("测试员一号", g.Text(list + "friendItem1/name"));

				g.Click(list + "friendItem1/delete");
				Assert.Equal("确认删除好友？", g.Text(Friend + "queren/xx/info"));
				g.Click(Friend + "queren/xx/sure");
				g.Until(() => g.Shown(Friend + "Layer1/remind"), what: "the empty list");
				Assert.Null(g.Find(list + "friendItem1"));
				Assert.Null(g.Find(Top + "Loading"));
				Assert.Empty(me.Friends);
				Assert.DoesNotContain(me.PlayerId, g.Server.State.FindById(10001).Friends);

				g.Click(Friend + "Layer1/add_btn");
				g.Type(Friend + "Layer3/InputField", "测试员");
				g.Click(Friend + "Layer3/Search");
				string found = Friend + "Layer3/ScrollView/Viewport/Content/";
				g.Until(() => g.Find(found + "friendItem2") != null, what: "the search result");
				Assert.Equal("测试员一号", g.Text(found + "friendItem1/name"));
				g.Click(found + "friendItem1/add");
				Assert.True(g.Shown(found + "friendItem1/ok") && !g.Shown(found + "friendItem1/add"));
				g.Until(() => g.Server.State.FindById(10001).FriendRequests.Contains(me.PlayerId), what: "the request");
			}
		}

		// Accepting makes both friends (and counts for the add-a-friend mission), declining only drops the request;
		// either way the request row goes.
		[Fact]
		public void FriendRequestsAcceptAndDeclineDropTheRow()
		{
			using (var g = Lobby())
			{
				Account me = Me(g);
				string reqs = Friend + "Layer2/ScrollView/Viewport/Content/";
				g.Click(Main + "friend_btn");
				g.Click(Friend + "Toggle/Toggle2");
				g.Until(() => g.Find(reqs + "friendItem2") != null, what: "the requests");
				Assert.Equal("测试员二号", g.Text(reqs + "friendItem1/name"));

				g.Click(reqs + "friendItem1/agree");
				g.Until(() => g.Find(reqs + "friendItem2") == null && g.Find(reqs + "friendItem1") != null, what: "one request left");
				Assert.Equal("断线玩家", g.Text(reqs + "friendItem1/name"));
				Assert.Equal(new List<uint> { 10001, 10002 }, me.Friends);
				Assert.Contains(me.PlayerId, g.Server.State.FindById(10002).Friends);
				Assert.Equal(1, me.GetMission(22).Done);

				g.Click(reqs + "friendItem1/unagree");
				g.Until(() => g.Shown(Friend + "Layer2/remind"), what: "no requests left");
				Assert.Empty(me.FriendRequests);
				Assert.Equal(2, me.Friends.Count);
				Assert.DoesNotContain(me.PlayerId, g.Server.State.FindById(10003).Friends);
				g.Until(() => g.Find(Top + "Loading") == null, what: "the overlay to go");
			}
		}

		// A match run to its end (a local one, on the engine's simulated time) reports its result; the server moves
		// the tier and pushes 46012: the tier panel shows the change and the match gold; its button offers the ad, and a
		// watched ad pays the match gold again ×6 in all.
		[Fact]
		public void TierChangeAfterMatchShowsPanelAndDoublesByAd()
		{
			using (var g = Lobby(a => a.Tier = 5))
			{
				Account me = Me(g);
				g.Click(Main + "Mode2/Team_Start");
				g.Until(() => g.Shown(Canvas + "TeamGamePanel/Mode1/start"), what: "the team room");
				g.Click(Canvas + "TeamGamePanel/Mode1/start");
				// the solo match of a player new to ranked games: local frames, stepped without waiting to the timer's end
				for (int i = 0; i < 40000 && !g.Shown("OtherPanel/bg/quit"); i++) Host.Step();
				Assert.True(g.Shown("OtherPanel/bg/quit"), "the podium at the timer's end");
				bool won = GameObject.Find("MainGame").GetComponent<MainGameManager>().m_fight.teamRank == 1;
				uint gold = won ? 100u : 50u;
				g.Click("OtherPanel/bg/quit");
				g.Until(() => g.Shown(Canvas + "LevelUpPanel/queding1"), what: "the tier panel");
				Assert.Equal(won ? "段位提升" : "段位降低", g.Text(Canvas + "LevelUpPanel/chouduan/Text"));
				Assert.Equal("青铜 II", g.Text(Canvas + "LevelUpPanel/lvTxt"));
				Assert.Equal("+" + gold, g.Text(Canvas + "LevelUpPanel/money/num"));
				Assert.Equal(won ? 6 : 4, me.Tier);
				Assert.Equal((1000 + gold).ToString(), g.Text(Main + "money/num"));
				Assert.Equal(3, me.History.Count);

				g.Click(Canvas + "LevelUpPanel/queding1");
				g.Until(() => g.Shown(Award + "Mode2/getmoney_btn2"), what: "the ad offer");
				Assert.Equal(gold.ToString(), g.Text(Award + "money/num"));
				g.Click(Award + "Mode2/getmoney_btn2");
				Assert.Equal("暂无广告,请稍后再试", Toast(g));
				ByteDance.Union.SDK.PlayNextAdForTest();
				g.Click(Award + "Mode2/getmoney_btn2");
				Assert.Equal("额外获得金币" + gold * 5, Toast(g));
				Assert.Equal(1000 + gold * 6, me.Gold);
				Assert.Null(g.Find(Canvas + "AdAwardMoneyPanel"));
			}
		}

		// The profile shows name and id; an empty name is stopped by the client; a new name and avatar are taken; the
		// tier tab browses the season rewards; the history tab lists the matches, newest first.
		[Fact]
		public void ProfileChangesNameAndAvatarAndShowsTiersAndHistory()
		{
			using (var g = Lobby())
			{
				Account me = Me(g);
				g.Click(Main + "name");
				Assert.Equal(me.Nickname, g.Text(Info + "Layer1/name"));
				Assert.Equal("玩家ID: " + me.PlayerId, g.Text(Info + "Layer1/ID"));

				g.Click(Info + "Layer1/chgName");
				g.Type(Info + "chgName/xx/xx", "");
				g.Click(Info + "chgName/xx/sure");
				Assert.Equal("请输入游戏名", Toast(g));
				Assert.True(g.Shown(Info + "chgName"));
				g.Type(Info + "chgName/xx/xx", "新的名字");
				g.Click(Info + "chgName/xx/sure");
				Assert.Equal("修改成功", Toast(g));
				Assert.Equal("新的名字", me.Nickname);
				Assert.Equal("新的名字", g.Text(Info + "Layer1/name"));
				Assert.Equal("新的名字", g.Text(Main + "name/string"));

				g.Click(Info + "Layer1/chgHead");
				g.Click(Info + "chgHead/xx/Toggle/Toggle3");
				g.Click(Info + "chgHead/xx/sure");
				Assert.Equal("修改成功", Toast(g));
				Assert.Equal(3, me.Head);
				Assert.False(g.Shown(Info + "chgHead"));

				g.Click(Info + "Toggle/Toggle2");
				Assert.Equal("青铜 III", g.Text(Info + "Layer2/lvTxt"));
				Assert.Equal("500", g.Text(Info + "Layer2/sc/Viewport/Content/item1/num"));
				Assert.False(g.Shown(Info + "Layer2/sc/Viewport/Content/item2"));
				g.Click(Info + "Layer2/Right");
				Assert.Equal("青铜 II", g.Text(Info + "Layer2/lvTxt"));
				Assert.Equal("550", g.Text(Info + "Layer2/sc/Viewport/Content/item1/num"));

				g.Click(Info + "Toggle/Toggle3");
				string his = Info + "Layer3/sc/Viewport/Content";
				g.Until(() => g.Find(his).transform.childCount == 2, what: "the history");
				Transform newest = g.Find(his).transform.GetChild(0);
				Assert.Equal("失败", newest.Find("win").GetComponent<Text>().text);
				Assert.Equal("击杀:2", newest.Find("kill").GetComponent<Text>().text);
				Assert.Equal("胜利", g.Find(his).transform.GetChild(1).Find("win").GetComponent<Text>().text);
			}
		}

		// A new guest (tutorial done, so no first match) in the lobby, with its hero list and no overlay.
		static Game Lobby(Action<Account> seed = null)
		{
			var g = new Game();
			g.GuestToLobby(seed);
			g.Until(() => g.Shown(Main + "name"), what: "the role header");
			return g;
		}

		static Account Me(Game g)
		{
			return g.Server.State.FindById(AppDelegate.sharedApplication().homeManager.roleInfo.playerId);
		}

		// The text of the next toast; waits until it is gone, so that the next one can show.
		static string Toast(Game g)
		{
			g.Until(() => g.Find(Top + "RemindInfo") != null, what: "a toast");
			string text = g.Text(Top + "RemindInfo/info_con");
			g.Until(() => g.Find(Top + "RemindInfo") == null, what: "the toast to go");
			return text;
		}

		static void OpenMissions(Game g)
		{
			g.Click(Main + "mission_btn");
			g.Until(() => MissionRow(g, 1) != null && g.Find(Top + "Loading") == null, what: "the missions");
		}

		// The row of a mission in the list (by its hidden id), or null.
		static Transform MissionRow(Game g, int id)
		{
			GameObject content = g.Find(Mission + "sc/Viewport/Content");
			if (content == null) return null;
			foreach (Transform row in content.transform)
				if (row.Find("toDo_btn/Id").GetComponent<Text>().text == id.ToString()) return row;
			return null;
		}

		static void ClickMission(Game g, int id, string button)
		{
			Host.Click(MissionRow(g, id).Find(button).gameObject);
			Host.Step();
		}

		static List<string> Names(Game g, string content)
		{
			var names = new List<string>();
			foreach (Transform row in g.Find(content).transform)
				names.Add(row.Find("name").GetComponent<Text>().text);
			return names;
		}
	}
}
