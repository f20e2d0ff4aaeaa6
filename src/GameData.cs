/*
 * Static store that, on the first Get, loads every tag of an ES2 file from Unity Resources into an
 * in-memory string dictionary; Set changes only that dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class GameData {
	static bool isOpend;
	public static string FileName = "GameData.dat.bytes";
	static Dictionary<string, string> _data = new Dictionary<string, string>();

	public static void Set(string key, object value) {
		if(key == null || value == null) return;
		if(!_data.ContainsKey(key)) {
			_data.Add(key, value.ToString());
		} else {
			_data[key] = value.ToString();
		}
	}

	public static T Get<T>(string key) where T : IConvertible {
		if(!isOpend) Open();
		if(_data.ContainsKey(key)) {
			return (T)Convert.ChangeType(_data[key], typeof(T));
		}
		return default(T);
	}

	public static void Open() {
		var settings = new ES2Settings();
		settings.saveLocation = ES2Settings.SaveLocation.Resources;
		// Loads from Resources by file name alone, while Exist checks the full path under
		// PackageManager.ResourcesPath.
		var ES2Data = ES2.LoadAll(FileName, settings);
		var keys = ES2Data.GetTags();
		for(var i = 0; i < keys.Length; i++) {
			Set(keys[i], ES2Data.Load<string>(keys[i]));
		}
		isOpend = true;
	}

	public static bool Exist() {
		return ES2.Exists(PackageManager.ResourcesPath + "/" + FileName);
	}

	static string ToIdentifier(string tag) {
		return PackageManager.ResourcesPath + "/" + FileName + "?tag=" + tag;
	}
}
