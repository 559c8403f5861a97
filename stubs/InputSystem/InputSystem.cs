// Stand-in for the Input System's InputSystem class: the devices, and (host's part) pressing, releasing and setting controls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
        private static readonly List<InputDevice> devices = new List<InputDevice>();
        internal static readonly List<InputAction> enabledActions = new List<InputAction>();
        private static long uses;

        // With the engine's Reset: no devices, and no action listens until enabled again.
        static InputSystem()
        {
            Engine.ResetStatics += () =>
            {
                devices.Clear();
                enabledActions.Clear();
            };
        }

        public static TDevice AddDevice<TDevice>() where TDevice : InputDevice, new()
        {
            var device = new TDevice { lastUsed = ++uses };
            devices.Add(device);
            return device;
        }

        // The most recently added or used device of the type, or null.
        public static TDevice GetDevice<TDevice>() where TDevice : InputDevice =>
            devices.OfType<TDevice>().OrderBy(d => d.lastUsed).LastOrDefault();

        // Host's part: change a control; every enabled action bound to it reacts at once.
        public static void Press(ButtonControl control) => Set(control, 1f);

        public static void Release(ButtonControl control) => Set(control, 0f);

        public static void Set<TValue>(InputControl<TValue> control, TValue value) where TValue : struct
        {
            control.value = value;
            if (!devices.Contains(control.device))
                return;
            control.device.lastUsed = ++uses;
            if (control.device is Mouse mouse && mouse.delta == (InputControl)control)
                mouse.Moved();
            Changed(control);
        }

        internal static void Changed(InputControl control)
        {
            foreach (var action in enabledActions.ToArray())
            {
                if (action.enabled)
                    action.ControlChanged(control);
            }
        }

        // The added devices' controls that a binding path names.
        internal static IEnumerable<InputControl> FindControls(string path) =>
            devices.SelectMany(d => d.controls).Where(c => c.BoundBy(path));
    }
}
