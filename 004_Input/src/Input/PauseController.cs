/*
 * Toggles a shared BoolVariable pause flag each time the Gameplay Pause action is performed, and
 * resets the flag to false when the component is destroyed.
 */
using UnityAtoms;
using UnityEngine;
using UnityEngine.InputSystem;

public class PauseController : MonoBehaviour
{
    [SerializeField]
    private BoolVariable isPaused;
    private InputActionsAsset inputActions;

    private void OnEnable()
    {
        // Created once and then reused across enable and disable cycles, so the handler added here
        // is the same one OnDisable removes.
        inputActions ??= new InputActionsAsset();
        inputActions.Gameplay.Pause.performed += Pause;
        inputActions.Gameplay.Pause.Enable();
    }

    private void OnDisable()
    {
        inputActions.Gameplay.Pause.performed -= Pause;
        inputActions.Gameplay.Pause.Disable();
    }

    private void OnDestroy()
    {
        isPaused.Value = false;
    }

    private void Pause(InputAction.CallbackContext context)
    {
        isPaused.SetValue(!isPaused.Value);
    }
}
