using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the start's scene for a test: a fresh engine and a fresh saved profile, as a first run.
public static class TestScene
{
    // The game's statics as a new process has them: the tests share one process.
    static readonly List<(FieldInfo field, object value)> statics = new List<(FieldInfo, object)>();

    static void FreshStatics()
    {
        if (statics.Count == 0)
            foreach (Type type in new[] { typeof(GUIController), typeof(UIButton) }.SelectMany(t => t.Assembly.GetTypes()))
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!field.IsLiteral && !field.IsInitOnly && !type.IsGenericTypeDefinition)
                        statics.Add((field, field.GetValue(null)));
        foreach (var (field, value) in statics)
            field.SetValue(null, value);
    }

    public static void Start(bool sample = false, string mode = null)
    {
        FreshStatics();
        Environment.SetEnvironmentVariable("UNITY_PREFS_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
        Environment.SetEnvironmentVariable("NEMESIS_MODE", mode);
        Scene.Register(sample);
        Load();
    }

    // The scene again over the same saved profile; newProcess: as a new run of the program.
    public static void Restart(bool newProcess = false)
    {
        if (newProcess)
            FreshStatics();
        Load();
    }

    // A fresh engine loads the first scene, runs its first frame and the platform launches. A fixed
    // seed lays the same course every run, so what a test meets does not change between runs.
    static void Load()
    {
        Engine.Reset();
        UnityEngine.Random.seed = 2;
        PlayerPrefs.Reload();
        Nemesis.Reset();
        OnePF.OpenIAB.Reset();
        Application.LoadLevel(0);
        Engine.Frame();
        Nemesis.Launch();
    }

    // The start's commands, one a line; what they print.
    public static string Run(params string[] lines)
    {
        string output = "";
        foreach (string line in lines)
            output += Commands.Run(line);
        return output;
    }

    // The easy course from its first checkpoint, as the menus start it; the vehicle waits for the start.
    public static PlayerController Race()
    {
        Run("wait 1", "click GUI_ngui_playButton", "wait 1", "click GUI_ngui_easyButton", "wait 1", "click GUI_ChpointButton", "wait 1");
        return UnityEngine.Object.FindObjectOfType<PlayerController>();
    }

    // The course's first coin, moved onto the vehicle.
    public static GameObject TakeCoin(PlayerController pc)
    {
        GameObject coin = GameObject.FindGameObjectWithTag("coin");
        coin.transform.position = pc.transform.position;
        Run("wait 0.05");
        return coin;
    }

    // Runs frames until done() holds, for at most the given seconds; tells whether it did.
    public static bool RunUntil(Func<bool> done, float seconds)
    {
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            if (done())
                return true;
            Engine.Frame();
        }
        return done();
    }
}
