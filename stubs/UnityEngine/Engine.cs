// Stands in for the Unity player loop behind UnityEngine: scenes, lifecycle messages, frames, coroutines, invokes, destroys (entry points for host and tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		sealed class Messages
		{
			internal MethodInfo awake, start, update, onEnable, onDisable, onDestroy, pause, quit;
		}

		sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double due;
			internal int frame;
		}

		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<GameObject> assets = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<Type, Messages> messages = new Dictionary<Type, Messages>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static int frame;
		internal static string pendingLevel;
		static bool inCoroutinePass;
		const double Epsilon = 1e-5;

		public static string CurrentScene { get; private set; }
		public static bool Building { get; set; }
		public static bool QuitRequested { get; internal set; }
		// From OnApplicationPause(true) to OnApplicationPause(false) the app is in the background: no frame runs.
		public static bool Paused { get; private set; }
		public static List<string> Printed { get; } = new List<string>();
		// Exceptions thrown by game code inside messages, coroutines and invokes (logged to stderr and kept going, as Unity does).
		public static List<Exception> Exceptions { get; } = new List<Exception>();

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void LoadLevel(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) throw new ArgumentException("Scene not registered: " + name);
			foreach (GameObject root in roots.ToArray()) DestroyNow(root);
			destroyQueue.RemoveAll(o => o.destroyed);
			CurrentScene = name;
			bool was = Building;
			Building = true;
			try { build(); }
			finally { Building = was; }
			foreach (GameObject root in roots.ToArray())
			{
				if (root.Live && root.activeInHierarchy) Activate(root);
			}
		}

		public static void Step(float dt)
		{
			if (Paused) return;
			frame++;
			Time.deltaTime = dt;
			Time.now += dt;
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject root in roots)
			{
				if (root.active) Collect(root, list);
			}
			foreach (MonoBehaviour mb in list)
			{
				if (mb.started || !Eligible(mb)) continue;
				mb.started = true;
				IEnumerator routine = Call(mb, M(mb).start, null) as IEnumerator;
				if (routine != null) StartCoroutine(mb, routine, null);
			}
			// Only Start and Update are sent here; FixedUpdate, LateUpdate and OnGUI, which Unity
			// also calls each frame, never run.
			foreach (MonoBehaviour mb in list)
			{
				if (mb.started && Eligible(mb)) Call(mb, M(mb).update, null);
			}
			RunCoroutines();
			RunInvokes();
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue) DestroyNow(o);
			}
			try
			{
				if (pendingLevel != null)
				{
					string level = pendingLevel;
					pendingLevel = null;
					if (scenes.ContainsKey(level)) LoadLevel(level);
					else Debug.LogError("Level '" + level + "' couldn't be loaded because it has not been added to the build settings.");
				}
			}
			finally
			{
				Input.EndFrame();
			}
		}

		public static void Reset()
		{
			foreach (GameObject go in roots) Forget(go);
			foreach (GameObject go in assets) Forget(go);
			roots.Clear();
			assets.Clear();
			scenes.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			pendingLevel = null;
			CurrentScene = null;
			Building = false;
			QuitRequested = false;
			Paused = false;
			Printed.Clear();
			Exceptions.Clear();
			frame = 0;
			Time.now = 0;
			Time.deltaTime = 0;
			Input.Clear();
			Resources.Clear();
			Debug.isDebugBuild = true;
			Application.targetFrameRate = -1;
		}

		static void Forget(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform t in go.transform.children) Forget(t.go);
		}

		public static void MakePrefab(GameObject go)
		{
			if (go.Live && go.activeInHierarchy && !Building) Deactivate(go);
			Transform p = go.transform._parent;
			if (!ReferenceEquals(p, null))
			{
				p.children.Remove(go.transform);
				go.transform._parent = null;
			}
			else roots.Remove(go);
			SetAsset(go, true);
			assets.Add(go);
		}

		internal static void SetAsset(GameObject go, bool asset)
		{
			go.asset = asset;
			foreach (Transform t in go.transform.children) SetAsset(t.go, asset);
		}

		public static void ApplicationPause(bool paused)
		{
			object[] args = { paused };
			foreach (MonoBehaviour mb in ActiveBehaviours())
			{
				MethodInfo m = M(mb).pause;
				if (m != null && !mb.destroyed) Call(mb, m, m.GetParameters().Length == 1 ? args : null);
			}
			Paused = paused;
		}

		public static void ApplicationQuit()
		{
			foreach (MonoBehaviour mb in ActiveBehaviours())
			{
				if (!mb.destroyed) Call(mb, M(mb).quit, null);
			}
		}

		public static IEnumerable<GameObject> SceneObjects
		{
			get
			{
				List<GameObject> list = new List<GameObject>();
				foreach (GameObject root in roots) Tree(root, list);
				return list;
			}
		}

		static void Tree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform t in go.transform.children) Tree(t.go, list);
		}

		public static GameObject Find(string nameOrPath)
		{
			// Trimming drops a leading slash, so /a/b also matches a/b under any parent, whereas
			// in Unity a leading slash ties the path to a root object.
			string path = nameOrPath.Trim('/');
			int slash = path.LastIndexOf('/');
			string last = path.Substring(slash + 1);
			GameObject fallback = null;
			foreach (GameObject go in SceneObjects)
			{
				if (go.name != last) continue;
				if (slash >= 0)
				{
					string p = PathOf(go);
					if (p != path && !p.EndsWith("/" + path)) continue;
				}
				if (go.activeInHierarchy) return go;
				// Unlike Unity's GameObject.Find, which returns only active objects, this keeps
				// the first inactive match and returns it when no active one is found.
				if (fallback == null) fallback = go;
			}
			return fallback;
		}

		public static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform._parent; !ReferenceEquals(t, null); t = t._parent) path = t.go.name + "/" + path;
			return path;
		}

		public static void SendToAll(string message)
		{
			foreach (GameObject go in SceneObjects)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour && !c.destroyed) Call(c, FindMethod(c.GetType(), message, 0), null);
				}
			}
		}

		public static void Print(string line)
		{
			Console.Out.WriteLine(line);
			Printed.Add(line);
		}

		public static T Placeholder<T>(string name) where T : Object { return (T)Placeholder(typeof(T), name); }

		internal static Object Placeholder(Type type, string name)
		{
			if (type == typeof(Texture)) type = typeof(Texture2D);
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
			Object o = (Object)Ser.New(type);
			o.name = name;
			return o;
		}

		// ---- lifecycle ----

		static Messages M(MonoBehaviour mb)
		{
			Type t = mb.GetType();
			Messages m;
			if (messages.TryGetValue(t, out m)) return m;
			m = new Messages
			{
				awake = FindMethod(t, "Awake", 0),
				start = FindMethod(t, "Start", 0),
				update = FindMethod(t, "Update", 0),
				onEnable = FindMethod(t, "OnEnable", 0),
				onDisable = FindMethod(t, "OnDisable", 0),
				onDestroy = FindMethod(t, "OnDestroy", 0),
				pause = FindMethod(t, "OnApplicationPause", 1) ?? FindMethod(t, "OnApplicationPause", 0),
				quit = FindMethod(t, "OnApplicationQuit", 0),
			};
			messages[t] = m;
			return m;
		}

		// The most-derived method of that name with that many parameters (args -1: none or one), public or not.
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			var key = (type, name, args);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					int n = m.GetParameters().Length;
					if (m.Name == name && !m.IsGenericMethodDefinition && (args < 0 ? n <= 1 : n == args))
					{
						found = m;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		internal static object Call(object target, MethodInfo m, object[] args)
		{
			if (m == null) return null;
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e, m);
			}
			catch (ArgumentException e)
			{
				Report(e, m);
			}
			return null;
		}

		static void Report(Exception e, MethodInfo m)
		{
			Exceptions.Add(e);
			Console.Error.WriteLine("Exception in " + (m == null ? "coroutine" : m.DeclaringType.FullName + "." + m.Name) + ": " + e);
		}

		static bool Eligible(MonoBehaviour mb)
		{
			return !mb.destroyed && mb._enabled && mb.enabledCalled && mb.go.Live && mb.go.activeInHierarchy;
		}

		static void Collect(GameObject go, List<MonoBehaviour> list)
		{
			foreach (Component c in go.components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) list.Add(mb);
			}
			foreach (Transform t in go.transform.children)
			{
				if (t.go.active) Collect(t.go, list);
			}
		}

		static List<MonoBehaviour> ActiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject root in roots)
			{
				if (root.active) Collect(root, list);
			}
			return list;
		}

		// Awake (once) then OnEnable, per component, for an object that is now active in the hierarchy; then its active children.
		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!go.Live || !go.activeInHierarchy) return;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) Activate(mb);
			}
			foreach (Transform t in go.transform.children.ToArray())
			{
				if (t.go.active && t.go.Live && go.activeInHierarchy) Activate(t.go);
			}
		}

		internal static void Activate(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, M(mb).awake, null);
			}
			if (mb._enabled && !mb.enabledCalled && !mb.destroyed && mb.go.Live && mb.go.activeInHierarchy)
			{
				mb.enabledCalled = true;
				Call(mb, M(mb).onEnable, null);
			}
		}

		// OnDisable and coroutine stop for an object no longer active in the hierarchy, and its children.
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				StopCoroutines(mb, null);
				if (mb.enabledCalled)
				{
					mb.enabledCalled = false;
					Call(mb, M(mb).onDisable, null);
				}
			}
			foreach (Transform t in go.transform.children.ToArray())
			{
				if (t.go.active) Deactivate(t.go);
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (Building || mb.destroyed || !mb.awoken || !mb.go.Live || !mb.go.activeInHierarchy) return;
			if (mb._enabled && !mb.enabledCalled)
			{
				mb.enabledCalled = true;
				Call(mb, M(mb).onEnable, null);
			}
			else if (!mb._enabled && mb.enabledCalled)
			{
				mb.enabledCalled = false;
				Call(mb, M(mb).onDisable, null);
			}
		}

		internal static void Send(GameObject go, string name, object value, bool requireReceiver)
		{
			if (!go || !go.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), name, -1);
				if (m == null) continue;
				received = true;
				Call(c, m, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static Object[] FindAll(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in SceneObjects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.components)
				{
					if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
				}
			}
			Array array = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), list.Count);
			for (int i = 0; i < list.Count; i++) array.SetValue(list[i], i);
			return (Object[])array;
		}

		internal static Camera MainCamera()
		{
			foreach (GameObject go in SceneObjects)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					Camera cam = c as Camera;
					// No tag is checked: Unity's Camera.main returns only an enabled camera tagged
					// MainCamera, but here it is the first enabled camera on any active object.
					if (cam != null && !cam.destroyed && cam.enabled) return cam;
				}
			}
			return null;
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object obj)
		{
			if (obj == null || destroyQueue.Contains(obj)) return;
			destroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null) DestroyObject(go);
			else if (c != null) DestroyComponent(c);
			else obj.destroyed = true;
		}

		static void DestroyObject(GameObject go)
		{
			if (go.dying) return;
			go.dying = true;
			if (go.Live)
			{
				if (go.activeInHierarchy) Deactivate(go);
				CallOnDestroy(go);
			}
			Forget(go);
			Transform p = go.transform._parent;
			if (!ReferenceEquals(p, null)) p.children.Remove(go.transform);
			else
			{
				roots.Remove(go);
				assets.Remove(go);
			}
		}

		static void CallOnDestroy(GameObject go)
		{
			go.dying = true;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken && !mb.destroyed) Call(mb, M(mb).onDestroy, null);
			}
			foreach (Transform t in go.transform.children.ToArray()) CallOnDestroy(t.go);
		}

		static void DestroyComponent(Component c)
		{
			if (c is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb, null);
				if (mb.enabledCalled)
				{
					mb.enabledCalled = false;
					Call(mb, M(mb).onDisable, null);
				}
				if (mb.awoken && c.go.Live) Call(mb, M(mb).onDestroy, null);
			}
			c.destroyed = true;
			c.go.components.Remove(c);
		}

		// ---- coroutines and invokes ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
		{
			if (routine == null)
			{
				Debug.LogError("Coroutine couldn't be started: the routine is null.");
				return null;
			}
			if (mb.destroyed || !mb.go.Live || !mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = mb, routine = routine, method = method };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			if (c.done) return;
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e, null);
				more = false;
			}
			if (c.done) return;
			if (!more)
			{
				Finish(c);
				return;
			}
			c.frame = frame;
			c.resumeAt = 0;
			c.child = null;
			object y = c.routine.Current;
			WaitForSeconds wait = y as WaitForSeconds;
			Coroutine child = y as Coroutine;
			// Any other yielded value, WaitForEndOfFrame included, resumes on the next Step,
			// whereas Unity resumes WaitForEndOfFrame at the end of the current frame.
			if (wait != null) c.resumeAt = Time.now + wait.seconds;
			else if (y is IEnumerator) child = StartCoroutine(c.owner, (IEnumerator)y, null);
			if (child != null)
			{
				c.child = child;
				if (!child.done) child.waiter = c;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			Coroutine w = c.waiter;
			c.waiter = null;
			if (w != null && inCoroutinePass && !w.done && w.child == c && !w.owner.destroyed) Advance(w);
		}

		static void RunCoroutines()
		{
			inCoroutinePass = true;
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed)
				{
					c.done = true;
					continue;
				}
				if (frame > c.frame && (c.child != null ? c.child.done : Time.now + Epsilon >= c.resumeAt)) Advance(c);
			}
			inCoroutinePass = false;
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour mb, string method)
		{
			foreach (Coroutine c in coroutines)
			{
				if (ReferenceEquals(c.owner, mb) && (method == null || c.method == method)) c.done = true;
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float time)
		{
			invokes.Add(new Invocation { owner = mb, method = method, due = Time.now + time, frame = frame });
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.owner.destroyed)
				{
					invokes.Remove(i);
					continue;
				}
				if (frame <= i.frame || Time.now + Epsilon < i.due) continue;
				invokes.Remove(i);
				MethodInfo m = FindMethod(i.owner.GetType(), i.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Call(i.owner, m, null);
			}
		}
	}
}
