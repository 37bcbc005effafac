// Stand-in for the Unity engine: SystemInfo (a device id kept in the persistent folder), Caching, Screen (1280x720).
using System;
using System.IO;

namespace UnityEngine
{
	public static class SystemInfo
	{
		static string s_Id;

		internal static void Reset()
		{
			s_Id = null;
		}

		// made once per persistent folder, then read back from <persistentDataPath>/device_id.txt
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_Id == null)
				{
					string file = Path.Combine(Runtime.persistentDataPath, "device_id.txt");
					if (File.Exists(file))
						s_Id = File.ReadAllText(file).Trim();
					else
					{
						s_Id = Guid.NewGuid().ToString("N");
						Directory.CreateDirectory(Runtime.persistentDataPath);
						File.WriteAllText(file, s_Id);
					}
				}
				return s_Id;
			}
		}
	}

	// there is no download cache here
	public static class Caching
	{
		public static bool ClearCache()
		{
			return true;
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}
	}
}
