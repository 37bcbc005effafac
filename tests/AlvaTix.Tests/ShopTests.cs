extern alias server;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Account = server::AlvaTix.Server.Account;
using GameState = server::AlvaTix.Server.GameState;

namespace AlvaTix.Tests
{
	/// <summary>
	/// Store, market, free market, recharge, cumulative recharge, recharge event, cards and offers, lucky wheel,
	/// sign-in and beginner packs.
	/// </summary>
	public class ShopTests
	{
		const string Canvas = "HomeManager/Canvas";
		const string Main = Canvas + "/main";
		const string Top = Canvas + "/TopPanel";
		const string Toast = Top + "/RemindInfo/info_con";

		// A new guest (tutorial done) in the lobby; setup changes the new-account template first.
		static Game Lobby(Action<Account> setup = null)
		{
			var g = new Game();
			g.GuestToLobby(setup);
			g.Until(() => g.Shown(Main + "/store_btn") && Me(g) != null, what: "the store button");
			g.Wait(0.5);
			Quiet(g);
			return g;
		}

		static Account Me(Game g)
		{
			lock (g.Server.State) return g.Server.State.Accounts.Find(a => a.DeviceId != "" && a.PlayerId > 10003);
		}

		static T Server<T>(Game g, Func<Account, T> read)
		{
			lock (g.Server.State) return read(Me(g));
		}

		static void Change(Game g, Action<Account> change)
		{
			lock (g.Server.State) change(Me(g));
		}

		static RoleInfo Role { get { return AppDelegate.sharedApplication().homeManager.roleInfo; } }

		// Waits for the toast with this text, then for it to go.
		static void Says(Game g, string text)
		{
			g.Until(() => g.Shown(Toast) && g.Text(Toast) == text, 10, "the toast " + text);
			Quiet(g);
		}

		static void Quiet(Game g)
		{
			g.Until(() => !g.Shown(Toast) && g.Find(Top + "/Loading") == null, 10, "no toast and no loading");
		}

		// No frame of the test threw.
		static void Done(Game g)
		{
			Assert.Empty(Host.Exceptions);
		}

		static void Open(Game g, string button, string panel)
		{
			g.Click(Main + "/" + button);
			g.Until(() => g.Shown(Canvas + "/" + panel) && g.Find(Top + "/Loading") == null, 10, panel);
		}

		static void Toggle(Game g, string path)
		{
			g.Click(path);
			Assert.True(g.Find(path).GetComponent<UnityEngine.UI.Toggle>().isOn);
		}

		// An ID card whose holder turned `years` old yesterday.
		static string IdCard(int years)
		{
			return "110101" + DateTime.Today.AddYears(-years).AddDays(-1).ToString("yyyyMMdd") + "1234";
		}

		static void Adult(Account a)
		{
			a.AccountName = "shopper";
			a.IdCard = IdCard(30);
		}

		// Gold for diamonds (an offer the player can pay, one too dear), then a diamond pack that is not paid.
		[Fact]
		public void StoreSellsGoldForDiamondsAndDiamondPacksStayUnpaid()
		{
			using (var g = Lobby(Adult))
			{
				string[] cheap = GameState.Row("goldmall", 1), dear = GameState.Row("goldmall", 6);
				Open(g, "money/money_btn", "StorePanel");
				string store = Canvas + "/StorePanel";
				Assert.True(g.Shown(store + "/Layer2") && !g.Shown(store + "/Layer1"));
				g.Click(store + "/Layer2/Image1/goldGet1");
				Says(g, "兑换成功");
				uint gold = 1000 + uint.Parse(cheap[2]) + uint.Parse(cheap[3]), diamonds = 100 - uint.Parse(cheap[1]);
				Assert.Equal(new[] { gold, diamonds }, Server(g, a => new[] { a.Gold, a.Diamonds }));
				Assert.Equal(gold.ToString(), g.Text(store + "/money/num"));
				Assert.True(uint.Parse(dear[1]) > diamonds);
				g.Click(store + "/Layer2/Image6/goldGet6");
				Says(g, "钻石不足");
				Assert.Equal(diamonds, Server(g, a => a.Diamonds));

				Toggle(g, store + "/Toggle/Toggle1");
				Assert.True(g.Shown(store + "/Layer1/Image1/buy1"));
				g.Click(store + "/Layer1/Image1/buy1");
				Assert.True(g.Shown(Canvas + "/RechargePanel/chongzhi1"));
				g.Click(Canvas + "/RechargePanel/chongzhi1");
				Says(g, UnityEngine.AndroidBilling.UnpaidReason);
				Assert.Null(g.Find(Canvas + "/RechargePanel"));
				Assert.Equal(diamonds, Role.diamond);
				Done(g);
			}
		}

