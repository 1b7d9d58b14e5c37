// Stand-in for the Unity engine (not available here): the host side that Unity's player runs and
// the scripts never see - the scene list, the frame loop (Start, FixedUpdate and physics, Update,
// Invoke and coroutines on scaled time, OnGUI, end-of-frame destroys and level loads) and the
// scene builders that the Player registers. Not a Unity API; the Player drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		class Timer {
			public double due;
			public int minFrame;
			public long seq;
			public MonoBehaviour owner;
			public string name;
			public float repeat = -1f;
			public Action action;
			public Coroutine coroutine;
			public AsyncOperation waitOp;
		}

		static List<GameObject> objects = new List<GameObject> ();
		static List<Timer> timers = new List<Timer> ();
		static List<Object> destroyQueue = new List<Object> ();
		static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action> ();
		static Dictionary<ValueTuple<Type, string, int>, MethodInfo> methodCache = new Dictionary<ValueTuple<Type, string, int>, MethodInfo> ();
		static int building;
		static long seq;
		static string pendingLevel;
		static AsyncOperation pendingOp;

		internal static double now;

		/// <summary>The scene shown now.</summary>
		public static string LoadedLevel { get; private set; }
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }
		/// <summary>Called after each level load with its name.</summary>
		public static event Action<string> LevelLoaded;

		/// <summary>Forgets everything, so one process can start the game again.</summary>
		public static void Reset () {
			foreach (GameObject go in objects.ToArray ()) { destroyNow (go); }
			objects.Clear ();
			timers.Clear ();
			destroyQueue.Clear ();
			sceneBuilders.Clear ();
			LevelLoaded = null;
			pendingLevel = null;
			pendingOp = null;
			asyncLoads.Clear ();
			LoadedLevel = null;
			QuitRequested = false;
			building = 0;
			now = 0;
			Time.Reset ();
			Input.Reset ();
			GUI.drawn.Clear ();
			Physics2D.Reset ();
		}

		public static void RegisterScene (string name, Action builder) {
			sceneBuilders[name] = builder;
		}

		/// <summary>Loads the first scene at once.</summary>
		public static void Boot (string level) {
			load (level);
		}

		/// <summary>Creates an asset: built like a scene object, never woken, found or updated.</summary>
		public static GameObject Prefab (GameObject go) {
			markAsset (go);
			return go;
		}

		static void markAsset (GameObject go) {
			go.isAsset = true;
			objects.Remove (go);
			foreach (Transform c in go.transform.children) { markAsset (c.gameObject); }
		}

		internal static void Register (GameObject go) {
			objects.Add (go);
		}

		/// <summary>Active and pending scene objects in creation order.</summary>
		internal static List<GameObject> Scene () {
			return objects;
		}

		public static IEnumerable<GameObject> SceneObjects () {
			return objects.ToArray ();
		}

		internal static void ComponentAdded (Component c) {
			if (building == 0 && !c.go.isAsset && c.go.activeInHierarchy) { wake (c); }
		}

		internal static void ActiveChanged (GameObject go, bool active) {
			if (!active) {
				foreach (GameObject g in hierarchy (go)) {
					timers.RemoveAll (t => t.coroutine != null && !ReferenceEquals (t.owner, null) && ReferenceEquals (t.owner.go, g));
				}
				return;
			}
			if (building > 0 || go.isAsset) { return; }
			foreach (GameObject g in hierarchy (go)) {
				if (!g.activeInHierarchy) { continue; }
				foreach (Component c in g.components.ToArray ()) { wake (c); }
			}
		}

		static List<GameObject> hierarchy (GameObject go) {
			List<GameObject> list = new List<GameObject> { go };
			foreach (Transform c in go.transform.children.ToArray ()) { list.AddRange (hierarchy (c.gameObject)); }
			return list;
		}

		static void wake (Component c) {
			if (c.awoken || c.destroyed) { return; }
			c.awoken = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) {
				c.Woken ();
				return;
			}
			// Only Awake is sent; OnEnable, which Unity sends right after Awake, is never called
			// by this engine.
			Call (mb, "Awake", null, false);
		}

		// ---- messages ----

		static MethodInfo find (Type type, string name, int args) {
			ValueTuple<Type, string, int> key = ValueTuple.Create (type, name, args);
			MethodInfo found;
			if (methodCache.TryGetValue (key, out found)) { return found; }
			for (Type t = type; t != null && t != typeof (MonoBehaviour) && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters ().Length == args) { found = m; break; }
				}
			}
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls a method by name, with the value when it takes one. Exceptions are logged,
		/// as Unity does, and the frame goes on.</summary>
		internal static object Call (MonoBehaviour target, string name, object value, bool withValueOnly) {
			MethodInfo m = null;
			object[] args = new object[0];
			if (value != null || withValueOnly) {
				m = find (target.GetType (), name, 1);
				if (m != null) { args = new object[] { value }; }
			}
			if (m == null) {
				m = find (target.GetType (), name, 0);
				args = new object[0];
			}
			if (m == null) { return null; }
			try {
				return m.Invoke (target, args);
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException.GetType ().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
				return null;
			}
		}

		static bool has (MonoBehaviour mb, string name) {
			return find (mb.GetType (), name, 0) != null || find (mb.GetType (), name, 1) != null;
		}

		static IEnumerable<MonoBehaviour> live () {
			foreach (GameObject go in objects.ToArray ()) {
				if (!go.activeInHierarchy || go.destroyPending) { continue; }
				foreach (Component c in go.components.ToArray ()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.enabled && mb.awoken && !mb.destroyed && !mb.destroyPending) { yield return mb; }
				}
			}
		}

		/// <summary>Sends a message to every active script, as Unity does with OnApplicationPause.</summary>
		public static void Broadcast (string name, object value) {
			foreach (MonoBehaviour mb in live ().ToArray ()) {
				if (has (mb, name)) { Call (mb, name, value, false); }
			}
		}

		// ---- the frame ----

		/// <summary>Runs one frame.</summary>
		public static void Frame () {
			Time.BeginFrame ();
			now += Time.deltaTime;

			StartPending ();
			MonoBehaviour[] running = live ().Where (m => m.started).ToArray ();

			// FixedUpdate and the physics step run exactly once a frame with the frame's
			// deltaTime, and not at all while timeScale is 0.
			if (Time.timeScale > 0f) {
				foreach (MonoBehaviour mb in running) {
					if (isLive (mb) && has (mb, "FixedUpdate")) { Call (mb, "FixedUpdate", null, false); }
				}
				Physics2D.Step (Time.deltaTime);
			}
			foreach (MonoBehaviour mb in running) {
				if (isLive (mb) && has (mb, "Update")) { Call (mb, "Update", null, false); }
			}
			runTimers ();

			GUI.drawn.Clear ();
			// OnGUI is called once a frame, whereas Unity calls it for each GUI event, at least
			// one layout and one repaint pass.
			foreach (MonoBehaviour mb in live ().Where (m => m.started).ToArray ()) {
				if (has (mb, "OnGUI")) { Call (mb, "OnGUI", null, false); }
			}

			endOfFrame ();
			Input.EndFrame ();
		}

		/// <summary>Start, before the first Update of each script (also those created by a Start);
		/// input events such as a button's click come after it, as in Unity's frame.</summary>
		public static void StartPending () {
			bool any = true;
			while (any) {
				any = false;
				foreach (MonoBehaviour mb in live ().ToArray ()) {
					if (mb.started || !mb.enabled || !mb.gameObject.activeInHierarchy || mb.destroyed) { continue; }
					mb.started = true;
					any = true;
					IEnumerator e = Call (mb, "Start", null, false) as IEnumerator;
					if (e != null) { StartCoroutine (mb, e); }
				}
			}
		}

		static bool isLive (MonoBehaviour mb) {
			return !mb.destroyed && !mb.destroyPending && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		// ---- Invoke, coroutines, delayed calls ----

		static void add (Timer t, float delay) {
			t.seq = seq++;
			t.due = now + delay;
			t.minFrame = Time.frameCount + 1;
			timers.Add (t);
		}

		/// <summary>Calls the action after delay seconds of scaled time.</summary>
		internal static void After (float delay, MonoBehaviour owner, Action action) {
			add (new Timer { owner = owner, action = action }, delay);
		}

		internal static void AddInvoke (MonoBehaviour mb, string name, float time, float repeat) {
			add (new Timer { owner = mb, name = name, repeat = repeat, action = () => Call (mb, name, null, false) }, time);
		}

		internal static void CancelInvoke (MonoBehaviour mb, string name) {
			timers.RemoveAll (t => ReferenceEquals (t.owner, mb) && t.coroutine == null && t.name != null && (name == null || t.name == name));
		}

		internal static Coroutine StartCoroutine (MonoBehaviour mb, IEnumerator routine) {
			Coroutine co = new Coroutine { routine = routine, owner = mb };
			step (co);
			return co;
		}

		static void step (Coroutine co) {
			bool more;
			try {
				more = co.routine.MoveNext ();
			} catch (Exception e) {
				Debug.LogError (e.GetType ().Name + ": " + e.Message + "\n" + e.StackTrace);
				more = false;
			}
			if (!more) { return; }
			object y = co.routine.Current;
			Timer t = new Timer { owner = co.owner, coroutine = co };
			WaitForSeconds w = y as WaitForSeconds;
			t.waitOp = y as AsyncOperation;
			// Only WaitForSeconds and AsyncOperation are waited on; any other yielded value, a
			// Coroutine included, resumes on the next frame's timer pass, where Unity waits for
			// that coroutine to finish.
			add (t, w != null ? w.seconds : 0f);
		}

		static void runTimers () {
			List<Timer> due = timers.Where (t => t.minFrame <= Time.frameCount && t.due <= now + 1e-6
				&& (t.waitOp == null || t.waitOp.isDone)).OrderBy (t => t.due).ThenBy (t => t.seq).ToList ();
			foreach (Timer t in due) {
				if (!timers.Remove (t)) { continue; }
				if (t.owner != null && t.owner.destroyed) { continue; }
				if (t.coroutine != null) {
					if (t.owner.gameObject.activeInHierarchy) { step (t.coroutine); }
					continue;
				}
				if (t.repeat >= 0f) {
					Timer again = new Timer { owner = t.owner, name = t.name, repeat = t.repeat, action = t.action };
					add (again, Math.Max (t.repeat, 0.0001f));
				}
				t.action ();
			}
		}

		// ---- destroy ----

		internal static void Destroy (Object obj, float t) {
			if (obj == null) { return; }
			GameObject go = obj as GameObject;
			if (t > 0f) {
				add (new Timer { action = () => Destroy (obj, 0f) }, t);
				return;
			}
			obj.destroyPending = true;
			if (go != null) {
				foreach (GameObject g in hierarchy (go)) { g.destroyPending = true; }
			}
			destroyQueue.Add (obj);
		}

		static List<KeyValuePair<AsyncOperation, string>> asyncLoads = new List<KeyValuePair<AsyncOperation, string>> ();

		internal static void LoadLevelAsync (string name, AsyncOperation op) {
			asyncLoads.Add (new KeyValuePair<AsyncOperation, string> (op, name));
		}

		static void endOfFrame () {
			foreach (KeyValuePair<AsyncOperation, string> kv in asyncLoads.ToArray ()) {
				if (Time.frameCount - kv.Key.startFrame >= kv.Key.frames) {
					asyncLoads.Remove (kv);
					LoadLevel (kv.Value, kv.Key);
				}
			}
			while (destroyQueue.Count > 0) {
				Object[] batch = destroyQueue.ToArray ();
				destroyQueue.Clear ();
				foreach (Object o in batch) { destroyNow (o); }
			}
			if (pendingLevel != null) {
				string level = pendingLevel;
				AsyncOperation op = pendingOp;
				pendingLevel = null;
				pendingOp = null;
				load (level);
				if (op != null) { op.isDone = true; }
			}
		}

		static void destroyNow (Object obj) {
			if (obj.destroyed) { return; }
			GameObject go = obj as GameObject;
			if (go != null) {
				foreach (Transform c in go.transform.children.ToArray ()) { destroyNow (c.gameObject); }
				// Components are only marked destroyed and their timers dropped; no OnDisable or
				// OnDestroy is sent, unlike Unity.
				foreach (Component c in go.components) { forget (c); }
				go.destroyed = true;
				objects.Remove (go);
				if (go.transform.parentTransform != null) { go.transform.parentTransform.children.Remove (go.transform); }
				return;
			}
			Component comp = obj as Component;
			if (comp != null) {
				comp.go.components.Remove (comp);
				forget (comp);
				return;
			}
			obj.destroyed = true;
		}

		static void forget (Component c) {
			c.destroyed = true;
			timers.RemoveAll (t => ReferenceEquals (t.owner, c));
		}

		// ---- levels ----

		internal static void LoadLevel (string name, AsyncOperation op) {
			if (!sceneBuilders.ContainsKey (name)) {
				Debug.LogError ("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLevel = name;
			pendingOp = op;
		}

		static void load (string name) {
			foreach (GameObject go in objects.ToArray ()) {
				if (go.transform.parent == null && !go.keepOnLoad) { destroyNow (go); }
			}
			LoadedLevel = name;
			Debug.Log ("[Scene] " + name);
			building++;
			try {
				sceneBuilders[name] ();
			} finally {
				building--;
			}
			foreach (GameObject go in objects.ToArray ()) {
				if (!go.activeInHierarchy) { continue; }
				foreach (Component c in go.components.ToArray ()) { wake (c); }
			}
			if (LevelLoaded != null) { LevelLoaded (name); }
		}

		// ---- Instantiate ----

		internal static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>> ();
			building++;
			GameObject copy;
			try {
				copy = clone (original, null, map, pairs);
				copy.name = original.name + "(Clone)";
				copy.transform.position = position;
				copy.transform.rotation = rotation;
				foreach (KeyValuePair<Component, Component> p in pairs) { copyFields (p.Key, p.Value, map); }
			} finally {
				building--;
			}
			if (building == 0 && copy.activeInHierarchy) {
				foreach (GameObject g in hierarchy (copy)) {
					if (!g.activeInHierarchy) { continue; }
					foreach (Component c in g.components.ToArray ()) { wake (c); }
				}
			}
			return copy;
		}

		static GameObject clone (GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs) {
			GameObject go = src.transform is RectTransform ? new GameObject (src.name, typeof (RectTransform)) : new GameObject (src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.active = src.active;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) {
				go.transform.parentTransform = parent;
				parent.children.Add (go.transform);
			}
			go.transform.local = src.transform.local;
			go.transform.euler = src.transform.euler;
			go.transform.scale = src.transform.scale;
			foreach (Component c in src.components) {
				if (c is Transform) { continue; }
				Component n = (Component)Activator.CreateInstance (c.GetType (), true);
				n.go = go;
				go.components.Add (n);
				map[c] = n;
				pairs.Add (new KeyValuePair<Component, Component> (c, n));
			}
			foreach (Transform child in src.transform.children) { clone (child.gameObject, go.transform, map, pairs); }
			return go;
		}

		static Assembly engineAssembly = typeof (Engine).Assembly;

		/// <summary>Copies what Unity serializes: public and [SerializeField] fields of scripts, and
		/// the engine components' own settings.</summary>
		static void copyFields (Component src, Component dst, Dictionary<Object, Object> map) {
			for (Type t = src.GetType (); t != null && t != typeof (Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) { continue; }
					if (!f.IsPublic && t.Assembly != engineAssembly && f.GetCustomAttribute<SerializeField> () == null) { continue; }
					f.SetValue (dst, remap (f.GetValue (src), map));
				}
			}
		}

		static object remap (object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			Object mapped;
			if (!ReferenceEquals (o, null) && map.TryGetValue (o, out mapped)) { return mapped; }
			Array a = value as Array;
			if (a != null) {
				Array copy = (Array)a.Clone ();
				for (int i = 0; i < copy.Length; i++) { copy.SetValue (remap (copy.GetValue (i), map), i); }
				return copy;
			}
			// Other references, such as lists or plain class instances, end up shared by original
			// and clone, whereas Unity's serialization gives the clone its own copy.
			return value;
		}
	}
}
