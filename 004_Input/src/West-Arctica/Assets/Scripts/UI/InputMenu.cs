/*
 * Runs the pause menu and its key-binding screen. A pause input from the player's input provider
 * switches between paused and running, and buttons in the menu let the player rebind each of eight
 * actions separately for keyboard and controller. Clicking a binding button stores that action's
 * KeyCodeContainer in keyCodeTmp and raises a rebinding flag. Keyboard and mouse presses are then
 * captured in OnGUI and controller buttons and axes in Update; a captured input is written into
 * that container, the flag is cleared and every label is refreshed. Pausing freezes the time
 * scale, disables the Cinemachine brain, frees the cursor and publishes the state through a shared
 * BoolVariable. On macOS the controller button codes are translated once in Awake, and the D-pad
 * is read as buttons instead of axes.
 */
using System;
using Cinemachine;
using UnityAtoms;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Pause and Resume use the CinemachineBrain found on the main camera in Start, and Update uses the
/// IInputProvider on the object tagged Player.
/// </summary>
public class InputMenu : MonoBehaviour
{
    /// <summary>
    /// Looked up by the Player tag in Start and used only to fetch the input provider, so Start
    /// requires an object with that tag.
    /// </summary>
    private GameObject player;
    /// <summary>
    /// Polled every Update for the pause input; the same input both opens and closes the menu.
    /// </summary>
    private IInputProvider inputProvider;
    /// <summary>
    /// Set to true in Pause and false in Resume, so other objects reading this Unity Atoms variable
    /// can react to the pause state.
    /// </summary>
    [SerializeField] private BoolVariable pausedVariable;
    /// <summary>
    /// Stays null when there is no main camera at Start; Pause switches it off and Resume switches
    /// it back on to stop camera movement while the menu is open.
    /// </summary>
    private CinemachineBrain cameraController;
    /// <summary>
    /// Only used in Awake, on macOS, to translate the default joystick button codes below.
    /// </summary>
    private KeyCodeDictionary keyCodeDictionary = new KeyCodeDictionary();

    /// <summary>
    /// Each of these sixteen buttons starts a rebind for one action. The keyboard ones set the
    /// keyboard key and the controller ones set the controller input of the same container; the
    /// first child of each must carry the label text.
    /// </summary>
    [SerializeField] private GameObject keyboardInteractButton;
    [SerializeField] private GameObject keyboardJumpButton;
    [SerializeField] private GameObject keyboardAttackButton;
    [SerializeField] private GameObject keyboardDodgeButton;
    [SerializeField] private GameObject keyboardSprintButton;
    [SerializeField] private GameObject keyboardSneakButton;
    [SerializeField] private GameObject keyboardPauseGameButton;
    [SerializeField] private GameObject keyboardOpenMapButton;
    [SerializeField] private GameObject controllerInteractButton;
    [SerializeField] private GameObject controllerJumpButton;
    [SerializeField] private GameObject controllerAttackButton;
    [SerializeField] private GameObject controllerDodgeButton;
    [SerializeField] private GameObject controllerSprintButton;
    [SerializeField] private GameObject controllerSneakButton;
    [SerializeField] private GameObject controllerPauseGameButton;
    [SerializeField] private GameObject controllerOpenMapButton;
    [SerializeField] private GameObject quitButton;
    /// <summary>
    /// Follows the pause state: it is hidden in Start, shown by Pause and hidden again by Resume.
    /// </summary>
    [SerializeField] private GameObject menuPanel;

    /// <summary>
    /// Each container holds a keyboard key, a controller key, a controller axis and a flag saying
    /// whether the axis is used. UpdateInputButtonText reads the flag to choose which of the last
    /// two to show.
    /// </summary>
    [SerializeField] private KeyCodeContainer interactKeys;
    [SerializeField] private KeyCodeContainer jumpKeys;
    [SerializeField] private KeyCodeContainer attackKeys;
    [SerializeField] private KeyCodeContainer dodgeKeys;
    [SerializeField] private KeyCodeContainer sprintKeys;
    [SerializeField] private KeyCodeContainer sneakKeys;
    [SerializeField] private KeyCodeContainer pauseGameKeys;
    [SerializeField] private KeyCodeContainer openMapKeys;

