// Stand-in for the Unity engine: 3D ray queries, which the game uses to pick touched objects. The stand-in's 3D colliders only hold their shape, so nothing is ever hit.
namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = Physics2D.DefaultRaycastLayers;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default(RaycastHit); return false; }
	}

	/// <summary>A 3D box collider: its size in local space (a data holder: no 3D physics).</summary>
	public class BoxCollider : Component
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	/// <summary>A 3D ray query's hit (always empty here: transform is null).</summary>
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return null; } }
	}
}
