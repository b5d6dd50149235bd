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

    private SkillType skillType = SkillType.NONE;
    private float duration;

    void Awake()
    {
        GameEventDispatcher.addEventListener(UsePlayerSkillEvent.Name, OnUsePlayerSkill);
        GameEventDispatcher.addEventListener(UsePetSkillEvent.Name, OnUsePetSkill);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeEventListener(UsePlayerSkillEvent.Name, OnUsePlayerSkill);
        GameEventDispatcher.removeEventListener(UsePetSkillEvent.Name, OnUsePetSkill);
    }

    void OnUsePlayerSkill(object sender, GameEvent evt)
    {
        UsePlayerSkillEvent e = (UsePlayerSkillEvent)evt;
        ShowSkill(e.skillType, e.duration);
    }

    void OnUsePetSkill(object sender, GameEvent evt)
    {
        UsePetSkillEvent e = (UsePetSkillEvent)evt;
        ShowSkill(e.skillType, e.duration);
    }

    /// <summary>
    /// The skill's CG pauses the game; its end comes back through onSkillShowOver.
    /// </summary>
    void ShowSkill(SkillType type, float time)
    {
        skillType = type;
        duration = time;
        switch (type)
        {
            case SkillType.PET_SHEXIAN2:
                SkillManager.Instance.CreatePetSkillCG2();
                break;
            case SkillType.WEAPON_SKILL1:
                SkillManager.Instance.ShowWeaponSkillCG();
                break;
            default:
                SkillManager.Instance.ShowPlayerSkillCG();
                break;
        }
    }

    public void CleanObstacle()
    {
        Instantiate(cleanObstacleItem, transform.position, transform.rotation);
        GameEventDispatcher.dispatcherEvent(this, new CharacterCleanObstacleEvent());
    }

    public void UseMagnet(float duration, SkillLauncher launcher)
    {
        GameEventDispatcher.dispatcherEvent(this, new CharacterUseMagnetEvent(duration));
    }

    /// <summary>
    /// Monsters' hits are blocked until DestroyShield or for duration seconds, and while the super
    /// shield still runs.
    /// </summary>
    public void EquipShield(float duration)
    {
        PlayerControl.Instance.attackCtrl.isShield = true;
        CancelInvoke("DestroyShield");
        Invoke("DestroyShield", duration);
    }

    public void DestroyShield()
    {
        CancelInvoke("DestroyShield");
        PlayerControl.Instance.attackCtrl.isShield = PlayerControl.Instance.attackCtrl.IsInvoking("CloseShield");
    }

    /// <summary>
    /// The CG is over: the game runs again and the skill's effect starts for its duration.
    /// </summary>
    public void onSkillShowOver()
    {
        Master.SetState(GameState.Running);
        PlayerControl player = PlayerControl.Instance;
        switch (skillType)
        {
            case SkillType.SPEEDUP:
                GameEventDispatcher.dispatcherEvent(this, new CharacterAccEvent(true, player, duration));
                break;
            case SkillType.FLY_BY_PET:
                GameEventDispatcher.dispatcherEvent(this, new CharacterFlyByPetEvent(duration));
                break;
            case SkillType.GrowUp:
                GameEventDispatcher.dispatcherEvent(this, new CharacterGrowUpEvent(duration));
                break;
            case SkillType.MAGNET:
                UseMagnet(duration, SkillLauncher.PLAYER);
                break;
            case SkillType.CLEANOBSTACLE:
                CleanObstacle();
                break;
            case SkillType.RIDE_DRIVER:
                player.playerAnimCtrl.playRide();
                player.playerAnimCtrl.Invoke("stopPlayRide", duration);
                break;
        }
        skillType = SkillType.NONE;
    }
}
