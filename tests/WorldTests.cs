using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Scenes;
using UnityEngine;
using UnityEngine.Events;
using Utilities;
using Xunit;
using SM = UnityEngine.SceneManagement.SceneManager;
using Mode = UnityEngine.SceneManagement.LoadSceneMode;

public class WorldTests : Scene
{
    Collider player;

    static bool Loaded(string scene) => SM.GetSceneByName(scene).isLoaded;

    static Chunk Chunk(string scene, float x, float size = 10) =>
        Asset<Chunk>(("scene", scene), ("bounds", new Bounds(new Vector3(x, 0, 0), Vector3.one * size)));

    Coordinator Coordinator(params Chunk[] chunks)
    {
        LayerMask.SetLayerName(10, "Loader");
        player = Make("Player", typeof(CapsuleCollider)).GetComponent<Collider>();
        player.gameObject.SetActive(true);
        var wrapper = typeof(Coordinator).GetNestedType("SceneWrapper", BindingFlags.NonPublic);
        var always = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(wrapper));
        always.Add(Activator.CreateInstance(wrapper).SetSerialized("scene", "Always"));
        var c = Make("Coordinator", typeof(Coordinator)).GetComponent<Coordinator>()
            .SetSerialized("loaderLayer", 10).SetSerialized("playerPositon", player.transform)
            .SetSerialized("alwaysIncludedScenes", always).SetSerialized("chunks", new List<Chunk>(chunks));
        c.gameObject.SetActive(true);
        return c;
    }

    void Send(Coordinator c, int chunk, string message) => c.transform.GetChild(chunk).gameObject.SendMessage(message, player);

    [Fact]
    public void StartLoadsNearChunksAndMakesBoxes()
    {
        var near = Chunk("Near", 0);
        var c = Coordinator(near, Chunk("Far", 100));
        Frames(1);
        Assert.True(Loaded("Always") && Loaded("Near") && !Loaded("Far"));
        Assert.Equal(2, c.transform.childCount);
        var box = c.transform.GetChild(1).GetComponent<BoxCollider>();
        Assert.True(box.isTrigger);
        Assert.Equal(10, box.gameObject.layer);
        Assert.Equal(new Vector3(100, 0, 0), box.bounds.center);
        Assert.Equal(near.Bounds.size, c.LoadedBounds.size);
    }

    [Theory]
    [InlineData(15f, true)]
    [InlineData(15.5f, false)]
    public void StartLoadsChunksMeetingTheBox(float x, bool loaded)
    {
        Coordinator(Chunk("Edge", x));
        Frames(1);
        Assert.Equal(loaded, Loaded("Edge"));
    }

    [Fact]
    public void EnterLoadsAndExitUnloads()
    {
        var c = Coordinator(Chunk("Near", 0), Chunk("Far", 100));
        int loads = 0, unloads = 0;
        c.ChunkLoaded += () => loads++;
        c.ChunkUnloaded += () => unloads++;
        Frames(1);
        Send(c, 1, "OnTriggerEnter");
        Assert.False(Loaded("Far"));
        Frames(1);
        Assert.True(Loaded("Far"));
        Assert.True(c.LoadedBounds.Contains(new Vector3(105, 5, 5)) && c.LoadedBounds.Contains(new Vector3(-5, -5, -5)));
        Send(c, 1, "OnTriggerEnter");
        Frames(2);
        Assert.Equal(1, loads);
        Send(c, 1, "OnTriggerExit");
        Frames(1);
        Assert.False(Loaded("Far"));
        Assert.Equal(1, unloads);
        Assert.False(c.LoadedBounds.Contains(new Vector3(100, 0, 0)));
        Send(c, 1, "OnTriggerExit");
        Frames(1);
        Assert.Equal(1, unloads);
        Assert.Contains(Debug.logs, l => l.StartsWith("Error:") && l.Contains("Far"));
    }

    [Fact]
    public void ValidateDropsRepeatsAndGizmosColourChunks()
    {
        var near = Chunk("Near", 0);
        var c = Coordinator(near, near, Chunk("Far", 100));
        c.SendMessage("OnValidate");
        Frames(1);
        Assert.Equal(2, c.transform.childCount);
        Gizmos.color = Color.blue;
        c.SendMessage("OnDrawGizmos");
        Assert.Equal(new[] { Color.green, Color.magenta }, Gizmos.drawn.ConvertAll(d => d.color));
        Assert.Equal(Color.blue, Gizmos.color);
    }

    [Fact]
    public void PlayableAreaFollowsLoadedBounds()
    {
        var c = Coordinator(Chunk("Near", 0), Chunk("Far", 100));
        Frames(1);
        var exits = 0;
        var onExit = new UnityEvent();
        onExit.AddListener(() => exits++);
        var area = Make("Area", typeof(PlayableArea));
        area.GetComponent<PlayableArea>().SetSerialized("coordinator", c).SetSerialized("onExit", onExit);
        area.SetActive(true);
        var box = area.GetComponent<BoxCollider>();
        Assert.Equal(c.LoadedBounds.size, box.size);
        Send(c, 1, "OnTriggerEnter");
        Frames(1);
        Assert.Equal(c.LoadedBounds.center, box.center);
        Assert.Equal(c.LoadedBounds.size, box.size);
        Send(c, 1, "OnTriggerExit");
        Frames(1);
        Assert.Equal(Vector3.one * 10, box.size);
        area.SendMessage("OnTriggerExit", player);
        Assert.Equal(1, exits);
    }

    [Theory]
    [InlineData(Mode.Additive, true)]
    [InlineData(Mode.Single, false)]
    public void LoadSceneOnAwakeLoads(Mode mode, bool mainStays)
    {
        var go = Make("Loader", typeof(LoadSceneOnAwake));
        go.GetComponent<LoadSceneOnAwake>().SetSerialized("scene", "Level").SetSerialized("mode", mode);
        go.SetActive(true);
        Assert.True(Loaded("Level"));
        Assert.Equal(mainStays, Loaded("Main"));
    }
}
