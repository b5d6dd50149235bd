using UnityEngine;

/// <summary>
/// The player's attack figures.
/// </summary>
[System.Serializable]
public class PlayerAttribute
{
    public float attackDamage = 1f;
    /// <summary>
    /// Chance of a critical hit (0..1), which deals critMultiple times the damage.
    /// </summary>
    public float critRate = 0f;
    public float critMultiple = 2f;

    public float GetAttackDamage(ref bool isCrit)
    {
        isCrit = Random.value < critRate;
        return isCrit ? attackDamage * critMultiple : attackDamage;
    }
}
