// Stand-in for the Unity engine's math types: vectors, colours, bounds, rays, Mathf and Random.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
		public static Vector2 up {
			get { return new Vector2(0f, 1f); }
		}
		public static Vector2 operator -(Vector2 a) {
			return new Vector2(-a.x, -a.y);
		}
		public static Vector2 operator +(Vector2 a, Vector2 b) {
			return new Vector2(a.x + b.x, a.y + b.y);
		}
		public static Vector2 operator -(Vector2 a, Vector2 b) {
			return new Vector2(a.x - b.x, a.y - b.y);
		}
		public static Vector2 operator *(Vector2 a, float d) {
			return new Vector2(a.x * d, a.y * d);
		}
		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0f);
		}
		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}
		public override string ToString() {
			return string.Format("({0:F2}, {1:F2})", x, y);
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public Vector3(float x, float y) : this(x, y, 0f) {
		}
		public static Vector3 zero {
			get { return new Vector3(0f, 0f, 0f); }
		}
		public static Vector3 one {
			get { return new Vector3(1f, 1f, 1f); }
		}
		public static Vector3 up {
			get { return new Vector3(0f, 1f, 0f); }
		}
		public static Vector3 left {
			get { return new Vector3(-1f, 0f, 0f); }
		}
		public static Vector3 forward {
			get { return new Vector3(0f, 0f, 1f); }
		}
		public float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			t = Mathf.Clamp01(t);
			return a + (b - a) * t;
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
		public static Vector3 operator -(Vector3 a) {
			return new Vector3(-a.x, -a.y, -a.z);
		}
		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
		public static Vector3 operator *(float d, Vector3 a) {
			return a * d;
		}
		public static Vector3 operator /(Vector3 a, float d) {
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}
		public static bool operator ==(Vector3 a, Vector3 b) {
			return (a - b).magnitude < 1e-5f;
		}
		public static bool operator !=(Vector3 a, Vector3 b) {
			return !(a == b);
		}
		public override bool Equals(object other) {
			return other is Vector3 && this == (Vector3)other;
		}
		public override int GetHashCode() {
			return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();
		}
		public override string ToString() {
			return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		public Color(float r, float g, float b) : this(r, g, b, 1f) {
		}
		public static Color white {
			get { return new Color(1f, 1f, 1f, 1f); }
		}
		public static Color black {
			get { return new Color(0f, 0f, 0f, 1f); }
		}
	}

	public struct Bounds {
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			this.size = size;
		}
		public Vector3 extents {
			get { return size * 0.5f; }
		}
		public Vector3 min {
			get { return center - extents; }
		}
		public Vector3 max {
			get { return center + extents; }
		}
		public bool Contains(Vector3 point) {
			return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y && point.z >= min.z && point.z <= max.z;
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;
		public static float Clamp(float value, float min, float max) {
			return value < min ? min : (value > max ? max : value);
		}
		public static float Clamp01(float value) {
			return Clamp(value, 0f, 1f);
		}
		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Clamp01(t);
		}
	}

	public static class Random {
		/// <summary>
		/// The generator is seeded with 0 here, and Engine.Reset reseeds it with 0, so every run
		/// draws the same sequence. Unity seeds its random state differently on each start.
		/// </summary>
		internal static System.Random rnd = new System.Random(0);
		/// <summary>両端を含む</summary>
		public static float Range(float min, float max) {
			return min + (float)rnd.NextDouble() * (max - min);
		}
		/// <summary>上限を含まない</summary>
		public static int Range(int min, int max) {
			return max <= min ? min : rnd.Next(min, max);
		}
	}
}
