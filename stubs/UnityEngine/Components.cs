// Engine stand-in (Unity 3 API, not the engine): physics step, camera, materials, audio and animation.
// Nothing here renders, plays sound or detects collisions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class AudioClip : Object { }
	public class AnimationClip : Object {
		public float length = 1;
		public float frameRate = 30;
	}

	public class Material : Object {
		public Color color = new Color(1, 1, 1, 1);
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public int renderQueue = 2000;
		public Material() { }
		public Material(Material source) {
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			renderQueue = source.renderQueue;
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material shared = new Material();
		bool ownCopy;
		public Material sharedMaterial { get { return shared; } set { shared = value; ownCopy = false; } }
		// the first get makes the renderer its own copy, which is the shared one from then on
		public Material material {
			get {
				if (!ownCopy) {
					shared = shared ? new Material(shared) : new Material();
					ownCopy = true;
				}
				return shared;
			}
			set { sharedMaterial = value; }
		}
		// seen by some camera: an enabled one on an active object whose view holds the renderer's position
		public bool isVisible {
			get {
				Func<Vector3, bool> inView = v => v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
				return enabled && gameObject.active && Host.objects.Any(o => o.active && o.camera && o.camera.enabled && inView(o.camera.WorldToViewportPoint(transform.position)));
			}
		}
	}
	public class TrailRenderer : Renderer { }

	public static class GUI {
		/// <summary>
		/// Draws nothing, unlike Unity.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		public float angularDrag = 0.05f;
		public float mass = 1;
		public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime / mass; }
		/// <summary>
		/// Does nothing; in Unity the body stops moving until something wakes it.
		/// </summary>
		public void Sleep() { }
		internal void Step(float dt) {
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			transform.position += velocity * dt;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody {
			get {
				for (var t = transform; t; t = t.parent) if (t.rigidbody) return t.rigidbody;
				return null;
			}
		}
		/// <summary>
		/// A box of the transform's scale around its position, ignoring rotation and shape, unlike
		/// Unity's bounds of the actual collider.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class Collision {
		public Collider collider { get; private set; }
		public Collision(Collider other) { collider = other; }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public GameObject gameObject { get { return rigidbody ? rigidbody.gameObject : collider.gameObject; } }
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
		public Vector3 point;
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		// the nearest active collider whose box the ray crosses
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) {
			hit = new RaycastHit { distance = float.PositiveInfinity };
			foreach (var go in Host.objects.Where(o => o.active)) {
				float d;
				var c = go.collider;
				if (!c || !c.enabled || !c.bounds.IntersectRay(ray, out d)) continue;
				d = Math.Max(d, 0);
				if (d <= distance && d < hit.distance)
					hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
			}
			return hit.collider;
		}
	}

	// orthographic, looking along +z
	public class Camera : Behaviour {
		public float orthographicSize = 5;
		float aspectSet = -1;
		public float aspect { get { return aspectSet > 0 ? aspectSet : (float)Screen.width / Screen.height; } set { aspectSet = value; } }
		public static Camera main {
			get {
				foreach (var o in Host.objects)
					if (o.active && o.tag == "MainCamera" && o.camera && o.camera.enabled) return o.camera;
				return null;
			}
		}
		/// <summary>
		/// Ignores the camera's rotation and treats every camera as orthographic; Unity's cameras
		/// are perspective by default.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 v) {
			var p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 w) {
			var p = transform.position;
			return new Vector3((w.x - p.x) / (2 * orthographicSize * aspect) + 0.5f, (w.y - p.y) / (2 * orthographicSize) + 0.5f, w.z - p.z);
		}
		public Ray ScreenPointToRay(Vector3 s) {
			return new Ray(ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, 0)), Vector3.forward);
		}
	}

	public class AudioSource : Behaviour {
		public float volume = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Stays playing until Stop; in Unity a clip that does not loop ends by itself.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Plays nothing, unlike Unity.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class AudioListener : Behaviour {
		public static float volume = 1;
	}

	public enum WrapMode { Default, Once, Loop }

	public class AnimationState {
		public string name;
		public AnimationClip clip;
		public float time;
		internal bool playing;
		public float length { get { return clip.length; } }
	}

	// states by clip name; a playing state's time goes on with the frames
	public class Animation : Behaviour, IEnumerable {
		List<AnimationState> states = new List<AnimationState>();
		AnimationClip defaultClip;
		public WrapMode wrapMode;
		public AnimationClip clip {
			get { return defaultClip; }
			set { defaultClip = value; if (value && this[value.name] == null) AddClip(value, value.name); }
		}
		public void AddClip(AnimationClip c, string name) { states.Add(new AnimationState { name = name, clip = c }); }
		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
		public bool isPlaying { get { return states.Any(s => s.playing); } }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.playing; }
		public bool Play() { return defaultClip && Play(defaultClip.name); }
		public bool Play(string name) {
			var state = this[name];
			if (state == null) return false;
			Stop();
			state.playing = true;
			return true;
		}
		public void Stop() {
			foreach (var s in states) {
				s.playing = false;
				s.time = 0;
			}
		}
		/// <summary>
		/// Does nothing; Unity applies the current animation state to the object.
		/// </summary>
		public void Sample() { }
		internal void Advance(float dt) {
			foreach (var s in states.Where(s => s.playing)) {
				s.time += dt;
				if (s.time >= s.length && wrapMode != WrapMode.Loop) s.playing = false;
			}
		}
	}
}
