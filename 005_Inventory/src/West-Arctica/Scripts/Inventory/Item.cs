/*
 * Editor-created item data exposing name, sprite, description and effect strings through read-only
 * properties, plus an empty use hook that Food overrides.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Item", menuName = "West Arctica/Inventory/Item")]
public class Item : ScriptableObject
{
    [SerializeField]
    private string itemName;

    [SerializeField]
    private Sprite sprite;

    [SerializeField]
    private string description;

    [SerializeField]
    private string[] effects;

    public Sprite Sprite { get => sprite; }
    public string Description { get => description; }
    public string ItemName { get => itemName; }
    public string[] Effects { get => effects; }

    public virtual void use()
    { }
}
