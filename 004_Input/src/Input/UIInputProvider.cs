/*
 * Answers menu navigation queries from the legacy Input class. It picks Mac or other controller
 * buttons by whether the OS name contains "Mac". The Mac buttons match those KeyCodeDictionary
 * maps to; for example Confirm uses JoystickButton16 in place of JoystickButton0.
 */
using UnityEngine;

public class UIInputProvider : MonoBehaviour, IUIInputProvider
{
    private InputAxis inputAxis = new InputAxis();

    private bool onMac;

    private void Awake()
    {
        
        if (SystemInfo.operatingSystem.Contains("Mac"))
        {
            onMac = true;
        }
    }

    public bool NavigateUp()
    {
        // A stick or keyboard value past 0.19 returns true on every frame it is held, while the
        // Mac button path below fires only on the frame the button goes down.
        if (Input.GetAxisRaw("LS_Vertical") > .19f || Input.GetAxisRaw("Vertical") > .19f)
        {
            return true;
        }

        // On Mac the d-pad is read as buttons 5 to 8, the same buttons KeyCodeDictionary assigns
        // to d-pad containers; elsewhere it is read through InputAxis.
        if (onMac)
            return Input.GetKeyDown(KeyCode.JoystickButton5);

        return inputAxis.GetAxisDown(InputAxisType.DPadUp);
    }

    public bool NavigateDown()
    {
        if (Input.GetAxisRaw("LS_Vertical") < -.19f || Input.GetAxisRaw("Vertical") < -.19f)
        {
            return true;
        }

        if (onMac)
            return Input.GetKeyDown(KeyCode.JoystickButton6);

        return inputAxis.GetAxisDown(InputAxisType.DPadDown);
    }

    public bool NavigateLeft()
    {
        if (Input.GetAxisRaw("LS_Horizontal") < -.19f || Input.GetAxisRaw("Horizontal") < -.19f)
        {
            return true;
        }

        if (onMac)
            return Input.GetKeyDown(KeyCode.JoystickButton7);

        return inputAxis.GetAxisDown(InputAxisType.DPadLeft);
    }

    public bool NavigateRight()
    {
        if (Input.GetAxisRaw("LS_Horizontal") > .19f || Input.GetAxisRaw("Horizontal") > .19f)
        {
            return true;
        }

        if (onMac)
            return Input.GetKeyDown(KeyCode.JoystickButton8);

        return inputAxis.GetAxisDown(InputAxisType.DPadRight);
    }

    public bool Confirm()
    {
        // Mouse0 confirms on either OS.
        return Input.GetKeyDown(onMac ? KeyCode.JoystickButton16 : KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.Mouse0);
    }

    public bool Cancel()
    {
        return Input.GetKeyDown(onMac ? KeyCode.JoystickButton17 : KeyCode.JoystickButton1) || Input.GetKeyDown(KeyCode.Backspace);
    }

    public bool ReturnToGame()
    {
        // Button 7 becomes button 9 on Mac, matching buttonDictionary; Escape returns to the game
        // on either OS.
        return Input.GetKeyDown(onMac ? KeyCode.JoystickButton9 : KeyCode.JoystickButton7) || Input.GetKeyDown(KeyCode.Escape);
    }

    public bool TabLeft()
    {
        return Input.GetKeyDown(onMac ? KeyCode.JoystickButton13 : KeyCode.JoystickButton4);
    }

    public bool TabRight()
    {
        return Input.GetKeyDown(onMac ? KeyCode.JoystickButton14 : KeyCode.JoystickButton5);
    }
}
