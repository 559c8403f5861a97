using UnityEngine;

public class InputProperty
{
    private string name;

    private bool isAxisPressed;
    public InputProperty(string name)
    {
        this.name = name;
    }

    private bool InputDown
    {
        get
        {
            // Only these two exact names read the negative side of the axis; any other name,
            // including a renamed one, fires above 0.19. Raw -0.5 on DPad_Left counts as down.
            if (name.Equals("DPad_Left") || name.Equals("DPad_Down"))
            {
                return Input.GetAxisRaw(name) < -0.19f;
            }
            return Input.GetAxisRaw(name) > 0.19f;
        }
    }

    public bool GetInput()
    {
        return InputDown;
    }

    /// <summary>
    /// Hiện axis return true (chỉ hoạt động khi đang nhấn giữ Axis thay vì theo trạng thái Press/Release)
    /// </summary>
    public bool GetInputDown()
    {
        
        // Fires once per press, then stays false until GetInputUp sees the release and clears the
        // flag.
        if (InputDown && !isAxisPressed)
        {
            isAxisPressed = true;

            return true;
        }
        return false;
        
    }

    /// <summary>
    /// Hiện axis return true (chỉ hoạt động khi phải thả Axis thay vì theo trạng thái Press/Release)
    /// </summary>
    public bool GetInputUp()
    {
        if (!InputDown && isAxisPressed)
        {
            isAxisPressed = false;
            return true;
        }
        return false;
    }
}
