// Engine stand-in (Unity 3 API, not the engine): objects, components, transforms and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName = "";
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		// a destroyed object equals null, as in the engine
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && !Alive(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { Host.destroys.Add((obj, Time.time + t)); }
		/// <summary>
		/// Only a GameObject can be cloned here; a component throws InvalidCastException, where
		/// Unity clones its object and returns the copy's component.
		/// </summary>
		public static Object Instantiate(Object original) { return ((GameObject)original).Clone(null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var go = ((GameObject)original).Clone(null);
			go.transform.position = position;
			go.transform.rotation = rotation;
			return go;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public Camera camera { get { return gameObject.camera; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
		public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public bool CompareTag(string t) { return gameObject.CompareTag(t); }
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain field; changing it sends no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public static void print(object message) { Debug.Log(message); }
		public void Invoke(string methodName, float time) { Host.invokes.Add((this, methodName, Time.time + time)); }
		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine { owner = this, routine = routine };
			Host.Step(c);
			if (!c.done) Host.coroutines.Add(c);
			return c;
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int resumeFrame;
		internal float resumeTime;
		internal bool done;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		bool isActive = true;
		// deactivating sends OnDisable, as in the engine
		public bool active {
			get { return isActive; }
			set {
				// Only deactivation sends a message; Unity also sends OnEnable on activation.
				if (isActive && !value)
					foreach (var b in components.OfType<MonoBehaviour>().ToList()) if (b.enabled) Host.Call(b, "OnDisable", null);
				isActive = value;
			}
		}

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			AddComponent(typeof(Transform));
			Host.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
		public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
		public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }

		// host: adds a component; Awake runs now, or when the level being built is done
		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			// No OnEnable follows Awake here, unlike Unity.
			if (c is MonoBehaviour) Host.Awaken((MonoBehaviour)c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type).FirstOrDefault(); }
		public Component[] GetComponentsInChildren(Type type) {
			var found = new List<Component>();
			Collect(type, found);
			return found.ToArray();
		}
		void Collect(Type type, List<Component> found) {
			if (!active) return;
			found.AddRange(components.Where(c => type.IsInstanceOfType(c)));
			foreach (Transform t in transform) t.gameObject.Collect(type, found);
		}
		public bool CompareTag(string t) { return tag == t; }
		public void SetActiveRecursively(bool state) {
			active = state;
			foreach (Transform t in transform) t.gameObject.SetActiveRecursively(state);
		}

		public void SendMessage(string methodName) { Host.Send(this, methodName, null, false, true); }
		public void SendMessage(string methodName, object value) { Host.Send(this, methodName, new[] { value }, false, true); }

		public static GameObject Find(string path) {
			var parts = path.Split('/');
			IEnumerable<GameObject> candidates = Host.objects;
			if (parts[0] == "") {
				parts = parts.Skip(1).ToArray();
				candidates = candidates.Where(o => o.transform.parent == null);
			}
			foreach (var o in candidates.Where(o => o.name == parts[0]).ToList()) {
				var found = o;
				for (int i = 1; i < parts.Length && found; i++)
					found = found.transform.children.Select(t => t.gameObject).FirstOrDefault(g => g.name == parts[i]);
				if (found && found.active) return found;
			}
			return null;
		}
		public static GameObject FindWithTag(string t) { return FindGameObjectsWithTag(t).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string t) { return Host.objects.Where(o => o.active && o.tag == t).ToArray(); }

		// a copy with its children and components, field values copied
		internal GameObject Clone(Transform parent) {
			var copy = new GameObject(name) { tag = tag, active = active };
			copy.components.Clear();
			var awake = new List<MonoBehaviour>();
			foreach (var c in components) {
				var cc = (Component)Activator.CreateInstance(c.GetType());
				// Every instance field is copied as is, private ones included, and references to
				// objects in the copied tree still point at the originals; Unity copies only
				// serialized fields and points such references at the copies.
				for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(cc, f.GetValue(c));
				cc.gameObject = copy;
				copy.components.Add(cc);
				if (cc is MonoBehaviour) {
					((MonoBehaviour)cc).started = false;
					awake.Add((MonoBehaviour)cc);
				}
			}
			var tr = copy.transform;
			tr.children = new List<Transform>();
			tr.parentTransform = parent;
			if (parent) parent.children.Add(tr);
			foreach (var child in transform.children) child.gameObject.Clone(tr);
			foreach (var b in awake) Host.Awaken(b);
			return copy;
		}
	}

	public class Transform : Component, IEnumerable {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		public int childCount { get { return children.Count; } }

		internal Vector3 lossyScale { get { return parentTransform ? Vector3.Scale(parentTransform.lossyScale, localScale) : localScale; } }
		public Vector3 position {
			get { return parentTransform ? parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition) : localPosition; }
			set {
				if (!parentTransform) { localPosition = value; return; }
				var s = parentTransform.lossyScale;
				var p = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
			}
		}
		public Quaternion rotation {
			get { return parentTransform ? parentTransform.rotation * localRotation : localRotation; }
			set { localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }
		// a new parent keeps the world position, rotation and scale
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position, s = lossyScale;
				var r = rotation;
				if (parentTransform) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value) {
					value.children.Add(this);
					var ps = value.lossyScale;
					localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
				} else localScale = s;
				position = p;
				rotation = r;
			}
		}
	}
}
