// Stand-in of the Unity engine: vectors, rotations and the maths helpers the scripts call.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x; this.y = y; this.z = z;
		}

		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		internal static Vector3 Axis(int i, float s) { return new Vector3(i == 0 ? s : 0, i == 1 ? s : 0, i == 2 ? s : 0); }
		internal float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		// Equal when less than 1e-5 apart, as in Unity.
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		internal static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }

		// Turns a toward b as a direction while the length goes from a's to b's; t is clamped to 0..1.
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			float ma = a.magnitude, mb = b.magnitude;
			double cos = ma * mb > 0 ? Dot(a, b) / (ma * mb) : 1;
			if (Math.Abs(cos) > 0.9999)
				return a + (b - a) * t;
			double angle = Math.Acos(cos), sin = Math.Sin(angle);
			Vector3 dir = a / ma * (float)(Math.Sin((1 - t) * angle) / sin) + b / mb * (float)(Math.Sin(t * angle) / sin);
			return dir * (ma + (mb - ma) * t);
		}

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x; this.y = y;
		}

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
	}

	public struct Quaternion
	{
		internal float x, y, z, w;

		/// <summary>
		/// Unity's constructor stores the four values as given, but this one divides them by their
		/// length, so every quaternion here is a unit one and inverse can be its conjugate.
		/// </summary>
		internal Quaternion(double x, double y, double z, double w)
		{
			double n = Math.Sqrt(x * x + y * y + z * z + w * w);
			this.x = (float)(x / n); this.y = (float)(y / n); this.z = (float)(z / n); this.w = (float)(w / n);
		}

		internal static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);
		internal Quaternion inverse { get { return new Quaternion(-x, -y, -z, w); } }

		internal static Quaternion Mul(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		internal Vector3 Rotate(Vector3 v)
		{
			Vector3 u = new Vector3(x, y, z), t = Vector3.Cross(u, v) * 2;
			return v + t * w + Vector3.Cross(u, t);
		}

		static Quaternion About(int axis, float degrees)
		{
			double half = degrees * Math.PI / 360;
			Vector3 a = Vector3.Axis(axis, (float)Math.Sin(half));
			return new Quaternion(a.x, a.y, a.z, Math.Cos(half));
		}

		// Unity's order: z first, then x, then y.
		internal static Quaternion Euler(Vector3 e) { return Mul(About(1, e.y), Mul(About(0, e.x), About(2, e.z))); }

		// The angles Euler turns back into, each in degrees 0..360.
		internal Vector3 euler
		{
			get
			{
				Vector3 r = Rotate(Vector3.Axis(0, 1)), u = Rotate(Vector3.up), f = Rotate(Vector3.Axis(2, 1));
				double ex = Math.Asin(Math.Clamp(-f.y, -1, 1)), ey = Math.Atan2(f.x, f.z), ez = Math.Atan2(r.y, u.y);
				if (Math.Abs(f.y) > 0.9999)
				{
					ey = Math.Atan2(-r.z, r.x);
					ez = 0;
				}
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		static float Degrees(double radians)
		{
			double d = (radians * 180 / Math.PI % 360 + 360) % 360;
			return d > 359.9999 ? 0 : (float)d;
		}

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

		/// <summary>
		/// A zero forward gives identity here with no message, where Unity also logs a warning.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized, r = Vector3.Cross(upwards, f).normalized, u = Vector3.Cross(f, r);
			double toDegrees = 180 / Math.PI;
			return Euler(new Vector3((float)(Math.Asin(Math.Clamp(-f.y, -1, 1)) * toDegrees), (float)(Math.Atan2(f.x, f.z) * toDegrees), (float)(Math.Atan2(r.y, u.y) * toDegrees)));
		}

		// t is clamped to 0..1; the shorter way round is taken.
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			double cos = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, sign = cos < 0 ? -1 : 1, wa = 1 - t, wb = t * sign;
			cos = Math.Abs(cos);
			if (cos < 0.9999)
			{
				double angle = Math.Acos(cos), sin = Math.Sin(angle);
				wa = Math.Sin((1 - t) * angle) / sin;
				wb = Math.Sin(t * angle) / sin * sign;
			}
			return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
		}
	}

	public struct Color
	{
		internal float r, g, b, a;

		public static Color red { get { return new Color { r = 1, a = 1 }; } }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180;

		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		/// <summary>
		/// This has a setter only, where Unity's seed can also be read; the numbers come from
		/// System.Random, so a seed gives a different sequence than in Unity.
		/// </summary>
		public static int seed { set { generator = new System.Random(value); } }
		/// <summary>
		/// NextDouble never returns 1, while Unity's Random.value can return 1.0.
		/// </summary>
		public static float value { get { return (float)generator.NextDouble(); } }
	}
}
