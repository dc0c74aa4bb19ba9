// Stand-in for the Unity player's loop and its static services (Time, Input, Debug, Application,
// Screen, PlayerPrefs, Resources, SceneManager). One frame is one fixed step of 0.02 s; the host
// (Host.cs) drives it. No renderer, no physics engine, no animation playback.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class Engine
	{
		internal const float step = 0.02f;
		internal static int generation, lastId, frame;
		internal static bool deferring;
		internal static string sceneName = "Scene";
		internal static int loadedScene = -1;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static Dictionary<Object, float> pendingDestroy = new Dictionary<Object, float>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Timer> timers = new List<Timer>();
		internal static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static List<string> log = new List<string>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal class Timer
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float due, repeat;
		}

		internal static IEnumerable<GameObject> SceneObjects() => objects.Where(go => go.Alive && !go.IsAsset).ToArray();

		internal static IEnumerable<T> All<T>() where T : Component =>
			SceneObjects().SelectMany(go => go.components.OfType<T>()).ToArray();

		internal static void Activate(Behaviour b)
		{
			if (deferring || !b.Alive || b.go.IsAsset || !b.go.activeInHierarchy) return;
			if (!b.awoken) {
				b.awoken = true;
				Send(b, "Awake");
				if (!b.Alive) return;
			}
			if (b._enabled && !b.onEnabled) {
				b.onEnabled = true;
				Send(b, "OnEnable");
			}
		}

		internal static void Deactivate(Behaviour b)
		{
			if (!b.onEnabled) return;
			b.onEnabled = false;
			Send(b, "OnDisable");
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>()) {
				if (b.go.activeInHierarchy) Activate(b);
				else Deactivate(b);
			}
		}

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = m;
		}

		/// <summary>Calls a message by name; an exception is logged and the loop goes on, as in Unity.</summary>
		internal static void Send(Component c, string message, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), message);
			if (m == null) return;
			try {
				m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e) {
				Debug.Log("Exception in " + c.GetType().Name + "." + message + ": " + e.InnerException);
			}
		}

		static bool Runs(Behaviour b) => b.Alive && b.started && b._enabled && b.go.activeInHierarchy;

		static void SendAll(string message)
		{
			foreach (Behaviour b in All<Behaviour>())
				if (Runs(b)) Send(b, message);
		}

		internal static void Frame()
		{
			frame++;
			foreach (Behaviour b in All<Behaviour>())
				if (b.Alive && b.awoken && !b.started && b._enabled && b.go.activeInHierarchy) {
					b.started = true;
					Send(b, "Start");
				}
			SendAll("FixedUpdate");
			// Animators are evaluated right after FixedUpdate, whatever their updateMode, and
			// OnAnimatorIK gets layer 0 only; in Unity an animator in Normal mode is evaluated
			// after Update and the coroutines, just before LateUpdate, and OnAnimatorIK is called
			// for each layer that has an IK pass.
			foreach (Animator a in All<Animator>()) {
				if (!a.Alive || !a._enabled || !a.go.activeInHierarchy) continue;
				a.ResetBones();
				foreach (Behaviour b in a.go.components.OfType<MonoBehaviour>().ToArray()) if (Runs(b)) Send(b, "OnAnimatorMove");
				foreach (Behaviour b in a.go.components.OfType<MonoBehaviour>().ToArray()) if (Runs(b)) Send(b, "OnAnimatorIK", 0);
			}
			foreach (Rigidbody r in All<Rigidbody>()) {
				if (!r.Alive || r.isKinematic || !r.go.activeInHierarchy) continue;
				if (r.useGravity) r.velocity += Physics.gravity * step;
				r.transform.position += r.velocity * step;
			}
			Resume(true);
			SendAll("Update");
			foreach (Timer t in timers.ToArray()) {
				if (!timers.Contains(t) || t.due > Time.time + 1e-4f) continue;
				if (!t.owner) { timers.Remove(t); continue; }
				if (t.repeat < 0) timers.Remove(t);
				else t.due += Math.Max(t.repeat, step);
				Send(t.owner, t.method);
			}
			Resume(false);
			SendAll("LateUpdate");
			KeyValuePair<Object, float>[] due;
			while ((due = pendingDestroy.Where(p => p.Value <= Time.time + 1e-4f).ToArray()).Length > 0)
				foreach (var p in due) {
					pendingDestroy.Remove(p.Key);
					DestroyNow(p.Key);
				}
			down.Clear();
			up.Clear();
		}

		static void Resume(bool fixedStep)
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!co.owner || !co.owner.go.activeInHierarchy) { coroutines.Remove(co); continue; }
				if ((co.waitingFor is WaitForFixedUpdate) != fixedStep || co.frame >= frame) continue;
				co.Step();
				if (co.done) coroutines.Remove(co);
			}
		}

		static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject g) {
				foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToArray()) Kill(c);
				g.transform._parent?.children.Remove(g.transform);
				objects.Remove(g);
			}
			else if (o is Component c) {
				if (c is Transform) return;
				Kill(c);
				c.go.components.Remove(c);
			}
			o.destroyed = true;
		}

		static void Kill(Component c)
		{
			if (c is Behaviour b) {
				Deactivate(b);
				if (b.awoken) Send(b, "OnDestroy");
			}
			c.destroyed = true;
		}

		/// <summary>Copies a hierarchy: field initialisers, then serialized fields, references into the copy remapped.</summary>
		internal static Dictionary<Object, Object> Clone(GameObject src, Action<Transform> place = null)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, null, map);
			copy.name = src.name + "(Clone)";
			place?.Invoke(copy.transform);
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			foreach (var pair in map.ToArray())
				if (pair.Value is Behaviour b) Activate(b);
			return map;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform._parent = parent;
			parent?.children.Add(go.transform);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
				if (!(c is Transform) && c.Alive) {
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					go.Attach(n);
					map[c] = n;
				}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					bool stub = t.Assembly == typeof(Object).Assembly;
					if (f.IsNotSerialized || (!stub && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
					if (typeof(IDictionary).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			if (from is Behaviour b) ((Behaviour)to)._enabled = b._enabled;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
			if (v is Array a) {
				var copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType) {
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in list) copy.Add(Remap(x, map));
				return copy;
			}
			return v;
		}
	}

	public static class Time
	{
		public static float time => Engine.frame * Engine.step;
		public static float fixedTime => time;
		/// <summary>
		/// Always 0.02 here, the same as fixedDeltaTime; Unity's deltaTime is the measured length
		/// of the last frame.
		/// </summary>
		public static float deltaTime => Engine.step;
		public static float fixedDeltaTime => Engine.step;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.log.Add(message?.ToString());
			Console.WriteLine(message);
		}

		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, Android = 11, LinuxPlayer = 13 }
	public enum SystemLanguage { English = 10, Russian = 30, Unknown = 42 }

	public static class Application
	{
		/// <summary>The folder named by the environment variable GAME_DATA_PATH, else a folder under local application data.</summary>
		public static string persistentDataPath
		{
			// Unity sets this path from the platform and the project's company and product names,
			// not from an environment variable.
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// A fixed value here; Unity returns the version set in the project's player settings.
		/// </summary>
		public static string version => "1.0";

		public static RuntimePlatform platform =>
			OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer :
			OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

		public static SystemLanguage systemLanguage
		{
			get
			{
				// Any language but Russian or English gives Unknown here; Unity tells many more
				// languages apart.
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName) {
					case "ru": return SystemLanguage.Russian;
					case "en": return SystemLanguage.English;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		/// <summary>No renderer: writes a blank (black) PNG of the screen size times superSize.</summary>
		public static void CaptureScreenshot(string filename, int superSize = 0)
		{
			int n = Math.Max(1, superSize), w = Screen.width * n, h = Screen.height * n;
			var pixels = new MemoryStream();
			using (var z = new ZLibStream(pixels, CompressionLevel.Fastest, true)) {
				var row = new byte[1 + w * 3];
				for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
			}
			var header = new byte[13];
			BigEndian(header, 0, w);
			BigEndian(header, 4, h);
			header[8] = 8;
			header[9] = 2;
			using (FileStream file = File.Create(filename)) {
				file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
				Chunk(file, "IHDR", header);
				Chunk(file, "IDAT", pixels.ToArray());
				Chunk(file, "IEND", new byte[0]);
			}
		}

		static void BigEndian(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			var b = new byte[12 + data.Length];
			BigEndian(b, 0, data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++) {
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian(b, 8 + data.Length, (int)~crc);
			s.Write(b, 0, b.Length);
		}
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Screen
	{
		/// <summary>
		/// Fixed and writable here; Unity's Screen.width and Screen.height are read-only and give
		/// the real size of the window or display.
		/// </summary>
		public static int width = 1280, height = 720;
		public static int sleepTimeout;
	}

	/// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath, so they last between runs.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, string> Values
		{
			get
			{
				if (loadedFrom != File) {
					loadedFrom = File;
					values = System.IO.File.Exists(loadedFrom)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(loadedFrom))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		internal static void Reload() => loadedFrom = null;

		static void Set(string key, string value)
		{
			Values[key] = value;
			// Every set writes the whole file at once here; Unity keeps changes in memory until
			// PlayerPrefs.Save is called or the application quits.
			System.IO.File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
		}

		static string Get(string key, string kind) =>
			Values.TryGetValue(key, out string v) && v.StartsWith(kind) ? v.Substring(2) : null;

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = Get(key, "i:");
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));

		public static float GetFloat(string key, float defaultValue = 0)
		{
			string v = Get(key, "f:");
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));

		public static void DeleteAll()
		{
			Values.Clear();
			System.IO.File.Delete(loadedFrom);
		}
	}

	public enum KeyCode { Backslash = 92, LeftShift = 304 }

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Engine.held.Contains(key.ToString());
		public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key.ToString());
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object =>
			Engine.resources.TryGetValue(path, out Object o) ? o as T : null;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public Scene(string name, bool isLoaded) { this.name = name; this.isLoaded = isLoaded; }
		public string name { get; }
		public bool isLoaded { get; }
	}

	public static class SceneManager
	{
		/// <summary>There are no scene files: the scene's objects are unloaded, go at the end of the frame, and the index is recorded.</summary>
		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.loadedScene = sceneBuildIndex;
			foreach (GameObject go in Engine.SceneObjects())
				if (go.transform.parent == null) { go.unloading = true; Object.Destroy(go); }
		}
	}
}
