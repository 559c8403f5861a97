using UnityEngine;

// Gameplay input of the player, read once per frame by its users
public interface IInputProvider
{
    Vector3 WalkDirection();
    Vector3 CameraDirection();
    bool Interact();
    bool Jump();
    bool Aim();
    bool DrawWeapon();
    bool Attack();
    bool AttackHold();
    bool AttackReleased();
    bool Dodge();
    bool Sprint();
    bool Sneak();
    bool PauseGame();
    bool OpenMap();
}
