/*
 * Exercises the player controller through simulated keyboard, mouse and gamepad input. It covers
 * movement speed and sneaking, jumps and dodges, arming, aiming and shooting the bow, pausing,
 * input gating, hit reactions, the bow's attachment point and the free-look camera. The
 * constructor adds the three devices and builds the player from Scene.Player around the state
 * asset. Tests read the state's flags directly or by name through Is, and compare Enabled against
 * All or a subset. Timing windows are checked by asserting just before and just after the expected
 * change.
 */
using System.Linq;
using System.Reflection;
using Cinemachine;
using UnityAtoms;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static UnityEngine.Engine;
using static UnityEngine.InputSystem.InputSystem;
using static Xunit.Assert;

public class PlayerTests : Scene
{
    readonly Keyboard keyboard; readonly Mouse mouse; readonly Gamepad pad;
    readonly PlayerStateMachine state = Asset<PlayerStateMachine>();
    readonly PlayerController player;
    /// <summary>
    /// Every action of the gameplay map, in the order Enabled reports them when nothing is gated.
    /// </summary>
    const string All = "Move,Look,Jump,Dodge,Interact,Sneak,ArmWeapon,Attack,Sprint,Aim,Pause,Map";

    public PlayerTests()
    {
        (keyboard, mouse, pad) = (AddDevice<Keyboard>(), AddDevice<Mouse>(), AddDevice<Gamepad>());
        player = Player(state);
        Frames(1);
    }

    Animator Anim => player.GetComponent<Animator>();
    /// <summary>
    /// Press and release happen within one step, with no frame between.
    /// </summary>
    static void Tap(ButtonControl control) { Press(control); Release(control); }
    bool Is(string flag) => ((BoolVariable)typeof(PlayerStateMachine).GetField(flag).GetValue(state)).Value;
    /// <summary>
    /// Reads the private input actions asset by reflection and comma-joins the enabled actions of
    /// the map that holds Move.
    /// </summary>
    string Enabled() => string.Join(",", ((InputActionsAsset)typeof(PlayerController).GetField("inputActions", BindingFlags.NonPublic | BindingFlags.Instance)
        .GetValue(player)).Gameplay.Move.actionMap.actions.Where(action => action.enabled).Select(action => action.name));

    /// <summary>
    /// Speeds follow Scene.Player's walk 2 and sprint 5. A 0.7 stick gives 0.7 × 2 = 1.4 even with
    /// sprint held, sprint without canSprint stays at 2, and time scale 0.5 halves walking to 1.
    /// </summary>
    [Theory]
    [InlineData(1, false, true, 2)]
    [InlineData(1, true, true, 5)]
    [InlineData(0.7f, true, true, 1.4f)]
    [InlineData(1, true, false, 2)]
    [InlineData(1, false, true, 1, 0.5f)]
    public void Move(float stick, bool sprint, bool canSprint, float speed, float timeScale = 1)
    {
        // Each case starts sneaking, which must set both the flag and the crouch animation.
        Tap(keyboard.cKey); True(state.isSneaking.Value && Anim.GetBool("isCrouching"));
        state.canSprint.Value = canSprint;
        Asset<Utilities.TimeScaleAction>(("timeScale", timeScale)).Do();
        // With the camera turned 90 degrees, forward stick moves the player along +x, so x
        // measures speed.
        Camera.main.transform.eulerAngles = Vector3.up * 90;
        if (sprint) Press(pad.leftShoulder);
        // The first second lets speed settle. The next half second is measured and doubled into
        // units per second.
        InputSystem.Set(pad.leftStick, new Vector2(0, stick)); Run(1);
        var startX = player.transform.position.x;
        Run(0.5f);
        Equal(90, player.transform.eulerAngles.y, 0);
        Equal(speed, (player.transform.position.x - startX) * 2, 1);
        Equal(speed == 5, state.isSprinting.Value);
        // Sneaking survives moving unless the player sprints at 5.
        Equal((speed != 5, speed != 5), (state.isSneaking.Value, Anim.GetBool("isCrouching")));
    }

    [Fact]
    public void JumpEndsSneak()
    {
        Tap(keyboard.cKey); Tap(keyboard.spaceKey);
        True(Anim.GetBool("triggerStandingJump"));
        False(state.isSneaking.Value || Anim.GetBool("isCrouching"));
    }

