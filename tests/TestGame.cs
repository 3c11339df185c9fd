using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts each test from a fresh engine and the game's statics as they were before any test ran,
/// with both scenes registered as the example builds them.
/// </summary>
public static class TestGame
{
    static readonly Dictionary<FieldInfo, object> initialStatics = Snapshot();

    static Dictionary<FieldInfo, object> Snapshot()
    {
        Dictionary<FieldInfo, object> values = new Dictionary<FieldInfo, object>();
        foreach (Type type in typeof(GameController).Assembly.GetTypes()) {
            if (type.IsGenericTypeDefinition) {
                continue;
            }
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                if (!f.IsLiteral && !f.IsInitOnly) {
                    values[f] = f.GetValue(null);
                }
            }
        }
        return values;
    }

    /// <summary>A fresh engine with no scene loaded.</summary>
    public static void Reset()
    {
        foreach (KeyValuePair<FieldInfo, object> kv in initialStatics) {
            object v = kv.Value;
            if (v is System.Collections.IList list && !(v is Array)) {
                list.Clear();
            }
            kv.Key.SetValue(null, v);
        }
        Host.Reset();
        Scenes.Register();
    }

    /// <summary>A fresh engine showing the main menu.</summary>
    public static void Menu()
    {
        Reset();
        Host.LoadScene(Scenes.MainMenu);
        Host.Frame();
    }

    /// <summary>
    /// A fresh engine in a race of that mode and layout, past the 3-2-1 countdown, with the
    /// tutorials already seen unless asked for.
    /// </summary>
    public static void Race(GameType gameType, LaneType laneType, bool tutorials = false)
    {
        Reset();
        if (!tutorials) {
            PlayerPrefs.SetInt("tutorialForControls", 0);
            PlayerPrefs.SetInt("tutorialForHighSpeed", 0);
            PlayerPrefs.SetInt("tutorialForSlowMotion", 0);
        }
        ApplicationController.gameType = gameType;
        ApplicationController.laneType = laneType;
        ApplicationController.isPreferences = false;
        ApplicationController.selectedLevel = "Spring";
        ApplicationController.leftTime = gameType == GameType.TIME_ATTACK ? 60f : 0f;
        Host.LoadScene(Scenes.Race);
        Host.Run(2f);
    }

    /// <summary>Runs frames until done, failing after that many seconds.</summary>
    public static void RunUntil(Func<bool> done, float seconds = 10f)
    {
        for (float t = 0f; !done(); t += 0.02f) {
            Assert.True(t < seconds, "timed out");
            Host.Frame();
        }
    }

    public static void Click(string path)
    {
        Assert.True(Scenes.Click(path), "no active button at " + path);
    }

    public static string Screen()
    {
        return string.Join("\n", Scenes.Screen());
    }

    /// <summary>Fails when a script threw during the frames run so far.</summary>
    public static void NoErrors()
    {
        Assert.True(Host.errors.Count == 0, string.Join("\n", Host.errors.Select(e => e.ToString())));
    }
}
