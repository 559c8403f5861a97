// Menu navigation input
public interface IUIInputProvider
{
    bool Confirm();
}
