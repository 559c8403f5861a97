/*
 * Any collider entering this trigger makes the assigned quest giver hand its quests to the player.
 */
using UnityEngine;

public class GiveQuestOnTriggerEnter : MonoBehaviour
{
    [SerializeField] private Scripts.Questing.QuestGiver questGiver;
    private void OnTriggerEnter(Collider other)
    {
        questGiver.GiveQuestsToPlayer();
    }
}
