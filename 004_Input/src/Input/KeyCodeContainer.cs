/*
 * Asset holding one action's keyboard key and its controller binding, which is either a button or,
 * when controllerAxisUsed is set, an axis.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "West Arctica/Input/Key Code Container")]
public class KeyCodeContainer : ScriptableObject
{
    public KeyCode keyboardKey;
    public KeyCode controllerKey;
    public bool controllerAxisUsed;
    public InputAxisType controllerAxis;

    [HideInInspector]
    public bool keyCodeAlreadyChanged = false;
}
