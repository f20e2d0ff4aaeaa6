/*
 * Static key-value store that keeps every value as a string in memory, loads the saved tags from
 * an ES2 file on the first Get, and writes each entry back as its own tagged ES2 save.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class DB {
	static bool isOpend;
	public static string FileName = "data.dat";
	static string IndexForCloud = "Index";
	static Dictionary<string, string> _data = new Dictionary<string, string>();

	public static void Set(string key, object value) {
		if(key == null || value == null) return;
		if(!_data.ContainsKey(key)) {
			_data.Add(key, value.ToString());
		} else {
			_data[key] = value.ToString();
		}
	}

	public static void Set(string key, int value) {
		if(key == null) return;
		if(!_data.ContainsKey(key)) {
			_data.Add(key, value.ToString());
		} else {
			_data[key] = value.ToString();
		}
	}

	public static void Set(string key, string value) {
		if(key == null) return;
		if(!_data.ContainsKey(key)) {
			_data.Add(key, value);
		} else {
			_data[key] = value;
		}
	}

	/// <summary>
	/// Opens the file lazily; a missing key gives default(T), such as 0 for int, and a stored
	/// string is converted with Convert.ChangeType.
	/// </summary>
	public static T Get<T>(string key) where T : IConvertible {
		if(!isOpend) Open();
		if(_data.ContainsKey(key)) {
			return (T)Convert.ChangeType(_data[key], typeof(T));
		}
		return default(T);
	}

	public static void Save() {
		// Increments the "Index" entry before writing; with no earlier value Get returns 0, so the
		// first save stores 1.
		Set(IndexForCloud, Get<int>(IndexForCloud) + 1);
		foreach(var data in _data) {
			ES2.Save(data.Value, ToIdentifier(data.Key));
		}
	}

	public static void Open() {
		if(ES2.Exists(FilePath)) {
			var ES2Data = ES2.LoadAll(FilePath);
			var keys = ES2Data.GetTags();
			for(var i = 0; i < keys.Length; i++) {
				Set(keys[i], ES2Data.Load<string>(keys[i]));
			}
		}
		isOpend = true;
	}

	static string ToIdentifier(string tag) {
		return FilePath + "?tag=" + tag;
	}
	static string FilePath {
		get {
			return PackageManager.DataPath + "/" + FileName;
		}
	}
}
