/*
 * Answers gameplay input queries from Unity's legacy Input class, combining keyboard and
 * controller for each action from a KeyCodeContainer asset. On a non-Windows OS, Awake gathers the
 * containers and a KeyCodeDictionary. OnEnable then converts them to the Mac layout and OnDisable
 * converts them back, so the assets hold Mac bindings only while the component is enabled. Each
 * action picks a press, hold or release check.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInputProvider : MonoBehaviour, IInputProvider
{
    private InputAxis inputAxis = new InputAxis();

    private bool onWindowsOS;
    
    [SerializeField]
    private KeyCodeContainer interactKeys;
    [SerializeField]
    private KeyCodeContainer jumpKeys;
    [SerializeField]
    private KeyCodeContainer aimKeys;
    [SerializeField]
    private KeyCodeContainer drawWeaponKeys;
    [SerializeField]
    private KeyCodeContainer attackKeys;
    [SerializeField]
    private KeyCodeContainer dodgeKeys;
    [SerializeField]
    private KeyCodeContainer sprintKeys;
    [SerializeField]
    private KeyCodeContainer sneakKeys;
    [SerializeField]
    private KeyCodeContainer pauseGameKeys;
    [SerializeField]
    private KeyCodeContainer openMapKeys;

    private List<KeyCodeContainer> allKeys;

    private KeyCodeDictionary keyCodeDictionary;

    /// <summary>
    /// Unity calls Awake before the first OnEnable, so the list and dictionary exist before the
    /// first conversion. Any OS name without "Windows" takes the Mac path. On Windows, allKeys and
    /// keyCodeDictionary stay null, and the onWindowsOS checks keep them unused.
    /// </summary>
    private void Awake()
    {
        // Check if player is Windows or Mac
        if (SystemInfo.operatingSystem.Contains("Windows"))
        {
            onWindowsOS = true;
        }
        else
        {
            // Null slots are allowed, because the conversion skips them.
            allKeys = new List<KeyCodeContainer>
            {
                interactKeys,
                jumpKeys,
                aimKeys,
                drawWeaponKeys,
                attackKeys,
                dodgeKeys,
                sprintKeys,
                sneakKeys,
                pauseGameKeys,
                openMapKeys,
            };

            keyCodeDictionary = new KeyCodeDictionary();
        }

        print(onWindowsOS ? "You are playing on Windows, you beast!" : "You are not playing on Windows! But why, you fool?");
    }

    private void OnEnable()
    {
        if (!onWindowsOS)
            keyCodeDictionary.ConvertInputForMac(allKeys);
    }

    private void OnDisable()
    {
        if (!onWindowsOS)
            keyCodeDictionary.ConvertInputBackForWindows(allKeys);
    }

	public Vector3 WalkDirection()
	{
	    // Raw stick and keyboard values are summed, so both held fully right give x = 2; y is
	    // always 0.
	    return new Vector3(Input.GetAxisRaw("LS_Horizontal") + Input.GetAxisRaw("Horizontal"), 0, Input.GetAxisRaw("LS_Vertical") + Input.GetAxisRaw("Vertical"));
    }

    public Vector3 CameraDirection()
    {
        // Mac reads differently named right-stick axes. GetAxis applies input-manager smoothing,
        // unlike the raw reads in WalkDirection, and the mouse deltas are added to the same
        // components.
        return new Vector3(Input.GetAxis(onWindowsOS ? "RS_Horizontal" : "RS_Horizontal_Mac") + Input.GetAxis("Mouse X"), Input.GetAxis(onWindowsOS ? "RS_Vertical" : "RS_Vertical_Mac") + Input.GetAxis("Mouse Y"), 0);
	}

    /// <summary>
    /// An axis-driven container skips controllerKey and asks InputAxis for the press instead. After
    /// the Mac conversion, d-pad containers have controllerAxisUsed set to false, so they fall
    /// through to the button check.
    /// </summary>
    private bool HandleSinglePressInputAction(KeyCodeContainer keyCodeContainer)
    {
        if (keyCodeContainer.controllerAxisUsed)
        {
            return Input.GetKeyDown(keyCodeContainer.keyboardKey) ||
                   inputAxis.GetAxisDown(keyCodeContainer.controllerAxis);
        }

        return Input.GetKeyDown(keyCodeContainer.keyboardKey) || Input.GetKeyDown(keyCodeContainer.controllerKey);
    }


    /// <summary>
    /// True on every frame that the key or axis stays held.
    /// </summary>
    private bool HandleHoldPressInputAction(KeyCodeContainer keyCodeContainer)
    {
        if (keyCodeContainer.controllerAxisUsed)
        {
            return Input.GetKey(keyCodeContainer.keyboardKey) ||
                   inputAxis.GetAxis(keyCodeContainer.controllerAxis);
        }

        return Input.GetKey(keyCodeContainer.keyboardKey) || Input.GetKey(keyCodeContainer.controllerKey);
    }

    /// <summary>
    /// True on the frame the key or axis is released.
    /// </summary>
    private bool HandleReleaseInputAction(KeyCodeContainer keyCodeContainer)
    {
        if (keyCodeContainer.controllerAxisUsed)
        {
            return Input.GetKeyUp(keyCodeContainer.keyboardKey) ||
                   inputAxis.GetAxisUp(keyCodeContainer.controllerAxis);
        }

        return Input.GetKeyUp(keyCodeContainer.keyboardKey) || Input.GetKeyUp(keyCodeContainer.controllerKey);
    }

    public bool Interact()
    {
        return HandleSinglePressInputAction(interactKeys);
    }

    public bool Jump()
    {
        return HandleSinglePressInputAction(jumpKeys);
    }

    public bool Aim()
    {
        return HandleHoldPressInputAction(aimKeys);
    }

    public bool DrawWeapon()
    {
        return HandleSinglePressInputAction(drawWeaponKeys);
    }

    public bool Attack()
    {
        return HandleSinglePressInputAction(attackKeys);
    }

    /// <summary>
    /// Press, hold and release all read attackKeys, so one binding drives all three.
    /// </summary>
    public bool AttackHold()
    {
        return HandleHoldPressInputAction(attackKeys);
    }

    public bool AttackReleased()
    {
        return HandleReleaseInputAction(attackKeys);
    }

    public bool Dodge()
    {
        return HandleSinglePressInputAction(dodgeKeys);
    }

    public bool Sprint()
    {
        return HandleHoldPressInputAction(sprintKeys);
    }

    public bool Sneak()
    {
        return HandleSinglePressInputAction(sneakKeys);
    }

    public bool PauseGame()
    {
        return HandleSinglePressInputAction(pauseGameKeys);
    }

    public bool OpenMap()
    {
        return HandleSinglePressInputAction(openMapKeys);
    }
}
