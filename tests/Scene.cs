using System;
using UnityAtoms;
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
        SystemInfo.operatingSystem = "Windows 10 (10.0.19045) 64bit";
        LayerMask.SetLayerName(8, "Ground");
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

    protected static BoolVariable Bool(bool value = false) => Var<BoolVariable, BoolEvent, bool>(value);
    protected static IntVariable Int(int value = 0) => Var<IntVariable, IntEvent, int>(value);
    protected static FloatVariable Float(float value = 0) => Var<FloatVariable, FloatEvent, float>(value);

    static V Var<V, E, T>(T value) where V : ScriptableObjectVariable<T, E> where E : GameEvent<T>
    {
        var variable = ScriptableObject.CreateInstance<V>();
        variable.Value = value;
        variable.Changed = ScriptableObject.CreateInstance<E>();
        return variable;
    }

    protected static AnimationClip Clip(float length)
    {
        var clip = new AnimationClip();
        clip.length = length;
        return clip;
    }

    protected static void Frames(int count, float deltaTime = 0.02f)
    {
        for (var i = 0; i < count; i++) Engine.Step(deltaTime);
    }

    // The main camera, the ground and the player as the game's scene holds them; activated.
    protected static PlayerController Player(PlayerStateMachine state = null)
    {
        state = state ?? Asset<PlayerStateMachine>();
        foreach (var f in typeof(PlayerStateMachine).GetFields())
            if (f.FieldType == typeof(BoolVariable)) f.SetValue(state, Bool());
        state.canSprint.Value = true;
        var camera = Make("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        camera.SetActive(true);
        var ground = Make("Ground", typeof(BoxCollider));
        ground.layer = LayerMask.NameToLayer("Ground");
        ground.GetComponent<BoxCollider>().size = new Vector3(500, 1, 500);
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.SetActive(true);
        var spawn = Make("Arrow Spawn");
        spawn.tag = "ProjectileSpawnPoint";
        spawn.SetActive(true);

        var player = Make("Player", typeof(Rigidbody), typeof(CapsuleCollider), typeof(Animator), typeof(PlayerController));
        player.tag = "Player";
        player.GetComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        var feet = Make("Feet", typeof(SphereCollider));
        feet.transform.SetParent(player.transform);
        feet.GetComponent<SphereCollider>().radius = 0.2f;
        feet.layer = 9;
        feet.SetActive(true);
        spawn.transform.SetParent(player.transform);
        spawn.transform.localPosition = new Vector3(0, 1.5f, 0.5f);
        var controller = player.GetComponent<PlayerController>()
            .SetSerialized("playerState", state).SetSerialized("playerFeet", feet.GetComponent<SphereCollider>())
            .SetSerialized("walkSpeed", 2f).SetSerialized("sprintSpeed", 5f).SetSerialized("turnSmoothTime", 0.1f)
            .SetSerialized("speedSmoothTime", 0.1f).SetSerialized("airControlPercentage", 0.5f)
            .SetSerialized("maxTerrainWalkAngle", 45f).SetSerialized("jumpForwardHeight", 1f)
            .SetSerialized("jumpForwardDistance", 1f).SetSerialized("jumpStandingHeight", 1f)
            .SetSerialized("fallMultiplier", 1f).SetSerialized("dodgeDistance", 2f).SetSerialized("bowAimWalkSpeed", 1f)
            .SetSerialized("bowAimTurnSmoothTime", 5f).SetSerialized("bowAimWalkSpeedSmoothTime", 0.1f)
            .SetSerialized("canFireAgainWaitTime", 0.5f);
        foreach (var clip in new[] { "standingJumpAnim", "runningJumpAnim", "dodgeAnim", "armWeaponAnim", "disarmWeaponAnim", "interactAnim", "pickUpAnim", "onHitAnim" })
            controller.SetSerialized(clip, Clip(1f));
        player.SetActive(true);
        return controller;
    }
}
