// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Transform,
// MonoBehaviour), its messages and coroutines. Plain: no rotation, no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class SerializeField : Attribute { }

	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object o)
		{
			if (!(o is null)) Scene.pendingDestroy.Add(o);
		}
		public static void DestroyImmediate(Object o) { Scene.DestroyNow(o); }
		public static T FindObjectOfType<T>() where T : class { return FindObjectOfType(typeof(T)) as T; }
		public static Object FindObjectOfType(Type t)
		{
			foreach (GameObject go in Scene.all.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (t.IsInstanceOfType(c)) return c;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool active = true;
		/// <summary>
		/// This stub accepts any string as a tag, unlike Unity, which throws when a tag not defined
		/// in the tag manager is set.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
			Scene.all.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (!Scene.loading && was != activeInHierarchy) Scene.ActivationChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb)
			{
				Scene.behaviours.Add(mb);
				if (!Scene.loading && activeInHierarchy) Scene.Wake(mb);
			}
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed); }
		public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() where T : class { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list, bool inactive) where T : class
		{
			if (!inactive && !go.activeInHierarchy) return;
			list.AddRange(go.components.Where(c => !c.destroyed).OfType<T>());
			foreach (Transform child in go.transform.children) Collect(child.gameObject, list, inactive);
		}

		public bool CompareTag(string t) { return tag == t; }

		/// <summary>
		/// This stub matches only whole names. Unity's GameObject.Find also accepts a path with
		/// slashes and walks the hierarchy along it.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Scene.all.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}
		public static GameObject[] FindGameObjectsWithTag(string t)
		{
			return Scene.all.Where(g => g.activeInHierarchy && g.tag == t).ToArray();
		}

		/// <summary>
		/// A method name that no component has is silently ignored in this stub, whereas Unity's
		/// SendMessage by default logs an error when nothing receives the message.
		/// </summary>
		public void SendMessage(string method, object arg = null)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb) Scene.Call(mb, method, arg == null ? new object[0] : new[] { arg });
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : class { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string method, object arg = null) { go.SendMessage(method, arg); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 world = position, scale = lossyScale;
			if (!(parentTransform is null)) parentTransform.children.Remove(this);
			parentTransform = p;
			if (!(p is null)) p.children.Add(this);
			if (worldPositionStays)
			{
				localScale = p is null ? scale : Div(scale, p.lossyScale);
				position = world;
			}
		}

		public void SetAsFirstSibling() { if (!(parentTransform is null)) { parentTransform.children.Remove(this); parentTransform.children.Insert(0, this); } }
		public void SetAsLastSibling() { if (!(parentTransform is null)) { parentTransform.children.Remove(this); parentTransform.children.Add(this); } }
		public int GetSiblingIndex() { return parentTransform is null ? 0 : parentTransform.children.IndexOf(this); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
				if (t is null) return null;
			}
			return t;
		}

		public Vector3 lossyScale { get { return parentTransform is null ? localScale : Mul(parentTransform.lossyScale, localScale); } }
		public Vector3 position
		{
			get { return parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = localPosition + Mul(localScale, p);
			return parentTransform is null ? inParent : parentTransform.TransformPoint(inParent);
		}
		public Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 inParent = parentTransform is null ? w : parentTransform.InverseTransformPoint(w);
			return Div(inParent - localPosition, localScale);
		}

		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z)); }
		static float D(float a, float b) { return b == 0 ? a : a / b; }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && mb.awake && go.activeInHierarchy && !Scene.loading)
					Scene.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;

		/// <summary>
		/// This stub starts the coroutine even on an inactive object. Unity refuses to start a
		/// coroutine on an inactive game object and logs an error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this };
			co.stack.Push(routine);
			Scene.coroutines.Add(co);
			co.Advance();
			return co;
		}
		public void StopAllCoroutines() { Scene.coroutines.RemoveAll(c => c.owner == this); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal int resumeFrame;
		internal float resumeTime;
		internal bool done;

		internal bool Ready()
		{
			if (waitingOn is WWW www) { www.WaitDone(); return Time.frameCount >= resumeFrame; }
			if (waitingOn is Coroutine other) return other.done;
			if (waitingOn is WaitForSeconds) return Time.frameCount >= resumeFrame && Time.time >= resumeTime - 1e-4f;
			return Time.frameCount >= resumeFrame;
		}

		internal void Advance()
		{
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); done = true; return; }
				if (!moved) { stack.Pop(); continue; }
				object current = top.Current;
				if (current is IEnumerator nested) { stack.Push(nested); continue; }
				waitingOn = current;
				resumeFrame = Time.frameCount + 1;
				if (current is WaitForSeconds w) resumeTime = Time.time + w.seconds;
				return;
			}
			done = true;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}
	}

	/// <summary>The scene's objects and the calls that Unity makes on them.</summary>
	internal static class Scene
	{
		internal static bool loading = true;
		internal static List<GameObject> all = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> pendingDestroy = new List<Object>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Method(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
			for (Type x = t; x != null && m == null; x = x.BaseType)
				m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == name);
			return methods[(t, name)] = m;
		}

		internal static void Call(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null || mb.destroyed) return;
			try
			{
				object[] callArgs = m.GetParameters().Length == 0 ? new object[0] : args;
				object result = m.Invoke(mb, callArgs);
				if (result is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awake) { mb.awake = true; Call(mb, "Awake"); }
			if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (nowActive) { if (go.activeInHierarchy) Wake(mb); }
				else
				{
					if (mb.awake && mb.enabled) Call(mb, "OnDisable");
					coroutines.RemoveAll(co => co.owner == mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, nowActive);
		}

		/// <summary>As when Unity loads a scene: every Awake, then every OnEnable.</summary>
		internal static void Load()
		{
			loading = false;
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.gameObject.activeInHierarchy && !mb.awake) { mb.awake = true; Call(mb, "Awake"); }
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.awake && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static IEnumerable<MonoBehaviour> Running()
		{
			return behaviours.ToArray().Where(mb => !mb.destroyed && mb.awake && mb.enabled && mb.gameObject.activeInHierarchy);
		}

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			if (o is GameObject go)
			{
				if (go.activeInHierarchy) ActivationChanged(go, false);
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				go.transform.parent?.children.Remove(go.transform);
				foreach (Component c in go.components) c.destroyed = true;
				all.Remove(go);
				behaviours.RemoveAll(b => b.gameObject == go);
			}
			else if (o is Component c)
			{
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour mb) { behaviours.Remove(mb); coroutines.RemoveAll(co => co.owner == mb); }
			}
			o.destroyed = true;
		}
	}
}
