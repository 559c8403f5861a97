/*
 * Diary asset that holds the list of collected DiaryEntry items.
 */
using UnityAtoms;
using UnityEngine;

[CreateAssetMenu(fileName = "Diary", menuName = "West Arctica/Inventory/Diary")]
public class Diary : ScriptableObjectList<DiaryEntry, DiaryEntryEvent>
{
}
