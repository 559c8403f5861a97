using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The host's part for the tests: a fresh engine for each test, and GameObjects built the way a
// scene file builds them (inactive while the serialized fields are set, then activated).
public abstract class Scene : IDisposable
{
    protected Scene()
    {
        Engine.Reset();
    }

    public void Dispose() => Engine.Reset();

    // A GameObject with the given components, not yet active.
    protected static GameObject Make(string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    protected static T Asset<T>(params (string field, object value)[] fields) where T : ScriptableObject
    {
        var asset = ScriptableObject.CreateInstance<T>();
        foreach (var (field, value) in fields) asset.SetSerialized(field, value);
        return asset;
    }

    protected static void Frames(int count, float deltaTime = 0.02f)
    {
        for (var i = 0; i < count; i++) Engine.Step(deltaTime);
    }
}
