// Stand-in for the Unity engine: Resources, TextAsset, AssetBundle. TextAsset from <resourcesDir>/<path>.txt, a prefab from the
// view <resourcesDir>/<path>.view (built once as a hidden template); missing art (sprites, textures, clips, materials, a prefab
// with no view) is a blank placeholder named after the path's last part.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		public TextAsset() : this(new byte[0])
		{
		}

		internal TextAsset(byte[] bytes)
		{
			m_Bytes = bytes;
		}

		public string text
		{
			get
			{
				int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
			}
		}

		public override string ToString()
		{
			return text;
		}
	}

	public static class Resources
	{
		// path -> assets loaded from it (one per kind: the text, the prefab, each art type)
		static readonly Dictionary<string, List<Object>> s_Cache = new Dictionary<string, List<Object>>();

		internal static void Reset()
		{
			foreach (List<Object> assets in s_Cache.Values)
			{
				foreach (Object o in assets)
				{
					if (o is GameObject go)
						Runtime.Forget(go.transform);
					o.m_Destroyed = true;
				}
			}
			s_Cache.Clear();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			List<Object> loaded;
			if (!s_Cache.TryGetValue(path, out loaded))
				s_Cache[path] = loaded = new List<Object>();
			loaded.RemoveAll(o => o.m_Destroyed);
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = (GameObject)Load(path, typeof(GameObject));
				return (object)prefab == null ? null : prefab.GetComponent(type);
			}
			foreach (Object o in loaded)
			{
				if (type.IsInstanceOfType(o))
					return o;
			}
			Object asset = Create(path, type);
			if ((object)asset != null)
				loaded.Add(asset);
			return asset;
		}

		static Object Create(string path, Type type)
		{
			string file = Path.Combine(Runtime.resourcesDir, path);
			if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt"))
				return new TextAsset(File.ReadAllBytes(file + ".txt")) { name = Path.GetFileName(path) };
			if (type.IsAssignableFrom(typeof(GameObject)))
			{
				if (File.Exists(file + ".view"))
					return ViewLoader.Load(file + ".view", false)[0];
				return new GameObject(Path.GetFileName(path), false);
			}
			if (type == typeof(TextAsset))
				return null;
			return Placeholder(type, Path.GetFileName(path));
		}

		// a blank asset of the asked art type (the art types live elsewhere in this assembly)
		internal static Object Placeholder(Type type, string name)
		{
			if (type.IsAbstract)
			{
				foreach (Type t in typeof(Object).Assembly.GetTypes())
				{
					if (!t.IsAbstract && type.IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
					{
						type = t;
						break;
					}
				}
			}
			if (type.IsAbstract || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
				return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}

	// A bundle file here is a zip of views (<name>.view) and texts (<name>.txt).
	public class AssetBundle : Object
	{
		readonly string m_File;
		readonly List<Object> m_Loaded = new List<Object>();

		AssetBundle(string file)
		{
			m_File = file;
			name = Path.GetFileName(file);
		}

		// null when the file is missing or not a bundle
		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path))
				return null;
			try
			{
				using (ZipFile.OpenRead(path))
				{
				}
			}
			catch (InvalidDataException)
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			return new AssetBundle(path);
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return (T)LoadAsset(name, typeof(T));
		}

		public Object LoadAsset(string name, Type type)
		{
			using (ZipArchive zip = ZipFile.OpenRead(m_File))
			{
				Object asset = null;
				if (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type))
				{
					ZipArchiveEntry e = zip.GetEntry(name + ".view");
					if (e != null)
					{
						using (var reader = new StreamReader(e.Open()))
						{
							GameObject go = ViewLoader.Parse(reader.ReadToEnd(), m_File + ":" + e.FullName, false)[0];
							asset = typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
						}
					}
				}
				else if (type.IsAssignableFrom(typeof(TextAsset)))
				{
					ZipArchiveEntry e = zip.GetEntry(name + ".txt");
					if (e != null)
					{
						using (var ms = new MemoryStream())
						{
							e.Open().CopyTo(ms);
							asset = new TextAsset(ms.ToArray()) { name = name };
						}
					}
				}
				if ((object)asset != null)
					m_Loaded.Add(asset);
				return asset;
			}
		}

		// true also destroys what was loaded from it
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object o in m_Loaded)
					Runtime.DestroyNow(o is Component c ? c.gameObject : o);
			}
			m_Loaded.Clear();
		}
	}
}