		// The market shows the three hero packs and the starter pack; an unpaid starter pack gives nothing, a paid
		// hero pack gives its 300 diamonds and five cards (popup), and is then shown bought.
		[Fact]
		public void MarketPacksGiveNothingUnpaidAndTheirCardsWhenPaid()
		{
			using (var g = Lobby(Adult))
			{
				Open(g, "market_btn", "MarketPanel");
				string market = Canvas + "/MarketPanel/Layer/";
				g.Until(() => g.Shown(market + "Image1/buy1"), 5, "the packs");
				Assert.True(g.Shown(market + "Image4/buy4") && !g.Shown(market + "Image1/isBuyText"));
				g.Click(market + "Image4/buy4");
				g.Click(Canvas + "/RechargePanel/chongzhi2");
				Says(g, UnityEngine.AndroidBilling.UnpaidReason);
				Assert.Equal(0, Role.isNewFishBy);

				UnityEngine.AndroidBilling.PayNextForTest();
				g.Click(market + "Image1/buy1");
				g.Click(Canvas + "/RechargePanel/chongzhi1");
				g.Until(() => g.Shown(Top + "/QiaoDaoReward/ka_layer2/ka_5") && g.Shown(market + "Image1/isBuyText"), 10, "the pack's cards");
				int hero = Server(g, a => a.MarketBought.Single());
				Assert.Equal(new uint[] { 2, 2, 1 }, Server(g, a => a.GetHero(hero).Cards));
				Assert.Equal(400u, Server(g, a => a.Diamonds));
				Assert.Equal(400u, Role.diamond);
				Done(g);
			}
		}

		// With no ad nothing is given; a watched ad gives the slot's reward and starts its cooldown, and the last
		// reward of the day closes the slot.
		[Fact]
		public void FreeMarketGivesRewardsOnlyForWatchedAdsWithinLimits()
		{
			using (var g = Lobby(a => a.FreeMarketCounts = new[] { 0, 4, 0, 0 }))
			{
				Open(g, "freeMarket_btn", "FreeMarketPanel");
				string slot = Canvas + "/FreeMarketPanel/Layer/Image1/";
				g.Until(() => g.Shown(slot + "get_btn1"), 5, "the gold slot");
				Assert.Equal("（4/5）", g.Text(slot + "TextCount"));
				g.Click(slot + "get_btn1");
				Assert.True(g.Shown(Top + "/AdRemindDialog"));
				Says(g, "暂无广告,请稍后再试");
				Assert.Equal(1000u, Server(g, a => a.Gold));

				ByteDance.Union.SDK.PlayNextAdForTest();
				g.Click(slot + "get_btn1");
				Says(g, "获得金币200");
				Assert.Equal(1200u, Server(g, a => a.Gold));
				g.Until(() => g.Text(slot + "lengque/lengqueText") == "本日次数已用尽", 5, "the slot closed for today");
				Assert.False(g.Shown(slot + "get_btn1"));

				// the diamond slot: a watched ad without a click gives the smaller reward, then the slot cools down
				ByteDance.Union.SDK.PlayNextAdForTest();
				g.Click(Canvas + "/FreeMarketPanel/Layer/Image2/get_btn2");
				Says(g, "获得钻石10");
				g.Until(() => g.Text(Canvas + "/FreeMarketPanel/Layer/Image2/lengque/lengqueText").StartsWith("冷却中 04:"), 5, "the cooldown");
				Assert.True(Server(g, a => a.FreeMarketNext[2]) > GameState.Now() + 200);
				Done(g);
			}
		}

