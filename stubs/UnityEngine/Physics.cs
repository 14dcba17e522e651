// Stand-in for UnityEngine's physics (colliders, CharacterController, Rigidbody, Physics queries): not PhysX,
// plain shapes. Boxes are axis-aligned, a CharacterController is a box of its height and radius; a rigidbody's
// collider is pushed out of what it overlaps and its object gets OnCollisionStay every step it touches.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		/// <summary>
		/// Gives the collider's transform in this stub, whereas Unity gives the transform of the
		/// attached Rigidbody when there is one, and otherwise the collider's.
		/// </summary>
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
		public Collider collider;
	}

	public abstract class Collider : Component
	{
		public bool isTrigger;
		public Vector3 center;
		internal Vector3 Center { get { return transform.position + transform.rotation * Vector3.Scale(transform.localScale, center); } }
		/// <summary>Half the size of the box it is, or zero for a sphere.</summary>
		internal abstract Vector3 Half { get; }
		internal virtual float Radius { get { return 0; } }

		internal Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 c = Center, h = Half;
			if (Radius > 0) return (p - c).sqrMagnitude <= Radius * Radius ? p : c + (p - c).normalized * Radius;
			return new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
		}

		/// <summary>The first crossing of the ray into this shape; none when the ray starts inside.</summary>
		internal bool Raycast(Vector3 o, Vector3 d, float max, out float t, out Vector3 normal)
		{
			Vector3 c = Center;
			t = 0; normal = Vector3.zero;
			if (Radius > 0)
			{
				Vector3 oc = o - c;
				float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - Radius * Radius, disc = b * b - cc;
				if (cc < 0 || disc < 0) return false;
				t = -b - Mathf.Sqrt(disc);
				normal = (o + d * t - c).normalized;
				return t >= 0 && t <= max;
			}
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			Vector3 h = Half;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float lo = (i == 0 ? c.x - h.x : i == 1 ? c.y - h.y : c.z - h.z), hi = (i == 0 ? c.x + h.x : i == 1 ? c.y + h.y : c.z + h.z);
				if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return false; continue; }
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				if (Math.Min(t1, t2) > tmin)
				{
					tmin = Math.Min(t1, t2);
					normal = new Vector3(i == 0 ? -Math.Sign(di) : 0, i == 1 ? -Math.Sign(di) : 0, i == 2 ? -Math.Sign(di) : 0);
				}
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			t = tmin;
			return tmin <= tmax && tmin >= 0 && tmin <= max;
		}

		/// <summary>Whether this shape touches other; normal points out of other, depth is how far to push this out.</summary>
		internal bool Touch(Collider other, out Vector3 point, out Vector3 normal, out float depth)
		{
			const float skin = 0.01f;
			Vector3 c = Center;
			if (Radius > 0 && other.Radius > 0)
			{
				Vector3 d = c - other.Center;
				float dist = d.magnitude;
				normal = dist < 1e-6f ? Vector3.up : d / dist;
				depth = Math.Max(0, Radius + other.Radius - dist);
				point = other.Center + normal * other.Radius;
				return dist < Radius + other.Radius + skin;
			}
			if (Radius > 0 || other.Radius > 0)
			{
				bool mine = Radius > 0;
				Collider sphere = mine ? this : other, box = mine ? other : this;
				Vector3 s = sphere.Center, p = box.ClosestPoint(s), d = s - p;
				float dist = d.magnitude;
				depth = sphere.Radius - dist;
				if (dist < 1e-6f)
				{
					Vector3 bc = box.Center, h = box.Half, q = s - bc;
					float ox = h.x - Math.Abs(q.x), oy = h.y - Math.Abs(q.y), oz = h.z - Math.Abs(q.z);
					d = oy <= ox && oy <= oz ? new Vector3(0, Math.Sign(q.y), 0) : ox <= oz ? new Vector3(Math.Sign(q.x), 0, 0) : new Vector3(0, 0, Math.Sign(q.z));
					depth = Math.Min(ox, Math.Min(oy, oz)) + sphere.Radius;
				}
				normal = mine ? d.normalized : -d.normalized;
				point = mine ? p : s - d.normalized * sphere.Radius;
				depth = Math.Max(0, depth);
				return dist < sphere.Radius + skin;
			}
			Vector3 oc = other.Center, ha = Half, hb = other.Half, diff = c - oc;
			float px = ha.x + hb.x - Math.Abs(diff.x), py = ha.y + hb.y - Math.Abs(diff.y), pz = ha.z + hb.z - Math.Abs(diff.z);
			normal = py <= px && py <= pz ? new Vector3(0, diff.y < 0 ? -1 : 1, 0) : px <= pz ? new Vector3(diff.x < 0 ? -1 : 1, 0, 0) : new Vector3(0, 0, diff.z < 0 ? -1 : 1);
			depth = Math.Max(0, Math.Min(px, Math.Min(py, pz)));
			point = other.ClosestPoint(c);
			return px > -skin && py > -skin && pz > -skin;
		}

		/// <summary>The live colliders other than this one that it is not told to ignore, with what touches it.</summary>
		internal IEnumerable<KeyValuePair<Collider, ContactPoint>> Contacts()
		{
			foreach (Collider o in Physics.All(-1))
			{
				Vector3 p, n; float depth;
				// Trigger colliders are skipped here with no trigger message, whereas Unity sends
				// OnTriggerEnter, OnTriggerStay and OnTriggerExit. Colliders under one root never
				// touch here, whereas Unity lets colliders on separate objects of one hierarchy
				// collide unless they share a Rigidbody.
				if (o == this || o.isTrigger || isTrigger || o.transform.root == transform.root || Physics.ignored.Contains(Tuple.Create(this, o))) continue;
				if (!Touch(o, out p, out n, out depth)) continue;
				transform.position += n * depth;
				yield return new KeyValuePair<Collider, ContactPoint>(o, new ContactPoint { point = p, normal = n, thisCollider = this, otherCollider = o });
			}
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 Half { get { return Vector3.zero; } }
		internal override float Radius { get { Vector3 s = transform.localScale; return radius * Math.Max(s.x, Math.Max(s.y, s.z)); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Half { get { Vector3 s = Vector3.Scale(size, transform.localScale) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
	}

	public class CharacterController : Collider
	{
		public float height = 2, radius = 0.5f;
		internal override Vector3 Half { get { return new Vector3(radius, height / 2, radius); } }

		/// <summary>Moves by motion, then slides out of whatever it overlaps.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			CollisionFlags flags = CollisionFlags.None;
			// No OnControllerColliderHit is sent here, whereas Unity's CharacterController.Move
			// sends it for each collider it hits during the move.
			foreach (var c in Contacts())
				flags |= c.Value.normal.y > 0.7f ? CollisionFlags.Below : c.Value.normal.y < -0.7f ? CollisionFlags.Above : CollisionFlags.Sides;
			return flags;
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Step never reads angularVelocity, inertiaTensor or freezeRotation, so nothing turns a
		/// body here, whereas Unity integrates angular velocity into the rotation.
		/// </summary>
		public Vector3 velocity, angularVelocity, inertiaTensor;
		public bool freezeRotation, isKinematic, useGravity = true;
		public float mass = 1;
		Vector3 force;
		Vector3? moveTo;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MovePosition(Vector3 position) { moveTo = position; }
		public void AddForce(Vector3 f) { force += f; }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 d = position - explosionPosition;
			// A zero explosionRadius gives no force here except at the exact centre, whereas Unity
			// applies the full force at any distance when the radius is zero.
			if (d.magnitude <= explosionRadius) force += d.normalized * explosionForce * (1 - d.magnitude / explosionRadius);
		}

		internal void Step(float dt)
		{
			if (!isKinematic)
			{
				if (useGravity) velocity += Physics.gravity * dt;
				velocity += force / mass * dt;
			}
			force = Vector3.zero;
			if (moveTo.HasValue) position = moveTo.Value;
			else if (!isKinematic) position += velocity * dt;
			moveTo = null;
			Collider mine = collider;
			if (mine == null || !mine.enabled) return;
			foreach (var g in mine.Contacts().ToList().GroupBy(c => c.Key))
			{
				foreach (var c in g)
					if (Vector3.Dot(velocity, c.Value.normal) < 0) velocity -= c.Value.normal * Vector3.Dot(velocity, c.Value.normal);
				// Only OnCollisionStay is sent, whereas Unity also sends OnCollisionEnter and
				// OnCollisionExit.
				gameObject.SendMessage("OnCollisionStay", new Collision { collider = g.Key, contacts = g.Select(c => c.Value).ToArray() }, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~4;
		internal static HashSet<Tuple<Collider, Collider>> ignored = new HashSet<Tuple<Collider, Collider>>();

		internal static IEnumerable<Collider> All(int layerMask)
		{
			return Host.Live().OfType<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0);
		}
		internal static void Step(float dt)
		{
			foreach (Rigidbody r in Host.Live().OfType<Rigidbody>().ToList()) r.Step(dt);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			Vector3 d = direction.normalized;
			foreach (Collider c in All(layerMask))
			{
				float t; Vector3 n;
				if (c.Raycast(origin, d, distance, out t, out n) && t < hitInfo.distance)
					hitInfo = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
			}
			if (hitInfo.collider != null) return true;
			hitInfo = new RaycastHit();
			return false;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo); }
		/// <summary>A hit on the segment's end point still counts.</summary>
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude + 1e-3f, layerMask);
		}
		public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return OverlapSphere(position, radius, layerMask).Length > 0; }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return All(layerMask).Where(c => (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
		}
		public static void IgnoreCollision(Collider a, Collider b)
		{
			ignored.Add(Tuple.Create(a, b)); ignored.Add(Tuple.Create(b, a));
		}
	}
}
