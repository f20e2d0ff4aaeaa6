using UnityEngine;

/// <summary>
/// The app's package name and the folders it reads and writes.
/// </summary>
public static class PackageManager {
	public static string PackageName {
		get { return Application.identifier; }
	}

	/// <summary>
	/// Player data lives in the app's own writable folder.
	/// </summary>
	public static string DataPath {
		get { return Application.persistentDataPath; }
	}

	/// <summary>
	/// The bundled Resources folder, where settings such as GameData ship.
	/// </summary>
	public static string ResourcesPath {
		get { return Application.dataPath + "/Resources"; }
	}
}
