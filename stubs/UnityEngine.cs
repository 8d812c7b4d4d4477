// Stand-in for the Unity engine (namespace UnityEngine): only the members that the game's scripts
// call, plus the frame loop in PlayerLoop.cs. It draws nothing and simulates no physics beyond
// moving a pushed Rigidbody.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine {

public class Object {
	public string name;
	internal bool destroyed;
	internal virtual bool gone { get { return destroyed; } }

	// As in Unity, a destroyed object compares equal to null.
	public static bool operator ==(Object x, Object y) {
		bool xNull = x is null || x.gone, yNull = y is null || y.gone;
		return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
	}
	public static bool operator !=(Object x, Object y) { return !(x == y); }
	public override bool Equals(object o) { return o is Object other && this == other; }
	public override int GetHashCode() { return base.GetHashCode(); }

	/// <summary>
	/// Only a GameObject can be copied here; Unity's Instantiate also copies a component along with
	/// its object, or an asset.
	/// </summary>
	public static Object Instantiate(Object original) { return ((GameObject)original).Copy(null); }
	public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
	/// <summary>
	/// Only a GameObject can be destroyed here; Unity's Destroy also removes components and assets.
	/// </summary>
	public static void Destroy(Object obj, float seconds = 0) {
		PlayerLoop.After(seconds, null, () => ((GameObject)obj).Remove());
	}
}

public class GameObject : Object {
	bool self = true;
	internal readonly List<Component> components = new List<Component>();
	public Transform transform { get; private set; }

	public GameObject(string name) {
		this.name = name;
		transform = AddComponent<Transform>();
		PlayerLoop.objects.Add(this);
	}

