using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh start of the player for a test: a new data folder, an empty scene, and the named
/// classes' static state as a new process has it.</summary>
static class Fresh
{
    static readonly Dictionary<FieldInfo, (object value, bool renew)> initial = new Dictionary<FieldInfo, (object, bool)>();

    /// <summary>Records every game class's static fields as they start out.</summary>
    [ModuleInitializer]
    internal static void Record()
    {
        foreach (Type t in typeof(DB).Assembly.GetTypes())
        {
            if (t.ContainsGenericParameters) continue;
            try { RuntimeHelpers.RunClassConstructor(t.TypeHandle); } catch (Exception) { continue; }
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsLiteral || f.IsInitOnly) continue;
                object v = f.GetValue(null);
                // An object made by the initialiser is made anew; values, texts and arrays are kept.
                bool renew = v != null && !(v is string) && !(v is Array) && !(v is Delegate) && !(v is UnityEngine.Object)
                    && !v.GetType().IsValueType && v.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null;
                initial[f] = (v, renew);
            }
        }
    }

    public static string Start(params Type[] restart)
    {
        Engine.Reset();
        UnityEngine.Random.InitState(1);
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Restart(restart);
        return Application.persistentDataPath;
    }

    /// <summary>A fresh start of the whole game: every class's static state as a new process has it
    /// (the engine's own state is Engine.Reset's).</summary>
    public static string Game()
    {
        List<Type> own = new List<Type>();
        foreach (FieldInfo f in initial.Keys)
        {
            string ns = f.DeclaringType.Namespace ?? "";
            if (!ns.StartsWith("UnityEngine") && !ns.StartsWith("DG")) own.Add(f.DeclaringType);
        }
        return Start(own.ToArray());
    }

    public static void Restart(params Type[] types)
    {
        foreach (KeyValuePair<FieldInfo, (object value, bool renew)> p in initial)
        {
            if (Array.IndexOf(types, p.Key.DeclaringType) < 0) continue;
            object v = p.Value.renew ? Activator.CreateInstance(p.Value.value.GetType(), true) : p.Value.value;
            p.Key.SetValue(null, v);
        }
    }
}
