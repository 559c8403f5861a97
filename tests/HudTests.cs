/*
 * Tests HUD widgets by building components with Obj, Make and Set, then raising an event asset or
 * setting a value. Time is advanced with Run or Frames, imported statically from Engine, and
 * positions, colors, weights or selection are asserted. UiObject and Rect create RectTransform
 * objects of known size, so layout results can be checked as exact numbers.
 */
using TMPro;
using UI;
using UI.Hints;
using UnityAtoms;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Utilities;
using Xunit;
using static UnityEngine.Engine;
using static Xunit.Assert;

public class HudTests : Scene
{
    static GameObject UiObject(Component parent = null)
    {
        var ui = Make("UI", typeof(RectTransform));
        ui.transform.SetParent(parent?.transform);
        return ui;
    }

    /// <summary>
    /// Sets sizeDelta through the serialized field and casts the returned transform, so the helper
    /// can be used inline.
    /// </summary>
    static RectTransform Rect(Component ui, float width, float height) =>
        (RectTransform)ui.transform.SetSerialized("sizeDelta", new Vector2(width, height));

    [Fact]
    public void Notifications()
    {
        var note = Obj<HudNotificationManager>(UiObject());
        // A 300×50 notification with icon and text children serves as the template the controller
        // clones.
        Set(note, ("rect", Rect(note, 300, 50)), ("icon", Obj<Image>(UiObject(note))), ("text", Obj<TextMeshProUGUI>(UiObject(note))));
        var notices = Asset<HudNotificationEvent>();
        var hud = Rect(Obj<HudNotificationController>(UiObject(), ("Event", notices), ("notificationPrefab", note.transform),
            ("notificationLifetime", 1f), ("positionOverLifetime", AnimationCurve.Linear(0, 0, 1, 1))), 400, 600);
        notices.Raise(new HudNotification { text = "a\nb\nc" });
        Run(0.5f);
        notices.Raise(new HudNotification { icon = new Sprite(), text = "hi" });
        // The first notice has no icon and three text lines, and its icon stays disabled. Half way
        // through its 1 s lifetime it sits at (200, 235.2), while the new one sits at (0, 145.4).
        RectTransform first = (RectTransform)hud.GetChild(0), second = (RectTransform)hud.GetChild(1);
        True(!first.GetComponentInChildren<Image>().enabled && second.GetComponentInChildren<Image>().enabled);
        Equal(new Vector2(200, 235.2f), first.anchoredPosition, (u, v) => (u - v).magnitude < 0.01f);
        Equal(new Vector2(0, 145.4f), second.anchoredPosition);
        Run(0.6f);
        // By 1.1 s the first notice has expired and been removed, and the second has risen along
        // the linear position curve.
        True(hud.childCount == 1 && second.anchoredPosition.y is > 146 and < 270);
    }

    [Theory]
    [InlineData(HintType.Jump)]
    [InlineData(HintType.None)]
    public void Hints(HintType type)
    {
        // Only slot 6 is filled, and the controller is expected to index by (int)type % 13, so
        // each case compares against whatever that slot holds.
        var sprites = new Sprite[13];
        sprites[6] = new Sprite();
        var image = Obj<Image>();
        var text = Obj<TextMeshProUGUI>();
        // Starting at alpha 0.2 shows that raising a hint resets both alphas to 1.
        image.color = text.color = new Color(1, 1, 1, 0.2f);
        var hints = Asset<HintEvent>();
        Obj<HintController>(("Event", hints), ("hintSprites", sprites), ("sprite", image), ("text", text),
            ("opacity", AnimationCurve.Linear(0, 1, 1, 0)));
        hints.Raise(new HintInfo(type) { lifetime = 1 });
        Frames(1);
        True(text.text == type.ToString() && image.sprite == sprites[(int)type % 13] && image.enabled && text.enabled && image.color.a == 1);
        // About 1.5 s in, the text alpha is 0.5 to two decimals. By about 2.1 s both the image and
        // the text are disabled.
        Run(1.48f);
        Equal(0.5f, text.color.a, 2);
        Run(0.6f);
        False(image.enabled || text.enabled);
    }

    [Theory]
    [InlineData(true, true)]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void Compass(bool player, bool camera)
    {
        var cam = Make("Cam");
        cam.transform.rotation = Quaternion.Euler(30, 90, 0);
        RectTransform north = Obj<RectTransform>(), quest = Obj<RectTransform>();
        Obj<CompassDirection>(("questTarget", quest), ("directionTarget", north),
            ("player", Asset<GameObjectVariable>(("value", player ? Make("P") : null))),
            ("mainCamera", Asset<GameObjectVariable>(("value", camera ? cam : null))),
            ("currentQuest", Asset<Vector3Variable>(("value", new Vector3(0, 3, 10)))));
        Frames(1);
        // Only with both a player and a camera does the 90° yaw turn north by 90° about
        // Vector3.back and the quest marker by the opposite angle. Otherwise both stay unrotated.
        var turn = player && camera ? 90 : 0;
        True(north.rotation == Quaternion.AngleAxis(turn, Vector3.back) && quest.rotation == Quaternion.AngleAxis(-turn, Vector3.back));
    }

