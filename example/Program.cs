using System;
using UnityEngine;

/// <summary>
/// The host: builds the chosen scene as the Unity player would load it, steps frames and prints
/// what the game did. Usage: dotnet run --project example -- [endless|level N|activity|preview|editor] [frames]
/// [tutorial] [drops] [boss]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length > 0 && !int.TryParse(args[0], out _) ? args[0] : "endless";
        // With the tutorial, 50 seconds: its roads take 20.
        int frames = Array.IndexOf(args, "tutorial") >= 0 ? 1500 : 900;
        for (int i = scene == "level" ? 2 : 0; i < args.Length; i++)
            if (int.TryParse(args[i], out int n) && n > 0)
                frames = n;

        Engine.Reset();
        if (Array.IndexOf(args, "tutorial") >= 0)
            PlayerPrefs.SetInt("Tutorial", 1);
        // The drop mode: monsters carry drops and never chase.
        if (Array.IndexOf(args, "drops") >= 0)
            PlayerPrefs.SetInt("GE_IsGuide", -2);
        switch (scene)
        {
            case "endless":
                PlayerPrefs.SetInt("LEVEL", 1);
                // Turret shots cost batteries (item 2); the player holds 300.
                PlayerPrefs.SetInt("TestGun", -2);
                PlayerPrefs.SetInt("Item2", 300);
                // The player's FlyByPet (item 103) is at level 2.
                PlayerPrefs.SetInt("ItemLevel103", 2);
                SceneBuilder.BuildEndless();
                if (Array.IndexOf(args, "boss") >= 0)
                    SceneBuilder.LeadToBoss();
                RunEndless(frames);
                if (Array.IndexOf(args, "tutorial") >= 0)
                    RunAgain();
                return 0;
            case "level":
            case "activity":
                PlayerPrefs.SetInt("LEVEL", 1);
                if (scene == "level")
                {
                    PlayerPrefs.SetInt("LevelMode", 1);
                    PlayerPrefs.SetInt("LevelID", args.Length > 1 && int.TryParse(args[1], out int level) ? level : 1);
                }
                else
                    PlayerPrefs.SetInt("GAME_MODE", (int)GameModel.CompanyStaff);
                SceneBuilder.BuildEndless();
                SceneBuilder.RunLevel(frames);
                return 0;
            case "preview":
                SceneBuilder.BuildPreview();
                SceneBuilder.RunPreview(frames);
                return 0;
            case "editor":
                EditorMenu.Run();
                return 0;
            default:
                Console.WriteLine("Unknown scene '" + scene + "'. Scenes: endless, level N, activity, preview, editor");
                return 1;
        }
    }

    /// <summary>
    /// The player's swipes in the endless run, by frame: a press, a drag of 100 pixels, a release.
    /// </summary>
    static readonly int[] swipeFrames = { 150, 270, 330, 450, 570 };
    static readonly Vector3[] swipes = { Vector3.left, Vector3.right, Vector3.right, Vector3.up, Vector3.down };

    static void PlaySwipes(int frame)
    {
        for (int i = 0; i < swipeFrames.Length; i++)
        {
            if (frame == swipeFrames[i])
            {
                Input.mousePosition = new Vector3(640, 360, 0);
                Input.SetMouseButton(0, true);
            }
            else if (frame == swipeFrames[i] + 1)
            {
                Input.mousePosition = new Vector3(640, 360, 0) + swipes[i] * 100;
                Console.WriteLine("[host] swipe " + swipes[i]);
            }
            else if (frame == swipeFrames[i] + 2)
                Input.SetMouseButton(0, false);
        }
    }

    /// <summary>
    /// Steps the endless run, printing the loading's percent as it climbs, each road added and a
    /// status line every second. On the tutorial roads a skill tap every three seconds; the UI's
    /// other taps play from frame 276 on once the tutorial roads are over.
    /// </summary>
    static void RunEndless(int frames)
    {
        GameObject lastRoad = null;
        int roadsAdded = 0, tapShift = 0;
        float loaded = -1, cd = 0;
        SceneBuilder.Run(frames, frame =>
        {
            PlaySwipes(frame);
            SceneBuilder.PlayTurret(frame);
            RowingUIGameInterface ui = (RowingUIGameInterface)LTUIInterface.instance.gameInterface;
            if (ui != null && ui.getLoadAssetPercent() != loaded)
                Console.WriteLine("[host] UI getLoadAssetPercent " + (loaded = ui.getLoadAssetPercent()).ToString("F2"));
            if (TutorialManager.Instance.IsTutorial)
            {
                tapShift = frame - 275;
                if (frame % 90 == 0 && Master.IsGameRun)
                    Console.WriteLine("[host] UI on the tutorial roads: UseSkill(1, 2) " + ui.UseSkill(1, 2, ref cd) + ", isTutorial " + ui.isTutorial());
            }
            else
                SceneBuilder.PlaySkills(frame - tapShift);
            SceneBuilder.PlayMonsters(frame);
            GroundManager ground = GroundManager.Instance;
            if (ground.newMap != null && ground.newMap != lastRoad)
            {
                lastRoad = ground.newMap;
                roadsAdded++;
                BossMonsterControl boss = lastRoad.GetComponentInChildren<BossMonsterControl>();
                Console.WriteLine("[host] road added: " + lastRoad.name + " at " + lastRoad.transform.position
                    + (boss != null ? " with the boss " + boss.name + " at " + boss.transform.position : ""));
            }
            if (frame % 30 == 0)
                Console.WriteLine("[host] " + Status());
        });
        Console.WriteLine("[host] summary after " + frames + " frames: roads added " + roadsAdded + ", " + Status()
            + ", score " + DynamicData.RunScore.ToString("F0"));
        Console.WriteLine("[host] obstacles shown " + HostTally.shown + ", put away " + HostTally.hidden
            + ", props got " + DynamicData.UsePropTime + ", coins collected " + HostTally.coins);
        Console.WriteLine("[host] " + SceneBuilder.MonsterStatus());
    }

    /// <summary>
    /// The player starts again in the same saved game: the scene is built anew and its first roads
    /// printed.
    /// </summary>
    static void RunAgain()
    {
        Engine.Reset(true);
        SceneBuilder.BuildEndless();
        SceneBuilder.Run(150);
        Console.WriteLine("[host] second run in the same saved game: isTutorial " + ((RowingUIGameInterface)LTUIInterface.instance.gameInterface).isTutorial()
            + ", roads" + SceneBuilder.Roads(GroundManager.Instance.FirstGround.GetComponent<Ground>()) + "; " + Status());
    }

    public static string Status()
    {
        PlayerControl player = PlayerControl.Instance;
        Ground cur = GroundManager.Instance.curGround;
        return "t=" + Time.time.ToString("F1") + "s state " + Master.GameState
            + ", road " + (cur != null ? cur.name : "-") + " (scene " + GroundManager.Instance.SceneID + ")"
            + ", speed " + player.characterState.speed.ToString("F1")
            + ", lane " + player.character.trackId
            + ", distance " + DynamicData.RunDistance.ToString("F1")
            + ", position " + player.transform.position;
    }
}
