/*
 * Builds the skill parts of the scene in three stages and then plays a fixed script of UI calls on
 * the game frame by frame, printing what each call did. AddSkills fills the player's container at
 * the player stage, the managers and the pet boss road's plans at the managers stage, and in the
 * remaining stage creates the opening camera and resets the two static fields. PlaySkills is then
 * called once per frame: it runs the call tied to that frame and uses onPetBossRoad and
 * flightStart to notice changes that span frames. Every line it prints starts with "[host] UI ".
 */
using System;
using UnityEngine;

/// <summary>
/// The skills' parts: the pet model, the helpers' slots beside the ship and the helper, the skill
/// CG prefabs, the pet skill sound, the role models, the pet boss order, the opening camera and
/// the pet boss (obstacle 6, in plan 17 of the pet boss road); the host's play of the UI's taps on
/// the game in the endless run.
/// </summary>
public static partial class SceneBuilder
{
    /// <summary>
    /// Set at frame 284 and cleared the first frame the ground type is no longer PetBoss, so the
    /// "pet boss is beaten" line prints only once.
    /// </summary>
    static bool onPetBossRoad;
    /// <summary>
    /// The Time.time when the current flight began, or -1 while no flight is under way.
    /// </summary>
    static float flightStart;
    /// <summary>
    /// The frames of the UI's skill taps and the skills (1 SpeedUp, 2 RideDriver, 3 FlyByPet,
    /// 4 GrowUp, 5 UseMagnet, 6 ClearObstacle); each CG pauses the run for a second.
    /// </summary>
    static readonly int[] skillFrames = { 295, 335, 375, 410, 455, 490, 575 };
    /// <summary>
    /// Parallel to skillFrames: the tap at skillFrames[i] uses skill skillIDs[i], so frame 375
    /// (index 2) uses skill 1, and skill 6 is tapped twice, at 295 and 335.
    /// </summary>
    static readonly int[] skillIDs = { 6, 6, 1, 5, 4, 2, 3 };

    static partial void AddSkills(Stage stage, SceneParts parts)
    {
        if (stage == Stage.Player)
        {
            // Find returns null if the player has no "PlayerContainer" child, and then this line
            // throws.
            GameObject container = parts.player.transform.Find("PlayerContainer").gameObject;
            GameObject pet = Engine.MakePrefab(new GameObject("Pet0"));
            pet.transform.position = new Vector3(2, 0, -1);
            Child(pet, "Model").AddComponent<Animator>();
            pet.AddComponent<AnimatorControl>();
            pet.AddComponent<PetModelController>();
            container.GetComponent<PlayerContainer>().petPrefabs = new GameObject[] { pet };
            // PlaySkills at frame 645 reads the first child of automPoints[1], so that point must
            // have a child by then.
            NPCAutomManager autom = container.AddComponent<NPCAutomManager>();
            autom.automPrefabs = new GameObject[] { Engine.MakePrefab(new GameObject("NPCAutom")) };
            autom.automPoints = new Transform[] { Child(container, "AutomPoint1").transform, Child(container, "AutomPoint2").transform };
            autom.automPoints[0].localPosition = new Vector3(-3, 0, 0);
            autom.automPoints[1].localPosition = new Vector3(3, 0, 0);
        }
        else if (stage == Stage.Managers)
        {
            SkillManager skills = parts.managers.GetComponent<SkillManager>();
            skills.skillCGPrefabs = new GameObject[] { Engine.MakePrefab(new GameObject("RoleSkillCG")) };
            skills.skillCGPrefabs[0].AddComponent<PlayerSkillCGCtrl>();
            skills.Pet_skillCGPrefabs = new GameObject[] { Engine.MakePrefab(new GameObject("PetSkillCG")) };
            skills.Pet_skillCGPrefabs[0].AddComponent<PetSkillCGCtrl>();
            MusicManager music = parts.managers.GetComponent<MusicManager>();
            music.bgm = new AudioClip { name = "BGM" };
            // The array is 32 long only so that index 31 holds the pet skill sound; every other
            // slot stays null.
            music.sounds = new AudioClip[32];
            music.sounds[31] = new AudioClip { name = "PetSkill0" };
            GameObject[] roles = new GameObject[2];
            for (int i = 0; i < roles.Length; i++)
            {
                roles[i] = Engine.MakePrefab(new GameObject("Role" + i));
                roles[i].AddComponent<Animator>().SetDefaultState("Run", "Run", 1f);
                roles[i].AddComponent<PlayerModelController>().weapon = Child(roles[i], "Weapon");
                roles[i].transform.Find("Weapon").gameObject.SetActive(false);
            }
            parts.managers.AddComponent<RoleManager>().roleModels = roles;
            parts.managers.AddComponent<PetBossObstacleManager>().bossIDs = new int[] { 3, 5 };
            GameObject petBoss = Engine.MakePrefab(new GameObject("PetBoss"));
            petBoss.tag = "Boss";
            petBoss.layer = LayerMask.NameToLayer("Npc");
            petBoss.AddComponent<BoxCollider>().size = new Vector3(8, 4, 2);
            petBoss.AddComponent<PetBossCtrl>();
            petBoss.AddComponent<ObstacleComponent>().obstacleID = 6;
            // Array.Resize keeps the prefabs already in the first slots. Slot 5 follows the same
            // id minus one indexing as the other obstacle prefabs, so obstacle 6 is the pet boss.
            Array.Resize(ref parts.spawn.prefabs, 6);
            parts.spawn.prefabs[5] = petBoss;
            // The pet boss road's plan 17, the one GroundManager gives it, holds the pet boss 30
            // ahead; plans 2-16 are empty.
            GameObject plans = ((GameObject)Resources.Load("Scene1/Road_1_667")).transform.Find("Obstacles").gameObject;
            // The bounds are inclusive, so this adds 16 children, 2-plan through 17-plan.
            for (int i = 2; i <= 17; i++)
                Child(plans, i + "-plan");
            // Only 17-plan gets an ObstacleGroup. Its other lists are set to empty arrays rather
            // than left null.
            ObstacleGroup group = plans.transform.Find("17-plan").gameObject.AddComponent<ObstacleGroup>();
            group.obstacleInfoList = new[] { new ObstacleComponentFieldInfo { obstacleID = 6, localPosition = new Vector3(0, 1, 30) } };
            group.propSpawnInfos = new PropSpawnInfo[0];
            group.pickupSpawnGroupInfos = new PickupSpawnGroupInfo[0];
            group.monsterInfoList = new MonsterFieldInfo[0];
            // This runs after every plan child exists, so the initialisation sees all sixteen of
            // them.
            plans.transform.parent.GetComponent<Obstacles>().InitObstacleGroups();
        }
        else
        {
            // Frame 645 looks this object up by the same name with GameObject.Find.
            new GameObject("开场_飞船地球摄像机").AddComponent<LevelCGCtrl>();
            // Resetting here means each build starts with no pet boss road and no flight in
            // progress.
            onPetBossRoad = false;
            flightStart = -1;
        }
    }

