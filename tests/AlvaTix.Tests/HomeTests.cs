extern alias server;
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Account = server::AlvaTix.Server.Account;

namespace AlvaTix.Tests
{
	/// <summary>
	/// The lobby (scene 1): start, nickname, gift codes, side menu and notice, real-name binding and
	/// anti-addiction, team invitations, the reconnect offer and the settings panel.
	/// </summary>
	public class HomeTests
	{
		const string Main = "HomeManager/Canvas/main/";
		const string Top = "HomeManager/Canvas/TopPanel/";
		const string Toast = Top + "RemindInfo/info_con";

		// Logs in as a new guest (tutorial done, then setUp) from scene 0 and waits until the lobby has
		// its role and hero list.
		static Game Lobby(Action<Account> setUp = null)
		{
			var g = new Game();
			g.GuestToLobby(setUp);
			return g;
		}

		// Logs in with a stored account through the login scene's RegPanel.
		static Game LobbyAs(string account, string password)
		{
			var g = new Game();
			g.AccountToLobby(account, password);
			return g;
		}

		static HomeManager Home()
		{
			return AppDelegate.sharedApplication().homeManager;
		}

		static Account Me(Game g)
		{
			return g.Server.State.FindById(Home().roleInfo.playerId);
		}

		// Clicks and waits for the toast the click leads to (one toast shows at a time, for a second).
		static string ToastAfter(Game g, string click)
		{
			g.Until(() => g.Find(Top + "RemindInfo") == null, what: "the last toast to go");
			g.Click(click);
			g.Until(() => g.Find(Toast) != null, what: "a toast");
			return g.Text(Toast);
		}

		// A new player's lobby shows the role header and the notice, loads the hero list and
		// starts the tutorial match.
		[Fact]
		public void NewPlayerSeesRoleAndNoticeThenTheTutorialStarts()
		{
			using (var g = new Game())
			{
				g.Until(() => g.Shown("Canvas/Youke"), what: "the login buttons");
				g.Click("Canvas/Youke");
				g.Until(() => Home() != null && !Home().gameObject.activeSelf, what: "the tutorial match");
				Assert.True(g.Shown("UIPanel"));
				Account a = g.Server.State.Accounts.Last();
				Assert.Equal(a.Nickname, g.Text(Main + "name/string"));
				Assert.Equal("100", g.Text(Main + "diamond/num"));
				Assert.Equal("1000", g.Text(Main + "money/num"));
				Assert.Equal(g.Server.State.Notice, g.Text(Main + "gg/info"));
				Assert.True(g.Find(Main + "gg").activeSelf);
				Assert.True(g.Find(Main + "buquan_btn").activeSelf);
				Assert.True(g.Find(Main + "freeMarket_btn/baoxiang/baoxiang/hongdian").activeSelf);
				Assert.True(g.Find(Main + "rotate_btn/baoxiang/baoxiang/xdian").activeSelf);
				Assert.Equal(1, Home().heroInfo.arrHeroList[0].iHeroUnlock);
			}
		}

		// The tier sprite is one per 9 levels, level 0 is tier 1 and level 64 on is tier 7; relax mode
		// shows locked below 3 ranked games.
		[Theory]
		[InlineData(0, 0, "duan_1", false)]
		[InlineData(19, 2, "duan_3", false)]
		[InlineData(63, 3, "duan_7", true)]
		[InlineData(90, 9, "duan_7", true)]
		public void HeaderShowsTierAndRelaxLock(int level, int games, string sprite, bool relaxOpen)
		{
			using (var g = Lobby(a => { a.Tier = level; a.GameTimes = games; }))
			{
				Assert.Equal(sprite, g.Find(Main + "name/lv").GetComponent<UnityEngine.UI.Image>().sprite.name);
				Assert.Equal(relaxOpen, g.Shown(Main + "Mode1/Start/Image"));
				Assert.Equal(!relaxOpen, g.Shown(Main + "Mode1/Start/Image1"));
				Assert.True(g.Shown("HomeManager"));
			}
		}

