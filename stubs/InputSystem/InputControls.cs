// Stand-in for the Input System's controls (InputControl, ButtonControl, Vector2Control): a value on a device.
using System;

namespace UnityEngine.InputSystem
{
    public abstract class InputControl
    {
        internal InputDevice device;
        internal string path;   // as a binding names it: "<Layout>/name"

        internal abstract float Magnitude { get; }
        internal abstract object Value { get; }

        internal bool BoundBy(string bindingPath) => string.Equals(path, bindingPath, StringComparison.OrdinalIgnoreCase);
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        internal TValue value;
        internal override object Value => value;
    }

    public class ButtonControl : InputControl<float>
    {
        internal const float PressPoint = 0.5f;
        internal override float Magnitude => Math.Abs(value);
    }

    public class Vector2Control : InputControl<Vector2>
    {
        internal override float Magnitude => value.magnitude;
    }
}
