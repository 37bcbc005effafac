// Stand-in for the Unity engine: Canvas (sorting and the camera a world-space UI uses). Nothing is drawn.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public Camera worldCamera;
		public bool overrideSorting;
		public int sortingOrder;
	}
}
