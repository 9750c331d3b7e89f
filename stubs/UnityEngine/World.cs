// A stand-in for the Unity engine, not the engine: vectors, the camera's ray, box colliders and
// triggers, the animator, sound and the mixer, and the UI parts that the game reads and writes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Math.Clamp (t, 0f, 1f);
		}

		public static float Distance (Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return MathF.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}
	}

	public struct Color {
		public float r, g, b, a;
	}

	public struct LayerMask {
		public int value;

		public static implicit operator int (LayerMask mask) {
			return mask.value;
		}
	}

	// Runs from origin along +z, into the screen.
	public struct Ray {
		public Vector3 origin;
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
	}

	public class Camera : Component {
		public static Camera main {
			// Takes the first active camera here; Unity returns the enabled one tagged MainCamera.
			get { return Engine.Live (c => c is Camera && c.gameObject.activeSelf).Cast<Camera> ().FirstOrDefault (); }
		}

		/// <summary>
		/// Reads the point as a world offset from the camera's position, not as pixels from the
		/// screen's corner as Unity does.
		/// </summary>
		public Ray ScreenPointToRay (Vector3 point) {
			return new Ray { origin = transform.position + new Vector3 (point.x, point.y, 0f) };
		}
	}

	// A box of the given size around its object's position moved by center.
	public class Collider : Component {
		public Vector3 center;
		public Vector3 size = new Vector3 (1f, 1f, 1f);
		public bool isTrigger;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		internal Vector3 Middle { get { return transform.position + center; } }

		/// <summary>
		/// Ignores the object's scale here, unlike Unity's box colliders.
		/// </summary>
		bool Overlaps (Collider o) {
			Vector3 d = Middle - o.Middle;
			return Math.Abs (d.x) * 2 < size.x + o.size.x && Math.Abs (d.y) * 2 < size.y + o.size.y && Math.Abs (d.z) * 2 < size.z + o.size.z;
		}

		internal static List<Collider> Active () {
			return Engine.Live (c => c is Collider && c.gameObject.activeSelf).Cast<Collider> ().ToList ();
		}

		// A trigger and another collider that start or stop overlapping tell both objects.
		internal static void Touch () {
			// Trigger messages need no Rigidbody here and come after Update. Unity needs a
			// Rigidbody on either object and sends them in the physics step before Update.
			List<Collider> all = Active ();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all [i], b = all [j];
					bool now = (a.isTrigger || b.isTrigger) && a.Overlaps (b);
					if (now == touching.Contains ((a, b))) {
						continue;
					}
					string message = now ? "OnTriggerEnter" : "OnTriggerExit";
					if (now) {
						touching.Add ((a, b));
					} else {
						touching.Remove ((a, b));
					}
					a.gameObject.components.ToList ().ForEach (c => c.Send (message, b));
					b.gameObject.components.ToList ().ForEach (c => c.Send (message, a));
				}
			}
		}
	}

	public static class Physics {
		// Without a mask, every layer but Ignore Raycast (2) is hit.
		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance, int layerMask = ~(1 << 2)) {
			hit = new RaycastHit ();
			foreach (Collider c in Collider.Active ().Where (c => (layerMask & (1 << c.gameObject.layer)) != 0)) {
				Vector3 middle = c.Middle, d = ray.origin - middle;
				float enter = Math.Max (middle.z - c.size.z / 2, ray.origin.z);
				if (Math.Abs (d.x) * 2 > c.size.x || Math.Abs (d.y) * 2 > c.size.y || enter > middle.z + c.size.z / 2 || enter - ray.origin.z > maxDistance) {
					continue;
				}
				if (hit.collider == null || enter < hit.point.z) {
					hit.collider = c;
					hit.point = new Vector3 (ray.origin.x, ray.origin.y, enter);
				}
			}
			return hit.collider != null;
		}
	}

	// A trigger in transitions leads to the named state after that many seconds of game time.
	public class Animator : Component {
		public Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		public Dictionary<string, (string state, float after)> transitions = new Dictionary<string, (string, float)> ();
		public string lastTrigger;
		float triggeredAt;

		public string state {
			get {
				bool reached = lastTrigger != null && transitions.ContainsKey (lastTrigger) && Time.time - triggeredAt >= transitions [lastTrigger].after;
				return reached ? transitions [lastTrigger].state : "Idle";
			}
		}

		public void SetBool (string name, bool value) {
			bools [name] = value;
		}

		public void SetTrigger (string name) {
			lastTrigger = name;
			triggeredAt = Time.time;
		}

		/// <summary>
		/// The layer index is ignored here.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) {
			return new AnimatorStateInfo { name = state };
		}
	}

	public struct AnimatorStateInfo {
		internal string name;

		public bool IsName (string stateName) {
			return name == stateName;
		}
	}

	public class AudioClip : Object {
		public float length;

		public AudioClip (string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	// Plays for its clip's length in unscaled time, so pausing does not stop sound.
	public class AudioSource : Component {
		public AudioClip clip;
		float startedAt = float.NegativeInfinity;

		public bool isPlaying { get { return clip != null && Time.unscaledTime - startedAt < clip.length; } }

		public void Play () {
			startedAt = Time.unscaledTime;
		}
	}
}

namespace UnityEngine.Audio {
	public class AudioMixer : Object {
		public AudioMixerSnapshot snapshot;
	}

	public class AudioMixerSnapshot : Object {
		public AudioMixer audioMixer;

		/// <summary>
		/// Switches at once and ignores timeToReach; Unity blends over that many seconds.
		/// </summary>
		public void TransitionTo (float timeToReach) {
			audioMixer.snapshot = this;
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = string.Empty;
	}

	public class Image : Component {
		public Color color;
	}

	public class ScrollRect : Component {
	}

	public class Scrollbar : Component {
		float position;

		public float value {
			get { return position; }
			set { position = Math.Clamp (value, 0f, 1f); }
		}
	}
}
