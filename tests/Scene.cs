/*
 * Base for every test class. Its constructor and Dispose reset the engine so each test starts
 * empty, and the assembly attribute turns off parallel runs because all tests share that one
 * engine. The helpers build objects inactive, set serialized fields by name, then activate them,
 * and create atoms variables with their change events. Player assembles the camera, ground,
 * projectile spawn point and a configured player, whose values the player tests' expected speeds
 * and times rest on.
 */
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
        // The reset comes first so the settings after it apply to the fresh engine.
        Engine.Reset();
        SystemInfo.operatingSystem = "Windows 10 (10.0.19045) 64bit";
        // Names layer 8 so that Player can look the ground layer up by name.
        LayerMask.SetLayerName(8, "Ground");
    }

    /// <summary>
    /// xUnit calls Dispose after each test, so no object is left over for the next one.
    /// </summary>
    public void Dispose() => Engine.Reset();

    // A GameObject with the given components, not yet active.
    protected static GameObject Make(string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    // Serialized fields set as a scene file sets them.
    protected static T Set<T>(T target, params (string field, object value)[] fields)
    {
        // Fields are set one by one in the given order.
        foreach (var (field, value) in fields) target.SetSerialized(field, value);
        return target;
    }

    // A T added to the GameObject (else to a new one named after T), fields set, then activated.
    protected static T Obj<T>(GameObject on, params (string field, object value)[] fields) where T : Component
    {
        var component = Set(on.AddComponent<T>(), fields);
        // Activating only after the fields are set means the component starts with them already in
        // place.
        on.SetActive(true);
        return component;
    }

    protected static T Obj<T>(params (string field, object value)[] fields) where T : Component =>
        Obj<T>(Make(typeof(T).Name), fields);

    /// <summary>
    /// Assets are never activated; their fields are set on the new instance and nothing more.
    /// </summary>
    protected static T Asset<T>(params (string field, object value)[] fields) where T : ScriptableObject =>
        Set(ScriptableObject.CreateInstance<T>(), fields);

    protected static BoolVariable Bool(bool value = false) => Var<BoolVariable, BoolEvent, bool>(value);
    protected static IntVariable Int(int value = 0) => Var<IntVariable, IntEvent, int>(value);
    protected static FloatVariable Float(float value = 0) => Var<FloatVariable, FloatEvent, float>(value);

    /// <summary>
    /// Each variable gets its own new Changed event instance alongside its starting value.
    /// </summary>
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

    /// <summary>
    /// Steps the engine count times by deltaTime; for example, Frames(1) advances 0.02 s.
    /// </summary>
    protected static void Frames(int count, float deltaTime = 0.02f)
    {
        for (var i = 0; i < count; i++) Engine.Step(deltaTime);
    }

    // The main camera, the ground and the player as the game's scene holds them; activated.
    protected static PlayerController Player(PlayerStateMachine state = null)
    {
        state = state ?? Asset<PlayerStateMachine>();
        // Every BoolVariable field gets a new false variable, even on a passed-in state, so
        // canSprint can only be set true after this loop.
        foreach (var field in typeof(PlayerStateMachine).GetFields())
            if (field.FieldType == typeof(BoolVariable)) field.SetValue(state, Bool());
        state.canSprint.Value = true;
        Obj<Camera>(Make("Main Camera")).tag = "MainCamera";
        // A 500 × 1 × 500 box centred at y -0.5 has its top at y 0, where the player stands.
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
        // The feet are a 0.2 radius sphere at the player's origin, childed to the player.
        var feet = Make("Feet", typeof(SphereCollider));
        feet.transform.SetParent(player.transform);
        feet.GetComponent<SphereCollider>().radius = 0.2f;
        feet.layer = 9;
        feet.SetActive(true);
        // The spawn point, tagged before it moves under the player, sits 1.5 up and 0.5 ahead of
        // it.
        spawn.transform.SetParent(player.transform);
        spawn.transform.localPosition = new Vector3(0, 1.5f, 0.5f);
        // walkSpeed 2 and sprintSpeed 5 are the speeds Move expects, and canFireAgainWaitTime 0.5
        // sets the shot interval seen in Shoot.
        var controller = Set(player.GetComponent<PlayerController>(), ("playerState", state),
            ("playerFeet", feet.GetComponent<SphereCollider>()), ("walkSpeed", 2f), ("sprintSpeed", 5f), ("turnSmoothTime", 0.1f),
            ("speedSmoothTime", 0.1f), ("airControlPercentage", 0.5f), ("maxTerrainWalkAngle", 45f), ("jumpForwardHeight", 1f),
            ("jumpForwardDistance", 1f), ("jumpStandingHeight", 1f), ("fallMultiplier", 1f), ("dodgeDistance", 2f),
            ("bowAimWalkSpeed", 1f), ("bowAimTurnSmoothTime", 5f), ("bowAimWalkSpeedSmoothTime", 0.1f), ("canFireAgainWaitTime", 0.5f));
        // Every animation slot gets a 1 s clip.
        foreach (var clip in new[] { "standingJumpAnim", "runningJumpAnim", "dodgeAnim", "armWeaponAnim", "disarmWeaponAnim", "interactAnim", "pickUpAnim", "onHitAnim" })
            controller.SetSerialized(clip, Clip(1f));
        player.SetActive(true);
        return controller;
    }
}
