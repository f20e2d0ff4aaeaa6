using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps released objects for reuse. A clone is named after what it was cloned from; a reused object is
/// told through IPoolItem.AwakePoolItem, a released one through IPoolItem.OnReleasePoolItem.
/// </summary>
public static class ObjectPool
{
	static Dictionary<string, Stack<GameObject>> pools = new Dictionary<string, Stack<GameObject>>();
	static Dictionary<GameObject, string> poolKeys = new Dictionary<GameObject, string>();
	static GameObject poolRoot;

	/// <summary>
	/// An active object of the prefab of that name in Resources, under parent; taken from its pool when
	/// one is free.
	/// </summary>
	public static GameObject Obtain(string name, Transform parent = null)
	{
		return obtain(name, Resources.Load<GameObject>(name), parent, true);
	}

	/// <summary>
	/// A clone of the template under parent, taken from the template's pool when one is free.
	/// </summary>
	public static T Clone<T>(T templete, Transform parent, bool active = true) where T : Component
	{
		return obtain("#" + templete.GetInstanceID(), templete.gameObject, parent, active).GetComponent<T>();
	}

	/// <summary>
	/// The asset of that name in Resources.
	/// </summary>
	public static T GetResource<T>(string name) where T : Object
	{
		return Resources.Load<T>(name);
	}

	/// <summary>
	/// Deactivates the object and keeps it for reuse, out of its parent.
	/// </summary>
	public static void Release(GameObject go)
	{
		string key;
		if (!poolKeys.TryGetValue(go, out key))
		{
			key = go.name;
			poolKeys[go] = key;
		}

		foreach (IPoolItem item in go.GetComponentsInChildren<IPoolItem>(true))
		{
			item.OnReleasePoolItem();
		}

		go.SetActive(false);
		go.transform.SetParent(PoolRoot, false);

		Stack<GameObject> pool;
		if (!pools.TryGetValue(key, out pool))
		{
			pool = new Stack<GameObject>();
			pools[key] = pool;
		}
		if (!pool.Contains(go))
		{
			pool.Push(go);
		}
	}

	static GameObject obtain(string key, GameObject original, Transform parent, bool active)
	{
		GameObject go = null;
		Stack<GameObject> pool;
		if (pools.TryGetValue(key, out pool))
		{
			// Objects destroyed while pooled are skipped.
			while (go == null && 0 < pool.Count)
			{
				go = pool.Pop();
			}
		}

		if (go == null)
		{
			if (original == null)
			{
				Log.Error("No prefab for " + key);
				return null;
			}
			go = Object.Instantiate(original, parent);
			go.name = original.name;
			poolKeys[go] = key;
			go.SetActive(active);
		}
		else
		{
			go.transform.SetParent(parent, false);
			go.SetActive(active);
			foreach (IPoolItem item in go.GetComponentsInChildren<IPoolItem>(true))
			{
				item.AwakePoolItem();
			}
		}

		return go;
	}

	static Transform PoolRoot
	{
		get
		{
			if (poolRoot == null)
			{
				// The root stays active: a released object is inactive itself, and one switched back on
				// in place (a revived hero) runs again.
				poolRoot = new GameObject("ObjectPool");
			}
			return poolRoot.transform;
		}
	}
}
