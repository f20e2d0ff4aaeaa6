// Stand-in for 2D Toolkit's sprites (tk2d): blank placeholders. Sprite ids come by name from one
// placeholder collection; every sprite covers one unit square, scaled.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
    static readonly List<string> collection = new List<string>();

    [SerializeField] int _spriteId;
    [SerializeField] Color _color = Color.white;
    [SerializeField] Vector3 _scale = Vector3.one;

    public int spriteId { get => _spriteId; set => _spriteId = value; }
    public Color color { get => _color; set => _color = value; }
    public Vector3 scale { get => _scale; set { _scale = value; Fit(); } }

    protected virtual void Awake() { Fit(); }

    /// <summary>The id of the named sprite in the placeholder collection.</summary>
    public int GetSpriteIdByName(string name)
    {
        int id = collection.IndexOf(name);
        if (id < 0) { collection.Add(name); id = collection.Count - 1; }
        return id;
    }

    public void SetSprite(string spriteName) { spriteId = GetSpriteIdByName(spriteName); }

    /// <summary>The sprite's box in its own space.</summary>
    public Bounds GetBounds() => new Bounds(Vector3.zero, new Vector3(_scale.x, _scale.y, 0));

    void Fit()
    {
        MeshRenderer r = GetComponent<MeshRenderer>();
        if (r != null) r.localBounds = GetBounds();
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions;
}

public class tk2dRadialSprite : MonoBehaviour
{
    public float Value;
}

/// <summary>A layout box: its bounds, reshaped by offsets.</summary>
public class tk2dUILayout : MonoBehaviour
{
    [SerializeField] Vector3 min, max;

    public Vector3 GetMinBounds() => min;
    public Vector3 GetMaxBounds() => max;
    public void SetBounds(Vector3 pMin, Vector3 pMax) { min = pMin; max = pMax; }
    public void Reshape(Vector3 dMin, Vector3 dMax, bool updateChildren) { min += dMin; max += dMax; }
}

namespace tk2dRuntime.TileMap
{
}
