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
    static T Part<T>(GameObject parent = null, params (string, object)[] fields) where T : Component
    {
        var go = Make(typeof(T).Name, typeof(RectTransform), typeof(T));
        go.transform.SetParent(parent?.transform);
        foreach (var (f, v) in fields) go.GetComponent<T>().SetSerialized(f, v);
        go.SetActive(true);
        return go.GetComponent<T>();
    }

    static RectTransform Rect(Component c, float w, float h) =>
        (RectTransform)c.transform.SetSerialized("sizeDelta", new Vector2(w, h));

    [Fact]
    public void Notifications()
    {
        var note = Part<HudNotificationManager>();
        note.SetSerialized("rect", Rect(note, 300, 50)).SetSerialized("icon", Part<Image>(note.gameObject))
            .SetSerialized("text", Part<TextMeshProUGUI>(note.gameObject));
        var e = Asset<HudNotificationEvent>();
        var hud = Rect(Part<HudNotificationController>(null, ("Event", e), ("notificationPrefab", note.transform),
            ("notificationLifetime", 1f), ("positionOverLifetime", AnimationCurve.Linear(0, 0, 1, 1))), 400, 600);
        e.Raise(new HudNotification { text = "a\nb\nc" });
        Run(0.5f);
        e.Raise(new HudNotification { icon = new Sprite(), text = "hi" });
        RectTransform a = (RectTransform)hud.GetChild(0), b = (RectTransform)hud.GetChild(1);
        True(!a.GetComponentInChildren<Image>().enabled && b.GetComponentInChildren<Image>().enabled);
        Equal(new Vector2(200, 235.2f), a.anchoredPosition, (u, v) => (u - v).magnitude < 0.01f);
        Equal(new Vector2(0, 145.4f), b.anchoredPosition);
        Run(0.6f);
        True(hud.childCount == 1 && b.anchoredPosition.y is > 146 and < 270);
    }

    [Theory]
    [InlineData(HintType.Jump)]
    [InlineData(HintType.None)]
    public void Hints(HintType type)
    {
        var s = new Sprite[13];
        s[6] = new Sprite();
        var img = Part<Image>();
        var text = Part<TextMeshProUGUI>();
        img.color = text.color = new Color(1, 1, 1, 0.2f);
        var e = Asset<HintEvent>();
        e.RegisterListener(Part<HintController>(null, ("hintSprites", s), ("sprite", img), ("text", text),
            ("opacity", AnimationCurve.Linear(0, 1, 1, 0))));
        e.Raise(new HintInfo(type) { lifetime = 1 });
        Frames(1);
        True(text.text == type.ToString() && img.sprite == s[(int)type % 13] && img.enabled && text.enabled && img.color.a == 1);
        Run(1.48f);
        Equal(0.5f, text.color.a, 2);
        Run(0.6f);
        False(img.enabled || text.enabled);
    }

    [Theory]
    [InlineData(true, true)]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void Compass(bool player, bool camera)
    {
        var cam = Make("Cam");
        cam.transform.rotation = Quaternion.Euler(30, 90, 0);
        RectTransform north = Part<RectTransform>(), quest = Part<RectTransform>();
        Part<CompassDirection>(null, ("questTarget", quest), ("directionTarget", north),
            ("player", Asset<GameObjectVariable>(("value", player ? Make("P") : null))),
            ("mainCamera", Asset<GameObjectVariable>(("value", camera ? cam : null))),
            ("currentQuest", Asset<Vector3Variable>(("value", new Vector3(0, 3, 10)))));
        Frames(1);
        var turn = player && camera ? 90 : 0;
        True(north.rotation == Quaternion.AngleAxis(turn, Vector3.back) && quest.rotation == Quaternion.AngleAxis(-turn, Vector3.back));
    }

    [Theory]
    [InlineData(100, 0f)]
    [InlineData(50, 0.6f)]
    public void HealthFeedback(int health, float weight)
    {
        var vol = Part<Volume>();
        Part<HealthFeedback>(null, ("maxPlayerHealth", Int(100)), ("volume", vol),
            ("offset", new AnimationCurve(new Keyframe(0, 0.1f)))).CurrentHealth = health;
        Frames(1);
        Equal(weight, vol.weight, 4);
    }

    [Fact]
    public void AlphaEases()
    {
        var e = Asset<FloatEvent>();
        var img = Part<Image>();
        Part<ColorAlphaFloatListener>(null, ("health01ChangedEvent", e), ("image", img));
        e.Raise(0.25f);
        Frames(1, 0.5f);
        Equal(0.875f, img.color.a, 3);
        Run(20f);
        Equal(0.75f, img.color.a, 3);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void VolumeWeight(bool destroy)
    {
        var done = 0;
        var end = new UnityEvent();
        end.AddListener(() => done++);
        var vol = Part<Volume>();
        var c = Part<AnimateVolumeWeight>(null, ("volume", vol), ("weight", AnimationCurve.Linear(0, 0, 1, 1)),
            ("destroyGameObjectWhenFinsished", destroy), ("onFinished", end));
        Run(0.5f);
        InRange(vol.weight, 0.42f, 0.49f);
        Run(1f);
        True(done == 1 && destroy == (c == null));
    }

    [Fact]
    public void Credits()
    {
        var canvas = Make("Credits");
        Transform a = Part<RectTransform>(canvas), b = Part<RectTransform>(canvas);
        b.localPosition = a.localPosition = new Vector3(1920, 7, 0);
        var menu = Part<MainMenu>(null, ("creditsCanvas", canvas));
        menu.HandleCredits();
        Run(1f);
        True(a.localPosition == new Vector3(400, 7, 0) && b.localPosition.x == 400);
        menu.HandleCredits();
        Run(1f);
        True(a.localPosition.x == 1920 && b.localPosition.x == 1920);
    }

    [Fact]
    public void ButtonHighlight()
    {
        var es = Part<EventSystem>();
        var go = Part<ButtonHighlightFix>().gameObject;
        var button = go.AddComponent<Button>();
        var menu = Part<EventTrigger>();
        menu.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.Select });
        menu.triggers[0].callback.AddListener(_ => es.SetPointerOver(go));
        es.SetPointerOver(go);
        Same(go, es.currentSelectedGameObject);
        es.SetSelectedGameObject(menu.gameObject);
        Equal(Selectable.SelectionState.Normal, button.currentSelectionState);
        es.SetPointerOver(null);
        es.SetSelectedGameObject(null);
        es.SetSelectedGameObject(menu.gameObject);
        True(es.currentSelectedGameObject == menu.gameObject && !Debug.logs.Exists(l => l.StartsWith("Error")));
    }

    [Fact]
    public void ProxyAndCursor()
    {
        Cursor.visible = false;
        var es = Part<EventSystem>();
        var proxy = es.gameObject.AddComponent<EventSystemProxy>();
        es.gameObject.AddComponent<EnableCursorOnAwake>();
        proxy.sendNavigationEvents = false;
        proxy.SetSelectedGameObject(es.gameObject);
        True(Cursor.visible && !es.sendNavigationEvents && proxy.currentSelectedGameObject == es.gameObject);
    }
}
