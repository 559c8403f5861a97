/*
 * Drives the diary pick-up and the menu controller's inventory pages, diary list, quest journal
 * and remembered selection, checking labels, visibility, selection and font styles. Menu builds an
 * InventoryController and fills its GameObject and GameObject array fields by reflection with
 * generic parts. The tests then reach those parts by field name through Field, Part and Parts.
 * Pages reads paging as one string, the page label followed by the visibility of the up and down
 * arrows. Before most controller calls, Pick makes the part being acted on the event system's
 * current selection.
 */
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
    /// <summary>
    /// The name serves as both the quest's description and its object name.
    /// </summary>
    static Quest Quest(string name, params Goal[] goals) { var quest = Asset<Quest>(("goals", goals.ToList()), ("description", name)); quest.name = name; return quest; }
    static Goal Goal(GoalTarget target, bool optional = false) => new Goal { title = "g", target = target, optional = optional };
    static GoalTarget Target() => Asset<GoalTarget>();
    static Collider Body(string tag) { var body = Obj<CapsuleCollider>(); body.tag = tag; body.gameObject.AddComponent<UIInputProvider>(); return body; }

    [Fact]
    public void DiaryPickUpShowsAndCloses()
    {
        var player = Body("Player");
        var (journal, target) = (Obj<QuestJournal>(), Target());
        journal.AddQuest(Quest("Q", Goal(target)));
        var diary = Asset<Diary>(("Added", Asset<DiaryEntryEvent>()));
        var (open, paused) = (Bool(), Bool(true));
        var text = Obj<TextMeshProUGUI>();
        var ui = Obj<DiaryUiManager>(("diaryOpen", open), ("canvas", text.gameObject), ("onDiaryAddEvent", diary.Added), ("diary", diary));
        Obj<UpdateLoopDiaryHelper>(("diaryManager", ui), ("isPaused", paused));
        var page = Obj<DiaryPickUp>(("diaryentry", Asset<DiaryEntry>(("textOfEntry", "Dear"))), ("diary", diary), ("goalTarget", target));
        var eKey = InputSystem.AddDevice<Keyboard>().eKey;
        // The rock goes first, and the count check at the top of the next pass shows its press
        // added nothing.
        foreach (var who in new[] { Body("Rock"), player })
        {
            Assert.Equal(0, diary.Count);
            page.SendMessage("OnTriggerEnter", who);
            InputSystem.Press(eKey); InputSystem.Release(eKey); Frames(1);
        }
        // Only the player's press counts. It adds one entry and shows its text, completes the
        // quest whose goal targets the page, destroys the page and flags the diary open.
        Assert.Equal((1, "Dear", 1, true, true), (diary.Count, text.text, journal.CompletedQuest().Count, page == null, open.Value));
        Input.Press(KeyCode.Mouse0); Frames(1);
        // A left click closes the diary, clearing the open and paused flags and hiding the canvas.
        Assert.False(open.Value || paused.Value || text.gameObject.activeSelf);
        Object.Destroy(ui); Frames(1);
        // Destroying the UI manager empties the diary.
        Assert.Equal(0, diary.Count);
    }

    InventoryController menu;
    EventSystem events;
    QuestJournal journal;
    InventorySlot[] slots;
    /// <summary>
    /// Reads a controller field by name, with the same binding flags Menu uses to fill the fields.
    /// </summary>
    object Field(string name) => typeof(InventoryController).GetField(name, (BindingFlags)52).GetValue(menu);
    GameObject Part(string name) => (GameObject)Field(name);
    GameObject[] Parts(string name) => (GameObject[])Field(name);
    static TextMeshProUGUI Text(GameObject part) => part.GetComponent<TextMeshProUGUI>();
    string Label(string name) => Text(Part(name)).text;
    bool Shown(string name) => Part(name).activeSelf;
    /// <summary>
    /// For example "Seite 1 von 2FalseTrue" is the page-1-of-2 label with the up arrow hidden and
    /// the down arrow shown.
    /// </summary>
    string Pages(string list) => Label(list + "PageCount") + Shown(list + "PageUp") + Shown(list + "PageDown");
    GameObject Selected => events.currentSelectedGameObject;
    /// <summary>
    /// Makes the part the current selection and returns event data for the controller methods that
    /// take it.
    /// </summary>
    BaseEventData Pick(GameObject part) { events.SetSelectedGameObject(part); return new BaseEventData(events); }
    /// <summary>
    /// Only the fourth effect text is filled, matching the fourth of the four effect text parts
    /// Menu creates.
    /// </summary>
    static Item Item(int i) => Asset<Item>(("itemName", "I" + i), ("description", "D" + i), ("sprite", new Sprite()), ("effects", new[] { "", "", "", "e" + i }));

    void Menu()
    {
        (events, journal) = (Obj<EventSystem>(), Obj<QuestJournal>());
        menu = Make("Menu", typeof(EventSystemProxy), typeof(InventoryController)).GetComponent<InventoryController>();
        foreach (var field in typeof(InventoryController).GetFields((BindingFlags)52))
        {
            var type = field.FieldType;
            // Every part carries a text, a QuestSlot and a DiarySlot, so it can serve in any list
            // or label.
            GameObject NewPart() => Make("u", typeof(TextMeshProUGUI), typeof(QuestSlot), typeof(DiarySlot));
            if (type == typeof(GameObject)) field.SetValue(menu, NewPart());
            // Array length goes by the field name's first letter: 10 goal cells, 20 quest cells,
            // 18 diary cells and 4 for any other array, such as the item effect texts. These
            // lengths set the page sizes seen below.
            if (type == typeof(GameObject[])) field.SetValue(menu, Enumerable.Range(0, field.Name[0] switch { 'g' => 10, 'q' => 20, 'd' => 18, _ => 4 }).Select(i => NewPart()).ToArray());
            // Each inventory and diary field gets its own new asset.
            if (type == typeof(Inventory) || type == typeof(Diary)) field.SetValue(menu, ScriptableObject.CreateInstance(type));
        }
        Part("itemSprite").AddComponent<Image>();
        // Sixteen slots make one inventory page, so 20 items take two pages.
        slots = Enumerable.Range(0, 16).Select(i => Obj<InventorySlot>(("icon", Obj<Image>()), ("amountText", Obj<TextMeshProUGUI>()))).ToArray();
        // The menu is activated only after slots and proxy are set, and the frame then lets the
        // controller start.
        Set(menu, ("slots", slots), ("eventProxy", menu.GetComponent<EventSystemProxy>())).gameObject.SetActive(true);
        Frames(1);
    }

    [Fact]
    public void InventoryPages()
    {
        Menu();
        for (var i = 0; i < 20; i++) ((Inventory)Field("foodInventory")).AddItem(Item(i), 1);
        Pick(Part("food")); menu.ActivateNBoxView();
        Assert.Equal(("I15", "Seite 1 von 2FalseTrue"), (slots[15].Item.ItemName, Pages("inventory")));
        menu.PageDownInventory();
        // Page 2 holds the remaining 4 items, I16 to I19, in slots 0 to 3, and slot 4 is empty.
        Assert.Equal(("I19", true, "Seite 2 von 2TrueFalse"), (slots[3].Item.ItemName, slots[4].IsEmpty, Pages("inventory")));
        menu.PageUpInventory();
        Assert.Equal(("I4", "Seite 1 von 2FalseTrue"), (slots[4].Item.ItemName, Pages("inventory")));
        Pick(slots[2].gameObject); menu.SelectItemBoxOrSubmit();
        // Submitting on slot 2 fills the info panel from item I2.
        Assert.Equal(("I2", "D2", "e2", true, slots[2].Item.Sprite), (Label("itemNameText"), Label("itemDescriptionText"), Text(Parts("itemEffectTexts")[3]).text, Shown("infoContainer"), Part("itemSprite").GetComponent<Image>().sprite));
        Pick(Part("equipment")); menu.LoadInventoryView();
        Pick(slots[2].gameObject); menu.SelectItemBoxOrSubmit();
        // The empty equipment inventory leaves every slot empty, and submitting on one shows no
        // info.
        Assert.False(Shown("infoContainer") || slots.Any(slot => !slot.IsEmpty));
        for (var i = 0; i < 3; i++) ((Inventory)Field("equipmentInventory")).AddItem(Item(i), 1);
        // Leaving the food view on page 2 does not carry over, because the equipment view opens on
        // page 1.
        Pick(Part("food")); menu.ActivateNBoxView(); menu.PageDownInventory(); menu.CancelBoxView(null);
        Pick(Part("equipment")); menu.ActivateNBoxView();
        Assert.Equal(("I2", true, "Seite 1 von 1FalseFalse"), (slots[2].Item.ItemName, slots[3].IsEmpty, Pages("inventory")));
        for (var i = 3; i < 16; i++) ((Inventory)Field("equipmentInventory")).AddItem(Item(i), 1);
        Pick(Part("equipment")); menu.ActivateNBoxView();
        // Sixteen items fit exactly on one page, so neither arrow appears.
        Assert.Equal(("I15", "Seite 1 von 1FalseFalse"), (slots[15].Item.ItemName, Pages("inventory")));
    }

    [Fact]
    public void DiaryList()
    {
        Menu();
        // With no entries the diary view selects nothing.
        menu.OnSubmitDiaryView(); Assert.Null(Selected);
        // Each entry field is set to its first letter plus the index, so entry 0 has header "h0"
        // and text "t0".
        for (var i = 0; i < 20; i++) ((Diary)Field("diaryList")).Add(Asset<DiaryEntry>("letterName header date subject textOfEntry".Split().Select(field => (field, (object)(field[0] + "" + i))).ToArray()));
        menu.OnSubmitDiaryView();
        // The detail view opens on entry 0 with the single diary cell selected.
        Assert.Equal((Part("diaryCell"), "h0d0s0t0"), (Selected, string.Concat("Header Date Subject EntryText".Split().Select(name => Label("diary" + name)))));
        var cells = Parts("diaryCellArray"); menu.LoadDiaryEntryListView();
        Assert.Equal(("l17", "Seite 1 von 2FalseTrue"), (Text(cells[17]).text, Pages("diary")));
        menu.DiaryListPageDown();
        // With 18 cells per page, page 2 holds entries 18 and 19 in cells 0 and 1, and cell 2 is
        // hidden.
        Assert.Equal(("l19", false, "Seite 2 von 2TrueFalse"), (Text(cells[1]).text, cells[2].activeSelf, Pages("diary")));
        menu.SelectEntry(new BaseEventData(events));
        // Selecting here bolds cell 0 and shows entry 18, the first on page 2.
        Assert.Equal((Bold, "h18"), (Text(cells[0]).fontStyle, Label("diaryHeader")));
        menu.DiaryListPageUp();
        // Back on page 1, the selection moves to cell 17, the last cell.
        Assert.Equal(("l2", "Seite 1 von 2FalseTrue", cells[17]), (Text(cells[2]).text, Pages("diary"), Selected));
        menu.DiaryListPageDown(); menu.LoadDiaryEntryListView();
        // Reloading the list view returns to page 1.
        Assert.Equal(("l2", "Seite 1 von 2FalseTrue"), (Text(cells[2]).text, Pages("diary")));
    }

    [Fact]
    public void QuestsGivenDoneAndListed()
    {
        Menu();
        GameObject[] cells = Parts("questEntryCells"), goals = Parts("goalCells");
        GoalTarget first = Target(), second = Target();
        var hunt = Quest("Hunt", Goal(first), Goal(second), Goal(null, true));
        var player = Body("Player");
        // Once the player enters, the giver hands out 21 quests: Hunt followed by F0 to F19.
        Obj<GiveQuestOnTriggerEnter>(("questGiver", Obj<QuestGiver>(("quests", Enumerable.Range(0, 20).Select(i => Quest("F" + i)).Prepend(hunt).ToArray())))).SendMessage("OnTriggerEnter", player);
        menu.LoadActiveQuestList();
        // The twenty cells hold Hunt and F0 to F18.
        Assert.Equal(("Hunt", hunt, "F18"), (Text(cells[0]).text, cells[0].GetComponent<QuestSlot>().MQuest, Text(cells[19]).text));
        // An unrelated target progresses nothing, while the first target completes Hunt's first
        // goal.
        foreach (var target in new[] { Target(), first }) Obj<ProgressGoalOnTriggerEnter>(("goalTarget", target)).SendMessage("OnTriggerEnter", player);
        menu.LoadQuestDetails(Pick(cells[0]));
        // Three goals fill goal cells 0 to 2 and cell 3 stays hidden. The optional goal reads "+
        // g", and all 21 quests are still active.
        Assert.Equal(("Hunt", "+ g", false, 21), (Label("questDescription"), Text(goals[2]).text, goals[3].activeSelf, journal.ActiveQuests().Count));
        // Done goals are struck through and open ones are bold.
        Assert.Equal(new[] { Strikethrough, Bold, Bold }, goals.Take(3).Select(goal => Text(goal).fontStyle));
        menu.UnloadQuestDetails(Pick(cells[0])); menu.DeactivateQuestListCells();
        Assert.False(Shown("questDescription") || goals[0].activeSelf || cells[0].activeSelf || cells[0].GetComponent<QuestSlot>().MQuest != null);
        // Finishing the second goal completes Hunt even though the optional goal stays open.
        second.TargetProgress();
        menu.LoadFinishedQuestList(); menu.LoadQuestDetails(Pick(cells[0]));
        Assert.Equal((hunt, 20, false), (journal.CompletedQuest().Single(), journal.ActiveQuests().Count, cells[1].activeSelf));
        // In the finished list the still open optional goal is shown in italic.
        Assert.Equal(new[] { Strikethrough, Strikethrough, Italic }, goals.Take(3).Select(goal => Text(goal).fontStyle));
    }

    [Fact]
    public void RememberedStateAndCancel()
    {
        Menu();
        var food = (Inventory)Field("foodInventory"); food.AddItem(Item(0), 1);
        Pick(Part("food")); menu.ActivateNBoxView();
        // Stores slot 0 as the remembered selection.
        Pick(slots[0].gameObject); menu.updateRememberedState(false);
        var (selects, entry) = (0, new EventTrigger.Entry { eventID = EventTriggerType.Select });
        entry.callback.AddListener(_ => selects++);
        slots[0].gameObject.AddComponent<EventTrigger>().triggers.Add(entry);
        food.AddItem(Item(1), 1); menu.LoadRememberedState(true);
        // Restoring reselects slot 0 and fires its Select trigger once. The slots also show I1,
        // which was added after storing.
        Assert.Equal((slots[0].gameObject, 1, "I1"), (Selected, selects, slots[1].Item.ItemName));
        Pick(Part("surroundings")); menu.ActivateOffsetBoxView();
        Assert.Same(Part("inventoryBoxesOffset"), Selected);
        var data = new BaseEventData(events);
        menu.CancelBoxView(data);
        // Cancelling the box view returns to the surroundings tab, and cancelling the journal
        // selects the journal tab.
        Assert.Same(Part("surroundings"), Selected);
        menu.CancelJournalView(data);
        Assert.Same(Part("journal"), Selected);
        menu.highlightText(data);
        // Highlighting sets the selected text to bold italic.
        Assert.Equal(Bold | Italic, Text(Selected).fontStyle);
    }
}
