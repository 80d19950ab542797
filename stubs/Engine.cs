// Stand-in for the Unity engine: the loaded level and the frame loop. This class is not Unity's
// API: the start and the tests register the level builders and run the frames.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static int? levelToLoad;
		static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
		static readonly List<GameObject> doomed = new List<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		static float physicsTime;

		// Every object of the loaded level, active or not.
		public static IEnumerable<GameObject> Objects { get { return scene; } }

		public static void Register(int level, Action build)
		{
			builders[level] = build;
		}

		// Replaces the scene with the level that the builder registered for it makes.
		public static void Load(int level)
		{
			scene = new List<GameObject>();
			doomed.Clear();
			touching.Clear();
			levelToLoad = null;
			Console.WriteLine("level " + level);
			builders[level]();
		}

		// An object that the level keeps out of the scene, to be copied by Object.Instantiate.
		public static GameObject Prefab(string name)
		{
			GameObject prefab = new GameObject(name);
			scene.Remove(prefab);
			return prefab;
		}

		// Runs one frame of the given length with the given keys pressed in it: the physics steps that
		// its time completes, then Update.
		public static void Frame(float deltaTime, params KeyCode[] keys)
		{
			Time.deltaTime = deltaTime;
			Input.pressed = new HashSet<KeyCode>(keys);
			StartNew();
			for (physicsTime += deltaTime; physicsTime >= Time.fixedDeltaTime; physicsTime -= Time.fixedDeltaTime)
			{
				Send("FixedUpdate");
				Triggers();
			}
			StartNew();
			Send("Update");
			foreach (NavMeshAgent agent in Live<NavMeshAgent>())
				agent.Move(deltaTime);
			foreach (Rigidbody body in Live<Rigidbody>())
				body.Move(deltaTime);
			foreach (GameObject gone in doomed)
				Remove(gone);
			doomed.Clear();
			Screen.EndFrame();
			if (levelToLoad != null)
				Load(levelToLoad.Value);
		}

		internal static List<GameObject> Live()
		{
			return scene.FindAll(found => found.activeInHierarchy);
		}

		internal static List<T> Live<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject live in Live())
				found.AddRange(live.GetComponents<T>());
			return found;
		}

		internal static void Destroy(GameObject gone)
		{
			doomed.Add(gone);
		}

		static void Remove(GameObject gone)
		{
			scene.Remove(gone);
			if (gone.transform.parent != null)
				gone.transform.parent.children.Remove(gone.transform);
			foreach (Transform child in gone.transform.children.ToArray())
				Remove(child.gameObject);
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour script in Live<MonoBehaviour>())
				if (script.enabled && script.gameObject.activeInHierarchy)
					Call(script, message);
		}

		static void StartNew()
		{
			foreach (MonoBehaviour script in Live<MonoBehaviour>())
				if (script.enabled && !script.started)
				{
					script.started = true;
					Call(script, "Start");
				}
		}

		// Enter the first frame that a trigger and another collider overlap, Stay while they do,
		// Exit when they part, sent to both sides.
		static void Triggers()
		{
			List<Collider> colliders = Live<Collider>().FindAll(collider => collider.enabled);
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if ((colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].Overlaps(colliders[j]))
						now.Add(Tuple.Create(colliders[i], colliders[j]));
			foreach (Tuple<Collider, Collider> pair in now)
				Tell(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (Tuple<Collider, Collider> pair in touching)
				if (!now.Contains(pair))
					Tell(pair, "OnTriggerExit");
			touching = now;
		}

		static void Tell(Tuple<Collider, Collider> pair, string message)
		{
			pair.Item1.gameObject.SendMessage(message, pair.Item2);
			pair.Item2.gameObject.SendMessage(message, pair.Item1);
		}

		// Finds a script's method by name, public or private, as Unity does.
		internal static void Call(MonoBehaviour script, string name, object value = null)
		{
			(Type, string) key = (script.GetType(), name);
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
				methods[key] = method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return;
			try
			{
				method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException failure)
			{
				ExceptionDispatchInfo.Capture(failure.InnerException).Throw();
			}
		}
	}
}
