// Stand-in for the Unity engine: UnityEngine.Object (names, destroyed objects equal null, Destroy, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		[NonSerialized] internal bool m_Destroyed;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		internal static bool IsNull(Object o)
		{
			return (object)o == null || o.m_Destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if (other == null)
				return IsNull(this);
			return other is Object o && this == o;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// Destroyed at the end of the frame (of the next frame when called between frames).
		public static void Destroy(Object obj)
		{
			if (IsNull(obj))
				return;
			Runtime.DestroyLater(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj))
				return;
			Runtime.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component c)
				go = c.gameObject;
			if (IsNull(go))
				return;
			if ((object)go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.m_DontDestroy = true;
		}

		// the first component of that type on an active object of the scene
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Runtime.AllActive())
			{
				if (go is T g)
					return g;
				foreach (Component c in go.m_Components)
				{
					if (!c.m_Destroyed && c is T t)
						return t;
				}
			}
			return null;
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Cloner.Instantiate(original, parent, false, false, default(Vector3), default(Quaternion));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, null, false, true, position, rotation);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}
	}

	// Copies a hierarchy with its components. Serialized fields are copied (public ones and [SerializeField]
	// ones of scripts; every field of engine types except [NonSerialized]); references into the copied
	// hierarchy point to the copies; other fields keep the new instance's initial values.
	internal static class Cloner
	{
		static readonly Assembly EngineAssembly = typeof(Object).Assembly;

		internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool setPose, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if ((object)source == null && original is Component comp)
				source = comp.gameObject;
			if ((object)source == null)
			{
				// an asset (Sprite, Material, TextAsset...): a copy of its fields
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, null, 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map, 0);
			}
			clone.name = source.name + "(Clone)";
			Transform t = clone.transform;
			if ((object)parent != null)
			{
				if (worldStays)
				{
					Vector3 p = source.transform.position;
					Quaternion r = source.transform.rotation;
					t.SetParent(parent, false);
					t.position = p;
					t.rotation = r;
				}
				else
				{
					t.SetParent(parent, false);
				}
			}
			if (setPose)
			{
				t.position = position;
				t.rotation = rotation;
			}
			Runtime.EnterScene(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, false);
			go.m_ActiveSelf = source.m_ActiveSelf;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			foreach (Component c in source.m_Components)
			{
				if (c.m_Destroyed)
					continue;
				if (c is Transform)
				{
					map[c] = go.transform;
					continue;
				}
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(nc);
				map[c] = nc;
			}
			foreach (Transform child in source.transform.m_Children)
			{
				if (child.gameObject.m_Destroyed)
					continue;
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.SetParent(go.transform, false);
			}
			return go;
		}

		// Copies the serialized fields of src into dst (same type), from the concrete type up to Component.
		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == EngineAssembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
						continue;
					object copy;
					if (TryCopyValue(f.GetValue(src), f.FieldType, map, depth, out copy))
						f.SetValue(dst, copy);
				}
			}
		}

		// Unity's rule for what a field may hold and still be serialized
		static bool IsSerialized(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsInterface || t == typeof(object))
				return false;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerialized(t.GetElementType());
			// A List of lists or a List of arrays passes here through its element check, though
			// Unity serializes no nested containers. Jagged arrays are refused just above, as in
			// Unity.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerialized(t.GetGenericArguments()[0]);
			// Any struct counts here, while Unity serializes a script's own struct only when it is
			// marked [Serializable]. Such a struct is then copied whole by TryCopyValue, its
			// non-serialized fields included.
			if (t.IsValueType)
				return true;
			bool system = t.Namespace != null && t.Namespace.StartsWith("System");
			return (t.IsDefined(typeof(SerializableAttribute), false) && !system) || t.Assembly == EngineAssembly;
		}

		static bool TryCopyValue(object value, Type declared, Dictionary<Object, Object> map, int depth, out object copy)
		{
			copy = null;
			if (!IsSerialized(declared) || depth > 7)
				return false;
			// A null reference stays null. Unity instead gives a null list, array or
			// [Serializable] class field a new empty value.
			if (value == null)
				return true;
			if (value is Object o)
			{
				Object mapped;
				copy = map != null && map.TryGetValue(o, out mapped) ? mapped : o;
				return true;
			}
			Type vt = value.GetType();
			if (vt.IsValueType || value is string)
			{
				copy = value;
				return true;
			}
			if (value is Array array)
			{
				Type et = declared.GetElementType();
				Array na = Array.CreateInstance(et, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object e;
					if (TryCopyValue(array.GetValue(i), et, map, depth + 1, out e))
						na.SetValue(e, i);
				}
				copy = na;
				return true;
			}
			if (value is IList list && declared.IsGenericType)
			{
				Type et = declared.GetGenericArguments()[0];
				IList nl = (IList)Activator.CreateInstance(declared);
				foreach (object item in list)
				{
					object e;
					nl.Add(TryCopyValue(item, et, map, depth + 1, out e) ? e : null);
				}
				copy = nl;
				return true;
			}
			if (!IsSerialized(vt))
				return false;
			// The copy keeps the value's runtime type, so a derived object stays derived. Unity,
			// without [SerializeReference], would store it as the field's declared type.
			object nv = Activator.CreateInstance(vt, true);
			CopyFields(value, nv, map, depth + 1);
			copy = nv;
			return true;
		}
	}
}
