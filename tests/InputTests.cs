using System.Linq;
using Cinemachine;
using TMPro;
using UnityAtoms;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.KeyCode;
using Ax = InputAxisType;

public class InputTests : Scene
{
    const string Mac = "Mac OS X 10.15.7", Wait = "Bitte gewünschte Taste drücken ...";
    readonly string[] Acts = { "Interact", "Jump", "Aim", "DrawWeapon", "Attack", "Dodge", "Sprint", "Sneak", "PauseGame", "OpenMap" };
    GameObject panel; BoolVariable paused; CinemachineBrain brain;

    KeyCodeContainer Keys(int i, Ax axis = 0) => Asset<KeyCodeContainer>(("keyboardKey", A + i),
        ("controllerKey", JoystickButton0 + i), ("controllerAxisUsed", axis != 0), ("controllerAxis", axis));
    KeyCodeContainer[] Set() => Enumerable.Range(0, 10).Select(i => Keys(i)).ToArray();
    string Field(int i) => char.ToLower(Acts[i][0]) + Acts[i][1..] + "Keys";
    bool Call(object o, string m) => (bool)o.GetType().GetMethod(m).Invoke(o, null);
    void Tap(KeyCode key) { Input.Press(key); Frames(1); Input.Release(key); }
    void Click(string b) => panel.transform.Find(b).GetComponent<Button>().OnPointerClick(null);
    string Text(string b) => panel.transform.Find(b).GetChild(0).GetComponent<TextMeshProUGUI>().text;

    PlayerInputProvider Provider(KeyCodeContainer[] keys)
    {
        var p = Make("Player", typeof(PlayerInputProvider)).GetComponent<PlayerInputProvider>();
        p.tag = "Player";
        for (var i = 0; i < 10; i++) p.SetSerialized(Field(i), keys[i]);
        p.gameObject.SetActive(true);
        return p;
    }

    GameObject MakeBtn(string name)
    {
        var b = Make(name, typeof(Button));
        Make("Text", typeof(TextMeshProUGUI)).transform.SetParent(b.transform);
        b.transform.SetParent(panel.transform);
        b.SetActive(true);
        return b;
    }

    InputMenu Menu()
    {
        var keys = Set();
        brain = Make("Cam", typeof(Camera), typeof(CinemachineBrain)).GetComponent<CinemachineBrain>();
        brain.tag = "MainCamera";
        brain.gameObject.SetActive(true);
        Provider(keys);
        (panel = Make("Panel")).SetActive(true);
        var menu = Make("Menu", typeof(InputMenu)).GetComponent<InputMenu>().SetSerialized("menuPanel", panel)
            .SetSerialized("pausedVariable", paused = Bool()).SetSerialized("quitButton", MakeBtn("quit"));
        foreach (var i in new[] { 0, 1, 4, 5, 6, 7, 8, 9 })
        {
            menu.SetSerialized(Field(i), keys[i]);
            foreach (var k in new[] { "keyboard", "controller" }) menu.SetSerialized(k + Acts[i] + "Button", MakeBtn(k + Acts[i]));
        }
        menu.gameObject.SetActive(true);
        Frames(1);
        return menu;
    }

    [Fact]
    public void PlayerKeysAndAxes()
    {
        var keys = Set();
        keys[4] = Keys(4, Ax.RightTrigger);
        var p = Provider(keys);
        foreach (var a in new[] { "LS_Horizontal", "Horizontal", "Vertical", "RS_Horizontal", "Mouse Y" }) Input.SetAxis(a, .5f);
        Assert.Equal(new Vector3(1, 0, .5f), p.WalkDirection());
        Assert.Equal(new Vector3(.5f, .5f, 0), p.CameraDirection());
        for (var i = 0; i < 10; i++)
        {
            Input.Press(A + i);
            Assert.True(Call(p, Acts[i]));
            Frames(1);
            Assert.Equal(i == 2 || i == 6, Call(p, Acts[i]));
        }
        Input.Release(E);
        Assert.True(p.AttackReleased());
        Input.SetAxis("Right_Trigger", .19f);
        Assert.False(p.Attack());
        Input.SetAxis("Right_Trigger", .2f);
        Assert.True(p.Attack() && p.AttackHold() && !p.Attack());
        Input.SetAxis("Right_Trigger", 0);
        Assert.True(p.AttackReleased());
    }

