// Stand-in for the Unity engine's value types and math: vectors, colour, Mathf and a seeded Random.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0);
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float f)
		{
			return new Vector3(a.x * f, a.y * f, a.z * f);
		}

		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * t;
		}

		public override string ToString()
		{
			return FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static float Clamp01(float f)
		{
			return Math.Clamp(f, 0, 1);
		}
	}

	/// <summary>
	/// Seeded, so that a run can be repeated.
	/// </summary>
	public static class Random
	{
		/// <summary>
		/// Unity seeds its generator differently on each start; this stub starts from seed 1 every
		/// time, and FrameLoop.Reset puts it back there.
		/// </summary>
		static System.Random random = new System.Random(1);

		public static void InitState(int seed)
		{
			random = new System.Random(seed);
		}

		/// <summary>
		/// Unity's Random.value can return 1.0 itself; NextDouble here always stays below 1.
		/// </summary>
		public static float value { get { return (float)random.NextDouble(); } }

		/// <summary>
		/// Min inclusive, max exclusive; a max below the min gives a value in (max, min], as in Unity.
		/// </summary>
		public static int Range(int min, int max)
		{
			return max >= min ? min + random.Next(max - min) : min - random.Next(min - max);
		}
	}
}
