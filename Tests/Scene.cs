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

/// <summary>The example's scene with a character chosen.</summary>
static class Game
{
    public static void Boot(Unit.Class Class = Unit.Class.Wizard, Unit.Species species = Unit.Species.Human)
    {
        Fresh.Game();
        GameScene.Build();
        Engine.Run(0.2f);
        Character.CreateCharacter(species, Class);
        Character.Choose(0);
    }

    /// <summary>Boots and starts the level, as its start button does.</summary>
    public static PlayerBase Play(string level, Unit.Class Class = Unit.Class.Wizard)
    {
        Boot(Class);
        GameMap.Start(level);
        Engine.Run(0.1f);
        return GameMap.Player;
    }

    public static void Click(string name) => GameScene.Find<tk2dUIItem>(name).SimulateClick();

    public static T Spawn<T>(string code, float x) where T : Monster
    {
        T monster = ObjectPool.Obtain(code).GetComponent<T>();
        monster.applyStat(UnitInfo.GetInfo(monster.name.TryParse<Unit.Code>()));
        monster.transform.position = new Vector3(x, 0, 0);
        return monster;
    }

    public static Damage Hit(Unit attacker, Unit target, float value, string collider = null)
    {
        Damage d = new Damage { attacker = attacker, value = value };
        d.collider = collider == null ? target.BodyCollider : target.transform.Find(collider).GetComponent<Collider2D>();
        return d;
    }
}
