// Stand-in for the Unity engine: UnityEngine.SceneManagement (scenes are the views <scenesDir>/<index>-<name>.view).
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene()
		{
			return new Scene { buildIndex = Runtime.sceneIndex };
		}

		// Inside a frame the scene is replaced at the end of the frame; between frames (the host's first load) at once.
		public static void LoadScene(int sceneBuildIndex)
		{
			Runtime.RequestScene(new AsyncOperation { m_SceneIndex = sceneBuildIndex }, true);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			var op = new AsyncOperation { m_SceneIndex = sceneBuildIndex };
			Runtime.RequestScene(op, false);
			return op;
		}
	}
}
