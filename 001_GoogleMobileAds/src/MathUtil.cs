using UnityEngine;

public static class MathUtil {
	/// <summary>
	/// A float between min and max, both included.
	/// </summary>
	public static float random(float min, float max) {
		return Random.Range(min, max);
	}
}
