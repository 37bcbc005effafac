extern alias server;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Account = server::AlvaTix.Server.Account;
using Hero = server::AlvaTix.Server.Hero;
using Skin = server::AlvaTix.Server.Skin;

namespace AlvaTix.Tests
{
	/// <summary>
	/// Card collection, card draws, heroes and skins, building card upgrades and the new-hero bundle.
	/// </summary>
	public class HeroTests
	{
		const string Canvas = "HomeManager/Canvas/";
		const string Top = Canvas + "TopPanel/";
		const string Toast = Top + "RemindInfo/info_con";
		const string HeroPanel = Canvas + "HeroPanel/";
		const string Card = Canvas + "GetCardPanel/";
		const string Upgrade = Canvas + "BuildUpgradePanel/";

		static string HeroToggle(int id) { return HeroPanel + "Mode1/Scroll View/Viewport/Content/Toggle/Toggle" + id; }
		static string SkinToggle(int slot) { return HeroPanel + "Mode2/sc/Viewport/Content/Toggle/Toggle" + slot; }

		// A new guest (tutorial done) in the lobby; setup changes the new-account template first.
		static Game Lobby(Action<Account> setup)
		{
			var g = new Game();
			g.GuestToLobby(setup);
			return g;
		}

		static HomeManager Home() { return AppDelegate.sharedApplication().homeManager; }

		static T Server<T>(Game g, Func<Account, T> read)
		{
			lock (g.Server.State) return read(g.Server.State.FindById(Home().roleInfo.playerId));
		}

		static void Change(Game g, Action<Account> change)
		{
			lock (g.Server.State) change(g.Server.State.FindById(Home().roleInfo.playerId));
		}

		static Hero NewHero(int id, bool unlocked, int[] build, uint[] cards, params Skin[] skins)
		{
			return new Hero { Id = id, Unlocked = unlocked, Build = build, Cards = cards, Skins = skins.ToList() };
		}

		// Clicks and returns the toast the click leads to (one toast shows at a time, for a second), once it is gone.
		static string ToastAfter(Game g, string click)
		{
			g.Until(() => g.Find(Top + "RemindInfo") == null, what: "the last toast to go");
			g.Click(click);
			g.Until(() => g.Find(Toast) != null, what: "a toast after " + click);
			string text = g.Text(Toast);
			g.Until(() => g.Find(Top + "RemindInfo") == null && g.Find(Top + "Loading") == null, what: "the toast to go");
			return text;
		}

		static void OpenHeroes(Game g)
		{
			g.Click(Canvas + "main/renwu");
			g.Until(() => g.Shown(HeroPanel + "Mode2/Image1_property/name"), what: "the hero panel");
		}

		static uint AllCards(Account a)
		{
			return (uint)a.Heroes.Sum(h => h.Cards.Sum(c => (long)c)) + a.SpecialCards;
		}

		// The collection lists the cards held, sorted by id, with the building's name or "特殊卡", and opens the draws.
		[Fact]
		public void CollectionListsCardsHeld()
		{
			using (var g = Lobby(a => { a.SpecialCards = 2; a.Heroes[0].Cards = new uint[] { 3, 0, 1 }; }))
			{
				OpenHeroes(g);
				g.Click(HeroPanel + "cardButton");
				string content = Canvas + "CardsCollectPanel/sc/Viewport/Content";
				g.Until(() => g.Find(content).transform.childCount == 3, what: "the cards");
				Transform items = g.Find(content).transform;
				string[] shown = Enumerable.Range(0, 3).Select(i => items.GetChild(i).Find("name").GetComponent<Text>().text + " " + items.GetChild(i).Find("num").GetComponent<Text>().text).ToArray();
				Assert.Equal(new[] { "箭塔 3", "猛犸象 1", "特殊卡 2" }, shown);
				Assert.False(g.Shown(Canvas + "CardsCollectPanel/remind"));
				g.Click(Canvas + "CardsCollectPanel/toCard_btn");
				g.Until(() => g.Shown(Card + "Layer2"), what: "the draw panel");
				Assert.Null(g.Find(Canvas + "CardsCollectPanel"));
				Assert.Empty(Host.Exceptions);
			}
		}

