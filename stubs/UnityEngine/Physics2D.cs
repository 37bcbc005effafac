// Stand-in for the Unity engine: BoxCollider2D (its size, read by scripts that do their own collision).
namespace UnityEngine
{
	public class BoxCollider2D : Behaviour
	{
		public Vector2 size = new Vector2(1F, 1F);
	}
}
