using System.Linq;
using System.Reflection;
using Scripts.Questing;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static TMPro.FontStyles;

public class MenuTests : Scene
{
    static T Obj<T>(params (string, object)[] fs) where T : Component
    {
        var c = Make("o", typeof(T)).GetComponent<T>();
        foreach (var (f, v) in fs) c.SetSerialized(f, v);
        c.gameObject.SetActive(true);
        return c;
    }
    static QuestJournal Journal() { var j = Obj<QuestJournal>(); j.gameObject.name = "QuestJournal"; return j; }
    static Quest Q(string name, params Goal[] goals) { var q = Asset<Quest>(("goals", goals.ToList()), ("description", name)); q.name = name; return q; }
    static Goal G(GoalTarget t, bool opt = false) => new Goal { title = "g", target = t, optional = opt };
    static GoalTarget Gt() => Asset<GoalTarget>();
    static Collider Body(string tag) { var c = Obj<CapsuleCollider>(); c.tag = tag; c.gameObject.AddComponent<UIInputProvider>(); return c; }

    [Fact]
    public void DiaryPickUpShowsAndCloses()
    {
        var player = Body("Player");
        var (j, t) = (Journal(), Gt());
        j.AddQuest(Q("Q", G(t)));
        var diary = Asset<Diary>(("Added", Asset<DiaryEntryEvent>()));
        var (open, paused) = (Bool(), Bool(true));
        var text = Obj<TextMeshProUGUI>();
        var ui = Obj<DiaryUiManager>(("diaryOpen", open), ("canvas", text.gameObject), ("onDiaryAddEvent", diary.Added), ("diary", diary));
        Obj<UpdateLoopDiaryHelper>(("diaryManager", ui), ("isPaused", paused));
        var page = Obj<DiaryPickUp>(("diaryentry", Asset<DiaryEntry>(("textOfEntry", "Dear"))), ("diary", diary), ("goalTarget", t));
        var e = InputSystem.AddDevice<Keyboard>().eKey;
        foreach (var who in new[] { Body("Rock"), player })
        {
            Assert.Equal(0, diary.Count);
            page.SendMessage("OnTriggerEnter", who);
            InputSystem.Press(e); InputSystem.Release(e); Frames(1);
        }
        Assert.Equal((1, "Dear", 1, true, true), (diary.Count, text.text, j.CompletedQuest().Count, page == null, open.Value));
        Input.Press(KeyCode.Mouse0); Frames(1);
        Assert.False(open.Value || paused.Value || text.gameObject.activeSelf);
        Object.Destroy(ui); Frames(1);
        Assert.Equal(0, diary.Count);
    }

    InventoryController ic;
    EventSystem es;
    QuestJournal qj;
    InventorySlot[] s;
    object F(string n) => typeof(InventoryController).GetField(n, (BindingFlags)52).GetValue(ic);
    GameObject U(string n) => (GameObject)F(n);
    GameObject[] A(string n) => (GameObject[])F(n);
    static TextMeshProUGUI T(GameObject g) => g.GetComponent<TextMeshProUGUI>();
    string X(string n) => T(U(n)).text;
    bool On(string n) => U(n).activeSelf;
    string Pg(string p) => X(p + "PageCount") + On(p + "PageUp") + On(p + "PageDown");
    GameObject Sel => es.currentSelectedGameObject;
    BaseEventData Pick(GameObject g) { es.SetSelectedGameObject(g); return new BaseEventData(es); }
    static Item It(int i) => Asset<Item>(("itemName", "I" + i), ("description", "D" + i), ("sprite", new Sprite()), ("effects", new[] { "", "", "", "e" + i }));

    void Menu()
    {
        (es, qj) = (Obj<EventSystem>(), Journal());
        ic = Make("Menu", typeof(EventSystemProxy), typeof(InventoryController)).GetComponent<InventoryController>();
        foreach (var f in typeof(InventoryController).GetFields((BindingFlags)52))
        {
            var t = f.FieldType;
            GameObject Ui() => Make("u", typeof(TextMeshProUGUI), typeof(QuestSlot), typeof(DiarySlot));
            if (t == typeof(GameObject)) f.SetValue(ic, Ui());
            if (t == typeof(GameObject[])) f.SetValue(ic, Enumerable.Range(0, f.Name[0] switch { 'g' => 10, 'q' => 20, 'd' => 18, _ => 4 }).Select(i => Ui()).ToArray());
            if (t == typeof(Inventory) || t == typeof(Diary)) f.SetValue(ic, ScriptableObject.CreateInstance(t));
        }
        U("itemSprite").AddComponent<Image>();
        s = Enumerable.Range(0, 16).Select(i => Obj<InventorySlot>(("icon", Obj<Image>()), ("amountText", Obj<TextMeshProUGUI>()))).ToArray();
        ic.SetSerialized("slots", s).SetSerialized("eventProxy", ic.GetComponent<EventSystemProxy>());
        ic.gameObject.SetActive(true); Frames(1);
    }

