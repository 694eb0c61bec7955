// Stand-in for Unity's math types (Vector2, Vector3, Quaternion, Color, Rect, Matrix4x4, Mathf, Random),
// written from src/'s callers. Rotations and matrices hand on to System.Numerics.
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public float this[int axis]
		{
			// Any axis other than 0 or 1 reads or writes z in this stub, where Unity throws
			// IndexOutOfRangeException for an index outside 0 to 2.
			get => axis == 0 ? x : axis == 1 ? y : z;
			set { if (axis == 0) x = value; else if (axis == 1) y = value; else z = value; }
		}
		internal N.Vector3 Num => new N.Vector3(x, y, z);
		internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		public float magnitude => Num.Length();
		public float sqrMagnitude => Num.LengthSquared();
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static float Dot(Vector3 a, Vector3 b) => N.Vector3.Dot(a.Num, b.Num);
		public static Vector3 Cross(Vector3 a, Vector3 b) => From(N.Vector3.Cross(a.Num, b.Num));
		public static float Angle(Vector3 a, Vector3 b)
		{
			float d = a.magnitude * b.magnitude;
			return d < 1e-6f ? 0 : (float)(System.Math.Acos(System.Math.Clamp(Dot(a, b) / d, -1, 1)) * 180 / System.Math.PI);
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		internal N.Quaternion Num => new N.Quaternion(x, y, z, w);
		internal static Quaternion From(N.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
		// A raw quaternion is normalised when a transform takes it; one of no length becomes identity.
		internal Quaternion Normal => Num.Length() < 1e-6f ? identity : From(N.Quaternion.Normalize(Num));
		public static Quaternion AngleAxis(float degrees, Vector3 axis) =>
			From(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.Num), degrees * (float)System.Math.PI / 180));
		public static Quaternion Euler(float x, float y, float z) =>
			AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			var f = forward.normalized;
			var r = Vector3.Cross(up, f).normalized;
			if (r.sqrMagnitude < 1e-6f) r = Vector3.Cross(Vector3.forward, f).normalized;
			var u = Vector3.Cross(f, r);
			var m = new N.Matrix4x4(r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1);
			return From(N.Quaternion.CreateFromRotationMatrix(m));
		}
		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			var axis = Vector3.Cross(from, to);
			float angle = Vector3.Angle(from, to);
			if (axis.sqrMagnitude < 1e-8f) return angle < 90 ? identity : AngleAxis(180, Vector3.Cross(from, Vector3.right).sqrMagnitude > 1e-6f ? Vector3.Cross(from, Vector3.right) : Vector3.up);
			return AngleAxis(angle, axis);
		}
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
			From(N.Quaternion.Slerp(a.Normal.Num, b.Normal.Num, System.Math.Clamp(t, 0, 1)));
		public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.Num * b.Num);
		public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(N.Vector3.Transform(v.Num, q.Num));
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		public static Color black => new Color(0, 0, 0);
		public static Color red => new Color(1, 0, 0);
		public static Color green => new Color(0, 1, 0);
		public static Color yellow => new Color(1, 0.92f, 0.016f);
		public override string ToString() => $"RGBA({r:0.0}, {g:0.0}, {b:0.0}, {a:0.0})";
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Matrix4x4
	{
		internal N.Matrix4x4 m;
		public static Matrix4x4 identity => new Matrix4x4 { m = N.Matrix4x4.Identity };
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4 {
			m = N.Matrix4x4.CreateScale(s.Num) * N.Matrix4x4.CreateFromQuaternion(q.Num) * N.Matrix4x4.CreateTranslation(pos.Num) };
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public static float Max(float a, float b) => System.Math.Max(a, b);
	}

	public static class Random
	{
		internal static System.Random rng = new System.Random();
		/// <summary>
		/// NextDouble never returns 1, so this stub gives values in [0, 1), while Unity's
		/// Random.value can also return 1.
		/// </summary>
		public static float value => (float)rng.NextDouble();
		public static int Range(int min, int max) => rng.Next(min, max);
	}
}
