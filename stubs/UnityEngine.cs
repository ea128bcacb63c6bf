// Stand-in for the Unity engine API that the scripts call: not Unity, only the called members,
// and Engine, its own small frame loop. No physics, rendering or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

// The host's part: Awake, Start, FixedUpdate and Update on the scripts of active objects, then
// the coroutines and delayed Destroys that are due, frame by frame.
public static class Engine
{
	const double Eps = 1e-3;
	internal static List<GameObject> Objects = new();
	static List<(Action act, double at)> timed = new();
	static HashSet<MonoBehaviour> awoken = new(), started = new();
	static double now;

	// Empties the scene before a new one is built.
	public static void Load()
	{
		Objects.Clear(); timed.Clear(); awoken.Clear(); started.Clear();
	}

	public static void Run(float seconds)
	{
		for (double end = now + seconds - Eps; now < end; ) Frame();
	}

	static List<MonoBehaviour> Scripts() =>
		Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

	static void Frame()
	{
		// Every Awake before any Start; scripts woken or enabled by a Start get theirs too.
		for (bool again = true; again; )
		{
			again = false;
			foreach (MonoBehaviour b in Scripts()) if (awoken.Add(b)) { Call(b, "Awake"); again = true; }
			foreach (MonoBehaviour b in Scripts()) if (b.enabled && started.Add(b)) { Call(b, "Start"); again = true; }
		}
		// FixedUpdate runs once per frame, unlike Unity, which calls it on its own fixed step,
		// zero or several times a frame.
		foreach (MonoBehaviour b in Scripts()) if (b.enabled) Call(b, "FixedUpdate");
		foreach (MonoBehaviour b in Scripts()) if (b.enabled) Call(b, "Update");
		now += Time.deltaTime;
		foreach (var t in timed.FindAll(t => t.at <= now + Eps)) { timed.Remove(t); t.act(); }
	}

	internal static void Call(MonoBehaviour b, string method, params object[] args) =>
		b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);

	internal static void Later(float seconds, Action act) => timed.Add((act, now + seconds));

	internal static void Step(IEnumerator routine)
	{
		if (routine.MoveNext()) Later((routine.Current as WaitForSeconds)?.seconds ?? 0f, () => Step(routine));
	}
}

public class Object
{
	internal bool destroyed;
	public virtual string name { get; set; }

	public static implicit operator bool(Object o) => o != null && !o.destroyed;

	public static void Destroy(Object obj, float t = 0f) => Engine.Later(t, () => obj.destroyed = true);

	// An active copy of the object with its children and components.
	public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
	{
		GameObject copy = Copy(original, null);
		copy.name += "(Clone)";
		// The copy is made active even when the original is not; Unity's Instantiate keeps the
		// original's active state, so there the inactive Item prefab would give inactive clones.
		copy.SetActive(true);
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		return copy;
	}

	static GameObject Copy(GameObject original, Transform parent)
	{
		GameObject copy = new GameObject(original.name) { tag = original.tag };
		copy.SetActive(original.activeSelf);
		foreach (Component c in original.components)
			if (!(c is Transform)) copy.Add((Component)c.MemberwiseClone());
		copy.transform.parent = parent;
		copy.transform.localPosition = original.transform.localPosition;
		foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform);
		return copy;
	}
}

public class GameObject : Object
{
	internal List<Component> components = new();
	public string tag = "Untagged";
	public bool activeSelf { get; private set; } = true;
	public Transform transform;

	public GameObject(string name)
	{
		this.name = name;
		transform = AddComponent<Transform>();
		Engine.Objects.Add(this);
	}

	public GameObject gameObject => this;
	public bool activeInHierarchy =>
		activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

	public void SetActive(bool value) => activeSelf = value;
	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	public T AddComponent<T>() where T : Component, new() => Add(new T());

	internal T Add<T>(T c) where T : Component
	{
		c.gameObject = this;
		components.Add(c);
		return c;
	}

	public static GameObject Find(string name) => Engine.Objects.Find(o => o.name == name && o.activeInHierarchy);

	/// <summary>
	/// A script without the named method is skipped silently, as Call ignores a missing method;
	/// Unity's SendMessage by default logs an error when no script receives it.
	/// </summary>
	public void SendMessage(string methodName, object value)
	{
		if (activeInHierarchy)
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
	}
}

public class Component : Object
{
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;
	public override string name { get => gameObject.name; set => gameObject.name = value; }
	public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
	// Runs the routine to its first yield now; it resumes when its wait is over.
	public void StartCoroutine(IEnumerator routine) => Engine.Step(routine);
	public static void print(object message) => Console.WriteLine(message);
}

// A child's position follows its parent's; rotations are kept, not composed.
public class Transform : Component
{
	internal Vector3 localPosition;
	internal List<Transform> children = new();
	public Quaternion rotation;

	public Transform parent
	{
		get;
		set
		{
			field?.children.Remove(this);
			field = value;
			value?.children.Add(this);
		}
	}

	public Vector3 position
	{
		get => parent == null ? localPosition : parent.position + localPosition;
		set => localPosition = parent == null ? value : value - parent.position;
	}

	public Transform root => parent == null ? this : parent.root;
	public Transform FindChild(string name) => children.Find(c => c.name == name);
}

public struct Vector3(float x, float y, float z)
{
	public float x = x, y = y, z = z;
	public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

public struct Quaternion { }

public class Collider : Behaviour { }
public class BoxCollider : Collider { }
public class MeshRenderer : Behaviour { }
public class Animator : Behaviour { }

public class Rigidbody : Component
{
	public Vector3 velocity;
	public bool isKinematic;
}

public class AudioSource : Behaviour
{
	public void Play() { }
}

public static class PlayerPrefs
{
	static Dictionary<string, int> ints = new();
	public static int GetInt(string key) => ints.GetValueOrDefault(key);
	public static void SetInt(string key, int value) => ints[key] = value;
}

public class WaitForSeconds(float seconds)
{
	internal float seconds = seconds;
}

public static class Time
{
	/// <summary>
	/// A fixed 0.02 s per frame, unlike Unity, where deltaTime is the time the last frame took.
	/// </summary>
	public static float deltaTime => 0.02f;
}
