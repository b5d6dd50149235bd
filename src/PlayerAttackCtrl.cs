using UnityEngine;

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

    void Awake()
    {
        Instance = this;
    }

    public GameObject GetHpBar()
    {
        throw new System.NotImplementedException();
    }

    public void UseSuperShield()
    {
        throw new System.NotImplementedException();
    }

    public void UseMissile(Vector3 screenPosition)
    {
        throw new System.NotImplementedException();
    }

    public void UseSuperBomb()
    {
        throw new System.NotImplementedException();
    }

    public void UpgradeShipLevel(int level)
    {
        throw new System.NotImplementedException();
    }

    public void SetFireState(bool allow)
    {
        throw new System.NotImplementedException();
    }
}
