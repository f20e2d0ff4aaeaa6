/*
 * Base for background objects that can be pooled, with empty activation and release hooks.
 */
using UnityEngine;

public class BackgroundItem : MonoBehaviour, IPoolItem
{
    public virtual void AwakePoolItem()
    {
    }

    public virtual void OnReleasePoolItem()
    {
    }

}
