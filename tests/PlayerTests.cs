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
    readonly Keyboard K; readonly Mouse M; readonly Gamepad G;
    readonly PlayerStateMachine S = Asset<PlayerStateMachine>();
    readonly PlayerController P;
    const string All = "Move,Look,Jump,Dodge,Interact,Sneak,ArmWeapon,Attack,Sprint,Aim,Pause,Map";

    public PlayerTests()
    {
        (K, M, G) = (AddDevice<Keyboard>(), AddDevice<Mouse>(), AddDevice<Gamepad>());
        P = Player(S);
        Frames(1);
    }

    Animator A => P.GetComponent<Animator>();
    static void Tap(ButtonControl c) { Press(c); Release(c); }
    bool Is(string f) => ((BoolVariable)typeof(PlayerStateMachine).GetField(f).GetValue(S)).Value;
    string On() => string.Join(",", ((InputActionsAsset)typeof(PlayerController).GetField("inputActions", BindingFlags.NonPublic | BindingFlags.Instance)
        .GetValue(P)).Gameplay.Move.actionMap.actions.Where(a => a.enabled).Select(a => a.name));

    [Theory]
    [InlineData(1, false, true, 2)]
    [InlineData(1, true, true, 5)]
    [InlineData(0.7f, true, true, 1.4f)]
    [InlineData(1, true, false, 2)]
    public void Move(float stick, bool sprint, bool canSprint, float speed)
    {
        Tap(K.cKey); True(S.isSneaking.Value && A.GetBool("isCrouching"));
        S.canSprint.Value = canSprint;
        Camera.main.transform.eulerAngles = Vector3.up * 90;
        if (sprint) Press(G.leftShoulder);
        Set(G.leftStick, new Vector2(0, stick)); Run(1);
        var x = P.transform.position.x;
        Run(0.5f);
        Equal(90, P.transform.eulerAngles.y, 0);
        Equal(speed, (P.transform.position.x - x) * 2, 1);
        Equal(speed == 5, S.isSprinting.Value);
        Equal((speed != 5, speed != 5), (S.isSneaking.Value, A.GetBool("isCrouching")));
    }

    [Theory]
    [InlineData("StandingJump", 0, 0.45f, "StandingJump", 0, 4.43f)]
    [InlineData("StandingJump", 0, 0.45f, "CrouchingJump", 0, 4.43f)]
    [InlineData("RunningJump", 1, 1.05f, "ForwardJump", 4.43f, 4.43f)]
    [InlineData("Dodge", 0, 0.5f, "DodgeRoll", 6.26f, 0)]
    public void JumpDodge(string trigger, float stick, float time, string ev, float z, float y)
    {
        var flag = trigger == "Dodge" ? "isDodging" : "isJumping";
        Set(G.leftStick, new Vector2(0, stick));
        Tap(trigger == "Dodge" ? G.buttonEast : G.buttonSouth);
        True(A.GetBool("trigger" + trigger) && Is(flag));
        var r = P.GetComponent<Rigidbody>();
        r.velocity = Vector3.zero;
        P.SendMessage(ev);
        Equal(z, r.velocity.z, 2);
        Equal(y, r.velocity.y, 2);
        Run(time - 0.04f); True(Is(flag));
        Run(0.06f); False(Is(flag));
    }

    [Fact]
    public void NoJumpOffGround()
    {
        P.transform.position = Vector3.up * 3;
        Tap(K.spaceKey); Tap(K.leftCtrlKey);
        Empty(A.triggers);
    }

    void Arm()
    {
        P.SetSerialized("rangedWeapon", P.gameObject.AddComponent<RangedWeapon>().SetSerialized("damage", 30).SetSerialized("range", 50f));
        Tap(K.rKey);
    }

    [Fact]
    public void ArmAim()
    {
        Tap(M.rightButton); False(S.isAiming.Value);
        Arm();
        True(S.isDrawingWeapon.Value && S.weaponDrawing.Value && A.GetBool("isBowArmed"));
        Tap(K.spaceKey);
        Press(M.rightButton); Press(K.leftShiftKey); Press(K.wKey);
        False(S.isAiming.Value);
        Run(0.5f); True(S.isAiming.Value && !S.isSprinting.Value && S.weaponDrawing.Value);
        Run(1.22f); False(S.weaponDrawing.Value);
        Release(M.rightButton); Tap(K.rKey);
        False(S.isAiming.Value || S.isDrawingWeapon.Value || A.GetBool("isBowArmed"));
    }

    [Fact]
    public void Shoot()
    {
        var e = Make("Wolf", typeof(BoxCollider), typeof(EnemyHealthComponent)).GetComponent<EnemyHealthComponent>().SetSerialized("baseHealth", new IntReference(100));
        e.transform.position = new Vector3(0, 1.5f, 10);
        e.gameObject.SetActive(true);
        Arm();
        Press(M.rightButton); Run(1);
        Press(M.leftButton); True(S.isAttacking.Value && S.isPullingBowString.Value);
        Release(M.leftButton); Frames(1);
        False(S.isAttacking.Value); Equal(70, e.Health);
        Tap(M.leftButton); False(S.isAttacking.Value);
        Camera.main.transform.eulerAngles = Vector3.up * 90;
        Run(0.52f); Press(M.leftButton); True(S.isAttacking.Value);
        Release(M.leftButton); Frames(1); Equal(70, e.Health);
        P.SendMessage("DisableCanDrawBow");
        Run(0.52f); Press(M.leftButton); Run(1); False(S.isAttacking.Value);
        P.SendMessage("EnableCanDrawBow");
        Run(0.48f); False(S.isAttacking.Value);
        Run(0.06f); True(S.isAttacking.Value);
    }

    [Fact]
    public void Pause()
    {
        var paused = Bool();
        var c = Make("Pause", typeof(PauseController)).GetComponent<PauseController>().SetSerialized("isPaused", paused);
        c.gameObject.SetActive(true);
        Tap(K.escapeKey); True(paused.Value && S.isPausingGame.Value && On() == "Pause");
        Tap(G.startButton); True(!paused.Value && !S.isPausingGame.Value && On() == All);
        Tap(K.escapeKey); Object.Destroy(c.gameObject); Frames(1); False(paused.Value);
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
        P.SendMessage(method, true);
        Equal(on, On());
        Run(time - 0.04f); True(flag == null || Is(flag));
        Run(0.06f); P.SendMessage(method, false);
        Equal(method.StartsWith("Play") ? "" : All, On());
        False(flag != null && Is(flag));
    }

    [Fact]
    public void HitAndBody()
    {
        P.PlayOnHitAnimation(true); P.PlayOnHitAnimation(true);
        Run(1.02f); P.PlayOnHitAnimation(true);
        Equal(2, A.triggers.Count);
        P.transform.eulerAngles = new Vector3(20, 90, 10);
        P.PlayerBodyRotation(false);
        Equal(Vector3.up * 90, P.transform.eulerAngles);
    }

    [Fact]
    public void BowPosition()
    {
        GameObject spine = Make("Spine"), hand = Make("Hand");
        var bow = Make("Bow").transform;
        var b = Make("Holder", typeof(BowPosition)).GetComponent<BowPosition>().SetSerialized("player", P.gameObject)
            .SetSerialized("playerSpine", spine).SetSerialized("playerLeftHand", hand).SetSerialized("offsetEquipped", Vector3.up)
            .SetSerialized("offsetArmed", Vector3.right).SetSerialized("equippedAnim", Clip(1)).SetSerialized("armedAnim", Clip(1))
            .SetSerialized("armedTimeAdjust", 0.5f);
        bow.SetParent(b.transform);
        b.gameObject.SetActive(true);
        Frames(1); Equal((spine, Vector3.up), (bow.parent.gameObject, bow.localPosition));
        b.ChangeBowTransform(true);
        Run(1.46f); Equal(spine, bow.parent.gameObject);
        Run(0.06f); Equal((hand, Vector3.right), (bow.parent.gameObject, bow.localPosition));
        b.ChangeBowTransform(false);
        Run(1.02f); Equal(spine, bow.parent.gameObject);
    }

    [Fact]
    public void FreeLook()
    {
        var cam = Make("Cam", typeof(CinemachineStateDrivenCamera), typeof(CinemachineFreeLook), typeof(CinemachineCollider), typeof(FreeLookInput));
        var fl = cam.GetComponent<CinemachineFreeLook>();
        cam.GetComponent<CinemachineStateDrivenCamera>().LiveChild = fl;
        var dead = new UnityEngine.Events.UnityEvent();
        dead.AddListener(() => fl = null);
        var f = cam.GetComponent<FreeLookInput>().SetSerialized("mouseSpeed", 10f).SetSerialized("gamepadStickSpeed", 3f).SetSerialized("onDeath", dead);
        cam.SetActive(true);
        Frames(1);
        Set(M.delta, new Vector2(2, -1)); Frames(1);
        Equal(-0.2f, fl.m_YAxis.m_InputAxisValue, 3);
        Set(M.delta, Vector2.zero); Set(G.rightStick, Vector2.right); Frames(1);
        Equal(3, fl.m_XAxis.m_InputAxisValue);
        Set(G.rightStick, Vector2.zero); f.CameraActionWhenDead(true);
        Set(M.delta, Vector2.one); Frames(1);
        Equal(0.06f, fl.m_XAxis.m_InputAxisValue, 3);
        True(fl.m_Orbits[0].m_Radius > 1.8f && !fl.GetComponent<CinemachineCollider>().enabled);
        Run(10); Null(fl);
    }
}
