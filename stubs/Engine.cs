// Stand-in for the UnityEngine services, components and values that the scripts call.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine;

public class SerializeField : Attribute { }

public class HeaderAttribute(string header) : Attribute { }

public static class Random { }

public static class Time {
	/// <summary>
	/// deltaTime is a fixed, writable 0.02 here, and unscaledTime advances only as Engine.Frame
	/// ends; in Unity both are read-only and measured.
	/// </summary>
	public static float deltaTime = 0.02f, unscaledTime;
}

public static class Debug {
	public static void Log(object message) => Console.WriteLine(message);
	public static void LogError(object message) => Log(message);
}

public static class PlayerPrefs {
	static Dictionary<string, float> values = new();
	/// <summary>
	/// Values live only in memory, and ints are stored as floats, so GetFloat also reads SetInt
	/// keys; Unity keeps them on disk and apart.
	/// </summary>
	public static float GetFloat(string key, float defaultValue = 0) => values.GetValueOrDefault(key, defaultValue);
	public static int GetInt(string key) => (int)GetFloat(key);
	public static void SetFloat(string key, float value) => values[key] = value;
	public static void SetInt(string key, int value) => values[key] = value;
	public static void DeleteAll() => values.Clear();
}

public class Material {
	public Color color;
}

public class Renderer : Component {
	public Material material { get; } = new();
}

public enum FilterMode { Point }

public record RenderTexture(int width, int height, int depth) {
	public FilterMode filterMode;
}

public class Camera : Component {
	public RenderTexture targetTexture;
}

public class Canvas : Component {
	public Rect pixelRect;
}

public class Sprite : Object { }

public enum AnimatorUpdateMode { UnscaledTime }

public class Animator : Component {
	Dictionary<string, float> floats = new();
	public bool isInitialized = true;
	public AnimatorUpdateMode updateMode;
	public void SetFloat(string name, float value) => floats[name] = value;
	/// <summary>
	/// An unset parameter throws here, where Unity returns 0 with a warning.
	/// </summary>
	public float GetFloat(string name) => floats[name];
}

public class Rigidbody : Component { }

public class Collider : Component {
	public float radius = 0.5f;
	public bool isTrigger;
}

public struct LayerMask {
	public static List<string> layers;
	public int value;
	public static int NameToLayer(string layerName) => layers.IndexOf(layerName);
}

public enum QueryTriggerInteraction { Ignore }

public record struct Ray(Vector3 origin, Vector3 direction);

public struct RaycastHit {
	public float distance;
}

public static class Physics {
	/// <summary>
	/// Every collider counts as a sphere of its radius, and triggers are skipped whatever
	/// queryTriggerInteraction says, unlike Unity's real shapes.
	/// </summary>
	public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) {
		hitInfo = new RaycastHit { distance = maxDistance };
		foreach (Collider c in Engine.All<Collider>()) {
			Vector3 offset = ray.origin - c.transform.position;
			float b = Vector3.Dot(offset, ray.direction.normalized), r = radius + c.radius, d = b * b - Vector3.Dot(offset, offset) + r * r;
			if ((layerMask >> c.gameObject.layer & 1) == 1 && !c.isTrigger && d >= 0 && -b - MathF.Sqrt(d) is float distance && distance >= 0 && distance <= hitInfo.distance) hitInfo.distance = distance;
		}
		return hitInfo.distance < maxDistance;
	}
}

public record struct Vector2(float x, float y) {
	public static Vector2 operator *(Vector2 v, float f) => new(v.x * f, v.y * f);
}

public record struct Vector3(float x, float y, float z) {
	N.Vector3 n => new(x, y, z);
	static Vector3 V(N.Vector3 v) => new(v.X, v.Y, v.Z);
	public static Vector3 up => new(0, 1, 0);
	public static Vector3 one => new(1, 1, 1);
	public float magnitude => n.Length();
	public Vector3 normalized => V(N.Vector3.Normalize(n));
	public static float Magnitude(Vector3 v) => v.magnitude;
	public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
	public static float Dot(Vector3 a, Vector3 b) => N.Vector3.Dot(a.n, b.n);
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	public static Vector3 operator +(Vector3 a, Vector3 b) => V(a.n + b.n);
	public static Vector3 operator -(Vector3 a, Vector3 b) => V(a.n - b.n);
	public static Vector3 operator *(Vector3 v, float f) => V(v.n * f);
	public static Vector3 operator *(float f, Vector3 v) => v * f;
	public static Vector3 operator *(Quaternion q, Vector3 v) => V(N.Vector3.Transform(v.n, q.q));
	public override string ToString() => $"({x}, {y}, {z})";
}

public record struct Quaternion(N.Quaternion q) {
	const float Radians = MathF.PI / 180;
	public static Quaternion identity => new(N.Quaternion.Identity);
	public static Quaternion Euler(Vector3 e) => new(N.Quaternion.CreateFromYawPitchRoll(e.y * Radians, e.x * Radians, e.z * Radians));

	static float Degrees(float radians) => (radians / Radians % 360 + 360) % 360;

	public Vector3 eulerAngles {
		get {
			var m = N.Matrix4x4.CreateFromQuaternion(q);
			return new(Degrees(MathF.Asin(Math.Clamp(-m.M32, -1, 1))), Degrees(MathF.Atan2(m.M31, m.M33)), Degrees(MathF.Atan2(m.M12, m.M22)));
		}
	}

	public static Quaternion Inverse(Quaternion a) => new(N.Quaternion.Inverse(a.q));
	public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);
	public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new(N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0, 1)));
	public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => Slerp(a, b, t);
}

public record struct Rect(float x, float y, float width, float height) {
	public Vector2 size => new(width, height);
}

public record struct Color(float r, float g, float b, float a) {
	public static Color magenta => new(1, 0, 1, 1);
}

public class AnimationCurve {
	Vector2[] keys;

	public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
		return new AnimationCurve { keys = new Vector2[] { new(timeStart, valueStart), new(timeEnd, valueEnd) } };
	}

	public float Evaluate(float time) {
		Vector2 a = keys[0], b = keys[1];
		return a.y + (b.y - a.y) * Math.Clamp((time - a.x) / (b.x - a.x), 0, 1);
	}
}
