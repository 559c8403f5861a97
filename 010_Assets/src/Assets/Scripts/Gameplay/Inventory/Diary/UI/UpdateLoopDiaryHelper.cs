/*
 * Checks the player's UI confirm input on every physics step, and when it fires, closes the diary
 * UI and unpauses the game.
 */
using UnityAtoms;
using UnityEngine;

public class UpdateLoopDiaryHelper : MonoBehaviour
{
    [SerializeField]
    private DiaryUiManager diaryManager;
    private UIInputProvider input;
    private GameObject player;
    
    [SerializeField]
    private BoolVariable isPaused;
    private bool openHelper;
    void Awake()
    {
        // An object tagged Player with a UIInputProvider must exist when Awake runs.
        player = GameObject.FindWithTag("Player");
        input = player.GetComponent<UIInputProvider>();
    }

    private void FixedUpdate() 
    {
        if(input.Confirm())
        {
            Debug.Log("Called Close");
            diaryManager.Close();
            isPaused.Value = false;
        }
    }

}