		// The recharge panel opens only for a bound player old enough for the price and the month's total.
		[Theory]
		[InlineData(-1, 0, "buy4", "需实名认证才可充值")]
		[InlineData(7, 0, "buy4", "8岁以下用户不允许充值")]
		[InlineData(12, 201, "buy4", "8-16岁用户月累计充值不得超过200元")]
		[InlineData(17, 401, "buy1", "16-18岁用户月累计充值不得超过400元")]
		[InlineData(17, 0, "buy1", null)]
		public void RechargeChecksRealNameAndAge(int age, uint recharged, string button, string refusal)
		{
			using (var g = Lobby(a => { a.AccountName = age < 0 ? "" : "shopper"; a.IdCard = age < 0 ? "" : IdCard(age); a.Recharge = recharged; }))
			{
				Open(g, "market_btn", "MarketPanel");
				g.Until(() => g.Shown(Canvas + "/MarketPanel/Layer/Image1/buy1"), 5, "the packs");
				g.Click(Canvas + "/MarketPanel/Layer/" + (button == "buy4" ? "Image4/" : "Image1/") + button);
				if (refusal == null)
				{
					Assert.True(g.Shown(Canvas + "/RechargePanel/chongzhi2"));
					g.Click(Canvas + "/RechargePanel/touchBack_btn");
					g.Wait(0.1);
					Assert.Null(g.Find(Canvas + "/RechargePanel"));
					Done(g);
					return;
				}
				Says(g, refusal);
				Assert.Null(g.Find(Canvas + "/RechargePanel"));
				Assert.Equal(age < 0, g.Shown(Top + "/RegPanel"));
				Done(g);
			}
		}

		// A single payment above the age band's cap is refused too (the store's dearest pack for a 12-year-old).
		[Fact]
		public void RechargeRefusesASinglePaymentAboveTheAgeCap()
		{
			using (var g = Lobby(a => { a.AccountName = "shopper"; a.IdCard = IdCard(12); }))
			{
				Assert.True(int.Parse(GameState.Row("mall", 6)[1]) > 50);
				Open(g, "store_btn", "StorePanel");
				g.Click(Canvas + "/StorePanel/Layer1/Image6/buy6");
				Says(g, "8-16岁用户单次充值不得超过50元");
				Assert.Null(g.Find(Canvas + "/RechargePanel"));
				Done(g);
			}
		}

		// A reached tier is claimed once (gold, a building's cards, two skins' fragments); a tier not reached offers
		// the store; the lobby's red dot shows while a reached tier waits.
		[Fact]
		public void CumulativeRechargeTiersAreClaimedOnceReached()
		{
			string[] tier1 = GameState.Row("rechargeAward", 1), tier2 = GameState.Row("rechargeAward", 2);
			using (var g = Lobby(a => a.RechargeDiamonds = uint.Parse(tier1[1])))
			{
				Assert.True(g.Shown(Main + "/shandang_btn/baoxiang/baoxiang/xdian"));
				Open(g, "shandang_btn", "SumRechargePanel");
				string page = Canvas + "/SumRechargePanel/Layer2/Mode/";
				Toggle(g, Canvas + "/SumRechargePanel/Toggle/Toggle2");
				Assert.Equal(tier1[1] + "/" + tier1[1], g.Text(page + "sumNum"));
				g.Click(page + "getAward");
				Says(g, "成功");
				Assert.True(g.Shown(Top + "/GiftReward/ka_layer2"));
				Assert.True(Server(g, a => a.SumRechargeGot[0]));
				Assert.Equal(1000 + uint.Parse(tier1[2]), Server(g, a => a.Gold));
				Assert.Equal(Server(g, a => a.Gold), Role.money);
				g.Until(() => g.Shown(page + "hasGot"), 5, "the tier shown taken");

				g.Click(page + "right");
				Assert.Equal("充值" + tier2[1] + "钻石", g.Text(page + "Text"));
				Assert.True(g.Shown(page + "goRecharge") && !g.Shown(page + "getAward"));
				g.Click(Canvas + "/SumRechargePanel/back");
				g.Until(() => !g.Shown(Main + "/shandang_btn/baoxiang/baoxiang/xdian"), 5, "the red dot gone");
				Done(g);
			}
		}

