/*
 * UI slot component that only holds a reference to one DiaryEntry.
 */
using UnityEngine;
using TMPro;

public class DiarySlot : MonoBehaviour
{
    private DiaryEntry entry;
    public DiaryEntry Entry
    {
        get => entry;
        set => entry = value;
    }
}
