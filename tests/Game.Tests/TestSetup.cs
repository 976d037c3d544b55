using System;
using System.IO;
using UnityEngine;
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
}
