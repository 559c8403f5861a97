/*
 * Rewrites KeyCodeContainer assets in place between the Windows controller layout and the Mac one,
 * and renames the trigger axes held by an InputAxis. ConvertInputForMac runs ChangeKey and then
 * ChangeAxis on each non-null container. ConvertInputBackForWindows runs ChangeKeyBack and then
 * ChangeAxisBack, undoing them by reverse lookup in the same two tables. D-pad directions become
 * fixed joystick buttons on Mac, and their earlier settings are saved in a static list shared by
 * every instance, so a revert depends on a matching earlier conversion.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class KeyCodeDictionary
{
    /// <summary>
    /// Maps each Windows joystick button to its Mac button. Every value is unique, which the
    /// reverse lookups in ChangeKeyBack rely on, and None maps to None.
    /// </summary>
    private readonly Dictionary<KeyCode, KeyCode> buttonDictionary;
    /// <summary>
    /// Maps each Windows trigger axis name to its Mac name; ChangeAxisBack reads it backwards.
    /// </summary>
    private readonly Dictionary<string, string> axisDictionary;
    /// <summary>
    /// The axis object whose trigger names ChangeAxis and ChangeAxisBack rename.
    /// </summary>
    private InputAxis inputAxis;

    public void ConvertInputForMac(List<KeyCodeContainer> keyList)
    {
        foreach (var key in keyList)
        {
            if (key != null)
            {
                ChangeKey(key);
                ChangeAxis(key);
            }
        }
    }

    public void ConvertInputBackForWindows(List<KeyCodeContainer> keyList)
    {
        foreach (var key in keyList)
        {
            if (key != null)
            {
                ChangeKeyBack(key);
                ChangeAxisBack(key);   
            }
        }
    }

    /// <summary>
    /// Returns KeyCode.None, the default, when the button has no entry; for example JoystickButton0
    /// gives JoystickButton16 and JoystickButton10 gives None.
    /// </summary>
    public KeyCode GetMacKey(KeyCode keyCode)
    {
        buttonDictionary.TryGetValue(keyCode, out var value);

        return value;
    }

    /// <summary>
    /// Holds one saved entry per d-pad direction, which ChangeAxis and ChangeAxisBack index as 0
    /// left, 1 right, 2 down and 3 up. Because the list is static, the slots are shared by all
    /// instances, and each slot holds the values of the last container converted with that
    /// direction.
    /// </summary>
    private static List<KeyCodeChangedInfo> keyCodeChangedInfosList = new List<KeyCodeChangedInfo>
    {
        new KeyCodeChangedInfo("DPad_Left", KeyCode.None, false),
        new KeyCodeChangedInfo("DPad_Right", KeyCode.None, false),
        new KeyCodeChangedInfo("DPad_Down", KeyCode.None, false),
        new KeyCodeChangedInfo("DPad_Up", KeyCode.None, false),
    };

    // Keeps track of how the keys and axis are changed
    private class KeyCodeChangedInfo
    {
        private readonly string dPadName;
        public KeyCode keyCodeBefore;
        public bool axisUsedBefore;

        public KeyCodeChangedInfo(string dPadName, KeyCode keyCodeBefore, bool axisUsedBefore)
        {
            this.dPadName = dPadName;
            this.keyCodeBefore = keyCodeBefore;
            this.axisUsedBefore = axisUsedBefore;
        }
    }

    public KeyCodeDictionary()
    {
        inputAxis = new InputAxis();

        buttonDictionary = new Dictionary<KeyCode, KeyCode>
        {
            { KeyCode.None, KeyCode.None },
            { KeyCode.JoystickButton0, KeyCode.JoystickButton16 },
            { KeyCode.JoystickButton1, KeyCode.JoystickButton17 },
            { KeyCode.JoystickButton2, KeyCode.JoystickButton18 },
            { KeyCode.JoystickButton3, KeyCode.JoystickButton19 },
            { KeyCode.JoystickButton4, KeyCode.JoystickButton13 },
            { KeyCode.JoystickButton5, KeyCode.JoystickButton14 },
            { KeyCode.JoystickButton6, KeyCode.JoystickButton10 },
            { KeyCode.JoystickButton7, KeyCode.JoystickButton9 },
            { KeyCode.JoystickButton8, KeyCode.JoystickButton11 },
            { KeyCode.JoystickButton9, KeyCode.JoystickButton12 },
        };

        axisDictionary = new Dictionary<string, string>
        {
            { "Left_Trigger", "Left_Trigger_Mac" },
            { "Right_Trigger", "Right_Trigger_Mac" }
        };
    }
    
    /// <summary>
    /// Maps the button only once until ChangeKeyBack clears the flag; without the guard a second
    /// call would take JoystickButton7 to JoystickButton9 and then on to JoystickButton12. A key
    /// with no entry is left unchanged and its flag stays unset.
    /// </summary>
    private void ChangeKey(KeyCodeContainer keyCodeContainer)
    {
        if (buttonDictionary.TryGetValue(keyCodeContainer.controllerKey, out var value) && keyCodeContainer.keyCodeAlreadyChanged == false)
        {
            keyCodeContainer.controllerKey = value;
            keyCodeContainer.keyCodeAlreadyChanged = true;
        }
    }

    private void ChangeKeyBack(KeyCodeContainer keyCodeContainer)
    {
        // When no value matches, FirstOrDefault yields a default pair whose Key is None, so the
        // ContainsValue check decides whether to use it. For example JoystickButton9 goes back to
        // JoystickButton7, while JoystickButton5 is kept.
        var keycode = buttonDictionary.FirstOrDefault(x => x.Value == keyCodeContainer.controllerKey).Key;
        
        if (buttonDictionary.ContainsValue(keyCodeContainer.controllerKey))
            keyCodeContainer.controllerKey = keycode;
        // Cleared even when nothing was mapped, so a later ChangeKey can convert the key again.
        keyCodeContainer.keyCodeAlreadyChanged = false;
    }

    private void ChangeAxis(KeyCodeContainer keyCodeContainer)
    {
        // The name is renamed only while it is still a Windows key in the table. Once it is
        // Left_Trigger_Mac the lookup fails, so repeating this for every container changes it just
        // once.
        if (axisDictionary.TryGetValue(inputAxis.GetAxisName(InputAxisType.LeftTrigger), out var leftTriggerMacName))
            inputAxis.SetAxisName(InputAxisType.LeftTrigger, leftTriggerMacName);
		
        if (axisDictionary.TryGetValue(inputAxis.GetAxisName(InputAxisType.RightTrigger), out var rightTriggerMacName))
            inputAxis.SetAxisName(InputAxisType.RightTrigger, rightTriggerMacName);


        // This runs after ChangeKey, so the saved key is already the Mac button. Switching the
        // axis off makes the d-pad read as a plain button, for example left as JoystickButton7.
        switch (keyCodeContainer.controllerAxis)
        {
            case InputAxisType.DPadLeft:
                keyCodeChangedInfosList[0].axisUsedBefore = keyCodeContainer.controllerAxisUsed;
                keyCodeChangedInfosList[0].keyCodeBefore = keyCodeContainer.controllerKey;

                keyCodeContainer.controllerAxisUsed = false;
                keyCodeContainer.controllerKey = KeyCode.JoystickButton7;
                break;
            case InputAxisType.DPadRight:
                keyCodeChangedInfosList[1].axisUsedBefore = keyCodeContainer.controllerAxisUsed;
                keyCodeChangedInfosList[1].keyCodeBefore = keyCodeContainer.controllerKey;
                
                keyCodeContainer.controllerAxisUsed = false;
                keyCodeContainer.controllerKey = KeyCode.JoystickButton8;
                break;
            case InputAxisType.DPadDown:
                keyCodeChangedInfosList[2].axisUsedBefore = keyCodeContainer.controllerAxisUsed;
                keyCodeChangedInfosList[2].keyCodeBefore = keyCodeContainer.controllerKey;
                
                keyCodeContainer.controllerAxisUsed = false;
                keyCodeContainer.controllerKey = KeyCode.JoystickButton6;
                break;
            case InputAxisType.DPadUp:
                keyCodeChangedInfosList[3].axisUsedBefore = keyCodeContainer.controllerAxisUsed;
                keyCodeChangedInfosList[3].keyCodeBefore = keyCodeContainer.controllerKey;
                
                keyCodeContainer.controllerAxisUsed = false;
                keyCodeContainer.controllerKey = KeyCode.JoystickButton5;
                break;
        }
    }

    private void ChangeAxisBack(KeyCodeContainer keyCodeContainer)
    {
        var leftTriggerAxisName = inputAxis.GetAxisName(InputAxisType.LeftTrigger);
        // With no matching value, FirstOrDefault returns a pair whose Key is null, so ?? keeps the
        // current name. Left_Trigger_Mac becomes Left_Trigger, and Left_Trigger stays as it is.
        var leftTriggerWindowsName = axisDictionary.FirstOrDefault(x => x.Value == leftTriggerAxisName).Key ?? leftTriggerAxisName;
        inputAxis.SetAxisName(InputAxisType.LeftTrigger, leftTriggerWindowsName);
		
        var rightTriggerAxisName = inputAxis.GetAxisName(InputAxisType.RightTrigger);
        var rightTriggerWindowsName = axisDictionary.FirstOrDefault(x => x.Value == rightTriggerAxisName).Key ?? rightTriggerAxisName;
        inputAxis.SetAxisName(InputAxisType.RightTrigger, rightTriggerWindowsName);
        
        // The restored key is the Mac button that ChangeKey produced, so ChangeKeyBack maps it on
        // to the Windows button before the axis flag is restored.
        switch (keyCodeContainer.controllerAxis)
        {
            case InputAxisType.DPadLeft:
                keyCodeContainer.controllerKey = keyCodeChangedInfosList[0].keyCodeBefore;
                ChangeKeyBack(keyCodeContainer);
                keyCodeContainer.controllerAxisUsed = keyCodeChangedInfosList[0].axisUsedBefore;
                break;
            case InputAxisType.DPadRight:
                keyCodeContainer.controllerKey = keyCodeChangedInfosList[1].keyCodeBefore;
                ChangeKeyBack(keyCodeContainer);
                keyCodeContainer.controllerAxisUsed = keyCodeChangedInfosList[1].axisUsedBefore;
                break;
            case InputAxisType.DPadDown:
                keyCodeContainer.controllerKey = keyCodeChangedInfosList[2].keyCodeBefore;
                ChangeKeyBack(keyCodeContainer);
                keyCodeContainer.controllerAxisUsed = keyCodeChangedInfosList[2].axisUsedBefore;
                break;
            case InputAxisType.DPadUp:
                keyCodeContainer.controllerKey = keyCodeChangedInfosList[3].keyCodeBefore;
                ChangeKeyBack(keyCodeContainer);
                keyCodeContainer.controllerAxisUsed = keyCodeChangedInfosList[3].axisUsedBefore;
                break;
        }
    }
}
