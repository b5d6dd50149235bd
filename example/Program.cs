using System;
using UnityEngine;

/// <summary>
/// The host: builds the chosen scene as the Unity player would load it, steps frames and prints
/// what the game did. Usage: dotnet run --project example -- [endless] [frames] [tutorial]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length > 0 && !int.TryParse(args[0], out _) ? args[0] : "endless";
        int frames = 900;
        foreach (string arg in args)
            int.TryParse(arg, out frames);
        if (frames <= 0)
            frames = 900;

        Engine.Reset();
        if (Array.IndexOf(args, "tutorial") >= 0)
            PlayerPrefs.SetInt("Tutorial", 1);
        switch (scene)
        {
            case "endless":
                PlayerPrefs.SetInt("LEVEL", 1);
                SceneBuilder.BuildEndless();
                RunEndless(frames);
                return 0;
            default:
                Console.WriteLine("Unknown scene '" + scene + "'. Scenes: endless");
                return 1;
        }
    }

    /// <summary>
    /// Steps the endless run, printing each road added and a status line every second.
    /// </summary>
    static void RunEndless(int frames)
    {
        GameObject lastRoad = null;
        int roadsAdded = 0;
        SceneBuilder.Run(frames, frame =>
        {
            GroundManager ground = GroundManager.Instance;
            if (ground.newMap != null && ground.newMap != lastRoad)
            {
                lastRoad = ground.newMap;
                roadsAdded++;
                Console.WriteLine("[host] road added: " + lastRoad.name + " at " + lastRoad.transform.position);
            }
            if (frame % 30 == 0)
                Console.WriteLine("[host] " + Status());
        });
        Console.WriteLine("[host] summary after " + frames + " frames: roads added " + roadsAdded + ", " + Status()
            + ", score " + DynamicData.RunScore.ToString("F0"));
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
