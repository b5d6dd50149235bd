using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's weapons: the ship's turret, shield, missile, bomb and the monsters' HP bars.
/// </summary>
public class PlayerAttackCtrl : MonoBehaviour
{
    public static PlayerAttackCtrl Instance;

    public int AttackAnimID = 1;
    public bool isShield = false;
    public DefenseTowerCtrl defenseTowerCtrl;
    public bool isShowSummonBtn = false;
    public float shieldTime = 10f;
    public float missileDamage = 50f;
    public float bombDamage = 100f;
    public GameObject hpBarPrefab;

    private int enemyLayer;
    private List<GameObject> hpBars = new List<GameObject>();

    void Awake()
    {
        Instance = this;
        enemyLayer = (1 << LayerMask.NameToLayer("Obstacle")) | (1 << LayerMask.NameToLayer("Npc"));
    }

    /// <summary>
    /// A bar for a monster's first hit: one not shown now (its last monster lets it go), else a
    /// new one from hpBarPrefab.
    /// </summary>
    public GameObject GetHpBar()
    {
        foreach (GameObject bar in hpBars)
            if (!bar.activeInHierarchy)
                return bar;
        GameObject newBar = (GameObject)Instantiate(hpBarPrefab);
        hpBars.Add(newBar);
        return newBar;
    }

    /// <summary>
    /// Monsters' hits are blocked for shieldTime seconds, and while the shield prop still runs.
    /// </summary>
    public void UseSuperShield()
    {
        isShield = true;
        CancelInvoke("CloseShield");
        Invoke("CloseShield", shieldTime);
    }

    void CloseShield()
    {
        isShield = GetComponent<SkillControl>().IsInvoking("DestroyShield");
    }

    /// <summary>
    /// The enemy under the screen point takes missileDamage.
    /// </summary>
    public void UseMissile(Vector3 screenPosition)
    {
        RaycastHit hit;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(screenPosition), out hit, 300, enemyLayer))
            hit.transform.SendMessageUpwards("OnHurt", missileDamage, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Every monster on the ground takes bombDamage.
    /// </summary>
    public void UseSuperBomb()
    {
        foreach (Transform monster in MonsterManager.Instance.monsters.ToArray())
            monster.SendMessage("OnHurt", bombDamage, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The ship's turret goes up to level; it never goes down.
    /// </summary>
    public void UpgradeShipLevel(int level)
    {
        ShipEmitter.Upgrade(level);
    }

    public void SetFireState(bool allow)
    {
        ShipEmitter.isLockFire = !allow;
    }

    BulletEmitter ShipEmitter
    {
        get { return PlayerControl.Instance.playerContainer.bulletEmitter; }
    }
}