		// A new nickname is kept by the server; a taken one or one with a banned word is refused; each
		// reply clears the loading overlay.
		[Fact]
		public void ChangeNicknameFromTheLobby()
		{
			using (var g = Lobby())
			{
				string before = g.Text(Main + "name/string");
				foreach (var c in new[] { ("测试员一号", "该玩家名已存在"), ("gm小助手", "该玩家名存在屏蔽字") })
				{
					g.Type(Main + "chgName/mingzi", c.Item1);
					Assert.Equal(c.Item2, ToastAfter(g, Main + "chgName/chgName_Btn"));
					Assert.Equal(before, g.Text(Main + "name/string"));
				}
				g.Type(Main + "chgName/mingzi", "新的名字");
				g.Click(Main + "chgName/chgName_Btn");
				g.Until(() => g.Text(Main + "name/string") == "新的名字", what: "the new name in the lobby header");
				Assert.Equal("新的名字", Me(g).Nickname);
			}
		}

		// Gift codes: every reply case, and the rewards credited.
		[Fact]
		public void GiftCodeRepliesAndRewards()
		{
			using (var g = Lobby())
			{
				g.Click(Main + "dui_btn");
				Assert.True(g.Shown(Main + "Jihuoma"));
				Assert.Equal("请输入激活码", ToastAfter(g, Main + "Jihuoma/xx/jihuoSure"));
				Assert.True(g.Shown(Main + "Jihuoma"));
				foreach (var c in new[] {
					("GOLD1000", "兑换成功,获得金币1000"),
					("GEM100", "已使用此类兑换码"),
					("NOSUCH", "兑换码错误"),
					("OLD2019", "兑换码已失效") })
				{
					g.Click(Main + "dui_btn");
					g.Type(Main + "Jihuoma/xx/xx", c.Item1);
					Assert.Equal(c.Item2, ToastAfter(g, Main + "Jihuoma/xx/jihuoSure"));
					Assert.False(g.Shown(Main + "Jihuoma"));
				}
				Assert.Equal("2000", g.Text(Main + "money/num"));
				Assert.Equal(2000u, Me(g).Gold);

				g.Click(Main + "dui_btn");
				g.Type(Main + "Jihuoma/xx/xx", "HERO2");
				Assert.StartsWith("兑换成功,成功解锁", ToastAfter(g, Main + "Jihuoma/xx/jihuoSure"));
				Assert.Equal(1, Home().heroInfo.arrHeroList[1].iHeroUnlock);
				Assert.True(Me(g).GetHero(2).Unlocked);

				g.Click(Main + "dui_btn");
				g.Type(Main + "Jihuoma/xx/xx", "CARD4");
				Assert.Equal("兑换成功,获得" + EvolveCs.getEvolveCsByIdSelf(4).buildName + "×3", ToastAfter(g, Main + "Jihuoma/xx/jihuoSure"));
				g.Until(() => Home().heroInfo.arrHeroList[1].iCardNum1 == 3, what: "the hero list again");
			}
		}

		// The side menu folds and unfolds its buttons; the notice opens and closes.
		[Fact]
		public void SideMenuAndNotice()
		{
			using (var g = Lobby())
			{
				string[] menu = { "gonggao_btn", "set_btn", "rank_btn" };
				g.Click(Main + "jian_btn");
				Assert.All(menu, b => Assert.False(g.Shown(Main + b)));
				Assert.False(g.Shown(Main + "jian_btn"));
				Assert.True(g.Shown(Main + "jia_btn"));
				g.Click(Main + "jia_btn");
				Assert.All(menu, b => Assert.True(g.Shown(Main + b)));
				Assert.True(g.Shown(Main + "jian_btn"));
				Assert.False(g.Shown(Main + "jia_btn"));

				Assert.True(g.Shown(Main + "gg"));
				g.Click(Main + "gg/closegg");
				Assert.False(g.Shown(Main + "gg"));
				g.Click(Main + "gonggao_btn");
				Assert.True(g.Shown(Main + "gg"));
				Assert.Equal(g.Server.State.Notice, g.Text(Main + "gg/info"));
			}
		}

