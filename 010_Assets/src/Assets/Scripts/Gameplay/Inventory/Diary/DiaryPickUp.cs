/*
 * Lets the player collect a diary entry by pressing interact while inside this object's trigger.
 * The entry is added to the diary, the quest goal target is progressed, and the pickup object is
 * destroyed so it can be collected only once.
 */
using Scripts.Questing;
using UnityEngine;
using UnityEngine.InputSystem;

public class DiaryPickUp : MonoBehaviour
{
    [SerializeField]
    private DiaryEntry diaryentry;
    [SerializeField]
    private Diary diary;
    [SerializeField] 
    private GoalTarget goalTarget;

    /// <summary>
    /// Set when a Player-tagged collider enters the trigger and cleared when it leaves, so interact
    /// presses elsewhere are ignored.
    /// </summary>
    private bool canOpenDiary;
    private InputActionsAsset inputActions;

    private void OnEnable()
    {
        // Created only on the first enable and reused afterwards, so OnDisable unsubscribes from
        // the same action instance it subscribed to.
        inputActions ??= new InputActionsAsset();
        inputActions.Gameplay.Interact.performed += OpenDiary;
        inputActions.Gameplay.Interact.Enable();
    }

    private void OnDisable()
    {
        inputActions.Gameplay.Interact.performed -= OpenDiary;
        inputActions.Gameplay.Interact.Disable();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;
        canOpenDiary = true;
    }

    private void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;
        canOpenDiary = false;
    }

    private void OpenDiary(InputAction.CallbackContext context)
    {
        if (!canOpenDiary)
            return;
        diary.Add(diaryentry);
        goalTarget.TargetProgress();
        Destroy(gameObject);
    }
}