    [Fact]
    public void MacRoundTrip()
    {
        var keys = Set();
        keys[0] = Keys(0, Ax.DPadLeft);
        SystemInfo.operatingSystem = Mac;
        var p = Provider(keys);
        Input.Press(JoystickButton7); Input.Press(JoystickButton17);
        Input.SetAxis("RS_Horizontal_Mac", 1);
        Assert.True(p.Interact() && p.Jump() && p.CameraDirection().x == 1);
        p.gameObject.SetActive(false);
        for (var i = 0; i < 10; i++) Assert.Equal(JoystickButton0 + i, keys[i].controllerKey);
        Assert.True(keys[0].controllerAxisUsed);
        Assert.Equal("Left_Trigger", new InputAxis().GetAxisName(Ax.LeftTrigger));
    }

    [Theory]
    [InlineData(true, null, "NavigateUp", None, "Vertical", .2f)]
    [InlineData(false, null, "NavigateDown", None, "LS_Vertical", -.19f)]
    [InlineData(true, null, "NavigateLeft", None, "DPad_Left", -.2f)]
    [InlineData(false, Mac, "NavigateLeft", None, "DPad_Left", -.2f)]
    [InlineData(true, null, "NavigateDown", None, "DPad_Down", -.2f)]
    [InlineData(true, Mac, "NavigateRight", JoystickButton8)]
    [InlineData(true, null, "Confirm", Mouse0)]
    [InlineData(true, Mac, "ReturnToGame", JoystickButton9)]
    [InlineData(true, Mac, "TabRight", JoystickButton14)]
    public void UINavigation(bool on, string os, string method, KeyCode key, string axis = "", float value = 0)
    {
        if (os != null) SystemInfo.operatingSystem = os;
        var go = Make("UI", typeof(UIInputProvider));
        go.SetActive(true);
        Input.SetAxis(axis, value);
        Input.Press(key);
        Assert.Equal(on, Call(go.GetComponent<UIInputProvider>(), method));
    }

    [Fact]
    public void PauseAndResume()
    {
        Menu();
        Cursor.visible = false;
        Tap(I);
        Assert.True(panel.activeSelf && paused.Value && Cursor.visible && Time.timeScale == 0 && !brain.enabled);
        Click("quit");
        Assert.True(Application.quitRequested);
        Tap(JoystickButton8);
        Assert.False(panel.activeSelf || paused.Value || Cursor.visible || Time.timeScale == 0 || !brain.enabled);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Theory]
    [InlineData(null, K)]
    [InlineData(null, Mouse1)]
    [InlineData(null, JoystickButton2)]
    [InlineData(null, None, "RightTrigger", "Right_Trigger", 1)]
    [InlineData(null, None, "DPadDown", "DPad_Down", -1)]
    [InlineData(Mac, JoystickButton7)]
    [InlineData(Mac, None, Wait, "DPad_Down", -1)]
    public void Rebind(string os, KeyCode key, string label = null, string axis = "", float v = 0)
    {
        var b = (key is K or Mouse1 ? "keyboard" : "controller") + "Jump";
        if (os != null) SystemInfo.operatingSystem = os;
        Menu();
        Tap(I);
        Click(b);
        Event.Queue(new Event { type = key < Mouse0 ? EventType.KeyDown : EventType.MouseDown, keyCode = key, button = key - Mouse0 });
        Input.SetAxis(axis, v);
        Tap(key);
        Assert.Equal(label ?? key.ToString(), Text(b));
    }

    [Fact]
    public void DisableRemovesListeners()
    {
        Menu().enabled = false;
        panel.SetActive(true);
        Click("quit");
        Click("keyboardJump");
        Assert.False(Application.quitRequested || Text("keyboardJump") == Wait);
    }
}
