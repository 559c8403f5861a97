using System.Collections.Generic;
using UnityEngine;

namespace Scripts.Questing
{
    // The player's quests; lives on the GameObject named "QuestJournal"
    public class QuestJournal : MonoBehaviour
    {
        private readonly List<Quest> activeQuests = new List<Quest>();
        private readonly List<Quest> completedQuests = new List<Quest>();

        public List<Quest> ActiveQuests()
        {
            return activeQuests;
        }

        public List<Quest> CompletedQuest()
        {
            return completedQuests;
        }

        // A quest is taken once, with all its goals active and none completed
        public void AddQuest(Quest quest)
        {
            if (quest == null || activeQuests.Contains(quest) || completedQuests.Contains(quest))
                return;

            foreach (var goal in quest.ActiveGoals())
            {
                goal.active = true;
                goal.completed = false;
            }
            activeQuests.Add(quest);
        }

        // Completes the active goals waiting on the target; a quest with all required goals done is completed, its goals no longer active
        public void Progress(GoalTarget target)
        {
            foreach (var quest in activeQuests.ToArray())
            {
                bool progressed = false;
                foreach (var goal in quest.ActiveGoals())
                {
                    if (!goal.active || goal.completed || goal.target != target)
                        continue;
                    goal.completed = true;
                    goal.active = false;
                    progressed = true;
                }

                if (progressed && quest.ActiveGoals().TrueForAll(goal => goal.optional || goal.completed))
                {
                    activeQuests.Remove(quest);
                    completedQuests.Add(quest);
                    quest.ActiveGoals().ForEach(goal => goal.active = false);
                }
            }
        }
    }
}
