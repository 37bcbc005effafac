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
	/// The battle: a solo match started from the team room, the player's actions, the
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
			g.GuestToLobby(null, tutorialDone);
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
			Run(condition, maxFrames, () => what);
		}

		static void Run(Func<bool> condition, int maxFrames, Func<string> what)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return;
				Host.Step();
			}
			Assert.Fail("timed out waiting for " + what());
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
			f.SetValue(o, value is IConvertible ? Convert.ChangeType(value, f.FieldType) : value);
		}

		static IEnumerable<BuildCs> Buildings(MainGameManager m)
		{
			return m.arrMoreBuild.SelectMany(l => l);
		}

		// A bot of another team, once one is alive.
		static Fight Enemy(MainGameManager m)
		{
			Func<Fight> find = () => m.arrPlayerController.FirstOrDefault(f => f.iPlayerTeam != m.m_fight.iPlayerTeam && f.ai != null && f.bFirstBorn && !f.bDead);
			Run(() => find() != null, 3000, "an enemy bot");
			return find();
		}

		// The team room's start gives a local match; bots fill the three teams to three and play (move,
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

		// After the first spawn the player moves with the stick (straight up too), attacks, builds from
		// the slots, rides and sells a mount, uses the hero skill, levels up and picks a perk, sends a quick
		// chat, dies and relives.
		[Fact]
		public void PlayerMovesAttacksBuildsRidesSellsUsesSkillPicksPerkChatsDiesAndRelives()
		{
			using (var g = Lobby())
			{
				MainGameManager m = SoloMatch(g);
				Fight me = Spawn(g, m);

				// move: straight up is a move (not the stop code 0), then the stick is let go
				int y = me.iPosY;
				g.Stick(0, 1);
				Frames(60);
				Assert.True(me.iPosY > y + 10000, "the hero walks up");
				g.Stick(0, 0);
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
				// a heal spent on the hero leaves the mount's health as it was
				me.iHp = 500;
				me.iMountHp = me.getMaxMountHp() - 100;
				me.doHealthChg(300);
				Assert.Equal(new[] { 800, me.getMaxMountHp() - 100 }, new[] { me.iHp, me.iMountHp });
				me.iMountHp = me.getMaxMountHp();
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
			int dir = m.m_fight.iPosX < x ? 1 : -1;
			g.Stick(dir, 0);
			Run(() => (m.m_fight.iPosX - x) * dir >= 0, 3000, () => "the hero at x " + x + " (at " + m.m_fight.iPosX + ", step " + m.iHelpNum + ", help shown " + g.Shown("UIPanel/Help") + ", move " + m.m_fight.move + ")");
			g.Stick(0, 0);
		}

		// Walks the hero toward the nearest live enemy fighter until the condition holds, stopping within reach.
		static void Hunt(Game g, MainGameManager m, Func<bool> condition)
		{
			Fight me = m.m_fight;
			for (int i = 0; i < 600 && !condition(); i++)
			{
				Fight enemy = m.arrPlayerController.Where(f => f.iPlayerTeam != me.iPlayerTeam && !f.bDead && f.bFirstBorn)
					.OrderBy(f => Vector3.Distance(f.iRealPosition, me.iRealPosition)).FirstOrDefault();
				Vector3 to = enemy == null ? Vector3.zero : enemy.iRealPosition - me.iRealPosition;
				if (to.magnitude > 1.5f)
					g.Stick(to.normalized.x, to.normalized.y);
				else
					g.Stick(0, 0);
				Frames(30);
			}
			g.Stick(0, 0);
			Assert.True(condition(), "the hunt at step " + m.iHelpNum);
		}

		// A first login runs the tutorial match: pick up resources, walk through the gates, capture the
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
				g.Stick(1, 0);          // five pickups by the start
				Step(m, 4);
				g.Stick(0, 0);
				Next(g, m);
				g.Stick(1, 0);          // through the first gate
				Step(m, 6);
				g.Stick(0, 0);
				Next(g, m);
				WalkTo(g, m, -40000);           // by the lumber camp: auto attack takes it
				Step(m, 8);
				Next(g, m);
				Step(m, 9);
				g.Click("UIPanel/Skill1");      // the arrow tower
				Step(m, 10);
				Next(g, m);
				Step(m, 11);
				Next(g, m);
				Step(m, 13);                    // an enemy comes and dies at the tower
				Next(g, m);
				Step(m, 14);                    // trophies
				Next(g, m);
				Step(m, 15);
				Next(g, m);
				g.Stick(1, 0);          // through the second gate to the stone giant
				Step(m, 17);
				g.Stick(0, 0);
				Next(g, m);
				Step(m, 19);
				g.Click("UIPanel/Skill");
				Step(m, 21);                    // the giant falls and drops resources
				Next(g, m);
				Step(m, 22);
				Next(g, m);
				g.Stick(1, 0);          // through the third gate
				Step(m, 24);
				g.Stick(0, 0);
				Next(g, m);
				Step(m, 25);
				g.Click("UIPanel/Skill3");      // the mammoth
				Step(m, 26);
				Run(() => m.m_fight.mount != null, 60, "the mammoth");
				Next(g, m);
				WalkTo(g, m, 70000);            // the mine
				Step(m, 28);
				Next(g, m);
				Step(m, 29);
				Next(g, m);
				Hunt(g, m, () => m.iHelpNum >= 31);  // two more enemies
				Next(g, m);
				Step(m, 34);                    // the trophies reach the end
				Assert.True(g.Shown("UIPanel/Help1/Start"));
				g.Until(() => Me(g).TutorialDone, what: "MSG_ENDHELP");
				Assert.False(Home().bHelp);
				g.Click("UIPanel/Help1/Start");
				g.Until(() => g.Shown(Room + "Mode1/start"), what: "the team room");
				Assert.Null(Match());
			}
		}

		// The settings panel in a match offers Quit ("退出战斗") and queren in place of Quit2; Quit
		// ends the match: back in the lobby, nothing reported.
		[Fact]
		public void SettingsPanelQuitsTheMatch()
		{
			using (var g = Lobby())
			{
				MainGameManager m = SoloMatch(g);
				Spawn(g, m);
				Frames(60);
				g.Click("UIPanel/Back");
				Assert.True(g.Shown("UIPanel/SettingPanel/Quit"));
				Assert.Equal("退出战斗", g.Text("UIPanel/SettingPanel/Quit/Text"));
				Assert.True(g.Shown("UIPanel/SettingPanel/queren"));
				Assert.False(g.Shown("UIPanel/SettingPanel/Quit2"));
				g.Click("UIPanel/SettingPanel/Quit");
				Frames(2);
				Assert.Null(Match());
				Assert.True(g.Shown(Main + "Mode2/Team_Start"));
				Assert.False(g.Shown("UIPanel"));
				Assert.False(AppDelegate.sharedApplication().bInGame);
				g.Wait(0.5);
				Assert.Empty(Me(g).SoloResults);
			}
		}

		// A first-spawn press that the match drops (still loading) locks "sure" only for its 180 frames: the
		// countdown goes on while the hero is dead, so a later press spawns it.
		[Fact]
		public void ALostSpawnPressDoesNotLockTheSpawnButton()
		{
			using (var g = Lobby())
			{
				g.Click(Main + "Mode2/Team_Start");
				g.Until(() => g.Shown(Room + "Mode1/start"), what: "the team room");
				g.Click(Room + "Mode1/start");
				Run(() => Match() != null && Match().m_fight != null, 600, "the match");
				MainGameManager m = Match();
				Assert.True(g.Shown("UIPanel/Loading"));
				g.Click("UIPanel/remind/model1/sure");
				Frames(200);
				Assert.False(m.m_fight.bFirstBorn);
				g.Click("UIPanel/remind/model1/sure");
				Run(() => m.m_fight.bFirstBorn, 60, "the hero");
			}
		}

		// ---------- the rules the match rests on ----------

		// A building goes up from half health over its build time (cost/20*50/2 steps) and is then whole.
		[Fact]
		public void BuildingRisesFromHalfHealthOverItsBuildTime()
		{
			using (var g = Lobby())
			{
				MainGameManager m = SoloMatch(g);
				Fight me = Spawn(g, m);
				g.Click("UIPanel/Skill1");
				Frames(10);
				BuildCs tower = Buildings(m).Single(b => b.belongFight == me);
				Assert.InRange(tower.iBuildTime, 1, (50 + 50) / 20 * 50 / 2);
				Assert.True(tower.iHp < tower.getMaxHp() * 3 / 4, "still rising: " + tower.iHp);
				Run(() => tower.iBuildTime == 0, 600, "the tower built");
				Assert.Equal(tower.getMaxHp(), tower.iHp);
			}
		}

		// A public point taken belongs to the attacker's team, counts in its team's points, pays
		// 15 of its resource to each team member every 400 steps and, after frame 1000, 10 trophies; 1000
		// trophies end the match at once with the result. A free point emptied by a shot that no fighter
		// owns (the boss's) stays free.
		[Fact]
		public void CapturedPointPaysItsTeamAndTrophiesEndTheMatch()
		{
			using (var g = Lobby())
			{
				MainGameManager m = SoloMatch(g);
				Fight me = Spawn(g, m);
				BuildCs free = Buildings(m).First(b => b.buildInfo == null && Field<int>(b, "publicSort") == 2 && b.belongFight == null);
				BossManager boss = m.arrBoss[0];
				Vector3 home = boss.iRealPosition;
				boss.iRealPosition = free.iRealPosition + new Vector3(0.5f, 0, 0);
				free.iHp = 1;
				SetField(boss, "attackTarget", free.m_trans);
				boss.doShot();
				BulletCs shot = m.arrBullet.Last();
				Run(() => !m.arrBullet.Contains(shot), 600, "the boss's shot");
				boss.iRealPosition = home;
				Assert.Equal(free.iMaxHp, free.iHp);
				Assert.Null(free.belongFight);
				Assert.Empty(Host.Exceptions);
				Run(() => m.iNowFrame > 1000, 5000, "frame 1000");
				BuildCs mine = Buildings(m).First(b => b.buildInfo == null && Field<int>(b, "publicSort") == 1 && (b.belongFight == null || b.belongFight.iPlayerTeam != me.iPlayerTeam));
				int taken = m.arrShiPointNum[0];
				mine.beAttackByBuild(mine.iHp + 1, me, true, 0);
				Assert.Same(me, mine.belongFight);
				Assert.Equal(taken + 1, m.arrShiPointNum[0]);

				Fight mate = m.arrPlayerController.First(f => f != me && f.iPlayerTeam == me.iPlayerTeam);
				int score = m.arrWinScore[0];
				int stone = me.iStoneNum, wood = me.iWoodNum, mateStone = mate.iStoneNum, mateWood = mate.iWoodNum;
				Run(() => m.arrWinScore[0] >= score + 10, 1500, "the point's payout");
				Assert.Equal(15, (me.iStoneNum - stone) - (me.iWoodNum - wood));
				Assert.Equal(15, (mate.iStoneNum - mateStone) - (mate.iWoodNum - mateWood));

				m.arrWinScore[0] = 995;
				Run(() => g.Shown("OtherPanel/bg/quit"), 1500, "the trophy win");
				g.Until(() => Me(g).SoloResults.Count == 1, what: "SOLO_GAME_RESULT");
				Assert.Equal(1, Me(g).SoloResults[0].TeamRank);
			}
		}

		// A death drops 40% of the fighter's stock (in bundles of 10) when a fighter kills it, times the
		// killer's plunder perk; without a killer only one bundle of each.
		[Theory]
		[InlineData(true, 0, 20)]
		[InlineData(true, 50, 30)]
		[InlineData(false, 0, 1)]
		public void DeathDropsAShareOfTheStock(bool byFighter, int plunder, int bundles)
		{
			using (var g = Lobby())
			{
				MainGameManager m = SoloMatch(g);
				Fight me = Spawn(g, m);
				Fight enemy = Enemy(m);
				enemy.iStoneNum = 500; enemy.iWoodNum = 500; enemy.iMeatNum = 500;
				me.arrBuffKey[128] = plunder;
				int drops = m.resoureManager.arrBdfMgr.Count;
				enemy.beAttackByBuild(99999, byFighter ? me : null, false, 0);
				Assert.True(enemy.bDead);
				Assert.Equal(500 - bundles * 10, enemy.iStoneNum);
				Assert.Equal(500 - bundles * 10, enemy.iMeatNum);
				BaoDianFactory drop = m.resoureManager.arrBdfMgr.Last();
				Assert.Equal(drops + 1, m.resoureManager.arrBdfMgr.Count);
				Assert.Equal(bundles * 3, drop.arrResList.Count);
			}
		}

		// Damage follows the attack buffs: the damage perk (slot 100) adds its percent to the hero's shots.
		[Fact]
		public void TheDamagePerkRaisesTheHerosShots()
		{
			using (var g = Lobby())
			{
				MainGameManager m = SoloMatch(g);
				Fight me = Spawn(g, m);
				Fight enemy = Enemy(m);
				int plain = Shot(m, me, enemy);
				Assert.Equal(me.weaponCs.damage_base, plain);
				int perk = me.roleCs.arrSelectSkill.FindIndex(p => p.iId == 1);
				me.iLv = 1;
				me.doChoseSkill((byte)perk);
				Assert.Equal(10, me.arrBuffKey[100]);
				Assert.Equal(plain * 110 / 100, Shot(m, me, enemy));
				// the perk is this fighter's: the table's copy for the next fighter of the hero is untouched
				Assert.Equal(0, RoleCs.getRoleCsById(me.roleCs.iId).arrSelectSkill[perk].iNowLv);
			}
		}

		// The damage of the hero's next bullet at the enemy, brought next to it.
		static int Shot(MainGameManager m, Fight me, Fight enemy)
		{
			enemy.iPosX = me.iPosX + 10000;
			enemy.iPosY = me.iPosY;
			enemy.iRealPosition = new Vector3(enemy.iPosX / 10000f, enemy.iPosY / 10000f, 0);
			enemy.resetLocalPos();
			BulletCs shot = null;
			Run(() => (shot = m.arrBullet.FirstOrDefault(b => b.belongFight == me && !b.bTrueDes)) != null, 300, "the hero's shot");
			int damage = shot.damage;
			Run(() => !m.arrBullet.Any(b => b.belongFight == me), 300, "the shot to land");
			return damage;
		}

		// A perk levels up to its maximum; a maxed perk is no longer offered, and the level-up offer is
		// three different perks.
		[Fact]
		public void PerksLevelToTheirMaximumAndLeaveTheOffer()
		{
			using (var g = Lobby())
			{
				MainGameManager m = SoloMatch(g);
				Fight me = Spawn(g, m);
				Other_Skill_Add perk = me.roleCs.arrSelectSkill[0];
				for (int i = 1; i <= perk.maxLv + 1; i++)
				{
					me.iLv = i;
					me.doChoseSkill(0);
				}
				Assert.Equal(perk.maxLv, perk.iNowLv);
				Assert.Equal(perk.arrLv[perk.maxLv - 1], me.arrBuffKey[99 + perk.iId]);
				me.addExp(3000);
				Frames(10);
				Assert.True(g.Shown("UIPanel/SkillChose"));
				Assert.Equal(3, me.arrChoseSkill.Distinct().Count());
				Assert.DoesNotContain(0, me.arrChoseSkill);
			}
		}

		// The attached blast (build 10) goes off 150 steps after it is stuck on a fighter and hurts the
		// enemies of its thrower around it; the boss's mark wears off after its 100 steps.
		[Fact]
		public void TheTimedBlastGoesOffAndTheBossMarkWearsOff()
		{
			using (var g = Lobby())
			{
				MainGameManager m = SoloMatch(g);
				Fight me = Spawn(g, m);
				Fight enemy = Enemy(m);
				int hp = me.iHp;
				me.beAttackByOtherBuild(BuildInfo.getBuildInfoByIdCopy(10, enemy), enemy);
				Run(() => Field<BuildCs>(me, "addBuild") == null, 700, "the blast");
				Assert.Equal(hp - Weapon.getWeaponById(5, enemy).damage_base, me.iHp);

				BossManager boss = m.arrBoss[0];
				boss.addBiaoji(true);
				Assert.True(Field<bool>(boss, "bBiaojiSuper"));
				Run(() => boss.bBiaojiTimes == 0, 600, "the mark to wear off");
				Frames(5);
				Assert.False(Field<bool>(boss, "bBiaojiSuper"));
			}
		}

		// The buildings near a position are looked up in its grid cell (4 rows by 5 columns) and the neighbour
		// cells, each once: every cell of the map is walked.
		[Fact]
		public void NeighbourCellsAreListedOnce()
		{
			using (var g = Lobby())
			{
				MainGameManager m = SoloMatch(g);
				var seen = new HashSet<int>();
				for (int x = -100000; x <= 100000; x += 5000)
					for (int y = -100000; y <= 100000; y += 5000)
					{
						int cell = m.getInputBuildNum(x, y);
						seen.Add(cell);
						List<int> cells = m.getCanCheckBuild(x, y);
						Assert.Equal(cells.Count, cells.Distinct().Count());
						Assert.Contains(cell, cells);
						Assert.All(cells, c => Assert.True(Math.Abs(c / 5 - cell / 5) <= 1 && Math.Abs(c % 5 - cell % 5) <= 1, "cell " + c + " next to " + cell));
						int rows = cell / 5 == 0 || cell / 5 == 3 ? 2 : 3, cols = cell % 5 == 0 || cell % 5 == 4 ? 2 : 3;
						Assert.Equal(rows * cols, cells.Count);
					}
				Assert.Equal(20, seen.Count);
			}
		}
	}
}
