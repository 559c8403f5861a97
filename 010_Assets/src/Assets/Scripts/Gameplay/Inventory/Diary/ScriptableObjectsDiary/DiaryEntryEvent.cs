/*
 * Game event carrying a DiaryEntry, which DiaryUiManager listens to in order to open that entry.
 */
using UnityAtoms;
using UnityEngine;

[CreateAssetMenu(menuName = "West Arctica/Events/DiaryEntryEvent")]
public class DiaryEntryEvent : GameEvent<DiaryEntry>
{
}