    /// <summary>
    /// These are the controller buttons the rebind screen listens for, starting from the default
    /// codes JoystickButton0 to JoystickButton9. On macOS, Awake replaces each one with the code
    /// returned by the key dictionary.
    /// </summary>
    KeyCode a = KeyCode.JoystickButton0;
    KeyCode b = KeyCode.JoystickButton1;
    KeyCode x = KeyCode.JoystickButton2;
    KeyCode y = KeyCode.JoystickButton3;
    KeyCode lb = KeyCode.JoystickButton4;
    KeyCode rb = KeyCode.JoystickButton5;
    KeyCode view = KeyCode.JoystickButton6;
    KeyCode menu = KeyCode.JoystickButton7;
    KeyCode l3 = KeyCode.JoystickButton8;
    KeyCode r3 = KeyCode.JoystickButton9;

    /// <summary>
    /// GetAxis on this helper returns a bool for a given axis type, and RebindController treats a
    /// true result as the input to bind.
    /// </summary>
    private InputAxis inputAxis = new InputAxis();
    /// <summary>
    /// Only these six axis types can be bound; on macOS the four D-pad types are never checked.
    /// </summary>
    private InputAxisType leftTrigger = InputAxisType.LeftTrigger;
    private InputAxisType rightTrigger = InputAxisType.RightTrigger;
    private InputAxisType dPadLeft = InputAxisType.DPadLeft;
    private InputAxisType dPadRight = InputAxisType.DPadRight;
    private InputAxisType dPadDown = InputAxisType.DPadDown;
    private InputAxisType dPadUp = InputAxisType.DPadUp;

    /// <summary>
    /// Records whether Pause or Resume ran last, so a single pause input toggles between them.
    /// </summary>
    private bool gameIsPaused;
    /// <summary>
    /// Set once in Awake from the operating system string. It decides both the key translation
    /// there and which D-pad branch RebindController takes.
    /// </summary>
    private bool onMacOS;

    private Event keyEvent;
    private KeyCode newKey;
    /// <summary>
    /// Keyboard and controller rebinding share this field, so it points at the container of
    /// whichever binding button was clicked last, and both paths write into it.
    /// </summary>
    private KeyCodeContainer keyCodeTmp;
    /// <summary>
    /// Raised by a keyboard binding button and cleared in OnGUI once a key, or the left or right
    /// mouse button, is captured. rebindingController does the same for controller input in Update.
    /// </summary>
    private bool rebinding;
    private bool rebindingController;

    /// <summary>
    /// These keep their default value, KeyCode.None, except on macOS, where Awake assigns them and
    /// RebindController reads them as buttons instead of D-pad axes.
    /// </summary>
    private KeyCode dPadLeftMac;
    private KeyCode dPadRightMac;
    private KeyCode dPadDownMac;
    private KeyCode dPadUpMac;

    // Automatic finding of text components is not possible, because every Keybind has the button as a parent and
    // the texts are children of the buttons.

    TextMeshProUGUI keyboardInteractButtonText;
    TextMeshProUGUI keyboardJumpButtonText;
    TextMeshProUGUI keyboardAttackButtonText;
    TextMeshProUGUI keyboardDodgeButtonText;
    TextMeshProUGUI keyboardSprintButtonText;
    TextMeshProUGUI keyboardSneakButtonText;
    TextMeshProUGUI keyboardPauseGameButtonText;
    TextMeshProUGUI keyboardOpenMapButtonText;
    TextMeshProUGUI controllerInteractButtonText;
    TextMeshProUGUI controllerJumpButtonText;
    TextMeshProUGUI controllerAttackButtonText;
    TextMeshProUGUI controllerDodgeButtonText;
    TextMeshProUGUI controllerSprintButtonText;
    TextMeshProUGUI controllerSneakButtonText;
    TextMeshProUGUI controllerPauseGameButtonText;
    TextMeshProUGUI controllerOpenMapButtonText;

