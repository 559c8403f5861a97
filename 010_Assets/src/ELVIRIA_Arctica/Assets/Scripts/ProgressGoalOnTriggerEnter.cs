/*
 * Any collider entering this trigger advances the assigned goal target's progress.
 */
using UnityEngine;

public class ProgressGoalOnTriggerEnter : MonoBehaviour
{

    [SerializeField] private Scripts.Questing.GoalTarget goalTarget;
    private void OnTriggerEnter(Collider other)
    {
        goalTarget.TargetProgress();
    }
}
