/*
 * Builds a test scene in code, with a camera, ground, a player, a fish to pick up and an enemy, by
 * adding components to inactive objects, filling their serialized fields, and only then activating
 * them. Several objects share the same ScriptableObject variables, such as the player's state
 * flags and the hunger value, so a change made by one component is seen by the others. Main then
 * runs the scene in four stages (walk, pick up, sprint, shoot). Each stage presses or releases
 * keys, advances frames with Run, and prints the result.
 */
using System;
using System.Linq;
using UnityAtoms;
using UnityEngine;
using UnityEngine.InputSystem;
using Cinemachine;

// Plays Unity's part: builds the scene from the game's classes, as the scene file would, then runs
// frames at 50 a second while pressing controls, and prints what the game did.
public static class Program
{
    /// <summary>
    /// Fixed frame length in seconds: 1 / 0.02 gives 50 frames per simulated second.
    /// </summary>
    const float Frame = 0.02f;

    public static void Main()
    {
        // Gives layer 8 a name. The ground object is placed on layer 8 further down.
        LayerMask.SetLayerName(8, "Ground");
        // Keyboard and mouse become known devices, so the later Press and Release calls on their
        // keys reach the enabled input actions.
        var keyboard = InputSystem.AddDevice<Keyboard>();
        var mouse = InputSystem.AddDevice<Mouse>();

        var camera = Make("Main Camera", typeof(Camera), typeof(CinemachineBrain));
        // Camera.main finds a camera by the MainCamera tag.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 2, -4);
        camera.SetActive(true);
        var ground = Make("Ground", typeof(BoxCollider));
        ground.layer = 8;
        // A box 1 high centred at y = -0.5 spans -1 to 0, so the walkable top sits at y = 0.
        ground.GetComponent<BoxCollider>().size = new Vector3(200, 1, 200);
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.SetActive(true);

        // The player and its state machine of BoolVariables
        var state = ScriptableObject.CreateInstance<PlayerStateMachine>();
        // Every BoolVariable field of the state machine gets its own variable, starting false and
        // with its own change event, so no flag is left null.
        foreach (var field in typeof(PlayerStateMachine).GetFields().Where(f => f.FieldType == typeof(BoolVariable)))
            field.SetValue(state, Variable<BoolVariable, BoolEvent, bool>(false));
        // Sprinting is allowed from the start, and PlayerStamina receives this same variable as
        // its canSprint.
        state.canSprint.Value = true;
        var player = Make("Player", typeof(Rigidbody), typeof(CapsuleCollider), typeof(Animator), typeof(PlayerController),
            typeof(PlayerHealthComponent), typeof(PlayerStamina), typeof(PlayerHunger), typeof(PlayerWarmth),
            typeof(PlayerInputProvider), typeof(UIInputProvider));
        player.tag = "Player";
        player.GetComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        var feet = Child(player, "Feet", Vector3.zero, typeof(SphereCollider));
        feet.GetComponent<SphereCollider>().radius = 0.2f;
        // Arrows start 1.5 up and 0.6 ahead of the player's origin, and the bow casts its ray from
        // this point.
        var spawn = Child(player, "Arrow Spawn", new Vector3(0, 1.5f, 0.6f));
        spawn.tag = "ProjectileSpawnPoint";
        var bow = Child(player, "Bow", new Vector3(0.3f, 1.2f, 0), typeof(RangedWeapon));
        // The bow does 3 damage and reaches 50, so a ray from near z = 0 along +z reaches the
        // enemy at z = 30.
        bow.GetComponent<RangedWeapon>().SetSerialized("damage", 3).SetSerialized("range", 50f);
        var controller = player.GetComponent<PlayerController>()
            .SetSerialized("playerState", state).SetSerialized("playerFeet", feet.GetComponent<SphereCollider>())
            .SetSerialized("walkSpeed", 2f).SetSerialized("sprintSpeed", 5f).SetSerialized("turnSmoothTime", 0.1f)
            .SetSerialized("speedSmoothTime", 0.1f).SetSerialized("airControlPercentage", 0.5f)
            .SetSerialized("maxTerrainWalkAngle", 45f).SetSerialized("rangedWeapon", bow.GetComponent<RangedWeapon>())
            .SetSerialized("bowAimWalkSpeed", 1f).SetSerialized("bowAimTurnSmoothTime", 5f)
            .SetSerialized("canFireAgainWaitTime", 0.5f);
        // All eight animation slots get 0.8 s clips, so every animation the controller waits on
        // lasts the same time.
        foreach (var clip in new[] { "standingJumpAnim", "runningJumpAnim", "dodgeAnim", "armWeaponAnim", "disarmWeaponAnim", "interactAnim", "pickUpAnim", "onHitAnim" })
            controller.SetSerialized(clip, new AnimationClip { length = 0.8f });
        player.GetComponent<PlayerHealthComponent>().SetSerialized("maxPlayerHealth", Variable<IntVariable, IntEvent, int>(0))
            .SetSerialized("playerHealth", Variable<IntVariable, IntEvent, int>(0)).SetSerialized("startValue", 10)
            .SetSerialized("playerState", state);
        // Stamina uses a drain rate of -2 with a threshold of 20. It is given the state machine's
        // own canSprint and isSprinting variables, so it reads and sets the same flags as the
        // controller.
        var stamina = Stat(player.GetComponent<PlayerStamina>(), 100f, 0f).SetSerialized("drainRate", -2f)
            .SetSerialized("threshold", 20f).SetSerialized("canSprint", state.canSprint)
            .SetSerialized("staminaSaver", 1f).SetSerialized("isSprintingHelper", state.isSprinting);
        var onFoodConsumed = ScriptableObject.CreateInstance<FoodEvent>();
        // One variable serves as hunger's current value and as the fish's hungerStat, so the fish
        // acts on the hunger the stat reports.
        var hungerValue = Variable<FloatVariable, FloatEvent, float>(0);
        var hunger = Stat(player.GetComponent<PlayerHunger>(), 100f, -1f, hungerValue).SetSerialized("onFoodConsumed", onFoodConsumed);
        Stat(player.GetComponent<PlayerWarmth>(), 100f, -0.5f);
        player.SetActive(true);

        // A fish to pick up, two metres ahead, and the food inventory it goes to
        var inventory = ScriptableObject.CreateInstance<Inventory>();
        inventory.onFoodConsumed = onFoodConsumed;
        var fish = ScriptableObject.CreateInstance<Food>().SetSerialized("itemName", "Fish").SetSerialized("nutritionalValue", 20f)
            .SetSerialized("hungerStat", hungerValue);
        var pickUp = Make("Fish", typeof(BoxCollider), typeof(ItemPickUp));
        // The fish sits 2 ahead of the player. Its box is a trigger, so walking forward brings the
        // player into it.
        pickUp.transform.position = new Vector3(0, 0, 2);
        pickUp.GetComponent<BoxCollider>().isTrigger = true;
        pickUp.GetComponent<ItemPickUp>().SetSerialized("sO", fish).SetSerialized("foodInventory", inventory)
            .SetSerialized("playerIsPickingUp", state.isPickingItemUp).SetSerialized("pickUpAnimationClip", new AnimationClip { length = 1f });
        pickUp.SetActive(true);

        // An enemy far ahead
        var enemy = Make("Walrus", typeof(BoxCollider), typeof(UnityEngine.AI.NavMeshAgent), typeof(Animator), typeof(EnemyHealthComponent), typeof(AI));
        // With its box centred 1 up and 2 wide, the enemy covers x -1 to 1, y 0 to 2 and z 29 to
        // 31, so a level ray at height 1.5 from x near 0 hits it.
        enemy.transform.position = new Vector3(0, 0, 30);
        enemy.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
        enemy.GetComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        var health = enemy.GetComponent<EnemyHealthComponent>().SetSerialized("baseHealth", new IntReference(10));
        enemy.GetComponent<AI>().SetSerialized("npcHead", Child(enemy, "Head", new Vector3(0, 1.5f, 1)))
            .SetSerialized("npcBody", Child(enemy, "Body", Vector3.zero)).SetSerialized("enemyHealth", health)
            .SetSerialized("maxDistance", 5f).SetSerialized("combatDistance", 1.5f).SetSerialized("patrolDistance", 1f)
            .SetSerialized("maxAngle", 60f).SetSerialized("attentionSpan", 3).SetSerialized("attackTime", 1)
            .SetSerialized("turnSpeed", 2f).SetSerialized("speed", 1f).SetSerialized("walkRadius", 0.3f)
            .SetSerialized("deathAnim", new AnimationClip { length = 1.5f });
        enemy.SetActive(true);

        // Ten frames run before the start position is read, so setup and the first frames happen
        // before the walk.
        Run(0.2f, player, pickUp);
        var start = player.transform.position;
        InputSystem.Press(keyboard.wKey);
        Run(1f, player, pickUp);
        InputSystem.Release(keyboard.wKey);
        Run(0.5f, player, pickUp);
        Console.WriteLine($"Walked forward: position {start} -> {player.transform.position}");

        // No frame runs between the press and the release. The input code notifies enabled actions
        // as soon as each change is made.
        InputSystem.Press(keyboard.eKey);
        InputSystem.Release(keyboard.eKey);
        Run(1f, player, pickUp);
        Console.WriteLine("Picked up: the inventory holds " +
            (inventory.storage.Count == 0 ? "nothing" : string.Join(", ", inventory.storage.Select(i => $"{i.Key.ItemName} x{i.Value}"))));

        // Shift and W are held for 100 frames, and the stamina change over that time is printed.
        var before = stamina.CurrentValue;
        InputSystem.Press(keyboard.leftShiftKey);
        InputSystem.Press(keyboard.wKey);
        Run(2f, player, pickUp);
        InputSystem.Release(keyboard.wKey);
        InputSystem.Release(keyboard.leftShiftKey);
        Run(0.5f, player, pickUp);
        Console.WriteLine($"Sprinted: stamina {before} -> {stamina.CurrentValue}, now at z {player.transform.position.z:F2}");

        // R arms the bow and gets 2 s to finish. Right mouse then aims, and left mouse fires while
        // aiming. A hit takes off the bow's 3 damage, so one arrow brings 10 health to 7.
        var enemyBefore = health.Health;
        InputSystem.Press(keyboard.rKey);
        InputSystem.Release(keyboard.rKey);
        Run(2f, player, pickUp);
        InputSystem.Press(mouse.rightButton);
        Run(0.5f, player, pickUp);
        InputSystem.Press(mouse.leftButton);
        Run(0.5f, player, pickUp);
        InputSystem.Release(mouse.leftButton);
        Run(0.5f, player, pickUp);
        InputSystem.Release(mouse.rightButton);
        Console.WriteLine($"Shot at the enemy: its health {enemyBefore} -> {health.Health}");
    }