		// The recharge event page shows the web server's text and closes with back.
		[Fact]
		public void RechargeEventShowsTheWebText()
		{
			using (var g = Lobby())
			{
				Open(g, "shandang_btn1", "RechangJiliangPanel");
				g.Until(() => g.Text(Canvas + "/RechangJiliangPanel/Image/Text") == g.Server.State.PayEventText, 5, "the event text");
				g.Click(Canvas + "/RechangJiliangPanel/back");
				g.Wait(0.1);
				Assert.Null(g.Find(Canvas + "/RechangJiliangPanel"));
				Done(g);
			}
		}

		// A weekly card's diamonds are claimed once a day, a monthly card stays unpaid, discounted cards cost
		// 20 more each, and with too few diamonds none is sold.
		[Fact]
		public void CardsAreClaimedDailyAndDiscountCardsCostMoreEachTime()
		{
			using (var g = Lobby(a => { Adult(a); a.WeekCard = 1; a.WeekCardTimes = 5; a.Diamonds = 150; }))
			{
				string tehui = Canvas + "/TehuiPanel/";
				Open(g, "tehui_btn", "TehuiPanel");
				Assert.Equal("剩余天数：5", g.Text(tehui + "Kuang/Image1/Times"));
				g.Click(tehui + "Kuang/Image1/Lingqu");
				Says(g, "领取成功");
				Assert.True(g.Shown(tehui + "Kuang/Image1/Yingqu") && !g.Shown(tehui + "Kuang/Image1/Lingqu"));
				Assert.Equal(new[] { 170u, 2u }, Server(g, a => new[] { a.Diamonds, (uint)a.WeekCard }));
				g.Click(tehui + "Kuang/Image2/Goumai1");
				g.Click(Canvas + "/RechargePanel/chongzhi1");
				Says(g, UnityEngine.AndroidBilling.UnpaidReason);
				Assert.Equal(0, Server(g, a => a.MonthCard));

				Toggle(g, tehui + "Toggle/Toggle2");
				string card = tehui + "Kuang1/Item1/Image2/";
				Assert.Equal("60", g.Text(card + "Button/Text"));
				g.Click(card + "Button");
				g.Until(() => g.Shown(Top + "/ka") && g.Text(card + "Button/Text") == "80", 5, "the card and the next price");
				Assert.Equal("剩余9", g.Text(card + "num"));
				Assert.Equal(new[] { 110u, 1u }, Server(g, a => new[] { a.Diamonds, a.GetHero(2).Cards[1] }));
				Assert.Equal(110u, Role.diamond);
				g.Click(Top + "/ka/cardqueding");
				Change(g, a => a.Diamonds = 50);
				g.Click(card + "Button");
				Says(g, "钻石不足");
				Assert.Equal(new[] { 50u, 1u }, Server(g, a => new[] { a.Diamonds, a.GetHero(2).Cards[1] }));
				Done(g);
			}
		}

