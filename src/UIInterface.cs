/// <summary>
/// The game's side of the UI, registered with LTUIInterface.
/// </summary>
public class UIInterface
{
}
