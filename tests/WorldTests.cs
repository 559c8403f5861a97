/*
 * Checks chunk streaming: Coordinator loads scenes whose bounds are near the player and keeps one
 * trigger child per chunk. Entering or leaving a child's trigger queues a load or unload, which
 * takes effect on a later frame. LoadedBounds is the union of loaded chunk bounds, and
 * PlayableArea resizes to it. Also checks the scene loader that runs on Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Scenes;
using UnityEngine;
using UnityEngine.Events;
using Utilities;
using Xunit;
using SceneManager = UnityEngine.SceneManagement.SceneManager;
using Mode = UnityEngine.SceneManagement.LoadSceneMode;

public class WorldTests : Scene
{
    Collider player;

    static bool Loaded(string scene) => SceneManager.GetSceneByName(scene).isLoaded;

    /// <summary>
    /// Each chunk is a cube of the given size centred on the x axis, so a size-10 chunk at 100
    /// spans 95 to 105.
    /// </summary>
    static Chunk Chunk(string scene, float x, float size = 10) =>
        Asset<Chunk>(("scene", scene), ("bounds", new Bounds(new Vector3(x, 0, 0), Vector3.one * size)));

    Coordinator Coordinator(params Chunk[] chunks)
    {
        LayerMask.SetLayerName(10, "Loader");
        player = Obj<CapsuleCollider>(Make("Player"));
        // The wrapper type is non-public, so the list for the always-loaded scenes is built by
        // reflection with a single entry, "Always".
        var wrapper = typeof(Coordinator).GetNestedType("SceneWrapper", BindingFlags.NonPublic);
        var always = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(wrapper));
        always.Add(Activator.CreateInstance(wrapper).SetSerialized("scene", "Always"));
        return Obj<Coordinator>(("loaderLayer", 10), ("playerPositon", player.transform), ("alwaysIncludedScenes", always),
            ("chunks", new List<Chunk>(chunks)));
    }

    /// <summary>
    /// Child order matches chunk order, so index 1 is the second chunk passed to Coordinator.
    /// </summary>
    void Send(Coordinator coordinator, int chunk, string message) => coordinator.transform.GetChild(chunk).gameObject.SendMessage(message, player);

    [Fact]
    public void StartLoadsNearChunksAndMakesBoxes()
    {
        var near = Chunk("Near", 0);
        var coordinator = Coordinator(near, Chunk("Far", 100));
        Frames(2);
        Assert.True(Loaded("Always") && Loaded("Near") && !Loaded("Far"));
        Assert.Equal(2, coordinator.transform.childCount);
        var box = coordinator.transform.GetChild(1).GetComponent<BoxCollider>();
        Assert.True(box.isTrigger);
        Assert.Equal(10, box.gameObject.layer);
        Assert.Equal(new Vector3(100, 0, 0), box.bounds.center);
        Assert.Equal(near.Bounds.size, coordinator.LoadedBounds.size);
    }

    [Theory]
    [InlineData(15f, true)]
    [InlineData(15.5f, false)]
    public void StartLoadsChunksMeetingTheBox(float x, bool loaded)
    {
        Coordinator(Chunk("Edge", x));
        Frames(2);
        Assert.Equal(loaded, Loaded("Edge"));
    }

    [Fact]
    public void EnterLoadsAndExitUnloads()
    {
        var coordinator = Coordinator(Chunk("Near", 0), Chunk("Far", 100));
        int loads = 0, unloads = 0;
        coordinator.ChunkLoaded += () => loads++;
        coordinator.ChunkUnloaded += () => unloads++;
        Frames(1);
        // The load is queued, not done at once; it shows only after the next frame.
        Send(coordinator, 1, "OnTriggerEnter");
        Assert.False(Loaded("Far"));
        Frames(1);
        Assert.True(Loaded("Far"));
        // With both chunks loaded, the bounds span from -5 to 105 on x.
        Assert.True(coordinator.LoadedBounds.Contains(new Vector3(105, 5, 5)) && coordinator.LoadedBounds.Contains(new Vector3(-5, -5, -5)));
        // A second enter for a chunk that is already loaded must not raise ChunkLoaded again.
        Send(coordinator, 1, "OnTriggerEnter");
        Frames(2);
        Assert.Equal(1, loads);
        Send(coordinator, 1, "OnTriggerExit");
        Frames(1);
        Assert.False(Loaded("Far"));
        Assert.Equal(1, unloads);
        Assert.False(coordinator.LoadedBounds.Contains(new Vector3(100, 0, 0)));
        // Exiting a chunk that is already unloaded must not raise ChunkUnloaded again; an error
        // naming the scene is logged instead.
        Send(coordinator, 1, "OnTriggerExit");
        Frames(1);
        Assert.Equal(1, unloads);
        Assert.Contains(Debug.logs, log => log.StartsWith("Error:") && log.Contains("Far"));
        // Two enters and one exit in the same frame are expected to end unloaded, with one more
        // load and one more unload counted.
        Send(coordinator, 1, "OnTriggerEnter"); Send(coordinator, 1, "OnTriggerEnter"); Send(coordinator, 1, "OnTriggerExit");
        Frames(2);
        Assert.Equal((false, 2, 2), (Loaded("Far"), loads, unloads));
        Send(coordinator, 1, "OnTriggerEnter"); Frames(1);
        // An exit followed by an enter on Far in one frame is expected to keep Far loaded, while
        // Near's exit unloads it. The bounds then shrink to Far's cube alone.
        Send(coordinator, 1, "OnTriggerExit"); Send(coordinator, 1, "OnTriggerEnter"); Send(coordinator, 0, "OnTriggerExit");
        Frames(3);
        Assert.Equal((true, false), (Loaded("Far"), Loaded("Near")));
        Assert.Equal((new Vector3(100, 0, 0), Vector3.one * 10), (coordinator.LoadedBounds.center, coordinator.LoadedBounds.size));
    }

    [Fact]
    public void ValidateDropsRepeatsAndGizmosColourChunks()
    {
        var near = Chunk("Near", 0);
        var coordinator = Coordinator(near, near, Chunk("Far", 100));
        // The repeated Near entry is dropped, so only two trigger children remain.
        coordinator.SendMessage("OnValidate");
        Frames(1);
        Assert.Equal(2, coordinator.transform.childCount);
        Gizmos.color = Color.blue;
        coordinator.SendMessage("OnDrawGizmos");
        // Loaded chunks are expected in green and unloaded ones in magenta, and the earlier Gizmos
        // colour is restored afterwards.
        Assert.Equal(new[] { Color.green, Color.magenta }, Gizmos.drawn.ConvertAll(drawn => drawn.color));
        Assert.Equal(Color.blue, Gizmos.color);
    }

    [Fact]
    public void PlayableAreaFollowsLoadedBounds()
    {
        var coordinator = Coordinator(Chunk("Near", 0), Chunk("Far", 100));
        Frames(1);
        var exits = 0;
        var onExit = new UnityEvent();
        onExit.AddListener(() => exits++);
        var area = Obj<PlayableArea>(("coordinator", coordinator), ("onExit", onExit));
        var box = area.GetComponent<BoxCollider>();
        Assert.Equal(coordinator.LoadedBounds.size, box.size);
        Send(coordinator, 1, "OnTriggerEnter");
        Frames(1);
        Assert.Equal(coordinator.LoadedBounds.center, box.center);
        Assert.Equal(coordinator.LoadedBounds.size, box.size);
        Send(coordinator, 1, "OnTriggerExit");
        Frames(1);
        // Once Far unloads, the area shrinks back to Near's size-10 cube.
        Assert.Equal(Vector3.one * 10, box.size);
        area.SendMessage("OnTriggerExit", player);
        Assert.Equal(1, exits);
    }

    [Fact]
    public void LoadSceneOnAwakeLoads()
    {
        Obj<LoadSceneOnAwake>(("scene", "Level"), ("mode", Mode.Additive));
        Assert.False(Loaded("Level"));
        // The load shows one frame after Awake, and additive mode keeps Main loaded.
        Frames(1);
        Assert.True(Loaded("Level"));
        Assert.True(Loaded("Main"));
    }
}
