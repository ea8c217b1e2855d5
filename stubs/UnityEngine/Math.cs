// Stand-in for Unity's math types: vectors, quaternion, rect, curves and Random.
namespace UnityEngine
{
	public record struct Vector2(float x, float y)
	{
		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 one => new Vector2(1, 1);
		public static Vector2 up => new Vector2(0, 1);

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public record struct Quaternion(float x, float y, float z, float w)
	{
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
	}

	public record struct Rect(float x, float y, float width, float height);

	public record struct Keyframe(float time, float value);

	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys) => m_Keys = keys;

		/// <summary>
		/// Straight lines join the keys here, unlike Unity, which eases between them along the
		/// keys' tangents.
		/// </summary>
		public float Evaluate(float time)
		{
			for(int i = 1; i < m_Keys.Length; i ++)
			{
				if(time < m_Keys[i].time)
				{
					Keyframe a = m_Keys[i - 1], b = m_Keys[i];
					return time <= a.time ? a.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			}
			return m_Keys[m_Keys.Length - 1].value;
		}
	}

	public struct LayerMask
	{
		public int value;
	}

	public static class Random
	{
		static System.Random s_Random = new System.Random();

		public static float value => (float)s_Random.NextDouble();

		public static float Range(float min, float max) => min + value * (max - min);

		public static int Range(int min, int max) => s_Random.Next(min, max);
	}
}