		// Gold and diamond draws take their price and give the cards shown; too little of either is refused
		// by the server and changes nothing.
		[Fact]
		public void DrawsTakeThePriceAndGiveTheCards()
		{
			using (var g = Lobby(a => { a.Gold = 5000; a.Diamonds = 500; }))
			{
				g.Click(Canvas + "main/getCard_btn");
				g.Until(() => g.Shown(Card + "Layer2"), what: "the draw panel");
				g.Click(Card + "Toggle/Toggle2");
				Assert.True(g.Shown(Card + "Layer1/choukaGold"));

				g.Click(Card + "Layer1/choukaGold");
				g.Until(() => g.Shown(Top + "ka/ka_layer1"), what: "the card");
				Assert.Equal(new uint[] { 4000, 500, 1 }, Server(g, a => new[] { a.Gold, a.Diamonds, AllCards(a) }));
				Assert.Equal("4000", g.Text(Card + "money/num"));
				g.Click(Top + "ka/cardqueding");
				Assert.False(g.Shown(Top + "ka"));

				Assert.Equal("金币不足", ToastAfter(g, Card + "Layer1/lianchouGold"));
				Assert.Equal(new uint[] { 4000, 1 }, Server(g, a => new[] { a.Gold, AllCards(a) }));

				g.Click(Card + "Toggle/Toggle1");
				g.Click(Card + "Layer2/Item3/lianchou3");
				g.Until(() => g.Shown(Top + "ka/ka_layer2"), what: "ten cards");
				Assert.Equal(new uint[] { 4000, 0, 11 }, Server(g, a => new[] { a.Gold, a.Diamonds, AllCards(a) }));
				Assert.Equal("0", g.Text(Card + "diamond/num"));
				// the client counted the building cards it was shown as the server did
				uint client = (uint)Home().heroInfo.arrHeroList.Sum(h => (long)h.iCardNum1 + h.iCardNum2 + h.iCardNum3);
				Assert.Equal(Server(g, a => AllCards(a) - a.SpecialCards), client);
				g.Click(Top + "ka/cardqueding");

				Assert.Equal("钻石不足", ToastAfter(g, Card + "Layer2/Item1/chouka1"));
				Assert.Equal(new uint[] { 0, 11 }, Server(g, a => new[] { a.Diamonds, AllCards(a) }));
				Assert.Empty(Host.Exceptions);
			}
		}

		// The hero list shows every hero; a hero is unlocked with gold or with diamonds at the table's price.
		[Fact]
		public void HeroesUnlockWithGoldOrDiamonds()
		{
			using (var g = Lobby(a => { a.Gold = 3000; a.Diamonds = 300; }))
			{
				OpenHeroes(g);
				Assert.True(g.Shown(HeroToggle(13)));
				Assert.Equal("勇者", g.Text(HeroPanel + "Mode2/Image1_property/name"));
				Assert.False(g.Shown(HeroPanel + "Mode2/MoneyForHero"));

				g.Click(HeroToggle(2));
				Assert.Equal("索菲亚", g.Text(HeroPanel + "Mode2/Image1_property/name"));
				Assert.Equal("3000", g.Text(HeroPanel + "Mode2/MoneyForHero/num"));
				Assert.Equal("解锁成功", ToastAfter(g, HeroPanel + "Mode2/MoneyForHero"));
				Assert.True(g.Shown(Top + "SkinReward"));
				Assert.Equal("获得英雄", g.Text(Top + "SkinReward/chouduan/Text"));
				g.Click(Top + "SkinReward/skinqueding");
				Assert.Equal(new uint[] { 0, 300 }, Server(g, a => new[] { a.Gold, a.Diamonds }));
				Assert.True(Server(g, a => a.GetHero(2).Unlocked));
				Assert.False(g.Shown(HeroToggle(2) + "/unlock"));
				Assert.True(g.Shown(HeroPanel + "Mode2/UpgradeButton"));

				g.Click(HeroToggle(3));
				Assert.Equal("解锁成功", ToastAfter(g, HeroPanel + "Mode2/DiamondForHero"));
				Assert.Equal(new uint[] { 0, 0 }, Server(g, a => new[] { a.Gold, a.Diamonds }));
				Assert.True(Server(g, a => a.GetHero(3).Unlocked));
				Assert.Equal("0", g.Text(HeroPanel + "diamond/num"));

				// a fresh hero list from the server agrees
				HeroInfo before = Home().heroInfo;
				Home().SendGetHeroInfo();
				g.Until(() => Home().heroInfo != before, what: "the hero list");
				Assert.Equal(new byte[] { 1, 1, 1, 0 }, Home().heroInfo.arrHeroList.Take(4).Select(h => h.iHeroUnlock).ToArray());
				Assert.Empty(Host.Exceptions);
			}
		}

