using UnityEngine;

/// <summary>
/// The boss's attack: hits the player at its rate with its damage.
/// </summary>
public class BossMonsterAttack : MonoBehaviour
{
    public float damage = 1;

    public void UpdateAttack()
    {
        throw new System.NotImplementedException();
    }
}
