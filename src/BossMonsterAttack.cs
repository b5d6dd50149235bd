using UnityEngine;

/// <summary>
/// The boss's attack: hits the player at its rate with its damage.
/// </summary>
public class BossMonsterAttack : MonoBehaviour
{
    /// <summary>
    /// Attacks a second.
    /// </summary>
    public float attackRate = 1;
    public float damage = 1;

    private float attackTimer;
    private BossMonsterControl bossCtrl;

    void OnEnable()
    {
        // Starting at 1 lets the first attack come at once.
        attackTimer = 1;
        bossCtrl = GetComponent<BossMonsterControl>();
    }

    /// <summary>
    /// While the target is in range, an attack each 1 / attackRate seconds: the attack animation
    /// and the hit on the player.
    /// </summary>
    public void UpdateAttack()
    {
        attackTimer += Time.deltaTime * attackRate;
        if (attackTimer > 1 && bossCtrl.InAttackArea())
        {
            attackTimer = 0;
            bossCtrl.animator.SetTrigger("AttackAnimTrigger");
            GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(damage, true));
        }
    }
}