		// A free spin gives its prize and starts the cooldown; a coin spin costs 1000 coins and gives the prize
		// the server drew, as the client shows it; auto spin turned off and on again runs one loop.
		[Fact]
		public void WheelSpinsPayAndGiveThePrize()
		{
			using (var g = Lobby(a => a.Gold = 9000))
			{
				string wheel = Canvas + "/RotatePanel/";
				Open(g, "rotate_btn", "RotatePanel");
				Assert.Equal("免费抽取", g.Text(wheel + "timeText"));
				g.Click(wheel + "start_btn");
				g.Until(() => g.Shown(Top + "/GiftReward/ka_layer1"), 15, "the free prize");
				Assert.True(Server(g, a => a.RotaryNext) > GameState.Now());
				g.Until(() => g.Shown(wheel + "hui_btn"), 5, "the free spin cooling down");
				g.Click(Top + "/GiftReward/giftqueding");
				Quiet(g);

				Toggle(g, wheel + "TypeToggle/Toggle2");
				Assert.Equal("1000金币/次", g.Text(wheel + "Text"));
				g.Click(wheel + "start_btn");
				g.Until(() => g.Shown(Top + "/GiftReward/ka_layer1"), 15, "the coin prize");
				Assert.Equal(Server(g, a => a.Gold), Role.money);
				Assert.Equal(Server(g, a => a.Diamonds), Role.diamond);
				Assert.False(g.Shown(wheel + "load_bg"));
				g.Click(Top + "/GiftReward/giftqueding");

				// auto spin: each prize shows and hides by itself
				Toggle(g, wheel + "autoToggle");
				g.Until(() => g.Shown(Top + "/GiftReward/ka_layer1"), 15, "an auto-spin prize");
				g.Until(() => !g.Shown(Top + "/GiftReward"), 5, "the prize hidden");
				g.Click(wheel + "autoToggle");
				Assert.Equal(Server(g, a => a.Gold), Role.money);

				// off and on again just after a spin: the next spin is a second later, and then six seconds on
				int spins = 0;
				LuaFramework.NetworkManager.ReceiveMessageDelegate count = b => { if (b.MsgId == 51008) spins++; };
				AppFacade.netMgr.AddMessageDelegate(count);
				Toggle(g, wheel + "autoToggle");
				g.Until(() => spins == 1, 5, "an auto spin");
				g.Click(wheel + "autoToggle");
				Toggle(g, wheel + "autoToggle");
				g.Wait(6.5);
				AppFacade.netMgr.DelMessageDelegate(count);
				g.Click(wheel + "autoToggle");
				Assert.Equal(2, spins);
				Done(g);
			}
		}

		// The client's own checks (cooldown, too few diamonds), and the server's refusals when the client thought
		// otherwise: the wheel stops, shows the refusal and no prize, and nothing is paid.
		[Theory]
		[InlineData(1, "正在CD中")]
		[InlineData(2, "金币不足")]
		public void WheelRefusalsStopTheSpinWithoutAPrize(int type, string refusal)
		{
			using (var g = Lobby(a => a.Diamonds = 50))
			{
				string wheel = Canvas + "/RotatePanel/";
				Open(g, "rotate_btn", "RotatePanel");
				Toggle(g, wheel + "TypeToggle/Toggle3");
				g.Click(wheel + "start_btn");
				Says(g, "您的钻石不足");

				Toggle(g, wheel + "TypeToggle/Toggle" + type);
				Change(g, a => { a.RotaryNext = GameState.Now() + 600; a.Gold = 999; });
				g.Click(wheel + "start_btn");
				Says(g, refusal);
				Assert.False(g.Shown(wheel + "load_bg"));
				g.Wait(2.5);
				Assert.False(g.Shown(Top + "/GiftReward"));
				Assert.Equal(999u, Server(g, a => a.Gold));
				Done(g);
			}
		}

