// Stand-in for the Unity engine's math types (not the engine): left-handed, X right, Y up,
// Z forward; Euler angles turn about Z, then X, then Y.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y) : this(x, y, 0f) { }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 up => new Vector3(0f, 1f, 0f);
		public static Vector3 forward => new Vector3(0f, 0f, 1f);

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this * (1f / magnitude) : zero;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

		// Turns the direction along the arc between a and b and blends the lengths linearly.
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			float angle = (float)Math.Acos(Math.Clamp(Dot(a.normalized, b.normalized), -1f, 1f));
			float sin = (float)Math.Sin(angle);
			if (sin < 1e-6f)
			{
				return Lerp(a, b, t);
			}
			Vector3 dir = a.normalized * (float)(Math.Sin((1f - t) * angle) / sin) + b.normalized * (float)(Math.Sin(t * angle) / sin);
			return dir * (a.magnitude + (b.magnitude - a.magnitude) * t);
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 to = target - current;
			float distance = to.magnitude;
			return distance <= maxDistanceDelta || distance == 0f ? target : current + to * (maxDistanceDelta / distance);
		}

		public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public float magnitude => (float)Math.Sqrt(x * x + y * y);
		public Vector2 normalized => magnitude > 1e-5f ? this * (1f / magnitude) : new Vector2(0f, 0f);

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

		public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2})");
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		internal static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		// Unity's order: roll about Z first, then pitch about X, then yaw about Y.
		public static Quaternion Euler(Vector3 euler)
		{
			Vector3 h = euler * (Mathf.Deg2Rad / 2f);
			return new Quaternion(0f, (float)Math.Sin(h.y), 0f, (float)Math.Cos(h.y))
				* new Quaternion((float)Math.Sin(h.x), 0f, 0f, (float)Math.Cos(h.x))
				* new Quaternion(0f, 0f, (float)Math.Sin(h.z), (float)Math.Cos(h.z));
		}

		// Read back from the rotation matrix of Y * X * Z, each angle in [0, 360).
		public Vector3 eulerAngles
		{
			get
			{
				double pitch = Math.Asin(Math.Clamp(2.0 * (w * x - y * z), -1.0, 1.0));
				double yaw = Math.Atan2(2.0 * (x * z + w * y), 1.0 - 2.0 * (x * x + y * y));
				double roll = Math.Atan2(2.0 * (x * y + w * z), 1.0 - 2.0 * (x * x + z * z));
				return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
			}
		}

		private static float Degrees(double radians)
		{
			float degrees = (float)(radians / Mathf.Deg2Rad) % 360f;
			degrees = degrees < 0f ? degrees + 360f : degrees;
			return degrees < 360f ? degrees : 0f;
		}

		// Aims Z along forward while keeping Y up, so it never rolls.
		internal static Quaternion LookRotation(Vector3 forward)
		{
			float pitch = (float)Math.Atan2(-forward.y, Math.Sqrt(forward.x * forward.x + forward.z * forward.z));
			float yaw = (float)Math.Atan2(forward.x, forward.z);
			return Euler(new Vector3(pitch, yaw, 0f) * (1f / Mathf.Deg2Rad));
		}

		internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Cross(u, v) * 2f;
			return v + t * q.w + Cross(u, t);
		}

		private static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180.0);

		public static float Min(float a, float b) => a < b ? a : b;
		public static float Acos(float f) => (float)Math.Acos(f);
		internal static float Clamp01(float t) => t < 0f ? 0f : t > 1f ? 1f : t;
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		// The float range includes max; the int range excludes it.
		public static float Range(float min, float max) => min + (float)(random.Next() / (double)(int.MaxValue - 1)) * (max - min);
		public static int Range(int min, int max) => random.Next(min, max);
	}

	// The host sets these before each frame, as the engine does.
	public static class Time
	{
		/// <summary>
		/// These are writable fields here, whereas Unity's Time values are read-only properties
		/// that the engine advances itself.
		/// </summary>
		public static float time;
		public static float deltaTime;
		public static float timeSinceLevelLoad;
	}

	public struct Plane
	{
		private Vector3 m_Normal;
		private float m_Distance;

		public Vector3 normal => m_Normal;

		public void SetNormalAndPosition(Vector3 inNormal, Vector3 inPoint)
		{
			m_Normal = inNormal.normalized;
			m_Distance = -Vector3.Dot(m_Normal, inPoint);
		}

		public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(m_Normal, point) + m_Distance;
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color yellow => new Color(1f, 0.92156863f, 0.015686275f, 1f);
		public static Color magenta => new Color(1f, 0f, 1f, 1f);

		public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
	}
}
