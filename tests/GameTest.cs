using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine, an empty data folder and the game's static settings as they
/// ship, before and after the test.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "zombie-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(DataPath);
        EngineHost.PersistentDataPath = DataPath;
        EngineHost.Reset();
        GameConfig.CurrentWeapon = WeaponType.Pistol;
        GameConfig.finishLevel = false;
        SetStatic(typeof(SimpleAI), "countDown", 0);
        SetStatic(typeof(SimpleAI), "nextDown", 3);
        SetStatic(typeof(DeadBodiesControl), "activeBodies", null);
        SetStatic(typeof(Rat), "GlobalLastShoot", Vector3.zero);
    }

    public void Dispose()
    {
        EngineHost.Reset();
        EngineHost.PersistentDataPath = null;
        Directory.Delete(DataPath, true);
    }

    /// <summary>
    /// A new scene object with the given components, built as a scene load does: fields set by
    /// `wire` before any of them wakes.
    /// </summary>
    protected static GameObject Make(string name, Action<GameObject> wire = null, Transform parent = null)
    {
        GameObject go = null;
        EngineHost.Build(() =>
        {
            go = new GameObject(name);
            if (parent != null)
            {
                go.transform.parent = parent;
            }
            if (wire != null)
            {
                wire(go);
            }
        });
        return go;
    }

    /// <summary>Sets a private static of the game's code, such as a shared counter.</summary>
    protected static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }
}