		// A hero unlock the server refuses: not enough (its own balance), already owned; a hero not sold for gold or
		// not sold at all offers no such button.
		[Fact]
		public void HeroUnlockRefusals()
		{
			using (var g = Lobby(a => { a.Gold = 3000; a.Diamonds = 300; }))
			{
				OpenHeroes(g);
				g.Click(HeroToggle(2));
				Change(g, a => a.Gold = 2999);
				Assert.Equal("金币不足", ToastAfter(g, HeroPanel + "Mode2/MoneyForHero"));
				Change(g, a => a.GetHero(2).Unlocked = true);
				Assert.Equal("此角色已解锁", ToastAfter(g, HeroPanel + "Mode2/DiamondForHero"));
				Assert.Equal(new uint[] { 2999, 300 }, Server(g, a => new[] { a.Gold, a.Diamonds }));

				// hero 12 is only had by recharge: no price is shown
				g.Click(HeroToggle(12));
				Assert.Equal("充值获得", g.Text(HeroPanel + "Mode2/heroDesText"));
				Assert.False(g.Shown(HeroPanel + "Mode2/MoneyForHero") || g.Shown(HeroPanel + "Mode2/DiamondForHero"));
				// hero 9 is sold for diamonds only
				g.Click(HeroToggle(9));
				Assert.False(g.Shown(HeroPanel + "Mode2/MoneyForHero"));
				Assert.True(g.Shown(HeroPanel + "Mode2/DiamondForHero"));
				Assert.False(Server(g, a => a.OwnsHero(9) || a.OwnsHero(12)));
				Assert.Empty(Host.Exceptions);
			}
		}

		// A skin is unlocked with diamonds or with its fragments (fragments are spent, diamonds are not, here or on the lobby's balance).
		[Fact]
		public void SkinsUnlockWithDiamondsOrFragments()
		{
			using (var g = Lobby(a =>
			{
				a.Diamonds = 300;
				a.Heroes.Add(NewHero(2, false, new int[3], new uint[3], new Skin { Id = 16, Fragments = 35 }));
			}))
			{
				OpenHeroes(g);
				g.Click(SkinToggle(2));
				Assert.Equal("勇者·黄金", g.Text(HeroPanel + "Mode2/Image4_Skin/Name"));
				Assert.Equal("288", g.Text(HeroPanel + "Mode2/unlockSkin_btn/num"));
				Assert.Equal("0/30", g.Text(HeroPanel + "Mode2/unlockSkin_btn3/num"));
				Assert.False(g.Shown(HeroPanel + "Mode2/unlockSkin_btn2"));
				Assert.Equal("解锁成功", ToastAfter(g, HeroPanel + "Mode2/unlockSkin_btn"));
				Assert.Equal("获得皮肤", g.Text(Top + "SkinReward/chouduan/Text"));
				Assert.Equal(12u, Server(g, a => a.Diamonds));
				Assert.True(Server(g, a => a.GetSkin(1, 14).Unlocked));
				// the unlocked skin stays selected
				Assert.True(g.Find(SkinToggle(2)).GetComponent<Toggle>().isOn);
				Assert.False(g.Shown(SkinToggle(2) + "/unlock"));

				g.Click(SkinToggle(3));
				Assert.Equal("第3赛季皮肤", g.Text(HeroPanel + "Mode2/skinDesText"));
				Assert.False(g.Shown(HeroPanel + "Mode2/unlockSkin_btn"));

				g.Click(HeroToggle(2));
				g.Click(SkinToggle(2));
				Assert.Equal("35/30", g.Text(HeroPanel + "Mode2/unlockSkin_btn2/num"));
				Assert.Equal("解锁成功", ToastAfter(g, HeroPanel + "Mode2/unlockSkin_btn2"));
				Assert.Equal(new[] { 5, 1, 12 }, Server(g, a => new[] { a.GetSkin(2, 16).Fragments, a.GetSkin(2, 16).Unlocked ? 1 : 0, (int)a.Diamonds }));
				Assert.Equal("12", g.Text(Canvas + "main/diamond/num"));
				Assert.Empty(Host.Exceptions);
			}
		}

