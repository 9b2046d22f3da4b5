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
        Engine.Reset();
        PlayerPrefs.Reload();
        Nemesis.Reset();
        Scene.Register(sample);
        OnePF.OpenIAB.Reset();
        Application.LoadLevel(0);
        Engine.Frame();
        Nemesis.Launch();
    }

    // The scene again over the same saved profile; newProcess: as a new run of the program.
    public static void Restart(bool newProcess = false)
    {
        if (newProcess)
            FreshStatics();
        Engine.Reset();
        PlayerPrefs.Reload();
        Nemesis.Reset();
        OnePF.OpenIAB.Reset();
        Application.LoadLevel(0);
        Engine.Frame();
        Nemesis.Launch();
    }
}
