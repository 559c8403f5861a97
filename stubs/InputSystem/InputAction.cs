// Stand-in for the Input System's actions (InputAction, InputActionMap, CallbackContext): bindings by control path, Enable/Disable, started/performed/canceled.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button
    }

    /// <summary>
    /// Here the phase type is internal and has only the three callback phases, while the Input
    /// System's public InputActionPhase also has Disabled and Waiting, and an action exposes it.
    /// </summary>
    internal enum InputActionPhase
    {
        Started,
        Performed,
        Canceled
    }

    public class InputAction
    {
        // A binding: one control path, or a 2DVector composite whose parts (up, down, left, right) each name a path.
        internal class Binding
        {
            public bool composite;
            public readonly List<(string part, string path)> paths = new List<(string, string)>();
        }

        public struct CompositeSyntax
        {
            private readonly Binding binding;

            internal CompositeSyntax(Binding binding)
            {
                this.binding = binding;
            }

            public CompositeSyntax With(string part, string path)
            {
                binding.paths.Add((part.ToLowerInvariant(), path));
                return this;
            }
        }

        public struct CallbackContext
        {
            private readonly InputActionPhase phase;
            private readonly object value;

            internal CallbackContext(InputActionPhase phase, InputControl control, object value)
            {
                this.phase = phase;
                this.control = control;
                this.value = value;
            }

            public InputControl control { get; }
            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;

            // The action's value at this callback; zero once canceled.
            public TValue ReadValue<TValue>() where TValue : struct => value == null ? default : (TValue)value;
        }

        private readonly List<Binding> bindings = new List<Binding>();
        private readonly bool isButton;
        private bool inProgress;        // started and not yet canceled
        private InputControl driver;    // the control its value comes from
        private object value;

        public string name { get; }
        public InputActionMap actionMap { get; }
        public bool enabled { get; private set; }

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        internal InputAction(InputActionMap map, string name, InputActionType type)
        {
            actionMap = map;
            this.name = name;
            isButton = type == InputActionType.Button;
        }

        public void AddBinding(string path)
        {
            var binding = new Binding();
            binding.paths.Add((null, path));
            bindings.Add(binding);
        }

        /// <summary>
        /// The composite name is ignored: every composite is read as a 2D vector from up, down,
        /// left and right parts, whereas the Input System chooses the composite type by this name.
        /// </summary>
        public CompositeSyntax AddCompositeBinding(string composite)
        {
            var binding = new Binding { composite = true };
            bindings.Add(binding);
            return new CompositeSyntax(binding);
        }

        public void Enable()
        {
            if (enabled)
                return;
            enabled = true;
            InputSystem.enabledActions.Add(this);
            // A value action whose control is already moved starts at once; a button waits for its next press.
            if (!isButton)
                Evaluate();
        }

        public void Disable()
        {
            if (!enabled)
                return;
            enabled = false;
            InputSystem.enabledActions.Remove(this);
            if (inProgress)
                Cancel();
        }

        internal void ControlChanged(InputControl control)
        {
            if (bindings.Any(b => b.paths.Any(p => control.BoundBy(p.path))))
                Evaluate();
        }

        // The strongest actuated binding drives the action; a button counts as actuated from its press point on.
        private void Evaluate()
        {
            float strongest = 0f;
            object newValue = null;
            InputControl control = null;
            foreach (var binding in bindings)
            {
                object v = Read(binding, out float magnitude, out InputControl c);
                if (magnitude > strongest)
                    (strongest, newValue, control) = (magnitude, v, c);
            }
            if (isButton ? strongest < ButtonControl.PressPoint : strongest <= 0f)
            {
                if (inProgress)
                    Cancel();
                return;
            }
            (value, driver) = (newValue, control);
            if (inProgress && isButton)
                return;
            if (!inProgress)
            {
                inProgress = true;
                Fire(started, InputActionPhase.Started);
                if (!inProgress)   // a started handler disabled it
                    return;
            }
            Fire(performed, InputActionPhase.Performed);
        }

        // A binding's value, magnitude and strongest control; a composite sums its parts as directions.
        private static object Read(Binding binding, out float magnitude, out InputControl control)
        {
            magnitude = 0f;
            control = null;
            var vector = Vector2.zero;
            foreach (var (part, path) in binding.paths)
            {
                foreach (var c in InputSystem.FindControls(path))
                {
                    float m = c.Magnitude;
                    if (control == null || m > magnitude)
                        (control, magnitude) = (c, m);
                    if (part == "up") vector.y += m;
                    else if (part == "down") vector.y -= m;
                    else if (part == "left") vector.x -= m;
                    else if (part == "right") vector.x += m;
                }
            }
            if (!binding.composite)
                return control?.Value;
            // Here parts add their analog magnitudes and only vectors longer than one are
            // normalized, while the library's default 2DVector mode reads each part as pressed or
            // not and normalizes any nonzero result.
            if (vector.magnitude > 1f)
                vector = vector.normalized;
            magnitude = vector.magnitude;
            return vector;
        }

        private void Cancel()
        {
            inProgress = false;
            value = null;
            Fire(canceled, InputActionPhase.Canceled);
        }

        private void Fire(Action<CallbackContext> handler, InputActionPhase phase)
        {
            handler?.Invoke(new CallbackContext(phase, driver, value));
        }
    }

    public class InputActionMap
    {
        private readonly string mapName;
        private readonly List<InputAction> list = new List<InputAction>();

        public InputActionMap(string name)
        {
            mapName = name;
        }

        public IReadOnlyList<InputAction> actions => list;

        public InputAction AddAction(string name, InputActionType type, string binding = null)
        {
            var action = new InputAction(this, name, type);
            if (binding != null)
                action.AddBinding(binding);
            list.Add(action);
            return action;
        }

        public InputAction FindAction(string actionName, bool throwIfNotFound = false)
        {
            // Names must match exactly here, case included, while the library's FindAction ignores
            // case.
            var action = list.Find(a => a.name == actionName);
            if (action == null && throwIfNotFound)
                throw new ArgumentException($"Map '{mapName}' has no action named '{actionName}'");
            return action;
        }

        public void Enable()
        {
            list.ForEach(a => a.Enable());
        }

        public void Disable()
        {
            list.ForEach(a => a.Disable());
        }
    }
}
