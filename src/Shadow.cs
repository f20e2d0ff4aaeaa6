/*
 * Keeps a sprite on the ground under a target: set() stores the target, sizes the sprite when
 * autoSize is on, and places it at once, and LateUpdate then follows the target's x each frame,
 * with y taken from the current map's ground, or 0 without a map.
 */
using UnityEngine;

/// <summary>
/// A drop shadow on the ground under its target; with autoSize it takes the target's width.
/// </summary>
[RequireComponent(typeof(tk2dSprite))]
public class Shadow : MonoBehaviour
{
    public bool autoSize;

    Transform target;
    tk2dSprite sprite;

    void Awake()
    {
        sprite = GetComponent<tk2dSprite>();
    }

    public float Alpha
    {
        get
        {
            return sprite.color.a;
        }
        set
        {
            Color c = sprite.color;
            c.a = value;
            sprite.color = c;
        }
    }

    public void set(Transform target)
    {
        this.target = target;
        if (autoSize)
        {
            Renderer r = target.GetComponentInChildren<Renderer>();
            float width = r != null ? r.bounds.size.x : 1f;
            // A renderer 2 units wide gives scale (2, 0.5, 1); with no renderer the width is 1.
            sprite.scale = new Vector3(width, width * 0.25f, 1);
        }
        LateUpdate();
    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        float x = target.position.x;
        float ground = GameMap.Current != null ? GameMap.Current.getGround(x) : 0f;
        // The shadow keeps its own z, so its drawing depth doesn't change.
        transform.position = new Vector3(x, ground, transform.position.z);
    }
}
