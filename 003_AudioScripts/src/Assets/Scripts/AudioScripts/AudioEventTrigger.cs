/*
 * When the object wakes, it adds three entries to its EventTrigger. The UI Select, Cancel and
 * Submit events then play the select, cancel and click sounds of the Scr_MenuSounds on the object
 * named "SoundUIManager".
 */
using UnityEngine;
using UnityEngine.Events ;
using UnityEngine.EventSystems;
public class AudioEventTrigger : MonoBehaviour {
    [SerializeField] public EventTrigger trigger;
    [SerializeField] public GameObject uiSoundManager;
    public void Awake()
    {
        uiSoundManager = GameObject.Find("SoundUIManager");
        // This local variable hides the serialized field, so the entries are added to the
        // EventTrigger on this GameObject.
        EventTrigger trigger = GetComponent<EventTrigger>();

        EventTrigger.Entry selectEntry = new EventTrigger.Entry();
        selectEntry.eventID = EventTriggerType.Select;
        // The lambda looks up Scr_MenuSounds each time the event fires, so "SoundUIManager" and
        // that component must exist when the UI event happens.
        selectEntry.callback.AddListener((eventData) => { uiSoundManager.GetComponent<Scr_MenuSounds>().PlaySelectSound(); });
        trigger.triggers.Add(selectEntry);
        
        EventTrigger.Entry cancelEntry = new EventTrigger.Entry();
        cancelEntry.eventID = EventTriggerType.Cancel;
        cancelEntry.callback.AddListener((eventData) => { uiSoundManager.GetComponent<Scr_MenuSounds>().PlayCancelSound(); });
        trigger.triggers.Add(cancelEntry);
        
        EventTrigger.Entry submitEntry = new EventTrigger.Entry();
        submitEntry.eventID = EventTriggerType.Submit;
        submitEntry.callback.AddListener((eventData) => { uiSoundManager.GetComponent<Scr_MenuSounds>().PlayClickSound(); });
        trigger.triggers.Add(submitEntry);
    }
}
