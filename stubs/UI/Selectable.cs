// Stand-in for UnityEngine.UI.Selectable and Button: selection state from pointer/selection events, onClick.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum SelectionState
        {
            Normal,
            Highlighted,
            Selected
        }

        private bool pointerInside;
        private bool selected;

        // How it would look: selection wins over the pointer being over it
        public SelectionState currentSelectionState =>
            selected ? SelectionState.Selected : pointerInside ? SelectionState.Highlighted : SelectionState.Normal;

        public virtual void OnPointerEnter(PointerEventData eventData) => pointerInside = true;
        public virtual void OnPointerExit(PointerEventData eventData) => pointerInside = false;
        public virtual void OnSelect(BaseEventData eventData) => selected = true;
        public virtual void OnDeselect(BaseEventData eventData) => selected = false;
    }

    public class Button : Selectable, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // A click or a submit runs onClick while the button is active and enabled
        private void Press()
        {
            if (isActiveAndEnabled)
            {
                onClick.Invoke();
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData) => Press();
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }
}
