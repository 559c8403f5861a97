/*
 * Checks the inventory asset, its manager, the world pick-up and the slot HUD against expected
 * counts, hunger values, callbacks and object lifetimes. Objects are built through the Scene
 * helpers, and the assertions read the inventory's storage dictionary directly. The pick-up and
 * HUD tests share the inventory, picking flag and player fields. xUnit makes a new class instance
 * for each test, so those fields start fresh every time.
 */
using System;
using TMPro;
using UnityAtoms;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

public class InventoryTests : Scene
{
    static Item NewItem() => Asset<Item>(("sprite", new Sprite()));
    /// <summary>
    /// Each food restores 5 through its hunger stat, so hunger grows by 5 for every unit used,
    /// consumed or subtracted below.
    /// </summary>
    static Food NewFood(FloatVariable hunger) => Asset<Food>(("nutritionalValue", 5f), ("hungerStat", hunger));

    [Fact]
    public void ManagerHidesUiAndAddsAndUses()
    {
        var inventory = Asset<Inventory>();
        var hunger = Float(10);
        var food = NewFood(hunger);
        var ui = Make("UI");
        ui.SetActive(true);
        var manager = Obj<ItemManager>(("itemList", inventory), ("inventoryUi", ui));
        // One frame lets the manager start, and that is when the UI, active before, gets hidden.
        Frames(1);
        Assert.False(ui.activeSelf);
        manager.AddItem(food, 3);
        manager.UseItem(food, 1);
        // Using 1 of 3 leaves 2 and lifts hunger from 10 to 15, one unit's nutritional value.
        Assert.Equal((2, 15f), (inventory.storage[food], hunger.Value));
    }

    [Fact]
    public void AddSubAndCallback()
    {
        var inventory = Asset<Inventory>();
        var (hunger, calls) = (Float(), 0);
        var food = NewFood(hunger);
        inventory.onInventoryChangeCallback += () => calls++;
        inventory.AddItem(food, 2);
        inventory.AddItem(food, 3);
        inventory.SubItem(food, 4);
        // Storage is 2 + 3 - 4 = 1. The callback ran once per add and subtract, 3 times in all.
        // Hunger rose 4 × 5 = 20, so subtracting feeds the hunger stat.
        Assert.Equal((1, 3, 20f), (inventory.storage[food], calls, hunger.Value));
        inventory.SubItem(food, 1);
        // Dropping to zero removes the key rather than storing 0.
        Assert.Equal((false, 25f), (inventory.storage.ContainsKey(food), hunger.Value));
        inventory.AddItem(food, 1);
        // Asking for more than is stored throws, and the next assertion shows storage and hunger
        // untouched.
        Assert.Equal("Zu viele Items sollen gelöscht werden", Assert.Throws<Exception>(() => inventory.SubItem(food, 2)).Message);
        Assert.Equal((1, 25f), (inventory.storage[food], hunger.Value));
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(2, true)]
    public void AmountCapped(int more, bool logged)
    {
        var (inventory, item) = (Asset<Inventory>(), NewItem());
        // 998 + 1 reaches the cap of 999 exactly with no log; 998 + 2 is clamped to 999 and writes
        // one log entry.
        inventory.AddItem(item, 998);
        inventory.AddItem(item, more);
        Assert.Equal(999, inventory.storage[item]);
        Assert.Equal(logged, Debug.logs.Count == 1);
    }

    [Theory]
    [InlineData(true, 3)]
    [InlineData(false, 0)]
    public void ConsumeRaisesPerFood(bool isFood, int raised)
    {
        var (consumed, count) = (Asset<FoodEvent>(), 0);
        consumed.RegisterListener(_ => count++);
        var inventory = Asset<Inventory>(("onFoodConsumed", consumed));
        // Three units of a food raise the event three times, once per unit; a plain item raises
        // nothing.
        inventory.ConsumeFoodItem(isFood ? NewFood(Float()) : NewItem(), 3);
        Assert.Equal(raised, count);
    }

    [Theory]
    [InlineData(true, 2)]
    [InlineData(false, 0)]
    public void DebugItemsOnlyInDebugMode(bool debug, int count)
    {
        var item = NewItem();
        var inventory = Asset<Inventory>(("debugMode", debug),
            ("debugItemArray", new[] { item, NewItem() }), ("debugAmountArray", new[] { 4, 1 }));
        // Items pair with amounts by index, so the first item gets 4; outside debug mode the
        // storage stays empty.
        inventory.initDebugArray();
        Assert.Equal(count, inventory.storage.Count);
        if (debug) Assert.Equal(4, inventory.storage[item]);
    }

    Inventory inventory;
    BoolVariable picking;
    GameObject player;

