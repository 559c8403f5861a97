/// <summary>
/// Names the triggers and d-pad directions read through InputAxis; None selects neither.
/// </summary>
public enum InputAxisType
{
    None,
    LeftTrigger,
    RightTrigger,
    DPadLeft,
    DPadRight,
    DPadUp,
    DPadDown,
}