    [Fact]
    public void InventoryPages()
    {
        Menu();
        for (var i = 0; i < 20; i++) ((Inventory)F("foodInventory")).AddItem(It(i), 1);
        Pick(U("food")); ic.ActivateNBoxView();
        Assert.Equal(("I15", "Seite 1 von 2FalseTrue"), (s[15].Item.ItemName, Pg("inventory")));
        ic.PageDownInventory();
        Assert.Equal(("I19", true, "Seite 2 von 2TrueFalse"), (s[3].Item.ItemName, s[4].IsEmpty, Pg("inventory")));
        ic.PageUpInventory();
        Assert.Equal(("I4", "Seite 1 von 2FalseTrue"), (s[4].Item.ItemName, Pg("inventory")));
        Pick(s[2].gameObject); ic.SelectItemBoxOrSubmit();
        Assert.Equal(("I2", "D2", "e2", true, s[2].Item.Sprite), (X("itemNameText"), X("itemDescriptionText"), T(A("itemEffectTexts")[3]).text, On("infoContainer"), U("itemSprite").GetComponent<Image>().sprite));
        Pick(U("equipment")); ic.LoadInventoryView();
        Pick(s[2].gameObject); ic.SelectItemBoxOrSubmit();
        Assert.False(On("infoContainer") || s.Any(x => !x.IsEmpty));
    }

    [Fact]
    public void DiaryList()
    {
        Menu();
        ic.OnSubmitDiaryView(); Assert.Null(Sel);
        for (var i = 0; i < 20; i++) ((Diary)F("diaryList")).Add(Asset<DiaryEntry>("letterName header date subject textOfEntry".Split().Select(f => (f, (object)(f[0] + "" + i))).ToArray()));
        ic.OnSubmitDiaryView();
        Assert.Equal((U("diaryCell"), "h0d0s0t0"), (Sel, string.Concat("Header Date Subject EntryText".Split().Select(n => X("diary" + n)))));
        var c = A("diaryCellArray"); ic.LoadDiaryEntryListView();
        Assert.Equal(("l17", "Seite 1 von 2FalseTrue"), (T(c[17]).text, Pg("diary")));
        ic.DiaryListPageDown();
        Assert.Equal(("l19", false, "Seite 2 von 2TrueFalse"), (T(c[1]).text, c[2].activeSelf, Pg("diary")));
        ic.SelectEntry(new BaseEventData(es));
        Assert.Equal((Bold, "h18"), (T(c[0]).fontStyle, X("diaryHeader")));
        ic.DiaryListPageUp();
        Assert.Equal(("l2", "Seite 1 von 2FalseTrue", c[17]), (T(c[2]).text, Pg("diary"), Sel));
    }

    [Fact]
    public void QuestsGivenDoneAndListed()
    {
        Menu();
        GameObject[] c = A("questEntryCells"), g = A("goalCells");
        GoalTarget a = Gt(), b = Gt();
        var q = Q("Hunt", G(a), G(b), G(null, true));
        var p = Body("Player");
        Obj<GiveQuestOnTriggerEnter>(("questGiver", Obj<QuestGiver>(("quests", Enumerable.Range(0, 20).Select(i => Q("F" + i)).Prepend(q).ToArray())))).SendMessage("OnTriggerEnter", p);
        ic.LoadActiveQuestList();
        Assert.Equal(("Hunt", q, "F18"), (T(c[0]).text, c[0].GetComponent<QuestSlot>().MQuest, T(c[19]).text));
        foreach (var t in new[] { Gt(), a }) Obj<ProgressGoalOnTriggerEnter>(("goalTarget", t)).SendMessage("OnTriggerEnter", p);
        ic.LoadQuestDetails(Pick(c[0]));
        Assert.Equal(("Hunt", "+ g", false, 21), (X("questDescription"), T(g[2]).text, g[3].activeSelf, qj.ActiveQuests().Count));
        Assert.Equal(new[] { Strikethrough, Bold, Bold }, g.Take(3).Select(x => T(x).fontStyle));
        ic.UnloadQuestDetails(Pick(c[0])); ic.DeactivateQuestListCells();
        Assert.False(On("questDescription") || g[0].activeSelf || c[0].activeSelf || c[0].GetComponent<QuestSlot>().MQuest != null);
        b.TargetProgress();
        ic.LoadFinishedQuestList(); ic.LoadQuestDetails(Pick(c[0]));
        Assert.Equal((q, 20, false), (qj.CompletedQuest().Single(), qj.ActiveQuests().Count, c[1].activeSelf));
        Assert.Equal(new[] { Strikethrough, Strikethrough, Italic }, g.Take(3).Select(x => T(x).fontStyle));
    }

    [Fact]
    public void RememberedStateAndCancel()
    {
        Menu();
        var food = (Inventory)F("foodInventory"); food.AddItem(It(0), 1);
        Pick(U("food")); ic.ActivateNBoxView();
        Pick(s[0].gameObject); ic.updateRememberedState(false);
        var (n, e) = (0, new EventTrigger.Entry { eventID = EventTriggerType.Select });
        e.callback.AddListener(x => n++);
        s[0].gameObject.AddComponent<EventTrigger>().triggers.Add(e);
        food.AddItem(It(1), 1); ic.LoadRememberedState(true);
        Assert.Equal((s[0].gameObject, 1, "I1"), (Sel, n, s[1].Item.ItemName));
        Pick(U("surroundings")); ic.ActivateOffsetBoxView();
        Assert.Same(U("inventoryBoxesOffset"), Sel);
        var d = new BaseEventData(es);
        ic.CancelBoxView(d);
        Assert.Same(U("surroundings"), Sel);
        ic.CancelJournalView(d);
        Assert.Same(U("journal"), Sel);
        ic.highlightText(d);
        Assert.Equal(Bold | Italic, T(Sel).fontStyle);
    }
}
