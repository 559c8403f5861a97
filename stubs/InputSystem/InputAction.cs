// Stand-in for the Input System's actions (InputAction, InputActionMap, CallbackContext): bindings by control path, Enable/Disable, started/performed/canceled.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button,
        PassThrough
    }

    public enum InputActionPhase
    {
        Disabled,
        Waiting,
        Started,
        Performed,
        Canceled
    }

    public class InputAction
    {
        // A binding: one control path, or a composite ("2DVector") whose parts (up/down/left/right) are paths.
        internal class Binding
        {
            public string path;
            public readonly List<KeyValuePair<string, string>> parts = new List<KeyValuePair<string, string>>();

            public bool Uses(InputControl control)
            {
                if (path != null)
                    return InputSystem.Matches(control, path);
                return parts.Exists(p => InputSystem.Matches(control, p.Value));
            }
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
                binding.parts.Add(new KeyValuePair<string, string>(part.ToLowerInvariant(), path));
                return this;
            }
        }

        public struct CallbackContext
        {
            private readonly object value;

            internal CallbackContext(InputAction action, InputActionPhase phase, InputControl control, object value)
            {
                this.action = action;
                this.phase = phase;
                this.control = control;
                this.value = value;
            }

            public InputAction action { get; }
            public InputActionPhase phase { get; }
            public InputControl control { get; }
            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;

            public TValue ReadValue<TValue>() where TValue : struct
            {
                return Convert<TValue>(value, action);
            }
        }

        private readonly List<Binding> bindings = new List<Binding>();
        private Binding activeBinding;
        private object value;

        public string name { get; }
        public InputActionType type { get; }
        public InputActionMap actionMap { get; internal set; }
        public bool enabled { get; private set; }
        public InputActionPhase phase { get; private set; } = InputActionPhase.Disabled;
        public InputControl activeControl { get; private set; }

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.name = name;
            this.type = type;
            if (binding != null)
                AddBinding(binding);
        }

        public void AddBinding(string path)
        {
            bindings.Add(new Binding { path = path });
        }

        public CompositeSyntax AddCompositeBinding(string composite)
        {
            var binding = new Binding();
            bindings.Add(binding);
            return new CompositeSyntax(binding);
        }

        public TValue ReadValue<TValue>() where TValue : struct
        {
            return Convert<TValue>(value, this);
        }

        public void Enable()
        {
            if (enabled)
                return;
            enabled = true;
            phase = InputActionPhase.Waiting;
            InputSystem.enabledActions.Add(this);
            // Initial state check: a value action whose control is already actuated starts at once.
            if (type != InputActionType.Button)
                Evaluate(null, null);
        }

        public void Disable()
        {
            if (!enabled)
                return;
            enabled = false;
            InputSystem.enabledActions.Remove(this);
            bool inProgress = phase == InputActionPhase.Started || phase == InputActionPhase.Performed;
            activeBinding = null;
            value = Zero(value);
            if (inProgress)
                Fire(InputActionPhase.Canceled, activeControl);
            if (!enabled)
                phase = InputActionPhase.Disabled;
        }

        internal void ControlChanged(InputControl control)
        {
            var binding = bindings.Find(b => b.Uses(control));
            if (binding != null)
                Evaluate(binding, control);
        }

        // The changed binding drives the action while actuated; when it lets go, the strongest other actuated binding takes over.
        private void Evaluate(Binding changed, InputControl control)
        {
            float magnitude = 0f;
            object newValue = changed == null ? null : Read(changed, control, out magnitude, out control);
            if (!Actuated(magnitude))
            {
                if (changed != null && activeBinding != null && changed != activeBinding)
                    return;
                foreach (var binding in bindings)
                {
                    object otherValue = Read(binding, null, out float otherMagnitude, out InputControl otherControl);
                    if (binding != changed && Actuated(otherMagnitude) && otherMagnitude > magnitude)
                    {
                        changed = binding;
                        newValue = otherValue;
                        magnitude = otherMagnitude;
                        control = otherControl;
                    }
                }
            }

            bool now = Actuated(magnitude);
            bool was = phase == InputActionPhase.Started || phase == InputActionPhase.Performed;
            activeBinding = now ? changed : null;
            value = now ? newValue : Zero(newValue ?? value);
            if (now && !was)
            {
                Fire(InputActionPhase.Started, control);
                if (phase == InputActionPhase.Started)
                    Fire(InputActionPhase.Performed, control);
            }
            else if (now && type != InputActionType.Button)
            {
                Fire(InputActionPhase.Performed, control);
            }
            else if (!now && was)
            {
                Fire(InputActionPhase.Canceled, control);
                if (phase == InputActionPhase.Canceled)
                    phase = InputActionPhase.Waiting;
            }
        }

        private bool Actuated(float magnitude)
        {
            return type == InputActionType.Button ? magnitude >= ButtonControl.PressPoint : magnitude > 0f;
        }

        // Current value of a binding: the changed control if it is one of its own, else its strongest control; a 2DVector composite from its parts.
        private static object Read(Binding binding, InputControl changed, out float magnitude, out InputControl control)
        {
            if (binding.path != null)
            {
                control = changed;
                if (control == null)
                {
                    foreach (var candidate in InputSystem.FindControls(binding.path))
                    {
                        if (control == null || candidate.EvaluateMagnitude() > control.EvaluateMagnitude())
                            control = candidate;
                    }
                }
                magnitude = control == null ? 0f : control.EvaluateMagnitude();
                return control?.ReadValueAsObject();
            }

            float up = 0f, down = 0f, left = 0f, right = 0f;
            InputControl strongest = null;
            foreach (var part in binding.parts)
            {
                foreach (var candidate in InputSystem.FindControls(part.Value))
                {
                    float m = candidate.EvaluateMagnitude();
                    if (strongest == null || m > strongest.EvaluateMagnitude())
                        strongest = candidate;
                    if (part.Key == "up") up = Math.Max(up, m);
                    else if (part.Key == "down") down = Math.Max(down, m);
                    else if (part.Key == "left") left = Math.Max(left, m);
                    else if (part.Key == "right") right = Math.Max(right, m);
                }
            }
            control = changed ?? strongest;
            var vector = new Vector2(right - left, up - down);
            if (vector.magnitude > 1f)
                vector = vector.normalized;
            magnitude = vector.magnitude;
            return vector;
        }

        private void Fire(InputActionPhase newPhase, InputControl control)
        {
            phase = newPhase;
            activeControl = control;
            var handler = newPhase == InputActionPhase.Started ? started : newPhase == InputActionPhase.Performed ? performed : canceled;
            handler?.Invoke(new CallbackContext(this, newPhase, control, value));
        }

        private static object Zero(object v)
        {
            if (v is Vector2)
                return Vector2.zero;
            return v is float ? 0f : (object)null;
        }

        private static TValue Convert<TValue>(object v, InputAction action) where TValue : struct
        {
            if (v == null)
                return default;
            if (v is TValue typed)
                return typed;
            throw new InvalidOperationException($"Cannot read value of type '{typeof(TValue).Name}' from action '{action?.name}' (its value is a {v.GetType().Name})");
        }

        public override string ToString()
        {
            return actionMap == null ? name : actionMap.name + "/" + name;
        }
    }

    public class InputActionMap
    {
        private readonly List<InputAction> actionList = new List<InputAction>();

        public string name { get; }
        public IReadOnlyList<InputAction> actions => actionList;
        public bool enabled => actionList.Exists(a => a.enabled);

        public InputActionMap(string name = null)
        {
            this.name = name;
        }

        public InputAction AddAction(string name, InputActionType type = InputActionType.Value, string binding = null)
        {
            var action = new InputAction(name, type, binding) { actionMap = this };
            actionList.Add(action);
            return action;
        }

        public InputAction FindAction(string actionName, bool throwIfNotFound = false)
        {
            var action = actionList.Find(a => string.Equals(a.name, actionName, StringComparison.OrdinalIgnoreCase));
            if (action == null && throwIfNotFound)
                throw new ArgumentException($"No action '{actionName}' in map '{name}'");
            return action;
        }

        public void Enable()
        {
            foreach (var action in actionList.ToArray())
                action.Enable();
        }

        public void Disable()
        {
            foreach (var action in actionList.ToArray())
                action.Disable();
        }
    }
}
