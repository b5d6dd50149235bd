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
    /// <summary>
    /// How long a skill animation plays, in seconds.
    /// </summary>
    public float skillAniTime = 1f;

    private Animator animator;
    private bool isPlaySkill = false;
    private OnLevelCGEnd skillCallBack;

    void Awake()
    {
        animator = GetComponentInChildren<Animator>();
    }

    void Start()
    {
        SkillManager.Instance.SetPlayerModelCtrl(this);
    }

    public void EquipWeapon()
    {
        weapon.SetActive(true);
    }

    public void UnloadWeapon()
    {
        weapon.SetActive(false);
    }

    /// <summary>
    /// The role runs unless it is playing a skill animation.
    /// </summary>
    public bool isPlayRunning()
    {
        return !isPlaySkill;
    }

    public void PlayPlayerSkillAni(OnLevelCGEnd callBack)
    {
        PlaySkillAni("PlayerSkillTrigger", callBack);
    }

    public void PlayWeaponSkillAni(OnLevelCGEnd callBack)
    {
        PlaySkillAni("WeaponSkillTrigger", callBack);
    }

    /// <summary>
    /// The animation plays for skillAniTime; then the role runs again and the callback runs.
    /// </summary>
    void PlaySkillAni(string trigger, OnLevelCGEnd callBack)
    {
        isPlaySkill = true;
        skillCallBack = callBack;
        animator.SetTrigger(trigger);
        Invoke("OnSkillAniEnd", skillAniTime);
    }

    void OnSkillAniEnd()
    {
        isPlaySkill = false;
        PlayerControl.Instance.playerAnimCtrl.stopSkill();
        skillCallBack();
    }
}
