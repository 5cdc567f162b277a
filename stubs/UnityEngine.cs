// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): Unity can't run here and is not
// rebuilt. It holds only the members the game's scripts call, behaving as Unity does where the game
// depends on it, and one member Unity doesn't have: Application.RunFrames, the host's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public int GetInstanceID ()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (this);
		}

		public static void Destroy (Object obj)
		{
			DestroyImmediate (obj);
		}

		// The object and its children leave the scene; their pending invokes are dropped.
		public static void DestroyImmediate (Object obj)
		{
			if (obj.destroyed)
				return;
			obj.destroyed = true;
			if (obj is GameObject go) {
				foreach (Transform child in go.transform.children.ToList ())
					DestroyImmediate (child.gameObject);
				go.transform.parent = null;
				go.components.ForEach (c => c.destroyed = true);
				GameObject.all.Remove (go);
				MonoBehaviour.invokes.RemoveAll (i => i.target.destroyed);
			}
		}

		// There is one scene, so nothing is ever unloaded.
		public static void DontDestroyOnLoad (Object target)
		{
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator == (Object a, Object b)
		{
			bool aliveA = !ReferenceEquals (a, null) && !a.destroyed, aliveB = !ReferenceEquals (b, null) && !b.destroyed;
			return aliveA || aliveB ? ReferenceEquals (a, b) : true;
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object other)
		{
			return this == other as Object;
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public override string ToString ()
		{
			return name + " (" + GetType ().FullName + ")";
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		public string tag = "Untagged";

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			all.Add (this);
		}

		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy)
				Enable (this);
		}

		// Awake (once) and OnEnable on every enabled behaviour that has just become active.
		static void Enable (GameObject go)
		{
			foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour> ().Where (b => b.enabled).ToList ())
				behaviour.Wake ();
			foreach (Transform child in go.transform.children.Where (c => c.gameObject.activeSelf).ToList ())
				Enable (child.gameObject);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add (component);
			if (component is MonoBehaviour behaviour && activeInHierarchy)
				behaviour.Wake ();
			return component;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		// As in Unity, the finds see only objects that are active in the hierarchy.
		public static GameObject Find (string name)
		{
			return all.Find (g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return FindGameObjectsWithTag (tag).FirstOrDefault ();
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return all.Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal static List<(MonoBehaviour target, string method, double due, float repeat)> invokes = new List<(MonoBehaviour, string, double, float)> ();
		bool awoken;
		internal bool started;

		// Unity calls its messages and invokes by name, private methods included.
		internal void Call (string method)
		{
			MethodInfo info = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (info != null)
				((Action)Delegate.CreateDelegate (typeof (Action), this, info)) ();
		}

		internal void Wake ()
		{
			if (!awoken) {
				awoken = true;
				Call ("Awake");
			}
			Call ("OnEnable");
		}

		public void Invoke (string methodName, float time)
		{
			InvokeRepeating (methodName, time, 0);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			invokes.Add ((this, methodName, Time.now + time, repeatRate));
		}

		public void CancelInvoke (string methodName)
		{
			invokes.RemoveAll (i => i.target == this && i.method == methodName);
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public int childCount => children.Count;
		public Vector3 up => rotation * new Vector3 (0, 1, 0);

		public Transform GetChild (int index)
		{
			return children [index];
		}

		// A direct child of that name, active or not.
		public Transform FindChild (string name)
		{
			return children.Find (c => c.gameObject.name == name);
		}

		public Vector3 TransformPoint (float x, float y, float z)
		{
			return position + rotation * (Vector3)((N.Vector3)localScale * new N.Vector3 (x, y, z));
		}

		public void LookAt (Transform target, Vector3 worldUp)
		{
			rotation = Quaternion.LookRotation (target.position - position, worldUp);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static implicit operator N.Vector3 (Vector3 v) => new N.Vector3 (v.x, v.y, v.z);
		public static implicit operator Vector3 (N.Vector3 v) => new Vector3 (v.X, v.Y, v.Z);
		public static Vector3 operator + (Vector3 a, Vector3 b) => (N.Vector3)a + (N.Vector3)b;
		public static Vector3 operator - (Vector3 a, Vector3 b) => (N.Vector3)a - (N.Vector3)b;

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			return N.Vector3.Lerp (a, b, Math.Clamp (t, 0, 1));
		}

		public override string ToString ()
		{
			return "(" + x.ToString ("0.00") + ", " + y.ToString ("0.00") + ", " + z.ToString ("0.00") + ")";
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity => N.Quaternion.Identity;
		public static implicit operator N.Quaternion (Quaternion q) => new N.Quaternion (q.x, q.y, q.z, q.w);
		public static implicit operator Quaternion (N.Quaternion q) => new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W };
		public static Vector3 operator * (Quaternion q, Vector3 v) => N.Vector3.Transform (v, q);

		// The rotation that turns +z to forward and +y as near to upwards as it can.
		public static Quaternion LookRotation (Vector3 forward, Vector3 upwards)
		{
			N.Vector3 f = N.Vector3.Normalize (forward), r = N.Vector3.Normalize (N.Vector3.Cross (upwards, f)), u = N.Vector3.Cross (f, r);
			return N.Quaternion.CreateFromRotationMatrix (new N.Matrix4x4 (r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1));
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t)
		{
			return N.Quaternion.Slerp (a, b, Math.Clamp (t, 0, 1));
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
		internal static double now;
	}

	public static class Mathf
	{
		public static float Floor (float f) => (float)Math.Floor (f);
	}

	public static class Random
	{
		static System.Random random = new System.Random ();

		public static int Range (int min, int max) => random.Next (min, max);
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class Application
	{
		public static string identifier = "com.SampleGameMaker.Hunting";

		// No browser here: the address is printed.
		public static void OpenURL (string url) => Console.WriteLine ("Open URL: " + url);

		// The host's loop, which Unity doesn't expose: frames at 60 a second for that span of game
		// time. Each frame starts new behaviours, updates the enabled ones active in the hierarchy,
		// then runs the invokes that are due.
		public static void RunFrames (float seconds)
		{
			for (int frame = (int)Math.Round (seconds * 60); frame > 0; frame--) {
				Time.deltaTime = Time.timeScale / 60;
				Time.now += Time.deltaTime;
				foreach (string message in new[] { "Start", "Update" })
					foreach (MonoBehaviour behaviour in GameObject.all.SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ())
						if (!behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy && behaviour.started == (message == "Update")) {
							behaviour.started = true;
							behaviour.Call (message);
						}
				while (MonoBehaviour.invokes.Any (i => i.due <= Time.now + 1e-6)) {
					var due = MonoBehaviour.invokes.Where (i => i.due <= Time.now + 1e-6).MinBy (i => i.due);
					MonoBehaviour.invokes.Remove (due);
					if (due.repeat > 0)
						MonoBehaviour.invokes.Add ((due.target, due.method, due.due + due.repeat, due.repeat));
					due.target.Call (due.method);
				}
			}
		}
	}

	public static class PlayerPrefs
	{
		const string File = "PlayerPrefs.txt";
		static Dictionary<string, int> values = System.IO.File.Exists (File)
			? System.IO.File.ReadAllLines (File).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1]))
			: new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0) => values.TryGetValue (key, out int value) ? value : defaultValue;
		public static void SetInt (string key, int value) => values [key] = value;
		public static bool HasKey (string key) => values.ContainsKey (key);
		public static void DeleteAll () => values.Clear ();

		// Saved in the working directory, so a new run reads the values back as a phone would.
		public static void Save () => System.IO.File.WriteAllLines (File, values.Select (p => p.Key + "=" + p.Value));
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		// The text of Resources/NAME.txt beside the built program, null where there is none.
		public static Object Load (string path)
		{
			string file = System.IO.Path.Combine (AppContext.BaseDirectory, "Resources", path + ".txt");
			return System.IO.File.Exists (file) ? new TextAsset { name = path, text = System.IO.File.ReadAllText (file) } : null;
		}

		public static T[] FindObjectsOfTypeAll<T> () where T : Object
		{
			return GameObject.all.SelectMany (g => g.components.Prepend<Object> (g)).OfType<T> ().ToArray ();
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}

	// The sound device's stand-in: a clip is only a name, and playing prints it.
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
			Console.WriteLine ("Sound: " + clip.name);
		}

		public void Stop ()
		{
			isPlaying = false;
		}

		public void PlayOneShot (AudioClip oneShot)
		{
			Console.WriteLine ("Sound: " + oneShot.name);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Button : Behaviour
	{
	}
}
