// Stand-in for the Unity engine (UnityEngine): 2D colliders and Physics2D.Raycast (boxes only, no bodies).
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset;

		// World box: the transform's position plus the offset, size scaled by the transform's lossy scale.
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector2 size = LocalSize;
				Vector3 c = transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0f);
				return new Bounds(c, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
			}
		}

		internal virtual Vector2 LocalSize { get { return Vector2.zero; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
		internal override Vector2 LocalSize { get { return size; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics2D
	{
		// Only the point query the scripts make (direction zero): the first live enabled box under origin.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			foreach (BoxCollider2D box in EngineHost.LiveBoxes())
			{
				Bounds b = box.bounds;
				if (origin.x >= b.min.x && origin.x <= b.max.x && origin.y >= b.min.y && origin.y <= b.max.y)
					return new RaycastHit2D { collider = box };
			}
			return new RaycastHit2D();
		}
	}
}
