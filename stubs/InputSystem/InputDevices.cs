// Stand-in for the Input System's devices (InputDevice, Keyboard, Mouse, Gamepad): the controls the host sets, and `current`.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public abstract class InputDevice
    {
        internal readonly List<InputControl> controls = new List<InputControl>();
        internal long lastUsed;

        internal T Add<T>(string name) where T : InputControl, new()
        {
            // A control's path is built from its concrete class name, and BoundBy compares whole
            // paths, ignoring case. So a binding to <Gamepad> would not match a control on a class
            // derived from Gamepad, unlike the Input System, which matches derived layouts and
            // wildcards.
            var control = new T { device = this, path = "<" + GetType().Name + ">/" + name };
            controls.Add(control);
            return control;
        }
    }

    public class Keyboard : InputDevice
    {
        public static Keyboard current => InputSystem.GetDevice<Keyboard>();

        public ButtonControl cKey { get; }
        public ButtonControl eKey { get; }
        public ButtonControl rKey { get; }
        public ButtonControl wKey { get; }
        public ButtonControl sKey { get; }
        public ButtonControl aKey { get; }
        public ButtonControl dKey { get; }
        public ButtonControl mKey { get; }
        public ButtonControl spaceKey { get; }
        public ButtonControl escapeKey { get; }
        public ButtonControl leftShiftKey { get; }
        public ButtonControl leftCtrlKey { get; }

        public Keyboard()
        {
            cKey = Add<ButtonControl>("c");
            eKey = Add<ButtonControl>("e");
            rKey = Add<ButtonControl>("r");
            wKey = Add<ButtonControl>("w");
            sKey = Add<ButtonControl>("s");
            aKey = Add<ButtonControl>("a");
            dKey = Add<ButtonControl>("d");
            mKey = Add<ButtonControl>("m");
            spaceKey = Add<ButtonControl>("space");
            escapeKey = Add<ButtonControl>("escape");
            leftShiftKey = Add<ButtonControl>("leftShift");
            leftCtrlKey = Add<ButtonControl>("leftCtrl");
        }
    }

    public class Mouse : InputDevice
    {
        private int movedFor;   // the frame the host's latest move is meant for

        public static Mouse current => InputSystem.GetDevice<Mouse>();

        public ButtonControl leftButton { get; }
        public ButtonControl rightButton { get; }
        public Vector2Control delta { get; }   // a move lasts one frame

        public Mouse()
        {
            leftButton = Add<ButtonControl>("leftButton");
            rightButton = Add<ButtonControl>("rightButton");
            delta = Add<Vector2Control>("delta");
        }

        // The host moved the mouse for the coming frame: as the frame after it starts, the delta is zero again unless moved again.
        internal void Moved()
        {
            movedFor = Time.frameCount + 1;
            Engine.FrameStarted -= Settle;
            Engine.FrameStarted += Settle;
        }

        private void Settle()
        {
            if (Time.frameCount <= movedFor)
                return;
            Engine.FrameStarted -= Settle;
            delta.value = Vector2.zero;
            InputSystem.Changed(delta);
        }
    }

    public class Gamepad : InputDevice
    {
        public static Gamepad current => InputSystem.GetDevice<Gamepad>();

        public Vector2Control leftStick { get; }
        public Vector2Control rightStick { get; }
        public ButtonControl buttonSouth { get; }
        public ButtonControl buttonEast { get; }
        public ButtonControl buttonWest { get; }
        public ButtonControl buttonNorth { get; }
        public ButtonControl leftStickPress { get; }
        public ButtonControl leftShoulder { get; }
        public ButtonControl leftTrigger { get; }
        public ButtonControl rightTrigger { get; }
        public ButtonControl startButton { get; }
        public ButtonControl selectButton { get; }

        public Gamepad()
        {
            leftStick = Add<Vector2Control>("leftStick");
            rightStick = Add<Vector2Control>("rightStick");
            buttonSouth = Add<ButtonControl>("buttonSouth");
            buttonEast = Add<ButtonControl>("buttonEast");
            buttonWest = Add<ButtonControl>("buttonWest");
            buttonNorth = Add<ButtonControl>("buttonNorth");
            leftStickPress = Add<ButtonControl>("leftStickPress");
            leftShoulder = Add<ButtonControl>("leftShoulder");
            leftTrigger = Add<ButtonControl>("leftTrigger");
            rightTrigger = Add<ButtonControl>("rightTrigger");
            startButton = Add<ButtonControl>("start");
            selectButton = Add<ButtonControl>("select");
        }
    }
}
