using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the start's scene for a test: a fresh engine and a fresh saved profile, as a first run.
public static class TestScene
{
    public static void Start(bool sample = false, string mode = null)
    {
        Environment.SetEnvironmentVariable("UNITY_PREFS_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
        Environment.SetEnvironmentVariable("NEMESIS_MODE", mode);
        Engine.Reset();
        PlayerPrefs.Reload();
        Nemesis.Reset();
        Scene.Register(sample);
        Application.LoadLevel(0);
        Nemesis.Launch();
    }

    // A new run over the same saved profile.
    public static void Restart()
    {
        Engine.Reset();
        PlayerPrefs.Reload();
        Nemesis.Reset();
        Application.LoadLevel(0);
        Nemesis.Launch();
    }
}