		// Today is signed once; after six days signed, today's sign-in opens the full week's reward, given once.
		[Fact]
		public void SignInSignsTodayOnceAndTheFullWeek()
		{
			using (var g = Lobby(a => { a.SignWeekStart = GameState.Today() - 6; a.SignedDays.AddRange(new[] { 1, 2, 3, 4, 5, 6 }); }))
			{
				Assert.True(g.Shown(Main + "/qiandao_btn/baoxiang/baoxiang/hongdian"));
				Open(g, "qiandao_btn", "QianDaoPanel");
				string week = Canvas + "/QianDaoPanel/Image/";
				g.Until(() => g.Shown(week + "Image7/bg_now"), 5, "today's button");
				Assert.False(g.Shown(week + "Image/Quanqin"));
				g.Click(week + "Image7/bg_now/Button");
				g.Until(() => g.Shown(Top + "/QiaoDaoReward/diamond") && g.Shown(week + "Image7/lingqued"), 5, "today signed");
				Assert.Equal("100", g.Text(Top + "/QiaoDaoReward/diamond/Text"));
				Assert.Equal(200u, Server(g, a => a.Diamonds));
				g.Click(Top + "/QiaoDaoReward/queding");

				g.Until(() => g.Shown(week + "Image/Quanqin"), 5, "the full week");
				g.Click(week + "Image/Quanqin");
				g.Until(() => g.Shown(week + "Image/yilingqu") && g.Shown(Top + "/QiaoDaoReward/ka_layer2/ka_5"), 5, "the week's reward");
				Assert.Equal(8, Server(g, a => a.SignedDays.Count));
				Assert.Equal(Server(g, a => a.Diamonds), Role.diamond);
				g.Until(() => !g.Shown(Main + "/qiandao_btn/baoxiang/baoxiang/hongdian"), 5, "the red dot gone");
				Done(g);
			}
		}

		// An earlier day is signed only after a watched and clicked ad: with no ad, or an ad watched but not clicked
		// (all the ad stand-in gives), nothing is signed.
		[Fact]
		public void CatchUpSignInWantsAClickedAd()
		{
			using (var g = Lobby(a => a.SignWeekStart = GameState.Today() - 6))
			{
				Open(g, "qiandao_btn", "QianDaoPanel");
				string week = Canvas + "/QianDaoPanel/Image/";
				g.Until(() => g.Shown(week + "Image3/buqian"), 5, "the catch-up button");
				g.Click(week + "Image3/buqian");
				g.Click(Canvas + "/QianDaoPanel/Bg/Bg/get_btn2");
				Says(g, "暂无广告,请稍后再试");
				ByteDance.Union.SDK.PlayNextAdForTest();
				g.Click(week + "Image3/buqian");
				g.Click(Canvas + "/QianDaoPanel/Bg/Bg/get_btn2");
				Says(g, "请观看并点击广告完成补签");
				Assert.Empty(Server(g, a => a.SignedDays));
				Assert.True(g.Shown(week + "Image3/buqian"));
				Done(g);
			}
		}

		// The first beginner pack opens at once and is claimed once; the next waits a day.
		[Fact]
		public void BeginnerPacksOpenDayByDay()
		{
			using (var g = Lobby())
			{
				Assert.True(g.Shown(Main + "/xinshou_btn/baoxiang/baoxiang/xdian"));
				Open(g, "xinshou_btn", "QianDaoPanel");
				string packs = Canvas + "/QianDaoPanel/Image1/";
				g.Until(() => g.Shown(packs + "Image1/Libaolingqu"), 5, "the first pack");
				g.Until(() => g.Shown(packs + "Image2/Time") && g.Text(packs + "Image2/Time").StartsWith("23:59:"), 5, "the second pack's countdown");
				g.Click(packs + "Image1/Libaolingqu");
				Says(g, "试玩英雄可前往排位赛界面查看");
				Assert.True(g.Shown(packs + "Image1/yilingqu") && g.Shown(Top + "/QiaoDaoReward/ka_layer2/money"));
				Assert.Equal(new[] { 1200u, 200u }, Server(g, a => new[] { a.Gold, a.Diamonds }));
				Assert.Equal(new[] { 1200u, 200u }, new[] { Role.money, Role.diamond });
				Assert.Equal(3, Server(g, a => a.GetHero(2).Trials));
				g.Until(() => !g.Shown(Main + "/xinshou_btn/baoxiang/baoxiang/xdian"), 5, "the red dot gone");
				Done(g);
			}
		}
	}
}
