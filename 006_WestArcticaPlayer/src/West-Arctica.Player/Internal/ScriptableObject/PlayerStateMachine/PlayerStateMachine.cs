/*
 * A shared asset that groups the player's boolean state flags so other code can read or set them
 * through one reference. Each field is a BoolVariable asset, so every component holding the same
 * asset sees the same value. Nothing here links or checks the flags against each other.
 */
using UnityAtoms;
using UnityEngine;


/// <summary>
/// Summarizes all PlayerStates and allows them to be checked for.
/// </summary>
[CreateAssetMenu(menuName = "West Arctica/Player/Player State Machine")]
public class PlayerStateMachine : ScriptableObject
{
    public BoolVariable isAiming;
    public BoolVariable isAttacking;
    public BoolVariable isDead;
    public BoolVariable isDodging;
    public BoolVariable isDrawingWeapon;
    public BoolVariable isPullingBowString;
    public BoolVariable isInteracting;
    public BoolVariable isJumping;
    public BoolVariable isOpeningMap;
    public BoolVariable isPausingGame;
    public BoolVariable isSneaking;
    public BoolVariable isSprinting;
    public BoolVariable isHit;
    public BoolVariable isInDialog;
    public BoolVariable canSprint;
    public BoolVariable isPickingItemUp;

    public BoolVariable weaponDrawing;
}
