/*
 * Exposes the main members of the EventSystem that is current at Awake, and forwards every
 * property get, set and method call to that one captured instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemProxy : MonoBehaviour
{
    /// <summary>
    /// Set only in Awake and never refreshed, so a later change of EventSystem.current is not
    /// followed, and members used before Awake meet a null reference.
    /// </summary>
    private EventSystem system;

    public bool sendNavigationEvents
    {
        get => system.sendNavigationEvents;
        set
        {
            // Setters write straight through, so a change made here alters the live EventSystem
            // for everything else that uses it.
            system.sendNavigationEvents = value;
        }
    }
    public int pixelDragThreshold
    {
        get => system.pixelDragThreshold;
        set
        {
            system.pixelDragThreshold = value;
        }
    }
    public BaseInputModule currentInputModule => system.currentInputModule;
    public GameObject firstSelectedGameObject
    {
        get => system.firstSelectedGameObject;
        set
        {
            system.firstSelectedGameObject = value;
        }
    }
    public GameObject currentSelectedGameObject => system.currentSelectedGameObject;
    /// <summary>
    /// The attribute raises a compile-time obsolete warning at any use of this property.
    /// </summary>
    [System.Obsolete]
    public GameObject lastSelectedGameObject => system.lastSelectedGameObject;
    public bool isFocused => system.isFocused;
    public bool alreadySelecting => system.alreadySelecting;

    public void UpdateModules() => system.UpdateModules();
    public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) => system.SetSelectedGameObject(selected, pointer);
    public void SetSelectedGameObject(GameObject selected) => system.SetSelectedGameObject(selected);
    public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => system.RaycastAll(eventData, raycastResults);
    public bool IsPointerOverGameObject() => system.IsPointerOverGameObject();
    public bool IsPointerOverGameObject(int pointerId) => system.IsPointerOverGameObject(pointerId);

    private void Awake()
    {
        system = EventSystem.current;
    }

}
