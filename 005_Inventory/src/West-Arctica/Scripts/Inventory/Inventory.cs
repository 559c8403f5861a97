/*
 * Holds item counts in a dictionary on a ScriptableObject and invokes onInventoryChangeCallback
 * after each add or subtract. Stacked additions are capped at 999 per item. Subtracting calls the
 * item's use once per unit removed and deletes the entry when its count hits zero. ConsumeFoodItem
 * raises the food event once per unit, and only for Food items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "Inventory", menuName = "West Arctica/Inventory/Inventory")]
public class Inventory : ScriptableObject
{

    [SerializeField]
    public Dictionary<Item, int> storage = new Dictionary<Item, int>();

    [SerializeField]
    public FoodEvent onFoodConsumed;

    public delegate void OnInventoryChange();
    public OnInventoryChange onInventoryChangeCallback;

    [SerializeField]
    Item[] debugItemArray;

    [SerializeField]
    int[] debugAmountArray;

    [SerializeField]
    bool debugMode;

    public void initDebugArray()
    {
        if (debugMode)
        {
            // The arrays are paired by index, so debugAmountArray needs at least as many entries
            // as debugItemArray.
            for (int i = 0; i < debugItemArray.Length; i++)
            {
                AddItem(debugItemArray[i], debugAmountArray[i]);
            }
        }
    }

    public void AddItem(Item item, int amount)
    {
        if (storage.ContainsKey(item))
        {
            // For example, 990 held plus 20 added stores 999. A first add goes through Add below
            // and is stored without this cap.
            if (storage[item] + amount > 999)
            {
                storage[item] = 999;
                Debug.Log("Max item amount for this item reached.");
            }
            else
            {
                storage[item] += amount;
            }
        }
        else
        {
            storage.Add(item, amount);
        }

        onInventoryChangeCallback?.Invoke();
    }

    public void SubItem(Item item, int amount)
    {
        if (storage.ContainsKey(item))
        {
            // For example, removing 3 of 5 leaves 2 and calls use three times.
            if (storage[item] - amount > 0)
            {
                storage[item] -= amount;
                for (int i = 0; i < amount; i++) item.use();
            }
            else if (storage[item] - amount == 0)
            {
                storage.Remove(item);
                for (int i = 0; i < amount; i++) item.use();
            }
            else
            {
                // Removing more than is held throws before the callback runs and leaves the count
                // unchanged.
                throw new Exception("Zu viele Items sollen gelöscht werden");
            }

        }

        // Also reached when the item is absent, so listeners are notified even though nothing
        // changed.
        onInventoryChangeCallback?.Invoke();
    }

    public void ConsumeFoodItem(Item item, int amount)
    {
        Food food = item as Food;
        // Non-Food items return here without raising any event.
        if (food == null)
        {
            return;
        }

        for (int i = 0; i < amount; i++)
        {
            onFoodConsumed.Raise(food);
        }

    }
}
