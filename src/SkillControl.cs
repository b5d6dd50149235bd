using UnityEngine;

/// <summary>
/// The player's side of the skills: plays each skill's CG, then starts its effect for its duration.
/// </summary>
public class SkillControl : MonoBehaviour
{
    /// <summary>
    /// The CleanObstacleItem prefab, launched from the player along its facing.
    /// </summary>
    public GameObject cleanObstacleItem;

    public void CleanObstacle()
    {
        Instantiate(cleanObstacleItem, transform.position, transform.rotation);
        GameEventDispatcher.dispatcherEvent(this, new CharacterCleanObstacleEvent());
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