    [Theory]
    [InlineData("StandingJump", 0, 0.45f, "StandingJump", 0, 4.43f)]
    [InlineData("StandingJump", 0, 0.45f, "CrouchingJump", 0, 4.43f)]
    [InlineData("RunningJump", 1, 1.05f, "ForwardJump", 4.43f, 4.43f)]
    [InlineData("Dodge", 0, 0.5f, "DodgeRoll", 6.26f, 0)]
    public void JumpDodge(string trigger, float stick, float time, string ev, float z, float y)
    {
        var flag = trigger == "Dodge" ? "isDodging" : "isJumping";
        InputSystem.Set(pad.leftStick, new Vector2(0, stick));
        Tap(trigger == "Dodge" ? pad.buttonEast : pad.buttonSouth);
        True(Anim.GetBool("trigger" + trigger) && Is(flag));
        var body = player.GetComponent<Rigidbody>();
        // Velocity is zeroed so that what is read afterwards comes from the event alone.
        body.velocity = Vector3.zero;
        player.SendMessage(ev);
        Equal(z, body.velocity.z, 2);
        Equal(y, body.velocity.y, 2);
        // The flag must still be set 0.04 s before the expected time and be cleared 0.02 s after
        // it.
        Run(time - 0.04f); True(Is(flag));
        Run(0.06f); False(Is(flag));
    }

    [Fact]
    public void NoJumpOffGround()
    {
        // At 3 units above the ground's top at y 0, neither the jump nor the dodge key may fire a
        // trigger.
        player.transform.position = Vector3.up * 3;
        Tap(keyboard.spaceKey); Tap(keyboard.leftCtrlKey);
        Empty(Anim.triggers);
    }

    void Arm()
    {
        // Puts a weapon with damage 30 and range 50 on the player, then R arms it.
        player.SetSerialized("rangedWeapon", Obj<RangedWeapon>(player.gameObject, ("damage", 30), ("range", 50f)));
        Tap(keyboard.rKey);
    }

    [Fact]
    public void ArmAim()
    {
        // Aiming needs an armed bow.
        Tap(mouse.rightButton); False(state.isAiming.Value);
        Arm();
        True(state.isDrawingWeapon.Value && state.weaponDrawing.Value && Anim.GetBool("isBowArmed"));
        Tap(keyboard.spaceKey);
        Press(mouse.rightButton); Press(keyboard.leftShiftKey); Press(keyboard.wKey);
        False(state.isAiming.Value);
        // Aiming starts only after half a second, and then sprint is held off even with shift and
        // W down.
        Run(0.5f); True(state.isAiming.Value && !state.isSprinting.Value && state.weaponDrawing.Value);
        Run(1.22f); False(state.weaponDrawing.Value);
        Release(mouse.rightButton); Tap(keyboard.rKey);
        // Releasing aim and pressing R disarms, clearing all three.
        False(state.isAiming.Value || state.isDrawingWeapon.Value || Anim.GetBool("isBowArmed"));
    }

    [Fact]
    public void Shoot()
    {
        var wolf = Obj<EnemyHealthComponent>(Make("Wolf", typeof(BoxCollider)), ("baseHealth", new IntReference(100)));
        // The wolf stands 10 ahead at height 1.5, the arrow spawn's height.
        wolf.transform.position = new Vector3(0, 1.5f, 10);
        Arm();
        Press(mouse.rightButton); Run(1);
        Press(mouse.leftButton); True(state.isAttacking.Value && state.isPullingBowString.Value);
        Release(mouse.leftButton); Frames(1);
        // One shot takes 30 off 100.
        False(state.isAttacking.Value); Equal(70, wolf.Health);
        // Firing again at once is refused, as canFireAgainWaitTime is 0.5.
        Tap(mouse.leftButton); False(state.isAttacking.Value);
        // Turned away, the next shot after the wait misses, and health stays 70.
        Camera.main.transform.eulerAngles = Vector3.up * 90;
        Run(0.52f); Press(mouse.leftButton); True(state.isAttacking.Value);
        Release(mouse.leftButton); Frames(1); Equal(70, wolf.Health);
        player.SendMessage("DisableCanDrawBow");
        // While drawing is disabled, holding fire for a second starts no attack.
        Run(0.52f); Press(mouse.leftButton); Run(1); False(state.isAttacking.Value);
        player.SendMessage("EnableCanDrawBow");
        Run(0.48f); False(state.isAttacking.Value);
        // After re-enabling, the attack starts between 0.48 and 0.54 s.
        Run(0.06f); True(state.isAttacking.Value);
        Camera.main.transform.eulerAngles = Vector3.zero;
        Release(mouse.rightButton); Release(mouse.leftButton); Press(mouse.rightButton); Run(1);
        var triggers = Anim.triggers.Count;
        // Facing the wolf again, a second hit brings it to 40, with exactly one shoot trigger
        // among the new triggers.
        Tap(mouse.leftButton); Frames(1); Equal(40, wolf.Health);
        Single(Anim.triggers.Skip(triggers), trigger => trigger == Animator.StringToHash("triggerShootArrow"));
    }

    [Fact]
    public void Pause()
    {
        var paused = Bool();
        var pause = Obj<PauseController>(("isPaused", paused));
        // Escape pauses and leaves only Pause enabled, and the gamepad start button resumes and
        // restores every action.
        Tap(keyboard.escapeKey); True(paused.Value && state.isPausingGame.Value && Enabled() == "Pause");
        Tap(pad.startButton); True(!paused.Value && !state.isPausingGame.Value && Enabled() == All);
        // Destroying the pause controller while paused clears the paused flag.
        Tap(keyboard.escapeKey); Object.Destroy(pause.gameObject); Frames(1); False(paused.Value);
    }

