// Menu navigation input
public interface IUIInputProvider
{
    bool NavigateUp();
    bool NavigateDown();
    bool NavigateLeft();
    bool NavigateRight();
    bool Confirm();
    bool Cancel();
    bool ReturnToGame();
    bool TabLeft();
    bool TabRight();
}
