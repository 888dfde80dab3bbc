// Stands in for the engine's math types (not rebuilt): Vector2/3, Quaternion (Unity's Z-X-Y Euler order),
// Color, Mathf, Random.
using System;

namespace UnityEngine;

public struct Vector2
{
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
	public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
	public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
	public override string ToString() => $"({x:F1}, {y:F1})";
}

public struct Vector3
{
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

	public static Vector3 zero => new Vector3(0f, 0f, 0f);
	public static Vector3 one => new Vector3(1f, 1f, 1f);
	public static Vector3 up => new Vector3(0f, 1f, 0f);
	public static Vector3 forward => new Vector3(0f, 0f, 1f);
	public static Vector3 right => new Vector3(1f, 0f, 0f);

	public float sqrMagnitude => x * x + y * y + z * z;
	public float magnitude => MathF.Sqrt(sqrMagnitude);
	public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator *(float d, Vector3 a) => a * d;
	public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
	public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
	public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
	public override bool Equals(object o) => o is Vector3 v && v.x == x && v.y == y && v.z == z;
	public override int GetHashCode() => HashCode.Combine(x, y, z);
	public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";

	public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
}

public struct Quaternion
{
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

	public static Quaternion Euler(Vector3 e)
	{
		float d = MathF.PI / 360f;
		return new Quaternion(0f, MathF.Sin(e.y * d), 0f, MathF.Cos(e.y * d)) * new Quaternion(MathF.Sin(e.x * d), 0f, 0f, MathF.Cos(e.x * d)) * new Quaternion(0f, 0f, MathF.Sin(e.z * d), MathF.Cos(e.z * d));
	}
	public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

	public Vector3 eulerAngles
	{
		get
		{
			float m12 = 2f * (y * z - w * x), r = 180f / MathF.PI;
			if (MathF.Abs(m12) > 0.99999f)
				return new Vector3(m12 < 0f ? 90f : 270f, N(MathF.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z)) * r), 0f);
			return new Vector3(N(MathF.Asin(-m12) * r), N(MathF.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y)) * r), N(MathF.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z)) * r));
		}
	}
	static float N(float a) { a %= 360f; return (a < 0f ? a + 360f : a) + 0f; }

	public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
		a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
		a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
		a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	public static Vector3 operator *(Quaternion q, Vector3 v)
	{
		var u = new Vector3(q.x, q.y, q.z);
		var t = 2f * Vector3.Cross(u, v);
		return v + q.w * t + Vector3.Cross(u, t);
	}
}

public struct Color
{
	public float r, g, b, a;
	public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color white => new Color(1f, 1f, 1f);
	public static Color red => new Color(1f, 0f, 0f);
	public static Color gray => new Color(0.5f, 0.5f, 0.5f);
	public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
	public static bool operator !=(Color x, Color y) => !(x == y);
	public override bool Equals(object o) => o is Color c && c == this;
	public override int GetHashCode() => HashCode.Combine(r, g, b, a);
	public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
}

public static class Mathf
{
	public static float Sin(float f) => MathF.Sin(f);
	public static int Abs(int i) => Math.Abs(i);
}

/// <summary>
/// Numbers come from System.Random, so a seed given to InitState yields a different sequence than
/// the same seed in Unity; only runs of this code repeat each other.
/// </summary>
public static class Random
{
	static System.Random r = new System.Random();
	public static int Range(int min, int max) => max <= min ? min : r.Next(min, max);
	public static void InitState(int seed) => r = new System.Random(seed);
}
