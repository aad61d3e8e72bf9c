// Stand-in for the Unity engine (UnityEngine): the types and members the scripts use, and the
// engine's player loop (Engine) that calls the scripts' lifecycle methods by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		/// <summary>
		/// Unlike Unity's Instantiate, this copies no child objects, and each component is a
		/// shallow field-by-field copy.
		/// </summary>
		public static GameObject Instantiate(GameObject original)
		{
			GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag, activeSelf = original.activeSelf };
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components) {
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.Add(clone);
			}
			return copy;
		}

		public static T[] FindObjectsOfType<T>() =>
			Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
			Engine.Refresh();
		}

		public T AddComponent<T>() where T : Component, new() => (T)Add(new T { gameObject = this });

		internal Component Add(Component c)
		{
			components.Add(c);
			if (c is MonoBehaviour b) {
				Engine.behaviours.Add(b);
				Engine.Refresh();
			}
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public bool CompareTag(string t) => tag == t;

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string t) =>
			Engine.objects.Where(o => o.tag == t && o.activeInHierarchy).ToArray();

		/// <summary>Calls the method of that name on each of this object's scripts.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) {
				Engine.Call(b, methodName, value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public bool CompareTag(string t) => gameObject.CompareTag(t);
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale = new Vector3(1, 1, 1);
		private Transform parentTransform;
		private readonly List<Transform> children = new List<Transform>();

		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				parentTransform?.children.Add(this);
			}
		}

		public IEnumerator GetEnumerator() => children.GetEnumerator();
	}

	public class Collider : Component { }

	public class Material
	{
		public Texture mainTexture;
	}

	public class MeshRenderer : Component
	{
		public Material[] materials = { new Material() };
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class MonoBehaviour : Component
	{
		internal bool awoken, live, started;

		/// <summary>
		/// Yielded values are ignored: a routine advances once per frame after Update, unlike
		/// Unity, where for example WaitForSeconds delays it.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext()) {
				Engine.coroutines.Add(routine);
			}
		}

		internal void Remove()
		{
			destroyed = true;
			gameObject.components.Remove(this);
			Engine.behaviours.Remove(this);
		}
	}

	/// <summary>
	/// The player loop: Awake and OnEnable when a behaviour goes live, Start before its first Update,
	/// Update, coroutines, LateUpdate, and OnDisable when it stops being live.
	/// </summary>
	public static class Engine
	{
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<IEnumerator> coroutines = new List<IEnumerator>();
		internal static List<GameObject> objects = new List<GameObject>();
		static bool loading;
		public static bool running { get; private set; }

		/// <summary>Starts a new scene: what is made until Load is its content.</summary>
		public static void Begin()
		{
			Quit();
			behaviours.Clear();
			coroutines.Clear();
			objects.Clear();
			loading = true;
			running = true;
			Time.timeScale = 1;
		}

		public static void Load()
		{
			loading = false;
			Refresh();
		}

		internal static void Refresh()
		{
			if (loading || !running) return;
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				bool live = !b.destroyed && b.gameObject.activeInHierarchy;
				if (live == b.live) continue;
				b.live = live;
				if (!live) {
					Call(b, "OnDisable");
					continue;
				}
				if (!b.awoken) {
					b.awoken = true;
					Call(b, "Awake");
				}
				Call(b, "OnEnable");
			}
		}

		public static void Frame(float seconds, KeyCode key = KeyCode.None)
		{
			if (!running) return;
			Input.keyUp = key;
			Time.unscaledDeltaTime = seconds;
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (b.live && !b.started) {
					b.started = true;
					Call(b, "Start");
				}
			}
			Send("Update");
			foreach (IEnumerator routine in coroutines.ToArray()) {
				if (!routine.MoveNext()) coroutines.Remove(routine);
			}
			Send("LateUpdate");
			Input.keyUp = KeyCode.None;
		}

		/// <summary>Calls the method of that name on every live script, as the phone does with OnApplicationPause.</summary>
		public static void Send(string message, object value = null)
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (b.live && b.started && running) Call(b, message, value);
			}
		}

		public static void Quit()
		{
			running = false;
			foreach (MonoBehaviour b in behaviours.Where(b => b.live).ToArray()) {
				b.live = false;
				Call(b, "OnDisable");
			}
		}

		internal static void Call(MonoBehaviour b, string name, object value = null)
		{
			MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) =>
			new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float unscaledDeltaTime;
		public static float deltaTime => unscaledDeltaTime * timeScale;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		internal static KeyCode keyUp;
		public static bool GetKeyUp(KeyCode key) => key == keyUp;
	}

	public static class Application
	{
		public static void OpenURL(string url) => Console.WriteLine("[Application] opened " + url);
		public static void Quit() => Engine.Quit();
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine("[Debug] " + message);
	}

	/// <summary>Keeps each value in a file in the working directory, one "key, kind, value" line.</summary>
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";

		static Dictionary<string, string[]> Read() => File.Exists(path)
			? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0])
			: new Dictionary<string, string[]>();

		static string Get(string key, string kind) =>
			Read().TryGetValue(key, out string[] p) && p[1] == kind ? p[2] : null;

		/// <summary>
		/// Every Set rewrites the file at once, unlike Unity, which saves PlayerPrefs on quit or on
		/// PlayerPrefs.Save.
		/// </summary>
		static void Set(string key, string kind, string value)
		{
			Dictionary<string, string[]> all = Read();
			all[key] = new[] { key, kind, value };
			File.WriteAllLines(path, all.Values.Select(p => string.Join("\t", p)));
		}

		public static int GetInt(string key) => int.Parse(Get(key, "int") ?? "0");
		public static void SetInt(string key, int value) => Set(key, "int", value.ToString());
		public static float GetFloat(string key) => float.Parse(Get(key, "float") ?? "0", System.Globalization.CultureInfo.InvariantCulture);
		public static void SetFloat(string key, float value) => Set(key, "float", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		public static string GetString(string key) => Get(key, "string") ?? "";
		public static void SetString(string key, string value) => Set(key, "string", value);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class RawImage : MonoBehaviour
	{
		public Texture texture;
	}

	/// <summary>A clickable UI object; the editor wires onClick to a script's method.</summary>
	public class Button : MonoBehaviour
	{
		/// <summary>
		/// A plain Action stands in for Unity's onClick, which is a UnityEvent that callers
		/// subscribe to with AddListener.
		/// </summary>
		public Action onClick;
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Named by the scripts' usings; no member is called.</summary>
	public static class SceneManager { }
}
