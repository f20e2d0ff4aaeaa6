// Stand-in for Unity's player loop (UnityEngine): the host calls Engine.Frame / Engine.Run; messages,
// coroutines and Instantiate's cloning live here too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static float fixedAccumulator;
        internal static bool quitRequested;

        /// <summary>Called once a frame after Update and coroutines (tweens and other stand-ins hook in here).</summary>
        public static event Action<float> Tick;

        /// <summary>Called after each fixed step's FixedUpdate (the 2D physics hooks in here).</summary>
        public static event Action<float> FixedTick;

        /// <summary>Called by Reset, so stand-ins forget their own state.</summary>
        public static event Action OnReset;

        public static bool QuitRequested => quitRequested;

        internal static void Add(GameObject go) { objects.Add(go); }
        internal static List<GameObject> Live() => new List<GameObject>(objects);

        /// <summary>Forgets every object, coroutine, input and clock, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Live()) go.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            fixedAccumulator = 0;
            quitRequested = false;
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            OnReset?.Invoke();
        }

        /// <summary>Runs frames of dt seconds until the given time has passed or the game quits.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-5f && !quitRequested; t += dt) Frame(dt);
        }

        public static void Frame(float dt)
        {
            Time.frameCount++;
            Input.BeginFrame();
            Time.deltaTime = dt;
            Time.time += dt;

            foreach (Behaviour b in Behaviours())
            {
                if (!b.started && b.awoken && b.enabled && b.go.activeInHierarchy)
                {
                    b.started = true;
                    Messages.Call(b, "Start");
                }
            }

            fixedAccumulator += dt;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                FixedTick?.Invoke(Time.fixedDeltaTime);
                foreach (Coroutine c in new List<Coroutine>(coroutines))
                {
                    if (c.waitingFor is WaitForFixedUpdate && !c.done) Step(c);
                }
                Time.deltaTime = dt;
            }

            Broadcast("Update");
            RunCoroutines();
            Tick?.Invoke(dt);
            Broadcast("LateUpdate");
        }

        static IEnumerable<Behaviour> Behaviours()
        {
            foreach (GameObject go in Live())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour b && !b.destroyed) yield return b;
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (Behaviour b in Behaviours())
            {
                if (b.started && b.enabled && b.go.activeInHierarchy) Messages.Call(b, message);
            }
        }

        internal static void Quit()
        {
            foreach (Behaviour b in Behaviours()) Messages.Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            quitRequested = true;
        }

        // ---- lifecycle ----

        /// <summary>A component on an active object: Awake, then OnEnable when enabled.</summary>
        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Messages.Call(b, "Awake");
            }
            if (b.enabled && !b.enableCalled && b.go.activeInHierarchy)
            {
                b.enableCalled = true;
                Messages.Call(b, "OnEnable");
            }
        }

        static void Sleep(Component c)
        {
            if (c is Behaviour b && b.enableCalled)
            {
                b.enableCalled = false;
                Messages.Call(b, "OnDisable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (nowActive) Wake(c); else Sleep(c);
            }
            if (!nowActive) StopCoroutines(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.go.activeSelfFlag) ActiveChanged(child.go, nowActive);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.enabled) Wake(b); else Sleep(b);
        }

        internal static void Send(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour m && !m.destroyed && Messages.Find(m.GetType(), method, hasValue) != null)
                {
                    received = true;
                    Messages.Invoke(m, method, value, hasValue);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + method + " has no receiver! (" + go.name + ")");
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, methodName = methodName };
            if (routine == null) { c.done = true; return c; }
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)owner && match(c)) c.done = true;
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void StopCoroutines(GameObject go)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner.go == go) c.done = true;
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in new List<Coroutine>(coroutines))
            {
                if (c.done) continue;
                object w = c.waitingFor;
                bool ready;
                if (w is WaitForSeconds) ready = Time.time >= c.resumeTime - 1e-5f;
                else if (w is WaitForFixedUpdate) ready = false;
                else if (w is CustomYieldInstruction y) ready = !y.keepWaiting;
                else if (w is Coroutine inner) ready = inner.done;
                else ready = Time.frameCount > c.yieldFrame;
                if (ready) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Runs the coroutine until its next yield; nested enumerators run inline.</summary>
        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.owner.destroyed) { c.done = true; return; }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator e2 && !(y is CustomYieldInstruction))
                {
                    c.stack.Push(e2);
                    continue;
                }
                c.waitingFor = y;
                c.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds ws) c.resumeTime = Time.time + ws.seconds;
                return;
            }
        }
    }

    /// <summary>Finds and calls the message methods of scripts by name, at any visibility, as Unity does.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, bool withValue)
        {
            var key = (type, name, withValue);
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo any = null;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == (withValue ? 1 : 0)) { found = m; break; }
                    // With no value, a method taking one parameter is still taken here and is
                    // later called with a null argument, whereas Unity refuses to call a message
                    // method that needs a parameter it was not given and logs an error.
                    if (n <= 1 && any == null) any = m;
                }
                if (found != null) break;
            }
            found ??= any;
            cache[key] = found;
            return found;
        }

        internal static void Call(Behaviour b, string name)
        {
            if (Find(b.GetType(), name, false) == null) return;
            try
            {
                Invoke(b, name, null, false);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static object Invoke(object target, string name, object value, bool withValue)
        {
            MethodInfo m = Find(target.GetType(), name, withValue);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }

    /// <summary>Instantiate: copies a hierarchy with its serialized fields, remapping references into the copy.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldStays)
        {
            GameObject src = original is GameObject g ? g : ((Component)original).go;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Build(src, map);
            bool active = copy.activeSelfFlag;
            copy.activeSelfFlag = false;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from) CopyFields(from, pair.Value, map);
            }
            copy.objName += "(Clone)";
            Transform t = copy.transform;
            if (parent == null)
            {
                t.localPosition = src.transform.position;
                t.rotation = src.transform.rotation;
            }
            else
            {
                t.SetParent(parent, worldStays);
            }
            copy.activeSelfFlag = active;
            if (copy.activeInHierarchy) Engine.ActiveChanged(copy, true);
            return map[original];
        }

        static GameObject Build(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(src.objName);
            copy.activeSelfFlag = src.activeSelfFlag;
            copy.layer = src.layer;
            copy.tag = src.tag;
            map[src] = copy;
            map[src.transform] = copy.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                map[c] = copy.AddRaw(c.GetType());
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = Build(child.go, map);
                cc.transform.parentT = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f)) continue;
                    object v = Map(f.GetValue(from), f.FieldType, map, out bool ok);
                    if (ok) f.SetValue(to, v);
                }
            }
        }

        internal static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static object Map(object v, Type type, Dictionary<Object, Object> map, out bool ok)
        {
            ok = true;
            // A null field stays null in the copy, whereas Unity's serializer, which Instantiate
            // goes through, gives a null field of a serializable class or list a new empty
            // instance.
            if (v == null || v is string || type.IsPrimitive || type.IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            // Every struct is copied whole as it stands, so Object references inside it are not
            // remapped into the copy, and structs without [Serializable] are copied too; Unity's
            // Instantiate serializes only serializable structs and remaps the references inside
            // them.
            if (v.GetType().IsValueType) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a.GetValue(i), a.GetType().GetElementType(), map, out _), i);
                return copy;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(vt);
                Type et = vt.GetGenericArguments()[0];
                foreach (object e in (IList)v) list.Add(Map(e, et, map, out _));
                return list;
            }
            if (vt.IsDefined(typeof(SerializableAttribute), false))
            {
                // The copy keeps the value's runtime type, so a derived class held in a base-typed
                // field stays derived, whereas Unity's serializer rebuilds such a value as the
                // field's declared type.
                object copy = Activator.CreateInstance(vt, true);
                CopyFields(v, copy, map);
                return copy;
            }
            ok = false;
            return null;
        }
    }
}
