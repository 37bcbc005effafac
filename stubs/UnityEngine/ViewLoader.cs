// Stand-in for the Unity engine's prefab and scene files: the view loader. A view is the plain text form of a prefab
// (<resourcesDir>/<path>.view) or of a scene (<scenesDir>/<index>-<name>.view).
//
// Syntax, one line at a time ('#' starts a comment line; blank lines are skipped):
//
//   An object line (not indented):   PATH  [OPTIONS]  : TYPE, TYPE...
//     PATH     the names from the root down, joined by '/'. A name holding '/', '[', ':', '"' or spaces at its ends is
//              written in double quotes:  MainGame/"Role/PlayerUI". Objects missing on the path are created (active,
//              no components); a path met again adds to the same object. A prefab view has one root, a scene any number.
//     OPTIONS  optional, in brackets, separated by spaces:
//              inactive   tag=NAME   layer=N   pos=X,Y,Z (local position)   rot=X,Y,Z (local euler angles)
//              scale=X,Y,Z   size=W,H (RectTransform.sizeDelta)
//     TYPES    optional; the components, added in order. A name is looked up in UnityEngine, UnityEngine.UI,
//              UnityEngine.EventSystems, the global namespace, AlvaTix and LuaFramework (or give the full name).
//
//   A field line (indented) sets a field, or a settable property, of the object named by the last object line:
//       [TYPE.]NAME = VALUE
//     TYPE picks the component when several have that member (default: the first one that has it).
//     VALUE is read by the member's type:
//       number 3, -2.5 | bool true, false | enum member name | string "text" (escapes \" \\ \n), or bare text
//       vector, colour, rect...: numbers joined by ',' (the struct's constructor taking that many floats): 1,2,3
//       GameObject, Transform or a component: the PATH of an object this view makes (an error if there is none)
//         (the object's component of that type),
//         or  res PATH  for Resources.Load(PATH) (a prefab, or an asset such as a Sprite); null
//       array or List: [v1, v2, ...]; in a path, a name holding ',' or ']' is quoted; a vector element is written (1,2,3)
//
//   Example (a scene):
//       Canvas
//       Canvas/TopPanel : TopPanelManager
//       Canvas/TopPanel/GameApplyDialog [inactive]
//       Canvas/main/Scroll View/Content [size=0,400] : Image
//       Main Camera [tag=MainCamera pos=0,0,-45] : Camera, AudioListener, CameFollow
//       Canvas/gameUIPanel [inactive] : UIPanelMgr
//       Canvas/main/title : Text
//           text = "大厅"
//       HomeManager : HomeManager
//           tempMainGame = res Prefabs/MainGame
//           gameUIPanel = Canvas/gameUIPanel
//   and field values of other kinds:   count = 3   speeds = [1, 2.5, 4]   points = [(0,1,0), (2,0,0)]   icon = res images/head_1
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	internal static class ViewLoader
	{
		sealed class FieldLine
		{
			public GameObject target;
			public string typeName;
			public string member;
			public string value;
			public int line;
		}

		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		internal static string SceneFile(int index)
		{
			if (!Directory.Exists(Runtime.scenesDir))
				return null;
			string[] files = Directory.GetFiles(Runtime.scenesDir, index + "-*.view");
			Array.Sort(files, StringComparer.Ordinal);
			return files.Length > 0 ? files[0] : null;
		}

		// Builds the objects of a view outside the scene and returns its roots (a prefab view has exactly one).
		internal static List<GameObject> Load(string file, bool scene)
		{
			return Parse(File.ReadAllText(file), file, scene);
		}

		internal static List<GameObject> Parse(string text, string source, bool scene)
		{
			var roots = new List<GameObject>();
			var fields = new List<FieldLine>();
			GameObject current = null;
			string[] lines = text.Replace("\r", "").Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i];
				string trimmed = line.Trim();
				if (trimmed.Length == 0 || trimmed.StartsWith("#"))
					continue;
				try
				{
					if (char.IsWhiteSpace(line[0]))
					{
						if ((object)current == null)
							throw new FormatException("a field line before any object line");
						fields.Add(ReadField(trimmed, current, i + 1));
					}
					else
						current = ReadObject(trimmed, roots);
				}
				catch (Exception e) when (!(e is InvalidDataException))
				{
					throw new InvalidDataException(source + ":" + (i + 1) + ": " + e.Message, e);
				}
			}
			if (!scene && roots.Count != 1)
				throw new InvalidDataException(source + ": a prefab view needs exactly one root, found " + roots.Count);
			foreach (FieldLine f in fields)
			{
				try
				{
					SetMember(f, roots);
				}
				catch (Exception e)
				{
					throw new InvalidDataException(source + ":" + f.line + ": " + e.Message, e);
				}
			}
			return roots;
		}

		// ---------- object lines ----------

		static GameObject ReadObject(string line, List<GameObject> roots)
		{
			int pos = 0;
			List<string> path = ReadPath(line, ref pos, true);
			GameObject go = GetOrCreate(roots, path);
			string rest = line.Substring(pos).Trim();
			if (rest.StartsWith("["))
			{
				int close = rest.IndexOf(']');
				if (close < 0)
					throw new FormatException("missing ']'");
				ApplyOptions(go, rest.Substring(1, close - 1));
				rest = rest.Substring(close + 1).Trim();
			}
			if (rest.StartsWith(":"))
			{
				foreach (string typeName in rest.Substring(1).Split(','))
				{
					string n = typeName.Trim();
					if (n.Length > 0)
						go.AddComponent(FindType(n));
				}
			}
			else if (rest.Length > 0)
				throw new FormatException("unexpected text '" + rest + "'");
			return go;
		}

		// Reads names joined by '/' up to '[' or ':' (or the end); quoted names may hold anything.
		static List<string> ReadPath(string s, ref int pos, bool stopAtMarks)
		{
			var names = new List<string>();
			var name = new StringBuilder();
			bool quoted = false;
			while (pos < s.Length)
			{
				char c = s[pos];
				if (c == '"' && name.ToString().Trim().Length == 0)
				{
					name.Clear();
					name.Append(ReadQuoted(s, ref pos));
					quoted = true;
					continue;
				}
				if (stopAtMarks && (c == '[' || c == ':'))
					break;
				pos++;
				if (c == '/')
				{
					names.Add(quoted ? name.ToString() : name.ToString().Trim());
					name.Clear();
					quoted = false;
				}
				else if (!quoted)
					name.Append(c);
			}
			names.Add(quoted ? name.ToString() : name.ToString().Trim());
			foreach (string n in names)
			{
				if (n.Length == 0)
					throw new FormatException("empty name in path '" + s + "'");
			}
			return names;
		}

		static string ReadQuoted(string s, ref int pos)
		{
			var sb = new StringBuilder();
			pos++;
			while (pos < s.Length && s[pos] != '"')
			{
				char c = s[pos++];
				if (c == '\\' && pos < s.Length)
				{
					char e = s[pos++];
					sb.Append(e == 'n' ? '\n' : e);
				}
				else
					sb.Append(c);
			}
			if (pos >= s.Length)
				throw new FormatException("missing closing quote");
			pos++;
			return sb.ToString();
		}

		static GameObject GetOrCreate(List<GameObject> roots, List<string> path)
		{
			GameObject go = roots.Find(r => r.name == path[0]);
			if ((object)go == null)
			{
				go = new GameObject(path[0], false);
				roots.Add(go);
			}
			for (int i = 1; i < path.Count; i++)
			{
				Transform child = null;
				foreach (Transform t in go.transform.m_Children)
				{
					if (t.gameObject.name == path[i])
					{
						child = t;
						break;
					}
				}
				if ((object)child == null)
				{
					child = new GameObject(path[i], false).transform;
					child.SetParent(go.transform, false);
				}
				go = child.gameObject;
			}
			return go;
		}

		static void ApplyOptions(GameObject go, string options)
		{
			foreach (string option in options.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = option.IndexOf('=');
				string key = eq < 0 ? option : option.Substring(0, eq);
				string value = eq < 0 ? "" : option.Substring(eq + 1);
				switch (key)
				{
					case "inactive":
						go.m_ActiveSelf = false;
						break;
					case "tag":
						go.tag = value;
						break;
					case "layer":
						go.layer = int.Parse(value, CultureInfo.InvariantCulture);
						break;
					case "pos":
						go.transform.localPosition = (Vector3)Convert(value, typeof(Vector3), null);
						break;
					case "rot":
						go.transform.localEulerAngles = (Vector3)Convert(value, typeof(Vector3), null);
						break;
					case "scale":
						go.transform.localScale = (Vector3)Convert(value, typeof(Vector3), null);
						break;
					case "size":
						((RectTransform)go.transform).sizeDelta = (Vector2)Convert(value, typeof(Vector2), null);
						break;
					default:
						throw new FormatException("unknown option '" + option + "'");
				}
			}
		}

		internal static Type FindType(string name)
		{
			Type found;
			if (s_Types.TryGetValue(name, out found))
				return found;
			string[] candidates = name.Contains(".")
				? new[] { name }
				: new[] { "UnityEngine." + name, "UnityEngine.UI." + name, "UnityEngine.EventSystems." + name, name, "AlvaTix." + name, "LuaFramework." + name };
			found = Search(candidates);
			if (found == null)
			{
				// the game's assembly may not be loaded yet
				foreach (string assembly in new[] { "AlvaTix", "Plugins" })
				{
					try
					{
						Assembly.Load(new AssemblyName(assembly));
					}
					catch (Exception)
					{
					}
				}
				found = Search(candidates);
			}
			if (found == null || !typeof(Component).IsAssignableFrom(found))
				throw new FormatException("no component type '" + name + "'");
			s_Types[name] = found;
			return found;
		}

		static Type Search(string[] candidates)
		{
			foreach (string full in candidates)
			{
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type t = a.GetType(full, false);
					if (t != null && typeof(Component).IsAssignableFrom(t))
						return t;
				}
			}
			return null;
		}

		// ---------- field lines ----------

		static FieldLine ReadField(string line, GameObject target, int lineNo)
		{
			int eq = line.IndexOf('=');
			if (eq < 0)
				throw new FormatException("a field line needs '='");
			string left = line.Substring(0, eq).Trim();
			int dot = left.LastIndexOf('.');
			return new FieldLine
			{
				target = target,
				typeName = dot < 0 ? null : left.Substring(0, dot),
				member = dot < 0 ? left : left.Substring(dot + 1),
				value = line.Substring(eq + 1).Trim(),
				line = lineNo,
			};
		}

		static void SetMember(FieldLine f, List<GameObject> roots)
		{
			Type only = f.typeName == null ? null : FindType(f.typeName);
			foreach (Component c in f.target.m_Components)
			{
				if (only != null && !only.IsInstanceOfType(c))
					continue;
				for (Type t = c.GetType(); t != null; t = t.BaseType)
				{
					const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
					FieldInfo field = t.GetField(f.member, flags);
					if (field != null)
					{
						field.SetValue(c, Convert(f.value, field.FieldType, roots));
						return;
					}
					PropertyInfo prop = t.GetProperty(f.member, flags);
					if (prop != null && prop.CanWrite)
					{
						prop.SetValue(c, Convert(f.value, prop.PropertyType, roots));
						return;
					}
				}
			}
			throw new FormatException("no component of '" + f.target.name + "' has a member '" + f.member + "'");
		}

		static object Convert(string raw, Type type, List<GameObject> roots)
		{
			raw = raw.Trim();
			if (raw == "null" && !type.IsValueType)
				return null;
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				if (!raw.StartsWith("[") || !raw.EndsWith("]"))
					throw new FormatException("a list is written [a, b, ...]: " + raw);
				List<string> items = SplitList(raw.Substring(1, raw.Length - 2));
				IList list = type.IsArray ? (IList)Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < items.Count; i++)
				{
					object v = Convert(items[i], et, roots);
					if (type.IsArray)
						list[i] = v;
					else
						list.Add(v);
				}
				return list;
			}
			if (type == typeof(string))
				return raw.StartsWith("\"") ? Unquote(raw) : raw;
			if (type == typeof(bool))
				return bool.Parse(raw);
			if (type.IsEnum)
				return Enum.Parse(type, raw, true);
			if (type.IsPrimitive)
			{
				if (type == typeof(float) || type == typeof(double))
					return System.Convert.ChangeType(double.Parse(raw, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
				return System.Convert.ChangeType(long.Parse(raw, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				if (raw.StartsWith("res "))
				{
					string path = raw.Substring(4).Trim();
					Object asset = Resources.Load(path.StartsWith("\"") ? Unquote(path) : path, type);
					if ((object)asset == null)
						throw new FormatException("Resources.Load(\"" + path + "\") gives no " + type.Name);
					return asset;
				}
				int pos = 0;
				Transform found = Resolve(roots, ReadPath(raw, ref pos, false));
				if ((object)found == null)
					throw new FormatException("no object '" + raw + "' in this view");
				if (type == typeof(GameObject) || type == typeof(Object))
					return found.gameObject;
				Component comp = found.gameObject.GetComponent(type);
				if ((object)comp == null)
					throw new FormatException("'" + raw + "' has no " + type.Name);
				return comp;
			}
			if (type.IsValueType)
			{
				string inner = raw.StartsWith("(") && raw.EndsWith(")") ? raw.Substring(1, raw.Length - 2) : raw;
				string[] parts = inner.Split(',');
				var args = new object[parts.Length];
				var types = new Type[parts.Length];
				for (int i = 0; i < parts.Length; i++)
				{
					args[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
					types[i] = typeof(float);
				}
				ConstructorInfo ctor = type.GetConstructor(types);
				if (ctor == null)
					throw new FormatException(type.Name + " has no constructor taking " + parts.Length + " numbers");
				return ctor.Invoke(args);
			}
			throw new FormatException("cannot write a value of type " + type.Name + " in a view");
		}

		// the object of this view at that path, name by name
		static Transform Resolve(List<GameObject> roots, List<string> names)
		{
			if (roots == null)
				return null;
			GameObject root = roots.Find(r => r.name == names[0]);
			Transform t = (object)root == null ? null : root.transform;
			for (int i = 1; i < names.Count && (object)t != null; i++)
			{
				Transform next = null;
				foreach (Transform child in t.m_Children)
				{
					if (child.gameObject.name == names[i])
					{
						next = child;
						break;
					}
				}
				t = next;
			}
			return t;
		}

		static string Unquote(string raw)
		{
			int pos = 0;
			return ReadQuoted(raw, ref pos);
		}

		// splits on commas outside quotes, brackets and parentheses
		static List<string> SplitList(string s)
		{
			var items = new List<string>();
			var sb = new StringBuilder();
			int depth = 0;
			bool quoted = false;
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (quoted)
				{
					sb.Append(c);
					if (c == '\\' && i + 1 < s.Length)
						sb.Append(s[++i]);
					else if (c == '"')
						quoted = false;
					continue;
				}
				if (c == '"')
					quoted = true;
				else if (c == '(' || c == '[')
					depth++;
				else if (c == ')' || c == ']')
					depth--;
				else if (c == ',' && depth == 0)
				{
					items.Add(sb.ToString().Trim());
					sb.Clear();
					continue;
				}
				sb.Append(c);
			}
			if (sb.ToString().Trim().Length > 0 || items.Count > 0)
				items.Add(sb.ToString().Trim());
			return items;
		}
	}
}