    [Theory]
    [InlineData(100, 0f)]
    [InlineData(50, 0.6f)]
    public void HealthFeedback(int health, float weight)
    {
        var volume = Obj<Volume>();
        // The offset curve has a single key, so it returns 0.1 everywhere.
        Obj<HealthFeedback>(("maxPlayerHealth", Int(100)), ("volume", volume),
            ("offset", new AnimationCurve(new Keyframe(0, 0.1f)))).CurrentHealth = health;
        Run(1);
        Equal(weight, volume.weight, 4);
    }

    [Fact]
    public void AlphaEases()
    {
        var health = Asset<FloatEvent>();
        var image = Obj<Image>();
        Obj<ColorAlphaFloatListener>(("health01ChangedEvent", health), ("image", image));
        health.Raise(0.25f);
        // One 0.5 s frame after raising 0.25, alpha is 0.875, halfway from 1 to 0.75. After 20 s
        // it settles at 0.75.
        Frames(1, 0.5f);
        Equal(0.875f, image.color.a, 3);
        Run(20f);
        Equal(0.75f, image.color.a, 3);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void VolumeWeight(bool destroy)
    {
        var done = 0;
        var end = new UnityEvent();
        end.AddListener(() => done++);
        var volume = Obj<Volume>();
        var animate = Obj<AnimateVolumeWeight>(("volume", volume), ("weight", AnimationCurve.Linear(0, 0, 1, 1)),
            ("destroyGameObjectWhenFinsished", destroy), ("onFinished", end));
        Run(0.5f);
        // On a linear 0-to-1 curve, weight is between 0.42 and 0.49 at half a second.
        InRange(volume.weight, 0.42f, 0.49f);
        Run(1f);
        // onFinished fires exactly once, and the component is destroyed only when the destroy flag
        // is set.
        True(done == 1 && destroy == (animate == null));
    }

    [Fact]
    public void Credits()
    {
        var canvas = Make("Credits");
        Transform first = Obj<RectTransform>(), second = Obj<RectTransform>();
        first.SetParent(canvas.transform);
        second.SetParent(canvas.transform);
        second.localPosition = first.localPosition = new Vector3(1920, 7, 0);
        var menu = Obj<MainMenu>(("creditsCanvas", canvas));
        // The first call slides the credits from x 1920 to 400 within 1 s, keeping y at 7. The
        // second slides them back.
        menu.HandleCredits();
        Run(1f);
        True(first.localPosition == new Vector3(400, 7, 0) && second.localPosition.x == 400);
        menu.HandleCredits();
        Run(1f);
        True(first.localPosition.x == 1920 && second.localPosition.x == 1920);
    }

    [Fact]
    public void ButtonHighlight()
    {
        var events = Obj<EventSystem>();
        var fix = Obj<ButtonHighlightFix>().gameObject;
        var button = fix.AddComponent<Button>();
        var menu = Obj<EventTrigger>();
        menu.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.Select });
        menu.triggers[0].callback.AddListener(_ => events.SetPointerOver(fix));
        // Hovering the fixed button selects it. Selecting another object returns the button to
        // Normal, so it no longer looks highlighted.
        events.SetPointerOver(fix);
        Same(fix, events.currentSelectedGameObject);
        events.SetSelectedGameObject(menu.gameObject);
        Equal(Selectable.SelectionState.Normal, button.currentSelectionState);
        events.SetPointerOver(null);
        events.SetSelectedGameObject(null);
        // The menu's Select trigger re-hovers the button. Selecting the menu must still leave it
        // selected and log no error.
        events.SetSelectedGameObject(menu.gameObject);
        True(events.currentSelectedGameObject == menu.gameObject && !Debug.logs.Exists(log => log.StartsWith("Error")));
    }

    [Fact]
    public void ProxyAndCursor()
    {
        Cursor.visible = false;
        var events = Obj<EventSystem>();
        var proxy = events.gameObject.AddComponent<EventSystemProxy>();
        events.gameObject.AddComponent<EnableCursorOnAwake>();
        proxy.sendNavigationEvents = false;
        proxy.SetSelectedGameObject(events.gameObject);
        // The proxy passes sendNavigationEvents and selection on to the EventSystem, and
        // EnableCursorOnAwake makes the cursor visible again.
        True(Cursor.visible && !events.sendNavigationEvents && proxy.currentSelectedGameObject == events.gameObject);
    }
}
