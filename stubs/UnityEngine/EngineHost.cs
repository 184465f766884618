// Stand-in for the Unity engine: the host side (not Unity's API) that loads scenes, runs frames, taps and swipes, builds objects and dumps the screen.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;

namespace UnityEngine {
	public static class EngineHost {
		public static float frameTime = 1f / 30f;
		public static event Action<Touch> touchFed;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static int building;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<(Object obj, double at)> pendingDestroys = new List<(Object, double)>();
		static string pendingScene;
		static double fixedClock;
		static readonly MainLoopContext context = new MainLoopContext();

		// Runs posted continuations on the main loop, as Unity's synchronization context does.
		sealed class MainLoopContext : SynchronizationContext {
			internal readonly ConcurrentQueue<(SendOrPostCallback cb, object state)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
			public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));
			public override void Send(SendOrPostCallback d, object state) => d(state);
			public override SynchronizationContext CreateCopy() => this;
			internal void run() {
				for (int n = queue.Count; n > 0 && queue.TryDequeue(out var item); n--) item.cb(item.state);
			}
		}
		static void ensureContext() { if (SynchronizationContext.Current != context) SynchronizationContext.SetSynchronizationContext(context); }

		public static void registerScene(string name, Action builder) => scenes[name] = builder;

		public static void loadScene(string name) {
			ensureContext();
			if (!scenes.TryGetValue(name, out Action builder)) throw new ArgumentException("Scene '" + name + "' is not registered");
			pendingScene = null;
			foreach (GameObject g in roots()) destroyNow(g);
			Application.loadedLevelName = name;
			builder();
			// What the builder destroyed is not part of the scene.
			destroyDue();
		}
		internal static void loadLater(string name) => pendingScene = name;

		public static void step(int frames) { for (int i = 0; i < frames; i++) step(); }
		public static void run(float seconds) => step((int)Math.Ceiling(seconds / frameTime - 1e-4));

		public static void step() {
			ensureContext();
			Time.frameCount++;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.clock += Time.deltaTime;
			Time.time = (float)Time.clock;
			foreach (MonoBehaviour mb in behaviours()) if (mb.isOn && !mb.started) { mb.started = true; send(mb, "Start"); }
			while (fixedClock + Time.fixedDeltaTime <= Time.clock + 1e-6) {
				fixedClock += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try {
					foreach (MonoBehaviour mb in behaviours()) if (mb.isOn && mb.started) send(mb, "FixedUpdate");
					Physics.step(Time.fixedDeltaTime);
				} finally { Time.inFixedStep = false; }
			}
			foreach (MonoBehaviour mb in behaviours()) if (mb.isOn && mb.started) send(mb, "Update");
			foreach (Coroutine co in coroutines.ToArray()) if (co.ready && co.owner) co.advance();
			context.run();
			foreach (Component c in components().ToArray()) if (c.isOn) c.tick(Time.deltaTime);
			foreach (MonoBehaviour mb in behaviours()) if (mb.isOn && mb.started) send(mb, "LateUpdate");
			destroyDue();
			if (pendingScene != null) loadScene(pendingScene);
		}

		static void destroyDue() {
			for (int i = 0; i < pendingDestroys.Count;) {
				if (pendingDestroys[i].at > Time.clock + 1e-6) { i++; continue; }
				Object o = pendingDestroys[i].obj;
				pendingDestroys.RemoveAt(i);
				destroyNow(o);
			}
		}

		public static void tap(string nameOrPath) => tap(GameObject.Find(nameOrPath) ?? throw new ArgumentException("No active object '" + nameOrPath + "'"));
		public static void tap(GameObject g) {
			ensureContext();
			if (g && g.inScene && g.activeInHierarchy) {
				// The mouse messages go to every enabled MonoBehaviour of the object within one
				// frame, with no collider or raycast, unlike Unity, which sends them only for a
				// collider under the pointer and over the frames of the press.
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) if (mb.isOn) send(mb, "OnMouseDown");
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) if (mb.isOn) { send(mb, "OnMouseUp"); send(mb, "OnMouseUpAsButton"); }
			}
			step();
		}

		// One point a frame as finger 0, also seen as the touch-simulated mouse; each touch is handed to touchFed.
		public static void swipe(Vector2[] points) {
			for (int i = 0; i < points.Length; i++) {
				Vector2 delta = i == 0 ? Vector2.zero : points[i] - points[i - 1];
				TouchPhase phase = i == 0 ? TouchPhase.Began : i == points.Length - 1 ? TouchPhase.Ended : delta == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
				feed(new Touch { fingerId = 0, position = points[i], deltaPosition = delta, deltaTime = i == 0 ? 0 : frameTime, phase = phase, tapCount = 1 });
				if (points.Length == 1) feed(new Touch { fingerId = 0, position = points[0], deltaTime = frameTime, phase = TouchPhase.Ended, tapCount = 1 });
			}
		}
		static void feed(Touch t) {
			Input.set(t);
			touchFed?.Invoke(t);
			try { step(); } finally { Input.clear(); }
		}

		public static T build<T>(string name) where T : Component {
			T c = prefab<T>(name);
			enter(c.gameObject);
			return c;
		}
		public static T prefab<T>(string name) where T : Component {
			ensureContext();
			building++;
			try {
				var g = new GameObject(name);
				T c = typeof(T) == typeof(Transform) ? (T)(Component)g.transform : g.AddComponent<T>();
				fill(c, 3);
				return c;
			} finally { building--; }
		}

		static readonly Type[] assets = { typeof(Sprite), typeof(Material), typeof(AudioClip), typeof(Texture), typeof(Mesh) };
		// Each null public field of a Component or GameObject type gets a child named after it; of an asset type, a blank asset.
		static void fill(Component c, int depth) {
			if (depth == 0) return;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				Type ft = f.FieldType;
				if (f.IsInitOnly || f.GetValue(c) != null || f.IsDefined(typeof(HideInInspector)) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
				if (assets.Any(a => a.IsAssignableFrom(ft))) {
					var asset = (Object)Activator.CreateInstance(ft == typeof(Texture) ? typeof(Texture2D) : ft);
					asset.name = f.Name;
					f.SetValue(c, asset);
				} else if (ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(Component) && ft != typeof(Behaviour) && ft != typeof(MonoBehaviour))) {
					var child = new GameObject(f.Name);
					child.transform.SetParent(c.transform, false);
					if (ft == typeof(GameObject)) f.SetValue(c, child);
					else if (ft == typeof(Transform)) f.SetValue(c, child.transform);
					else { Component cc = child.AddComponent(ft); f.SetValue(c, cc); fill(cc, depth - 1); }
				}
			}
		}

		// Brings an object built out of the scene (a build or an Instantiate copy) into it: Awake and OnEnable run.
		internal static void enter(GameObject root) {
			void add(GameObject g) {
				g.inScene = true;
				objects.Add(g);
				foreach (Transform child in g.transform.children) add(child.gameObject);
			}
			add(root);
			refresh(root);
		}

		internal static void refresh(GameObject g) {
			if (!g.inScene || g.destroyed) return;
			foreach (Component c in g.components.ToArray()) c.refreshState();
			foreach (Transform child in g.transform.children.ToArray()) refresh(child.gameObject);
		}

		public static string dump() {
			var sb = new StringBuilder();
			void visit(Transform t, string path) {
				if (!t.gameObject.activeSelf) return;
				path = path == null ? t.name : path + "/" + t.name;
				foreach (Component c in t.gameObject.components) {
					string text = textOf(c);
					if (!string.IsNullOrEmpty(text)) sb.Append(path).Append(": ").AppendLine(text.Replace("\n", "\\n"));
					if (c is SpriteRenderer sr && sr.enabled && sr.sprite) sb.Append(path).Append(": [").Append(sr.sprite.name).AppendLine("]");
				}
				foreach (Transform child in t.children) visit(child, path);
			}
			foreach (GameObject g in roots()) visit(g.transform, null);
			return sb.ToString();
		}
		static readonly Dictionary<Type, MemberInfo> textMembers = new Dictionary<Type, MemberInfo>();
		static string textOf(Component c) {
			Type t = c.GetType();
			if (!textMembers.TryGetValue(t, out MemberInfo m))
				textMembers[t] = m = t.GetMember("text").Concat(t.GetMember("Text")).FirstOrDefault(x => x is FieldInfo f && f.FieldType == typeof(string) || x is PropertyInfo p && p.PropertyType == typeof(string) && p.CanRead);
			return m is FieldInfo fi ? (string)fi.GetValue(c) : m is PropertyInfo pi ? (string)pi.GetValue(c) : null;
		}

		public static void reset() {
			ensureContext();
			foreach (GameObject g in roots()) try { destroyNow(g); } catch (Exception e) { Console.Error.WriteLine(e); }
			objects.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			pendingScene = null;
			scenes.Clear();
			while (context.queue.TryDequeue(out _)) { }
			fixedClock = 0;
			frameTime = 1f / 30f;
			building = 0;
			Time.reset();
			Input.reset();
			PlayerPrefs.DeleteAll();
			Screen.width = 640; Screen.height = 1136; Screen.dpi = 326;
			Application.reset();
			Resources.cache.Clear();
			Social.reportedProgress.Clear();
			Physics.reset();
		}

		static GameObject[] roots() => objects.Where(g => g.transform.parent == null).ToArray();
		static IEnumerable<Component> components() => objects.ToArray().SelectMany(g => g.components.ToArray());
		static IEnumerable<MonoBehaviour> behaviours() => components().OfType<MonoBehaviour>().ToArray();

		internal static void destroyLater(Object obj, float delay) => pendingDestroys.Add((obj, Time.clock + delay));

		internal static void destroyNow(Object obj) {
			if (!obj) return;
			if (obj is GameObject g) {
				foreach (Transform child in g.transform.children.ToArray()) destroyNow(child.gameObject);
				g.transform.parentRaw?.children.Remove(g.transform);
				objects.Remove(g);
				foreach (Component c in g.components.ToArray()) destroyComponent(c);
				g.destroyed = true;
			} else if (obj is Component c) {
				if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
				c.gameObject.components.Remove(c);
				destroyComponent(c);
			} else obj.destroyed = true;
		}
		static void destroyComponent(Component c) {
			if (c.isOn) { c.isOn = false; c.onDisable(); }
			if (c is MonoBehaviour mb) {
				mb.StopAllCoroutines();
				if (c.awoken) send(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		// Unity's messages: a method of that name on the component's class or a base class, public or not.
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal static void send(MonoBehaviour target, string message, object arg = null) {
			Type type = target.GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo m)) {
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message && x.GetParameters().Length == (arg == null ? 0 : 1));
				messages[(type, message)] = m;
			}
			if (m == null) return;
			object result;
			// An exception thrown by a message is rethrown with its own stack and ends step or tap
			// partway through the frame, unlike Unity, which logs it and runs the rest of the
			// frame.
			try { result = m.Invoke(target, arg == null ? null : new[] { arg }); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			if (result is System.Collections.IEnumerator routine) target.StartCoroutine(routine);
		}
	}
}
