/*
 * Stores the quest a list cell represents; InventoryController fills, clears and reads it.
 */
using Scripts.Questing;
using UnityEngine;

public class QuestSlot : MonoBehaviour
{
    private Quest mQuest;

    public Quest MQuest
    {
        set { mQuest = value; }
        get { return mQuest; }
    }
}
