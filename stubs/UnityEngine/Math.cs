// Stand-in for the Unity engine: vectors, rotations, colours, rectangles and random numbers.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
	}

	/// <summary>
	/// This stub defines no == operator, while Unity's Vector3 has one that counts nearly equal
	/// vectors as equal.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Degrees about z, then x, then y, as Unity applies them.
		public static Quaternion Euler(float x, float y, float z)
		{
			return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
		}

		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		static Quaternion Axis(float ax, float ay, float az, float degrees)
		{
			double h = degrees * Math.PI / 360;
			float s = (float)Math.Sin(h);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(h));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	/// <summary>
	/// Only the struct's field-by-field Equals compares colours here; Unity's Color also has an ==
	/// that compares approximately.
	/// </summary>
	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector3 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public static class Mathf
	{
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}
}
