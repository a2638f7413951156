// Stand-in engine's internals: Instantiate. It copies a game object with its whole hierarchy into
// the scene (the copy of the root is named "<name>(Clone)"), and copies the components' fields the
// way the engine's serializer does:
// - the game's scripts: public and [SerializeField] fields of serializable types (not static,
//   readonly or [NonSerialized]); what the serializer would not keep starts from the script's own
//   initial value. As the serializer gives, a null string, array or list, or a null [Serializable]
//   class, comes out as "", empty or a new instance;
// - the stand-in's own components: all their instance fields (collections copied, not shared);
// - [Serializable] plain classes and structs are copied by value;
// - a reference to an object or component inside the original points at its copy (in lists and
//   arrays too); other references (assets, outside objects) are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Builds every copied game object and empty component across the hierarchy before copying any
    /// field, recording each original-to-copy pair in the context's Map, so that a reference to any
    /// object or component in the original, including one later in the hierarchy, resolves to its
    /// copy. Only then are fields filled, then EngineOnAdded runs on each new component, and
    /// finally the scene hierarchy is refreshed. The Copied table lets a collection or engine
    /// object reached twice, or through a cycle, be copied once and then shared inside the clone.
    /// </summary>
    internal static class ObjectCloner
    {
        private const BindingFlags Declared =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The engine's serializer goes no deeper than this into nested plain classes.
        private const int MaxDepth = 7;

        private static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        private sealed class CloneContext
        {
            public readonly Dictionary<object, object> Map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            public readonly Dictionary<object, object> Copied = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            public readonly List<(Component Source, Component Copy)> Components = new List<(Component, Component)>();
        }

        internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (ReferenceEquals(original, null) || original.engineDestroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.owner;
            if (source == null)
            {
                return CloneAsset(original);
            }

            CloneContext context = new CloneContext();
            GameObject root = CloneObject(source, null, context);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = placed ? position : source.transform.position;
            root.transform.localRotation = placed ? rotation : source.transform.rotation;
            root.transform.localScale = source.transform.localScale;

            foreach ((Component from, Component to) in context.Components)
            {
                CopyComponentFields(from, to, context);
            }
            foreach ((Component from, Component to) in context.Components)
            {
                to.EngineOnAdded();
            }
            EngineScene.RefreshHierarchy(root);
            return (Object)context.Map[original];
        }

        private static GameObject CloneObject(GameObject source, GameObject parent, CloneContext context)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.SetActiveWithoutNotice(source.activeSelf);
            if (source.transform is RectTransform)
            {
                EngineScene.ReplaceTransform(copy, new RectTransform());
            }
            Transform t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (parent != null)
            {
                t.AttachTo(parent.transform);
            }
            context.Map[source] = copy;
            context.Map[source.transform] = t;

            foreach (Component c in source.components)
            {
                if (c is Transform || c.engineDestroyed)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                EngineScene.AttachComponent(copy, cc);
                context.Map[c] = cc;
                context.Components.Add((c, cc));
            }
            foreach (Transform child in source.transform.children)
            {
                CloneObject(child.gameObject, copy, context);
            }
            return copy;
        }

        private static Object CloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CloneContext context = new CloneContext();
            for (Type t = original.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    f.SetValue(copy, CopyEngineValue(f.GetValue(original), context));
                }
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static void CopyComponentFields(Component from, Component to, CloneContext context)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Assembly == EngineAssembly;
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (engineType)
                    {
                        f.SetValue(to, CopyEngineValue(f.GetValue(from), context));
                    }
                    else if (IsSerializedField(f))
                    {
                        f.SetValue(to, CopySerializedValue(f.GetValue(from), f.FieldType, context, 0));
                    }
                }
            }
            if (from is Behaviour b)
            {
                ((Behaviour)to).SetEnabledWithoutNotice(b.enabled);
            }
        }

        // ---- The engine serializer's rules, for the game's scripts ----

        private static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
            {
                return false;
            }
            return IsSerializableType(f.FieldType);
        }

        private static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive)
            {
                return t != typeof(IntPtr) && t != typeof(UIntPtr);
            }
            if (t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            }
            if (IsList(t))
            {
                return IsSerializableElement(t.GetGenericArguments()[0]);
            }
            if (t.IsInterface || t.IsAbstract || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t) || t == typeof(object))
            {
                return false;
            }
            if (t.Assembly == EngineAssembly)
            {
                return true;
            }
            bool systemType = t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"));
            return !systemType && t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static bool IsSerializableElement(Type t)
        {
            return !t.IsArray && !IsList(t) && IsSerializableType(t);
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static object CopySerializedValue(object value, Type type, CloneContext context, int depth)
        {
            if (value is Object o)
            {
                return context.Map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            if (type == typeof(string))
            {
                return value ?? "";
            }
            if (type.IsPrimitive || type.IsEnum)
            {
                return value;
            }
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                Array source = value as Array;
                int length = source != null ? source.Length : 0;
                Array copy = Array.CreateInstance(elementType, length);
                for (int i = 0; i < length; i++)
                {
                    copy.SetValue(CopySerializedValue(source.GetValue(i), elementType, context, depth), i);
                }
                return copy;
            }
            if (IsList(type))
            {
                Type elementType = type.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(type);
                if (value is IList source)
                {
                    foreach (object item in source)
                    {
                        copy.Add(CopySerializedValue(item, elementType, context, depth));
                    }
                }
                return copy;
            }
            if (type.Assembly == EngineAssembly)
            {
                return CopyEngineValue(value, context);
            }
            // A [Serializable] class or struct of the game: copied by value, field by field.
            if (depth >= MaxDepth)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            object result = NewInstance(type);
            if (value != null)
            {
                for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Declared))
                    {
                        if (IsSerializedField(f))
                        {
                            f.SetValue(result, CopySerializedValue(f.GetValue(value), f.FieldType, context, depth + 1));
                        }
                    }
                }
            }
            return result;
        }

        private static object NewInstance(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        // ---- All fields, for the stand-in's own components ----

        private static object CopyEngineValue(object value, CloneContext context)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return context.Map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal)
            {
                return value;
            }
            if (value is Delegate)
            {
                // Callbacks hooked on the original are not the copy's.
                return null;
            }
            if (type.IsValueType)
            {
                if (type.Assembly != EngineAssembly || !HasReferenceFields(type))
                {
                    return value;
                }
                object boxed = value;
                object copy = Activator.CreateInstance(type);
                CopyAllFields(boxed, copy, context);
                return copy;
            }
            if (context.Copied.TryGetValue(value, out object done))
            {
                return done;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                context.Copied[value] = copy;
                if (array.Rank == 1)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        copy.SetValue(CopyEngineValue(array.GetValue(i), context), i);
                    }
                }
                return copy;
            }
            if (value is IDictionary dictionary && type.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                context.Copied[value] = copy;
                foreach (DictionaryEntry entry in dictionary)
                {
                    copy[CopyEngineValue(entry.Key, context)] = CopyEngineValue(entry.Value, context);
                }
                return copy;
            }
            if (value is IList list && !type.IsArray && type.GetConstructor(Type.EmptyTypes) != null)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                context.Copied[value] = copy;
                foreach (object item in list)
                {
                    copy.Add(CopyEngineValue(item, context));
                }
                return copy;
            }
            if (type.Assembly == EngineAssembly)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                context.Copied[value] = copy;
                CopyAllFields(value, copy, context);
                return copy;
            }
            // Anything else (a request in flight, a system object) is shared.
            return value;
        }

        private static void CopyAllFields(object from, object to, CloneContext context)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    f.SetValue(to, CopyEngineValue(f.GetValue(from), context));
                }
            }
        }

        private static bool HasReferenceFields(Type type)
        {
            foreach (FieldInfo f in type.GetFields(Declared))
            {
                Type ft = f.FieldType;
                if (!ft.IsValueType || (ft.Assembly == EngineAssembly && !ft.IsPrimitive && !ft.IsEnum && HasReferenceFields(ft)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
