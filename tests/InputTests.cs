/*
 * Tests the player and UI input providers and the rebinding menu using simulated keys, axes and OS
 * strings. Bindings gives action i the keyboard key A+i and the controller key JoystickButton0+i.
 * Field turns an action name into its serialized field (Jump to jumpKeys), and Call invokes a
 * parameterless bool method by name. Menu assembles a camera brain, a player provider, an active
 * panel and device buttons, then runs one frame so the menu can set up.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using TMPro;
using UnityAtoms;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.KeyCode;

public class InputTests : Scene
{
    const string Mac = "Mac OS X 10.15.7", Wait = "Bitte gewünschte Taste drücken ...";
    /// <summary>
    /// Order matters: an action's index is its key's offset from A, so Attack is E and PauseGame is
    /// I.
    /// </summary>
    readonly string[] Acts = { "Interact", "Jump", "Aim", "DrawWeapon", "Attack", "Dodge", "Sprint", "Sneak", "PauseGame", "OpenMap" };
    GameObject panel; BoolVariable paused; CinemachineBrain brain;

    /// <summary>
    /// The axis default of 0 means no axis, so controllerAxisUsed is true only when an axis is
    /// given.
    /// </summary>
    KeyCodeContainer Keys(int i, InputAxisType axis = 0) => Asset<KeyCodeContainer>(("keyboardKey", A + i),
        ("controllerKey", JoystickButton0 + i), ("controllerAxisUsed", axis != 0), ("controllerAxis", axis));
    KeyCodeContainer[] Bindings() => Enumerable.Range(0, 10).Select(i => Keys(i)).ToArray();
    string Field(int i) => char.ToLower(Acts[i][0]) + Acts[i][1..] + "Keys";
    bool Call(object target, string method) => (bool)target.GetType().GetMethod(method).Invoke(target, null);
    /// <summary>
    /// Holds the key for exactly one frame before releasing it.
    /// </summary>
    void Tap(KeyCode key) { Input.Press(key); Frames(1); Input.Release(key); }
    void Click(string button) => panel.transform.Find(button).GetComponent<Button>().OnPointerClick(null);
    string Text(string button) => panel.transform.Find(button).GetChild(0).GetComponent<TextMeshProUGUI>().text;

    PlayerInputProvider Provider(KeyCodeContainer[] keys)
    {
        var provider = Obj<PlayerInputProvider>(Make("Player"), Enumerable.Range(0, 10).Select(i => (Field(i), (object)keys[i])).ToArray());
        provider.tag = "Player";
        return provider;
    }

    GameObject NewButton(string name)
    {
        var button = Make(name, typeof(Button));
        Make("Text", typeof(TextMeshProUGUI)).transform.SetParent(button.transform);
        button.transform.SetParent(panel.transform);
        button.SetActive(true);
        return button;
    }

    InputMenu Menu()
    {
        var keys = Bindings();
        brain = Obj<CinemachineBrain>(Make("Cam", typeof(Camera)));
        brain.tag = "MainCamera";
        Provider(keys);
        (panel = Make("Panel")).SetActive(true);
        var fields = new List<(string, object)> { ("menuPanel", panel), ("pausedVariable", paused = Bool()), ("quitButton", NewButton("quit")) };
        // Aim (2) and DrawWeapon (3) get no menu buttons.
        foreach (var i in new[] { 0, 1, 4, 5, 6, 7, 8, 9 })
        {
            fields.Add((Field(i), keys[i]));
            foreach (var device in new[] { "keyboard", "controller" }) fields.Add((device + Acts[i] + "Button", NewButton(device + Acts[i])));
        }
        var menu = Obj<InputMenu>(fields.ToArray());
        Frames(1);
        return menu;
    }

    [Fact]
    public void PlayerKeysAndAxes()
    {
        var keys = Bindings();
        keys[4] = Keys(4, InputAxisType.RightTrigger);
        var provider = Provider(keys);
        foreach (var axis in new[] { "LS_Horizontal", "Horizontal", "Vertical", "RS_Horizontal", "Mouse Y" }) Input.SetAxis(axis, .5f);
        // Horizontal and LS_Horizontal both at 0.5 give x 1, Vertical gives z 0.5, and the camera
        // reads RS_Horizontal and Mouse Y.
        Assert.Equal(new Vector3(1, 0, .5f), provider.WalkDirection());
        Assert.Equal(new Vector3(.5f, .5f, 0), provider.CameraDirection());
        for (var i = 0; i < 10; i++)
        {
            Input.Press(A + i);
            Assert.True(Call(provider, Acts[i]));
            Frames(1);
            // After a frame only Aim (2) and Sprint (6) still report true, because they count
            // while held.
            Assert.Equal(i == 2 || i == 6, Call(provider, Acts[i]));
        }
        Input.Release(E);
        Assert.True(provider.AttackReleased());
        // With Attack on RightTrigger, 0.19 does not count and 0.2 does. Attack is true only once
        // per pull, and AttackHold stays true while the trigger is down.
        Input.SetAxis("Right_Trigger", .19f);
        Assert.False(provider.Attack());
        Input.SetAxis("Right_Trigger", .2f);
        Assert.True(provider.Attack() && provider.AttackHold() && !provider.Attack());
        Input.SetAxis("Right_Trigger", 0);
        Assert.True(provider.AttackReleased());
    }

    [Fact]
    public void MacRoundTrip()
    {
        var keys = Bindings();
        keys[0] = Keys(0, InputAxisType.DPadLeft);
        keys[9] = Keys(15);
        SystemInfo.operatingSystem = Mac;
        var provider = Provider(keys);
        // On Mac, JoystickButton7, JoystickButton17 and RS_Horizontal_Mac must satisfy Interact,
        // Jump and camera x.
        Input.Press(JoystickButton7); Input.Press(JoystickButton17);
        Input.SetAxis("RS_Horizontal_Mac", 1);
        Assert.True(provider.Interact() && provider.Jump() && provider.CameraDirection().x == 1);
        provider.gameObject.SetActive(false);
        // Once the provider is disabled, each container again holds its configured controller key
        // and keeps its axis flag.
        for (var i = 0; i < 10; i++) Assert.Equal(i == 9 ? JoystickButton15 : JoystickButton0 + i, keys[i].controllerKey);
        Assert.True(keys[0].controllerAxisUsed);
        Assert.Equal("Left_Trigger", new InputAxis().GetAxisName(InputAxisType.LeftTrigger));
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
        var provider = Obj<UIInputProvider>();
        Input.SetAxis(axis, value);
        Input.Press(key);
        Assert.Equal(on, Call(provider, method));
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
    public void Rebind(string os, KeyCode key, string label = null, string axis = "", float value = 0)
    {
        var button = (key is K or Mouse1 ? "keyboard" : "controller") + "Jump";
        if (os != null) SystemInfo.operatingSystem = os;
        Menu();
        Tap(I);
        Click(button);
        // The MouseUp from the click that opened rebinding comes first, then the new input. key -
        // Mouse0 gives the mouse button index, for example 1 for Mouse1.
        Event.Queue(new Event { type = EventType.MouseUp });
        Event.Queue(new Event { type = key < Mouse0 ? EventType.KeyDown : EventType.MouseDown, keyCode = key, button = key - Mouse0 });
        Input.SetAxis(axis, value);
        Tap(key);
        // Axis bindings show the axis name. On Mac the DPad_Down axis is not accepted, so the
        // button keeps the Wait prompt.
        Assert.Equal(label ?? key.ToString(), Text(button));
    }

    [Fact]
    public void DisableRemovesListeners()
    {
        // With the menu disabled, its button listeners are gone, so neither quitting nor rebinding
        // reacts to clicks.
        Menu().enabled = false;
        panel.SetActive(true);
        Click("quit");
        Click("keyboardJump");
        Assert.False(Application.quitRequested || Text("keyboardJump") == Wait);
    }
}
