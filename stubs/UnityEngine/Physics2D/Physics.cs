// Stand-in for the Unity engine: 3D ray queries, which the game uses to pick touched objects (the battle HUD's
// buttons): a ray hits the nearest active box collider it passes through (the box of its size about its object).
namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = Physics2D.DefaultRaycastLayers;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			bool hit = false;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				if (((1 << box.gameObject.layer) & layerMask) == 0) continue;
				// the ray in the box's own space, where the box is size about the origin
				Vector3 o = box.transform.InverseTransformPoint(ray.origin), d = box.transform.InverseTransformPoint(ray.origin + ray.direction) - o;
				float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, halves = { box.size.x / 2f, box.size.y / 2f, box.size.z / 2f };
				float enter = 0f, exit = float.PositiveInfinity;
				for (int axis = 0; axis < 3 && enter <= exit; axis++)
				{
					float half = halves[axis];
					if (Mathf.Abs(ds[axis]) < 1e-6f)
					{
						if (Mathf.Abs(os[axis]) > half) exit = -1f;
						continue;
					}
					float a = (-half - os[axis]) / ds[axis], b = (half - os[axis]) / ds[axis];
					enter = Mathf.Max(enter, Mathf.Min(a, b));
					exit = Mathf.Min(exit, Mathf.Max(a, b));
				}
				if (enter > exit) continue;
				Vector3 point = box.transform.TransformPoint(o + d * enter);
				float distance = Vector3.Distance(ray.origin, point);
				if (distance > maxDistance || hit && distance >= hitInfo.distance) continue;
				hit = true;
				hitInfo = new RaycastHit { point = point, distance = distance, collider = box };
			}
			return hit;
		}
	}

	/// <summary>A 3D box collider: its size in local space, about its object (ray queries find it).</summary>
	public class BoxCollider : Component
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	/// <summary>A 3D ray query's hit: the collider hit, where and how far along the ray.</summary>
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public BoxCollider collider { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}
}
