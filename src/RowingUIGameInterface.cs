/*
 * Implements UIInterface by routing UI-layer calls to the shared Master game state and to scene
 * singletons such as PlayerControl, SkillManager, TutorialManager and AssetManager, while
 * animation requests go out as AnimatorEvents through GameEventDispatcher. Several queries answer
 * with constant values. Pause, resume and the save/restore pair all act on Master.GameState, and
 * the skill methods share one gate on SkillManager.canUseSkill, the tutorial flag and Running
 * state.
 */
using UnityEngine;
using System.Collections.Generic;

public class RowingUIGameInterface : UIInterface
{

	#region 游戏状态
	/// <summary>
	/// 暂停游戏
	/// </summary>
	public bool PauseGame()
	{
		// Needs both Running state and Master.canPause, which PlayHunkerAnim clears; the return
		// value tells the caller whether the pause took effect.
		if (Master.GameState == GameState.Running&&Master.canPause)
		{
			Master.GameState = GameState.Pause;
			MusicManager.instance.PauseBGM();
            // Player input is cleared only when the pause actually happens.
            PlayerControl.Instance.playerInput.Clean();
			return true;
		}
		return false;
	}

	/// <summary>
	/// 恢复游戏
	/// </summary>
	public void ResumeGame()
	{
		// No resume while dead; the early return below also keeps the game paused while the summon
		// button is shown, until CallWeapon clears it.
		if(Master.GameState != GameState.Die && !PlayerControl.Instance.character.isDead)
        {
            if(PlayerControl.Instance.attackCtrl.isShowSummonBtn)
            {
                return;
            }
            Master.GameState = GameState.Running;
            MusicManager.instance.PlayBGM();
		}
	}
	#endregion 游戏状态

	//获得玩家掉落倍率
	public int getPlayerItemDropAdd()
	{
		return 1;
	}

	public bool getIsRowing()
	{
		return true;
	}

	public void setXiaobaiDistance(int distance)
	{
	}

	public string getStartTime()
	{
		return "0";
	}

	public bool isTutorial()
	{
		// Without a TutorialManager in the scene this reports no tutorial.
		if(TutorialManager.Instance!=null)
			return TutorialManager.Instance.IsTutorialByPlayerPrefs;

        return false;
	}

	public void addPet()
	{
	}

	public int getDistance()
	{
		return 1111;
	}

	public bool isDoubleCoin()
	{
		return false;
	}

	public bool isPowerUpShark()
	{
		return false;
	}
	
	public bool isPowerUpDophin()
	{
		return false;
	}

	public bool UseProp(PropType propType,ref float duration)
	{
		// Props work only while the game runs and outside the tutorial; on success duration
		// receives SkillManager's result, otherwise it is left unchanged.
		if(Master.IsGameRun && !TutorialManager.Instance.IsTutorialByPlayerPrefs)
		{
			// The 10 passed here is the fixed duration used for every prop.
			duration=SkillManager.Instance.UseProp(propType,10);
			return true;
		}
		return false;

	}

	public int getPowerUpItemNum()
	{
		return 0;
	}

	public int getRideSharkPropNum()
	{
		return 0;
	}

	public int getRideDolphinPropNum()
	{
		return 0;
	}

	public void overCg()
	{
        // Finds the opening camera object by its exact scene name; DontRequireReceiver makes a
        // missing CGEnd handler silent.
        GameObject.Find("开场_飞船地球摄像机").SendMessage("CGEnd",SendMessageOptions.DontRequireReceiver);
	}

	public string getObstacleName()
	{
		return "ObstacleName";
	}

	public string getPlayerRunTime()
	{
		return "";
	}
	
	public int getPlayerScore()
	{
		return 2000;
	}

	public void createRoadAndRole(bool bl)
	{
		PlayerControl.Instance.playerContainer.UpgradeRoleInGame();
	}

	public void Resurrection()
	{
		PlayerControl.Instance.Resurrection();
	}

	public float getLoadAssetPercent()
	{
		if(AssetManager.Instance!=null)
			return AssetManager.Instance.LoadPercent;

		return 0;
	}

	public bool isAssetLoading()
	{
		return false;
	}


