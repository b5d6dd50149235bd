using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the engine clean, with the console quiet and the log kept for assertions.
/// </summary>
public abstract class TestScene : System.IDisposable
{
    protected readonly List<string> log = new List<string>();
    readonly Application.LogCallback onLog;

    protected TestScene()
    {
        Engine.Reset();
        Debug.logEnabled = false;
        onLog = (condition, stackTrace, type) => log.Add(type + ": " + condition);
        Application.logMessageReceived += onLog;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= onLog;
        Engine.Reset();
    }

    /// <summary>
    /// The endless scene of the example, started and stepped until the game runs.
    /// </summary>
    protected void StartEndless(int level = 1)
    {
        PlayerPrefs.SetInt("LEVEL", level);
        SceneBuilder.BuildEndless();
        StepUntil(() => Master.GameState == GameState.Running, 300);
    }

    protected static void Step(int frames = 1)
    {
        SceneBuilder.Run(frames);
    }

    protected static void StepUntil(System.Func<bool> done, int maxFrames)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
            Engine.Step(SceneBuilder.FrameTime);
        Assert.True(done(), "condition not reached in " + maxFrames + " frames");
    }
}
