/*
 * Hooks a pooled object implements for being woken and being released.
 */
using UnityEngine;

public interface IPoolItem
{
	void AwakePoolItem();

	void OnReleasePoolItem();
}
