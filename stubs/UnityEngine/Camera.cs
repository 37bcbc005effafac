// Stand-in for the Unity engine: Camera. Nothing is drawn; screen and world points are one space (identity maps).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static Camera s_Main;

		// the Camera on the active object tagged MainCamera, else on the active object named "Main Camera"
		// (kept while it stays so, since the battle asks for it many times a frame)
		public static Camera main
		{
			get
			{
				if (s_Main != null && s_Main.isActiveAndEnabled && (s_Main.gameObject.tag == "MainCamera" || s_Main.gameObject.name == "Main Camera"))
					return s_Main;
				s_Main = null;
				foreach (GameObject go in Runtime.AllActive())
				{
					if (go.tag == "MainCamera")
					{
						Camera c = go.GetComponent<Camera>();
						if (c.enabled)
							return s_Main = c;
					}
				}
				GameObject named = GameObject.Find("Main Camera");
				if ((object)named != null)
					s_Main = named.GetComponent<Camera>();
				return s_Main;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position;
		}
	}
}