		// Binding from buquan_btn: the client's checks, a taken account name, then success (stored
		// account, button gone).
		[Fact]
		public void RealNameBinding()
		{
			using (var g = Lobby())
			{
				const string Reg = Top + "RegPanel/";
				g.Click(Main + "buquan_btn");
				Assert.True(g.Shown(Top + "RegPanel"));
				g.Type(Reg + "Zhuce/Name", "赵六");
				g.Type(Reg + "Zhuce/Password", "secret9");
				g.Type(Reg + "Zhuce/PasswordAgain", "secret9");
				g.Type(Reg + "Zhuce/Account", "tester01");
				g.Type(Reg + "Zhuce/shenfen", "110101199003071234");
				Assert.Equal("身份证验证错误", ToastAfter(g, Reg + "Sure"));
				g.Type(Reg + "Zhuce/shenfen", "110101199003071233");
				Assert.Equal("用户名已存在", ToastAfter(g, Reg + "Sure"));
				Assert.True(g.Shown(Top + "RegPanel"));
				g.Type(Reg + "Zhuce/Account", "zhaoliu1");
				Assert.Equal("实名认证成功", ToastAfter(g, Reg + "Sure"));
				Assert.False(g.Shown(Top + "RegPanel"));
				g.Until(() => !g.Shown(Main + "buquan_btn"), what: "the role info again");
				Assert.Equal("zhaoliu1", PlayerPrefs.GetString("USEERNAME"));
				Assert.Equal(1, PlayerPrefs.GetInt("B_BY_ACCTOUNT"));
				Assert.Equal("110101199003071233", Me(g).IdCard);
			}
		}

		// An unbound player is polled 10 s after the lobby starts; the remind offers binding.
		[Fact]
		public void AntiAddictionPollRemindsUnboundPlayer()
		{
			using (var g = Lobby())
			{
				g.Server.State.AntiAddictionMinutes = 0;
				g.Until(() => g.Shown(Top + "FangchenmiRemind"), 15, "the remind");
				Assert.True(g.Shown(Top + "FangchenmiRemind/Text2"));
				Assert.False(g.Shown(Top + "FangchenmiRemind/Text1"));
				g.Click(Top + "FangchenmiRemind/Text2/btnBuqan");
				Assert.True(g.Shown(Top + "RegPanel"));
			}
		}

		// An invitation shows who invites; unagree hides it, a team that has started refuses, and agree joins the
		// team room, where the player gets ready.
		[Fact]
		public void TeamInvitation()
		{
			using (var g = Lobby())
			{
				uint me = Home().roleInfo.playerId;
				Assert.True(g.Server.PushInvitation(me, 10001));
				g.Until(() => g.Shown(Top + "GameApplyDialog"), what: "the invitation");
				Assert.Equal("玩家:测试员一号正在邀请您", g.Text(Top + "GameApplyDialog/name"));
				Assert.Equal("测试员一号", g.Text(Top + "GameApplyDialog/xx/friend_item/name"));
				g.Click(Top + "GameApplyDialog/unagree");
				Assert.False(g.Shown(Top + "GameApplyDialog"));

				g.Server.PushInvitation(me, 10001);
				g.Until(() => g.Shown(Top + "GameApplyDialog"), what: "the invitation");
				lock (g.Server.State) { g.Server.State.FindTeamOf(10001).Started = true; }
				Assert.Equal("对方已开始比赛", ToastAfter(g, Top + "GameApplyDialog/agree"));
				Assert.False(g.Shown(Top + "GameApplyDialog"));

				lock (g.Server.State) { g.Server.State.FindTeamOf(10001).Started = false; }
				g.Server.PushInvitation(me, 10001);
				g.Until(() => g.Shown(Top + "GameApplyDialog"), what: "the invitation");
				g.Click(Top + "GameApplyDialog/agree");
				const string Room = "HomeManager/Canvas/TeamGamePanel/Mode1/";
				g.Until(() => g.Shown(Room + "Info/tx1/self_name") && g.Shown(Room + "ready"), what: "the team room");
				Assert.False(g.Shown(Top + "GameApplyDialog"));
				Assert.Contains(me, g.Server.State.FindTeamOf(10001).Members);
				Assert.Equal("测试员一号", g.Text(Room + "Info/tx0/self_name"));
				Assert.False(g.Shown(Room + "start"));

				// a member of the room gets ready
				g.Click(Room + "ready");
				g.Until(() => g.Shown(Room + "Info/tx1/ok") && !g.Shown(Room + "ready"), what: "ready");
				Assert.True(g.Server.State.FindTeamOf(10001).Seat(me).Ready);
			}
		}