    /// <summary>
    /// Runs before Start, so the translated controller codes are in place before any rebind can
    /// begin.
    /// </summary>
    void Awake()
    {
        // A plain substring test on the reported OS name; any other system keeps the default codes
        // and the axis-based D-pad.
        onMacOS = SystemInfo.operatingSystem.Contains("Mac");
        if (onMacOS)
        {
            // Converting non-default controller keymapping to Mac format
            a = keyCodeDictionary.GetMacKey(a);
            b = keyCodeDictionary.GetMacKey(b);
            x = keyCodeDictionary.GetMacKey(x);
            y = keyCodeDictionary.GetMacKey(y);
            lb = keyCodeDictionary.GetMacKey(lb);
            rb = keyCodeDictionary.GetMacKey(rb);
            view = keyCodeDictionary.GetMacKey(view);
            menu = keyCodeDictionary.GetMacKey(menu);
            l3 = keyCodeDictionary.GetMacKey(l3);
            r3 = keyCodeDictionary.GetMacKey(r3);

            //Converting non-default dPad-Keycodes
            dPadLeftMac = KeyCode.JoystickButton7;
            dPadRightMac = KeyCode.JoystickButton8;
            dPadDownMac = KeyCode.JoystickButton6;
            dPadUpMac = KeyCode.JoystickButton5;
        }
    }

    /// <summary>
    /// Order matters here: AssignButtonsText must fill the label references before
    /// UpdateInputButtonText writes to them, and the input provider must be found before the first
    /// Update polls it.
    /// </summary>
    void Start()
    {
        AssignButtonsText();
        // Guarded because Camera.main returns null when no camera is tagged MainCamera; in that
        // case cameraController stays null.
        if (Camera.main != null)
        {
            cameraController = Camera.main.GetComponent<CinemachineBrain>();
        }

        player = GameObject.FindWithTag("Player");
        inputProvider = player.GetComponent<IInputProvider>();
        UpdateInputButtonText();
        // The menu starts hidden and gameIsPaused starts false, so the two agree before the first
        // pause input.
        menuPanel.SetActive(false);
    }

    /// <summary>
    /// Relies on the layout described above: each button's label is its first child, and
    /// GetChild(0) throws if a button has no children.
    /// </summary>
    private void AssignButtonsText()
    {
        // Keyboard
        keyboardOpenMapButtonText = keyboardOpenMapButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        keyboardPauseGameButtonText = keyboardPauseGameButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        keyboardSneakButtonText = keyboardSneakButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        keyboardSprintButtonText  = keyboardSprintButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        keyboardDodgeButtonText = keyboardDodgeButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        keyboardAttackButtonText = keyboardAttackButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        keyboardJumpButtonText = keyboardJumpButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        keyboardInteractButtonText = keyboardInteractButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();

        // Controller
        controllerOpenMapButtonText = controllerOpenMapButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        controllerPauseGameButtonText = controllerPauseGameButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        controllerSneakButtonText = controllerSneakButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        controllerSprintButtonText = controllerSprintButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        controllerDodgeButtonText = controllerDodgeButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        controllerAttackButtonText = controllerAttackButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        controllerJumpButtonText = controllerJumpButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        controllerInteractButtonText = controllerInteractButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
    }

