using System;
using System.IO;
using UnityEngine;

/// <summary>Builds scene objects the way Unity loads a scene: components and fields first, then active.</summary>
static class Scene
{
    public static GameObject Object(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>A renderer covering a box of the given size around the object.</summary>
    public static MeshRenderer Box(GameObject go, float width, float height)
    {
        MeshRenderer r = go.AddComponent<MeshRenderer>();
        r.localBounds = new Bounds(Vector3.zero, new Vector3(width, height, 0));
        return r;
    }

    /// <summary>What the action printed to the console.</summary>
    public static string Printed(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter w = new StringWriter();
        Console.SetOut(w);
        try { action(); } finally { Console.SetOut(old); }
        return w.ToString();
    }
}
