using UnityEngine;
using UnityEngine.Events ;
using UnityEngine.EventSystems;
public class AudioEventTrigger : MonoBehaviour {
    [SerializeField] public EventTrigger trigger;
    [SerializeField] public GameObject uiSoundManager;
    public void Awake()
    {
        uiSoundManager = GameObject.Find("SoundUIManager");
        EventTrigger trigger = GetComponent<EventTrigger>();

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.Select;
        entry.callback.AddListener((eventData) => { uiSoundManager.GetComponent<Scr_MenuSounds>().PlaySelectSound(); });
        trigger.triggers.Add(entry);
        
        EventTrigger.Entry entry1 = new EventTrigger.Entry();
        entry1.eventID = EventTriggerType.Cancel;
        entry1.callback.AddListener((eventData) => { uiSoundManager.GetComponent<Scr_MenuSounds>().PlayCancelSound(); });
        trigger.triggers.Add(entry1);
        
        EventTrigger.Entry entry2 = new EventTrigger.Entry();
        entry2.eventID = EventTriggerType.Submit;
        entry2.callback.AddListener((eventData) => { uiSoundManager.GetComponent<Scr_MenuSounds>().PlayClickSound(); });
        trigger.triggers.Add(entry2);
    }
}
