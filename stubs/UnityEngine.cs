// Stand-in for the Unity engine: a plain replacement of the members that src/, play/ and tests call,
// so the game's scripts run outside Unity. It draws and plays nothing; physics is axis-aligned boxes
// (triggers and raycasts) and nothing falls. Engine.Step plays one frame for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public enum KeyCode { None, Escape }
public enum RuntimePlatform { LinuxPlayer, Android }
public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => new Vector3(0, 0, 0);
	public static Vector3 forward => new Vector3(0, 0, 1);
	public static Vector3 down => new Vector3(0, -1, 0);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
	internal float magnitude => MathF.Sqrt(x * x + y * y + z * z);
	internal static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	internal static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
	public static Vector3 MoveTowards(Vector3 from, Vector3 to, float step) {
		var d = to - from;
		return d.magnitude <= step ? to : from + d * (step / d.magnitude);
	}
	public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
}

public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity => new Quaternion(0, 0, 0, 1);
	static Quaternion Axis(float deg, float ax, float ay, float az) {
		float h = deg * MathF.PI / 360, s = MathF.Sin(h);
		return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(h));
	}
	// As in Unity: about z, then x, then y.
	public static Quaternion Euler(float x, float y, float z) => Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
	internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
	public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
		a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
		a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
		a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	public static Vector3 operator *(Quaternion q, Vector3 v) {
		var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
		return new Vector3(r.x, r.y, r.z);
	}
}

public struct Color { public static Color red => new Color(); }
public static class Mathf { public static float Floor(float f) => MathF.Floor(f); }
public struct Ray {
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
}
public struct RaycastHit { public Collider collider; }
public class WaitForSeconds { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

public static class Time {
	internal static double now;
	public static float deltaTime;
}

public static class Debug {
	public static void Log(object message) => Console.WriteLine(message);
	public static void LogError(object message) => Console.WriteLine("Error: " + message);
	public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
}

/// <summary>
/// Values live in memory only, and only ints are kept. SetInt never writes to disk, unlike Unity,
/// which keeps PlayerPrefs between runs.
/// </summary>
public static class PlayerPrefs {
	static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
	public static int GetInt(string key) => ints.TryGetValue(key, out var v) ? v : 0;
	public static void SetInt(string key, int value) => ints[key] = value;
	public static void DeleteAll() => ints.Clear();
}

public static class Application {
	public static int loadedLevel;
	public static RuntimePlatform platform;
	/// <summary>
	/// No scene is loaded here: loadedLevel changes and every object is destroyed at the end of the
	/// frame. Unity instead loads the scene at that index.
	/// </summary>
	public static void LoadLevel(int index) {
		loadedLevel = index;
		foreach (var o in Engine.objects) Object.Destroy(o);
	}
}

/// <summary>The mouse and keys; the host sets them with Press, Release and LetGo.</summary>
public static class Input {
	public static Vector3 mousePosition;
	static bool down, held;
	static KeyCode up;
	/// <summary>
	/// The button index is ignored, so every button shares one pressed state. Unity tracks each
	/// button separately.
	/// </summary>
	public static bool GetMouseButtonDown(int button) => down;
	public static bool GetMouseButton(int button) => held;
	public static bool GetKeyUp(KeyCode key) => key == up;
	public static void Press(float x, float y) { mousePosition = new Vector3(x, y, 0); down = held = true; }
	public static void Release() => held = false;
	public static void LetGo(KeyCode key) => up = key;
	internal static void EndFrame() { down = false; up = KeyCode.None; }
}

public class Object {
	internal bool destroyed;
	public virtual string name { get; set; }
	public static void Destroy(Object o) => Engine.doomed.Add(o);
	public static implicit operator bool(Object o) => o != null && !o.destroyed;
}

public class GameObject : Object {
	internal readonly List<Component> components = new List<Component>();
	public string tag = "Untagged";
	public bool activeSelf { get; private set; } = true;
	public Transform transform { get; }
	public GameObject(string name) {
		this.name = name;
		transform = AddComponent<Transform>();
		Engine.objects.Add(this);
	}
	public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
	/// <summary>
	/// Only the flag changes here, and no OnEnable or OnDisable is sent, unlike Unity.
	/// </summary>
	public void SetActive(bool value) => activeSelf = value;
	public T AddComponent<T>() where T : Component, new() {
		var c = new T { gameObject = this };
		components.Add(c);
		return c;
	}
	public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
	public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
	public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
	public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
		bool received = false;
		foreach (var b in components.OfType<MonoBehaviour>().ToList()) received |= b.Call(method, value);
		if (!received && options == SendMessageOptions.RequireReceiver)
			Debug.LogError($"SendMessage {method} has no receiver!");
	}
	public void SendMessageUpwards(string method) {
		bool received = false;
		for (var t = transform; t != null; t = t.parent)
			foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToList()) received |= b.Call(method, null);
		if (!received) Debug.LogError($"SendMessage {method} has no receiver!");
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;
	public override string name { get => gameObject.name; set => gameObject.name = value; }
	public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Behaviour : Component {
	public bool enabled = true;
	internal bool isLive => !destroyed && !gameObject.destroyed && enabled && gameObject.activeInHierarchy;
}

public class Transform : Component {
	Transform parentTransform;
	internal readonly List<Transform> children = new List<Transform>();
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;
	public Vector3 localScale = new Vector3(1, 1, 1);
	public Transform GetChild(int index) => children[index];
	internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
	public Transform parent {
		get => parentTransform;
		set {
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
			position = p;
			rotation = r;
			localScale = value == null ? s : Vector3.Divide(s, value.lossyScale);
		}
	}
	public Vector3 position {
		get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
		set => localPosition = parent == null ? value : Vector3.Divide(Quaternion.Inverse(parent.rotation) * (value - parent.position), parent.lossyScale);
	}
	public Quaternion rotation {
		get => parent == null ? localRotation : parent.rotation * localRotation;
		set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
	}
	public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
	public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
}

public class MonoBehaviour : Behaviour {
	class Routine { public IEnumerator body; public double wake; public int frame; public bool invoke, done; }
	readonly List<Routine> routines = new List<Routine>();
	internal bool started;

