using UnityEngine;

namespace Scripts.Questing
{
    // What a goal waits for (a place, a diary page, ...); an asset, so that quest assets can name it
    [CreateAssetMenu(menuName = "West Arctica/Questing/Goal Target")]
    public class GoalTarget : ScriptableObject
    {
        public void TargetProgress()
        {
            var journal = GameObject.Find("QuestJournal");
            if (journal != null)
                journal.GetComponent<QuestJournal>().Progress(this);
        }
    }
}