	internal bool activeInHierarchy {
		get { return self && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
	}

	/// <summary>
	/// Deactivating calls no OnDisable here, unlike Unity's SetActive(false).
	/// </summary>
	public bool active {
		get { return self; }
		set {
			bool was = activeInHierarchy;
			self = value;
			if (!was && activeInHierarchy)
				Activate();
		}
	}

	// Awake (once) and OnEnable for this object and its active children, as on SetActive(true).
	internal void Activate() {
		foreach (Component c in components.ToArray())
			if (!(c is Behaviour b) || b.enabled)
				c.Enable();
		foreach (Transform child in transform)
			if (child.gameObject.self)
				child.gameObject.Activate();
	}

	public T GetComponent<T>() {
		foreach (Component c in components)
			if (c is T t)
				return t;
		return default(T);
	}

	public T AddComponent<T>() where T : Component, new() {
		T c = new T();
		c.gameObject = this;
		components.Add(c);
		return c;
	}

	public void SendMessage(string method, object arg) {
		foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
			m.Call(method, arg);
	}

	internal GameObject Copy(Transform parent) {
		GameObject copy = new GameObject(name);
		copy.self = self;
		copy.components.Clear();
		foreach (Component c in components) {
			Component k = c.Clone();
			k.gameObject = copy;
			copy.components.Add(k);
			if (k is Transform t) {
				copy.transform = t;
				t.children = new List<Transform>();
				t.parent = parent;
			}
		}
		foreach (Transform child in transform)
			child.gameObject.Copy(copy.transform);
		if (parent is null && copy.activeInHierarchy)
			copy.Activate();
		return copy;
	}

	internal void Remove() {
		if (destroyed)
			return;
		foreach (Transform child in transform)
			child.gameObject.Remove();
		transform.parent = null;
		destroyed = true;
		PlayerLoop.objects.Remove(this);
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	internal override bool gone { get { return gameObject is null || gameObject.destroyed; } }
	public Transform transform { get { return gameObject.transform; } }
	public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	internal virtual Component Clone() { return (Component)MemberwiseClone(); }
	internal virtual void Enable() { }
	internal virtual void Step() { }
}

public class Behaviour : Component {
	bool on = true;
	public bool enabled {
		get { return on; }
		set {
			bool was = on;
			on = value;
			if (!was && on && gameObject.activeInHierarchy)
				Enable();
		}
	}
}

public class MonoBehaviour : Behaviour {
	internal bool awake, started;
	static readonly Dictionary<(Type, string), System.Reflection.MethodInfo> methods = new Dictionary<(Type, string), System.Reflection.MethodInfo>();

	// Calls a script method found by name, public or private; what it throws goes to the log.
	internal object Call(string method, object arg = null) {
		System.Reflection.MethodInfo m;
		if (!methods.TryGetValue((GetType(), method), out m))
			methods[(GetType(), method)] = m = GetType().GetMethod(method,
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		if (m == null)
			return null;
		try {
			return m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { arg });
		}
		catch (Exception e) {
			Debug.Log(e.InnerException ?? e);
			return null;
		}
	}

	internal override Component Clone() {
		MonoBehaviour m = (MonoBehaviour)base.Clone();
		m.awake = m.started = false;
		return m;
	}

	internal override void Enable() {
		if (!awake) {
			awake = true;
			Call("Awake");
		}
		Call("OnEnable");
	}

	public void StartCoroutine(string method) { StartCoroutine((IEnumerator)Call(method)); }
	public void StartCoroutine(IEnumerator routine) { PlayerLoop.Resume(this, routine); }
	public void Invoke(string method, float seconds) { PlayerLoop.After(seconds, this, () => Call(method)); }
	public static void print(object message) { Debug.Log(message); }
}

public class Transform : Component, IEnumerable {
	public Vector3 eulerAngles;
	internal List<Transform> children = new List<Transform>();
	Transform up;
	Vector3 local;

	// Children move with their parent; rotation is not carried to them.
	public Vector3 position {
		get { return up is null ? local : up.position + local; }
		set { local = up is null ? value : value - up.position; }
	}

	public Transform parent {
		get { return up; }
		set {
			Vector3 world = position;
			if (!(up is null))
				up.children.Remove(this);
			up = value;
			if (!(up is null))
				up.children.Add(this);
			position = world;
		}
	}

	/// <summary>
	/// Only a direct child's name matches here; Unity's Transform.Find also takes a slash-separated
	/// path.
	/// </summary>
	public Transform Find(string childName) {
		return children.FirstOrDefault(c => c.gameObject.name == childName);
	}

	public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
}

public struct AnimatorStateInfo { }

public class StateMachineBehaviour {
	public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
}

public class Animator : Behaviour {
	// The controller as the scene sets it: each state's length and the behaviours attached to it.
	internal Dictionary<string, (float length, StateMachineBehaviour[] behaviours)> states = new Dictionary<string, (float, StateMachineBehaviour[])>();
	internal string entry, state;
	float time;
	bool ended;

	public void Play(string stateName) {
		state = stateName;
		time = 0;
		ended = false;
	}
	/// <summary>
	/// The switch is immediate here; Unity blends over the transition time.
	/// </summary>
	public void CrossFade(string stateName, float transition) { Play(stateName); }

	internal override void Enable() {
		if (entry != null)
			Play(entry);
	}

	internal override void Step() {
		if (!enabled || state == null || ended || !states.ContainsKey(state))
			return;
		time += Time.deltaTime;
		if (time < states[state].length)
			return;
		ended = true;
		foreach (StateMachineBehaviour b in states[state].behaviours)
			b.OnStateExit(this, new AnimatorStateInfo(), 0);
	}
}

public class BoxCollider : Behaviour { }

public class Rigidbody : Component {
	Vector3 velocity;
	public void AddForce(Vector3 force) { velocity += force * 0.02f; }
	// The force is turned by the object's rotation, applied in Unity's order: z, then x, then y.
	public void AddRelativeForce(Vector3 force) {
		Vector3 a = transform.eulerAngles * (float)(Math.PI / 180);
		float x = force.x * (float)Math.Cos(a.z) - force.y * (float)Math.Sin(a.z);
		float y = force.x * (float)Math.Sin(a.z) + force.y * (float)Math.Cos(a.z);
		float z = force.z;
		float y2 = y * (float)Math.Cos(a.x) - z * (float)Math.Sin(a.x);
		float z2 = y * (float)Math.Sin(a.x) + z * (float)Math.Cos(a.x);
		AddForce(new Vector3(x * (float)Math.Cos(a.y) + z2 * (float)Math.Sin(a.y), y2, z2 * (float)Math.Cos(a.y) - x * (float)Math.Sin(a.y)));
	}
	/// <summary>
	/// Velocity never changes here, with no gravity or drag, unlike a default Unity Rigidbody,
	/// which falls.
	/// </summary>
	internal override void Step() { transform.position += velocity * Time.deltaTime; }
}

public class ParticleSystem : Component {
	public float startSize = 1;
	public Color startColor = new Color(1, 1, 1, 1);
}

public class Light : Behaviour {
	public float intensity = 1;
}

public class AudioClip : Object { }
public class Sprite : Object { }

// A sound prints its own line on standard output when it starts to play.
public class AudioSource : Behaviour {
	public AudioClip clip;
	public float volume = 1;
	public void Play() { Console.WriteLine("sound: " + (clip is null ? "none" : clip.name)); }
	// The delay is counted in samples at 44.1 kHz.
	public void Play(ulong delay) { PlayerLoop.After(delay / 44100f, null, Play); }
}

public class Camera : Behaviour {
	public float orthographicSize = 5;
	public static Camera main {
		// The first active object with a Camera is taken here; Unity picks the enabled camera
		// tagged MainCamera.
		get { return PlayerLoop.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
	}
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
	public static Vector3 up { get { return new Vector3(0, 1, 0); } }
	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color operator +(Color x, Color y) { return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }
	public static Color operator -(Color x, Color y) { return new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a); }
	public static Color operator /(Color x, float d) { return new Color(x.r / d, x.g / d, x.b / d, x.a / d); }
}

public static class Random {
	static readonly System.Random random = new System.Random();
	public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	public static int Range(int min, int max) { return random.Next(min, max); }
}

public static class Mathf {
	public static int Min(int a, int b) { return Math.Min(a, b); }
	public static float Max(float a, float b) { return Math.Max(a, b); }
	public static float Abs(float f) { return Math.Abs(f); }
}

public static class Time {
	public static float timeScale = 1;
	/// <summary>
	/// Every frame lasts 0.02 s of game time here; in Unity, deltaTime follows the real frame time.
	/// </summary>
	public static float deltaTime { get { return 0.02f * timeScale; } }
}

public static class Debug {
	public static void Log(object message) { Console.Error.WriteLine(message); }
}

public enum ScreenOrientation { Portrait, LandscapeLeft }

public static class Screen {
	public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
}

public class HideInInspector : Attribute { }

public class WaitForSeconds {
	internal float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

// Kept as "key=value" lines in the file that PlayerPrefs.path names.
public static class PlayerPrefs {
	internal static string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
	static string loaded;
	static Dictionary<string, string> prefs;

	static Dictionary<string, string> Prefs() {
		if (loaded != path) {
			loaded = path;
			prefs = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		}
		return prefs;
	}
	static void Set(string key, string value) {
		Prefs()[key] = value;
		File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
	}

	public static bool HasKey(string key) { return Prefs().ContainsKey(key); }
	public static int GetInt(string key) { return int.Parse(Prefs()[key]); }
	public static void SetInt(string key, int value) { Set(key, value.ToString()); }
	public static string GetString(string key) { return Prefs()[key]; }
	public static void SetString(string key, string value) { Set(key, value); }
}

// A real GET, made at once; a file:// URL reads the file.
public class WWW {
	static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
	public string text, error;

	public WWW(string url) {
		try {
			Uri uri = new Uri(url);
			if (uri.IsFile) {
				text = File.ReadAllText(uri.LocalPath);
				return;
			}
			HttpResponseMessage response = client.GetAsync(uri).Result;
			text = response.Content.ReadAsStringAsync().Result;
			if (!response.IsSuccessStatusCode)
				error = (int)response.StatusCode + " " + response.ReasonPhrase;
		}
		catch (Exception e) {
			error = e.GetBaseException().Message;
		}
	}
}
}