	public static void print(object message) => Debug.Log(message);
	public void StartCoroutine(IEnumerator routine) => Resume(new Routine { body = routine });
	public void StartCoroutine(string method) => Call(method, null);
	public void StartCoroutine(string method, object value) => Call(method, value);
	public void StopAllCoroutines() => Stop(false);
	public void CancelInvoke() => Stop(true);
	void Stop(bool invokes) {
		foreach (var r in routines.Where(r => r.invoke == invokes)) r.done = true;
		routines.RemoveAll(r => r.done);
	}
	public void Invoke(string method, float time) => Resume(new Routine { body = Later(method, time), invoke = true });
	IEnumerator Later(string method, float time) {
		yield return new WaitForSeconds(time);
		Call(method, null);
	}

	void Resume(Routine r) {
		if (!routines.Contains(r)) routines.Add(r);
		if (!r.body.MoveNext()) { r.done = true; routines.Remove(r); return; }
		r.frame = Engine.frameCount + 1;
		r.wake = r.body.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
	}
	internal void RunRoutines() {
		foreach (var r in routines.ToList())
			if (!r.done && Engine.frameCount >= r.frame && Time.now + 1e-6 >= r.wake) Resume(r);
	}

	/// <summary>Calls the named method, whatever its access, as Unity's messages do; one returning
	/// IEnumerator starts as a coroutine. False where this behaviour has no such method.</summary>
	internal bool Call(string method, object value) {
		for (var t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
			var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
			if (m == null) continue;
			var args = m.GetParameters().Length == 0 ? null : new[] { value };
			if (m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator e) StartCoroutine(e);
			return true;
		}
		return false;
	}
}

public class Collider : Component {
	public bool enabled = true;
	public bool isTrigger;
	internal virtual Vector3 Center => Vector3.zero;
	internal virtual Vector3 Size => new Vector3(1, 1, 1);
	internal bool isLive => enabled && !gameObject.destroyed && gameObject.activeInHierarchy;
	internal (Vector3 min, Vector3 max) Bounds() {
		var s = transform.lossyScale;
		var half = Vector3.Scale(Size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))) * 0.5f;
		var c = transform.position + Vector3.Scale(Center, s);
		return (c - half, c + half);
	}
}

public class BoxCollider : Collider {
	public Vector3 center;
	public Vector3 size = new Vector3(1, 1, 1);
	internal override Vector3 Center => center;
	internal override Vector3 Size => size;
}

public class Rigidbody : Component { public bool isKinematic, useGravity = true; }
public class Renderer : Component { public bool enabled = true; }
public class MeshRenderer : Renderer { }
public class Sprite : Object { }
public class SpriteRenderer : Renderer { public Sprite sprite; }
public class TextMesh : Component { public string text = ""; }
public class AudioClip : Object { }

/// <summary>No sound device: it counts the clips played.</summary>
public class AudioSource : Behaviour {
	public int played;
	public void PlayOneShot(AudioClip clip) => played++;
}

public class AnimationClip : Object { public float length; }
public class AnimationState { public float length; internal double start = double.MinValue; }
public class Animation : Behaviour {
	readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
	public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { length = clip.length };
	public AnimationState this[string name] => states[name];
	public void Play(string name) => states[name].start = Time.now;
	public bool IsPlaying(string name) => Time.now < states[name].start + states[name].length;
}

