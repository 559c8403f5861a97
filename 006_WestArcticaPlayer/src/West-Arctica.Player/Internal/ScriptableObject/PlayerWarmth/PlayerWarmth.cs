/// <summary>
/// A warmth stat with Stats' behavior; its own type lets Warmth sources find it.
/// </summary>
public class PlayerWarmth : Stats
{
}
