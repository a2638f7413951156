// Stand-in for the game engine's GameObject: a named, tagged object in the scene holding a
// Transform and other components. Its components run (Awake, OnEnable, Start, Update, ...) while
// it is active in the hierarchy and in the scene; a prefab (EngineHost.Prefab) never runs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        private bool active = true;
        private string objectTag = "Untagged";

        // Set on the root object made by EngineHost.Prefab; its whole hierarchy is a prefab.
        internal bool prefabRoot;

        // Set by DontDestroyOnLoad on a root object.
        internal bool keepOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transformComponent = new Transform();
            EngineScene.RegisterObject(this);
            EngineScene.AttachComponent(this, transformComponent);
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return objectTag; }
            set { objectTag = value ?? "Untagged"; }
        }

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!active)
                {
                    return false;
                }
                Transform parent = transformComponent.parentTransform;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>True while this object belongs to a prefab (its root was made by EngineHost.Prefab).</summary>
        internal bool IsPrefab
        {
            get { return transformComponent.RootTransform.gameObject.prefabRoot; }
        }

        /// <summary>True when the object's scripts run: in the scene, not destroyed, active in the hierarchy.</summary>
        internal bool IsLive
        {
            get { return !engineDestroyed && !IsPrefab && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (engineDestroyed || active == value)
            {
                return;
            }
            active = value;
            EngineScene.RefreshHierarchy(this);
        }

        /// <summary>Sets activeSelf without running any script (used while copying an object).</summary>
        internal void SetActiveWithoutNotice(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return EngineScene.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T match && c.IsAlive)
                {
                    return match;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && c.IsAlive)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>The first component whose class is named `type` (or derives from a class of that name).</summary>
        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    if (t.Name == type && c.IsAlive)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T match && c.IsAlive)
                {
                    found.Add(match);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        /// <summary>Searches this object, then its children depth first; inactive ones only with includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, includeInactive, found, true);
            return found.Count > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, includeInactive, found, false);
            return found.ToArray();
        }

        /// <summary>Clears `result` and fills it with the components found.</summary>
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            CollectInChildren(this, includeInactive, result, false);
        }

        private static bool CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found, bool firstOnly)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return false;
            }
            foreach (Component c in go.components)
            {
                if (c is T match && c.IsAlive)
                {
                    found.Add(match);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (Transform child in go.transformComponent.children)
            {
                if (CollectInChildren(child.gameObject, includeInactive, found, firstOnly))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Calls the method of that name on every script of this object (enabled or not). A method
        /// with no parameters is called even when a value is given; among overloads the one whose
        /// single parameter takes the value is chosen. Inactive objects get no message.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            ScriptMessages.Send(this, methodName, value, options);
        }

        /// <summary>The first active object of the scene with that name, or the object at that path ("A/B/C").</summary>
        public static GameObject Find(string name)
        {
            return EngineScene.FindByName(name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineScene.ActiveSceneObjects())
            {
                if (go.objectTag == tag)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in EngineScene.ActiveSceneObjects())
            {
                if (go.objectTag == tag)
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
        }
    }
}
