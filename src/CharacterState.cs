/// <summary>
/// Movement state of the player.
/// </summary>
[System.Serializable]
public class CharacterState
{
    public float speed = 0;
}
