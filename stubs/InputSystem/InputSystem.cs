// Stand-in for the Input System's InputSystem class: the devices, and (host's part) pressing, releasing and setting controls.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
        private static readonly List<InputDevice> deviceList = new List<InputDevice>();
        internal static readonly List<InputAction> enabledActions = new List<InputAction>();
        private static long useCounter;

        static InputSystem()
        {
            Engine.ResetStatics += Reset;
        }

        // With the engine's Reset: no devices, and no action hears anything until enabled again.
        private static void Reset()
        {
            foreach (var device in deviceList.ToArray())
                RemoveDevice(device);
            enabledActions.Clear();
        }

        public static IReadOnlyList<InputDevice> devices => deviceList;

        public static TDevice AddDevice<TDevice>(string name = null) where TDevice : InputDevice, new()
        {
            var device = new TDevice();
            string layout = device.layout;
            int count = deviceList.FindAll(d => d.layout == layout).Count;
            device.name = name ?? (count == 0 ? layout : layout + count);
            device.added = true;
            device.lastUsed = ++useCounter;
            deviceList.Add(device);
            device.MakeCurrent();
            return device;
        }

        public static void RemoveDevice(InputDevice device)
        {
            if (!deviceList.Remove(device))
                return;
            device.added = false;
            device.OnRemoved();
        }

        // The most recently added or used device of the type, or null.
        public static TDevice GetDevice<TDevice>() where TDevice : InputDevice
        {
            TDevice found = null;
            foreach (var device in deviceList)
            {
                if (device is TDevice typed && (found == null || typed.lastUsed > found.lastUsed))
                    found = typed;
            }
            return found;
        }

        // Host's part: change a control; every enabled action bound to it reacts at once.
        public static void Press(ButtonControl control)
        {
            Set(control, 1f);
        }

        public static void Release(ButtonControl control)
        {
            Set(control, 0f);
        }

        public static void Set<TValue>(InputControl<TValue> control, TValue value) where TValue : struct
        {
            control.value = value;
            if (!control.device.added)
                return;
            control.device.lastUsed = ++useCounter;
            control.device.MakeCurrent();
            foreach (var action in enabledActions.ToArray())
            {
                if (action.enabled)
                    action.ControlChanged(control);
            }
        }

        // Controls of the added devices matching a binding path: "<Layout>/control" or "/DeviceName/control".
        internal static List<InputControl> FindControls(string path)
        {
            var found = new List<InputControl>();
            foreach (var device in deviceList)
            {
                foreach (var control in device.allControls)
                {
                    if (Matches(control, path))
                        found.Add(control);
                }
            }
            return found;
        }

        internal static bool Matches(InputControl control, string path)
        {
            int slash = path.IndexOf('/', 1);
            if (slash < 0 || !string.Equals(path.Substring(slash + 1), control.name, StringComparison.OrdinalIgnoreCase))
                return false;
            string devicePart = path.Substring(0, slash);
            if (!devicePart.StartsWith("<"))
                return string.Equals(devicePart.TrimStart('/'), control.device.name, StringComparison.OrdinalIgnoreCase);
            string layout = devicePart.Trim('<', '>');
            for (var type = control.device.GetType(); type != typeof(object); type = type.BaseType)
            {
                if (string.Equals(type.Name, layout, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }
    }
}
