/*
 * Hides the inventory UI on start and forwards add and use requests to an Inventory asset, where
 * using an item means subtracting it through SubItem.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ItemManager : MonoBehaviour
{
    [SerializeField]
    Inventory itemList;

    [SerializeField]
    GameObject inventoryUi;

    private bool mouseToggle;

    void Start()
    {
        inventoryUi.SetActive(false);
    }


    public void AddItem(Item item, int amount)
    {
        itemList.AddItem(item, amount);
    }

    public void UseItem(Item item, int amount)
    {
        itemList.SubItem(item, amount);
    }

    private string GetDict()
    {
        // Values.First throws InvalidOperationException when storage is empty.
        return itemList.storage.Keys.Count + "\n" + itemList.storage.Values.First();
    }

    void Update()
    {
        // Skips the pointer query when the scene has no EventSystem.
        if (EventSystem.current == null)
        {
            return;
        }
        EventSystem.current.IsPointerOverGameObject();

    }
}
