using UnityEngine;

public class InputAxis
{
    //Name các axis của Editor
    static string none = null;
    /// <summary>
    /// These names are static and shared by every InputAxis. A change made through SetAxisName only
    /// reaches instances constructed afterwards.
    /// </summary>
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

    /// <summary>
    /// Each InputProperty copies the current name here, so a later SetAxisName call does not reach
    /// this instance.
    /// </summary>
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
    /// Hiện axis return true (vẫn chỉ hoạt động khi đang nhấn giữ Axis thay vì theo trạng thái Press/Release)
    /// </summary>
    public bool GetAxis(InputAxisType axisType)
    {
        // Reads the level, not an edge, so this is true on every call while the axis is past its
        // 0.19 dead zone.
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
    /// Hiện axis return true (chỉ hoạt động khi đang nhấn giữ Axis thay vì theo trạng thái Press/Release)
    /// </summary>
    public bool GetAxisDown(InputAxisType axisType)
    {
        // The press flag lives in each InputProperty, so a down is reported once per press. It is
        // reported again only after GetAxisUp has seen the release. A press and release that both
        // fall between two calls are missed.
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
    /// Hiện axis return true (chỉ hoạt động khi phải thả Axis thay vì theo trạng thái Press/Release)
    /// </summary>
    public bool GetAxisUp(InputAxisType axisType)
    {
        // Returns true once per release, and only after GetAxisDown has reported the matching
        // press.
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
    /// Hiện axis đang hoạt động, return Axis name tránh việc phải gõ Name ra ngoài
    /// </summary>
    public string GetAxisName(InputAxisType axisType)
    {
        // None and unmatched values return the fallback, which stays null unless SetAxisName
        // stored a name for None.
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
    /// Set axis name (trong trường hợp các bạn tự độộng hóa việc set/setup Input thì có thể sử dụng cái này)
    /// </summary>
    public void SetAxisName(InputAxisType axisType, string axisName)
    {
        // None and unknown values both write the shared fallback that GetAxisName returns for
        // them. A null name stored for a real axis makes any InputAxis built later throw when that
        // axis is read.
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