		// A skin unlock the server refuses: fragments, already owned, diamonds.
		[Fact]
		public void SkinUnlockRefusals()
		{
			using (var g = Lobby(a =>
			{
				a.Diamonds = 300;
				a.Heroes[0].Skins.Add(new Skin { Id = 14, Fragments = 30 });
			}))
			{
				OpenHeroes(g);
				g.Click(SkinToggle(2));
				Change(g, a => a.GetSkin(1, 14).Fragments = 29);
				Assert.Equal("碎片不足", ToastAfter(g, HeroPanel + "Mode2/unlockSkin_btn2"));
				Change(g, a => a.Diamonds = 287);
				Assert.Equal("钻石不足", ToastAfter(g, HeroPanel + "Mode2/unlockSkin_btn"));
				Change(g, a => a.GetSkin(1, 14).Unlocked = true);
				Assert.Equal("此皮肤已解锁", ToastAfter(g, HeroPanel + "Mode2/unlockSkin_btn"));
				Assert.Equal(new[] { 29, 287 }, Server(g, a => new[] { a.GetSkin(1, 14).Fragments, (int)a.Diamonds }));
				Assert.Empty(Host.Exceptions);
			}
		}

		// An upgrade takes the level's gold and cards; too few cards, too little gold and the top level
		// stop it on the screen.
		[Fact]
		public void BuildingUpgradeTakesGoldAndCards()
		{
			using (var g = Lobby(a => { a.Gold = 600; a.Heroes[0].Build = new[] { 0, 4, 5 }; a.Heroes[0].Cards = new uint[] { 3, 50, 0 }; }))
			{
				OpenHeroes(g);
				g.Click(HeroPanel + "Mode2/UpgradeButton/Upgrade1");
				g.Until(() => g.Shown(Upgrade + "upgrade_btn"), what: "the upgrade panel");
				Assert.Equal("箭塔 lv.0", g.Text(Upgrade + "nameText"));
				Assert.Equal("升级成功", ToastAfter(g, Upgrade + "upgrade_btn"));
				Assert.Equal(new uint[] { 500, 1, 1 }, Server(g, a => new[] { a.Gold, (uint)a.GetHero(1).Build[0], a.GetHero(1).Cards[0] }));
				Assert.Equal("箭塔 lv.1", g.Text(Upgrade + "nameText"));
				Assert.Equal("1", g.Text(Upgrade + "card/num"));
				Assert.Equal("箭塔lv.1", g.Text(HeroPanel + "Mode2/Image3_build/buildNew1/Img/Text"));

				g.Click(Upgrade + "upgrade_btn");
				Assert.True(g.Shown(Upgrade + "goCard"));
				g.Click(Upgrade + "goCard/touchBack_btn");

				g.Click(Upgrade + "Toggle/Toggle2");
				Assert.Equal("金币不足", ToastAfter(g, Upgrade + "upgrade_btn"));
				g.Click(Upgrade + "Toggle/Toggle3");
				Assert.False(g.Shown(Upgrade + "upgrade_btn"));
				Assert.True(g.Shown(Upgrade + "Text_manji"));
				Assert.Equal(new uint[] { 500, 4, 5 }, Server(g, a => new[] { a.Gold, (uint)a.GetHero(1).Build[1], (uint)a.GetHero(1).Build[2] }));

				g.Click(Upgrade + "back_btn");
				g.Until(() => g.Find(Canvas + "BuildUpgradePanel") == null && g.Find(Top + "Loading") == null, what: "the panel to close");
				Assert.Equal(1, Home().heroInfo.arrHeroList[0].iBuildLv1);
				Assert.Empty(Host.Exceptions);
			}
		}