    /// <summary>
    /// The UI's taps on the game by frame, between the turret's play and the swipes, with what
    /// each did; every 60 frames from 300 a line of the skill effects on the player.
    /// </summary>
    public static void PlaySkills(int frame)
    {
        // This is an explicit cast, so an interface of another type throws instead of giving null.
        // Only a null interface reaches the early return.
        RowingUIGameInterface ui = (RowingUIGameInterface)LTUIInterface.instance.gameInterface;
        if (ui == null)
            return;
        PlayerControl player = PlayerControl.Instance;
        // A single ref slot is shared by UseProp and UseSkill, so each printed value comes from
        // the call just made.
        float value = 0;
        switch (frame)
        {
            case 276:
                Print("isTutorial " + ui.isTutorial() + ", IsGameRunState " + ui.IsGameRunState() + ", getLoadAssetPercent "
                    + ui.getLoadAssetPercent() + ", getSkillItemId(6) " + ui.getSkillItemId(6) + ", GetSkillCDTime(3, 2) "
                    + ui.GetSkillCDTime(3, 2) + ", GetNextBossId " + ui.GetNextBossId());
                break;
            case 278:
                // Concatenation evaluates left to right, so PauseGame runs before IsGamePause and
                // the music state are read.
                Print("PauseGame " + ui.PauseGame() + ": IsGamePause " + ui.IsGamePause() + ", music playing " + MusicManager.instance.audio.isPlaying);
                break;
            case 280:
                ui.ResumeGame();
                Print("ResumeGame: music playing " + MusicManager.instance.audio.isPlaying);
                break;
            case 282:
                ui.SaveGameStateAndPause();
                // The state is captured before ReverseGameState so the line can show both the
                // saved state and the reversed one.
                string saved = Master.GameState.ToString();
                ui.ReverseGameState();
                Print("SaveGameStateAndPause: " + saved + ", ReverseGameState: " + Master.GameState);
                break;
            case 284:
                GroundManager.Instance.EnterPetBossModel(true);
                onPetBossRoad = true;
                GameObject road = GroundManager.Instance.newMap;
                Print("EnterPetBossModel(True): next road " + road.name + " at " + road.transform.position + ", GetNextBossId " + ui.GetNextBossId());
                break;
            case 525:
                PlayerPrefs.SetInt("PetIndex", 0);
                ui.ReloadPet(0);
                ui.PlayChoiceAnima(0);
                Animator pet = PetModelController.instance.GetComponent<AnimatorControl>().animator;
                Print("ReloadPet(0), PlayChoiceAnima(0): pet " + PetModelController.instance.name + ", idle " + pet.GetInteger("Idle_Ani_Id"));
                break;
            case 530:
                ui.UsePetSkill();
                Print("UsePetSkill: IsSkilling " + ui.IsSkilling() + ", sounds " + string.Join(" ", MusicManager.instance.audio.playedClips.ConvertAll(c => c.name)));
                break;
            case 610:
                bool magnet = ui.UseProp(PropType.Magnet, ref value);
                // The value printed is the magnet's, because it is read before UseProp(Shield)
                // overwrites it further along the same expression.
                Print("UseProp(Magnet) " + magnet + " for " + value + ", UseProp(Shield) " + ui.UseProp(PropType.Shield, ref value) + ": shield " + player.attackCtrl.isShield);
                break;
            case 640:
                SkillManager.Instance.EndProp(PropType.Shield);
                Print("EndProp(Shield): shield " + player.attackCtrl.isShield);
                break;
            case 644:
                ui.overCg();
                break;
            case 645:
                PlayerPrefs.SetInt("RoleIndex", 1);
                ui.createRoadAndRole(true);
                ui.CallNPCAutom(1, 0);
                ui.PlayRoleChoiceAnima(2);
                ui.PlayNeedPetAni();
                Animator role = player.playerAnimCtrl.animator;
                Print("overCg (frame 644), createRoadAndRole, CallNPCAutom(1, 0), PlayRoleChoiceAnima(2), PlayNeedPetAni: opening camera "
                    + (GameObject.Find("开场_飞船地球摄像机") != null) + ", role model " + player.playerContainer.playerModelCtrl.name
                    + ", helper " + NPCAutomManager.instance.automPoints[1].GetChild(0).name + ", role idle " + role.GetInteger("Idle_Ani_Id")
                    + ", need pet " + role.GetBool("IsNeedPetAni"));
                break;
            case 650:
                Print("UseWeaponSkill " + ui.UseWeaponSkill() + ": state " + Master.GameState);
                break;
            case 890:
                ui.PlayRoleFailAnim();
                Print("PlayRoleFailAnim: failed " + player.playerAnimCtrl.animator.GetBool("FailedTrigger"));
                break;
        }
        // This is checked on every frame, not only the scripted ones, until the ground type moves
        // off PetBoss.
        if (onPetBossRoad && GroundManager.Instance.groundType != GroundType.PetBoss)
        {
            onPetBossRoad = false;
            Print("the pet boss is beaten: the pet boss road ends, roads from the player's on:" + Roads(GroundManager.Instance.curGround) + ", GetNextBossId " + ui.GetNextBossId());
        }
        // A flight starts and ends with the player's StopFly timer.
        if (player.IsInvoking("StopFly") != (flightStart >= 0))
        {
            if (flightStart >= 0)
                Print("flight over: FlyByPet (item level " + ItemManager.instance.GetItem(103).Level + ") lasted " + (Time.time - flightStart).ToString("F1") + " s");
            // This toggles the state: a running flight resets to -1, otherwise the current time is
            // recorded.
            flightStart = flightStart >= 0 ? -1 : Time.time;
        }
        // IndexOf gives -1 for frames that are not tap frames, so the UseSkill line prints only on
        // the seven listed frames.
        int tap = Array.IndexOf(skillFrames, frame);
        if (tap >= 0)
            Print("UseSkill(" + skillIDs[tap] + ", 2) " + ui.UseSkill(skillIDs[tap], 2, ref value) + ": cd " + value + ", IsSkilling " + ui.IsSkilling());
        // The condition holds on frames 300, 360, 420 and every 60th frame after that. A missing
        // pet boss prints as "-".
        if (frame >= 300 && frame % 60 == 0)
            Print("effects: speed " + player.characterState.speed + ", height " + player.transform.position.y.ToString("F1")
                + ", scale " + player.transform.localScale.x + ", riding " + player.playerAnimCtrl.animator.GetBool("IsRide")
                + ", shield " + player.attackCtrl.isShield + ", pet boss " + (PetBossCtrl.Instance != null ? PetBossCtrl.Instance.health.ToString() : "-")
                + ", next boss " + ui.GetNextBossId());
    }

    /// <summary>
    /// The names of the road and those chained after it.
    /// </summary>
    public static string Roads(Ground road)
    {
        // A null road gives an empty string. Otherwise each name is added with a leading space.
        string names = "";
        for (; road != null; road = road.nextGround)
            names += " " + road.name;
        return names;
    }

    static void Print(string line)
    {
        Console.WriteLine("[host] UI " + line);
    }
}
