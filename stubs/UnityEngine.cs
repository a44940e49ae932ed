// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts call, plus
// Engine, the host's part (frames, scene unload, trace). Not Unity's code: a small engine that runs
// the scripts' lifecycle, Invoke, deferred Destroy, ray casts against collider boxes and per-frame input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The host's side: the scene's objects, the player loop and the trace of what a player would see.
	public static class Engine
	{
		public static TextWriter Trace;
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<GameObject> Doomed = new List<GameObject>();
		static readonly List<(MonoBehaviour target, string method, float due)> Invokes = new List<(MonoBehaviour, string, float)>();

		public static IEnumerable<GameObject> All { get { return Objects.ToArray(); } }

		internal static void Log(string line)
		{
			if (Trace != null) Trace.WriteLine(line);
		}

		internal static bool Call(object target, string method, params object[] args)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType) {
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args.Select(a => a.GetType()).ToArray(), null)
					?? t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) {
					m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
					return true;
				}
			}
			return false;
		}

		internal static void Invoke(MonoBehaviour target, string method, float seconds)
		{
			Invokes.Add((target, method, Time.time + seconds));
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return Objects.ToArray().Where(o => o.activeSelf && !o.destroyed).SelectMany(o => o.Components.OfType<MonoBehaviour>().ToArray());
		}

		// One frame of the player loop: Start, Update, due Invokes, tweens, deferred destroys, then
		// the frame's input is cleared. Scene time advances by seconds times Time.timeScale.
		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			// A script enabled during another's Start starts in the same frame.
			MonoBehaviour[] starting;
			while ((starting = Behaviours().Where(b => b.awake && !b.started).ToArray()).Length > 0) {
				foreach (MonoBehaviour b in starting) {
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started && !b.destroyed)) {
				Call(b, "Update");
			}
			foreach (var due in Invokes.Where(i => i.due <= Time.time).ToArray()) {
				Invokes.Remove(due);
				if (due.target) Call(due.target, due.method);
			}
			DG.Tweening.Tween.UpdateAll(Time.deltaTime);
			foreach (GameObject o in Doomed.ToArray()) o.Die();
			Doomed.Clear();
			Input.mouseDown = Input.mouseUp = false;
			Input.keyDown = KeyCode.None;
		}

		// Destroys every object at once, as loading another scene does.
		public static void Unload()
		{
			foreach (GameObject o in Objects.ToArray()) o.Die();
			Invokes.Clear();
			DG.Tweening.Tween.Running.Clear();
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object o)
		{
			// Only a GameObject is queued; a component passed here stays, while Unity removes it
			// from its object.
			if (o is GameObject go) Engine.Doomed.Add(go);
		}

		/// <summary>
		/// Makes a blank object with only a Transform, and gives null when T is not GameObject;
		/// Unity copies the original with its components and children.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject clone = new GameObject(original.name + "(Clone)");
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.Log("spawned " + clone.name + " at " + position);
			return clone as T;
		}

		public static T FindObjectOfType<T>() where T : Component
		{
			return Engine.Objects.Where(o => o.activeSelf && !o.destroyed).SelectMany(o => o.Components.OfType<T>()).FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; }
		public readonly Transform transform;
		internal readonly List<Component> Components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			Engine.Objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			Components.Add(c);
			if (activeSelf && c is MonoBehaviour b) b.Enable();
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return Components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Wakes or disables only this object's own scripts; Unity also deactivates the children in
		/// the hierarchy and calls their OnDisable.
		/// </summary>
		public void SetActive(bool value)
		{
			if (value == activeSelf || destroyed) return;
			activeSelf = value;
			Engine.Log((value ? "shown " : "hidden ") + name);
			foreach (MonoBehaviour b in Components.OfType<MonoBehaviour>().ToArray()) {
				if (value) b.Enable(); else Engine.Call(b, "OnDisable");
			}
		}

		// Calls the method, private ones too, on every script of this object, as Unity does.
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour b in Components.OfType<MonoBehaviour>().ToArray()) {
				received |= value == null ? Engine.Call(b, methodName) : Engine.Call(b, methodName, value);
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Child objects live on; Unity destroys an object's children with it.
		/// </summary>
		internal void Die()
		{
			if (destroyed) return;
			foreach (MonoBehaviour b in Components.OfType<MonoBehaviour>().Where(b => b.awake).ToArray()) {
				if (activeSelf) Engine.Call(b, "OnDisable");
				Engine.Call(b, "OnDestroy");
			}
			destroyed = true;
			Components.ForEach(c => c.destroyed = true);
			Engine.Objects.Remove(this);
			Engine.Log("destroyed " + name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public new string name { get { return gameObject.name; } }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;

		internal void Enable()
		{
			if (!awake) {
				awake = true;
				Engine.Call(this, "Awake");
			}
			Engine.Call(this, "OnEnable");
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Invoke(this, methodName, time);
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		Transform parentTransform;
		internal readonly List<Transform> Children = new List<Transform>();

		/// <summary>
		/// Keeps localPosition, so the world position follows the new parent; Unity's parent setter
		/// keeps the world position instead.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) parentTransform.Children.Remove(this);
				parentTransform = value;
				if (value != null) value.Children.Add(this);
			}
		}

		/// <summary>
		/// Adds the parents' positions only; Unity also applies their rotation and scale.
		/// </summary>
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public int childCount { get { return Children.Count; } }
		public Transform GetChild(int index) { return Children[index]; }

		public void Rotate(Vector3 eulers)
		{
			rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		public override string ToString() { return "(" + x.ToString("0.0#") + ", " + y.ToString("0.0#") + ", " + z.ToString("0.0#") + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Unity's order: z, then x, then y, angles in degrees.
		public static Quaternion Euler(float x, float y, float z)
		{
			Func<float, double> half = a => a * Math.PI / 360;
			Quaternion qx = new Quaternion((float)Math.Sin(half(x)), 0, 0, (float)Math.Cos(half(x)));
			Quaternion qy = new Quaternion(0, (float)Math.Sin(half(y)), 0, (float)Math.Cos(half(y)));
			Quaternion qz = new Quaternion(0, 0, (float)Math.Sin(half(z)), (float)Math.Cos(half(z)));
			return qy * qx * qz;
		}

		// The angles Euler takes back, each in 0..360 degrees.
		public Vector3 eulerAngles {
			get {
				Func<double, float> degrees = r => (float)((r * 180 / Math.PI + 360) % 360);
				return new Vector3(degrees(Math.Asin(Math.Max(-1, Math.Min(1, 2 * (w * x - y * z))))),
					degrees(Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
					degrees(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
			}
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
	}

	public class Material : Object { }

	public class Renderer : Component
	{
		Material current;
		/// <summary>
		/// Returns the stored material; Unity's getter gives the renderer its own copy.
		/// </summary>
		public Material material {
			get { return current; }
			set { current = value; Engine.Log(name + " material " + value.name); }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public struct AnimatorStateInfo
	{
		internal string tag;
		public bool IsTag(string tag) { return this.tag == tag; }
	}

	// No state machine: parameters are stored and can be read back; the state's tag is "Idle"
	// unless the host sets stateTag.
	public class Animator : Behaviour
	{
		public string stateTag = "Idle";
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		void Set(string param, object value, string shown)
		{
			parameters[param] = value;
			Engine.Log(name + " animation " + shown);
		}
		public void SetTrigger(string name) { Set(name, true, name); }
		public void SetBool(string name, bool value) { Set(name, value, name + " = " + value); }
		public void SetInteger(string name, int value) { Set(name, value, name + " = " + value); }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { tag = stateTag }; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		/// <summary>
		/// A plain field the host sets; in Unity it is read-only and reports playback.
		/// </summary>
		public bool isPlaying;
		bool muted;
		public bool mute {
			get { return muted; }
			set { if (muted != value) Engine.Log(name + (value ? " muted" : " unmuted")); muted = value; }
		}
		public void PlayOneShot(AudioClip clip) { Engine.Log(name + " plays " + clip.name); }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	// A box of the given size around its transform's position.
	public class Collider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);

		/// <summary>
		/// Reports a hit at distance 0 when the ray starts inside the box, and ignores rotation;
		/// Unity's ray casts skip colliders that contain the origin.
		/// </summary>
		internal bool Hit(Ray ray, float maxDistance, out float distance)
		{
			float near = 0, far = maxDistance;
			for (int i = 0; i < 3; i++) {
				float o = ray.origin[i], d = ray.direction[i];
				float low = transform.position[i] - size[i] / 2, high = transform.position[i] + size[i] / 2;
				if (Math.Abs(d) < 1e-6f) {
					if (o < low || o > high) near = far + 1;
					continue;
				}
				float t1 = (low - o) / d, t2 = (high - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			// Checks each object's own activeSelf only; Unity also skips colliders whose parents
			// are inactive.
			foreach (Collider c in Engine.Objects.Where(o => o.activeSelf && (layerMask & 1 << o.layer) != 0).SelectMany(o => o.Components.OfType<Collider>())) {
				if (c.Hit(ray, maxDistance, out float distance) && distance < hitInfo.distance) {
					hitInfo = new RaycastHit { collider = c, distance = distance };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public static class LayerMask
	{
		// Unity's built-in layers; a project layer is numbered from 8 when first named.
		static readonly List<string> Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public static int NameToLayer(string layerName)
		{
			// Unity returns -1 for a name the project does not define; here any new name gets the
			// next number.
			if (!Layers.Contains(layerName)) Layers.Add(layerName);
			return Layers.IndexOf(layerName);
		}
	}

	// An orthographic camera looking along +z; pixelsPerUnit screen pixels make one world unit.
	public class Camera : Behaviour
	{
		public float pixelsPerUnit = 100;

		public Ray ScreenPointToRay(Vector3 pos)
		{
			Vector3 offset = new Vector3((pos.x - Screen.width / 2f) / pixelsPerUnit, (pos.y - Screen.height / 2f) / pixelsPerUnit, 0);
			return new Ray(transform.position + offset, Vector3.forward);
		}
	}

	public enum KeyCode { None = 0, Escape = 27 }

	// Set by the host for one frame.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseUp;
		public static KeyCode keyDown;
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyDown(KeyCode key) { return key == keyDown; }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory only, so values vanish when the program ends; Unity saves them across
		/// runs.
		/// </summary>
		static readonly Dictionary<string, int> Values = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void DeleteAll() { Values.Clear(); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1, SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width = 800, height = 600, sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static event Action quitting;

		public static void Quit()
		{
			Engine.Log("quit");
			if (quitting != null) quitting();
		}
	}

	public static class Time
	{
		public static float time, deltaTime;
		static float scale = 1;
		public static float timeScale {
			get { return scale; }
			set { if (scale != value) Engine.Log("time scale " + value); scale = value; }
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log("log: " + message); }
		public static void LogError(object message) { Engine.Log("error: " + message); }
	}

	public static class Random
	{
		static readonly System.Random Source = new System.Random();
		public static int Range(int min, int max) { return Source.Next(min, max); }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Resources
	{
		// A blank GameObject for a placeholder file Resources/<path>.* beside the program, else null.
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if (!Directory.Exists(folder) || Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length == 0) return null;
			// Unlike a Unity asset, this object joins the scene's objects, so Engine.All lists it
			// and Engine.Unload destroys it.
			GameObject asset = new GameObject(Path.GetFileName(path));
			asset.activeSelf = false;
			return asset;
		}

		/// <summary>
		/// Frees nothing; Unity unloads assets that nothing references.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		string value;
		public string text {
			get { return value; }
			set { this.value = value; Engine.Log(name + " text \"" + value + "\""); }
		}
	}
}
