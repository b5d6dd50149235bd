using UnityEngine;

/// <summary>
/// The role model of the player: weapon in hand and the skill animations.
/// </summary>
public class PlayerModelController : MonoBehaviour
{
    public delegate void OnLevelCGEnd();

    public void EquipWeapon()
    {
        throw new System.NotImplementedException();
    }

    public void UnloadWeapon()
    {
        throw new System.NotImplementedException();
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
