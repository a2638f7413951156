// Stand-in for the game engine's Object: the base of everything the engine owns (game objects,
// components, assets). A destroyed object compares equal to null and is false in `if (obj)`.
// Destroy takes effect at the end of the frame; Instantiate copies a whole hierarchy (see
// ObjectCloner); the finds look at the active objects of the current scene only.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";

        // Set once the engine has really destroyed the object (end of frame, level load, reset).
        internal bool engineDestroyed;

        public Object()
        {
        }

        public string name
        {
            get { return GetObjectName(); }
            set { SetObjectName(value); }
        }

        internal virtual string GetObjectName()
        {
            return objectName;
        }

        internal virtual void SetObjectName(string value)
        {
            objectName = value ?? "";
        }

        internal bool IsAlive
        {
            get { return !engineDestroyed; }
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.engineDestroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return IsNull(this);
            }
            Object o = other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            if (engineDestroyed)
            {
                return "null";
            }
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>
        /// Removes a game object, a component or an asset at the end of the frame, or once `t`
        /// seconds of scaled time have passed.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            EngineScene.ScheduleDestroy(obj, t);
        }

        /// <summary>Copies the object (with its whole hierarchy) into the scene, named "name(Clone)".</summary>
        public static Object Instantiate(Object original)
        {
            return ObjectCloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return ObjectCloner.Instantiate(original, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)ObjectCloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        }

        /// <summary>Keeps a root game object (or the root object of a component) over level loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            EngineScene.KeepOnLoad(target);
        }

        /// <summary>The first active loaded object of that type (components on active objects only).</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in EngineScene.FindActiveObjectsOfType(typeof(T)))
            {
                return (T)o;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in EngineScene.FindActiveObjectsOfType(typeof(T)))
            {
                found.Add((T)o);
            }
            return found.ToArray();
        }

        /// <summary>The returned array's element type is `type`, so `as AudioSource[]` works.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>(EngineScene.FindActiveObjectsOfType(type));
            Array array = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
            {
                array.SetValue(found[i], i);
            }
            return (Object[])array;
        }
    }
}
