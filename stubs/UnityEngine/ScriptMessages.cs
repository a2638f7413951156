// Stand-in engine's internals: finds a script's messages (Awake, Update, OnTriggerEnter, ...) by
// reflection on any access level, calls them, and logs an exception thrown by one as an error so
// that the frame goes on, as the engine does. Also carries out SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ScriptMessages
    {
        private const BindingFlags Declared =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>The methods of that name on the script's class and its bases (most derived first), up to MonoBehaviour.</summary>
        private static MethodInfo[] Methods(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo[] found))
            {
                return found;
            }
            List<MethodInfo> list = new List<MethodInfo>();
            HashSet<MethodInfo> overridden = new HashSet<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition || overridden.Contains(m))
                    {
                        continue;
                    }
                    list.Add(m);
                    MethodInfo baseDefinition = m.GetBaseDefinition();
                    if (baseDefinition != m)
                    {
                        overridden.Add(baseDefinition);
                    }
                }
            }
            found = list.ToArray();
            cache[(type, name)] = found;
            return found;
        }

        private static MethodInfo Parameterless(Type type, string name)
        {
            foreach (MethodInfo m in Methods(type, name))
            {
                if (m.GetParameters().Length == 0)
                {
                    return m;
                }
            }
            return null;
        }

        internal static bool Has(MonoBehaviour script, string message)
        {
            return Parameterless(script.GetType(), message) != null;
        }

        /// <summary>Calls a parameterless message if the script has it; returns what it returned.</summary>
        internal static object Call(MonoBehaviour script, string message)
        {
            MethodInfo m = Parameterless(script.GetType(), message);
            return m == null ? null : Invoke(m, script, null);
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Send(GameObject go, string methodName, object value, SendMessageOptions options)
        {
            if (go == null || !go.IsLive)
            {
                return;
            }
            int receivers = 0;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour script = c as MonoBehaviour;
                if (script == null || c.engineDestroyed)
                {
                    continue;
                }
                MethodInfo[] methods = Methods(script.GetType(), methodName);
                if (methods.Length == 0)
                {
                    continue;
                }
                receivers++;
                MethodInfo withValue = null;
                MethodInfo withoutValue = null;
                foreach (MethodInfo m in methods)
                {
                    ParameterInfo[] parameters = m.GetParameters();
                    if (parameters.Length == 0 && withoutValue == null)
                    {
                        withoutValue = m;
                    }
                    else if (parameters.Length == 1 && withValue == null && Accepts(parameters[0].ParameterType, value))
                    {
                        withValue = m;
                    }
                }
                if (withValue != null)
                {
                    Invoke(withValue, script, new object[] { value });
                }
                else if (withoutValue != null)
                {
                    Invoke(withoutValue, script, null);
                }
                else
                {
                    Debug.LogError("Failed to call function " + methodName + " of class " + script.GetType().Name
                        + ": no overload takes " + (value == null ? "null" : value.GetType().Name) + ".");
                }
            }
            if (receivers == 0 && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        private static bool Accepts(Type parameterType, object value)
        {
            if (value == null)
            {
                return !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null;
            }
            return parameterType.IsInstanceOfType(value);
        }
    }
}
