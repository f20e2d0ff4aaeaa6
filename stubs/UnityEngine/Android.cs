// Stand-in for Unity's Android bridge (UnityEngine) with no Java device: calls are recorded, and the device
// side is played by calling AndroidJavaProxy.Invoke, as Java would.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Every Java object created so far, for the host or a test that plays the device.</summary>
        public static readonly List<AndroidJavaObject> Created = new List<AndroidJavaObject>();

        public readonly string className;
        public readonly object[] args;
        /// <summary>The methods called on this object, in order, with their arguments.</summary>
        public readonly List<KeyValuePair<string, object[]>> Calls = new List<KeyValuePair<string, object[]>>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
            Created.Add(this);
        }

        public void Call(string methodName, params object[] args)
        {
            Calls.Add(new KeyValuePair<string, object[]>(methodName, args));
            Debug.Log("[java] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

        /// <summary>The Java side calling the interface method by name.</summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            for (System.Type t = GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == methodName && m.GetParameters().Length == (args == null ? 0 : args.Length))
                    {
                        m.Invoke(this, args);
                        return null;
                    }
                }
            }
            Debug.LogError("No such proxy method: " + javaInterface + "." + methodName);
            return null;
        }
    }
}
