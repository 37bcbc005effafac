extern alias server;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Account = server::AlvaTix.Server.Account;

namespace AlvaTix.Tests
{
	/// <summary>
	/// The battle (jobs B1-B3, B5, B6): a solo match started from the team room, the player's actions, the
	/// world's rules, the tutorial of a first login and quitting from the settings panel. A match runs on
	/// local frames, so the tests step it without waiting (Run); only the lobby's replies are waited for.
	/// </summary>
	public class BattleTests
	{
		const string Main = "HomeManager/Canvas/main/";
		const string Room = "HomeManager/Canvas/TeamGamePanel/";

		// ---------- helpers ----------

		// Logs in as a new guest and waits for the lobby (after the tutorial is done, unless a test wants it).
		static Game Lobby(bool tutorialDone = true)
		{
			var g = new Game();
			g.Server.State.NewAccount.TutorialDone = tutorialDone;
			g.Until(() => g.Shown("Canvas/Youke"), what: "the login buttons");
			g.Click("Canvas/Youke");
			g.Until(() => Home() != null && Home().heroInfo != null && g.Find("HomeManager/Canvas/TopPanel/Loading") == null, what: "the lobby");
			return g;
		}

		static HomeManager Home()
		{
			return AppDelegate.sharedApplication().homeManager;
		}

		static Account Me(Game g)
		{
			lock (g.Server.State) return g.Server.State.FindById(Home().roleInfo.playerId);
		}

		static MainGameManager Match()
		{
			GameObject go = GameObject.Find("MainGame");
			return go == null ? null : go.GetComponent<MainGameManager>();
		}

