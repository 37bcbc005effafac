// Stand-in for the Unity engine: GameObject. Skeleton: filled by the runtime part.
namespace UnityEngine
{
	public sealed class GameObject : Object
	{
	}
}
