// Stand-in for the Input System's devices (InputDevice, Keyboard, Mouse, Gamepad): their controls by name, and `current`.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public abstract class InputDevice
    {
        private readonly List<InputControl> controls = new List<InputControl>();

        public string name { get; internal set; }
        public string layout => GetType().Name;
        public IReadOnlyList<InputControl> allControls => controls;
        public bool added { get; internal set; }
        internal long lastUsed;

        public InputControl this[string controlName]
        {
            get
            {
                var control = controls.Find(c => string.Equals(c.name, controlName, StringComparison.OrdinalIgnoreCase));
                if (control == null)
                    throw new KeyNotFoundException($"Cannot find control '{controlName}' on device '{name}'");
                return control;
            }
        }

        protected T Add<T>(string controlName) where T : InputControl, new()
        {
            var control = new T();
            control.Setup(this, controlName);
            controls.Add(control);
            return control;
        }

        public abstract void MakeCurrent();
        internal abstract void OnRemoved();
    }

    public class Keyboard : InputDevice
    {
        private static readonly string[] namedKeys =
        {
            "space", "escape", "leftShift", "leftCtrl"
        };

        public static Keyboard current { get; private set; }

        public Keyboard()
        {
            for (char c = 'a'; c <= 'z'; c++)
                Add<KeyControl>(c.ToString());
            foreach (var key in namedKeys)
                Add<KeyControl>(key);
        }

        public KeyControl cKey => (KeyControl)this["c"];
        public KeyControl eKey => (KeyControl)this["e"];
        public KeyControl rKey => (KeyControl)this["r"];
        public KeyControl wKey => (KeyControl)this["w"];
        public KeyControl spaceKey => (KeyControl)this["space"];
        public KeyControl escapeKey => (KeyControl)this["escape"];
        public KeyControl leftShiftKey => (KeyControl)this["leftShift"];
        public KeyControl leftCtrlKey => (KeyControl)this["leftCtrl"];

        public override void MakeCurrent()
        {
            current = this;
        }

        internal override void OnRemoved()
        {
            if (current == this)
                current = InputSystem.GetDevice<Keyboard>();
        }
    }

    public class Mouse : InputDevice
    {
        public static Mouse current { get; private set; }

        public ButtonControl leftButton { get; }
        public ButtonControl rightButton { get; }
        public Vector2Control delta { get; }   // the host sets it back to zero (Unity does each frame)

        public Mouse()
        {
            leftButton = Add<ButtonControl>("leftButton");
            rightButton = Add<ButtonControl>("rightButton");
            delta = Add<Vector2Control>("delta");
        }

        public override void MakeCurrent()
        {
            current = this;
        }

        internal override void OnRemoved()
        {
            if (current == this)
                current = InputSystem.GetDevice<Mouse>();
        }
    }

    public class Gamepad : InputDevice
    {
        public static Gamepad current { get; private set; }

        public StickControl leftStick { get; }
        public StickControl rightStick { get; }
        public ButtonControl buttonSouth { get; }
        public ButtonControl buttonEast { get; }
        public ButtonControl leftShoulder { get; }
        public ButtonControl startButton { get; }

        public Gamepad()
        {
            leftStick = Add<StickControl>("leftStick");
            rightStick = Add<StickControl>("rightStick");
            buttonSouth = Add<ButtonControl>("buttonSouth");
            buttonEast = Add<ButtonControl>("buttonEast");
            leftShoulder = Add<ButtonControl>("leftShoulder");
            startButton = Add<ButtonControl>("start");
            // Controls the actions are bound to by path alone
            foreach (var control in new[] { "buttonWest", "buttonNorth", "leftTrigger", "rightTrigger", "select", "leftStickPress" })
                Add<ButtonControl>(control);
        }

        public override void MakeCurrent()
        {
            current = this;
        }

        internal override void OnRemoved()
        {
            if (current == this)
                current = InputSystem.GetDevice<Gamepad>();
        }
    }
}
