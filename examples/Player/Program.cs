using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The start: does the Unity player's part. Loads scene 0, steps frames in real time (60 a second),
// takes typed commands and prints the active screen after each.
// Commands: show, click PATH, press PATH, release PATH, type PATH TEXT, toggle PATH, key KEYCODE,
// stick X Y, wait SECONDS, quit.
static class Player
{
	static void Main(string[] args)
	{
		string root = FindRoot();
		string data = Environment.GetEnvironmentVariable("ALVATIX_DATA") ?? Path.Combine(root, "examples", "Player", "data");
		if (Environment.GetEnvironmentVariable("ALVATIX_WEB") == null)
			Environment.SetEnvironmentVariable("ALVATIX_WEB", "http://127.0.0.1:8480");
		Directory.CreateDirectory(data);
		Console.OutputEncoding = Encoding.UTF8;
		Host.Init(Path.Combine(root, "src", "Resources"), Path.Combine(root, "src", "Scenes"), data);
		// the Unity player seeds Random anew at each launch
		UnityEngine.Random.InitState(Environment.TickCount);
		SceneManager.LoadScene(0);

		var lines = new BlockingCollection<string>();
		new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
		var clock = System.Diagnostics.Stopwatch.StartNew();
		long frames = 0;
		while (!Host.QuitRequested)
		{
			string line;
			if (frames >= resumeAt)
			{
				if (resumeAt > 0) { resumeAt = 0; Print(); }
				else if (lines.TryTake(out line))
				{
					if (!Run(line.Trim())) break;
					if (resumeAt > 0) resumeAt += frames; else Print();
				}
				else if (lines.IsCompleted) break;
			}
			while (frames < clock.ElapsedMilliseconds * 60 / 1000) { Host.Step(); frames++; }
			Thread.Sleep(5);
		}
	}

	// A wait goes on in real time: no command is taken before this frame.
	static long resumeAt;

	static bool Run(string line)
	{
		if (line.Length == 0 || line.StartsWith("#")) return true;
		string[] p = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		// a path may hold spaces ("Mode1/Scroll View/..."): for these commands it is the rest of the line
		if (p.Length > 2 && (p[0] == "click" || p[0] == "press" || p[0] == "release" || p[0] == "toggle")) p = new[] { p[0], p[1] + " " + p[2] };
		GameObject go = p.Length > 1 ? Host.Find(p[1]) : null;
		if (p.Length > 1 && go == null && p[0] != "wait" && p[0] != "key" && p[0] != "stick")
		{
			Console.WriteLine("no object " + p[1]);
			return true;
		}
		switch (p[0])
		{
			case "quit": return false;
			case "show": break;
			case "click": Host.Click(go); break;
			case "press": Host.Press(go); break;
			case "release": Host.Release(go); break;
			case "type": go.GetComponent<InputField>().text = p.Length > 2 ? p[2] : ""; break;
			case "toggle": Toggle t = go.GetComponent<Toggle>(); t.isOn = !t.isOn; break;
			case "key":
				KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), p[1], true);
				Host.SetKey(k, true); Host.Step(); Host.SetKey(k, false);
				break;
			case "stick":
				float x = float.Parse(p[1]), y = float.Parse(p.Length > 2 ? p[2] : "0");
				AlvaTix.JoyStick stick = UnityEngine.Object.FindObjectOfType<AlvaTix.JoyStick>();
				if (stick == null) Console.WriteLine("no joystick");
				else if (x == 0 && y == 0) Host.Release(stick.gameObject);
				else { Host.Press(stick.gameObject); Host.Drag(stick.gameObject, new Vector2(x, y) * stick.fRadius); }
				break;
			case "wait": resumeAt = (long)(float.Parse(p[1]) * 60); return true;
			default: Console.WriteLine("unknown command " + p[0]); break;
		}
		Host.Step();
		return true;
	}

	// The active screen: every active object that shows a text, takes a click or text input.
	static void Print()
	{
		var sb = new StringBuilder();
		foreach (GameObject r in Host.Roots) Walk(r.transform, r.name, sb);
		Console.Write(sb.ToString());
		Console.WriteLine("----");
	}

	static void Walk(Transform t, string path, StringBuilder sb)
	{
		if (!t.gameObject.activeSelf) return;
		string what = "";
		InputField input = Has<InputField>(t);
		Toggle toggle = Has<Toggle>(t);
		Text text = Has<Text>(t);
		if (input != null) what += " [input \"" + input.text + "\"]";
		if (toggle != null) what += toggle.isOn ? " [on]" : " [off]";
		if (text != null && !string.IsNullOrEmpty(text.text)) what += " \"" + text.text.Replace("\n", "\\n") + "\"";
		if (t.GetComponent<UnityEngine.EventSystems.IPointerClickHandler>() != null) what += " [click]";
		if (what.Length > 0) sb.AppendLine(path + what);
		for (int i = 0; i < t.childCount; i++)
		{
			Transform c = t.GetChild(i);
			Walk(c, path + "/" + c.name, sb);
		}
	}

	// Looks a component up without adding a blank one.
	static T Has<T>(Transform t) where T : Component
	{
		foreach (Component c in t.GetComponents<Component>()) if (c is T) return (T)c;
		return null;
	}

	static string FindRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (dir != null && !File.Exists(Path.Combine(dir, "AlvaTix.sln"))) dir = Path.GetDirectoryName(dir);
		return dir ?? Directory.GetCurrentDirectory();
	}
}
