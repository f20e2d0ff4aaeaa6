using UnityEngine;

/// <summary>
/// The game's log: plain text and errors go to the Unity console.
/// </summary>
public static class Log {
	public static void Text(object message) {
		Debug.Log(message);
	}

	public static void Error(object message) {
		Debug.LogError(message);
	}
}