    ItemPickUp PickUp()
    {
        // A keyboard must exist before PressE reads Keyboard.current.
        InputSystem.AddDevice<Keyboard>();
        (inventory, picking, player) = (Asset<Inventory>(), Bool(), Make("Player", typeof(CapsuleCollider)));
        var pickUp = Obj<ItemPickUp>(Make("Berry", typeof(SphereCollider)), ("sO", NewItem()), ("playerIsPickingUp", picking),
            ("foodInventory", inventory), ("pickUpAnimationClip", Clip(1f)));
        // The player is tagged and activated only after the pick-up is built; the frame lets both
        // start.
        player.tag = "Player";
        player.SetActive(true);
        Frames(1);
        return pickUp;
    }

    static void PressE()
    {
        InputSystem.Press(Keyboard.current.eKey);
        // The frame between press and release lets an update see the key held.
        Frames(1);
        InputSystem.Release(Keyboard.current.eKey);
    }

    [Fact]
    public void PickUpAddsOnceAndDestroys()
    {
        var pickUp = PickUp();
        pickUp.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        PressE();
        PressE();
        // Two presses still add the item only once, with amount 1.
        Assert.Equal((true, 1), (picking.Value, Assert.Single(inventory.storage).Value));
        Engine.Run(0.44f);
        // Unity's bool conversion turns false once the object is destroyed. The pick-up survives
        // until about half a second after the presses, then goes.
        Assert.True(pickUp);
        Engine.Run(0.1f);
        Assert.False(pickUp);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NoPickUpOutsideTrigger(bool leftAgain)
    {
        var pickUp = PickUp();
        var wolf = Make("Wolf", typeof(BoxCollider));
        // Either a collider not tagged Player enters, or the player enters and leaves again; both
        // must leave E without effect even after a full second.
        pickUp.SendMessage("OnTriggerEnter", (leftAgain ? player : wolf).GetComponent<Collider>());
        if (leftAgain) pickUp.SendMessage("OnTriggerExit", player.GetComponent<Collider>());
        PressE();
        Engine.Run(1f);
        Assert.Equal((false, 0, true), (picking.Value, inventory.storage.Count, (bool)pickUp));
    }

    InventorySlot Slot(GameObject parent)
    {
        var slot = Make("Slot", typeof(InventorySlot));
        slot.transform.SetParent(parent.transform);
        // Icon becomes child 0, which Shown reads. Make leaves it inactive, so only the slot's own
        // code can show it.
        Make("Icon", typeof(Image)).transform.SetParent(slot.transform);
        Make("Amount", typeof(TextMeshProUGUI)).transform.SetParent(slot.transform);
        slot.SetActive(true);
        // Passing true to GetComponentInChildren also finds the still inactive icon and text.
        return Set(slot.GetComponent<InventorySlot>(), ("inventory", inventory), ("icon", slot.GetComponentInChildren<Image>(true)),
            ("amountText", slot.GetComponentInChildren<TextMeshProUGUI>(true)));
    }

    static (bool, string) Shown(InventorySlot slot) =>
        (slot.transform.GetChild(0).gameObject.activeSelf, slot.GetComponentInChildren<TextMeshProUGUI>(true).text);

    [Fact]
    public void HudFollowsInventory()
    {
        inventory = Asset<Inventory>();
        var parent = Make("Items");
        var slots = new[] { Slot(parent), Slot(parent), Slot(parent) };
        parent.SetActive(true);
        Obj<Display>(("useItem", inventory), ("itemsParent", parent.transform));
        Frames(1);
        Item first = NewItem(), second = NewItem();
        inventory.AddItem(first, 1);
        inventory.AddItem(second, 3);
        // Slots fill in adding order: the first item in slot 0, the second in slot 1.
        Assert.Same(second.Sprite, slots[1].GetComponentInChildren<Image>(true).sprite);
        Assert.Equal((true, "3"), Shown(slots[1]));
        slots[1].UseItem();
        Assert.Equal((2, (true, "2")), (inventory.storage[second], Shown(slots[1])));
        // Using the last of the first item removes it, and the second item moves up into slot 0,
        // leaving slot 1 empty with its icon hidden.
        slots[0].UseItem();
        Assert.Equal((second, (true, "2")), (slots[0].Item, Shown(slots[0])));
        Assert.Equal((false, true), (Shown(slots[1]).Item1, slots[1].IsEmpty));
        slots[0].UseItem();
        slots[0].UseItem();
        // Two more uses take the second item from 2 to 0, emptying both storage and slot 0.
        Assert.Equal((0, false, true), (inventory.storage.Count, Shown(slots[0]).Item1, slots[0].IsEmpty));
    }
}
