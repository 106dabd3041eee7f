// Stand-in for Unity's objects, components, transforms (scale is kept but not applied) and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using static System.Reflection.BindingFlags;

namespace UnityEngine;

public class Object {
	public string name;
	internal bool destroyed;

	static bool Dead(Object o) => (object)o == null || o.destroyed;
	public static implicit operator bool(Object o) => !Dead(o);
	public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : (object)a == b;
	public static bool operator !=(Object a, Object b) => !(a == b);

	public static T FindObjectOfType<T>() where T : Object => Engine.All<T>().FirstOrDefault();

	/// <summary>
	/// Destruction is immediate here; Unity's Destroy waits until the end of the frame.
	/// </summary>
	public static void Destroy(Object o) => DestroyImmediate(o);

	public static void DestroyImmediate(Object o) {
		if (o is GameObject g) {
			foreach (Transform child in g.transform.children.ToArray()) DestroyImmediate(child.gameObject);
			g.transform.parent?.children.Remove(g.transform);
			g.components.ForEach(c => c.destroyed = true);
			GameObject.all.Remove(g);
		} else if (o is Component c) {
			c.gameObject.components.Remove(c);
		}
		o.destroyed = true;
	}

	public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, t => t.SetParent(parent, false));
	public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, t => (t.position, t.rotation) = (position, rotation));

	static T Clone<T>(T original, Action<Transform> place) where T : Object {
		Engine.hold = true;
		var map = new Dictionary<object, object>();
		GameObject copy = Copy(original as GameObject ?? (original as Component).gameObject, map);
		foreach (var (source, clone) in map) {
			foreach (FieldInfo f in Engine.Serialized(source.GetType())) {
				object value = f.GetValue(source);
				// Lists and other non-Object values are shared with the original here; Unity gives
				// the copy its own.
				f.SetValue(clone, value is Object o && map.TryGetValue(o, out object c) ? c : value);
			}
		}
		place(copy.transform);
		Engine.Flush();
		return (T)map[original];
	}

	static GameObject Copy(GameObject source, Dictionary<object, object> map) {
		var copy = new GameObject(source.name);
		map[source] = copy;
		map[source.transform] = copy.transform;
		foreach (Component c in source.components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
		foreach (Transform child in source.transform.children) Copy(child.gameObject, map).transform.SetParent(copy.transform, false);
		return copy;
	}
}

public class GameObject : Object {
	internal static List<GameObject> all = new();
	internal List<Component> components = new();
	public int layer;
	/// <summary>
	/// Every object counts as active here.
	/// </summary>
	public bool activeSelf => true;
	public Transform transform { get; }

	public GameObject(string name, params Type[] components) {
		this.name = name;
		all.Add(this);
		transform = (Transform)AddComponent(typeof(Transform));
		foreach (Type type in components) AddComponent(type);
	}

	public Component AddComponent(Type type) {
		if (type == typeof(Transform) && transform != null) return transform;
		var c = (Component)Activator.CreateInstance(type);
		c.gameObject = this;
		c.name = name;
		components.Add(c);
		foreach (FieldInfo f in Engine.Serialized(type).Where(f => f.FieldType.IsGenericType && f.GetValue(c) == null)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
		if (c is MonoBehaviour b) Engine.Wake(b);
		return c;
	}

	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
	public T[] GetComponentsInChildren<T>() => components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public T GetComponent<T>() => gameObject.GetComponent<T>();
	public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>();
}

public record Coroutine(IEnumerator routine);

public class MonoBehaviour : Component {
	public bool enabled = true;
	internal bool started;
	List<Coroutine> coroutines = new();

	public Coroutine StartCoroutine(IEnumerator routine) {
		var c = new Coroutine(routine);
		if (routine.MoveNext()) coroutines.Add(c);
		return c;
	}

	public void StopCoroutine(Coroutine c) => coroutines.Remove(c);

	/// <summary>
	/// Any yielded value, WaitForSeconds included, waits exactly one frame here; Unity honours the
	/// yield instruction.
	/// </summary>
	internal void Step() => coroutines.RemoveAll(c => !c.routine.MoveNext());

	internal void Send(string message, params object[] args) {
		MethodInfo m = null;
		for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType) m = t.GetMethod(message, Instance | Public | NonPublic | DeclaredOnly);
		// Exceptions from a message reach the caller here; Unity logs them and carries on.
		m?.Invoke(this, DoNotWrapExceptions, null, args, null);
	}
}

public static class Engine {
	internal static bool hold;
	static List<MonoBehaviour> waking = new();
	static HashSet<(Collider, Collider)> touching = new();

	internal static List<T> All<T>() => GameObject.all.SelectMany(o => o.components).OfType<T>().ToList();

	internal static IEnumerable<FieldInfo> Serialized(Type type) => type.GetFields(Instance | Public | NonPublic).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)));

	internal static void Wake(MonoBehaviour b) {
		if (hold) waking.Add(b);
		else if (b) b.Send("Awake");
	}

	internal static void Flush() {
		var woken = waking;
		waking = new();
		hold = false;
		woken.ForEach(Wake);
	}

	public static void Frame(int count = 1) {
		if (count < 1) return;
		Frame(count - 1);
		var behaviours = All<MonoBehaviour>();
		foreach (MonoBehaviour b in behaviours) if (b && b.enabled && !b.started && (b.started = true)) b.Send("Start");
		// FixedUpdate runs exactly once per frame here, unlike Unity's fixed timestep.
		foreach (MonoBehaviour b in behaviours) if (b && b.enabled) b.Send("FixedUpdate");
		Triggers();
		foreach (MonoBehaviour b in behaviours) if (b && b.enabled) b.Send("Update");
		foreach (MonoBehaviour b in behaviours) if (b) b.Step();
		Time.unscaledTime += Time.deltaTime;
	}

	static void Triggers() {
		var colliders = All<Collider>();
		foreach (Collider a in colliders) {
			foreach (Collider b in colliders) {
				// Triggers are spheres around transform positions and need no Rigidbody here;
				// Unity requires one on either object.
				bool overlap = a != b && (a.isTrigger || b.isTrigger) && Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius;
				if (!(overlap ? touching.Add((a, b)) : touching.Remove((a, b)))) continue;
				foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToArray()) m.Send(overlap ? "OnTriggerEnter" : "OnTriggerExit", b);
			}
		}
	}
}

public class Transform : Component {
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;
	public Vector3 localScale = Vector3.one;
	internal List<Transform> children = new();

	public Transform parent { get; private set; }
	public Transform root => parent ? parent.root : this;
	public Transform GetChild(int index) => children[index];

	public void SetParent(Transform p, bool worldPositionStays = true) {
		var world = (position, rotation);
		parent?.children.Remove(this);
		parent = p;
		p?.children.Add(this);
		if (worldPositionStays) (position, rotation) = world;
	}

	public Vector3 position {
		get => parent ? parent.position + parent.rotation * localPosition : localPosition;
		set => localPosition = parent ? parent.InverseTransformPoint(value) : value;
	}

	public Quaternion rotation {
		get => parent ? parent.rotation * localRotation : localRotation;
		set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
	}

	public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
	public Vector3 localEulerAngles => localRotation.eulerAngles;
	public Vector3 InverseTransformPoint(Vector3 v) => Quaternion.Inverse(rotation) * (v - position);
}
