// Stand-in for UnityEngine's math types (Vector2, Vector3, Quaternion, Matrix4x4, Mathf, Rect, Ray, Random):
// real math with Unity's semantics (left-handed, degrees, Z-X-Y Euler order), only the members the game's
// scripts call. Members marked internal are for the other stand-ins (transforms, GUI, ray tests); Bounds is
// only theirs (colliders' and meshes' boxes for the simple ray tests).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Vector2, Vector3 and Quaternion compare with == by a tolerance but with Equals exactly, so a
	/// value can be == another yet not Equals it, and a dictionary key matches only exact values.
	/// Quaternion products feed Matrix4x4.TRS, Mathf supplies the clamps and degree conversions
	/// that the vectors and rotations use, and Bounds tests Rays by slabs. All Random calls share
	/// one unseeded System.Random.
	/// </summary>
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static bool operator ==(Vector2 a, Vector2 b)
		{
			float dx = a.x - b.x, dy = a.y - b.y;
			return dx * dx + dy * dy < 9.99999944E-11f;
		}
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

		public override bool Equals(object other) { return other is Vector2 v && x.Equals(v.x) && y.Equals(v.y); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; this.z = 0f; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		internal static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		internal float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public Vector3 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1E-05f ? this / m : zero;
			}
		}

		internal float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return x;
					case 1: return y;
					case 2: return z;
					default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: x = value; break;
					case 1: y = value; break;
					case 2: z = value; break;
					default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
				}
			}
		}

		internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		internal static Vector3 ClampMagnitude(Vector3 v, float maxLength)
		{
			return v.sqrMagnitude > maxLength * maxLength ? v.normalized * maxLength : v;
		}

		internal static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		internal static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		// Unsigned angle in degrees between the two directions.
		public static float Angle(Vector3 from, Vector3 to)
		{
			float denominator = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			if (denominator < 1E-15f)
				return 0f;
			float dot = Mathf.Clamp(Dot(from, to) / denominator, -1f, 1f);
			return (float)Math.Acos(dot) * Mathf.Rad2Deg;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		// Approximate equality, as Unity does: the difference is shorter than 1e-5.
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object other) { return other is Vector3 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		internal Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// Rotation in degrees, applied Z first, then X, then Y.
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		internal static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			if (n == Vector3.zero)
				return identity;
			double half = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

		// The rotation whose forward (+Z) looks along the direction and whose up stays nearest the given up.
		internal static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			if (f == Vector3.zero)
				return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1E-12f)
				r = Vector3.right - f * Vector3.Dot(Vector3.right, f);
			if (r.sqrMagnitude < 1E-12f)
				r = Vector3.Cross(Vector3.up, f);
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			return FromBasis(r, u, f);
		}

		// Columns of the rotation matrix are the rotated right, up and forward axes.
		static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
		{
			float m00 = r.x, m01 = u.x, m02 = f.x;
			float m10 = r.y, m11 = u.y, m12 = f.y;
			float m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0f)
			{
				float s = (float)Math.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Normalize(q);
		}

		static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		static Quaternion Normalize(Quaternion q)
		{
			float m = (float)Math.Sqrt(Dot(q, q));
			if (m < 1E-05f)
				return identity;
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		internal static Quaternion Inverse(Quaternion q)
		{
			float n = Dot(q, q);
			if (n < 1E-12f)
				return identity;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		// Normalised linear blend along the shorter way; t is clamped to 0..1.
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float sign = Dot(a, b) < 0f ? -1f : 1f;
			return Normalize(new Quaternion(
				a.x + (sign * b.x - a.x) * t,
				a.y + (sign * b.y - a.y) * t,
				a.z + (sign * b.z - a.z) * t,
				a.w + (sign * b.w - a.w) * t));
		}

		// Spherical blend along the shorter way; t is clamped to 0..1.
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			a = Normalize(a);
			b = Normalize(b);
			float dot = Dot(a, b);
			if (dot < 0f)
			{
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			if (dot > 0.9995f)
				return Lerp(a, b, t);
			double theta = Math.Acos(Math.Min(dot, 1f));
			double sinTheta = Math.Sin(theta);
			float wa = (float)(Math.Sin((1 - t) * theta) / sinTheta);
			float wb = (float)(Math.Sin(t * theta) / sinTheta);
			return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
		}

		// Degrees, each in 0..360, such that Euler(eulerAngles) gives this rotation back.
		public Vector3 eulerAngles
		{
			get
			{
				Quaternion q = Normalize(this);
				float m01 = 2f * (q.x * q.y - q.w * q.z);
				float m11 = 1f - 2f * (q.x * q.x + q.z * q.z);
				float m10 = 2f * (q.x * q.y + q.w * q.z);
				float m02 = 2f * (q.x * q.z + q.w * q.y);
				float m22 = 1f - 2f * (q.x * q.x + q.y * q.y);
				float m12 = 2f * (q.y * q.z - q.w * q.x);
				float m20 = 2f * (q.x * q.z - q.w * q.y);
				float m00 = 1f - 2f * (q.y * q.y + q.z * q.z);
				float sx = Mathf.Clamp(-m12, -1f, 1f);
				double ex = Math.Asin(sx), ey, ez;
				if (Math.Abs(sx) < 0.9999f)
				{
					ey = Math.Atan2(m02, m22);
					ez = Math.Atan2(m10, m11);
				}
				else
				{
					ey = Math.Atan2(-m20, m00);
					ez = 0;
				}
				return new Vector3(
					Wrap360((float)(ex * Mathf.Rad2Deg)),
					Wrap360((float)(ey * Mathf.Rad2Deg)),
					Wrap360((float)(ez * Mathf.Rad2Deg)));
			}
		}

		static float Wrap360(float a)
		{
			a %= 360f;
			if (a < 0f)
				a += 360f;
			// Adding zero turns -0 into 0.
			return a >= 360f ? 0f : a + 0f;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
			float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
			float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
			float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
				(xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
				(xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
		}

		// Same rotation, as Unity tests it: the dot product is within 1e-6 of one.
		public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

		public override bool Equals(object other) { return other is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	public struct Matrix4x4
	{
		// m[row, column], row-major.
		float m00, m01, m02, m03;
		float m10, m11, m12, m13;
		float m20, m21, m22, m23;
		float m30, m31, m32, m33;

		internal static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = default(Matrix4x4);
				m.m00 = m.m11 = m.m22 = m.m33 = 1f;
				return m;
			}
		}

		// Translation, rotation and scale: a point is scaled, then rotated, then moved.
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 r = q * Vector3.right, u = q * Vector3.up, f = q * Vector3.forward;
			Matrix4x4 m = default(Matrix4x4);
			m.m00 = r.x * s.x; m.m01 = u.x * s.y; m.m02 = f.x * s.z; m.m03 = pos.x;
			m.m10 = r.y * s.x; m.m11 = u.y * s.y; m.m12 = f.y * s.z; m.m13 = pos.y;
			m.m20 = r.z * s.x; m.m21 = u.z * s.y; m.m22 = f.z * s.z; m.m23 = pos.z;
			m.m33 = 1f;
			return m;
		}

		// Full projective transform of a point.
		internal Vector3 MultiplyPoint(Vector3 p)
		{
			float w = m30 * p.x + m31 * p.y + m32 * p.z + m33;
			Vector3 v = MultiplyPoint3x4(p);
			return w == 0f ? v : v / w;
		}

		internal Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(
				m00 * p.x + m01 * p.y + m02 * p.z + m03,
				m10 * p.x + m11 * p.y + m12 * p.z + m13,
				m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}

		float this[int row, int col]
		{
			get
			{
				switch (row * 4 + col)
				{
					case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03;
					case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13;
					case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23;
					case 12: return m30; case 13: return m31; case 14: return m32; default: return m33;
				}
			}
			set
			{
				switch (row * 4 + col)
				{
					case 0: m00 = value; break; case 1: m01 = value; break; case 2: m02 = value; break; case 3: m03 = value; break;
					case 4: m10 = value; break; case 5: m11 = value; break; case 6: m12 = value; break; case 7: m13 = value; break;
					case 8: m20 = value; break; case 9: m21 = value; break; case 10: m22 = value; break; case 11: m23 = value; break;
					case 12: m30 = value; break; case 13: m31 = value; break; case 14: m32 = value; break; default: m33 = value; break;
				}
			}
		}

		// Gauss-Jordan inverse; a singular matrix gives the zero matrix, as in Unity.
		internal Matrix4x4 inverse
		{
			get
			{
				double[,] a = new double[4, 8];
				for (int r = 0; r < 4; r++)
				{
					for (int c = 0; c < 4; c++)
						a[r, c] = this[r, c];
					a[r, 4 + r] = 1.0;
				}
				for (int c = 0; c < 4; c++)
				{
					int pivot = c;
					for (int r = c + 1; r < 4; r++)
						if (Math.Abs(a[r, c]) > Math.Abs(a[pivot, c]))
							pivot = r;
					if (Math.Abs(a[pivot, c]) < 1e-12)
						return default(Matrix4x4);
					for (int k = 0; k < 8; k++)
					{
						double t = a[c, k]; a[c, k] = a[pivot, k]; a[pivot, k] = t;
					}
					double d = a[c, c];
					for (int k = 0; k < 8; k++)
						a[c, k] /= d;
					for (int r = 0; r < 4; r++)
					{
						if (r == c)
							continue;
						double f = a[r, c];
						if (f == 0.0)
							continue;
						for (int k = 0; k < 8; k++)
							a[r, k] -= f * a[c, k];
					}
				}
				Matrix4x4 m = default(Matrix4x4);
				for (int r = 0; r < 4; r++)
					for (int c = 0; c < 4; c++)
						m[r, c] = (float)a[r, 4 + c];
				return m;
			}
		}
	}

	public static class Mathf
	{
		internal const float PI = (float)Math.PI;
		internal const float Deg2Rad = PI / 180f;
		internal const float Rad2Deg = 180f / PI;
		internal const float Infinity = float.PositiveInfinity;

		public static float Abs(float f) { return Math.Abs(f); }
		internal static float Max(float a, float b) { return a > b ? a : b; }
		internal static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		internal static float Tan(float f) { return (float)Math.Tan(f); }
		internal static float Sign(float f) { return f >= 0f ? 1f : -1f; }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		// Unity rounds halves to the even number.
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

		internal static float Clamp(float value, float min, float max)
		{
			if (value < min)
				return min;
			return value > max ? max : value;
		}

		internal static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta)
				return target;
			return current + Math.Sign(target - current) * maxDelta;
		}

		// Shortest signed difference between two angles in degrees, in -180..180.
		public static float DeltaAngle(float current, float target)
		{
			float d = target - current;
			d -= (float)Math.Floor(d / 360f) * 360f;
			if (d > 180f)
				d -= 360f;
			return d;
		}

		public static float LerpAngle(float a, float b, float t)
		{
			return a + DeltaAngle(a, b) * Clamp01(t);
		}

		public static float MoveTowardsAngle(float current, float target, float maxDelta)
		{
			float delta = DeltaAngle(current, target);
			if (-maxDelta < delta && delta < maxDelta)
				return target;
			return MoveTowards(current, current + delta, maxDelta);
		}

		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
		}

		// A critically damped spring towards target that never overshoots it.
		static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			smoothTime = Math.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float x = omega * deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target;
			float originalTo = target;
			float maxChange = maxSpeed * smoothTime;
			change = Clamp(change, -maxChange, maxChange);
			target = current - change;
			float temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			if (originalTo - current > 0f == output > originalTo)
			{
				output = originalTo;
				currentVelocity = (output - originalTo) / deltaTime;
			}
			return output;
		}

		// Two-dimensional gradient noise, about 0..1, smooth and the same for the same point.
		public static float PerlinNoise(float x, float y)
		{
			// The hash and gradients here give other values than Unity's noise at the same point,
			// and the result is clamped to 0..1, where Unity's may fall slightly outside that
			// range.
			int xi = (int)Math.Floor(x), yi = (int)Math.Floor(y);
			float xf = x - xi, yf = y - yi;
			float u = Fade(xf), v = Fade(yf);
			float n00 = Gradient(Hash(xi, yi), xf, yf);
			float n10 = Gradient(Hash(xi + 1, yi), xf - 1f, yf);
			float n01 = Gradient(Hash(xi, yi + 1), xf, yf - 1f);
			float n11 = Gradient(Hash(xi + 1, yi + 1), xf - 1f, yf - 1f);
			float nx0 = n00 + (n10 - n00) * u;
			float nx1 = n01 + (n11 - n01) * u;
			float n = nx0 + (nx1 - nx0) * v;
			return Clamp01(0.5f + n * 0.5f);
		}

		static float Fade(float t) { return t * t * t * (t * (t * 6f - 15f) + 10f); }

		static int Hash(int x, int y)
		{
			unchecked
			{
				uint h = (uint)x * 374761393u + (uint)y * 668265263u;
				h = (h ^ (h >> 13)) * 1274126177u;
				return (int)((h ^ (h >> 16)) & 7u);
			}
		}

		static float Gradient(int h, float x, float y)
		{
			switch (h)
			{
				case 0: return x + y;
				case 1: return -x + y;
				case 2: return x - y;
				case 3: return -x - y;
				case 4: return x;
				case 5: return -x;
				case 6: return y;
				default: return -y;
			}
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x; this.y = y; this.width = width; this.height = height;
		}

		public Rect(Rect source)
		{
			x = source.x; y = source.y; width = source.width; height = source.height;
		}

		// Left and top edges inside, right and bottom edges outside.
		internal bool Contains(Vector2 point)
		{
			// A negative width or height is measured back from x or y, so such a rect still holds
			// points. Unity's Contains does this only when asked to allow inverse rects, and its
			// plain Contains finds no point in such a rect.
			float xMin = Math.Min(x, x + width), xMax = Math.Max(x, x + width);
			float yMin = Math.Min(y, y + height), yMax = Math.Max(y, y + height);
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}

	public struct Ray
	{
		internal Vector3 origin;
		internal Vector3 direction;

		internal Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	// An axis-aligned box.
	public struct Bounds
	{
		internal Vector3 center;
		internal Vector3 extents;

		internal Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		internal Vector3 min { get { return center - extents; } }
		internal Vector3 max { get { return center + extents; } }

		// Grows the box so that it holds the point.
		internal void Encapsulate(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			lo = new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z));
			hi = new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z));
			center = (lo + hi) * 0.5f;
			extents = (hi - lo) * 0.5f;
		}

		// The point of the box nearest to the given point (the point itself when inside).
		internal Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return new Vector3(Mathf.Clamp(point.x, lo.x, hi.x), Mathf.Clamp(point.y, lo.y, hi.y), Mathf.Clamp(point.z, lo.z, hi.z));
		}

		// Slab test: whether the ray meets the box, and at what distance along it (0 when it starts inside).
		internal bool IntersectRay(Ray ray, out float distance)
		{
			Vector3 lo = min, hi = max;
			double tMin = double.NegativeInfinity, tMax = double.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] l = { lo.x, lo.y, lo.z };
			float[] h = { hi.x, hi.y, hi.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < l[i] || o[i] > h[i])
					{
						distance = 0f;
						return false;
					}
					continue;
				}
				double t1 = (l[i] - o[i]) / (double)d[i], t2 = (h[i] - o[i]) / (double)d[i];
				if (t1 > t2)
				{
					double t = t1; t1 = t2; t2 = t;
				}
				tMin = Math.Max(tMin, t1);
				tMax = Math.Min(tMax, t2);
			}
			if (tMax < 0 || tMin > tMax)
			{
				distance = 0f;
				return false;
			}
			distance = (float)Math.Max(0.0, tMin);
			return true;
		}
	}

	public static class Random
	{
		/// <summary>
		/// Unseeded, so each run gives other numbers, and nothing here sets a seed the way Unity's
		/// Random.InitState does.
		/// </summary>
		static readonly System.Random generator = new System.Random();

		// Between min and max, max excluded (min when they are equal).
		public static int Range(int min, int max)
		{
			if (min < max)
				return min + generator.Next(max - min);
			if (min > max)
				return max + 1 + generator.Next(min - max);
			return min;
		}

		// Between min and max, both included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// Between 0 and 1, both included.
		public static float value { get { return generator.Next(0x1000001) / (float)0x1000000; } }
	}
}
