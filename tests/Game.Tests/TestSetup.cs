using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine, PlayerPrefs and the settings are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestSetup
{
    // A fresh engine and an empty PlayerPrefs folder, as a newly installed game would have.
    public static string FreshGame()
    {
        string st_Path = Path.Combine(Path.GetTempPath(), "devilsrun-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(st_Path);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", st_Path);
        EngineHost.Reset();
        SceneTransport.Initialize();
        return st_Path;
    }

    // the game as the host starts it (the game server stand-in, the Loading scene), run until it shows that scene
    public static T BootTo<T>(string st_Scene, float fl_Seconds = 10f) where T : Component
    {
        FreshGame();
        Program.Boot();
        RunUntil(() => SceneManager.GetActiveScene().name == st_Scene, fl_Seconds);
        EngineHost.Frame();
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    // runs the player loop until the condition holds (or the time is up)
    public static void RunUntil(Func<bool> condition, float fl_Seconds = 10f)
    {
        for (float fl_Time = 0f; fl_Time < fl_Seconds && !condition(); fl_Time += 0.02f)
            EngineHost.Frame();
        Assert.True(condition());
    }

    // whether the screen shows this text (an active Text holds it), as the host's show prints it
    public static bool Shows(string st_Text)
    {
        return Program.Screen().Exists(st_Line => st_Line.Contains(st_Text));
    }
}
