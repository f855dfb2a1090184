// Stand-in for the Unity engine (namespace UnityEngine), not Unity itself: only the members that the
// scripts in src/ and the example host call, written from those callers. It runs the scripts'
// lifecycle, coroutines, 2D triggers, input, time and level loads for one host program; it draws
// nothing and plays no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public enum KeyCode { Escape }

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0);
		public static Vector3 left => new Vector3(-1, 0);
		public static Vector3 down => new Vector3(0, -1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color operator +(Color p, Color q) => new Color(p.r + q.r, p.g + q.g, p.b + q.b, p.a + q.a);
		public static Color operator -(Color p, Color q) => new Color(p.r - q.r, p.g - q.g, p.b - q.b, p.a - q.a);
	}

	public struct Quaternion { public static Quaternion identity; }

	public class Object {
		public string name;
		/// <summary>
		/// The rotation argument is ignored here, unlike Unity, which applies it to the copy.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Instantiate(original, position);
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.destroying.Add(obj); }
		/// <summary>
		/// Only a GameObject works here; a Component throws InvalidCastException, unlike Unity,
		/// which also keeps a component's object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		/// <summary>Stand-in only: a prefab is kept out of the scene; Instantiate puts copies of it in.</summary>
		public bool prefab;
		internal bool kept;
		internal readonly List<Component> components = new List<Component>();
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && !prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			Engine.Attach(component);
			if (component is Behaviour b && b.live) Engine.Wake(b);
			return component;
		}

		public void SetActive(bool value) {
			var under = Engine.behaviours.Where(b => b.gameObject.IsUnder(this)).ToList();
			var was = under.Where(b => b.live).ToList();
			activeSelf = value;
			foreach (var b in under) {
				if (b.live && !was.Contains(b)) Engine.Wake(b);
				else if (!b.live && was.Contains(b)) Engine.Sleep(b);
			}
		}

		bool IsUnder(GameObject other) => this == other || transform.parent != null && transform.parent.gameObject.IsUnder(other);

		/// <summary>
		/// A name no component has does nothing here, unlike Unity, whose default options log an
		/// error when no receiver is found.
		/// </summary>
		public void SendMessage(string methodName) {
			foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, methodName);
		}

		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal void CopyTo(GameObject target) {
			var copy = (Component)MemberwiseClone();
			copy.gameObject = target;
			if (copy is Behaviour b) b.awoken = b.started = false;
			if (copy is MonoBehaviour m) m.routines = new List<MonoBehaviour.Routine>();
			Engine.Attach(copy);
		}
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain field: setting it sends no OnEnable or OnDisable here, unlike Unity, where the
		/// change calls them at once.
		/// </summary>
		public bool enabled = true;
		internal bool awoken, started;
		internal bool live => enabled && gameObject.activeInHierarchy;
	}

	/// <summary>Position only: children follow their parent's position.</summary>
	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
		public void Translate(Vector3 translation) { position += translation; }
	}

	public class MonoBehaviour : Behaviour {
		internal class Routine { public string name; public IEnumerator body; public int frame; public double until; }
		internal List<Routine> routines = new List<Routine>();

		/// <summary>Runs the method up to its first yield at once.</summary>
		public void StartCoroutine(string methodName) {
			var routine = new Routine { name = methodName, body = (IEnumerator)Engine.Send(this, methodName) };
			routines.Add(routine);
			Advance(routine);
		}
		public void StopCoroutine(string methodName) { routines.RemoveAll(r => r.name == methodName); }
		public void StopAllCoroutines() { routines.Clear(); }

		internal void Step() {
			foreach (var r in routines.ToList())
				if (routines.Contains(r) && Engine.frame > r.frame && Time.now + 1e-6 >= r.until) Advance(r);
		}

		// yield return 0 waits one frame, WaitForSeconds scaled time
		void Advance(Routine r) {
			if (!r.body.MoveNext()) { routines.Remove(r); return; }
			r.frame = Engine.frame;
			r.until = Time.now + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A box of size centred on the object, for taps (BoxCollider) or triggers (BoxCollider2D).</summary>
	public class Collider : Behaviour { public Vector3 size; }
	public class BoxCollider : Collider { }
	public class Collider2D : Collider { }
	public class BoxCollider2D : Collider2D { }

	/// <summary>A 640 x 960 screen, pixel (0,0) at the bottom left, the world's origin at its centre.</summary>
	public class Camera {
		public static Camera main = new Camera();
		public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x - 320, position.y - 480, position.z);
	}

	public static class Time {
		public static float timeScale = 1;
		/// <summary>Frames of 1/60 s, scaled.</summary>
		public static float deltaTime => timeScale / 60f;
		internal static double now;
	}

	/// <summary>The host sets the pointer and what is held down; Down and Up are true in the frame of the change.</summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static bool mouseBefore;
		static HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
		/// <summary>
		/// The button argument is ignored, so every index reads the one held flag, unlike Unity,
		/// which tracks each button apart.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => mouseHeld && !mouseBefore;
		public static bool GetMouseButtonUp(int button) => !mouseHeld && mouseBefore;
		public static bool GetKeyDown(KeyCode key) => keysHeld.Contains(key) && !keysBefore.Contains(key);
		internal static void EndFrame() {
			mouseBefore = mouseHeld;
			keysBefore = new HashSet<KeyCode>(keysHeld);
		}
	}

	public static class Application {
		public static int loadedLevel;
		public static event Action quitting;
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		/// <summary>
		/// Only raises quitting and returns; the program keeps running, unlike a Unity player,
		/// which then closes.
		/// </summary>
		public static void Quit() { quitting?.Invoke(); }
	}

	/// <summary>Ints kept in PlayerPrefs.txt in the working directory, read at first use, written on each change.</summary>
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;
		static Dictionary<string, int> Values => values ??= File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) { Values[key] = value; Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		static void Save() { File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value)); }
	}

	public static class AudioListener { public static float volume = 1; }

	public class AudioClip : Object { }

	/// <summary>A device stand-in: plays nothing, remembers its clip and the one-shots it was asked for.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public readonly List<AudioClip> oneShots = new List<AudioClip>();
		public void Play() { }
		public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		/// <summary>
		/// Max is never returned here, unlike Unity's float Range, which includes it.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	/// <summary>Stand-in only: the host's side of the engine, frames, level loads and what is in the scene.</summary>
	public static class Engine {
		/// <summary>Set by the host: builds level n; its behaviours wake once it returns.</summary>
		public static Action<int> BuildLevel;
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Object> destroying = new List<Object>();
		internal static int? pendingLevel;
		internal static int frame;
		static bool building;
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>One frame: pending Starts, triggers, Update, coroutines, then destroys and a level load.</summary>
		public static void Frame() {
			frame++;
			Time.now += Time.deltaTime;
			foreach (var b in behaviours.OfType<MonoBehaviour>().Where(b => !b.started).ToList())
				if (b.live) { b.started = true; Send(b, "Start"); }
			Touch();
			foreach (var b in behaviours.OfType<MonoBehaviour>().ToList())
				if (b.live && b.started) Send(b, "Update");
			foreach (var b in behaviours.OfType<MonoBehaviour>().ToList())
				if (b.live) b.Step();
			Input.EndFrame();
			foreach (var o in destroying.ToList()) Remove(o);
			destroying.Clear();
			if (pendingLevel is int level) Load(level);
		}

		/// <summary>Ends every object not kept by DontDestroyOnLoad, then builds the level.</summary>
		public static void Load(int level) {
			pendingLevel = null;
			foreach (var g in objects.Where(g => !g.kept && g.transform.parent == null).ToList()) Remove(g);
			Application.loadedLevel = level;
			building = true;
			BuildLevel(level);
			building = false;
			foreach (var b in behaviours.ToList())
				if (b.live && !b.awoken) Wake(b);
		}

		public static bool Overlaps(Collider c, Vector3 position, Vector3 size) {
			var p = c.transform.position;
			return Math.Abs(p.x - position.x) * 2 < c.size.x + size.x && Math.Abs(p.y - position.y) * 2 < c.size.y + size.y;
		}

		internal static T Instantiate<T>(T original, Vector3 position) where T : Object {
			var source = original as GameObject ?? (original as Component).gameObject;
			int first = behaviours.Count;
			var copy = Copy(source, null);
			copy.transform.position = position;
			foreach (var b in behaviours.Skip(first).ToList())
				if (b.live) Wake(b);
			return original is Component c ? (T)(Object)copy.components[source.components.IndexOf(c)] : (T)(Object)copy;
		}

		static GameObject Copy(GameObject source, Transform parent) {
			var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			foreach (var c in source.components.Skip(1)) c.CopyTo(copy);
			foreach (var child in objects.Where(g => g.transform.parent == source.transform).ToList()) Copy(child, copy.transform);
			return copy;
		}

		internal static void Attach(Component c) {
			c.gameObject.components.Add(c);
			if (c is Behaviour b) behaviours.Add(b);
		}

		internal static void Wake(Behaviour b) {
			if (building) return;
			if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
			Send(b, "OnEnable");
		}

		internal static void Sleep(Behaviour b) {
			if (!b.awoken) return;
			Send(b, "OnDisable");
			(b as MonoBehaviour)?.StopAllCoroutines();
		}

		static void Remove(Object o) {
			if (o is Component c) {
				if (c is Behaviour b && b.live) Sleep(b);
				c.gameObject.components.Remove(c);
				behaviours.Remove(c as Behaviour);
			}
			else if (o is GameObject g && objects.Contains(g)) {
				foreach (var child in objects.Where(k => k.transform.parent == g.transform).ToList()) Remove(child);
				foreach (var b in g.components.OfType<Behaviour>()) {
					if (b.live) Sleep(b);
					behaviours.Remove(b);
				}
				objects.Remove(g);
			}
		}

		// 重なり始めた二つのトリガーの両方に OnTriggerEnter2D を送る
		static void Touch() {
			// Any two live boxes meet here with no Rigidbody2D needed, unlike Unity, where one of
			// the pair must have one.
			var all = behaviours.OfType<BoxCollider2D>().Where(c => c.live).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					if (!Overlaps(all[i], all[j].transform.position, all[j].size)) continue;
					now.Add((all[i], all[j]));
					if (touching.Contains((all[i], all[j]))) continue;
					Enter(all[i], all[j]);
					Enter(all[j], all[i]);
				}
			touching = now;
		}

		static void Enter(Collider2D c, Collider2D other) {
			foreach (var b in c.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(b, "OnTriggerEnter2D", other);
		}

		internal static object Send(Component c, string name, params object[] args) {
			var key = (c.GetType(), name);
			if (!methods.TryGetValue(key, out var m))
				methods[key] = m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
		}
	}
}
