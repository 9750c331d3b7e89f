// A stand-in for the Unity engine, not the engine: the scene's objects, their components and
// messages, and the frame that the host steps. Written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		// Fields that point at the original's own object or components point at the copy's.
		public static T Instantiate<T> (T original) where T : Component {
			GameObject from = original.gameObject;
			GameObject to = new GameObject (from.name) { tag = from.tag, layer = from.layer };
			to.SetActive (from.activeSelf);
			Dictionary<object, object> copies = new Dictionary<object, object> { { from, to }, { from.transform, to.transform } };
			foreach (Component c in from.components) {
				copies [c] = to.AddComponent (c.GetType ());
			}
			foreach (Component c in from.components) {
				for (Type t = c.GetType (); t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = f.GetValue (c);
						f.SetValue (copies [c], value != null && copies.ContainsKey (value) ? copies [value] : value);
					}
				}
			}
			return (T)copies [original];
		}

		/// <summary>
		/// Removes the object from the scene at once and leaves its child objects there; Unity
		/// destroys the children too, after the current Update loop.
		/// </summary>
		public static void Destroy (GameObject obj) {
			GameObject.scene.Remove (obj);
			obj.transform.parent = null;
		}
	}

	public class GameObject : Object {
		public static List<GameObject> scene = new List<GameObject> ();
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public Transform transform;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			scene.Add (this);
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof(T));
		}

		internal Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// Deactivating sends no OnDisable here, unlike Unity.
		/// </summary>
		public void SetActive (bool value) {
			bool enabling = value && !activeSelf;
			activeSelf = value;
			if (enabling) {
				foreach (Component c in components.Where (c => c.woken).ToList ()) {
					c.Send ("OnEnable");
				}
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool woken, started;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		internal void Send (string message, params object [] args) {
			MethodInfo m = GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) {
				m.Invoke (this, args);
			}
		}

		public override string ToString () {
			return gameObject.name + " (" + GetType ().Name + ")";
		}
	}

	public class MonoBehaviour : Component {
		public static void print (object message) {
			Console.WriteLine (message);
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3 (1f, 1f, 1f);
		public List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}
	}

	// The host steps the frames.
	public static class Engine {
		public static void Step (float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += seconds;
			// Awake waits for the next step here and also reaches inactive objects. Unity runs it
			// within AddComponent on an active object, and not before an inactive one is
			// activated.
			foreach (Component c in Live (c => !c.woken)) {
				c.woken = true;
				c.Send ("Awake");
				if (c.gameObject.activeSelf) {
					c.Send ("OnEnable");
				}
			}
			foreach (Component c in Live (c => c.woken && c.gameObject.activeSelf)) {
				if (!c.started) {
					c.started = true;
					c.Send ("Start");
				}
				c.Send ("Update");
			}
			Collider.Touch ();
			foreach (Component c in Live (c => c.started && c.gameObject.activeSelf)) {
				c.Send ("LateUpdate");
			}
			Input.mouseDown = Input.mouseUp = false;
		}

		// The components present now that are still in the scene when their turn comes.
		internal static IEnumerable<Component> Live (Func<Component, bool> which) {
			return GameObject.scene.SelectMany (g => g.components).ToList ()
				.Where (c => GameObject.scene.Contains (c.gameObject) && which (c));
		}
	}

	public static class Time {
		public static float deltaTime, time, unscaledTime;
		public static float timeScale = 1f;
	}

	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseUp;

		/// <summary>
		/// Any button index reads the same flag here; in Unity the argument picks the button.
		/// </summary>
		public static bool GetMouseButtonDown (int button) {
			return mouseDown;
		}

		public static bool GetMouseButtonUp (int button) {
			return mouseUp;
		}
	}

	public static class Application {
		public static bool quitting;

		public static void Quit () {
			quitting = true;
		}
	}

	public static class Random {
		static System.Random generator = new System.Random ();

		public static int Range (int min, int max) {
			return generator.Next (min, max);
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static Action [] builders;
		public static int current;

		/// <summary>
		/// Builds the scene at once; Unity's LoadScene loads it in the next frame.
		/// </summary>
		public static void LoadScene (int index) {
			GameObject.scene.Clear ();
			current = index;
			builders [index] ();
		}
	}
}
