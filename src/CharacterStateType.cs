/// <summary>
/// Character state kinds; Running, the only member, has the value 0.
/// </summary>
public enum CharacterStateType
{
    Running
}
