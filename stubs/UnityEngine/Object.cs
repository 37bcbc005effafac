// Stand-in for the Unity engine (UnityEngine.Object). Skeleton: filled by the runtime part.
namespace UnityEngine
{
	public class Object
	{
		public string name;
	}
}
