// Stand-in engine's internals: the objects of the scene, the life cycle of their components (Awake,
// OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy), the end-of-frame destroys and
// level loads, and the frame loop that EngineHost drives. Used by the stand-in only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the registry of game objects and scripts and drives their life cycle. RegisterObject
    /// and AttachComponent record new objects and components. RefreshComponent and RefreshHierarchy
    /// bring each component in line with its object's state through Wake and Sleep, while Build
    /// holds those calls back by raising buildDepth until WakeSleepers runs them in creation order.
    /// Destroy requests wait in destroyQueue with a due time and are carried out by ProcessDestroys
    /// near the end of RunFrame, followed by any requested level load. RunFrame throws if
    /// re-entered; each frame runs input, time, one physics step, pending Starts, Update,
    /// coroutines, LateUpdate, engine-ticked components, OnGUI, destroys and the level load, in
    /// that order, and Reset destroys every root before clearing all pending work.
    /// </summary>
    internal static class EngineScene
    {
        private struct PendingDestroy
        {
            public Object Target;
            public double DueTime;
        }

        // Every game object not yet destroyed (scene, kept-on-load and prefab), in creation order.
        private static readonly List<GameObject> objects = new List<GameObject>();

        // Every script not yet destroyed, in the order they were added.
        private static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();

        private static readonly List<PendingDestroy> destroyQueue = new List<PendingDestroy>();
        private static long nextSerial;
        private static int buildDepth;
        private static bool inFrame;
        private static string pendingLevel;

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.engineDestroyed && !go.IsPrefab)
                {
                    yield return go;
                }
            }
        }

        internal static IEnumerable<GameObject> ActiveSceneObjects()
        {
            foreach (GameObject go in SceneObjects())
            {
                if (go.activeInHierarchy)
                {
                    yield return go;
                }
            }
        }

        internal static void RegisterObject(GameObject go)
        {
            objects.Add(go);
        }

        /// <summary>Puts a new component on its object without running it.</summary>
        internal static void AttachComponent(GameObject go, Component c)
        {
            c.owner = go;
            c.serial = nextSerial++;
            go.components.Add(c);
            if (c is MonoBehaviour script)
            {
                scripts.Add(script);
            }
        }

        internal static Component AddComponent(GameObject go, Type componentType)
        {
            if (go.engineDestroyed)
            {
                Debug.LogError("AddComponent on a destroyed GameObject.");
                return null;
            }
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (componentType == typeof(RectTransform))
            {
                return ReplaceTransform(go, new RectTransform());
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                Debug.LogError("Can't add component 'Transform' to " + go.name + " because such a component is already added to the game object!");
                return null;
            }
            foreach (RequireComponent requirement in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (requirement.m_Type0 != null && go.GetComponent(requirement.m_Type0) == null)
                {
                    AddComponent(go, requirement.m_Type0);
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(go, c);
            c.EngineOnAdded();
            RefreshComponent(c);
            return c;
        }

        internal static RectTransform ReplaceTransform(GameObject go, RectTransform replacement)
        {
            Transform old = go.transformComponent;
            if (old is RectTransform existing)
            {
                return existing;
            }
            replacement.TakeOver(old);
            replacement.owner = go;
            replacement.serial = old.serial;
            int index = go.components.IndexOf(old);
            go.components[index] = replacement;
            go.transformComponent = replacement;
            old.engineDestroyed = true;
            return replacement;
        }

        // ---- Life cycle ----

        /// <summary>
        /// Brings one component in line with its object's state: Awake the first time its object is
        /// live, OnEnable / OnDisable as its enabled flag and its object's activity say.
        /// </summary>
        internal static void RefreshComponent(Component c)
        {
            if (buildDepth > 0 || c.engineDestroyed || c.owner == null || c.owner.engineDestroyed)
            {
                return;
            }
            if (c.owner.IsLive)
            {
                Wake(c);
            }
            else
            {
                Sleep(c);
            }
        }

        /// <summary>Brings an object and its children in line after SetActive or a new parent.</summary>
        internal static void RefreshHierarchy(GameObject root)
        {
            if (buildDepth > 0 || root == null || root.engineDestroyed)
            {
                return;
            }
            List<GameObject> subtree = new List<GameObject>();
            CollectSubtree(root, subtree);
            foreach (GameObject go in subtree)
            {
                if (go.engineDestroyed)
                {
                    continue;
                }
                bool live = go.IsLive;
                foreach (Component c in go.components.ToArray())
                {
                    if (c.engineDestroyed)
                    {
                        continue;
                    }
                    if (live)
                    {
                        if (go.IsLive)
                        {
                            Wake(c);
                        }
                    }
                    else
                    {
                        Sleep(c);
                        if (c is MonoBehaviour script)
                        {
                            // Coroutines stop when their object is deactivated.
                            CoroutineRunner.StopAll(script);
                        }
                    }
                }
            }
        }

        private static void Wake(Component c)
        {
            MonoBehaviour script = c as MonoBehaviour;
            if (!c.awoken)
            {
                c.awoken = true;
                if (script != null)
                {
                    ScriptMessages.Call(script, "Awake");
                }
            }
            if (c.engineDestroyed || !c.owner.IsLive)
            {
                return;
            }
            Behaviour behaviour = c as Behaviour;
            if (behaviour == null)
            {
                return;
            }
            if (behaviour.enabled && !c.enableCalled)
            {
                c.enableCalled = true;
                if (script != null)
                {
                    ScriptMessages.Call(script, "OnEnable");
                }
            }
            else if (!behaviour.enabled && c.enableCalled)
            {
                Sleep(c);
            }
        }

        private static void Sleep(Component c)
        {
            if (c.enableCalled)
            {
                c.enableCalled = false;
                c.EngineOnDisable();
                if (c is MonoBehaviour script)
                {
                    ScriptMessages.Call(script, "OnDisable");
                }
            }
        }

        private static void CollectSubtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transformComponent.children.ToArray())
            {
                CollectSubtree(child.gameObject, into);
            }
        }

        // ---- Building a scene ----

        internal static void Build(Action build)
        {
            buildDepth++;
            try
            {
                build();
            }
            finally
            {
                buildDepth--;
            }
            if (buildDepth == 0)
            {
                WakeSleepers();
            }
        }

        /// <summary>
        /// After a build: disables the scripts of objects that went inactive in it, then wakes, in
        /// creation order, every component of a live object that has not woken (or been enabled) yet.
        /// </summary>
        private static void WakeSleepers()
        {
            List<Component> waiting = new List<Component>();
            foreach (GameObject go in SceneObjects())
            {
                if (!go.IsLive)
                {
                    // Deactivated inside the build: scripts that had been enabled are disabled now.
                    foreach (Component c in go.components.ToArray())
                    {
                        Sleep(c);
                        if (c is MonoBehaviour script)
                        {
                            CoroutineRunner.StopAll(script);
                        }
                    }
                    continue;
                }
                foreach (Component c in go.components)
                {
                    bool wantsChange = c is Behaviour b && b.enabled != c.enableCalled;
                    if (!c.awoken || wantsChange)
                    {
                        waiting.Add(c);
                    }
                }
            }
            waiting.Sort((a, b) => a.serial.CompareTo(b.serial));
            foreach (Component c in waiting)
            {
                RefreshComponent(c);
            }
        }

        // ---- Destroying ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.engineDestroyed)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            GameObject go = obj as GameObject ?? (obj as Component)?.owner;
            if (go != null && go.IsPrefab)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss (" + go.name + " is a prefab).");
                return;
            }
            destroyQueue.Add(new PendingDestroy { Target = obj, DueTime = Time.timeExact + Math.Max(0f, delay) });
        }

        private static void ProcessDestroys()
        {
            List<Object> due = new List<Object>();
            for (int i = 0; i < destroyQueue.Count; i++)
            {
                if (destroyQueue[i].DueTime <= Time.timeExact + 1e-6)
                {
                    due.Add(destroyQueue[i].Target);
                    destroyQueue.RemoveAt(i);
                    i--;
                }
            }
            foreach (Object obj in due)
            {
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.engineDestroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
            }
            else
            {
                obj.engineDestroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            List<GameObject> subtree = new List<GameObject>();
            CollectSubtree(root, subtree);
            foreach (GameObject go in subtree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    Sleep(c);
                    if (c is MonoBehaviour script)
                    {
                        CoroutineRunner.StopAll(script);
                    }
                }
            }
            foreach (GameObject go in subtree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c.awoken && c is MonoBehaviour script && !c.engineDestroyed)
                    {
                        ScriptMessages.Call(script, "OnDestroy");
                    }
                }
            }
            root.transformComponent.AttachTo(null);
            foreach (GameObject go in subtree)
            {
                foreach (Component c in go.components)
                {
                    c.engineDestroyed = true;
                    if (c is MonoBehaviour script)
                    {
                        scripts.Remove(script);
                    }
                }
                go.engineDestroyed = true;
                objects.Remove(go);
            }
        }

        private static void DestroyComponent(Component c)
        {
            Sleep(c);
            MonoBehaviour script = c as MonoBehaviour;
            if (script != null)
            {
                CoroutineRunner.StopAll(script);
                if (c.awoken)
                {
                    ScriptMessages.Call(script, "OnDestroy");
                }
                scripts.Remove(script);
            }
            c.owner.components.Remove(c);
            c.engineDestroyed = true;
        }

        // ---- Level loads ----

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.owner;
            if (go == null || go.engineDestroyed)
            {
                return;
            }
            if (go.transformComponent.parentTransform != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.keepOnLoad = true;
        }

        internal static void RequestLevel(string name)
        {
            string[] levels = EngineHost.Levels;
            // With an empty level list any name is accepted, unlike Unity, which always checks the
            // name against the build settings.
            if (levels != null && levels.Length > 0 && Array.IndexOf(levels, name) < 0)
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingLevel = name;
        }

        private static void ProcessLevelLoad()
        {
            if (pendingLevel == null)
            {
                return;
            }
            string name = pendingLevel;
            pendingLevel = null;
            // A load only destroys the root objects not kept on load and sets the level name; no
            // objects of the new level are created, unlike Unity, which builds the loaded scene's
            // objects.
            foreach (GameObject go in SceneObjects())
            {
                if (!go.engineDestroyed && go.transformComponent.parentTransform == null && !go.keepOnLoad)
                {
                    DestroyGameObject(go);
                }
            }
            Application.loadedLevelName = name;
            EngineHost.RaiseLevelLoaded(name);
        }

        // ---- Finds ----

        internal static GameObject FindByName(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.Contains("/"))
            {
                bool rootOnly = name.StartsWith("/");
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? "" : path.Substring(slash + 1);
                foreach (GameObject go in ActiveSceneObjects())
                {
                    if (go.name != first || (rootOnly && go.transformComponent.parentTransform != null))
                    {
                        continue;
                    }
                    Transform found = rest.Length == 0 ? go.transformComponent : go.transformComponent.Find(rest);
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
                return null;
            }
            foreach (GameObject go in ActiveSceneObjects())
            {
                if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        internal static IEnumerable<Object> FindActiveObjectsOfType(Type type)
        {
            bool wantsObjects = type.IsAssignableFrom(typeof(GameObject));
            foreach (GameObject go in ActiveSceneObjects())
            {
                if (wantsObjects)
                {
                    yield return go;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.engineDestroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        // ---- The frame ----

        internal static void RunFrame(float deltaTime)
        {
            if (inFrame)
            {
                throw new InvalidOperationException("EngineHost.Frame was called from inside a frame.");
            }
            inFrame = true;
            try
            {
                Input.BeginFrame();
                Time.Advance(deltaTime);
                try
                {
                    // Physics steps exactly once per frame with this frame's Time.deltaTime,
                    // unlike Unity, which steps physics at a fixed timestep, zero or more times a
                    // frame.
                    Physics.EngineStep(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }

                foreach (MonoBehaviour script in scripts.ToArray())
                {
                    if (!script.started && IsRunning(script))
                    {
                        script.started = true;
                        object result = ScriptMessages.Call(script, "Start");
                        if (result is System.Collections.IEnumerator routine && IsRunning(script))
                        {
                            CoroutineRunner.Start(script, routine);
                        }
                    }
                }
                CallOnRunning("Update", true);
                CoroutineRunner.Tick();
                CallOnRunning("LateUpdate", true);
                TickEngineComponents();
                // OnGUI is sent once per frame here, unlike Unity, which can send it several times
                // a frame, once for each GUI event.
                CallOnRunning("OnGUI", false);
                ProcessDestroys();
                ProcessLevelLoad();
            }
            finally
            {
                inFrame = false;
            }
        }

        private static bool IsRunning(MonoBehaviour script)
        {
            return !script.engineDestroyed && script.enabled && script.owner != null && script.owner.IsLive;
        }

        private static void CallOnRunning(string message, bool startedOnly)
        {
            foreach (MonoBehaviour script in scripts.ToArray())
            {
                if ((script.started || !startedOnly) && IsRunning(script) && ScriptMessages.Has(script, message))
                {
                    ScriptMessages.Call(script, message);
                }
            }
        }

        private static void TickEngineComponents()
        {
            float deltaTime = Time.deltaTime;
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (c is IEngineTick tick && !c.engineDestroyed && !(c is Behaviour b && !b.enabled))
                    {
                        try
                        {
                            tick.EngineTick(deltaTime);
                        }
                        catch (Exception e)
                        {
                            Debug.LogError(e);
                        }
                    }
                }
            }
        }

        // ---- Reset ----

        /// <summary>Destroys every object (scene, kept-on-load and prefabs) and forgets pending work.</summary>
        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.engineDestroyed && go.transformComponent.parentTransform == null)
                {
                    DestroyGameObject(go);
                }
            }
            foreach (GameObject go in objects)
            {
                go.engineDestroyed = true;
            }
            objects.Clear();
            scripts.Clear();
            destroyQueue.Clear();
            CoroutineRunner.Clear();
            pendingLevel = null;
            buildDepth = 0;
        }
    }
}
