using UnityEngine;

public static class MathUtil {
	/// <summary>
	/// A float between min and max, both included.
	/// </summary>
	public static float random(float min, float max) {
		return Random.Range(min, max);
	}

	/// <summary>
	/// An int between min and max, both included.
	/// </summary>
	public static int random(int min, int max) {
		return Random.Range(min, max + 1);
	}

	/// <summary>
	/// True with the given chance in percent: 30 is true about 3 times in 10.
	/// </summary>
	public static bool Chance(float percent) {
		return Random.Range(0f, 100f) < percent;
	}

	/// <summary>
	/// The angle in degrees from one point to another, counterclockwise from +x.
	/// </summary>
	public static float toAngle(Vector2 from, Vector2 to) {
		return Mathf.Atan2(to.y - from.y, to.x - from.x) * 180f / Mathf.PI;
	}

	/// <summary>
	/// The point at length along angle (degrees from +x), as (y, x): callers read it swapped.
	/// </summary>
	public static Vector3 angleToPosition(float angle, float length) {
		float rad = angle * Mathf.PI / 180f;
		return new Vector3(Mathf.Sin(rad) * length, Mathf.Cos(rad) * length, 0);
	}
}
