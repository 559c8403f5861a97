/*
 * Hands each listed quest to the scene object named QuestJournal, which skips null, repeated and
 * already completed quests.
 */
using UnityEngine;

namespace Scripts.Questing
{
    // Hands its quests to the player's journal
    public class QuestGiver : MonoBehaviour
    {
        [SerializeField] private Quest[] quests = new Quest[0];

        public void GiveQuestsToPlayer()
        {
            var journal = GameObject.Find("QuestJournal");
            if (journal == null)
                return;

            foreach (var quest in quests)
                journal.GetComponent<QuestJournal>().AddQuest(quest);
        }
    }
}
