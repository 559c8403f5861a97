/*
 * Hovering selects the button, so pointer and keyboard share one highlight, and the hover
 * highlight is dropped once the button loses selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Selectable))]
public class ButtonHighlightFix : MonoBehaviour, IPointerEnterHandler, IDeselectHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Selection is skipped while the EventSystem is already changing its selection.
        if(EventSystem.current.alreadySelecting)
        {
            return;
        }
        EventSystem.current.SetSelectedGameObject(gameObject);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        GetComponent<Selectable>().OnPointerExit(null);
    }
}
