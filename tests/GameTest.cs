// Test helper: resets the shared state (PlayerPrefs, GameConstants, static events, the world) and drives the host's scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    static readonly List<(FieldInfo field, object value)> statics = new List<(FieldInfo, object)>();

    static GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "tests-playerprefs.txt"));
        foreach (Type type in typeof(GameManager).Assembly.GetTypes().Concat(typeof(HeroCtrl).Assembly.GetTypes()))
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsInitOnly && !f.IsLiteral && !type.IsGenericTypeDefinition && type.Namespace != "UnityEngine")
                    statics.Add((f, f.GetValue(null)));
        Scenes.Register();
    }

    protected GameTest()
    {
        Loop.Reset();
        foreach (var (field, value) in statics) field.SetValue(null, value);
        Commands.Targets.Clear();
        PlayerPrefs.DeleteAll();
    }

    /// <summary>Loads a scene and runs its first frame, as the host does.</summary>
    protected static void Load(string scene)
    {
        Loop.Load(scene);
        Loop.Step();
    }

    /// <summary>The shortcut into a level: the picked level in both numbers, then Level1, its objective closed unless told not to.</summary>
    protected static void StartLevel(int level, bool ok = true)
    {
        GameConstants.PlayLevel = true;
        GameConstants.currentLevel = level;
        PlayerPrefs.SetInt("Selected_level", level + 1);
        Load("Level1");
        if (!ok) return;
        Click("ObjectiveDialogue", "OkButtonClicked");
        Wait(0.1f);
    }

    protected static void Click(string objectName, string method, string arg = null) => Commands.Click(objectName, method, arg);

    protected static void Wait(float seconds) => Loop.Run(seconds);

    protected static GameObject Find(string name) => Loop.Objects.FirstOrDefault(o => o.name == name);

    protected static bool Active(string name) => Find(name) is GameObject go && go.activeInHierarchy;

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();

    protected static void Move(string name, float x, float y, float z) => Find(name).transform.position = new Vector3(x, y, z);

    protected static bool Printed(string text) => Loop.Log.Any(l => l.Contains(text));
}