		// An upgrade the server refuses: cards, top level, gold (each from its own state).
		[Fact]
		public void BuildingUpgradeRefusals()
		{
			using (var g = Lobby(a => { a.Gold = 600; a.Heroes[0].Cards = new uint[] { 2, 0, 0 }; }))
			{
				OpenHeroes(g);
				g.Click(HeroPanel + "Mode2/UpgradeButton/Upgrade1");
				g.Until(() => g.Shown(Upgrade + "upgrade_btn"), what: "the upgrade panel");
				Change(g, a => a.GetHero(1).Cards[0] = 1);
				Assert.Equal("建筑卡不足", ToastAfter(g, Upgrade + "upgrade_btn"));
				Change(g, a => { a.GetHero(1).Cards[0] = 2; a.GetHero(1).Build[0] = 5; });
				Assert.Equal("建筑已达最高级别", ToastAfter(g, Upgrade + "upgrade_btn"));
				Change(g, a => { a.GetHero(1).Build[0] = 0; a.Gold = 99; });
				Assert.Equal("您的金币不足", ToastAfter(g, Upgrade + "upgrade_btn"));
				Assert.Equal(new uint[] { 99, 0, 2 }, Server(g, a => new[] { a.Gold, (uint)a.GetHero(1).Build[0], a.GetHero(1).Cards[0] }));
				Assert.Empty(Host.Exceptions);
			}
		}

		// The new-hero bundle goes to the recharge panel; the payment is not made, so nothing is given.
		[Fact]
		public void NewHeroBundleUnpaidGivesNothing()
		{
			using (var g = Lobby(a => { a.LockHero = 13; a.AccountName = "bundle01"; a.IdCard = "110101199003071233"; a.Diamonds = 50; }))
			{
				Assert.True(g.Shown(Canvas + "main/newhero_btn"));
				g.Click(Canvas + "main/newhero_btn");
				g.Until(() => g.Shown(Canvas + "NewHeroPanel/bg1/Button"), what: "the bundle");
				Assert.Equal("20元    购买", g.Text(Canvas + "NewHeroPanel/bg1/Button/Text"));
				g.Click(Canvas + "NewHeroPanel/bg1/Button");
				Assert.Equal(7, AppDelegate.sharedApplication().reChangeNum);
				Assert.True(g.Shown(Canvas + "RechargePanel/chongzhi1"));
				Assert.Equal("支付未完成", ToastAfter(g, Canvas + "RechargePanel/chongzhi1"));
				Assert.True(g.Shown(Canvas + "NewHeroPanel"));
				Assert.True(g.Shown(Canvas + "main/newhero_btn"));
				Assert.Equal(0, Home().roleInfo.iNewHero);
				Assert.Equal(0, Home().heroInfo.arrHeroList[12].iHeroUnlock);
				Assert.False(Server(g, a => a.NewHeroBought || a.OwnsHero(13)));
				Assert.Equal(new uint[] { 50, 0 }, Server(g, a => new[] { a.Diamonds, a.Recharge }));
				g.Click(Canvas + "NewHeroPanel/back");
				g.Wait(0.1);
				Assert.Null(g.Find(Canvas + "NewHeroPanel"));
				Assert.Empty(Host.Exceptions);
			}
		}

		// The offline start (bDanji) starts the solo match with the hero and the skin slot picked.
		[Fact]
		public void OfflineStartKeepsThePickedSkin()
		{
			using (var g = Lobby(a => a.Heroes[0].Skins.Add(new Skin { Id = 14, Unlocked = true })))
			{
				Home().bDanji = true;
				g.Click(Canvas + "main/Solo");
				g.Until(() => g.Shown(HeroPanel + "Mode2/Start"), what: "the hero pick");
				g.Click(SkinToggle(2));
				g.Click(HeroPanel + "Mode2/Start");
				g.Until(() => !Home().gameObject.activeSelf, what: "the solo match");
				Assert.Equal(new byte[] { 1, 2 }, new[] { Home().playerList[0].iBaseSkill, Home().playerList[0].iSkin });
			}
		}
	}
}
