using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene the way the Player does, with fresh data folders, and runs the Player's commands;
/// everything the run prints is kept in Output.
/// </summary>
public abstract class Start
{
    protected readonly List<string> Output = new List<string>();
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "strips-tests", Guid.NewGuid().ToString("N"));

    protected Start()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Data, "persistent"));
        Environment.SetEnvironmentVariable("DATA_PATH", Path.Combine(Data, "data"));
        EngineHost.Output = Output.Add;
        LevelHandler.CurrentPack = (LevelHandler.LevelPack)(-1);
        GiftizBinding.giftizButtonState = GiftizBinding.GiftizButtonState.NAKED;
        SettingsController.Sound = true;
        Scenes.Register();
    }

    protected void Begin(string scene)
    {
        EngineHost.LoadScene(scene);
        EngineHost.Frame(0f, 0f, false);
    }

    /// <summary>Starts scene Level1 on level n of the Green pack, as a pick in the level list does.</summary>
    protected void Level(int n)
    {
        LevelHandler.CurrentPack = LevelHandler.LevelPack.Green;
        LevelHandler.SetUpFileandPath();
        LevelHandler.LoadLevelProgress();
        LevelHandler.currentLevel = n;
        Begin("Level1");
    }

    protected static Game Game => GameObject.Find("Level").GetComponent<Game>();

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
            Commands.Run(command);
        Assert.DoesNotContain(Output, line => line.StartsWith("exception"));
    }

    /// <summary>What the last frame drew, as the screen command prints it.</summary>
    protected List<string> Screen()
    {
        return new List<string>(EngineHost.Drawn);
    }
}
