using UnityEngine;

/// <summary>
/// The player's side of the skills: plays each skill's CG, then starts its effect for its duration.
/// </summary>
public class SkillControl : MonoBehaviour
{
    public void CleanObstacle()
    {
        throw new System.NotImplementedException();
    }

    public void UseMagnet(float duration, SkillLauncher launcher)
    {
        throw new System.NotImplementedException();
    }

    public void EquipShield(float duration)
    {
        throw new System.NotImplementedException();
    }

    public void DestroyShield()
    {
        throw new System.NotImplementedException();
    }

    public void onSkillShowOver()
    {
        throw new System.NotImplementedException();
    }
}
