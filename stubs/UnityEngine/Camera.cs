// Stand-in for the Unity engine: Camera. Nothing is drawn; screen and world points are one space (identity maps).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float orthographicSize = 5f;

		// the Camera on the active object tagged MainCamera, else on the active object named "Main Camera"
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Runtime.AllActive())
				{
					if (go.tag == "MainCamera")
					{
						Camera c = go.GetComponent<Camera>();
						if (c.enabled)
							return c;
					}
				}
				GameObject named = GameObject.Find("Main Camera");
				return (object)named == null ? null : named.GetComponent<Camera>();
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}
	}
}
