using UnityEngine;

public class InputAxis
{
    //Name cÃ¡c axis cá»§a Editor
    static string none = null;
    private static string leftTriggerString = "Left_Trigger";
    private static string rightTriggerString = "Right_Trigger";
    private static string dPadLeftString = "DPad_Left";
    private static string dPadRightString = "DPad_Right";
    private static string dPadDownString = "DPad_Down";
    private static string dPadUpString = "DPad_Up";
    //New inputs
    InputProperty leftTrigger;
    InputProperty rightTrigger;
    InputProperty dPadLeft;
    InputProperty dPadRight;
    InputProperty dPadDown;
    InputProperty dPadUp;

    public InputAxis()
    {
        leftTrigger = new InputProperty(leftTriggerString);
        rightTrigger = new InputProperty(rightTriggerString);
        dPadLeft = new InputProperty(dPadLeftString);
        dPadRight = new InputProperty(dPadRightString);
        dPadDown = new InputProperty(dPadDownString);
        dPadUp = new InputProperty(dPadUpString);
    }

    /// <summary>
    /// Hi·ªán axis return true (v·∫´n ch·ªâ ho·∫°t ƒë·ªông khi ƒëang nh·∫•n gi·ªØ Axis thay v√¨ theo tr·∫°ng th√°i Press/Release)
    /// </summary>
    public bool GetAxis(InputAxisType axisType)
    {
        switch (axisType)
        {
            case InputAxisType.None:
                return false;
            case InputAxisType.LeftTrigger:
                return leftTrigger.GetInput();
            case InputAxisType.RightTrigger:
                return rightTrigger.GetInput();
            case InputAxisType.DPadLeft:
                return dPadLeft.GetInput();
            case InputAxisType.DPadRight:
                return dPadRight.GetInput();
            case InputAxisType.DPadDown:
                return dPadDown.GetInput();
            case InputAxisType.DPadUp:
                return dPadUp.GetInput();
            default:
                return false;

        }
    }

    /// <summary>
    /// Hi·ªán axis return true (ch·ªâ ho·∫°t ƒë·ªông khi ƒëang nh·∫•n gi·ªØ Axis thay v√¨ theo tr·∫°ng th√°i Press/Release)
    /// </summary>
    public bool GetAxisDown(InputAxisType axisType)
    {
        switch (axisType)
        {
            case InputAxisType.None:
                return false;
            case InputAxisType.LeftTrigger:
                return leftTrigger.GetInputDown();
            case InputAxisType.RightTrigger:
                return rightTrigger.GetInputDown();
            case InputAxisType.DPadLeft:
                return dPadLeft.GetInputDown();
            case InputAxisType.DPadRight:
                return dPadRight.GetInputDown();
            case InputAxisType.DPadDown:
                return dPadDown.GetInputDown();
            case InputAxisType.DPadUp:
                return dPadUp.GetInputDown();
            default:
                return false;

        }
    }

    /// <summary>
    /// Hi·ªán axis return true (ch·ªâ ho·∫°t ƒë·ªông khi ph·∫£i th·∫£ Axis thay v√¨ theo tr·∫°ng th√°i Press/Release)
    /// </summary>
    public bool GetAxisUp(InputAxisType axisType)
    {
        switch (axisType)
        {
            case InputAxisType.None:
                return false;
            case InputAxisType.LeftTrigger:
                return leftTrigger.GetInputUp();
            case InputAxisType.RightTrigger:
                return rightTrigger.GetInputUp();
            case InputAxisType.DPadLeft:
                return dPadLeft.GetInputUp();
            case InputAxisType.DPadRight:
                return dPadRight.GetInputUp();
            case InputAxisType.DPadDown:
                return dPadDown.GetInputUp();
            case InputAxisType.DPadUp:
                return dPadUp.GetInputUp();
            default:
                return false;

        }
    }

    /// <summary>
    /// Hi·ªán axis ƒëang ho·∫°t ƒë·ªông, return Axis name tr√°nh vi·ªác ph·∫£i g√µ Name ra ngo√†i
    /// </summary>
    public string GetAxisName(InputAxisType axisType)
    {
        switch (axisType)
        {
            case InputAxisType.None:
                return none;
            case InputAxisType.LeftTrigger:
                return leftTriggerString;
            case InputAxisType.RightTrigger:
                return rightTriggerString;
            case InputAxisType.DPadLeft:
                return dPadLeftString;
            case InputAxisType.DPadRight:
                return dPadRightString;
            case InputAxisType.DPadUp:
                return dPadUpString;
            case InputAxisType.DPadDown:
                return dPadDownString;
            default:
                return none;

        }
    }

    /// <summary>
    /// Set axis name (trong tr∆∞·ªùng h·ª£p c√°c b·∫°n t·ª± ƒë·ªô·ªông h√≥a vi·ªác set/setup Input th√¨ c√≥ th·ªÉ s·ª≠ d·ª•ng c√°i n√†y)
    /// </summary>
    public void SetAxisName(InputAxisType axisType, string axisName)
    {
        switch (axisType)
        {
            case InputAxisType.None:
                none = axisName;
                break;
            case InputAxisType.LeftTrigger:
                leftTriggerString = axisName;
                break;
            case InputAxisType.RightTrigger:
                rightTriggerString = axisName;
                break;
            case InputAxisType.DPadLeft:
                dPadLeftString = axisName;
                break;
            case InputAxisType.DPadRight:
                dPadRightString = axisName;
                break;
            case InputAxisType.DPadUp:
                dPadUpString = axisName;
                break;
            case InputAxisType.DPadDown:
                dPadDownString = axisName;
                break;
            default:
                none = axisName;
                break;

        }
    }
}
