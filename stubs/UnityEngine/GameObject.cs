// Stand-in for the Unity engine: GameObject (components, active state, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal Transform m_Transform;
		[NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
		[NonSerialized] internal bool m_ActiveSelf = true;
		[NonSerialized] internal bool m_InScene;      // part of the running world (false for prefab templates)
		[NonSerialized] internal bool m_DontDestroy;  // a root kept by DontDestroyOnLoad

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, false)
		{
			Runtime.EnterScene(this);
		}

		// an object outside the scene (templates, copies being built)
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_Transform = new RectTransform();
			Attach(m_Transform);
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!m_InScene)
					return false;
				for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
				{
					if (!t.m_GameObject.m_ActiveSelf)
						return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			Runtime.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
				return m_Transform;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (m_InScene && c is MonoBehaviour mb)
			{
				Runtime.Register(mb);
				if (activeInHierarchy)
					Runtime.Awaken(mb);
			}
			return c;
		}

		// A missing engine component (Text, Image, Animator...) is added blank: the art that carried it is not here.
		// A missing game script gives null.
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					return c;
			}
			if (IsBlankEngineComponent(type))
				return AddComponent(type);
			return null;
		}

		internal static bool IsBlankEngineComponent(Type type)
		{
			return type.Assembly == typeof(Object).Assembly && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
				&& type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && !typeof(Transform).IsAssignableFrom(type);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && c is T t)
					list.Add(t);
			}
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			CollectInChildren(m_Transform, includeInactive, list);
			return list.ToArray();
		}

		static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> list)
		{
			GameObject go = t.m_GameObject;
			if (!includeInactive && !go.activeInHierarchy)
				return;
			foreach (Component c in go.m_Components)
			{
				if (!c.m_Destroyed && c is T x)
					list.Add(x);
			}
			foreach (Transform child in t.m_Children)
				CollectInChildren(child, includeInactive, list);
		}

		// Calls the method of that name on every script of this object (native callbacks arrive this way).
		public void SendMessage(string methodName, object value)
		{
			Send(methodName, true, value);
		}

		void Send(string methodName, bool hasValue, object value)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
			{
				if (c.m_Destroyed || !(c is MonoBehaviour))
					continue;
				MethodInfo m = Runtime.FindMethod(c.GetType(), methodName, hasValue ? 1 : 0);
				if (m == null)
					continue;
				int n = m.GetParameters().Length;
				if (n > 1)
					continue;
				received = true;
				Runtime.Call(c, m, n == 1 ? new object[] { value } : null);
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// An active object of that name anywhere in the scene; a name holding '/' is a path
		// ("a/b": an object a anywhere with child b; "/a/b": a is a root).
		public static GameObject Find(string name)
		{
			Transform t = Runtime.FindActive(name);
			return (object)t == null ? null : t.m_GameObject;
		}

		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Runtime.AllActive())
			{
				if (go.tag == tag)
					return go;
			}
			return null;
		}
	}
}
