// Stand-in for the Unity player loop: Host (what the Player and the tests drive) and Runtime (objects, frames, lifecycle).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class Host
	{
		// Forgets every object, scene, coroutine, invoke, key, PlayerPrefs cache and time from before; sets the folders.
		public static void Init(string resourcesDir, string scenesDir, string persistentDataPath)
		{
			Runtime.Reset(resourcesDir, scenesDir, persistentDataPath);
		}

		// One frame of 1/60 s.
		public static void Step()
		{
			Runtime.Step();
		}

		// Roots of the active scene, then those kept by DontDestroyOnLoad, in order.
		public static IList<GameObject> Roots
		{
			get
			{
				var list = new List<GameObject>();
				foreach (GameObject go in Runtime.roots)
				{
					if (!go.m_DontDestroy)
						list.Add(go);
				}
				foreach (GameObject go in Runtime.roots)
				{
					if (go.m_DontDestroy)
						list.Add(go);
				}
				return list;
			}
		}

		// A path from a root ("Canvas/main/Solo" or "/Canvas/main/Solo"), inactive objects included; null if missing.
		public static GameObject Find(string path)
		{
			Transform t = Runtime.FindPath(Runtime.RootTransforms(), path.TrimStart('/'), false);
			return (object)t == null ? null : t.gameObject;
		}

		// Calls OnPointerClick on each enabled component of go that implements IPointerClickHandler
		// (as the event system does, the nearest parent with a handler gets it when go has none).
		public static void Click(GameObject go)
		{
			Pointer<IPointerClickHandler>(go, (h, e) => h.OnPointerClick(e));
		}

		public static void Press(GameObject go)
		{
			Pointer<IPointerDownHandler>(go, (h, e) => h.OnPointerDown(e));
		}

		public static void Release(GameObject go)
		{
			Pointer<IPointerUpHandler>(go, (h, e) => h.OnPointerUp(e));
		}

		// A press is at (0, 0); a drag moves the pointer to position.
		public static void Drag(GameObject go, Vector2 position)
		{
			Pointer<IDragHandler>(go, (h, e) => { e.position = position; h.OnDrag(e); });
		}

		static void Pointer<T>(GameObject go, Action<T, PointerEventData> call) where T : class
		{
			if (Object.IsNull(go) || !go.activeInHierarchy)
			{
				Console.Error.WriteLine("Host: " + (Object.IsNull(go) ? "no object" : go.name + " is inactive") + ", no pointer event sent");
				return;
			}
			var data = new PointerEventData(EventSystem.current);
			for (Transform t = go.transform; (object)t != null; t = t.parent)
			{
				bool handled = false;
				foreach (Component c in t.gameObject.m_Components.ToArray())
				{
					if (c.m_Destroyed || !(c is T h))
						continue;
					if (c is Behaviour b && !b.isActiveAndEnabled)
						continue;
					handled = true;
					try
					{
						call(h, data);
					}
					catch (Exception e)
					{
						Runtime.Report(e);
					}
				}
				if (handled)
					return;
			}
			Console.Error.WriteLine("Host: no " + typeof(T).Name + " on " + go.name + " or its parents");
		}

		// Seen by Input.GetKey/GetKeyDown from the next Step.
		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				Input.s_Pending.Add(key);
			else
				Input.s_Pending.Remove(key);
		}

		// Application.Quit was called.
		public static bool QuitRequested
		{
			get { return Runtime.quitRequested; }
		}

		// Exceptions thrown by game code inside frames, pointer events and messages (they are also logged, as Unity does).
		public static IList<Exception> Exceptions
		{
			get { return Runtime.exceptions; }
		}
	}

	internal sealed class InvokeEntry
	{
		public MonoBehaviour owner;
		public string method;
		public double time;
		public double repeat;
	}

	internal static class Runtime
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static readonly List<Exception> exceptions = new List<Exception>();
		internal static readonly List<WWW> requests = new List<WWW>();
		internal static readonly List<AsyncOperation> sceneLoads = new List<AsyncOperation>();

		internal static string resourcesDir = "Resources";
		internal static string scenesDir = "Scenes";
		internal static string persistentDataPath = "persistent";
		internal static int frame;
		internal static int fixedSteps;
		internal static bool inStep;
		internal static bool inFixed;
		internal static bool quitRequested;
		internal static int sceneIndex = -1;

		/// <summary>
		/// Game time is the frame count divided by 60, so it moves exactly 1/60 s per Step whatever
		/// Application.targetFrameRate holds, unlike Unity, where it follows the measured length of
		/// each frame.
		/// </summary>
		internal static double time
		{
			get { return frame / 60.0; }
		}

		internal static double fixedTime
		{
			get { return fixedSteps * 0.02; }
		}

		internal static void Reset(string resources, string scenes, string persistent)
		{
			// what the old world held now equals null (no callbacks run)
			foreach (GameObject go in roots)
				Forget(go.transform);
			foreach (Object o in pendingDestroy)
				o.m_Destroyed = true;
			roots.Clear();
			behaviours.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			invokes.Clear();
			exceptions.Clear();
			requests.Clear();
			sceneLoads.Clear();
			resourcesDir = resources;
			scenesDir = scenes;
			persistentDataPath = persistent;
			frame = 0;
			fixedSteps = 0;
			inStep = false;
			inFixed = false;
			quitRequested = false;
			sceneIndex = -1;
			Input.Reset();
			PlayerPrefs.Reset();
			Resources.Reset();
			Debug.unityLogger.logEnabled = true;
			Application.targetFrameRate = -1;
			SystemInfo.Reset();
			// Random is seeded with 0 on every Init, so each run draws the same numbers, unlike
			// Unity, which picks a different seed at each start.
			Random.InitState(0);
		}

		internal static void Forget(Transform t)
		{
			t.gameObject.m_Destroyed = true;
			foreach (Component c in t.gameObject.m_Components)
				c.m_Destroyed = true;
			foreach (Transform child in t.m_Children)
				Forget(child);
		}

		// ---------- frames ----------

		internal static void Step()
		{
			inStep = true;
			try
			{
				frame++;
				Input.NextFrame();
				foreach (WWW w in requests.ToArray())
					w.Publish();
				// An async scene load reaches 0.9 progress on the first Step after it is asked for
				// and finishes at the end of the first frame in which allowSceneActivation is
				// true, instead of taking as long as a real load does in Unity.
				foreach (AsyncOperation op in sceneLoads)
				{
					if (op.progress < 0.9f)
						op.m_Progress = 0.9f;
				}
				RunStarts();
				inFixed = true;
				// Fixed steps follow the frame count rather than real time as in Unity: another
				// FixedUpdate runs while (fixedSteps + 1) * 0.02 <= frame / 60, so frame 1 runs
				// none, frame 2 runs one, and by frame 6 the total is five, fifty per simulated
				// second.
				while (6 * (fixedSteps + 1) <= 5 * frame)
				{
					fixedSteps++;
					CallAll("FixedUpdate");
				}
				inFixed = false;
				RunStarts();
				CallAll("Update");
				ResumeCoroutines(Coroutine.Wait.Frame);
				RunInvokes();
				CallAll("LateUpdate");
				ResumeCoroutines(Coroutine.Wait.EndOfFrame);
				FlushDestroys();
				LoadPendingScenes();
				FlushDestroys();
				behaviours.RemoveAll(b => b.m_Destroyed);
				coroutines.RemoveAll(c => c.m_Done);
			}
			finally
			{
				inFixed = false;
				inStep = false;
			}
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.m_Destroyed || b.m_Started || !b.m_Awoken || !b.isActiveAndEnabled)
					continue;
				b.m_Started = true;
				CallMagic(b, "Start");
			}
		}

		static void CallAll(string method)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.m_Destroyed || !b.m_Started || !b.isActiveAndEnabled)
					continue;
				CallMagic(b, method);
			}
		}

		// ---------- lifecycle ----------

		// Puts a new object (and its children) into the running world: registers its scripts, makes it a root
		// when it has no parent, runs Awake/OnEnable on the active ones.
		internal static void EnterScene(GameObject go)
		{
			MarkInScene(go.transform);
			if ((object)go.transform.parent == null && !roots.Contains(go))
				roots.Add(go);
			if (go.activeInHierarchy)
				Activate(go.transform);
		}

		static void MarkInScene(Transform t)
		{
			GameObject go = t.gameObject;
			go.m_InScene = true;
			foreach (Component c in go.m_Components)
			{
				if (c is MonoBehaviour mb)
					Register(mb);
			}
			foreach (Transform child in t.m_Children)
				MarkInScene(child);
		}

		internal static void Register(MonoBehaviour mb)
		{
			if (mb.m_Registered)
				return;
			mb.m_Registered = true;
			behaviours.Add(mb);
		}

		// Awake (once) and OnEnable for a script whose object is active.
		internal static void Awaken(MonoBehaviour mb)
		{
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				CallMagic(mb, "Awake");
			}
			if (!mb.m_Destroyed && mb.enabled && !mb.m_OnEnableCalled && mb.gameObject.activeInHierarchy)
			{
				mb.m_OnEnableCalled = true;
				CallMagic(mb, "OnEnable");
			}
		}

		static void Activate(Transform t)
		{
			GameObject go = t.gameObject;
			if (go.m_Destroyed || !go.activeInHierarchy)
				return;
			foreach (Component c in go.m_Components.ToArray())
			{
				// an Awake may have turned the object off again
				if (go.m_Destroyed || !go.activeInHierarchy)
					return;
				if (!c.m_Destroyed && c is MonoBehaviour mb)
					Awaken(mb);
			}
			foreach (Transform child in t.m_Children.ToArray())
				Activate(child);
		}

		static void Deactivate(Transform t)
		{
			GameObject go = t.gameObject;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed || !(c is MonoBehaviour mb))
					continue;
				StopCoroutines(mb, x => true);
				if (mb.m_OnEnableCalled)
				{
					mb.m_OnEnableCalled = false;
					CallMagic(mb, "OnDisable");
				}
			}
			foreach (Transform child in t.m_Children.ToArray())
			{
				if (child.gameObject.m_ActiveSelf)
					Deactivate(child);
			}
		}

		// After SetActive or SetParent: runs Awake/OnEnable or OnDisable where the active state in the hierarchy changed.
		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive)
				return;
			if (now)
				Activate(go.transform);
			else
				Deactivate(go.transform);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.m_Awoken || !mb.gameObject.activeInHierarchy)
				return;
			if (mb.enabled && !mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = true;
				CallMagic(mb, "OnEnable");
			}
			else if (!mb.enabled && mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = false;
				CallMagic(mb, "OnDisable");
			}
		}

		// at the end of the current frame (of the next one when called between frames, e.g. from a click)
		internal static void DestroyLater(Object obj)
		{
			if (!pendingDestroy.Contains(obj))
				pendingDestroy.Add(obj);
		}

		static void FlushDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list)
				{
					if (!o.m_Destroyed)
						DestroyNow(o);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy)
					Deactivate(go.transform);
				Transform t = go.transform;
				if ((object)t.m_Parent != null)
					t.m_Parent.m_Children.Remove(t);
				else
					roots.Remove(go);
				DestroyTree(t);
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			if (obj is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.m_OnEnableCalled)
					{
						mb.m_OnEnableCalled = false;
						CallMagic(mb, "OnDisable");
					}
					EndBehaviour(mb);
				}
				c.m_Destroyed = true;
				if ((object)c.m_GameObject != null)
					c.m_GameObject.m_Components.Remove(c);
				return;
			}
			obj.m_Destroyed = true;
		}

		// OnDestroy on the whole tree while it is still whole, then everything in it equals null
		static void DestroyTree(Transform t)
		{
			EndTree(t);
			Forget(t);
		}

		static void EndTree(Transform t)
		{
			foreach (Component c in t.gameObject.m_Components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb.m_Destroyed)
					EndBehaviour(mb);
			}
			foreach (Transform child in t.m_Children.ToArray())
				EndTree(child);
		}

		static void EndBehaviour(MonoBehaviour mb)
		{
			StopCoroutines(mb, x => true);
			CancelInvoke(mb, null);
			if (mb.m_Awoken)
				CallMagic(mb, "OnDestroy");
		}

		// ---------- calling scripts ----------

		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Magic = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

		// A parameterless magic method (Awake, Start, Update...) declared anywhere on the type chain, private ones too.
		static MethodInfo Magic(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!s_Magic.TryGetValue(type, out byName))
				s_Magic[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (!byName.TryGetValue(name, out m))
			{
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
					if (m != null)
						break;
				}
				byName[name] = m;
			}
			return m;
		}

		static void CallMagic(MonoBehaviour b, string name)
		{
			MethodInfo m = Magic(b.GetType(), name);
			if (m == null)
				return;
			object result = Call(b, m, null);
			if (result is IEnumerator routine && !b.m_Destroyed && b.gameObject.activeInHierarchy)
				StartCoroutine(b, routine);
		}

		// A method by name on the type chain, private ones too; with overloads, the one with `preferredArgs` parameters.
		internal static MethodInfo FindMethod(Type type, string name, int preferredArgs)
		{
			string key = type.AssemblyQualifiedName + ":" + name + ":" + preferredArgs;
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					if (m.GetParameters().Length == preferredArgs)
					{
						found = m;
						break;
					}
					if (found == null)
						found = m;
				}
			}
			s_Methods[key] = found;
			return found;
		}

		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Report(e);
			}
			return null;
		}

		internal static void Report(Exception e)
		{
			exceptions.Add(e);
			Debug.LogException(e);
		}

		// ---------- coroutines ----------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(owner, routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines)
			{
				if ((object)c.m_Owner == owner && !c.m_Done && match(c))
					c.m_Done = true;
			}
		}

		// Runs the routine to its next yield and records what it waits for.
		static void Advance(Coroutine c)
		{
			bool more;
			try
			{
				more = c.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e);
				more = false;
			}
			if (c.m_Done)
				return;
			if (!more)
			{
				c.m_Done = true;
				return;
			}
			c.SetWait(c.m_Routine.Current);
		}

		static void ResumeCoroutines(Coroutine.Wait phase)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.m_Done)
					continue;
				if (c.m_Owner.m_Destroyed)
				{
					c.m_Done = true;
					continue;
				}
				if (c.Ready(phase))
					Advance(c);
			}
		}

		// ---------- Invoke ----------

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = time + delay, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(e => (object)e.owner == owner && (method == null || e.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (!invokes.Contains(e) || e.time > time + 1e-5)
					continue;
				if (e.owner.m_Destroyed)
				{
					invokes.Remove(e);
					continue;
				}
				if (e.repeat > 0)
					e.time += e.repeat;
				else
					invokes.Remove(e);
				MethodInfo m = FindMethod(e.owner.GetType(), e.method, 0);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
					continue;
				}
				// A method with parameters is still called here, with each argument null, which
				// reflection turns into the default for value types; Unity instead refuses to
				// Invoke a method that takes parameters.
				Call(e.owner, m, m.GetParameters().Length == 0 ? null : new object[m.GetParameters().Length]);
			}
		}

		// ---------- scenes ----------

		// Replaced at the end of the frame; a plain load asked between frames (the host's first one) at once.
		internal static void RequestScene(AsyncOperation op, bool now)
		{
			if (now && !inStep)
			{
				LoadScene(op.m_SceneIndex);
				op.m_Progress = 1f;
				op.m_IsDone = true;
				return;
			}
			sceneLoads.Add(op);
		}

		static void LoadPendingScenes()
		{
			foreach (AsyncOperation op in sceneLoads.ToArray())
			{
				if (!op.allowSceneActivation)
					continue;
				sceneLoads.Remove(op);
				LoadScene(op.m_SceneIndex);
				op.m_Progress = 1f;
				op.m_IsDone = true;
			}
		}

		// Destroys the roots not kept by DontDestroyOnLoad and builds the roots of <scenesDir>/<index>-*.view.
		static void LoadScene(int index)
		{
			string file = ViewLoader.SceneFile(index);
			if (file == null)
			{
				Debug.LogError("Scene with build index " + index + " couldn't be loaded: no view " + index + "-*.view in " + scenesDir);
				return;
			}
			foreach (GameObject go in roots.ToArray())
			{
				if (!go.m_DontDestroy)
					DestroyNow(go);
			}
			sceneIndex = index;
			List<GameObject> built = ViewLoader.Load(file, true);
			foreach (GameObject go in built)
			{
				MarkInScene(go.transform);
				roots.Add(go);
			}
			foreach (GameObject go in built)
			{
				if (go.activeInHierarchy)
					Activate(go.transform);
			}
		}

		// ---------- finding ----------

		internal static List<Transform> RootTransforms()
		{
			var list = new List<Transform>();
			foreach (GameObject go in roots)
			{
				if (!go.m_DontDestroy)
					list.Add(go.transform);
			}
			foreach (GameObject go in roots)
			{
				if (go.m_DontDestroy)
					list.Add(go.transform);
			}
			return list;
		}

		// Follows a path down from one of `level`; a name may itself hold '/'.
		internal static Transform FindPath(IList<Transform> level, string path, bool activeOnly)
		{
			for (int i = 0; i < level.Count; i++)
			{
				Transform t = level[i];
				if (activeOnly && !t.gameObject.m_ActiveSelf)
					continue;
				Transform r = MatchFrom(t, path, activeOnly);
				if ((object)r != null)
					return r;
			}
			return null;
		}

		static Transform MatchFrom(Transform t, string path, bool activeOnly)
		{
			string n = t.gameObject.name ?? "";
			if (path == n)
				return t;
			if (path.Length > n.Length && path[n.Length] == '/' && path.StartsWith(n, StringComparison.Ordinal))
				return FindPath(t.m_Children, path.Substring(n.Length + 1), activeOnly);
			return null;
		}

		// GameObject.Find: an active object of that name anywhere, or a path starting anywhere ("/..." at a root).
		internal static Transform FindActive(string name)
		{
			if (name.StartsWith("/"))
				return FindPath(RootTransforms(), name.Substring(1), true);
			foreach (Transform t in RootTransforms())
			{
				Transform r = FindActiveBelow(t, name);
				if ((object)r != null)
					return r;
			}
			return null;
		}

		static Transform FindActiveBelow(Transform t, string path)
		{
			if (!t.gameObject.m_ActiveSelf)
				return null;
			Transform r = MatchFrom(t, path, true);
			if ((object)r != null)
				return r;
			List<Transform> children = t.m_Children;
			for (int i = 0; i < children.Count; i++)
			{
				r = FindActiveBelow(children[i], path);
				if ((object)r != null)
					return r;
			}
			return null;
		}

		// Every active object of the scene, roots first, depth first.
		internal static IEnumerable<GameObject> AllActive()
		{
			var stack = new List<Transform>(RootTransforms());
			stack.Reverse();
			while (stack.Count > 0)
			{
				Transform t = stack[stack.Count - 1];
				stack.RemoveAt(stack.Count - 1);
				if (!t.gameObject.m_ActiveSelf)
					continue;
				yield return t.gameObject;
				for (int i = t.m_Children.Count - 1; i >= 0; i--)
					stack.Add(t.m_Children[i]);
			}
		}
	}
}
