/*
 * Mirrors an inventory into the InventorySlot children of itemsParent, refreshing them whenever
 * the inventory's change callback fires.
 */
using System.Linq;
using UnityEngine;

public class Display : MonoBehaviour
{
    #region Variables

    [SerializeField] private Inventory useItem;
    private InventorySlot[] slots;
    #endregion

    #region Methods
    private void Start()
    {
        if (useItem != null)
            useItem.onInventoryChangeCallback += UpdateUi;
        slots = itemsParent.GetComponentsInChildren<InventorySlot>();
    }

    private void UpdateUi()
    {
        // Pair i goes into slot i, so with 3 pairs and 5 slots, slots 3 and 4 are cleared; pairs
        // beyond the slot count are not shown.
        for (int i = 0; i < slots.Length; i++)
        {
            if(i < useItem.storage.Count)
                slots[i].AddItem(useItem.storage.ElementAt(i).Key, useItem.storage.ElementAt(i).Value);
            else
                slots[i].ClearSlot();
        }
    }
    #endregion


    [SerializeField]
    private Transform itemsParent;
}
