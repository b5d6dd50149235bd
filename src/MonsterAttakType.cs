/// <summary>
/// Two monster attack kinds, valued 0 and 1 by declaration order.
/// </summary>
public enum MonsterAttakType
{
    近战,
    远程
}
