/*
 * Builds the game's Gameplay input map in code, with twelve actions that each have a keyboard or
 * mouse binding and a gamepad binding, and wraps it in GameplayActions. GameplayActions finds each
 * action by name, enables or disables the whole map, and subscribes one IGameplayActions listener
 * to every action. Nothing fires until Gameplay.Enable is called. SetCallbacks can be called at
 * any time, because it swaps listeners without leaving the old one attached.
 */
using System;
using UnityEngine.InputSystem;

// The game's input actions (what Unity generates from the input actions file): the Gameplay map and its twelve actions.
public class InputActionsAsset
{
    public GameplayActions Gameplay { get; }

    public InputActionsAsset()
    {
        // The map starts disabled, so none of its actions react to devices until
        // GameplayActions.Enable enables it.
        var map = new InputActionMap("Gameplay");

        var move = map.AddAction("Move", InputActionType.Value);
        // The 2DVector composite turns the four keys into one Vector2 value, so W alone reads (0,
        // 1) and A alone reads (-1, 0).
        move.AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/w")
            .With("Down", "<Keyboard>/s")
            .With("Left", "<Keyboard>/a")
            .With("Right", "<Keyboard>/d");
        // A second, plain binding on the same action lets the gamepad's left stick drive Move too,
        // with no separate action.
        move.AddBinding("<Gamepad>/leftStick");

        // The path given to AddAction becomes the first binding, and AddBinding appends the
        // gamepad one, so each of these actions has two bindings.
        map.AddAction("Look", InputActionType.Value, "<Mouse>/delta").AddBinding("<Gamepad>/rightStick");
        map.AddAction("Jump", InputActionType.Button, "<Keyboard>/space").AddBinding("<Gamepad>/buttonSouth");
        map.AddAction("Dodge", InputActionType.Button, "<Keyboard>/leftCtrl").AddBinding("<Gamepad>/buttonEast");
        map.AddAction("Interact", InputActionType.Button, "<Keyboard>/e").AddBinding("<Gamepad>/buttonWest");
        map.AddAction("Sneak", InputActionType.Button, "<Keyboard>/c").AddBinding("<Gamepad>/leftStickPress");
        map.AddAction("ArmWeapon", InputActionType.Button, "<Keyboard>/r").AddBinding("<Gamepad>/buttonNorth");
        map.AddAction("Attack", InputActionType.Button, "<Mouse>/leftButton").AddBinding("<Gamepad>/rightTrigger");
        map.AddAction("Sprint", InputActionType.Button, "<Keyboard>/leftShift").AddBinding("<Gamepad>/leftShoulder");
        map.AddAction("Aim", InputActionType.Button, "<Mouse>/rightButton").AddBinding("<Gamepad>/leftTrigger");
        map.AddAction("Pause", InputActionType.Button, "<Keyboard>/escape").AddBinding("<Gamepad>/start");
        map.AddAction("Map", InputActionType.Button, "<Keyboard>/m").AddBinding("<Gamepad>/select");

        Gameplay = new GameplayActions(map);
    }

    public class GameplayActions
    {
        private readonly InputActionMap map;
        /// <summary>
        /// Holds the listener attached at present, so the next SetCallbacks can detach it first.
        /// </summary>
        private IGameplayActions callbacks;

        public GameplayActions(InputActionMap map)
        {
            this.map = map;
        }

        /// <summary>
        /// Each access searches the map by name with throwIfNotFound set, so a name that differs
        /// from the one used in the constructor throws here instead of yielding null.
        /// </summary>
        public InputAction Move => map.FindAction("Move", true);
        public InputAction Look => map.FindAction("Look", true);
        public InputAction Jump => map.FindAction("Jump", true);
        public InputAction Dodge => map.FindAction("Dodge", true);
        public InputAction Interact => map.FindAction("Interact", true);
        public InputAction Sneak => map.FindAction("Sneak", true);
        public InputAction ArmWeapon => map.FindAction("ArmWeapon", true);
        public InputAction Attack => map.FindAction("Attack", true);
        public InputAction Sprint => map.FindAction("Sprint", true);
        public InputAction Aim => map.FindAction("Aim", true);
        public InputAction Pause => map.FindAction("Pause", true);
        public InputAction Map => map.FindAction("Map", true);

        public void Enable()
        {
            map.Enable();
        }

        public void Disable()
        {
            map.Disable();
        }

        /// <summary>
        /// Detaching before attaching means calling this twice with the same listener leaves one
        /// subscription and not two, and passing null only detaches the current one.
        /// </summary>
        public void SetCallbacks(IGameplayActions instance)
        {
            if (callbacks != null)
                Wire(callbacks, false);
            callbacks = instance;
            if (instance != null)
                Wire(instance, true);
        }

        /// <summary>
        /// Each method group makes a new delegate on every call, but delegates compare equal by
        /// target and method, so the removal pass finds the handlers the add pass attached.
        /// </summary>
        private void Wire(IGameplayActions actions, bool add)
        {
            Wire(Move, actions.OnMove, add);
            Wire(Look, actions.OnLook, add);
            Wire(Jump, actions.OnJump, add);
            Wire(Dodge, actions.OnDodge, add);
            Wire(Interact, actions.OnInteract, add);
            Wire(Sneak, actions.OnSneak, add);
            Wire(ArmWeapon, actions.OnArmWeapon, add);
            Wire(Attack, actions.OnAttack, add);
            Wire(Sprint, actions.OnSprint, add);
            Wire(Aim, actions.OnAim, add);
            Wire(Pause, actions.OnPause, add);
            Wire(Map, actions.OnMap, add);
        }

        /// <summary>
        /// Handlers are attached to all three phases, so one handler receives each of them: a
        /// button press gives started and then performed, and its release gives canceled, and the
        /// handler has to tell them apart by context.
        /// </summary>
        private static void Wire(InputAction action, Action<InputAction.CallbackContext> handler, bool add)
        {
            if (add)
            {
                action.started += handler;
                action.performed += handler;
                action.canceled += handler;
            }
            else
            {
                action.started -= handler;
                action.performed -= handler;
                action.canceled -= handler;
            }
        }
    }

    /// <summary>
    /// Each method matches the action of the same name, and all of them are attached together by
    /// SetCallbacks.
    /// </summary>
    public interface IGameplayActions
    {
        void OnMove(InputAction.CallbackContext context);
        void OnLook(InputAction.CallbackContext context);
        void OnJump(InputAction.CallbackContext context);
        void OnDodge(InputAction.CallbackContext context);
        void OnInteract(InputAction.CallbackContext context);
        void OnSneak(InputAction.CallbackContext context);
        void OnArmWeapon(InputAction.CallbackContext context);
        void OnAttack(InputAction.CallbackContext context);
        void OnSprint(InputAction.CallbackContext context);
        void OnAim(InputAction.CallbackContext context);
        void OnPause(InputAction.CallbackContext context);
        void OnMap(InputAction.CallbackContext context);
    }
}