		// An unfinished match is offered for reconnect; agree asks for the battle server and opens
		// the join screen; settling and maintenance answer with a toast.
		[Fact]
		public void ReconnectOfferAndRefusals()
		{
			using (var g = Lobby())
			{
				Me(g).MatchState = 2;
				Assert.Equal("上一局比赛正在结算,请稍等", ToastAfter(g, Main + "Mode2/Team_Start"));
				Me(g).MatchState = 0;
				g.Server.State.Maintenance = true;
				Assert.Equal("服务器正在维护中,请稍后再试", ToastAfter(g, Main + "Mode2/Team_Start"));
				g.Server.State.Maintenance = false;

				Me(g).MatchState = 1;
				g.Click(Main + "Mode2/Team_Start");
				g.Until(() => g.Shown(Top + "RemindAgreeDialog"), what: "the reconnect offer");
				Assert.Equal("是否重连会上一局?", g.Text(Top + "RemindAgreeDialog/name"));
				g.Click(Top + "RemindAgreeDialog/dialogUnAgree");
				Assert.False(g.Shown(Top + "RemindAgreeDialog"));
				g.Click(Main + "Mode2/Team_Start");
				g.Until(() => g.Shown(Top + "RemindAgreeDialog"), what: "the reconnect offer");
				g.Click(Top + "RemindAgreeDialog/dialogAgree");
				Assert.True(g.Shown(Top + "JoinGame"));
				Assert.Equal(0f, g.Find(Top.TrimEnd('/')).GetComponent<AudioSource>().volume);
				g.Until(() => Home().warNetWorkManager != null, what: "the battle server address");
			}
		}

		// A paid hero pack polls its cards once a second while the market stays open, six requests at
		// most (one polling chain, not two).
		[Fact]
		public void PaidCardPackPollsSixTimesAtMost()
		{
			using (var g = LobbyAs("tester01", "secret01"))
			{
				int replies = 0;
				AppFacade.netMgr.AddMessageDelegate(b => { if (b.MsgId == 11006) replies++; });
				g.Click(Main + "market_btn");
				g.Until(() => g.Find(Top + "Loading") == null, what: "the market");
				int hero = g.Find("HomeManager/Canvas/MarketPanel").GetComponent<MarketManager>().arrHeroID[0];
				lock (g.Server.State) { Me(g).MarketBought.Add(hero); }
				UnityEngine.AndroidBilling.PayNextForTest();
				g.Click("HomeManager/Canvas/MarketPanel/Layer/Image1/buy1");
				g.Click("HomeManager/Canvas/RechargePanel/chongzhi1");
				g.Wait(8);
				Assert.Equal(6, replies);
			}
		}

		// The switches are kept in PlayerPrefs and applied at the next start; the lobby panel closes
		// with Quit2.
		[Fact]
		public void SettingsSwitchesAreKeptAndApplied()
		{
			using (var g = new Game())
			{
				g.Server.State.NewAccount.TutorialDone = true;
				g.Until(() => g.Shown("Canvas/Youke"), what: "the login buttons");
				PlayerPrefs.SetInt("Set1", 0);
				g.Click("Canvas/Youke");
				g.Until(() => Home() != null && Home().heroInfo != null, what: "the lobby");
				AudioSource music = AppFacade.musicMgr.GetComponent<AudioSource>();
				Assert.False(music.isPlaying);

				g.Click(Main + "set_btn");
				g.Wait(0.1);
				const string Set = "HomeManager/Canvas/SettingPanel/";
				Assert.True(g.Shown(Set.TrimEnd('/')));
				Assert.False(g.Find(Set + "Toggle1").GetComponent<UnityEngine.UI.Toggle>().isOn);
				Assert.True(g.Find(Set + "Toggle2").GetComponent<UnityEngine.UI.Toggle>().isOn);
				Assert.True(g.Shown(Set + "Quit2"));
				Assert.False(g.Shown(Set + "Quit") || g.Shown(Set + "queren"));
				g.Click(Set + "Toggle1");
				g.Click(Set + "Toggle2");
				Assert.True(music.isPlaying);
				Assert.Equal(1, PlayerPrefs.GetInt("Set1"));
				Assert.Equal(0, PlayerPrefs.GetInt("Set2"));
				Assert.Equal(0, AppFacade.musicMgr.KEY_2);
				g.Click(Set + "Quit2");
				g.Wait(0.1);
				Assert.Null(g.Find(Set.TrimEnd('/')));
			}
		}
	}
}
