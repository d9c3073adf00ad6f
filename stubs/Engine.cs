// Stand-in for the Unity engine's object model and frame loop (UnityEngine), not the engine: plain
// objects, components, messages, copies of prefabs and one frame entry that the host calls. There
// is no scene file, renderer or asset system; the host builds its objects in code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum Space { World, Self }

	[AttributeUsage(AttributeTargets.All)]
	public class HideInInspector : Attribute { }

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class Object
	{
		internal bool destroyed;
		internal float destroyAt = -1;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (Dead(a) && Dead(b));
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => base.GetHashCode();
		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;

		public static T Instantiate<T>(T original) where T : Object => Engine.Copy(original, null, Quaternion.identity);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Copy(original, position, rotation);

		/// <summary>Removes the object at the end of the frame, or once t seconds of game time have passed.</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (Dead(obj)) return;
			float due = Time.time + t;
			if (obj.destroyAt < 0 || due < obj.destroyAt) obj.destroyAt = due;
			Engine.pending.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			(target as GameObject ?? ((Component)target).gameObject).kept = true;
		}
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool prefab, kept;
		bool active = true;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform { owner = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;

		public bool activeSelf => active;

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) { active = value; }

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T found) return found;
			return default;
		}

		/// <summary>
		/// Unlike Unity, which runs Awake at once when a component is added to an active object,
		/// this stub leaves Awake and Start to the next Engine.Frame.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { owner = this };
			components.Add(c);
			return c;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Engine.Send(this, methodName, value, false) && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);

		/// <summary>Sends the message to this object and to its active children.</summary>
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Engine.Send(this, methodName, parameter, true) && options == SendMessageOptions.RequireReceiver)
				Debug.Log("BroadcastMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) => Engine.Found().FirstOrDefault(g => g.name == name);

		public static GameObject FindGameObjectWithTag(string tag) => Engine.Found().FirstOrDefault(g => g.tag == tag);

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Found().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject => owner;

		public Transform transform => owner.transform;

		public T GetComponent<T>() => owner.GetComponent<T>();

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => owner.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time) => Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, due = Time.time + time, frame = Engine.frameCount });

		/// <summary>Runs the routine up to its first yield now, and the rest in later frames.</summary>
		public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Timer { owner = this, routine = routine });
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		/// <summary>Setting the parent keeps the world position and rotation. A parent's scale is not applied to its children.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				SetParent(value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParent(Transform value)
		{
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
		}

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public Vector3 forward
		{
			get => rotation * Vector3.forward;
			set => rotation = Quaternion.LookRotation(value);
		}

		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			if (d.magnitude > 0) rotation = Quaternion.LookRotation(d);
		}

		public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation : rotation * translation;

		/// <summary>A child by name, or a descendant by a path such as "a/b"; inactive ones too.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}
	}

	/// <summary>
	/// The engine's part, which the host calls: one frame at a time, a prefab mark, and a fresh empty
	/// world for each test.
	/// </summary>
	public static class Engine
	{
		internal class Timer
		{
			public MonoBehaviour owner;
			public string method;
			public IEnumerator routine;
			public float due;
			public int frame;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Timer> timers = new List<Timer>();
		internal static List<Object> pending = new List<Object>();
		internal static int frameCount;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// One frame of the given real seconds: Awake for new objects, Start before a first Update,
		/// Update, due Invoke calls and coroutines, then the destroyed objects are removed.
		/// </summary>
		public static void Frame(float seconds)
		{
			frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			// Only Awake, Start, Update and the targets of Invoke or coroutines are ever called
			// here. Unlike Unity, no OnEnable, OnDisable, LateUpdate, FixedUpdate or OnDestroy
			// runs, and SetActive or enabled only change a flag.
			foreach (var b in Behaviours())
				if (!b.awoken && b.gameObject.activeInHierarchy) Awake(b);
			foreach (var b in Behaviours())
				if (b.awoken && !b.started && Runs(b))
				{
					b.started = true;
					Call(b, "Start", null);
				}
			foreach (var b in Behaviours())
				if (b.started && Runs(b)) Call(b, "Update", null);
			foreach (var t in timers.ToArray())
			{
				if (t.owner.destroyed || !t.owner.gameObject.activeInHierarchy && t.routine != null)
					timers.Remove(t);
				else if (t.frame < frameCount && t.due <= Time.time && !(t.routine?.Current is WWW www && !www.isDone))
				{
					timers.Remove(t);
					if (t.routine == null) Call(t.owner, t.method, null);
					else Step(t);
				}
			}
			foreach (var o in pending.ToArray())
				if (o.destroyAt <= Time.time)
				{
					pending.Remove(o);
					Remove(o);
				}
		}

		/// <summary>Marks a host-built object as a prefab: outside the scene, only ever copied.</summary>
		public static GameObject Prefab(GameObject prefab)
		{
			prefab.prefab = true;
			return prefab;
		}

		/// <summary>Starts again from an empty scene: objects, timers, time, prefs and records.</summary>
		public static void Reset()
		{
			foreach (var g in objects.ToArray()) Remove(g);
			timers.Clear();
			pending.Clear();
			frameCount = 0;
			Time.time = Time.deltaTime = 0f;
			Time.timeScale = 1f;
			PlayerPrefs.values.Clear();
			Application.openedURLs.Clear();
			Application.loadedLevelName = null;
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		}

		/// <summary>Objects of the scene: not prefabs and not destroyed.</summary>
		internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && !Root(g).prefab).ToList();

		internal static IEnumerable<GameObject> Found() => Live().Where(g => g.activeInHierarchy);

		static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);

		static List<MonoBehaviour> Behaviours() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		static bool Runs(MonoBehaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

		static void Awake(MonoBehaviour b)
		{
			b.awoken = true;
			Call(b, "Awake", null);
		}

		internal static void Step(Timer t)
		{
			if (!t.routine.MoveNext()) return;
			t.frame = frameCount;
			// Any yielded value other than WaitForSeconds or an unfinished WWW waits one frame, a
			// nested IEnumerator included. Unity runs a yielded IEnumerator as a nested coroutine
			// and resumes only when it ends.
			t.due = Time.time + (t.routine.Current is WaitForSeconds w ? w.seconds : 0f);
			timers.Add(t);
		}

		internal static void Remove(Object o)
		{
			if (o is Component c)
			{
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			var g = (GameObject)o;
			foreach (var child in g.transform.children.ToArray()) Remove(child.gameObject);
			g.transform.SetParent(null);
			foreach (var each in g.components) each.destroyed = true;
			g.destroyed = true;
			objects.Remove(g);
		}

		internal static void LoadLevel()
		{
			foreach (var g in Live().Where(g => g.transform.parent == null && !g.kept)) Remove(g);
		}

		internal static bool Send(GameObject g, string method, object arg, bool down)
		{
			bool found = false;
			if (Root(g).prefab) return false;
			foreach (var c in g.components.ToArray())
			{
				MethodInfo m = Method(c.GetType(), method);
				if (m == null) continue;
				found = true;
				Call(c, method, arg);
			}
			if (down)
				foreach (var child in g.transform.children.ToArray())
					if (child.gameObject.activeSelf) found |= Send(child.gameObject, method, arg, true);
			return found;
		}

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[(type, name)] = found;
		}

		static void Call(Component c, string method, object arg)
		{
			MethodInfo m = Method(c.GetType(), method);
			if (m == null) return;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				// Unity logs an exception thrown by a script message and goes on with the frame.
				// This stub rethrows it, so the rest of the frame is skipped.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		/// <summary>
		/// Copies an object with its children and its components' public fields; references inside
		/// the copy point at the copy. The copy is a scene object and wakes at once.
		/// </summary>
		internal static T Copy<T>(T original, Vector3? position, Quaternion rotation) where T : Object
		{
			var source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, map);
			// Only public instance fields are copied; unlike Unity, a private field marked
			// SerializeField keeps its default value in the copy.
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform))
					for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
							f.SetValue(pair.Value, Remap(f.GetValue(from), map));
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = position.HasValue ? rotation : source.transform.rotation;
			foreach (var b in map.Values.OfType<MonoBehaviour>().ToList())
				if (b.gameObject.activeInHierarchy) Awake(b);
			return (T)map[original];
		}

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag };
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (var c in source.components.Where(c => !(c is Transform)))
			{
				var made = (Component)Activator.CreateInstance(c.GetType());
				made.owner = copy;
				copy.components.Add(made);
				map[c] = made;
			}
			foreach (var child in source.transform.children)
				Clone(child.gameObject, map).transform.SetParent(copy.transform);
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out var mapped)) return mapped;
			if (!(value is Array a)) return value;
			var copy = (Array)a.Clone();
			for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
			return copy;
		}
	}
}
