// Stand-in for the Unity engine: Transform. Skeleton: filled by the runtime part.
namespace UnityEngine
{
	public class Transform : Component
	{
	}

	public class RectTransform : Transform
	{
	}
}
