/*
 * Drives the running endless scene through RowingUIGameInterface, the object LTUIInterface holds
 * as its gameInterface, as the UI would. The tests cover skills, props, the pet boss, pause and
 * the calls that rebuild the role and pet. A skill follows a fixed path: the UI call returns at
 * once with the cool-down, the game is paused while a CG plays, and after 28 frames plus at most 4
 * more the run resumes and the effect begins. Listeners on the pet and player skill events record
 * each skill's type and duration as strings, so a whole run is compared in one assert.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Skills, props as skills and the UI's other calls, made through the registered
/// RowingUIGameInterface as the UI makes them.
/// </summary>
public class SkillTests : TestScene
{
    static RowingUIGameInterface UI
    {
        get { return (RowingUIGameInterface)LTUIInterface.instance.gameInterface; }
    }

    static PlayerControl Player
    {
        get { return PlayerControl.Instance; }
    }

    /// <summary>
    /// Uses the skill and steps through its CG; returns the time the effect started.
    /// </summary>
    static float UseSkill(int skillID, int level, float cdTime)
    {
        float cd = 0;
        // The cool-down comes back through the ref argument and is compared to three decimals;
        // skill 3 at level 2, for example, must report 22.5.
        Assert.True(UI.UseSkill(skillID, level, ref cd));
        Assert.Equal(cdTime, cd, 3);
        Assert.Equal(GameState.Pause, Master.GameState);
        Assert.True(UI.IsSkilling());
        // Checking the pause both at frame 28 and after the 4-frame limit bounds the CG's length
        // from both sides.
        Step(28);
        Assert.Equal(GameState.Pause, Master.GameState);
        StepUntil(() => Master.IsGameRun, 4);
        Assert.False(UI.IsSkilling());
        // The resume time is the effect's start, which callers subtract to measure how long the
        // effect lasted.
        return Time.time;
    }

    static GameObject CoinAhead(float x, float z)
    {
        GameObject coin = SpawnManager.Instance.GetSpawnObject(SpawnType.收集物, 1);
        // Detached from its pool parent so the position is in world axes: x across, 1 up, z ahead
        // of the player. It is activated as a spawned coin would be.
        coin.transform.parent = null;
        coin.transform.position = Player.transform.position + new Vector3(x, 1, z);
        coin.SetActive(true);
        return coin;
    }

    [Fact]
    public void EachSkillCallsItsCommondAndAfterTheRoleCGItsEffectRunsForItsDuration()
    {
        PlayerPrefs.SetInt("ItemLevel103", 2);
        StartEndless();
        List<string> skills = new List<string>();
        GameEventDispatcher.addEventListener(UsePetSkillEvent.Name, (s, e) => skills.Add(((UsePetSkillEvent)e).skillType + " " + ((UsePetSkillEvent)e).duration));
        GameEventDispatcher.addEventListener(UsePlayerSkillEvent.Name, (s, e) => skills.Add(((UsePlayerSkillEvent)e).skillType + " " + ((UsePlayerSkillEvent)e).duration));
        Animator animator = Player.playerAnimCtrl.animator;
        // This list is set before any skill is used, together with the saved level of item 103,
        // because the expected durations in the event list below are taken with both in place.
        SkillManager.Instance.skillList[3].durationLvlAdd = "10%,20%";

        // The skills run back to back, so each effect starts while the earlier ones still last,
        // and their ends are checked later in start order.
        float grow = UseSkill(4, 1, 25);
        Assert.Equal(Vector3.one * 2, Player.transform.localScale);
        float fly = UseSkill(3, 2, 22.5f);
        Step();
        Assert.Equal(6f, Player.transform.position.y, 3);
        // A swipe during flight must leave the height at 6.
        RunTests.Swipe(0, 100);
        Assert.Equal(6f, Player.transform.position.y, 3);
        float acc = UseSkill(1, 4, 15);
        Assert.Equal(30f, Player.characterState.speed);
        float ride = UseSkill(2, 1, 20);
        Assert.True(animator.GetBool("IsRide"));
        float magnet = UseSkill(5, 1, 20);
        // A coin 3 across and 8 ahead must be gone within 5 frames while the magnet lasts.
        GameObject coin = CoinAhead(3, 8);
        Step(5);
        Assert.False(coin.activeSelf);
        UseSkill(6, 1, 30);
        Assert.NotNull(GameObject.Find("CleanObstacleItem(Clone)"));
        Assert.Equal(new[] { "GrowUp 8.8", "FLY_BY_PET 8.8", "SPEEDUP 10", "RIDE_DRIVER 10", "MAGNET 10", "CLEANOBSTACLE 3" }, skills);

        // Each end is waited for with a 300-frame cap. The ranges allow a few frames past the
        // nominal duration, for example 8.79 to 8.84 seconds for the 8.8-second grow.
        StepUntil(() => Player.transform.localScale == Vector3.one, 300);
        Assert.InRange(Time.time - grow, 8.79f, 8.84f);
        StepUntil(() => Player.transform.position.y < 6, 300);
        Assert.InRange(Time.time - fly, 8.8f, 8.87f);
        StepUntil(() => Player.characterState.speed == 20, 300);
        Assert.InRange(Time.time - acc, 9.99f, 10.04f);
        StepUntil(() => !animator.GetBool("IsRide"), 300);
        Assert.InRange(Time.time - ride, 9.99f, 10.04f);
        // When ride ends, the player is back on the road at y 0, so the earlier flight is over
        // too.
        Assert.Equal(0f, Player.transform.position.y);
        // The magnet started after ride and is still on here, so this coin is taken.
        coin = CoinAhead(3, 8);
        Step(5);
        Assert.False(coin.activeSelf);
        // Steps until 10.01 seconds after the magnet's start. A coin placed after that must stay
        // where it was.
        while (Time.time - magnet < 10.01f)
            Step();
        coin = CoinAhead(3, 8);
        Vector3 at = coin.transform.position;
        Step(5);
        Assert.Equal(at, coin.transform.position);
        Assert.DoesNotContain(log, l => l.StartsWith("Error"));
    }

    /// <summary>
    /// Asserts the same pause sequence as UseSkill, for calls that start a CG without returning a
    /// cool-down.
    /// </summary>
    static void StepThroughCG()
    {
        Assert.Equal(GameState.Pause, Master.GameState);
        Step(28);
        Assert.Equal(GameState.Pause, Master.GameState);
        StepUntil(() => Master.IsGameRun, 4);
    }

    [Fact]
    public void ThePetAndWeaponSkillsAndTheCGPrefabsPauseTheRunUntilTheirCGEnds()
    {
        StartEndless();
        PlayerPrefs.SetInt("PetIndex", 0);
        // Saving PetIndex 0 before ReloadPet(0) puts a pet model in place before its skill is
        // used.
        UI.ReloadPet(0);
        List<string> skills = new List<string>();
        GameEventDispatcher.addEventListener(UsePetSkillEvent.Name, (s, e) => skills.Add(((UsePetSkillEvent)e).skillType + " " + ((UsePetSkillEvent)e).duration));
        GameEventDispatcher.addEventListener(UsePlayerSkillEvent.Name, (s, e) => skills.Add(((UsePlayerSkillEvent)e).skillType + " " + ((UsePlayerSkillEvent)e).duration));

        // UsePetSkill returns nothing, so its start is read from IsSkilling, the played clip
        // PetSkill0 and the pet animator's trigger.
        UI.UsePetSkill();
        Assert.True(UI.IsSkilling());
        Assert.Contains(MusicManager.instance.audio.playedClips, c => c.name == "PetSkill0");
        Assert.True(PetModelController.instance.GetComponent<AnimatorControl>().animator.GetBool("PetSkillTrigger"));
        StepThroughCG();
        Assert.False(UI.IsSkilling());

        Assert.True(UI.UseWeaponSkill());
        Assert.True(Player.playerAnimCtrl.animator.GetBool("WeaponSkillTrigger"));
        Assert.True(UI.IsSkilling());
        StepThroughCG();
        Assert.False(UI.IsSkilling());
        Assert.Equal(new[] { "PET_SHEXIAN2 25", "WEAPON_SKILL1 25" }, skills);

        // The CG prefabs can also be created directly. Each instance stays through the pause and
        // is gone one frame after the run resumes.
        SkillManager.Instance.CreateSkillCG();
        Assert.NotNull(GameObject.Find("RoleSkillCG(Clone)"));
        StepThroughCG();
        Step();
        Assert.Null(GameObject.Find("RoleSkillCG(Clone)"));
        SkillManager.Instance.CreatePetSkillCG();
        Assert.NotNull(GameObject.Find("PetSkillCG(Clone)"));
        StepThroughCG();
        Step();
        Assert.Null(GameObject.Find("PetSkillCG(Clone)"));
        Assert.DoesNotContain(log, l => l.StartsWith("Error"));
    }

    [Fact]
    public void SkillsAndPropsAreRefusedInTheTutorialOutsideRunningBeforeTheRunAndDuringASkill()
    {
        // The tutorial flag is set before the scene is built, so skill use is already off while
        // assets load.
        PlayerPrefs.SetInt("Tutorial", 1);
        SceneBuilder.BuildEndless();
        Assert.False(SkillManager.Instance.canUseSkill);
        Step();
        // One frame into the build, the load percent must lie between 0.1 and 0.8.
        Assert.InRange(UI.getLoadAssetPercent(), 0.1f, 0.8f);
        StepUntil(() => Master.IsGameRun, 300);
        int skills = 0;
        GameEventDispatcher.addEventListener(UsePetSkillEvent.Name, (s, e) => skills++);
        GameEventDispatcher.addEventListener(UsePlayerSkillEvent.Name, (s, e) => skills++);
        // Starting at -1 shows that refused calls leave their ref arguments untouched, which is
        // checked after the refusals below.
        float cd = -1, duration = -1;
        Assert.False(UI.UseSkill(1, 1, ref cd));
        Assert.False(UI.UseProp(PropType.Shield, ref duration));
        Assert.False(UI.UseWeaponSkill());
        UI.UsePetSkill();
        Assert.True(UI.isTutorial());

        // With the tutorial off, canUseSkill false alone still refuses the skill and the weapon
        // skill.
        PlayerPrefs.SetInt("Tutorial", 0);
        SkillManager.Instance.canUseSkill = false;
        Assert.False(UI.UseSkill(1, 1, ref cd));
        Assert.False(UI.UseWeaponSkill());
        SkillManager.Instance.canUseSkill = true;
        // Ids 0 and 7 lie outside the skill table. Both are refused, id 7 maps to item -1, and id
        // 0 has cool-down 0.
        Assert.False(UI.UseSkill(0, 1, ref cd));
        Assert.False(UI.UseSkill(7, 1, ref cd));
        Assert.Equal(-1f, cd);
        Assert.Equal(-1, UI.getSkillItemId(7));
        Assert.Equal(0f, UI.GetSkillCDTime(0, 1));
        // Any state but Running refuses skills and props, and the pet skill starts nothing, so the
        // event count stays 0.
        Master.GameState = GameState.Pause;
        Assert.False(UI.UseSkill(1, 1, ref cd));
        Assert.False(UI.UseProp(PropType.Magnet, ref duration));
        UI.UsePetSkill();
        Assert.Equal(-1f, duration);
        Assert.Equal(0, skills);

        Master.GameState = GameState.Running;
        Assert.True(UI.UseSkill(1, 1, ref cd));
        // The first skill pauses the game for its CG. Setting Running again isolates the remaining
        // guard: a second skill is refused while the first is still in progress.
        Master.GameState = GameState.Running;
        Assert.False(UI.UseSkill(2, 1, ref cd));
        Assert.Equal(1, skills);
    }

    [Fact]
    public void PropsPullTheCoinsInRangeAndShieldThePlayerUntilEndedOrTimedOut()
    {
        StartEndless();
        float duration = 0;
        // The magnet prop reports 10 seconds. A coin 8 ahead is taken and returned to the Coin
        // pool, while one 40 ahead is out of reach and does not move.
        Assert.True(UI.UseProp(PropType.Magnet, ref duration));
        Assert.Equal(10f, duration);
        GameObject near = CoinAhead(3, 8), far = CoinAhead(3, 40);
        Vector3 farAt = far.transform.position;
        Step(5);
        Assert.False(near.activeSelf);
        Assert.Contains(near, SpawnManager.Instance.objectDicPool["Coin"]);
        Assert.Equal(farAt, far.transform.position);

        Assert.True(UI.UseProp(PropType.Shield, ref duration));
        Assert.True(Player.attackCtrl.isShield);
        // Ending one prop leaves another running; the shield goes off only at its own EndProp.
        SkillManager.Instance.EndProp(PropType.Magnet);
        Assert.True(Player.attackCtrl.isShield);
        SkillManager.Instance.EndProp(PropType.Shield);
        Assert.False(Player.attackCtrl.isShield);
        UI.UseSuperShield();
        Step(30);
        // After the super shield, a shield prop still ends about 10 seconds after use.
        UI.UseProp(PropType.Shield, ref duration);
        float start = Time.time;
        StepUntil(() => !Player.attackCtrl.isShield, 320);
        Assert.InRange(Time.time - start, 9.99f, 10.04f);
        UI.UseSuperShield();
        UI.UseProp(PropType.Shield, ref duration);
        // Right after UseSuperShield, EndProp(Shield) does not drop the shield at once; it goes
        // off about 10 seconds later.
        SkillManager.Instance.EndProp(PropType.Shield);
        start = Time.time;
        StepUntil(() => !Player.attackCtrl.isShield, 320);
        Assert.InRange(Time.time - start, 9.99f, 10.04f);
    }

    [Fact]
    public void ThePetBossComesWithItsRoadsPlanEachClearingItemHurtsItOnceAndBeatingItEndsTheRoad()
    {
        StartEndless();
        GroundManager ground = GroundManager.Instance;
        // The road queued before the boss mode starts; entering boss mode replaces it with
        // Road_1_667 and parks it at y 10000.
        Ground ahead = ground.curGround.nextGround;
        Assert.Equal(3, UI.GetNextBossId());
        ground.EnterPetBossModel(true);
        Ground bossRoad = ground.curGround.nextGround;
        Assert.Equal("Road_1_667", bossRoad.name);
        Assert.Equal(10000f, ahead.transform.position.y);

        StepUntil(() => PetBossCtrl.Instance != null, 30);
        PetBossCtrl ctrl = PetBossCtrl.Instance;
        // The boss appears within 30 frames, at local (0, 1, 30) of the boss road.
        Assert.Equal(bossRoad.transform.TransformPoint(new Vector3(0, 1, 30)), ctrl.transform.position);
        SkillControl skills = Player.GetComponent<SkillControl>();
        // Each clean-obstacle hit costs the boss 50 of its 100 health, so the second hit beats it.
        skills.CleanObstacle();
        Step(45);
        Assert.Equal(50f, ctrl.health);
        Assert.Equal(GroundType.PetBoss, ground.groundType);
        // Beating the boss returns the ground to Normal, parks the boss road, queues Road_1_11 and
        // moves the next boss id from 3 to 5.
        skills.CleanObstacle();
        Step(45);
        Assert.True(ctrl == null);
        Assert.Equal(5, UI.GetNextBossId());
        Assert.Equal(GroundType.Normal, ground.groundType);
        Assert.Equal(10000f, bossRoad.transform.position.y);
        Assert.Equal("Road_1_11", ground.curGround.nextGround.name);
        // With bossIndex at 2, no next boss remains, and the id is -1.
        PetBossObstacleManager.Instance.bossIndex = 2;
        Assert.Equal(-1, UI.GetNextBossId());
        Assert.DoesNotContain(log, l => l.StartsWith("Error"));
    }

    [Fact]
    public void OnceThePetBossIsBeatenNoneIsLeftToSpareObstaclesAndOneReusedFromThePoolStartsAtFullHealth()
    {
        StartEndless();
        GroundManager.Instance.EnterPetBossModel(true);
        StepUntil(() => PetBossCtrl.Instance != null, 30);
        PetBossCtrl first = PetBossCtrl.Instance;
        // A second boss instance becomes current by itself within 200 frames, and the first one
        // can still be hurt after that.
        StepUntil(() => PetBossCtrl.Instance != first, 200);
        PetBossCtrl second = PetBossCtrl.Instance;
        second.OnSkillHurt();
        first.OnSkillHurt();
        first.OnSkillHurt();
        // With both beaten, no instance is current.
        StepUntil(() => !second.gameObject.activeInHierarchy, 90);
        Assert.Null(PetBossCtrl.Instance);

        // With no boss current, the cleaning item must still clear a plain obstacle 15 ahead of
        // the player.
        GameObject ramp = new GameObject("Ramp");
        ramp.tag = "Obstacle";
        ramp.AddComponent<BoxCollider>().size = new Vector3(8, 4, 2);
        ramp.AddComponent<ObstacleComponent>().triggerResult = TriggerResult.加速攻击;
        ramp.transform.position = Player.transform.position + Player.transform.forward * 15;
        Player.GetComponent<SkillControl>().CleanObstacle();
        Step(15);
        Assert.False(ramp.activeSelf);

        // Entering boss mode again reuses the second instance with its health back at 100.
        GroundManager.Instance.EnterPetBossModel(true);
        StepUntil(() => PetBossCtrl.Instance != null, 30);
        Assert.Same(second, PetBossCtrl.Instance);
        Assert.Equal(100f, second.health);
    }

    [Fact]
    public void PauseAndResumeKeepTheirGuardsAndPausingDropsTheSwipeUnderWay()
    {
        StartEndless();
        AudioSource music = MusicManager.instance.audio;
        // A press held at x 640 across the resume starts a swipe. Pausing must drop it, so moving
        // to 740 and resuming leaves trackId at 0.
        Input.mousePosition = new Vector3(640, 360, 0);
        Input.SetMouseButton(0, true);
        UI.ResumeGame();
        Step();
        Assert.True(UI.PauseGame());
        Assert.Equal(GameState.Pause, Master.GameState);
        Assert.False(music.isPlaying);
        // A second pause in a row is refused.
        Assert.False(UI.PauseGame());
        Input.mousePosition = new Vector3(740, 360, 0);
        UI.ResumeGame();
        Assert.True(UI.IsGameRunState());
        Assert.True(music.isPlaying);
        Step(2);
        Assert.Equal(0, Player.character.trackId);

        // With canPause false, the pause request is refused.
        Master.canPause = false;
        Assert.False(UI.PauseGame());
        Assert.True(UI.IsGamePause());
        Master.canPause = true;
        // From a saved pause, resume is refused while the summon button shows or the character is
        // dead. ReverseGameState then returns the game to Running.
        UI.SaveGameStateAndPause();
        Assert.False(UI.IsGameRunState());
        Player.attackCtrl.isShowSummonBtn = true;
        UI.ResumeGame();
        Assert.Equal(GameState.Pause, Master.GameState);
        Player.attackCtrl.isShowSummonBtn = false;
        Player.character.isDead = true;
        UI.ResumeGame();
        Assert.Equal(GameState.Pause, Master.GameState);
        Player.character.isDead = false;
        UI.ReverseGameState();
        Assert.Equal(GameState.Running, Master.GameState);
    }

    [Fact]
    public void TheUIsCallsRebuildTheRoleSwapThePetPlaceHelpersAndReachTheAnimators()
    {
        StartEndless();
        Transform container = Player.playerContainer.transform;
        GameObject oldModel = Player.playerContainer.playerModelCtrl.gameObject;
        // overCg removes the opening camera object. createRoadAndRole(true) rebuilds the role from
        // RoleIndex 1 and destroys the old model.
        UI.overCg();
        PlayerPrefs.SetInt("RoleIndex", 1);
        UI.createRoadAndRole(true);
        UI.ReloadPet(0);
        GameObject firstPet = PetModelController.instance.gameObject;
        // Reloading twice leaves only the newer pet, under the container at local (2, 0, -1).
        UI.ReloadPet(0);
        UI.CallNPCAutom(1, 0);
        // Calling the same slot twice still leaves one child there, at the slot's position.
        UI.CallNPCAutom(1, 0);
        Step();
        Assert.Null(GameObject.Find("开场_飞船地球摄像机"));
        Assert.True(oldModel == null && firstPet == null);
        PlayerModelController model = Player.playerContainer.playerModelCtrl;
        Assert.Equal("Role1(Clone)", model.name);
        Animator roleAnimator = Player.playerAnimCtrl.animator;
        Assert.Equal(model.gameObject, roleAnimator.gameObject);
        Assert.Equal(container, PetModelController.instance.transform.parent);
        Assert.Equal(container.TransformPoint(new Vector3(2, 0, -1)), PetModelController.instance.transform.position);
        Transform slot = NPCAutomManager.instance.automPoints[1];
        Assert.Equal(1, slot.childCount);
        Assert.Equal(slot.position, slot.GetChild(0).position);

        float cd = 0;
        // The skill call sets PlayerSkillTrigger on the rebuilt role's animator, which must be on
        // the new model.
        Assert.True(UI.UseSkill(4, 1, ref cd));
        Assert.True(roleAnimator.GetBool("PlayerSkillTrigger"));
        // The pet takes idle id 1 from PlayChoiceAnima(0), and the role takes 2 from
        // PlayRoleChoiceAnima(2); the role also gets its need-pet and fail flags, with IsPlayIdle
        // off.
        UI.PlayChoiceAnima(0);
        UI.PlayRoleChoiceAnima(2);
        UI.PlayNeedPetAni();
        UI.PlayRoleFailAnim();
        Animator petAnimator = PetModelController.instance.GetComponent<AnimatorControl>().animator;
        Assert.Equal(1, petAnimator.GetInteger("Idle_Ani_Id"));
        Assert.True(petAnimator.GetBool("IsPlayIdle"));
        Assert.Equal(2, roleAnimator.GetInteger("Idle_Ani_Id"));
        Assert.True(roleAnimator.GetBool("IsNeedPetAni") && roleAnimator.GetBool("FailedTrigger"));
        Assert.False(roleAnimator.GetBool("IsPlayIdle"));
        Assert.DoesNotContain(log, l => l.StartsWith("Error"));
    }
}
