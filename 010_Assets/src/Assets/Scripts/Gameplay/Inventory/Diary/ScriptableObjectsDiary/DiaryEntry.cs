using UnityEngine;

/// <summary>
/// Authored data asset. Only TextOfEntry has a setter, so the other fields are set in the
/// inspector.
/// </summary>
[CreateAssetMenu(fileName = "DiaryEntry", menuName = "West Arctica/Inventory/DiaryEntry")]
public class DiaryEntry : ScriptableObject
{
    [SerializeField]
    private string textOfEntry;
    

    //Title of Subject in Diary
    [SerializeField]
    private string subject; 
    public string Subject => subject;

    //From which person the Diary Entry is.
    [SerializeField]
    private string header; 
    public string Header => header;

    //Date of diary entry
    [SerializeField]
    private string date; 
    public string Date=> date;

    //Required for the author of the current letter.        
    [SerializeField]
    private string letterName;
    public string LetterName => letterName;

    // Implementation of the entry (Text) to later show in the GUI.
    public string TextOfEntry
    {
        get => textOfEntry;
        // Writes to the shared asset, so every holder of this entry sees the change.
        set => textOfEntry = value;
    }
}
