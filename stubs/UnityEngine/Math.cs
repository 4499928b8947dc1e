// Stand-in for Unity's math types: Vector2, Vector3, Quaternion, Color, Mathf and Random.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float _X, float _Y)
		{
			x = _X;
			y = _Y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }

		public static Vector2 operator +(Vector2 _A, Vector2 _B) { return new Vector2(_A.x + _B.x, _A.y + _B.y); }
		public static Vector2 operator -(Vector2 _A, Vector2 _B) { return new Vector2(_A.x - _B.x, _A.y - _B.y); }
		public static Vector2 operator *(Vector2 _A, float _D) { return new Vector2(_A.x * _D, _A.y * _D); }
		/// <summary>
		/// Components are compared exactly here. Unity's Vector2 == counts vectors within a tiny
		/// distance of each other as equal, as Vector3 == does in this stub.
		/// </summary>
		public static bool operator ==(Vector2 _A, Vector2 _B) { return _A.x == _B.x && _A.y == _B.y; }
		public static bool operator !=(Vector2 _A, Vector2 _B) { return !(_A == _B); }
		public static implicit operator Vector3(Vector2 _V) { return new Vector3(_V.x, _V.y, 0); }
		public static implicit operator Vector2(Vector3 _V) { return new Vector2(_V.x, _V.y); }

		public override bool Equals(object _Other) { return _Other is Vector2 v && v == this; }
		public override int GetHashCode() { return HashCode.Combine(x, y); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float _X, float _Y, float _Z)
		{
			x = _X;
			y = _Y;
			z = _Z;
		}

		public Vector3(float _X, float _Y) : this(_X, _Y, 0)
		{
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1e-5f ? this * (1 / m) : zero;
			}
		}

		public static Vector3 operator +(Vector3 _A, Vector3 _B) { return new Vector3(_A.x + _B.x, _A.y + _B.y, _A.z + _B.z); }
		public static Vector3 operator -(Vector3 _A, Vector3 _B) { return new Vector3(_A.x - _B.x, _A.y - _B.y, _A.z - _B.z); }
		public static Vector3 operator -(Vector3 _A) { return new Vector3(-_A.x, -_A.y, -_A.z); }
		public static Vector3 operator *(Vector3 _A, float _D) { return new Vector3(_A.x * _D, _A.y * _D, _A.z * _D); }
		public static Vector3 operator *(float _D, Vector3 _A) { return _A * _D; }
		public static Vector3 operator /(Vector3 _A, float _D) { return new Vector3(_A.x / _D, _A.y / _D, _A.z / _D); }
		public static bool operator ==(Vector3 _A, Vector3 _B) { return (_A - _B).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 _A, Vector3 _B) { return !(_A == _B); }

		public static float Distance(Vector3 _A, Vector3 _B) { return (_A - _B).magnitude; }
		public static Vector3 Scale(Vector3 _A, Vector3 _B) { return new Vector3(_A.x * _B.x, _A.y * _B.y, _A.z * _B.z); }
		public static Vector3 Lerp(Vector3 _A, Vector3 _B, float _T)
		{
			_T = Mathf.Clamp01(_T);
			return _A + (_B - _A) * _T;
		}
		public static Vector3 MoveTowards(Vector3 _Current, Vector3 _Target, float _MaxDelta)
		{
			Vector3 d = _Target - _Current;
			float m = d.magnitude;
			if (m <= _MaxDelta || m == 0)
				return _Target;
			return _Current + d / m * _MaxDelta;
		}

		public override bool Equals(object _Other) { return _Other is Vector3 v && v == this; }
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float _X, float _Y, float _Z, float _W)
		{
			x = _X;
			y = _Y;
			z = _Z;
			w = _W;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		/// <summary>
		/// Unity's order: rotate around z, then x, then y (degrees).
		/// </summary>
		public static Quaternion Euler(float _X, float _Y, float _Z)
		{
			return AngleAxis(_Y, Vector3.up) * AngleAxis(_X, Vector3.right) * AngleAxis(_Z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 _Euler)
		{
			return Euler(_Euler.x, _Euler.y, _Euler.z);
		}

		public static Quaternion AngleAxis(float _Angle, Vector3 _Axis)
		{
			Vector3 n = _Axis.normalized;
			double half = _Angle * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}

		/// <summary>
		/// A zero vector gives the identity rotation here with no message: yaw and pitch both come
		/// out 0. Unity logs that the look rotation viewing vector is zero.
		/// </summary>
		public static Quaternion LookRotation(Vector3 _Forward)
		{
			Vector3 f = _Forward.normalized;
			float yaw = (float)(Math.Atan2(f.x, f.z) * 180 / Math.PI);
			float pitch = (float)(-Math.Asin(Mathf.Clamp(f.y, -1, 1)) * 180 / Math.PI);
			return Euler(pitch, yaw, 0);
		}

		public static Quaternion Inverse(Quaternion _Q)
		{
			return new Quaternion(-_Q.x, -_Q.y, -_Q.z, _Q.w);
		}

		public static Quaternion operator *(Quaternion _A, Quaternion _B)
		{
			return new Quaternion(
				_A.w * _B.x + _A.x * _B.w + _A.y * _B.z - _A.z * _B.y,
				_A.w * _B.y + _A.y * _B.w + _A.z * _B.x - _A.x * _B.z,
				_A.w * _B.z + _A.z * _B.w + _A.x * _B.y - _A.y * _B.x,
				_A.w * _B.w - _A.x * _B.x - _A.y * _B.y - _A.z * _B.z);
		}

		public static Vector3 operator *(Quaternion _Q, Vector3 _V)
		{
			Quaternion p = _Q * new Quaternion(_V.x, _V.y, _V.z, 0) * Inverse(_Q);
			return new Vector3(p.x, p.y, p.z);
		}

		public Vector3 eulerAngles
		{
			get
			{
				// Inverse of Euler's z-x-y order.
				float sinX = 2 * (w * x - y * z);
				float ex = Math.Abs(sinX) >= 1 ? 90 * Math.Sign(sinX) : (float)(Math.Asin(sinX) * 180 / Math.PI);
				float ey = (float)(Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y)) * 180 / Math.PI);
				float ez = (float)(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z)) * 180 / Math.PI);
				return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
			}
		}

		private static float Wrap(float _Angle)
		{
			_Angle %= 360;
			return _Angle < 0 ? _Angle + 360 : _Angle;
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float _R, float _G, float _B, float _A)
		{
			r = _R;
			g = _G;
			b = _B;
			a = _A;
		}

		public Color(float _R, float _G, float _B) : this(_R, _G, _B, 1)
		{
		}

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }

		/// <summary>
		/// All four channels are compared exactly here. Unity compares colors approximately, as
		/// four-float vectors within a tiny distance of each other.
		/// </summary>
		public static bool operator ==(Color _A, Color _B) { return _A.r == _B.r && _A.g == _B.g && _A.b == _B.b && _A.a == _B.a; }
		public static bool operator !=(Color _A, Color _B) { return !(_A == _B); }

		public override bool Equals(object _Other) { return _Other is Color c && c == this; }
		public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Pow(float _F, float _P) { return (float)Math.Pow(_F, _P); }
		public static int Abs(int _Value) { return Math.Abs(_Value); }
		public static float Abs(float _Value) { return Math.Abs(_Value); }
		public static float Clamp(float _Value, float _Min, float _Max) { return _Value < _Min ? _Min : (_Value > _Max ? _Max : _Value); }
		public static int Clamp(int _Value, int _Min, int _Max) { return _Value < _Min ? _Min : (_Value > _Max ? _Max : _Value); }
		public static float Clamp01(float _Value) { return Clamp(_Value, 0, 1); }
		public static float Max(float _A, float _B) { return _A > _B ? _A : _B; }
		public static int Max(int _A, int _B) { return _A > _B ? _A : _B; }
		public static float Min(float _A, float _B) { return _A < _B ? _A : _B; }
		public static int Min(int _A, int _B) { return _A < _B ? _A : _B; }
		public static float Round(float _F) { return (float)Math.Round(_F, MidpointRounding.ToEven); }
		public static int RoundToInt(float _F) { return (int)Math.Round(_F, MidpointRounding.ToEven); }
		public static int FloorToInt(float _F) { return (int)Math.Floor(_F); }
		public static float Lerp(float _A, float _B, float _T) { return _A + (_B - _A) * Clamp01(_T); }
		public static float Sin(float _F) { return (float)Math.Sin(_F); }
		public static float Cos(float _F) { return (float)Math.Cos(_F); }
	}

	public static class Random
	{
		private static System.Random _Random = new System.Random();

		/// <summary>
		/// Fixes the sequence, as a test needs.
		/// </summary>
		public static void InitState(int _Seed)
		{
			// System.Random makes the numbers, so a seed fixes the sequence, but it is a different
			// sequence from the one Unity's own generator gives for that seed.
			_Random = new System.Random(_Seed);
		}

		/// <summary>
		/// Float range includes the maximum.
		/// </summary>
		public static float Range(float _Min, float _Max)
		{
			return _Min + (float)_Random.NextDouble() * (_Max - _Min);
		}

		/// <summary>
		/// Int range excludes the maximum, unless the two are equal.
		/// </summary>
		public static int Range(int _Min, int _Max)
		{
			return _Max <= _Min ? _Min : _Random.Next(_Min, _Max);
		}

		public static float value
		{
			// This never returns 1, since NextDouble stays below it. Unity documents Random.value
			// as including 1.
			get { return (float)_Random.NextDouble(); }
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do
				{
					v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				} while (v.sqrMagnitude > 1);
				return v;
			}
		}
	}
}
