extern alias server;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using GameServer = server::AlvaTix.Server.GameServer;
using ServerOptions = server::AlvaTix.Server.ServerOptions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlvaTix.Tests
{
	/// <summary>
	/// Starts the server stand-in on free loopback ports, loads scene 0 with the engine stand-in,
	/// and drives the game as a player would: frames, clicks, typing.
	/// </summary>
	public sealed class Game : IDisposable
	{
		public static readonly string Root = FindRoot();
		public readonly GameServer Server;
		public readonly string Data = Path.Combine(Path.GetTempPath(), "alvatix-" + Guid.NewGuid().ToString("N"));

		public Game(Action<ServerOptions> configure = null)
		{
			FreshStatics.Put();
			var options = new ServerOptions { WebPort = 0, LobbyPort = 0, BattlePort = 0, DataFile = Path.Combine(Root, "stubs", "GameServer", "data.json") };
			if (configure != null) configure(options);
			Server = new GameServer(options);
			Server.Start();
			Environment.SetEnvironmentVariable("ALVATIX_WEB", Server.WebAddress);
			Directory.CreateDirectory(Data);
			Host.Init(Path.Combine(Root, "src", "Resources"), Path.Combine(Root, "src", "Scenes"), Data);
			SceneManager.LoadScene(0);
		}

		/// <summary>Steps frames until the condition holds; replies come in real time, so each frame waits a little.</summary>
		public void Until(Func<bool> condition, double seconds = 20, string what = null)
		{
			for (int i = 0; i < seconds * 60; i++)
			{
				if (condition()) return;
				Host.Step();
				Thread.Sleep(1);
			}
			Assert.Fail("timed out waiting for " + (what ?? "a condition"));
		}

		public void Wait(double seconds)
		{
			for (int i = 0; i < seconds * 60; i++) { Host.Step(); Thread.Sleep(1); }
		}

		/// <summary>Logs a new guest in from scene 0 (its account set up first) and waits for the lobby.</summary>
		public void GuestToLobby(Action<server::AlvaTix.Server.Account> setup = null, bool tutorialDone = true)
		{
			lock (Server.State)
			{
				Server.State.NewAccount.TutorialDone = tutorialDone;
				if (setup != null) setup(Server.State.NewAccount);
			}
			Until(() => Shown("Canvas/Youke"), what: "the login buttons");
			Click("Canvas/Youke");
			UntilLobby();
		}

		/// <summary>Logs an account in through the login scene's RegPanel and waits for the lobby.</summary>
		public void AccountToLobby(string account, string password)
		{
			Until(() => Shown("Canvas/Login"), what: "the Login button");
			Click("Canvas/Login");
			Click("Canvas/RegPanel/Toggle/Toggle1");
			Type("Canvas/RegPanel/Login/Account", account);
			Type("Canvas/RegPanel/Login/Password", password);
			Click("Canvas/RegPanel/Sure");
			UntilLobby();
		}

		// The lobby has its role and hero list, and no loading overlay.
		void UntilLobby()
		{
			Until(() => AppDelegate.sharedApplication().homeManager != null && AppDelegate.sharedApplication().homeManager.heroInfo != null
				&& Find("HomeManager/Canvas/TopPanel/Loading") == null, what: "the lobby");
		}

		public GameObject Find(string path) { return Host.Find(path); }

		public bool Shown(string path)
		{
			GameObject go = Host.Find(path);
			return go != null && go.activeInHierarchy;
		}

		public string Text(string path) { return Host.Find(path).GetComponent<Text>().text; }

		public void Click(string path)
		{
			GameObject go = Host.Find(path);
			Assert.True(go != null, "no object " + path);
			Host.Click(go);
			Host.Step();
		}

		public void Type(string path, string text) { Host.Find(path).GetComponent<InputField>().text = text; }

		/// <summary>The on-screen stick as the event system drives it: a press, then a drag to (x, y) of a full push; (0, 0) lets go.</summary>
		public void Stick(float x, float y)
		{
			GameObject stick = Host.Find("UIPanel/Joystick");
			if (x == 0 && y == 0) { Host.Release(stick); return; }
			Host.Press(stick);
			Host.Drag(stick, new Vector2(x, y) * stick.GetComponent<JoyStick>().fRadius);
		}

		public void Dispose()
		{
			if (AppFacade.netMgr != null) AppFacade.netMgr.doDestory();
			Server.Stop();
			try { Directory.Delete(Data, true); } catch (IOException) { }
		}

		static string FindRoot([System.Runtime.CompilerServices.CallerFilePath] string file = "")
		{
			return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));
		}
	}
	/// <summary>
	/// The game keeps its state in statics, and a type initialiser runs only once in a process: the values
	/// every static had when the test assembly loaded are kept, and each new Game gets fresh copies of them.
	/// </summary>
	static class FreshStatics
	{
		static readonly List<KeyValuePair<FieldInfo, object>> s_Initial = new List<KeyValuePair<FieldInfo, object>>();

		[ModuleInitializer]
		internal static void Take()
		{
			foreach (Assembly a in new[] { typeof(AppDelegate).Assembly, typeof(DG.Tweening.DOTween).Assembly })
				foreach (Type t in a.GetTypes())
				{
					if (t.ContainsGenericParameters) continue;
					RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) s_Initial.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
				}
		}

		public static void Put()
		{
			foreach (KeyValuePair<FieldInfo, object> p in s_Initial)
			{
				object v = p.Value;
				if (v is Array arr) v = arr.Clone();
				else if (v is IList || v is IDictionary)
				{
					v = Activator.CreateInstance(v.GetType());
					if (v is IList list) foreach (object o in (IList)p.Value) list.Add(o);
					else foreach (DictionaryEntry e in (IDictionary)p.Value) ((IDictionary)v).Add(e.Key, e.Value);
				}
				p.Key.SetValue(null, v);
			}
		}
	}
}