    // Runs frames; the host's physics sends the pick-up's trigger message when the player reaches it.
    static void Run(float seconds, GameObject player, GameObject pickUp)
    {
        // Without the small margin, rounding in 0.02f could leave t just under the total after the
        // last frame, and one extra frame would run. With it, 1 s runs exactly 50 frames.
        for (var t = 0f; t < seconds - 1e-4f; t += Frame)
        {
            Engine.Step(Frame);
            // A destroyed pick-up tests false, which stops the check. While the two boxes overlap,
            // OnTriggerEnter is sent on every frame, not only on the first.
            if (pickUp && pickUp.GetComponent<BoxCollider>().bounds.Intersects(player.GetComponent<CapsuleCollider>().bounds))
                pickUp.SendMessage("OnTriggerEnter", player.GetComponent<CapsuleCollider>());
        }
    }

    static GameObject Make(string name, params Type[] components)
    {
        var go = new GameObject(name);
        // Deactivating first lets components be added and their fields set before their
        // enable-time code runs.
        go.SetActive(false);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition, params Type[] components)
    {
        var child = Make(name, components);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = localPosition;
        // The child becomes active only in itself. It does not run in the scene until its inactive
        // parent is activated.
        child.SetActive(true);
        return child;
    }

    /// <summary>
    /// Every stat waits 0.25 s between changes. Unless a shared variable is passed in, it gets a
    /// new current value starting at 0, plus a separate 0-to-1 variable.
    /// </summary>
    static T Stat<T>(T stat, float max, float rate, FloatVariable value = null) where T : Stats =>
        stat.SetSerialized("maxStat", max).SetSerialized("rateOfChange", rate).SetSerialized("waitTime", 0.25f)
            .SetSerialized("currentValue", value ?? Variable<FloatVariable, FloatEvent, float>(0))
            .SetSerialized("currentValue01", Variable<FloatVariable, FloatEvent, float>(0));

    /// <summary>
    /// Each variable gets its own Changed event, so a listener on one variable never hears another.
    /// </summary>
    static V Variable<V, E, T>(T value) where V : ScriptableObjectVariable<T, E> where E : GameEvent<T>
    {
        var variable = ScriptableObject.CreateInstance<V>();
        variable.Value = value;
        variable.Changed = ScriptableObject.CreateInstance<E>();
        return variable;
    }
}
