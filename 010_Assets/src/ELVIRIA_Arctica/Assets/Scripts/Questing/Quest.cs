/*
 * Quest asset: a description plus goals, which the journal marks active and completed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Scripts.Questing
{
    [CreateAssetMenu(menuName = "West Arctica/Questing/Quest")]
    public class Quest : ScriptableObject
    {
        public string description;

        [SerializeField] private List<Goal> goals = new List<Goal>();

        /// <summary>
        /// Returns the stored goal list itself, whatever each goal's state; the journal checks the
        /// active flag.
        /// </summary>
        public List<Goal> ActiveGoals()
        {
            return goals;
        }
    }
}
