/// <summary>
/// Enumerates five ground kinds, valued 0 (Tutorial) to 4 (Rainbow) by declaration order.
/// </summary>
public enum GroundType
{
    Tutorial,
    Normal,
    Boss,
    PetBoss,
    Rainbow
}
