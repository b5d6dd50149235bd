/*
 * Central point for player, pet and weapon skills and timed props, reached through a static
 * instance set in Awake. Initialize loads the skill list and finds the player's SkillControl.
 * SetPlayerModelCtrl must supply the model controller before the running check works.
 * UsePlayerSkill picks a skill and calls the method named by its item through SendMessage, and
 * those methods broadcast skill events with that skill's duration. The cutscene methods pause the
 * game, and OnSkillCGEnd clears the skilling flags and notifies SkillControl when playback ends.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 技能管理器
/// </summary>
public class SkillManager : MonoBehaviour
{
    /// <summary>
    /// 技能操作类
    /// </summary>
    public SkillControl skillControl;

    /// <summary>
    /// 皮肤技能列表
    /// </summary>
    public List<Skill> skillList;
    /// <summary>
    /// 技能Id
    /// </summary>
    public int skillID = 0;
    /// <summary>
    /// Holds the last skill chosen by UsePlayerSkill. The broadcast methods below read its
    /// Duration, so they need a successful UsePlayerSkill call first.
    /// </summary>
    Skill skill;


    public SkillInfo curSkill = new SkillInfo();

    /// <summary>
    /// Set to false in Awake, and nothing in this class sets it to true. UsePlayerSkill returns
    /// false until other code enables it.
    /// </summary>
    public bool canUseSkill = false;//是否可以使用技能

    public GameObject[] skillCGPrefabs;

    public GameObject[] Pet_skillCGPrefabs;

    

    [HideInInspector]
    public bool isPlayerSkilling = false;
    [HideInInspector]
    public bool isPetSkilling = false;
    [HideInInspector]
    public bool isWeaponSkilling = false;

    public bool Pet_canUseSkill = false;//是否可以使用技能

    public int Pet_skillID = 0;

    private static SkillManager instance;
    public static SkillManager Instance
    {
        get 
        {
            return instance;
        }
    }

    private PlayerModelController playerModelController;
    public void SetPlayerModelCtrl(PlayerModelController ctrl)
    {
        playerModelController = ctrl;
    }

    //使用宠物技能
    public void UsePetSkill()
    {
        // The flag is cleared only in OnSkillCGEnd. The event carries a fixed duration of 25
        // rather than a configured one.
        isPetSkilling = true;
        //技能cg全播放完 收到回调 继续跑
        GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.PET_SHEXIAN2, 25f));

    }

    [ContextMenu("使用武器技能")]
    public void UseWeaponSkill()
    {
        isWeaponSkilling = true;
        GameEventDispatcher.dispatcherEvent(this, new UsePlayerSkillEvent(SkillType.WEAPON_SKILL1, 25f));
    }

    void Update()
    {
    }

    void Awake()
    {
        instance = this;

        canUseSkill = false;
    }

    public void Initialize()
    {
        // The config must load first, then the SkillControl lookup on the player runs. UseProp,
        // EndProp and OnSkillCGEnd all rely on that lookup.
        InitData();

        skillControl = PlayerControl.Instance.GetComponent<SkillControl>();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    void InitData()
    {
        try
        {
            // Fills skillList in place from the skillConfig file. A thrown exception is logged and
            // not rethrown.
            FileUtil.loadConfig<List<Skill>>("skillConfig", ref skillList, null, false);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
        }
    }


    /// <summary>
    /// 使用玩家技能
    /// </summary>
    /// <param name="_skillID"></param>
    /// <returns></returns>
    public bool UsePlayerSkill(int _skillID = 1)
    {
        if (canUseSkill && PlayerIsRunning())//相同效果的技能可以叠加使用
        {
            skillID = _skillID;
            // Skill IDs are 1-based: ID 1 uses the first list entry.
            skill = skillList[skillID - 1];
            Debug.Log("skill duration:" + skill.Duration + " CD :" + skill.cdTime +"->"+skill.GetCDTime(1));
            string method = skill.SkillItem.commond;
            Debug.Log("call method is" + method);
            // The item's command string must name a method on this GameObject, such as SpeedUp or
            // ClearObstacle. With default options, Unity reports an error when no component has
            // that method.
            SendMessage(method);
           
            // Stays true until a cutscene finishes and OnSkillCGEnd runs.
            isPlayerSkilling = true;
            return true;
        }
        return false;
    
    }


    public bool PlayerIsRunning()
    {
        return playerModelController.isPlayRunning();
    }
    //使用道具技能
    public void UseItemSkill()
    {
    }



    /// <summary>
    /// 使用道具
    /// </summary>
    /// <param name="type">道具类型</param>
    /// <param name="duration">持续时间</param>
    /// <returns>实际持续时间</returns>
    public float UseProp(PropType type, float duration = 10f)
    {
        switch (type)
        {
            case PropType.Magnet:
                skillControl.UseMagnet(duration, SkillLauncher.PLAYER);
                break;
            case PropType.Shield:
                skillControl.EquipShield(duration);
                break;
        }
        // Returns the requested duration unchanged for every type. Types other than Magnet and
        // Shield do nothing.
        return duration;
    }

    /// <summary>
    /// 终止道具
    /// </summary>
    /// <param name="type"></param>
    public void EndProp(PropType type)
    {
        // Only Shield reaches the DestroyShield call below. Magnet and every other type return
        // without any action.
        switch (type)
        {
            case PropType.Magnet:
                return;
            case PropType.Shield:
                break;
            default:
                return;
        }

        skillControl.DestroyShield();
    }


    /// <summary>
    /// 加速
    /// </summary>
    public void SpeedUp()
    {
        GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.SPEEDUP, skill.Duration));
    }

    /// <summary>
    /// 驱赶
    /// </summary>
    public void RideDriver()
    {
        GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.RIDE_DRIVER, skill.Duration));
    }

    /// <summary>
    /// 飞行
    /// </summary>
    public void FlyByPet()
    {
        GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.FLY_BY_PET, skill.Duration));
    }

    /// <summary>
    /// 变大
    /// </summary>
    public void GrowUp()
    {
        GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.GrowUp, skill.Duration));
    }

    /// <summary>
    /// 磁力吸引
    /// </summary>
    public void UseMagnet()
    {
        GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.MAGNET, skill.Duration));
    }


    /// <summary>
    /// 清除周边全部障碍物 100% 击中用于防护玩家和BOSS
    /// </summary>
    public void ClearObstacle()
    {
        GameEventDispatcher.dispatcherEvent(this, new UsePlayerSkillEvent(SkillType.CLEANOBSTACLE, skill.Duration));
    }

    [ContextMenu("释放装备技能")]
    public void CreateSkillCG()
    {
        Master.SetState(GameState.Pause);

        int indexChar = GameDataManager.getCurrentRoleIndex();

        // The prefab arrays are indexed by the current role or pet index, so each must hold one
        // entry per role or pet.
        GameObject skillCGObj = (GameObject)GameObject.Instantiate(skillCGPrefabs[indexChar]);
        skillCGObj.GetComponent<PlayerSkillCGCtrl>().Play(new LevelCGCtrl.OnLevelCGEnd(OnSkillCGEnd));
    }

    public void CreatePetSkillCG()
    {
        Master.SetState(GameState.Pause);

        int indexPet = GameDataManager.getCurrentPetIndex();

        GameObject skillCGObj = (GameObject)GameObject.Instantiate(Pet_skillCGPrefabs[indexPet]);
        skillCGObj.GetComponent<PetSkillCGCtrl>().Play(new LevelCGCtrl.OnLevelCGEnd(OnSkillCGEnd));
    }

    public void CreatePetSkillCG2()
    {
        Master.SetState(GameState.Pause);

        //播放 Pet技能特效
        MusicManager.instance.PlayPetSkill(31 + GameDataManager.getCurrentPetIndex());

        // The sound index is 31 plus the pet index, so pet 2 uses 33. The animation calls
        // OnSkillCGEnd when it ends.
        PetModelController.instance.PlayPetSkillAni(new PetModelController.OnLevelCGEnd(OnSkillCGEnd));
    }

    public void CreateWeaponSkillCG()
    {
        // Only sets the pause state. It starts no playback and registers no end callback.
        Master.SetState(GameState.Pause);
    }

    public  void ShowPlayerSkillCG()
    {
        Master.SetState(GameState.Pause);
        playerModelController.PlayPlayerSkillAni(new PlayerModelController.OnLevelCGEnd(OnSkillCGEnd));
    }

    public void ShowWeaponSkillCG()
    {
        Master.SetState(GameState.Pause);
        playerModelController.PlayWeaponSkillAni(new PlayerModelController.OnLevelCGEnd(OnSkillCGEnd));
    }

    void OnSkillCGEnd()
    {
        // Shared completion callback for every cutscene and animation. All three flags are cleared
        // together, whichever skill played.
        isPetSkilling = false;
        isPlayerSkilling = false;
        isWeaponSkilling = false;
        skillControl.onSkillShowOver();
    }

}

/// <summary>
/// 技能信息
/// </summary>
public class SkillInfo
{
    /// <summary>
    /// 技能类型
    /// </summary>
    private SkillType skillType = SkillType.NONE;
    /// <summary>
    /// 技能队伍
    /// </summary>
    private SkillLauncher skillLauncher = SkillLauncher.NONE;
}
