// Gameplay input of the player, read once per frame by its users
public interface IInputProvider
{
    bool Interact();
    bool PauseGame();
}
