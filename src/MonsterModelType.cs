/// <summary>
/// Drop mode.
/// </summary>
public enum MonsterModelType
{
    Normal,
    Elegant
}
