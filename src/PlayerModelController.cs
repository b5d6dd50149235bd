using UnityEngine;

/// <summary>
/// The role model of the player: weapon in hand and the skill animations.
/// </summary>
public class PlayerModelController : MonoBehaviour
{
    public delegate void OnLevelCGEnd();

    /// <summary>
    /// The weapon in the role's hand, shown while it is taken out.
    /// </summary>
    public GameObject weapon;

    public void EquipWeapon()
    {
        weapon.SetActive(true);
    }

    public void UnloadWeapon()
    {
        weapon.SetActive(false);
    }

    public bool isPlayRunning()
    {
        throw new System.NotImplementedException();
    }

    public void PlayPlayerSkillAni(OnLevelCGEnd callBack)
    {
        throw new System.NotImplementedException();
    }

    public void PlayWeaponSkillAni(OnLevelCGEnd callBack)
    {
        throw new System.NotImplementedException();
    }
}