	public void PlayHumanAnima(GameObject player)
	{

	}
	
	public void playHumanHello(GameObject player)
	{

	}
	public int getSingleRoundCoin()
	{
		return 100;
	}

	public int getPlayerSingleRoundCurrencyWithoutEncode()
	{
		return 100;
	}

	public void addCoin(int num)
	{
	}

	public void setDoubleCoin(bool bl)
	{
		
	}

	public int acquiredToyCardDistance { get { return 100; } set {} }

	public Dictionary<int,Item> costItem()
	{
		return null;
	}

	public Item acquiredToyCard { get { return null; } set {} }

	public int disCheck{get{return 1000;}set{}}

	public bool isPre1000{get{return false;}set{}}

	public void OnRide()
	{

	}

	#region 设定游戏前后状态
	/// <summary>
	/// Restores what SaveGameStateAndPause stored, so the two must pair in that order; saving twice
	/// stores Pause the second time, and this restore then leaves the game paused.
	/// </summary>
	public void ReverseGameState()
	{
		Master.GameState = Master.PreGameState;
	}
	public void SaveGameStateAndPause()
	{
		Master.PreGameState = Master.GameState;
		Master.GameState = GameState.Pause;

	}
	#endregion 设定游戏前后状态

	public bool IsGameRunState()
	{
		return Master.GameState == GameState.Running;
	}

	#region 动画

    public void PlayChoiceAnima(int petId)
    {
        Debug.Log("PlayChoiceAnima:" + petId);
        // Pet ids are sent one-based (pet 0 becomes 1), the same offset doChangeRunAni applies to
        // PetID.
        GameEventDispatcher.dispatcherEvent(null, new AnimatorEvent(AnimatorEventType.Pet_Idle, petId+1));
    }
    
    public void PlayRoleChoiceAnima(int aniId)
    {
        Debug.Log("PlayRoleChoiceAnima:" + aniId);
        GameEventDispatcher.dispatcherEvent(null, new AnimatorEvent(AnimatorEventType.Role_Idle, aniId));
    }

    public void PlayNeedPetAni()
    {
        Debug.Log("PlayNeedPetAni:");
        GameEventDispatcher.dispatcherEvent(null, new AnimatorEvent(AnimatorEventType.Need_Pet, 0));
    }

	#endregion 动画

	#region 使用技能
    //使用技能
	public bool UseSkill(int skillID, int skillLevel, ref float cdTime)
    {
		// Shared gate for all three skill calls: skills enabled, tutorial off and the game
		// Running.
		if (!SkillManager.Instance.canUseSkill || TutorialManager.Instance.IsTutorialByPlayerPrefs || Master.GameState != GameState.Running)
		{
			return false;
		}
		// Skill ids are one-based: id 1 reads skillList[0], and an id outside 1..Count returns
		// false with cdTime untouched.
		if(skillID>0&&skillID<=SkillManager.Instance.skillList.Count)
        {
			// cdTime is filled before the use attempt, so it holds the cooldown even when
			// UsePlayerSkill returns false.
			cdTime =SkillManager.Instance.skillList[skillID-1].GetCDTime(skillLevel);
			return SkillManager.Instance.UsePlayerSkill(skillID);
		}
		return false;
    }

    public void UsePetSkill()
    {
        if (!SkillManager.Instance.canUseSkill || TutorialManager.Instance.IsTutorialByPlayerPrefs || Master.GameState != GameState.Running)
        {
			return;
		}
        SkillManager.Instance.UsePetSkill();
    }

	public bool UseWeaponSkill()
	{
		if (!SkillManager.Instance.canUseSkill || TutorialManager.Instance.IsTutorialByPlayerPrefs || Master.GameState != GameState.Running)
		{
			return false;
		}
		SkillManager.Instance.UseWeaponSkill();
		// True means the gate passed, whatever UseWeaponSkill did.
		return true;
	}
    //获取开启技能的道具Id
    public int getSkillItemId(int skillID)
    {
		// Same one-based lookup as UseSkill; out-of-range ids give -1.
		if(skillID>0&&skillID<=SkillManager.Instance.skillList.Count)
			return SkillManager.Instance.skillList[skillID-1].itemID;

		return -1;
    }

