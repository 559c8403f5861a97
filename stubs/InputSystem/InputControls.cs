// Stand-in for the Input System's controls (InputControl, AxisControl, ButtonControl, KeyControl, Vector2Control, StickControl): a named value on a device.
using System;

namespace UnityEngine.InputSystem
{
    public abstract class InputControl
    {
        public string name { get; private set; }
        public InputDevice device { get; private set; }
        public string path => "/" + device.name + "/" + name;

        internal void Setup(InputDevice owner, string controlName)
        {
            device = owner;
            name = controlName;
        }

        public abstract float EvaluateMagnitude();
        public abstract object ReadValueAsObject();

        public override string ToString()
        {
            return path;
        }
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        internal TValue value;

        public TValue ReadValue()
        {
            return value;
        }

        public override object ReadValueAsObject()
        {
            return value;
        }
    }

    public class AxisControl : InputControl<float>
    {
        public override float EvaluateMagnitude()
        {
            return Math.Abs(value);
        }
    }

    public class ButtonControl : AxisControl
    {
        public const float PressPoint = 0.5f;

    }

    public class KeyControl : ButtonControl
    {
    }

    public class Vector2Control : InputControl<Vector2>
    {
        public override float EvaluateMagnitude()
        {
            return value.magnitude;
        }
    }

    public class StickControl : Vector2Control
    {
    }
}
