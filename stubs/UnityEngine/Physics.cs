// Stand-in for Unity's 2D physics: bodies, axis-aligned boxes, triggers, collisions and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float drag;
		Vector2 m_Force;

		public void AddForce(Vector2 force) => m_Force += force;

		internal void Integrate(float dt)
		{
			// No gravity is added, unlike Unity, where a body falls under gravity by default.
			velocity = (velocity + m_Force * dt) * (1 / (1 + drag * dt));
			m_Force = Vector2.zero;
			transform.position += (Vector3)(velocity * dt);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Collider2D : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal Vector2 half => new Vector2(size.x * Math.Abs(transform.localScale.x) / 2, size.y * Math.Abs(transform.localScale.y) / 2);
	}

	public class Collision2D
	{
		public Collider2D collider;
	}

	public struct RaycastHit2D
	{
		public Vector2 point;
	}

	public static class Physics2D
	{
		static HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, LayerMask layerMask)
		{
			RaycastHit2D hit = new RaycastHit2D();
			foreach(BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
			{
				Vector2 centre = box.transform.position, half = box.half;
				float near = 0, far = distance;
				if((layerMask.value & 1 << box.gameObject.layer) != 0
					&& Slab(origin.x, direction.x, centre.x - half.x, centre.x + half.x, ref near, ref far)
					&& Slab(origin.y, direction.y, centre.y - half.y, centre.y + half.y, ref near, ref far))
				{
					hit.point = origin + direction * near;
					distance = near;
				}
			}
			return hit;
		}

		static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
		{
			if(direction == 0)
				return origin >= min && origin <= max;
			float a = (min - origin) / direction, b = (max - origin) / direction;
			near = Math.Max(near, Math.Min(a, b));
			far = Math.Min(far, Math.Max(a, b));
			return near <= far;
		}

		internal static void Step()
		{
			BoxCollider2D[] boxes = Object.FindObjectsOfType<BoxCollider2D>();
			foreach(Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
			{
				body.Integrate(Time.fixedDeltaTime);
				BoxCollider2D box = body.GetComponent<BoxCollider2D>();
				if(box == null)
					continue;
				Vector2 half = box.half;
				foreach(BoxCollider2D other in boxes.Where(b => b != box))
				{
					Vector3 p = body.transform.position, q = other.transform.position;
					Vector2 otherHalf = other.half;
					float dx = half.x + otherHalf.x - Math.Abs(p.x - q.x), dy = half.y + otherHalf.y - Math.Abs(p.y - q.y);
					if(dx <= 0 || dy <= 0)
					{
						// Parting only clears the contact and sends no exit message, unlike
						// Unity's OnTriggerExit2D and OnCollisionExit2D.
						s_Touching.Remove((box, other));
						continue;
					}
					bool first = s_Touching.Add((box, other));
					if(box.isTrigger || other.isTrigger)
					{
						if(first)
						{
							box.gameObject.SendMessage("OnTriggerEnter2D", other);
							other.gameObject.SendMessage("OnTriggerEnter2D", box);
						}
						continue;
					}
					Vector2 v = body.velocity;
					//a box below the body's middle lifts it, as a step does
					if(dy < dx || p.y > q.y + otherHalf.y)
					{
						p.y += p.y < q.y ? -dy : dy;
						v.y = 0;
					}
					else
					{
						p.x += p.x < q.x ? -dx : dx;
						v.x = 0;
					}
					body.transform.position = p;
					body.velocity = v;
					string message = first ? "OnCollisionEnter2D" : "OnCollisionStay2D";
					box.gameObject.SendMessage(message, new Collision2D { collider = other });
					other.gameObject.SendMessage(message, new Collision2D { collider = box });
				}
			}
		}
	}
}
