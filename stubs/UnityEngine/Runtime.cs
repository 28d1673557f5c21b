// Engine stand-in (Unity 3 API, not the engine): the host API (levels, objects, frames) and the engine's statics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	// What the engine does around the scripts: levels, the frame loop, messages. For the example and the tests.
	public static class Host {
		public const float step = 0.02f;
		public static readonly List<string> log = new List<string>();
		public static bool quit { get; internal set; }
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(Object obj, float time)> destroys = new List<(Object, float)>();
		internal static List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static List<(string name, Action build)> levels = new List<(string, Action)>();
		static List<(int index, bool additive)> loads = new List<(int, bool)>();
		static List<MonoBehaviour> awaiting;
		static int frame;

		// a fresh engine: no objects, levels, prefs, input or time
		public static void Reset() {
			foreach (var o in objects) o.destroyed = true;
			objects.Clear(); destroys.Clear(); invokes.Clear(); coroutines.Clear(); levels.Clear(); loads.Clear(); log.Clear();
			awaiting = null; frame = 0; quit = false;
			Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll();
			Application.Reset();
			Screen.width = 320; Screen.height = 480;
			AudioListener.volume = 1;
			Physics.gravity = new Vector3(0, -9.81f, 0);
			iPhoneSettings.generation = iPhoneGeneration.Unknown;
			Random.generator = new System.Random(1);
		}

		// a level in build order; its builder makes the level's objects
		public static void AddLevel(string name, Action build) { levels.Add((name, build)); }
		internal static int levelCount { get { return levels.Count; } }
		internal static int LevelIndex(string name) { return levels.FindIndex(l => l.name == name); }
		internal static void QueueLoad(int index, bool additive) {
			if (index < 0 || index >= levels.Count) Debug.LogError("Level " + index + " couldn't be loaded because it is not added to the build settings.");
			else loads.Add((index, additive));
		}
		// loads a level now, as Application.LoadLevel does at the end of a frame
		public static void Load(string name) { Load(LevelIndex(name), false); }
		static void Load(int index, bool additive) {
			if (!additive) {
				foreach (var o in objects.Where(o => !o.transform.parent).ToList()) Remove(o);
				destroys.Clear();
				Application.loadedLevel = index;
				Application.loadedLevelName = levels[index].name;
			}
			awaiting = new List<MonoBehaviour>();
			levels[index].build();
			var built = awaiting;
			awaiting = null;
			foreach (var b in built) if (b) Call(b, "Awake", null);
			if (!additive) foreach (var o in objects.ToList()) Send(o, "OnLevelWasLoaded", new object[] { index }, true, false);
		}

		// host: an object kept out of the level, like a prefab
		public static GameObject Prefab(GameObject go) {
			objects.Remove(go);
			foreach (Transform t in go.transform) Prefab(t.gameObject);
			return go;
		}

		internal static void Awaken(MonoBehaviour b) {
			if (awaiting != null) awaiting.Add(b);
			else if (objects.Contains(b.gameObject)) Call(b, "Awake", null);
		}

		// runs frames until the count is reached or the game quits
		public static void Run(int frames) {
			for (int i = 0; i < frames && !quit; i++) Frame();
		}
		public static void RunSeconds(float seconds) { Run((int)Math.Round(seconds / step)); }

		/// <summary>
		/// One FixedUpdate per frame, with deltaTime fixed to the step times timeScale; in Unity
		/// frame time varies and FixedUpdate can run several times or not at all in a frame.
		/// </summary>
		public static void Frame() {
			frame++;
			Time.Advance();
			if (Time.timeScale > 0) {
				Each("FixedUpdate");
				foreach (var o in objects.ToList()) {
					var rb = o.rigidbody;
					if (o.active && rb) rb.Step(Time.deltaTime);
				}
			}
			Each("Update");
			foreach (var c in coroutines.ToList()) {
				// Only a destroyed owner ends a coroutine; in Unity deactivating the object also
				// stops it.
				if (!c.owner) c.done = true;
				else if (frame >= c.resumeFrame && Time.time >= c.resumeTime) Step(c);
				if (c.done) coroutines.Remove(c);
			}
			foreach (var i in invokes.Where(i => i.time <= Time.time).ToList()) {
				invokes.Remove(i);
				if (i.owner) Call(i.owner, i.method, null);
			}
			foreach (var o in objects.ToList()) {
				var a = o.animation;
				if (o.active && a && a.enabled) a.Advance(Time.deltaTime);
			}
			Each("LateUpdate");
			// Once per frame; Unity calls OnGUI once per event, several times a frame.
			Each("OnGUI");
			foreach (var d in destroys.Where(d => d.time <= Time.time).ToList()) {
				destroys.Remove(d);
				Remove(d.obj);
			}
			var queued = loads.ToList();
			loads.Clear();
			foreach (var l in queued) Load(l.index, l.additive);
			if (Application.quitting) quit = true;
			Input.EndFrame();
		}

		static void Each(string message) {
			foreach (var b in Behaviours()) {
				if (!b.started) {
					b.started = true;
					Call(b, "Start", null);
				}
				if (Live(b)) Call(b, message, null);
			}
		}
		static List<MonoBehaviour> Behaviours() {
			return objects.Where(o => o.active).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
		}
		static bool Live(MonoBehaviour b) { return b && b.enabled && b.gameObject && b.gameObject.active; }

		internal static void Step(Coroutine c) {
			if (!c.routine.MoveNext()) {
				c.done = true;
				return;
			}
			c.resumeFrame = frame + 1;
			// Only WaitForSeconds delays more than a frame; yielding a Coroutine waits one frame,
			// where Unity waits until that coroutine ends.
			var wait = c.routine.Current as WaitForSeconds;
			c.resumeTime = wait != null ? Time.time + wait.seconds : 0;
		}

		/// <summary>
		/// OnDestroy is never sent, unlike Unity.
		/// </summary>
		static void Remove(Object obj) {
			if (obj is GameObject) {
				var go = (GameObject)obj;
				if (go.destroyed) return;
				foreach (Transform t in go.transform) Remove(t.gameObject);
				go.active = false;
				foreach (var c in go.components) c.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
				if (go.transform.parentTransform) go.transform.parentTransform.children.Remove(go.transform);
			} else if (obj is Component) {
				var c = (Component)obj;
				if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) Call((MonoBehaviour)c, "OnDisable", null);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			} else if (obj) obj.destroyed = true;
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static MethodInfo Method(Type type, string name, int args) {
			MethodInfo m;
			if (methods.TryGetValue((type, name, args), out m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == args);
			return methods[(type, name, args)] = m;
		}
		// calls a script's method by name; one that returns IEnumerator starts as a coroutine
		internal static bool Call(MonoBehaviour b, string name, object[] args) {
			var m = Method(b.GetType(), name, args == null ? 0 : args.Length);
			if (m == null && args != null) {
				m = Method(b.GetType(), name, 0);
				args = null;
			}
			if (m == null) return false;
			object result;
			try {
				result = m.Invoke(b, args);
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is IEnumerator) b.StartCoroutine((IEnumerator)result);
			return true;
		}
		internal static void Send(GameObject go, string name, object[] args, bool onlyActive, bool needsReceiver) {
			if (go.destroyed || onlyActive && !go.active) return;
			bool received = false;
			foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) received |= Call(b, name, args);
			if (!received && needsReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// host: the physics engine's report of a contact ("Enter", "Stay" or "Exit") between two colliders
		public static void Collide(Collider a, Collider b, string phase) {
			Send(Target(a), "OnCollision" + phase, new object[] { new Collision(b) }, true, false);
			Send(Target(b), "OnCollision" + phase, new object[] { new Collision(a) }, true, false);
		}
		// host: a collider entering a trigger
		public static void Trigger(Collider trigger, Collider other) {
			Send(Target(trigger), "OnTriggerEnter", new object[] { other }, true, false);
			Send(Target(other), "OnTriggerEnter", new object[] { trigger }, true, false);
		}
		static GameObject Target(Collider c) { return c.attachedRigidbody ? c.attachedRigidbody.gameObject : c.gameObject; }
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }

	public static class Application {
		internal static bool quitting;
		public static bool isEditor { get; set; }
		public static RuntimePlatform platform { get; set; }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static int levelCount { get { return Host.levelCount; } }
		internal static void Reset() {
			quitting = isEditor = false;
			platform = RuntimePlatform.IPhonePlayer;
			loadedLevel = -1;
			loadedLevelName = "";
		}
		public static void LoadLevel(int index) { Host.QueueLoad(index, false); }
		public static void LoadLevel(string name) { Host.QueueLoad(Host.LevelIndex(name), false); }
		public static void LoadLevelAdditive(string name) { Host.QueueLoad(Host.LevelIndex(name), true); }
		public static void Quit() { quitting = true; }
	}

	public static class Time {
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		/// <summary>
		/// Read-only here; in Unity fixedDeltaTime can be set.
		/// </summary>
		public static float fixedDeltaTime { get { return Host.step; } }
		public static float timeScale = 1;
		internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; timeScale = 1; }
		internal static void Advance() {
			// Advances by the fixed step, not by clock time as in Unity.
			realtimeSinceStartup += Host.step;
			deltaTime = Host.step * timeScale;
			time += deltaTime;
		}
	}

	public enum KeyCode { None, Space, Escape }

	// the host sets what is held; down and up are the changes since the last frame
	public static class Input {
		static HashSet<string> keys = new HashSet<string>(), lastKeys = new HashSet<string>();
		static bool[] buttons = new bool[3], lastButtons = new bool[3];
		public static Vector3 mousePosition;
		internal static void Reset() {
			keys.Clear(); lastKeys.Clear();
			buttons = new bool[3]; lastButtons = new bool[3];
			mousePosition = Vector3.zero;
			iPhoneInput.touches = new iPhoneTouch[0];
			iPhoneInput.acceleration = Vector3.zero;
		}
		internal static void EndFrame() {
			lastKeys = new HashSet<string>(keys);
			lastButtons = (bool[])buttons.Clone();
		}
		public static void SetKey(string name, bool held) { if (held) keys.Add(name); else keys.Remove(name); }
		public static void SetKey(KeyCode key, bool held) { SetKey(key.ToString().ToLowerInvariant(), held); }
		public static void SetMouseButton(int button, bool held) { buttons[button] = held; }
		public static bool GetKey(string name) { return keys.Contains(name); }
		public static bool GetKeyDown(string name) { return keys.Contains(name) && !lastKeys.Contains(name); }
		public static bool GetKeyUp(string name) { return !keys.Contains(name) && lastKeys.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString().ToLowerInvariant()); }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttons[button] && !lastButtons[button]; }
		public static bool GetMouseButtonUp(int button) { return !buttons[button] && lastButtons[button]; }
	}

	public enum iPhoneTouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct iPhoneTouch {
		public iPhoneTouchPhase phase;
	}
	public static class iPhoneInput {
		public static iPhoneTouch[] touches = new iPhoneTouch[0];
		public static Vector3 acceleration;
	}
	public enum iPhoneGeneration { Unknown, iPhone, iPhone3G, iPhone3GS, iPodTouch1Gen, iPodTouch2Gen, iPodTouch3Gen, iPad1Gen, iPhone4 }
	public static class iPhoneSettings {
		public static iPhoneGeneration generation;
	}

	public static class Screen {
		public static int width = 320, height = 480;
	}

	// kept in memory for the run
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static void DeleteAll() { prefs.Clear(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
	}

	public static class Debug {
		public static void Log(object message) { Write("" + message); }
		public static void LogError(object message) { Write("Error: " + message); }
		static void Write(string line) {
			Host.log.Add(line);
			Console.WriteLine(line);
		}
	}
}
