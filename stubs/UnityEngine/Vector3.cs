// Stand-in for UnityEngine.Vector3 (the Unity engine is not available here).
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3
	{
		public const float kEpsilon = 1E-05f;

		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y)
		{
			this.x = x;
			this.y = y;
			this.z = 0f;
		}

		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return x;
					case 1: return y;
					case 2: return z;
				}
				throw new IndexOutOfRangeException("Invalid Vector3 index!");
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

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

		public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { return Normalize(this); } }

		public void Set(float newX, float newY, float newZ)
		{
			x = newX;
			y = newY;
			z = newZ;
		}

		public void Normalize()
		{
			this = Normalize(this);
		}

		public void Scale(Vector3 scale)
		{
			x *= scale.x;
			y *= scale.y;
			z *= scale.z;
		}

		public static Vector3 Normalize(Vector3 value)
		{
			float mag = value.magnitude;
			if (mag > kEpsilon)
				return value / mag;
			return zero;
		}

		public static float Magnitude(Vector3 a) { return a.magnitude; }
		public static float SqrMagnitude(Vector3 a) { return a.sqrMagnitude; }

		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		// Unsigned angle in degrees.
		public static float Angle(Vector3 from, Vector3 to)
		{
			float denominator = Mathf.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			if (denominator < 1E-15f)
				return 0f;
			float dot = Mathf.Clamp(Dot(from, to) / denominator, -1f, 1f);
			return Mathf.Acos(dot) * Mathf.Rad2Deg;
		}

		public static Vector3 Project(Vector3 vector, Vector3 onNormal)
		{
			float sqr = Dot(onNormal, onNormal);
			if (sqr < Mathf.Epsilon)
				return zero;
			return onNormal * Dot(vector, onNormal) / sqr;
		}

		public static Vector3 ClampMagnitude(Vector3 vector, float maxLength)
		{
			if (vector.sqrMagnitude > maxLength * maxLength)
				return vector.normalized * maxLength;
			return vector;
		}

		public static Vector3 Min(Vector3 a, Vector3 b)
		{
			return new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z));
		}

		public static Vector3 Max(Vector3 a, Vector3 b)
		{
			return new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z));
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return LerpUnclamped(a, b, Mathf.Clamp01(t));
		}

		public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 delta = target - current;
			float dist = delta.magnitude;
			if (dist <= maxDistanceDelta || dist == 0f)
				return target;
			return current + delta / dist * maxDistanceDelta;
		}

		// Spherical interpolation of the directions, linear of the lengths.
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			return SlerpUnclamped(a, b, Mathf.Clamp01(t));
		}

		public static Vector3 SlerpUnclamped(Vector3 a, Vector3 b, float t)
		{
			float ma = a.magnitude;
			float mb = b.magnitude;
			if (ma < kEpsilon || mb < kEpsilon)
				return LerpUnclamped(a, b, t);
			Vector3 da = a / ma;
			Vector3 db = b / mb;
			float angle = Mathf.Acos(Mathf.Clamp(Dot(da, db), -1f, 1f));
			Vector3 dir = RotateDirection(da, db, angle * t);
			return dir * (ma + (mb - ma) * t);
		}

		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
		{
			float ma = current.magnitude;
			float mb = target.magnitude;
			if (ma < kEpsilon || mb < kEpsilon)
				return MoveTowards(current, target, maxMagnitudeDelta);
			Vector3 da = current / ma;
			Vector3 db = target / mb;
			float angle = Mathf.Acos(Mathf.Clamp(Dot(da, db), -1f, 1f));
			Vector3 dir = angle <= maxRadiansDelta ? db : RotateDirection(da, db, maxRadiansDelta);
			return dir * Mathf.MoveTowards(ma, mb, maxMagnitudeDelta);
		}

		// Turns unit vector 'from' by 'radians' in the plane towards unit vector 'to'.
		static Vector3 RotateDirection(Vector3 from, Vector3 to, float radians)
		{
			float dot = Mathf.Clamp(Dot(from, to), -1f, 1f);
			Vector3 side = to - from * dot;
			if (side.sqrMagnitude < 1E-12f)
			{
				if (dot > 0f)
					return from;
				// Opposite: turn about any axis perpendicular to 'from'.
				side = Cross(from, Mathf.Abs(from.x) < 0.9f ? right : up);
			}
			side.Normalize();
			return from * Mathf.Cos(radians) + side * Mathf.Sin(radians);
		}

		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, Mathf.Infinity, Time.deltaTime);
		}

		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, Time.deltaTime);
		}

		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			smoothTime = Mathf.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float x = omega * deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			Vector3 change = current - target;
			Vector3 originalTo = target;
			change = ClampMagnitude(change, maxSpeed * smoothTime);
			target = current - change;
			Vector3 temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			Vector3 output = target + (change + temp) * exp;
			if (Dot(originalTo - current, output - originalTo) > 0f)
			{
				output = originalTo;
				currentVelocity = deltaTime > 0f ? (output - originalTo) / deltaTime : zero;
			}
			return output;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static bool operator ==(Vector3 lhs, Vector3 rhs)
		{
			return SqrMagnitude(lhs - rhs) < 9.99999944E-11f;
		}

		public static bool operator !=(Vector3 lhs, Vector3 rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			if (!(other is Vector3))
				return false;
			Vector3 v = (Vector3)other;
			return x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		}

		public override string ToString()
		{
			return ToString("F1");
		}

		public string ToString(string format)
		{
			return "(" + x.ToString(format, CultureInfo.InvariantCulture) + ", " + y.ToString(format, CultureInfo.InvariantCulture) + ", " + z.ToString(format, CultureInfo.InvariantCulture) + ")";
		}
	}
}
