/// <summary>
/// The player's attack figures.
/// </summary>
[System.Serializable]
public class PlayerAttribute
{
    public float GetAttackDamage(ref bool isCrit)
    {
        throw new System.NotImplementedException();
    }
}
