// Stand-in for UnityEngine.EventSystems.EventTrigger: runs the callbacks of its entries for the matching events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    // The kinds of event an entry can answer (those the game wires up)
    public enum EventTriggerType
    {
        Select,
        Submit,
        Cancel
    }

    /// <summary>
    /// Only select, submit and cancel reach the entries here. Unity's EventTrigger also answers
    /// pointer, drag and other events.
    /// </summary>
    public class EventTrigger : MonoBehaviour, ISelectHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        // Runs every entry of the given kind; a copy, so callbacks may change the list
        private void Run(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var entry in triggers.ToArray())
            {
                if (entry.eventID == id)
                {
                    entry.callback?.Invoke(eventData);
                }
            }
        }

        public virtual void OnSelect(BaseEventData eventData) => Run(EventTriggerType.Select, eventData);
        public virtual void OnSubmit(BaseEventData eventData) => Run(EventTriggerType.Submit, eventData);
        public virtual void OnCancel(BaseEventData eventData) => Run(EventTriggerType.Cancel, eventData);
    }
}
