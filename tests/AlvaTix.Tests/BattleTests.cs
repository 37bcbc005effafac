extern alias server;
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Account = server::AlvaTix.Server.Account;

namespace AlvaTix.Tests
{
	/// <summary>
	/// The battle (jobs B1-B3, B5, B6): a solo match from the lobby, the player's actions, the world's rules,
	/// the tutorial and quitting from the settings panel.
	/// </summary>
	public class BattleTests
	{
		readonly ITestOutputHelper output;

		public BattleTests(ITestOutputHelper output)
		{
			this.output = output;
		}

		static HomeManager Home()
		{
			return AppDelegate.sharedApplication().homeManager;
		}

		static MainGameManager Match()
		{
			GameObject go = GameObject.Find("MainGame");
			return go == null ? null : go.GetComponent<MainGameManager>();
		}

		// Steps frames without waiting: the match runs on local frames, nothing waits on the network.
		static void Run(Func<bool> condition, int maxFrames, string what)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return;
				Host.Step();
			}
			Assert.Fail("timed out waiting for " + what);
		}

		[Fact]
		public void Probe()
		{
			using (var g = new Game())
			try
			{
				var fi = typeof(FenvaDex.Union.UnityDispatcher).GetField("_posted", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
				output.WriteLine("posted null? " + (fi.GetValue(null) == null) + " ti " + (typeof(FenvaDex.Union.UnityDispatcher).TypeInitializer != null));
				g.Until(() => g.Shown("Canvas/Youke"), what: "the login buttons");
				g.Click("Canvas/Youke");
				g.Until(() => g.Shown("UIPanel"), what: "the tutorial match");
				g.Until(() => Match() != null && Match().m_fight != null, what: "the hero");
				Run(() => false, 600, "x");
			}
			finally
			{
				foreach (var e in Host.Exceptions.Take(20)) output.WriteLine(e.ToString());
			}
		}
	}
}