		// Steps frames without waiting: a local match needs nothing from the network.
		static void Run(Func<bool> condition, int maxFrames, string what)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return;
				Host.Step();
			}
			Assert.Fail("timed out waiting for " + what);
		}

		static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Host.Step();
		}

		// The way a player new to ranked games gets a solo match: the team room's start, alone in the room.
		static MainGameManager SoloMatch(Game g)
		{
			g.Click(Main + "Mode2/Team_Start");
			g.Until(() => g.Shown(Room + "Mode1/start"), what: "the team room");
			g.Click(Room + "Mode1/start");
			Run(() => Match() != null && Match().m_fight != null && !g.Shown("UIPanel/Loading"), 600, "the match");
			return Match();
		}

		// The first spawn: the map notice's "sure".
		static Fight Spawn(Game g, MainGameManager m)
		{
			g.Click("UIPanel/remind/model1/sure");
			Run(() => m.m_fight.bFirstBorn && !m.m_fight.bDead, 300, "the hero");
			return m.m_fight;
		}

		static T Field<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
		}

		static void SetField(object o, string name, object value)
		{
			FieldInfo f = o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			f.SetValue(o, Convert.ChangeType(value, f.FieldType));
		}

		static IEnumerable<BuildCs> Buildings(MainGameManager m)
		{
			return m.arrMoreBuild.SelectMany(l => l);
		}

		// A bot of another team, alive.
		static Fight Enemy(MainGameManager m)
		{
			return m.arrPlayerController.First(f => f.iPlayerTeam != m.m_fight.iPlayerTeam && f.ai != null && !f.bDead);
		}

		// ---------- B1 ----------

		// B1: the team room's start gives a local match; bots fill the three teams to three and play (move,
		// build, fight); the timer ends it with the podium, whose quit shows the team result; the lobby
		// server records SOLO_GAME_RESULT and pays the gold the screen shows.
		[Fact]
		public void SoloMatchFillsTeamsWithBotsEndsOnTheTimerAndReportsTheResult()
		{
			using (var g = Lobby())
			{
				uint gold = Me(g).Gold;
				MainGameManager m = SoloMatch(g);
				Assert.Single(m.arrPlayerController);
				Spawn(g, m);
				Run(() => m.iNowFrame > 1100, 6000, "frame 1100");
				Assert.Equal(new[] { 3, 3, 3 }, m.arrTeamNum);
				Assert.Equal(9, m.arrPlayerController.Count);
				List<Fight> bots = m.arrPlayerController.Where(f => f.ai != null).ToList();
				Assert.Equal(8, bots.Count);
				Assert.All(bots, b => Assert.True(b.iTruePlayerId > 2100000000));
				Assert.Contains(bots, b => b.iPosX != 0 && b.bFirstBorn);
				Assert.True(Buildings(m).Any(b => b.belongFight != null && b.belongFight.ai != null), "the bots build");
				Run(() => bots.Sum(b => b.iHurtNum) > 0, 3000, "the bots to fight");

				// the timer: the end frame moved close, so the test needs not play eight minutes
				SetField(m, "iEndFrame", m.iNowFrame + 30);
				Run(() => g.Shown("OtherPanel/bg/quit"), 1000, "the podium");
				Assert.False(g.Shown("UIPanel"));
				g.Click("OtherPanel/bg/quit");
				Run(() => Match() == null, 10, "the match to go");
				Assert.True(g.Shown(Main + "result_team"));
				Assert.Equal(m.m_fight.playerName, g.Text(Main + "result_team/bottom/name"));
				string money = g.Text(Main + "result_team/money/num");
				Assert.Equal(m.m_fight.teamRank == 1 ? "100" : "50", money);
				g.Until(() => Me(g).SoloResults.Count == 1, what: "SOLO_GAME_RESULT");
				var r = Me(g).SoloResults[0];
				Assert.Equal(1, r.Hero);
				Assert.Equal(m.m_fight.teamRank, r.TeamRank);
				Assert.Equal(gold + uint.Parse(money), Me(g).Gold);
			}
		}

		// ---------- B2 ----------

		// B2: after the first spawn the player moves with the stick (straight up too), attacks, builds from
		// the slots, rides and sells a mount, uses the hero skill, levels up and picks a perk, sends a quick
		// chat, dies and relives.
		[Fact]
		public void PlayerMovesAttacksBuildsRidesSellsUsesSkillPicksPerkChatsDiesAndRelives()
		{
			using (var g = Lobby())
			{
				MainGameManager m = SoloMatch(g);
				Fight me = Spawn(g, m);
				JoyStick stick = g.Find("UIPanel/Joystick").GetComponent<JoyStick>();

				// move: straight up is a move (not the stop code 0), then the stick is let go
				int y = me.iPosY;
				stick.pushStick(0, 1);
				Frames(60);
				Assert.True(me.iPosY > y + 10000, "the hero walks up");
				stick.pushStick(0, 0);
				Frames(10);
				Assert.False(me.move);

				// attack: with an enemy in reach, the button fires the hero's bullet at it
				Fight enemy = Enemy(m);
				enemy.iPosX = me.iPosX + 10000;
				enemy.iPosY = me.iPosY;
				enemy.iRealPosition = new Vector3(enemy.iPosX / 10000f, enemy.iPosY / 10000f, 0);
				enemy.resetLocalPos();
				Frames(20);
				g.Click("UIPanel/Attack");
				Run(() => m.arrBullet.Any(b => b.belongFight == me), 60, "the hero's bullet");

				// build: slot 1 is the arrow tower, paid from the hero's resources
				me.doAddRes(1, 500); me.doAddRes(2, 500); me.doAddRes(3, 500);
				int stone = me.iStoneNum;
				g.Click("UIPanel/Skill1");
				Frames(10);
				BuildCs tower = Buildings(m).Single(b => b.belongFight == me);
				Assert.Equal(4, tower.buildInfo.iId);
				Assert.Equal(stone - 50, me.iStoneNum);
				Assert.Equal("1/" + Contans.MAX_BUILD, g.Text("UIPanel/UI/jianzhu/num"));

				// ride (slot 3, the mammoth) and sell it for part of its cost
				g.Click("UIPanel/Skill3");
				Frames(10);
				Assert.NotNull(me.mount);
				Assert.Equal(52, me.mountInfo.iId);
				Assert.True(g.Shown("UIPanel/UI/sell"));
				int wood = me.iWoodNum;
				g.Click("UIPanel/UI/sell");
				Frames(10);
				Assert.Null(me.mount);
				Assert.Equal(wood + 42, me.iWoodNum);

				// the hero skill (9: heals 300) starts its cooldown
				me.iHp = 500;
				g.Click("UIPanel/Skill");
				Frames(10);
				Assert.Equal(800, me.iHp);

				// level up: the perk panel offers three, the pick shows in SkillSelected and sets its buff
				me.addExp(500);
				Frames(10);
				Assert.Equal(1, me.iLv);
				Assert.True(g.Shown("UIPanel/SkillChose"));
				Other_Skill_Add perk = me.roleCs.arrSelectSkill[me.arrChoseSkill[0]];
				g.Click("UIPanel/SkillChose/select_skill_1");
				Frames(10);
				Assert.False(g.Shown("UIPanel/SkillChose"));
				Assert.True(g.Shown("UIPanel/SkillSelected/icon1/icon"));
				Assert.Equal(perk.arrLv[0], me.arrBuffKey[99 + perk.iId]);

				// quick chat
				g.Click("UIPanel/LTBtn");
				Assert.True(g.Shown("UIPanel/wenzibg"));
				g.Click("UIPanel/wenzibg/wenzi1");
				Frames(10);
				Assert.Equal("集合怼人", g.Text("UIPanel/chatMgr/Text"));

				// die, wait for the relive button, relive
				me.beAttackByBuild(99999, enemy, false, 0);
				Frames(2);
				Assert.True(me.bDead);
				Run(() => g.Shown("UIPanel/fhLayer/Relive"), 1200, "the relive button");
				g.Click("UIPanel/fhLayer/Relive");
				Run(() => !me.bDead, 60, "the relive");
				Assert.Equal(me.getMaxHp(), me.iHp);
				Assert.Equal(1, me.iDeadNum);
			}
		}

		// ---------- B5 ----------

		// Waits for the tutorial's bubble to let the player click on, and clicks.
		static void Next(Game g, MainGameManager m)
		{
			HelpShowCs help = g.Find("UIPanel/Help").GetComponent<HelpShowCs>();
			Run(() => g.Shown("UIPanel/Help/Button") && Field<int>(help, "iShowTimes") == 0, 600, "the tutorial bubble at step " + m.iHelpNum);
			g.Click("UIPanel/Help/Button");
		}

		static void Step(MainGameManager m, int n, int maxFrames = 6000)
		{
			Run(() => m.iHelpNum >= n, maxFrames, "tutorial step " + n + " (at " + m.iHelpNum + ")");
		}

		// Walks the hero along x with the stick until it passes x.
		static void WalkTo(Game g, MainGameManager m, int x)
		{
			JoyStick stick = g.Find("UIPanel/Joystick").GetComponent<JoyStick>();
			int dir = m.m_fight.iPosX < x ? 1 : -1;
			stick.pushStick(dir, 0);
			Run(() => (m.m_fight.iPosX - x) * dir >= 0, 3000, "the hero at x " + x + " (at " + m.m_fight.iPosX + ")");
			stick.pushStick(0, 0);
		}

		// B5: a first login runs the tutorial match: pick up resources, walk through the gates, capture the
		// lumber camp, build a tower, beat the bots and the stone giant, ride the mammoth, take the mine; at
		// the end the lobby server is told (MSG_ENDHELP) and the start button leads to the team room.
		[Fact]
		public void FirstLoginTutorialRunsToItsEndMessage()
		{
			using (var g = Lobby(false))
			{
				Run(() => Match() != null && Match().m_fight != null, 600, "the tutorial match");
				MainGameManager m = Match();
				Assert.Equal(1, m.iHelpNum);
				Assert.False(g.Shown("UIPanel/Skill1"));
				Step(m, 2);
				Assert.Equal("使用摇杆移动角色,拾取地上的所有资源", g.Text("UIPanel/Help/paopao/Text"));
				Next(g, m);
				WalkTo(g, m, -100000);          // five pickups by the start
				Step(m, 4);
				Next(g, m);
				WalkTo(g, m, -50000);           // through the first gate
				Step(m, 6);
				Next(g, m);
				WalkTo(g, m, -40000);           // by the lumber camp: auto attack takes it
				Step(m, 8);
				Next(g, m);
				Step(m, 9);
				g.Click("UIPanel/Skill1");      // the arrow tower
				Step(m, 10);
				for (int n = 11; n <= 15; n++)  // an enemy comes and dies at the tower; trophies
				{
					Next(g, m);
					Step(m, n);
				}
				Next(g, m);
				WalkTo(g, m, 10000);            // through the second gate to the stone giant
				Step(m, 17);
				Next(g, m);
				Step(m, 19);
				g.Click("UIPanel/Skill");
				Step(m, 21);                    // the giant falls and drops resources
				Next(g, m);
				Step(m, 22);
				Next(g, m);
				WalkTo(g, m, 43000);            // through the third gate
				Step(m, 24);
				Next(g, m);
				Step(m, 25);
				g.Click("UIPanel/Skill3");      // the mammoth
				Step(m, 26);
				Assert.NotNull(m.m_fight.mount);
				Next(g, m);
				WalkTo(g, m, 70000);            // the mine
				Step(m, 28);
				Next(g, m);
				Step(m, 29);
				Next(g, m);
				Step(m, 34, 40000);             // two more enemies, then the trophies reach the end
				Assert.True(g.Shown("UIPanel/Help1/Start"));
				g.Until(() => Me(g).TutorialDone, what: "MSG_ENDHELP");
				Assert.False(Home().bHelp);
				g.Click("UIPanel/Help1/Start");
				g.Until(() => g.Shown(Room + "Mode1/start"), what: "the team room");
				Assert.Null(Match());
			}
		}

		// ---------- B6 ----------

		// B6: the settings panel in a match quits it: back in the lobby, nothing reported.
		[Fact]
		public void SettingsPanelQuitsTheMatch()
		{
			using (var g = Lobby())
			{
				MainGameManager m = SoloMatch(g);
				Spawn(g, m);
				Frames(60);
				g.Click("UIPanel/Back");
				Assert.True(g.Shown("UIPanel/Panel_SettingPanel/Quit"));
				g.Click("UIPanel/Panel_SettingPanel/Quit");
				Frames(2);
				Assert.Null(Match());
				Assert.True(g.Shown(Main + "Mode2/Team_Start"));
				Assert.False(g.Shown("UIPanel"));
				g.Wait(0.5);
				Assert.Empty(Me(g).SoloResults);
			}
		}
	}
}