    [Theory]
    [InlineData("PlayDieAnimation", "", null, 0)]
    [InlineData("PlayDieByAnimalAnimation", "", null, 0)]
    [InlineData("HandleGameplayInput", "", null, 0)]
    [InlineData("HandleGameplayInputArmWeapon", "ArmWeapon", null, 0)]
    [InlineData("DisableInputOnPickUp", "Look,Pause", "isPickingItemUp", 0.2f)]
    [InlineData("DisableInputOnInteract", "Look,Pause", "isInteracting", 1)]
    public void InputGates(string method, string on, string flag, float time)
    {
        player.SendMessage(method, true);
        Equal(on, Enabled());
        Run(time - 0.04f); True(flag == null || Is(flag));
        Run(0.06f); player.SendMessage(method, false);
        Equal(method.StartsWith("Play") ? "" : All, Enabled());
        False(flag != null && Is(flag));
    }

    [Fact]
    public void HitAndBody()
    {
        // A second hit within the window adds no trigger; after 1.02 s another does, 2 in all.
        player.PlayOnHitAnimation(true); player.PlayOnHitAnimation(true);
        Run(1.02f); player.PlayOnHitAnimation(true);
        Equal(2, Anim.triggers.Count);
        player.transform.eulerAngles = new Vector3(20, 90, 10);
        player.PlayerBodyRotation(false);
        // Body rotation drops pitch and roll and keeps the yaw.
        Equal(Vector3.up * 90, player.transform.eulerAngles);
    }

    [Fact]
    public void BowPosition()
    {
        GameObject spine = Make("Spine"), hand = Make("Hand");
        var bow = Make("Bow").transform;
        var holder = Make("Holder");
        bow.SetParent(holder.transform);
        var bowPosition = Obj<BowPosition>(holder, ("player", player.gameObject), ("playerSpine", spine), ("playerLeftHand", hand),
            ("offsetEquipped", Vector3.up), ("offsetArmed", Vector3.right), ("equippedAnim", Clip(1)), ("armedAnim", Clip(1)),
            ("armedTimeAdjust", 0.5f));
        // On start the bow hangs on the spine at offsetEquipped.
        Frames(1); Equal((spine, Vector3.up), (bow.parent.gameObject, bow.localPosition));
        bowPosition.ChangeBowTransform(true);
        Run(1.46f); Equal(spine, bow.parent.gameObject);
        // Arming moves it to the hand at offsetArmed between 1.46 and 1.52 s.
        Run(0.06f); Equal((hand, Vector3.right), (bow.parent.gameObject, bow.localPosition));
        bowPosition.ChangeBowTransform(false);
        // Disarming returns it to the spine within 1.02 s.
        Run(1.02f); Equal(spine, bow.parent.gameObject);
    }

    [Fact]
    public void FreeLook()
    {
        var cam = Make("Cam", typeof(CinemachineStateDrivenCamera), typeof(CinemachineFreeLook), typeof(CinemachineCollider));
        var freeLook = cam.GetComponent<CinemachineFreeLook>();
        cam.GetComponent<CinemachineStateDrivenCamera>().LiveChild = freeLook;
        var dead = new UnityEngine.Events.UnityEvent();
        dead.AddListener(() => freeLook = null);
        var input = Obj<FreeLookInput>(cam, ("mouseSpeed", 10f), ("gamepadStickSpeed", 3f), ("onDeath", dead));
        Frames(1);
        InputSystem.Set(mouse.delta, new Vector2(2, -1)); Frames(1);
        // A mouse delta of -1 in y yields -0.2 on the Y axis. The Input System resets the delta
        // the next frame, so the axis then falls back to 0.
        Equal(-0.2f, freeLook.m_YAxis.m_InputAxisValue, 3);
        Frames(1); Equal(0, freeLook.m_YAxis.m_InputAxisValue);
        InputSystem.Set(mouse.delta, Vector2.zero); InputSystem.Set(pad.rightStick, Vector2.right); Frames(1);
        // Full right stick at stick speed 3 gives 3 on the X axis.
        Equal(3, freeLook.m_XAxis.m_InputAxisValue);
        InputSystem.Set(pad.rightStick, Vector2.zero); input.CameraActionWhenDead(true);
        InputSystem.Set(mouse.delta, Vector2.one); Frames(1);
        Equal(3.06f, freeLook.m_XAxis.m_InputAxisValue, 3);
        // Once dead, the first orbit's radius exceeds 1.8 and the camera collider is disabled.
        True(freeLook.m_Orbits[0].m_Radius > 1.8f && !freeLook.GetComponent<CinemachineCollider>().enabled);
        // Within ten seconds the onDeath event fires, and its listener clears freeLook.
        Run(10); Null(freeLook);
    }
}
