// Stand-in for the Unity engine: objects, components and transforms of the loaded level.
// Not Unity itself: no rendering, no real physics, no editor.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		readonly int id = ++lastId;

		public string name { get; set; }

		public int GetInstanceID()
		{
			return id;
		}

		public static void Destroy(Object obj)
		{
			// Only GameObjects can be destroyed here: a component fails the cast with
			// InvalidCastException, whereas Unity removes just that component.
			Engine.Destroy((GameObject)obj);
		}

		// Copies the object (a prefab that the level keeps out of the scene, or any other) with
		// copies of its components, into the scene.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.transform.localScale = source.transform.localScale;
			// Child objects are not copied, unlike Unity, which clones the whole hierarchy under
			// the original.
			foreach (Component component in source.components)
				if (!(component is Transform))
					copy.Attach(component.Copy());
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public string tag { get; set; }
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			tag = "Untagged";
			transform = Attach(new Transform());
			Engine.scene.Add(this);
		}

		internal T Attach<T>(T component) where T : Component
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			// Only the flag changes. No OnEnable or OnDisable is sent, as Unity does when an
			// object is activated or deactivated.
			active = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return Attach(new T());
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in components)
				if (component is T)
					return (T)component;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component component in components)
				if (component is T)
					found.Add((T)component);
			return found.ToArray();
		}

		// The object itself, then its active children, depth first.
		public T GetComponentInChildren<T>() where T : Component
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform.children)
				if (found == null && child.gameObject.activeInHierarchy)
					found = child.gameObject.GetComponentInChildren<T>();
			return found;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>(GetComponents<T>());
			foreach (Transform child in transform.children)
				if (child.gameObject.activeInHierarchy)
					found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		public T GetComponentInParent<T>() where T : Component
		{
			T found = GetComponent<T>();
			for (Transform at = transform.parent; found == null && at != null; at = at.parent)
				found = at.gameObject.GetComponent<T>();
			return found;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		// Calls the method of that name, public or not, on every MonoBehaviour of the object.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component component in components.ToArray())
				if (component is MonoBehaviour)
					Engine.Call((MonoBehaviour)component, methodName, value);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject found in Engine.Live())
				if (found.name == name)
					return found;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An unknown tag just finds nothing here, unlike Unity, which throws when the tag is
			// not defined.
			return Engine.Live().FindAll(found => found.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }

		internal virtual Component Copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled { get { return on; } set { on = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.started = false;
			return copy;
		}
	}

	// Position and rotation are kept relative to the parent, so children follow it.
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform up;
		Vector3 offset;
		Quaternion turn = Quaternion.identity;

		public Vector3 localScale { get; set; }

		public Transform()
		{
			localScale = new Vector3(1, 1, 1);
		}

		public Transform parent
		{
			get { return up; }
			set
			{
				Vector3 keptPosition = position;
				Quaternion keptRotation = rotation;
				if (up != null)
					up.children.Remove(this);
				up = value;
				if (up != null)
					up.children.Add(this);
				position = keptPosition;
				rotation = keptRotation;
			}
		}

		public Vector3 position
		{
			get { return up == null ? offset : up.position + up.rotation * offset; }
			set { offset = up == null ? value : Quaternion.Inverse(up.rotation) * (value - up.position); }
		}

		public Quaternion rotation
		{
			get { return up == null ? turn : up.rotation * turn; }
			set { turn = up == null ? value : Quaternion.Inverse(up.rotation) * value; }
		}

		public Quaternion localRotation { get { return turn; } set { turn = value; } }

		public void LookAt(Transform target)
		{
			Vector3 direction = target.position - position;
			if (direction.magnitude > 0)
				rotation = Quaternion.LookRotation(direction);
		}
	}
}
