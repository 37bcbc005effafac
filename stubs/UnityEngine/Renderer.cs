// Stand-in for the Unity engine: Renderer and its kinds (MeshRenderer, SkinnedMeshRenderer, TrailRenderer). Nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		// its own, not copied by Instantiate (Unity makes each renderer's material on first use)
		[System.NonSerialized] Material m_Material;

		public int sortingOrder;

		// a blank material made on first use
		public Material material
		{
			get
			{
				if ((object)m_Material == null)
					m_Material = new Material();
				return m_Material;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		public Color startColor = Color.white;
		public Color endColor = Color.white;

		// Drops the trail's points; no points are kept here.
		public void Clear()
		{
		}
	}
}
