// Stand-in for the Unity engine: objects, components, the life cycle of a frame, coroutines and
// scene loading. No Unity runs here; host/ drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Host")]
[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
	/// <summary>The host's side of the stand-in: scenes, frames and what the scripts print.</summary>
	public static class Engine
	{
		public static Action<string> Output = Console.WriteLine;
		public static bool QuitRequested;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		internal static int frame, levelLoadFrame, loadedLevel = -1, pendingLevel = -1;
		internal static bool loading, buildingPrefab;
		internal static System.Random random = new System.Random(1);

		public static IEnumerable<GameObject> Objects { get { return objects; } }

		/// <summary>Drops every object, scene and tween, as a fresh start of the program.</summary>
		public static void Reset()
		{
			foreach (GameObject o in objects.ToArray()) o.Die();
			objects.Clear(); coroutines.Clear(); scenes.Clear(); toDestroy.Clear(); touching.Clear();
			keys.Clear(); lastKeys.Clear();
			frame = levelLoadFrame = 0; loadedLevel = pendingLevel = -1;
			QuitRequested = false;
			random = new System.Random(1);
		}

		public static void AddScene(string name, Action build) { scenes.Add((name, build)); }

		/// <summary>Builds an object outside any scene: never updated nor found, only instantiated.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			buildingPrefab = true;
			try { return build(); } finally { buildingPrefab = false; }
		}

		public static void Frame(IEnumerable<KeyCode> held)
		{
			lastKeys = keys;
			keys = new HashSet<KeyCode>(held);
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started && b.isActiveAndEnabled))
			{
				b.started = true;
				object result = b.Send("Start");
				if (result is IEnumerator routine) b.StartCoroutine(routine);
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) if (b.isActiveAndEnabled) b.Send("Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (!c.done && c.Due) c.Step();
			}
			coroutines.RemoveAll(c => c.done);
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) if (b.isActiveAndEnabled) b.Send("LateUpdate");
			Physics();
			foreach (Object o in toDestroy.ToArray()) o.Die();
			toDestroy.Clear();
			if (pendingLevel >= 0) Load();
			frame++;
		}

		static MonoBehaviour[] Behaviours()
		{
			return objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray()).ToArray();
		}

		static void Physics()
		{
			// Only gravity and velocity move bodies here. Nothing stops a body at a solid
			// collider, unlike Unity's 2D physics, which resolves contacts between colliders that
			// are not triggers.
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>().Where(b => !b.isKinematic))
			{
				body.velocity.y += -9.81f * body.gravityScale * Time.deltaTime;
				body.transform.position += body.velocity * Time.deltaTime;
				body.rotation += body.angularVelocity * Time.deltaTime;
			}
			Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
			touching.RemoveWhere(p => !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2) || !p.Item1.bounds.Overlaps(p.Item2.bounds));
			for (int i = 0; i < colliders.Length; i++)
			{
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					// Only OnTriggerEnter2D is sent, once per overlap until that overlap ends.
					// Unity also sends OnTriggerStay2D and OnTriggerExit2D, which scripts here
					// never receive.
					if (!(a.isTrigger || b.isTrigger) || !(a.Body() || b.Body()) || !a.bounds.Overlaps(b.bounds) || !touching.Add((a, b))) continue;
					a.gameObject.SendTrigger(b);
					b.gameObject.SendTrigger(a);
				}
			}
		}

		static void Load()
		{
			int index = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject o in objects.Where(o => !o.transform.root.gameObject.keep).ToArray()) o.Die();
			loadedLevel = index;
			levelLoadFrame = frame + 1;
			Output("Loaded scene " + index + " \"" + scenes[index].name + "\"");
			int first = objects.Count;
			loading = true;
			try { scenes[index].build(); } finally { loading = false; }
			foreach (GameObject o in objects.Skip(first).ToArray()) o.Awaken();
		}

		internal static void Log(Exception e)
		{
			Output("Exception: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
		}
	}

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Only a Material or a GameObject can be cloned here, and a Component argument fails the
		/// cast and throws. Unity instead clones the component's whole object and returns the
		/// matching component.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			if (original is Material material) return new Material(material);
			GameObject copy = ((GameObject)original).Copy(null);
			copy.Awaken();
			return copy;
		}

		public static void Destroy(Object o) { Engine.toDestroy.Add(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			((o as Component)?.gameObject ?? (GameObject)o).transform.root.gameObject.keep = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		internal virtual void Die() { destroyed = true; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep, prefab;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			prefab = Engine.buildingPrefab;
			if (!prefab) Engine.objects.Add(this);
			transform = (Transform)Attach(types.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform));
			foreach (Type t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value && !Engine.loading) Awaken();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		Component AddComponent(Type type)
		{
			Component c = Attach(type);
			if (!Engine.loading && !prefab && activeInHierarchy) c.Awaken();
			return c;
		}

		Component Attach(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>()
		{
			if (!activeSelf) return new T[0];
			return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null here, unlike Unity, which throws.
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}

		internal void SendTrigger(Collider2D other)
		{
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
			{
				if (b.Send("OnTriggerEnter2D", other) is IEnumerator routine) b.StartCoroutine(routine);
			}
		}

		internal void Awaken()
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray()) c.Awaken();
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Awaken();
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			copy.transform.SetParent(parent);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components.Where(c => !(c is Transform)))
			{
				Component clone = copy.Attach(c.GetType());
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						// Every instance field without NonSerialized is copied, private ones
						// included, and object fields keep the same reference. Unity copies only
						// serialized fields, takes private ones only with SerializeField, and
						// deep-copies serializable plain classes.
						if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(clone, f.GetValue(c));
					}
				}
			}
			foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
			return copy;
		}

		internal override void Die()
		{
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Die();
			foreach (Component c in components) c.destroyed = true;
			transform.SetParent(null);
			Engine.objects.Remove(this);
			base.Die();
		}
	}

	public class Component : Object
	{
		internal bool awoken;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		internal void Awaken()
		{
			if (awoken) return;
			awoken = true;
			(this as MonoBehaviour)?.Send("Awake");
		}

		internal override void Die()
		{
			if (!(this is Transform)) gameObject.components.Remove(this);
			base.Die();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		[NonSerialized] internal bool started;

		/// <summary>Calls a message by name, private ones too; the parameterless one unless an argument is given.</summary>
		internal object Send(string message, params object[] args)
		{
			if (!messages.TryGetValue((GetType(), message), out MethodInfo method))
			{
				method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
					args.Select(a => a is Collider2D ? typeof(Collider2D) : a.GetType()).ToArray(), null);
				messages[(GetType(), message)] = method;
			}
			try { return method?.Invoke(this, args); }
			catch (Exception e) { Engine.Log(e); return null; }
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine((IEnumerator)Send(methodName)); }

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) routine.done = true;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		float resumeAt;
		int stepFrame;

		/// <summary>Never in the frame of its last step, so a routine started this frame resumes in the next.</summary>
		internal bool Due
		{
			get
			{
				if (stepFrame == Engine.frame) return false;
				object wait = routine.Current;
				if (wait is Coroutine inner) return inner.done;
				return !(wait is WaitForSeconds) || Time.time >= resumeAt - 0.0001f;
			}
		}

		internal void Step()
		{
			stepFrame = Engine.frame;
			try
			{
				if (!routine.MoveNext()) done = true;
				else if (routine.Current is WaitForSeconds wait) resumeAt = Time.time + wait.seconds;
			}
			catch (Exception e) { Engine.Log(e); done = true; }
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Transform parent { get; private set; }

		public Transform root { get { return parent == null ? this : parent.root; } }

		internal Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set
			{
				if (parent == null) { localPosition = value; return; }
				Vector3 scale = parent.lossyScale, offset = value - parent.position;
				localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
			}
		}

		/// <summary>
		/// Transform has no rotation here, so a child position is only scaled and offset by its
		/// parents. Unity also rotates it by the parents' rotation.
		/// </summary>
		public Vector3 TransformPoint(Vector3 point) { return position + Vector3.Scale(lossyScale, point); }

		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			parent?.children.Remove(this);
			parent = newParent;
			parent?.children.Add(this);
			position = world;
		}

		public Transform FindChild(string childName) { return children.FirstOrDefault(c => c.name == childName); }
	}

	public class RectTransform : Transform { }
}
