// Stand-in for the Unity engine: Application (an Android player whose folders the host sets), RuntimePlatform.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
	}

	public static class Application
	{
		public static string persistentDataPath
		{
			get { return Runtime.persistentDataPath; }
		}

		// the folder that holds Resources (src/ here)
		public static string dataPath
		{
			get { return Path.GetDirectoryName(Path.GetFullPath(Runtime.resourcesDir).TrimEnd('/', '\\')); }
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(dataPath, "StreamingAssets"); }
		}

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static int targetFrameRate { get; set; } = -1;

		// no browser here: the address is logged
		public static void OpenURL(string url)
		{
			Console.Error.WriteLine("Application.OpenURL: " + url);
		}

		// the host reads Host.QuitRequested
		public static void Quit()
		{
			Runtime.quitRequested = true;
		}
	}
}
