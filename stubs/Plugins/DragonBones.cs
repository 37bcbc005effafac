// Stand-in for the DragonBones Unity runtime: the two types src/DragonBones/_.cs names in its declarations; nothing in src/ makes or calls them.
namespace DragonBones
{
	public class WorldClock
	{
	}

	public class UnitySlot
	{
	}
}