/// <summary>
/// ScreenPointToRay takes the point's x and y as world units beside the camera. Unity instead reads
/// pixels and applies the camera's projection.
/// </summary>
public class Camera : Behaviour {
	public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera")
		.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
	/// <summary>Orthographic: from the camera moved by the screen point along its right and up, along its forward.</summary>
	public Ray ScreenPointToRay(Vector3 point) =>
		new Ray(transform.position + transform.rotation * new Vector3(point.x, point.y, 0), transform.TransformDirection(Vector3.forward));
}

public static class Physics {
	public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity);
	/// <summary>The nearest live collider the ray enters; one that holds the origin is not hit, as in Unity.</summary>
	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) {
		var d = direction * (1 / direction.magnitude);
		float[] o = { origin.x, origin.y, origin.z }, v = { d.x, d.y, d.z };
		hit = new RaycastHit();
		float best = maxDistance;
		foreach (var c in Engine.Colliders()) {
			var (min, max) = c.Bounds();
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (v[i] == 0) {
					if (o[i] < lo[i] || o[i] > hi[i]) exit = float.NegativeInfinity;
					continue;
				}
				float a = (lo[i] - o[i]) / v[i], b = (hi[i] - o[i]) / v[i];
				enter = Math.Max(enter, Math.Min(a, b));
				exit = Math.Min(exit, Math.Max(a, b));
			}
			if (enter >= 0 && enter <= exit && enter <= best) { best = enter; hit.collider = c; }
		}
		return hit.collider != null;
	}
}

/// <summary>The host's side of the stand-in: the loaded objects, and one frame played at a time.</summary>
public static class Engine {
	internal static readonly List<GameObject> objects = new List<GameObject>();
	internal static readonly List<Object> doomed = new List<Object>();
	static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
	internal static int frameCount;

	/// <summary>Empties the scene and sets the clock and input back, before a level is built.</summary>
	public static void Clear() {
		objects.Clear();
		doomed.Clear();
		touching.Clear();
		Time.now = 0;
		frameCount = 0;
		Input.Release();
		Input.EndFrame();
	}

	internal static IEnumerable<Collider> Colliders() =>
		objects.ToList().SelectMany(o => o.components.OfType<Collider>()).Where(c => c.isLive);
	static IEnumerable<MonoBehaviour> Behaviours() => objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

	/// <summary>Plays one frame of the given seconds.</summary>
	public static void Step(float seconds) {
		Time.deltaTime = seconds;
		Time.now += seconds;
		frameCount++;
		// The engine never sends Awake, OnEnable, FixedUpdate or LateUpdate, unlike Unity.
		foreach (var b in Behaviours())
			if (b.isLive && !b.started) { b.started = true; b.Call("Start", null); }
		Triggers();
		foreach (var b in Behaviours())
			if (b.isLive && b.started) b.Call("Update", null);
		foreach (var b in Behaviours())
			if (!b.destroyed && !b.gameObject.destroyed) b.RunRoutines();
		Input.EndFrame();
		foreach (var o in doomed.ToList()) Remove(o);
		doomed.Clear();
	}

	static void Remove(Object o) {
		o.destroyed = true;
		if (o is Component c) { c.gameObject.components.Remove(c); return; }
		var g = (GameObject)o;
		foreach (var child in g.transform.children.ToList()) Remove(child.gameObject);
		g.transform.parent?.children.Remove(g.transform);
		objects.Remove(g);
	}

	static void Triggers() {
		var live = Colliders().Select(c => (c, box: c.Bounds())).ToList();
		var now = new HashSet<(Collider, Collider)>();
		for (int i = 0; i < live.Count; i++)
			for (int j = i + 1; j < live.Count; j++) {
				var ((a, (amin, amax)), (b, (bmin, bmax))) = (live[i], live[j]);
				// A pair can touch here with no Rigidbody on either object, unlike Unity, where
				// one of the two must have one.
				if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
				if (amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z)
					now.Add((a, b));
			}
		foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList()) Touch("OnTriggerEnter", a, b);
		foreach (var (a, b) in touching.Where(p => !now.Contains(p) && p.Item1.isLive && p.Item2.isLive).ToList()) Touch("OnTriggerExit", a, b);
		touching = now;
	}

	static void Touch(string method, Collider a, Collider b) {
		// Disabled scripts get no trigger message here, unlike Unity, which also sends trigger
		// events to disabled MonoBehaviours.
		foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) if (m.isLive) m.Call(method, b);
		foreach (var m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) if (m.isLive) m.Call(method, a);
	}
}
}
