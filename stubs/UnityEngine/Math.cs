// Stand-in for the Unity engine: vectors, rotations and the random source, as the scripts use them.
using System.Globalization;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => (float)System.Math.Sqrt(Dot(this, this));
		/// <summary>
		/// Only a length of exactly zero gives zero here; Unity also gives zero for very short
		/// vectors.
		/// </summary>
		public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : zero;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

		internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		// In degrees; 0 where either vector is zero.
		public static float Angle(Vector3 from, Vector3 to) {
			float m = from.magnitude * to.magnitude;
			return m == 0 ? 0 : (float)(System.Math.Acos(Mathf.Clamp(Dot(from, to) / m, -1, 1)) * 180 / System.Math.PI);
		}

		public static void OrthoNormalize(ref Vector3 normal, ref Vector3 tangent) {
			normal = normal.normalized;
			tangent = (tangent - normal * Dot(normal, tangent)).normalized;
		}

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Quaternion {
		float x, y, z, w;

		Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		internal static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

		// In degrees, applied about Z, then X, then Y.
		public static Quaternion Euler(float x, float y, float z) => Turn(0, 1, 0, y) * Turn(1, 0, 0, x) * Turn(0, 0, 1, z);

		static Quaternion Turn(float ax, float ay, float az, float degrees) {
			double half = degrees * System.Math.PI / 360;
			float s = (float)System.Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)System.Math.Cos(half));
		}

		internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			var u = new Vector3(q.x, q.y, q.z);
			var t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

		// A critically damped spring toward target that settles in about smoothTime.
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) {
			float omega = 2 / System.Math.Max(0.0001f, smoothTime), dt = Time.deltaTime, change = current - target;
			float drift = (currentVelocity + omega * change) * dt, decay = (float)System.Math.Exp(-omega * dt);
			currentVelocity = (currentVelocity - omega * drift) * decay;
			return target + (change + drift) * decay;
		}
	}

	public static class Random {
		static System.Random source = new System.Random();

		// The upper bound is excluded.
		public static int Range(int min, int max) => source.Next(min, max);

		public static Vector3 insideUnitSphere {
			get {
				Vector3 p;
				do p = new Vector3(Unit(), Unit(), Unit()); while (p.magnitude > 1);
				return p;
			}
		}

		static float Unit() => (float)source.NextDouble() * 2 - 1;
	}
}
