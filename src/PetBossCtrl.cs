using UnityEngine;

/// <summary>
/// The pet boss, an obstacle of the pet boss road's plan.
/// </summary>
public class PetBossCtrl : MonoBehaviour
{
    public static PetBossCtrl Instance;

    public float health = 100f;
    /// <summary>
    /// What one clearing item takes off its health.
    /// </summary>
    public float skillDamage = 50f;

    private float prefabHealth;

    void Awake()
    {
        prefabHealth = health;
    }

    /// <summary>
    /// Instance is the pet boss shown, none while none is; one shown again from the pool starts
    /// at its full health.
    /// </summary>
    void OnEnable()
    {
        Instance = this;
        health = prefabHealth;
    }

    void OnDisable()
    {
        if (Instance == this)
            Instance = null;
    }

    /// <summary>
    /// Hurt by a clearing item; at no health the boss is beaten and goes, the pet boss road ends,
    /// and the next boss is the one after it.
    /// </summary>
    public void OnSkillHurt()
    {
        health -= skillDamage;
        if (health <= 0)
        {
            PetBossObstacleManager.Instance.bossIndex++;
            GroundManager.Instance.EnterPetBossModel(false);
            Destroy(gameObject);
        }
    }
}
