using UnityEngine;

public static class MathHelper
{
	/// <summary> A random int from min to max, both included. </summary>
	public static int GetProbability(int min, int max)
	{
		return Random.Range(min, max + 1);
	}

	/// <summary> A random float from min to max. </summary>
	public static float GetProbability(float min, float max)
	{
		return Random.Range(min, max);
	}

	/// <summary> True with the given chance: a random int from min to max (e.g. 0..99) falls below percent. </summary>
	public static bool GetProbability(int min, int max, int percent)
	{
		return GetProbability(min, max) < percent;
	}

	/// <summary> Bearing in degrees from 'from' towards 'to': 0 = up, 90 = right (clockwise). </summary>
	public static float GetDegrees(Vector3 to, Vector3 from)
	{
		return Mathf.Atan2(to.x - from.x, to.y - from.y) * Mathf.Rad2Deg;
	}

	/// <summary> Component-wise product. </summary>
	public static Vector3 VectorMultiply(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	}
}
