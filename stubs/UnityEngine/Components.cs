// Stand-in for the Unity engine (not the engine itself): the built-in components and services that the
// scripts use. The screen and speakers are lines printed on standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
	}

	public enum KeyCode { C, X, Z }

	/// <summary>Input that the host sets: axes, buttons and keys by name, and the device's tilt.</summary>
	public static class Input {
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), once = new HashSet<string>();

		public static Vector3 acceleration { get; set; }

		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0f; }
		public static bool GetButton(string buttonName) { return held.Contains(buttonName) || once.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }

		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		/// <summary>Holds a button or key down until Release.</summary>
		public static void Hold(string name) {
			if (held.Add(name)) {
				down.Add(name);
			}
		}

		public static void Release(string name) { held.Remove(name); }

		/// <summary>A button or key that goes down for the next frame only.</summary>
		public static void Press(string name) {
			down.Add(name);
			once.Add(name);
		}

		internal static void EndFrame() {
			down.Clear();
			once.Clear();
		}
	}

	public static class Application {
		public static bool isMobilePlatform { get; set; }

		/// <summary>The folder for saved data: $PERSISTENT_DATA_PATH, or one in the user's local data folder.</summary>
		public static string persistentDataPath {
			get {
				return Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SpaceShooter");
			}
		}

		/// <summary>Loads the scene at the end of the frame, with the builder that the host registered.</summary>
		public static void LoadLevel(string name) { Engine.sceneToLoad = name; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine("log: " + message); }
	}

	/// <summary>An orthographic camera.</summary>
	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public float aspect = 16f / 9f;

		public static Camera main {
			get { return Engine.objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			Vector3 center = transform.position;
			return new Vector3(center.x + (position.x - 0.5f) * 2f * orthographicSize * aspect,
				center.y + (position.y - 0.5f) * 2f * orthographicSize, center.z + position.z);
		}
	}

	/// <summary>Draws nothing; its bounds are its size around its object.</summary>
	public class Renderer : Component {
		public Vector3 size = new Vector3(1, 1, 0);

		public Bounds bounds { get { return new Bounds(transform.position, size); } }
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	public class Rigidbody : Component {
		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;

		internal Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		internal virtual Vector2 Extents { get { return new Vector2(0.5f, 0.5f); } }

		internal Box Rect() {
			Vector3 p = transform.position;
			Vector2 e = Extents;
			return new Box { xMin = p.x - e.x, xMax = p.x + e.x, yMin = p.y - e.y, yMax = p.y + e.y };
		}

		internal struct Box {
			public float xMin, xMax, yMin, yMax;

			public bool Overlaps(Box o) { return xMin <= o.xMax && o.xMin <= xMax && yMin <= o.yMax && o.yMin <= yMax; }
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);

		internal override Vector2 Extents { get { return size * 0.5f; } }
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;

		internal override Vector2 Extents { get { return new Vector2(radius, radius); } }
	}

	public class Collision2D {
		readonly Collider2D other;

		internal Collision2D(Collider2D other) { this.other = other; }

		public GameObject gameObject { get { return other.gameObject; } }
	}

	public static class Physics2D {
		internal static readonly HashSet<int> ignored = new HashSet<int>();

		internal static int Pair(int a, int b) { return Math.Min(a, b) * 32 + Math.Max(a, b); }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) {
			if (ignore) {
				ignored.Add(Pair(layer1, layer2));
			} else {
				ignored.Remove(Pair(layer1, layer2));
			}
		}
	}

	/// <summary>Plays no clips: a trigger that the scene maps to an animation event sends that method to the object once the clip's time has passed.</summary>
	public class Animator : Behaviour {
		Dictionary<string, KeyValuePair<string, float>> events = new Dictionary<string, KeyValuePair<string, float>>();
		string pendingEvent;
		float remaining;

		/// <summary>Maps a trigger to the animation event that its clip sends after that many seconds.</summary>
		public void AddEvent(string trigger, string method, float clipSeconds) {
			events[trigger] = new KeyValuePair<string, float>(method, clipSeconds);
		}

		public void SetTrigger(string name) {
			KeyValuePair<string, float> clip;
			if (enabled && events.TryGetValue(name, out clip)) {
				pendingEvent = clip.Key;
				remaining = clip.Value;
			}
		}

		internal void Advance(float deltaTime) {
			remaining -= deltaTime;
			if (pendingEvent != null && remaining <= 0) {
				string method = pendingEvent;
				pendingEvent = null;
				Engine.SendMessage(gameObject, method);
			}
		}
	}

	public class ParticleSystem : Component {
		public bool isPlaying = true;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>Prints the clip's name for each sound that plays.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool mute;
		public bool ignoreListenerVolume;
		public bool playOnAwake = true;

		void OnEnable() {
			if (playOnAwake) {
				Play();
			}
		}

		public void Play() {
			if (!mute) {
				Console.WriteLine("sound: " + clip.name);
			}
		}

		public void Stop() { }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			Console.WriteLine("sound: " + clip.name + " at " + position);
		}
	}

	public class Canvas : Behaviour { }
}
