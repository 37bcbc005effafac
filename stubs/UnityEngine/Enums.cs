// Stand-in for the Unity engine: small enums of UnityEngine that src/ uses.
namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}
}