    /// <summary>
    /// Still runs while Time.timeScale is 0, so the pause input can close the menu and controller
    /// rebinding works while paused.
    /// </summary>
    void Update()
    {
        if (inputProvider.PauseGame())
        {
            if (gameIsPaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }

        // Called every frame, but returns at once unless a controller binding button has been
        // clicked.
        RebindController();
    }

    /// <summary>
    /// Keyboard rebinding runs here rather than in Update because Event.current, which carries the
    /// pressed key code, is only set during OnGUI. Unity may call this several times per frame,
    /// once per event.
    /// </summary>
    void OnGUI()
    {
        RebindKeyboard();
    }

    /// <summary>
    /// Adds all listeners each time the component is enabled. OnDisable removes the runtime
    /// listeners from the same buttons, so enable and disable cycles do not stack them.
    /// </summary>
    void OnEnable()
    {
        AddButtonListeners();
    }

    void OnDisable() 
    {
        RemoveAllButtonListeners();
    }

    /// <summary>
    /// Called from a keyboard binding button's click; the capture itself happens on later OnGUI
    /// calls.
    /// </summary>
    private void StartAssigningKey(KeyCodeContainer keyCodeContainer)
    {
        rebinding = true;
        keyCodeTmp = keyCodeContainer;
    }

    /// <summary>
    /// Works like StartAssigningKey for the controller path. If a keyboard rebind is still pending,
    /// that rebind now also writes into this container, because keyCodeTmp is shared.
    /// </summary>
    private void StartAssigningControllerKey(KeyCodeContainer keyCodeContainer)
    {
        rebindingController = true;
        keyCodeTmp = keyCodeContainer;
    }

    /// <summary>
    /// A key event counts only if it has a real key code. Mouse presses are handled separately, and
    /// only the left and right buttons are accepted, so other mouse buttons leave the rebind
    /// waiting.
    /// </summary>
    private void RebindKeyboard()
    {
        if (rebinding)
        {
            keyEvent = Event.current;

            if (keyEvent != null)
            {
                // Events whose key code is None are skipped, so the rebind keeps waiting for one
                // that names an actual key.
                if (keyEvent.isKey && !keyEvent.isMouse && keyEvent.keyCode != KeyCode.None)
                {
                    newKey = keyEvent.keyCode;
                    // Writes into the container chosen by the click, then refreshes every label so
                    // the waiting prompt is replaced by the new key name.
                    keyCodeTmp.keyboardKey = newKey;
                    rebinding = false;
                    UpdateInputButtonText();
                }

                // Check for mouse buttons and add as keyboard inputs
                if (keyEvent.type == EventType.MouseDown)
                {
                    // Reset first, so a press of any button other than 0 or 1 leaves None here and
                    // is ignored below.
                    newKey = KeyCode.None;

                    // 0 == Left Button (keyboard mapping)
                    if (keyEvent.button == 0)
                    {
                        // The mouse button is stored in the container's keyboard slot as
                        // KeyCode.Mouse0, the same slot a keyboard key would use.
                        newKey = KeyCode.Mouse0;
                    }
                                       
                    // 1 == Right Button (keyboard mapping)
                    else if (keyEvent.button == 1)
                    {
                        newKey = KeyCode.Mouse1;
                    }

                    // Update input mapping if a mouse button has been pressed
                    if (newKey != KeyCode.None)
                    {
                        // Only reached for the left or right button; otherwise rebinding stays
                        // true and the next event is checked.
                        keyCodeTmp.keyboardKey = newKey;
                        rebinding = false;
                        UpdateInputButtonText();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Polls every bindable controller input in turn without returning early. If several register
    /// in the same frame, each overwrites keyCodeTmp and the last check wins; for example, A and
    /// the left trigger together leave the left trigger bound.
    /// </summary>
    private void RebindController()
    {
        if (rebindingController == false)
        {
            return;
        }

        // Check for controller buttons and add to dictionary
        #region Button Mapping

        if (Input.GetKeyDown(a))
        {
            // A button binding clears the axis fields, so each action keeps only one controller
            // input. controllerAxisUsed set to false tells UpdateInputButtonText to show the key
            // name.
            keyCodeTmp.controllerKey = a;
            keyCodeTmp.controllerAxisUsed = false;
            keyCodeTmp.controllerAxis = InputAxisType.None;
            UpdateInputButtonText();
            rebindingController = false;
        }

        if (Input.GetKeyDown(b))
        {
            keyCodeTmp.controllerKey = b;
            keyCodeTmp.controllerAxisUsed = false;
            keyCodeTmp.controllerAxis = InputAxisType.None;
            UpdateInputButtonText();
            rebindingController = false;
        }

        if (Input.GetKeyDown(x))
        {
            keyCodeTmp.controllerKey = x;
            keyCodeTmp.controllerAxisUsed = false;
            keyCodeTmp.controllerAxis = InputAxisType.None;
            UpdateInputButtonText();
            rebindingController = false;
        }

        if (Input.GetKeyDown(y))
        {
            keyCodeTmp.controllerKey = y;
            keyCodeTmp.controllerAxisUsed = false;
            keyCodeTmp.controllerAxis = InputAxisType.None;
            UpdateInputButtonText();
            rebindingController = false;
        }

        if (Input.GetKeyDown(lb))
        {
            keyCodeTmp.controllerKey = lb;
            keyCodeTmp.controllerAxisUsed = false;
            keyCodeTmp.controllerAxis = InputAxisType.None;
            UpdateInputButtonText();
            rebindingController = false;
        }

        if (Input.GetKeyDown(rb))
        {
            keyCodeTmp.controllerKey = rb;
            keyCodeTmp.controllerAxisUsed = false;
            keyCodeTmp.controllerAxis = InputAxisType.None;
            UpdateInputButtonText();
            rebindingController = false;
        }

        if (Input.GetKeyDown(view))
        {
            keyCodeTmp.controllerKey = view;
            keyCodeTmp.controllerAxisUsed = false;
            keyCodeTmp.controllerAxis = InputAxisType.None;
            UpdateInputButtonText();
            rebindingController = false;
        }

        if (Input.GetKeyDown(menu))
        {
            keyCodeTmp.controllerKey = menu;
            keyCodeTmp.controllerAxisUsed = false;
            keyCodeTmp.controllerAxis = InputAxisType.None;
            UpdateInputButtonText();
            rebindingController = false;
        }

        if (Input.GetKeyDown(l3))
        {
            keyCodeTmp.controllerKey = l3;
            keyCodeTmp.controllerAxisUsed = false;
            keyCodeTmp.controllerAxis = InputAxisType.None;
            UpdateInputButtonText();
            rebindingController = false;
        }

        if (Input.GetKeyDown(r3))
        {
            keyCodeTmp.controllerKey = r3;
            keyCodeTmp.controllerAxisUsed = false;
            keyCodeTmp.controllerAxis = InputAxisType.None;
            UpdateInputButtonText();
            rebindingController = false;
        }

        #endregion

        // Check for controller axes (mac keybindings for Dpad axes are be handled in a seperate if block later)

        #region Axis Mapping
        // Add all trigger axes

        if (inputAxis.GetAxis(leftTrigger))
        {
            // The reverse of the button case: the axis is stored, the key is set to None and
            // controllerAxisUsed becomes true.
            keyCodeTmp.controllerAxis = leftTrigger;
            keyCodeTmp.controllerAxisUsed = true;
            keyCodeTmp.controllerKey = KeyCode.None;
            UpdateInputButtonText();
            rebindingController = false;
        }

        if (inputAxis.GetAxis(rightTrigger))
        {
            keyCodeTmp.controllerAxis = rightTrigger;
            keyCodeTmp.controllerAxisUsed = true;
            keyCodeTmp.controllerKey = KeyCode.None;
            UpdateInputButtonText();
            rebindingController = false;
        }
        
        // Add dpad axes on windows and linux systems
        if (!onMacOS)
        {
            // Only reached off macOS, where the D-pad is read as axes through the same helper as
            // the triggers.
            if (inputAxis.GetAxis(dPadLeft))
            {
                keyCodeTmp.controllerAxis = dPadLeft;
                keyCodeTmp.controllerAxisUsed = true;
                keyCodeTmp.controllerKey = KeyCode.None;
                UpdateInputButtonText();
                rebindingController = false;
            }

            if (inputAxis.GetAxis(dPadRight))
            {
                keyCodeTmp.controllerAxis = dPadRight;
                keyCodeTmp.controllerAxisUsed = true;
                keyCodeTmp.controllerKey = KeyCode.None;
                UpdateInputButtonText();
                rebindingController = false;
            }

            if (inputAxis.GetAxis(dPadDown))
            {
                keyCodeTmp.controllerAxis = dPadDown;
                keyCodeTmp.controllerAxisUsed = true;
                keyCodeTmp.controllerKey = KeyCode.None;
                UpdateInputButtonText();
                rebindingController = false;
            }

            if (inputAxis.GetAxis(dPadUp))
            {
                keyCodeTmp.controllerAxis = dPadUp;
                keyCodeTmp.controllerAxisUsed = true;
                keyCodeTmp.controllerKey = KeyCode.None;
                UpdateInputButtonText();
                rebindingController = false;
            }
        }
        #endregion

        // Add dpad axes as buttons on macOS
        if (onMacOS)
        {
            // On macOS the D-pad is bound like a face button, using the fixed codes from Awake, so
            // it clears the axis fields in the same way.
            if (Input.GetKeyDown(dPadLeftMac))
            {
                keyCodeTmp.controllerKey = dPadLeftMac;
                keyCodeTmp.controllerAxisUsed = false;
                keyCodeTmp.controllerAxis = InputAxisType.None;
                UpdateInputButtonText();
                rebindingController = false;
            }

            if (Input.GetKeyDown(dPadRightMac))
            {
                keyCodeTmp.controllerKey = dPadRightMac;
                keyCodeTmp.controllerAxisUsed = false;
                keyCodeTmp.controllerAxis = InputAxisType.None;
                UpdateInputButtonText();
                rebindingController = false;
            }

            if (Input.GetKeyDown(dPadDownMac))
            {
                keyCodeTmp.controllerKey = dPadDownMac;
                keyCodeTmp.controllerAxisUsed = false;
                keyCodeTmp.controllerAxis = InputAxisType.None;
                UpdateInputButtonText();
                rebindingController = false;
            }

            if (Input.GetKeyDown(dPadUpMac))
            {
                keyCodeTmp.controllerKey = dPadUpMac;
                keyCodeTmp.controllerAxisUsed = false;
                keyCodeTmp.controllerAxis = InputAxisType.None;
                UpdateInputButtonText();
                rebindingController = false;
            }
        }
    }

    /// <summary>
    /// Time.timeScale 0 stops time-scaled movement and FixedUpdate, while Update and OnGUI keep
    /// running for the menu.
    /// </summary>
    private void Pause()
    {
        menuPanel.SetActive(true);
        pausedVariable.Value = true;
        // Uses the brain found in Start; disabling it stops Cinemachine from moving the camera
        // while the menu is open.
        cameraController.enabled = false;
        Time.timeScale = 0f;
        ShowMouse();
        gameIsPaused = true;
    }

    /// <summary>
    /// Undoes each step of Pause. The time scale is restored to exactly 1, so any other time scale
    /// set before pausing is not kept.
    /// </summary>
    private void Resume()
    {
        menuPanel.SetActive(false);
        Time.timeScale = 1f;
        pausedVariable.Value = false;
        cameraController.enabled = true;
        HideMouse();
        gameIsPaused = false;
    }

    /// <summary>
    /// Bound to the quit button. Application.Quit has no effect inside the Unity editor.
    /// </summary>
    private void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Rewrites all sixteen labels from the containers, not just the one that changed, which also
    /// replaces a waiting prompt still showing on another button.
    /// </summary>
    private void UpdateInputButtonText()
    {
        // Keyboard Update 

        keyboardInteractButtonText.text = interactKeys.keyboardKey.ToString();
        // Keyboard labels show the enum name of the key, so a mouse binding reads Mouse0 or
        // Mouse1.
        keyboardJumpButtonText.text = jumpKeys.keyboardKey.ToString();
        keyboardAttackButtonText.text = attackKeys.keyboardKey.ToString();
        keyboardDodgeButtonText.text = dodgeKeys.keyboardKey.ToString();
        keyboardSprintButtonText.text = sprintKeys.keyboardKey.ToString();
        keyboardSneakButtonText.text = sneakKeys.keyboardKey.ToString();
        keyboardPauseGameButtonText.text = pauseGameKeys.keyboardKey.ToString();
        keyboardOpenMapButtonText.text = openMapKeys.keyboardKey.ToString();

        // Controller Update 

        controllerInteractButtonText.text = interactKeys.controllerAxisUsed ? 
            interactKeys.controllerAxis.ToString() : interactKeys.controllerKey.ToString();
        // Each controller label shows the axis name when controllerAxisUsed is set and the key
        // name otherwise; for example, a bound left trigger reads LeftTrigger, and its None key is
        // not shown.
        controllerJumpButtonText.text = jumpKeys.controllerAxisUsed ? 
            jumpKeys.controllerAxis.ToString() : jumpKeys.controllerKey.ToString();
        controllerAttackButtonText.text = attackKeys.controllerAxisUsed ? 
            attackKeys.controllerAxis.ToString() : attackKeys.controllerKey.ToString();
        controllerDodgeButtonText.text = dodgeKeys.controllerAxisUsed ? 
           dodgeKeys.controllerAxis.ToString() : dodgeKeys.controllerKey.ToString();
        controllerSprintButtonText.text = sprintKeys.controllerAxisUsed ?
           sprintKeys.controllerAxis.ToString() : sprintKeys.controllerKey.ToString();
        controllerSneakButtonText.text = sneakKeys.controllerAxisUsed ? 
            sneakKeys.controllerAxis.ToString() : sneakKeys.controllerKey.ToString();
        controllerPauseGameButtonText.text = pauseGameKeys.controllerAxisUsed ? 
            pauseGameKeys.controllerAxis.ToString() : pauseGameKeys.controllerKey.ToString();
        controllerOpenMapButtonText.text = openMapKeys.controllerAxisUsed ? 
            openMapKeys.controllerAxis.ToString() : openMapKeys.controllerKey.ToString(); ;
    }

    /// <summary>
    /// Puts a waiting prompt on the clicked button's label. It stays until the next
    /// UpdateInputButtonText call after any input is captured.
    /// </summary>
    private void ButtonWaitingText(GameObject button)
    {
        button.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Bitte gewünschte Taste drücken ...";
    }

    /// <summary>
    /// Every binding button gets two listeners: one starts the rebind and one shows the waiting
    /// prompt.
    /// </summary>
    private void AddButtonListeners()
    {
        #region StartAssigningListeners

        // Each delegate reads the container field when it runs, so a click rebinds whatever
        // container that field holds at that moment.
        keyboardInteractButton.GetComponent<Button>().onClick.AddListener(delegate { 
        StartAssigningKey(interactKeys); 
        });

        keyboardJumpButton.GetComponent<Button>().onClick.AddListener(delegate { 
        StartAssigningKey(jumpKeys); 
        });

        keyboardAttackButton.GetComponent<Button>().onClick.AddListener(delegate { 
        StartAssigningKey(attackKeys); 
        });

        keyboardDodgeButton.GetComponent<Button>().onClick.AddListener(delegate { 
        StartAssigningKey(dodgeKeys); 
        });

        keyboardSprintButton.GetComponent<Button>().onClick.AddListener(delegate { 
        StartAssigningKey(sprintKeys); 
        });

        keyboardSneakButton.GetComponent<Button>().onClick.AddListener(delegate { 
        StartAssigningKey(sneakKeys); 
        });

        keyboardPauseGameButton.GetComponent<Button>().onClick.AddListener(delegate { 
        StartAssigningKey(pauseGameKeys); 
        });

        keyboardOpenMapButton.GetComponent<Button>().onClick.AddListener(delegate { 
        StartAssigningKey(openMapKeys); 
        });

        #endregion

        #region ButtonWaitingTextListeners

        // Added after the StartAssigning listeners of the same buttons. UnityEvent calls listeners
        // in the order they were added, so a click sets the rebind state first and then shows the
        // prompt.
        keyboardInteractButton.GetComponent<Button>().onClick.AddListener(delegate {
        ButtonWaitingText(keyboardInteractButton);
        });

        keyboardJumpButton.GetComponent<Button>().onClick.AddListener(delegate {
        ButtonWaitingText(keyboardJumpButton);
        });

        keyboardAttackButton.GetComponent<Button>().onClick.AddListener(delegate {
        ButtonWaitingText(keyboardAttackButton);
        });

        keyboardDodgeButton.GetComponent<Button>().onClick.AddListener(delegate {
        ButtonWaitingText(keyboardDodgeButton);
        });

        keyboardSprintButton.GetComponent<Button>().onClick.AddListener(delegate {
        ButtonWaitingText(keyboardSprintButton);
        });

        keyboardSneakButton.GetComponent<Button>().onClick.AddListener(delegate {
        ButtonWaitingText(keyboardSneakButton);
        });

        keyboardPauseGameButton.GetComponent<Button>().onClick.AddListener(delegate {
        ButtonWaitingText(keyboardPauseGameButton);
        });

        keyboardOpenMapButton.GetComponent<Button>().onClick.AddListener(delegate {
        ButtonWaitingText(keyboardOpenMapButton);
        });

        #endregion

        #region StartAssigningControllerListeners

        // The controller buttons write into the same containers as the keyboard buttons, but only
        // into their controller fields.
        controllerInteractButton.GetComponent<Button>().onClick.AddListener(delegate {
        StartAssigningControllerKey(interactKeys);
        });

        controllerJumpButton.GetComponent<Button>().onClick.AddListener(delegate {
        StartAssigningControllerKey(jumpKeys);
        });

        controllerAttackButton.GetComponent<Button>().onClick.AddListener(delegate {
        StartAssigningControllerKey(attackKeys);
        });

        controllerDodgeButton.GetComponent<Button>().onClick.AddListener(delegate {
        StartAssigningControllerKey(dodgeKeys);
        });

        controllerSprintButton.GetComponent<Button>().onClick.AddListener(delegate {
        StartAssigningControllerKey(sprintKeys);
        });

        controllerSneakButton.GetComponent<Button>().onClick.AddListener(delegate {
        StartAssigningControllerKey(sneakKeys);
        });

        controllerPauseGameButton.GetComponent<Button>().onClick.AddListener(delegate {
        StartAssigningControllerKey(pauseGameKeys);
        });

        controllerOpenMapButton.GetComponent<Button>().onClick.AddListener(delegate {
        StartAssigningControllerKey(openMapKeys);
        });

        #endregion

        #region ButtonWaitingControllerListeners

        controllerInteractButton.GetComponent<Button>().onClick.AddListener(delegate {
        ButtonWaitingText(controllerInteractButton);
        });

        controllerJumpButton.GetComponent<Button>().onClick.AddListener(delegate {
        ButtonWaitingText(controllerJumpButton);
        });

        controllerAttackButton.GetComponent<Button>().onClick.AddListener(delegate {
        ButtonWaitingText(controllerAttackButton);
        });

        controllerDodgeButton.GetComponent<Button>().onClick.AddListener(delegate {
        ButtonWaitingText(controllerDodgeButton);
        });

        controllerSprintButton.GetComponent<Button>().onClick.AddListener(delegate {
        ButtonWaitingText(controllerSprintButton);
        });

        controllerSneakButton.GetComponent<Button>().onClick.AddListener(delegate {
        ButtonWaitingText(controllerSneakButton);
        });

        controllerPauseGameButton.GetComponent<Button>().onClick.AddListener(delegate {
        ButtonWaitingText(controllerPauseGameButton);
        });

        controllerOpenMapButton.GetComponent<Button>().onClick.AddListener(delegate {
        ButtonWaitingText(controllerOpenMapButton);
        });

        #endregion

        // The quit button is the only one not tied to a binding container.
        quitButton.GetComponent<Button>().onClick.AddListener(QuitGame);
    }

    /// <summary>
    /// Clears the runtime listeners on all seventeen buttons, covering everything
    /// AddButtonListeners added, including the quit button.
    /// </summary>
    private void RemoveAllButtonListeners()
    {
        keyboardInteractButton.GetComponent<Button>().onClick.RemoveAllListeners();
        keyboardJumpButton.GetComponent<Button>().onClick.RemoveAllListeners();
        keyboardAttackButton.GetComponent<Button>().onClick.RemoveAllListeners();
        keyboardDodgeButton.GetComponent<Button>().onClick.RemoveAllListeners();
        keyboardSprintButton.GetComponent<Button>().onClick.RemoveAllListeners();
        keyboardSneakButton.GetComponent<Button>().onClick.RemoveAllListeners();
        keyboardPauseGameButton.GetComponent<Button>().onClick.RemoveAllListeners();
        keyboardOpenMapButton.GetComponent<Button>().onClick.RemoveAllListeners();
        controllerInteractButton.GetComponent<Button>().onClick.RemoveAllListeners();
        controllerJumpButton.GetComponent<Button>().onClick.RemoveAllListeners();
        controllerAttackButton.GetComponent<Button>().onClick.RemoveAllListeners();
        controllerDodgeButton.GetComponent<Button>().onClick.RemoveAllListeners();
        controllerSprintButton.GetComponent<Button>().onClick.RemoveAllListeners();
        controllerSneakButton.GetComponent<Button>().onClick.RemoveAllListeners();
        controllerPauseGameButton.GetComponent<Button>().onClick.RemoveAllListeners();
        controllerOpenMapButton.GetComponent<Button>().onClick.RemoveAllListeners();
        quitButton.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Used by Pause so the menu can be clicked: the cursor is shown and unlocked.
    /// </summary>
    private void ShowMouse()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }

    /// <summary>
    /// Used by Resume: the cursor is hidden and locked again.
    /// </summary>
    private void HideMouse()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }
}
