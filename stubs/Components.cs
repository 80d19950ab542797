// Stand-in for the Unity engine: the components that the scripts use. Colliders are axis-aligned
// boxes, agents move straight to their destination, and nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool on = true;

		public bool enabled { get { return on; } set { on = value; } }
		public bool isTrigger { get; set; }

		internal virtual Vector3 extents { get { return Vector3.zero; } }

		internal bool Overlaps(Collider other)
		{
			Vector3 apart = transform.position - other.transform.position, reach = extents + other.extents;
			return Math.Abs(apart.x) <= reach.x && Math.Abs(apart.y) <= reach.y && Math.Abs(apart.z) <= reach.z;
		}
	}

	// Centred on its object and axis-aligned.
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; }

		public BoxCollider()
		{
			size = new Vector3(1, 1, 1);
		}

		internal override Vector3 extents { get { return size * 0.5f; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		// The nearest non-trigger collider that the ray enters; colliders around the origin are
		// skipped.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 way = direction.normalized;
			foreach (Collider collider in Engine.Live<Collider>())
			{
				// Trigger colliders are never hit here, unlike Unity, whose default physics
				// settings let raycasts hit triggers.
				if (!collider.enabled || collider.isTrigger)
					continue;
				Vector3 low = collider.transform.position - collider.extents, high = collider.transform.position + collider.extents;
				float enter = 0, exit = float.PositiveInfinity;
				bool around = true;
				for (int axis = 0; axis < 3; axis++)
				{
					around &= origin[axis] >= low[axis] && origin[axis] <= high[axis];
					if (way[axis] != 0)
					{
						float one = (low[axis] - origin[axis]) / way[axis], other = (high[axis] - origin[axis]) / way[axis];
						enter = Math.Max(enter, Math.Min(one, other));
						exit = Math.Min(exit, Math.Max(one, other));
					}
					else if (origin[axis] < low[axis] || origin[axis] > high[axis])
						exit = -1;
				}
				if (!around && enter <= exit && enter <= maxDistance && (hitInfo.collider == null || enter < hitInfo.distance))
				{
					hitInfo.collider = collider;
					hitInfo.distance = enter;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Rigidbody : Component
	{
		public float mass { get; set; }
		public Vector3 velocity { get; set; }

		public Rigidbody()
		{
			mass = 1;
		}

		// A velocity change of force / mass over a 0.02 s step.
		public void AddForce(Vector3 force)
		{
			velocity = velocity + force / mass * 0.02f;
		}

		internal void Move(float deltaTime)
		{
			// Only velocity moves the body, with no gravity, unlike Unity, where a Rigidbody falls
			// under gravity unless useGravity is turned off.
			transform.position = transform.position + velocity * deltaTime;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		Vector3? goal;

		public float speed { get; set; }

		public NavMeshAgent()
		{
			speed = 3.5f;
		}

		public Vector3 destination
		{
			get { return goal ?? transform.position; }
			set { goal = value; }
		}

		internal void Move(float deltaTime)
		{
			if (enabled && goal != null)
				transform.position = Vector3.MoveTowards(transform.position, goal.Value, speed * deltaTime);
		}
	}

	public class Material : Object
	{
		public Material(string name)
		{
			this.name = name;
		}
	}

	public class Renderer : Component
	{
		bool on = true;

		public bool enabled { get { return on; } set { on = value; } }
		public Material material { get; set; }

		// Enabled, on an active object, and within a 60 degree view of an enabled camera.
		public bool isVisible
		{
			get
			{
				foreach (Camera camera in Engine.Live<Camera>())
					if (enabled && gameObject.activeInHierarchy && camera.enabled && Vector3.Angle(camera.transform.rotation * Vector3.forward, transform.position - camera.transform.position) <= 30)
						return true;
				return false;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor { get; set; }
	}

	public class Light : Behaviour
	{
		public Color color { get; set; }

		public Light()
		{
			color = new Color(1, 1, 1);
		}
	}

	public class ParticleSystem : Component
	{
		public Color startColor { get; set; }
		public bool enableEmission { get; set; }

		public ParticleSystem()
		{
			startColor = new Color(1, 1, 1);
			enableEmission = true;
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public class Animator : Behaviour
	{
	}

	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	// No sound device: a clip played is written out, and placeholder clips have no length.
	public class AudioSource : Behaviour
	{
		float level = 1;

		public float volume { get { return level; } set { level = Mathf.Clamp01(value); } }
		public bool isPlaying { get { return false; } }

		public void PlayOneShot(AudioClip clip)
		{
			Console.WriteLine("sound " + clip.name);
		}
	}
}
