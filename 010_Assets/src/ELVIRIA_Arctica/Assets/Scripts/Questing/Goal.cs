using System;

namespace Scripts.Questing
{
    // One step of a quest, completed by progress on its target
    [Serializable]
    public class Goal
    {
        public string title;
        public bool optional;
        public GoalTarget target;

        // Runtime state, not saved in the quest asset; reset when the quest is given
        [NonSerialized] public bool active;
        [NonSerialized] public bool completed;
    }
}
