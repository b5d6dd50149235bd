/// <summary>
/// Prop kinds a value of this type can name: Magnet or Shield.
/// </summary>
public enum PropType
{
    Magnet,
    Shield
}
