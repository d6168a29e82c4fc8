// Replacement of Prime31's CharacterController2D, written for this project from the calls that its
// scripts make: moves its object against the enabled, solid box colliders of other objects.
using UnityEngine;

namespace Prime31
{
	public class CharacterController2D : MonoBehaviour
	{
		const float skin = 0.001f;
		public bool isGrounded;
		public Vector3 velocity;

		/// <summary>Moves by delta, x then y, stopping against solid colliders; grounded when stopped on the way down.</summary>
		public void move(Vector3 delta)
		{
			Bounds b = GetComponent<BoxCollider2D>().bounds;
			BoxCollider2D[] solids = System.Array.FindAll(FindObjectsOfType<BoxCollider2D>(), c => c.enabled && !c.isTrigger && c.gameObject != gameObject);
			foreach (BoxCollider2D solid in solids)
			{
				Bounds o = solid.bounds;
				if (b.min.y >= o.max.y - skin || b.max.y <= o.min.y + skin) continue;
				if (delta.x > 0 && o.min.x >= b.max.x - skin) delta.x = System.Math.Max(0, System.Math.Min(delta.x, o.min.x - b.max.x));
				if (delta.x < 0 && o.max.x <= b.min.x + skin) delta.x = System.Math.Min(0, System.Math.Max(delta.x, o.max.x - b.min.x));
			}
			b.min.x += delta.x;
			b.max.x += delta.x;
			float wantedY = delta.y;
			foreach (BoxCollider2D solid in solids)
			{
				Bounds o = solid.bounds;
				if (b.min.x >= o.max.x - skin || b.max.x <= o.min.x + skin) continue;
				if (delta.y < 0 && o.max.y <= b.min.y + skin) delta.y = System.Math.Min(0, System.Math.Max(delta.y, o.max.y - b.min.y));
				if (delta.y > 0 && o.min.y >= b.max.y - skin) delta.y = System.Math.Max(0, System.Math.Min(delta.y, o.min.y - b.max.y));
			}
			isGrounded = wantedY < 0 && delta.y > wantedY;
			transform.position += delta;
			velocity = delta * (1f / Time.deltaTime);
		}

		/// <summary>Drops the object straight onto the nearest collider below, at most 100 units down.</summary>
		public void warpToGrounded()
		{
			Vector3 start = transform.position, keep = velocity;
			move(new Vector3(0, -100, 0));
			if (!isGrounded) transform.position = start;
			velocity = keep;
		}
	}
}
