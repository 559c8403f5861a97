using UnityAtoms;
using UnityEngine;
using TMPro;

public class DiaryUiManager : MonoBehaviour , UnityAtoms.IGameEventListener<DiaryEntry>
{
    [SerializeField]
    private Sprite background; 
    //might use this for changing the background for the journal entry
    
    [SerializeField]
    private BoolVariable diaryOpen;
    [SerializeField]
    private GameObject  canvas; 
    //Canvas ob the Diary page where the atrributes will be displayed
    [SerializeField] 
    private DiaryEntryEvent onDiaryAddEvent;

    [SerializeField] 
    private Diary diary;

    private TextMeshProUGUI textentryGUI;
    
    
    public void OnEventRaised(DiaryEntry diaryEntry)
    {
        Open(diaryEntry);
        Debug.Log("HELLO I WAS ACTIVATED (DiaryCanvas/OnEventRaised)");
    }
    
    
    private void OnEnable()
    {
        // Registered only while enabled, so a disabled manager gets no events and is not left
        // registered.
        onDiaryAddEvent.RegisterListener(this);
    }
    private void OnDisable()
    {
        onDiaryAddEvent.UnregisterListener(this);
    }
    private void Awake()
    {
        // GetComponentInChildren skips inactive objects, so the canvas must be active when Awake
        // runs.
        textentryGUI = canvas.GetComponentInChildren<TextMeshProUGUI>();
    }
    
    public void Open(DiaryEntry diaryentry)
    {
        Debug.Log("Open called");
        diaryOpen.Value = true;
        textentryGUI.text = diaryentry.TextOfEntry; 
        canvas.SetActive(true);
    }

    //This gets activated by the UpdateLoopDiaryHelper
    public void Close()
    {
        diaryOpen.Value = false;
        canvas.SetActive(false);
    }
    private void OnDestroy()
    {
        // Empties the shared Diary asset so collected entries do not carry into the next load.
        diary.Clear();
    }
}
