// Stand-in for the Unity engine (not rebuilt): objects, components, the scripts' lifecycle and the
// player loop, with Unity's own semantics as far as the game's scripts rely on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideAndDontSave = 61 }

	public class Object
	{
		internal static int counter;
		internal int id = ++counter;
		internal bool destroyed;
		public string name = "";
		public HideFlags hideFlags;

		/// <summary>
		/// Gives the bare name here, while Unity's ToString gives the name followed by the type in
		/// parentheses.
		/// </summary>
		public override string ToString() { return name; }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && destroyed); }
		public override int GetHashCode() { return id; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj is null) return;
			if (t <= 0f) Engine.destroyQueue.Add(obj);
			else Engine.invokes.Add(new Engine.Invoke { at = Time.time + t, action = () => Engine.destroyQueue.Add(obj) });
		}
	}


	public class GameObject : Object
	{
		internal Transform tr;
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			tr = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			tr.gameObject = this;
			components.Add(tr);
			Engine.objects.Add(this);
			foreach (var t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			bool now = activeInHierarchy;
			if (was && !now) Engine.OnDeactivated(this);
			if (!was && now) Engine.OnActivated(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.Register(mb);
			return c;
		}

		public T GetComponent<T>() where T : class { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed); }
		public T[] GetComponents<T>() where T : class { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() where T : class { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			var list = new List<T>();
			Collect(tr, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, bool inactive, List<T> list) where T : class
		{
			if (!inactive && !t.gameObject.activeInHierarchy) return;
			foreach (var c in t.gameObject.components) if (c is T x && !c.destroyed) list.Add(x);
			foreach (var ch in t.children) Collect(ch, inactive, list);
		}

		public void SendMessage(string method) { SendMessage(method, null, false); }
		public void SendMessage(string method, object value) { SendMessage(method, value, true); }
		void SendMessage(string method, object value, bool hasArg)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
					received |= Engine.Call(mb, method, hasArg ? new[] { value } : null, true);
			if (!received)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			// Only the text after the last slash is kept here, so any active object with that name
			// matches wherever it sits, while Unity's Find walks the path through the hierarchy.
			if (name.Contains("/")) name = name.Substring(name.LastIndexOf('/') + 1);
			return Engine.objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
		}
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(g => !g.destroyed && g.tag == tag && g.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.tr; } }
		public new string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		public Component GetComponent(Type t) { return go.GetComponent(t); }
		public T[] GetComponents<T>() where T : class { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string method) { go.SendMessage(method); }
		public void SendMessage(string method, object value) { go.SendMessage(method, value); }
		/// <summary>After Instantiate copied the fields: a copy shares assets, never the original's own instances.</summary>
		internal virtual void OnCopied() { }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && go.activeInHierarchy && mb.awoken)
					Engine.Call(mb, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waiting;
		internal float resumeAt;
		internal bool done;
	}
	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public class WaitForEndOfFrame : YieldInstruction { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string method) { return StartCoroutine(method, null); }
		public Coroutine StartCoroutine(string method, object value)
		{
			var m = Engine.FindMethod(GetType(), method, value != null ? 1 : 0) ?? Engine.FindMethod(GetType(), method, 1 - (value != null ? 1 : 0));
			if (m == null) { Debug.LogError("Coroutine '" + method + "' couldn't be started!"); return null; }
			var args = m.GetParameters().Length == 1 ? new[] { value } : null;
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, args), method);
		}
		public void StopCoroutine(string method) { foreach (var c in Engine.coroutines.Where(c => c.owner == this && c.method == method)) c.done = true; }
		public void StopCoroutine(Coroutine c) { if (c != null) c.done = true; }
		public void Invoke(string method, float time) { Engine.invokes.Add(new Engine.Invoke { at = Time.time + time, owner = this, method = method }); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string method) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == method); }
		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>Host-facing side of the engine stand-in: scenes, the player loop, touches, contacts.</summary>
	public static class Engine
	{
		public class Invoke { public float at; public MonoBehaviour owner; public string method; public Action action; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invoke> invokes = new List<Invoke>();
		internal static List<Object> destroyQueue = new List<Object>();
		static List<Action> nextFrame = new List<Action>();
		static bool loading;
		static int pendingLevel = -1;
		static float fixedTime;
		public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		public static int loadedLevel = -1, loadCount;
		/// <summary>Every object of the loaded scene, active or not.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToArray(); } }
		/// <summary>Called once a frame after the scripts' Update (the tween library's update).</summary>
		public static event Action onUpdate;
		/// <summary>Called when a scene is unloaded.</summary>
		public static event Action onUnload;

		/// <summary>Runs an action at the start of the next frame, the way a device's services answer.</summary>
		public static void Post(Action a) { nextFrame.Add(a); }

		public static void LoadScene(int index)
		{
			foreach (var g in objects.ToArray()) DestroyNow(g);
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
			onUnload?.Invoke();
			loading = true;
			try { scenes[index](); } finally { loading = false; }
			loadedLevel = index;
			loadCount++;
			foreach (var mb in behaviours.ToArray())
				if (mb.go.activeInHierarchy) Awake(mb);
		}
		internal static void RequestLoad(int index) { pendingLevel = index; }

		/// <summary>Builds an asset (a prefab): an object tree outside every scene, found by no lookup, copied by Instantiate.</summary>
		public static GameObject Asset(Func<GameObject> build)
		{
			bool was = loading;
			loading = true;
			GameObject g;
			try { g = build(); } finally { loading = was; }
			var tree = new HashSet<GameObject>();
			Mark(g.tr, tree);
			objects.RemoveAll(tree.Contains);
			behaviours.RemoveAll(b => tree.Contains(b.go));
			return g;
		}

		internal static void Register(MonoBehaviour mb)
		{
			behaviours.Add(mb);
			if (!loading && mb.go.activeInHierarchy) Awake(mb);
		}
		static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;

			Call(mb, "Awake", null, false);
			if (mb.isEnabled && mb.go.activeInHierarchy) Call(mb, "OnEnable", null, false);
		}

		internal static void OnActivated(GameObject g)
		{
			if (loading) return;
			foreach (var mb in g.GetComponentsInChildren<MonoBehaviour>())
			{
				if (!mb.awoken) Awake(mb);
				else if (mb.isEnabled) Call(mb, "OnEnable", null, false);
			}
		}
		internal static void OnDeactivated(GameObject g)
		{
			var inactive = new HashSet<GameObject>();
			Mark(g.tr, inactive);
			foreach (var c in coroutines) if (inactive.Contains(c.owner.go)) c.done = true;
			foreach (var mb in behaviours) if (mb.awoken && mb.isEnabled && inactive.Contains(mb.go)) Call(mb, "OnDisable", null, false);
		}
		static void Mark(Transform t, HashSet<GameObject> set) { set.Add(t.gameObject); foreach (var c in t.children) Mark(c, set); }

		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
		internal static MethodInfo FindMethod(Type t, string name, int args)
		{
			if (methodCache.TryGetValue((t, name, args), out var m)) return m;
			for (var tt = t; tt != null && m == null; tt = tt.BaseType)
				m = tt.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
			return methodCache[(t, name, args)] = m;
		}

		/// <summary>Calls a script method by name; an IEnumerator result runs as a coroutine; exceptions are logged like Unity's console.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object[] args, bool anyArity)
		{
			var m = FindMethod(mb.GetType(), name, args?.Length ?? 0);
			if (m == null && anyArity) m = FindMethod(mb.GetType(), name, args == null ? 1 : 0);
			if (m == null) return false;
			var ps = m.GetParameters();
			var a = ps.Length == 0 ? null : (args ?? new object[] { null }).Select((v, i) => Convert(v, ps[i].ParameterType)).ToArray();
			try
			{
				var r = m.Invoke(mb, a);
				if (r is IEnumerator e) StartCoroutine(mb, e, name);
			}
			catch (TargetInvocationException ex) { LogException(ex.InnerException); }
			return true;
		}
		/// <summary>An event's argument as the method takes it: a typed value from text, or the named object's component.</summary>
		static object Convert(object v, Type t)
		{
			if (!(v is string s) || t == typeof(string) || t == typeof(object)) return v;
			if (typeof(Component).IsAssignableFrom(t)) return objects.Where(g => g.name == s).Select(g => g.GetComponent(t)).FirstOrDefault(c => c != null);
			if (t == typeof(GameObject)) return GameObject.Find(s);
			return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
		}
		public static void LogException(Exception ex) { Console.WriteLine("Exception: " + ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace); }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			var c = new Coroutine { owner = owner, method = method };
			if (!owner.go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + owner.go.name + "' is inactive!"); c.done = true; return c; }
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				var top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { LogException(ex); c.done = true; return; }
				if (!more) { c.stack.Pop(); if (c.stack.Count == 0) { c.done = true; return; } continue; }
				var y = top.Current;
				c.waiting = y;
				if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				else if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
				return;
			}
		}
		static bool Ready(Coroutine c)
		{
			switch (c.waiting)
			{
				case WaitForSeconds _: return Time.time >= c.resumeAt - 1e-5f;
				case Coroutine other: return other.done;
				default: return true;
			}
		}

		public static void Frame()
		{
			// Each frame advances time by exactly 1/60 s, whatever the wall clock shows, while
			// Unity's deltaTime follows the real time between frames.
			float dt = 1f / 60f;
			Time.deltaTime = dt;
			Time.time += dt;
			var posted = nextFrame.ToArray(); nextFrame.Clear();
			foreach (var a in posted) Guard(a);
			foreach (var mb in behaviours.ToArray())
				if (!mb.started && mb.awoken && mb.isEnabled && mb.go.activeInHierarchy && !mb.destroyed)
				{ mb.started = true; Call(mb, "Start", null, false); }
			Input.BeginFrame();
			Time.deltaTime = Time.fixedDeltaTime;
			while (fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
			{
				fixedTime += Time.fixedDeltaTime;
				foreach (var mb in Live()) Call(mb, "FixedUpdate", null, false);
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = dt;
			foreach (var mb in Live()) Call(mb, "Update", null, false);
			foreach (var c in coroutines.ToArray()) if (!c.done && c.stack.Count > 0 && Ready(c) && !(c.waiting is WaitForEndOfFrame)) Step(c);
			foreach (var i in invokes.Where(i => i.at <= Time.time + 1e-5f).ToArray())
			{
				invokes.Remove(i);
				if (i.action != null) Guard(i.action);
				else if (!i.owner.destroyed) Call(i.owner, i.method, null, false);
			}
			onUpdate?.Invoke();
			foreach (var mb in Live()) Call(mb, "LateUpdate", null, false);
			GUI.BeginFrame();
			foreach (var mb in Live()) Call(mb, "OnGUI", null, false);
			foreach (var c in coroutines.ToArray()) if (!c.done && c.waiting is WaitForEndOfFrame) Step(c);
			coroutines.RemoveAll(c => c.done);
			foreach (var o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			if (pendingLevel >= 0) { int l = pendingLevel; pendingLevel = -1; LoadScene(l); }
		}
		static void Guard(Action a) { try { a(); } catch (Exception ex) { LogException(ex); } }
		static IEnumerable<MonoBehaviour> Live() { return behaviours.Where(mb => mb.started && mb.isEnabled && !mb.destroyed && mb.go.activeInHierarchy).ToArray(); }


		public static void Quit()
		{
			foreach (var mb in behaviours.ToArray()) if (mb.awoken) Call(mb, "OnApplicationQuit", null, false);
			PlayerPrefs.Save();
		}

		/// <summary>Sends a message to every script on the object (a UI or animation event, a visibility change).</summary>
		public static void Send(GameObject g, string method, object arg)
		{
			foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray()) Call(mb, method, arg == null ? null : new[] { arg }, true);
		}

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			// A Transform handed to Destroy takes its whole game object with it here, while Unity
			// refuses to destroy a Transform and logs an error.
			if (o is GameObject g)
			{
				g.destroyed = true;
				foreach (var ch in g.tr.children.ToArray()) DestroyNow(ch.gameObject);
				foreach (var c in g.components.ToArray()) if (c is Transform) c.destroyed = true; else DestroyNow(c);
				if (g.tr.parent != null) g.tr.parent.children.Remove(g.tr);
				objects.Remove(g);
			}
			else if (o is Transform t) DestroyNow(t.gameObject);
			else if (o is Component c)
			{
				if (c is MonoBehaviour awake && awake.awoken) Call(awake, "OnDestroy", null, false);
				c.destroyed = true;
				c.go.components.Remove(c);
				if (c is MonoBehaviour mb)
				{
					behaviours.Remove(mb);
					foreach (var co in coroutines) if (co.owner == mb) co.done = true;
					invokes.RemoveAll(i => i.owner == mb);
				}
			}
			else o.destroyed = true;
		}

		// Instantiate: a deep copy of the object's tree; serialized (public) fields of scripts are copied,
		// references into the copied tree are re-pointed to the copies.
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (original is Component comp) return ((GameObject)Clone(comp.go, pos, rot)).GetComponent(comp.GetType());
			// Any object other than a game object, component or material comes back as the same
			// instance here, while Unity's Instantiate returns a new copy, for example of a
			// ScriptableObject.
			if (!(original is GameObject src)) return original is Material m ? new Material(m) : original;
			var map = new Dictionary<Object, Object>();
			bool was = loading;
			loading = true;
			GameObject copy;
			try { copy = CopyTree(src.tr, null, map).gameObject; }
			finally { loading = was; }
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			copy.name = src.name + "(Clone)";
			copy.tr.SetParent(null, false);
			copy.tr.localPosition = pos ?? src.tr.position;
			copy.tr.localRotation = rot ?? src.tr.rotation;
			copy.tr.localScale = src.tr.localScale;

			if (!loading && copy.activeInHierarchy) OnActivated(copy);
			return copy;
		}
		static Transform CopyTree(Transform t, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(t.gameObject.name, t is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			g.tag = t.gameObject.tag; g.layer = t.gameObject.layer; g.active = t.gameObject.active;
			map[t.gameObject] = g; map[t] = g.tr;
			g.tr.SetParent(parent, false);
			g.tr.localPosition = t.localPosition; g.tr.localRotation = t.localRotation; g.tr.localScale = t.localScale;
			foreach (var c in t.gameObject.components)
				if (!(c is Transform)) map[c] = g.AddComponent(c.GetType());
			foreach (var ch in t.children) CopyTree(ch, g.tr, map);
			return g.tr;
		}
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engineOwned = !(from is MonoBehaviour);
					// Public fields marked NonSerialized are still copied here, while Unity's
					// serializer skips them.
					if (!engineOwned && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.IsInitOnly) continue;
					// For scripts deep is false, so a List, Dictionary or other class instance
					// stays shared between original and copy, and a cloned array keeps the same
					// non-Object elements. Unity's serializer gives the copy its own lists and
					// serializable objects, and it leaves an unserialized Dictionary at the copy's
					// initial value.
					f.SetValue(to, Remap(f.GetValue(from), map, engineOwned));
				}
			if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
			to.OnCopied();
		}
		static object Remap(object v, Dictionary<Object, Object> map, bool deep)
		{
			if (v is Object o && map.TryGetValue(o, out var m)) return m;
			if (v is Array a && !(v is string))
			{
				var c = (Array)a.Clone();
				for (int i = 0; i < c.Length; i++) c.SetValue(Remap(c.GetValue(i), map, deep), i);
				return c;
			}
			if (deep && v is ICloneable cl && !(v is string)) return cl.Clone();
			if (deep && v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(v.GetType(), v);
			return v;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
}
