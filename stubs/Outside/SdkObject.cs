// Stand-in helper for the outside SDKs (no library of its own): the SDKs keep their state on a
// hidden engine object that survives level loads, as their prefabs do in the game. EngineHost.Reset
// destroys it with everything else, so each test starts with fresh SDK state.
using UnityEngine;

internal static class SdkObject
{
    /// <summary>
    /// Creates a GameObject of that name, kept across level loads, holding a new T.
    /// </summary>
    internal static T Create<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        Object.DontDestroyOnLoad(go);
        return go.AddComponent<T>();
    }
}
