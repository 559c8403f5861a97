/*
 * Shows one inventory entry as an icon and a count, and lets that entry be used one unit at a
 * time; the slot keeps its own copy of the count, which AddItem sets and ClearSlot drops.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventorySlot : MonoBehaviour
{
    #region Variables

    [SerializeField] private Image icon;
    [SerializeField] private TextMeshProUGUI amountText;
    private Item item;

    private int amount;
    #endregion

    #region Methods
    public void AddItem(Item newItem, int newAmount)
    {
        isEmpty = false;
        item = newItem;
        amount = newAmount;
        icon.sprite = item.Sprite;
        amountText.SetText(amount.ToString());

        icon.gameObject.SetActive(true);
        amountText.gameObject.SetActive(true);
    }

    public void ClearSlot()
    {
        isEmpty = true;
        item = null;

        icon.gameObject.SetActive(false);
        amountText.gameObject.SetActive(false);
    }

    public void UseItem()
    {
        if (item == null)
        {
            return;
        }
        // Only an item still in the inventory is used. The local count and the inventory both drop
        // by one, and at zero the slot empties itself, so a count of 1 becomes 0 and ClearSlot
        // runs.
        if (inventory.storage.ContainsKey(item))
        {
            amount--;
            inventory.SubItem(item, 1);
            if (amount == 0)
                ClearSlot();
            else
                amountText.SetText(amount.ToString());
        }
    }

    public Item Item => item;

    public bool IsEmpty
    {
        get => isEmpty;
        set => isEmpty = value;
    }
    #endregion

    [SerializeField]
    private Inventory inventory;
    private bool isEmpty;
}