    //获取技能CD
	public float GetSkillCDTime(int skillID, int skillLevel)
    {
		// Out-of-range ids give a cooldown of 0.
		if(skillID>0&&skillID<=SkillManager.Instance.skillList.Count)
			return SkillManager.Instance.skillList[skillID-1].GetCDTime(skillLevel);
		return 0f;
    }
	#endregion 使用技能

    /// <summary>
    /// 播放任务失败并结束游戏
    /// </summary>
    public void PlayRoleFailAnim()
    {
        Debug.Log("PlayRoleFailAnim_");
        // Only dispatches the failure animation; integer Random.Range gives id 1 or 2.
        if(PlayerControl.Instance != null)
            GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new AnimatorEvent(AnimatorEventType.Mission_Failed, Random.Range(1,3)));
    }

	#region 召唤武器

	//召唤武器
	public void CallWeapon()
	{
		Debug.Log("CallWeapon");
		PlayerControl.Instance.playerContainer.StartRideAirShip();
        // Clearing the flag lets ResumeGame resume again.
        PlayerControl.Instance.attackCtrl.isShowSummonBtn =false;
	}

	//使用护盾
	public void UseSuperShield()
	{
		PlayerControl.Instance.attackCtrl.UseSuperShield();
	}

	//使用导弹
	public void UseMissile(Vector3 screenPosition)
	{
		PlayerControl.Instance.attackCtrl.UseMissile(screenPosition);
	}

	//使用炸弹
	public void UseSuperBomp()
	{
		PlayerControl.Instance.attackCtrl.UseSuperBomb();
	}

	//升级武器
	public void UpGradeWeapon(int level)
	{
		PlayerControl.Instance.attackCtrl.UpgradeShipLevel(level);
	}

	//召唤NPCAutom
	public void CallNPCAutom(int pos,int id)
	{
		NPCAutomManager.instance.CreateAutom(pos,id);
	}

	//预览武器
	public void PreViewWeapon(int level,int roleId)
	{
		if(PreViewBatteryController.instance != null)
			PreViewBatteryController.instance.PreViewWeapon(level,roleId);
	}

    #region 替换宠物
    //替换宠物
    public void ReloadPet(int petId)
    {
        // The new id is stored on the container before CreatePet runs.
        PlayerControl.Instance.playerContainer.petId = petId;
        PlayerControl.Instance.playerContainer.CreatePet();
    }
    #endregion //替换宠物

	#endregion 召唤武器

    #region  Battle pet 大嘴鱼
	/// <summary>
	/// 是否正在使用技能
	/// </summary>
	/// <returns><c>true</c> if is skilling; otherwise, <c>false</c>.</returns>
	public bool IsSkilling()
	{
		// True if any of the pet, player or weapon skill flags is set.
		return SkillManager.Instance.isPetSkilling ||
			SkillManager.Instance.isPlayerSkilling ||
				SkillManager.Instance.isWeaponSkilling;
	}
	/// <summary>
	/// 游戏是否暂停
	/// </summary>
	/// <returns><c>true</c> if this instance is game pause; otherwise, <c>false</c>.</returns>
	public bool IsGamePause()
	{
		// Reads canPause, not GameState: after PlayHunkerAnim this returns true even while the
		// game is Running.
		return !Master.canPause;
	}

	/// <summary>
	/// 拿出武器
	/// </summary>
	public void TakeWeapon()
	{
		PlayerControl.Instance.playerContainer.playerModelCtrl.EquipWeapon();
	}

	/// <summary>
	/// 放下武器
	/// </summary>
	public void PutDownWeapon()
	{
		PlayerControl.Instance.playerContainer.playerModelCtrl.UnloadWeapon();
	}

	/// <summary>
	/// 设置射击状态
	/// </summary>
	/// <param name="allow">If set to <c>true</c> allow.</param>
	public void SetFortShoot(bool allow)
	{
		PlayerAttackCtrl.Instance.SetFireState (allow);
	}
	#endregion

	//获取下一个Boss的战魂ID
    public int GetNextBossId()
    {
        return PetBossObstacleManager.Instance.GetNextBossID();
    }
}
