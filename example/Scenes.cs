using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part of a Unity player: builds the game's two scenes ("mainmenu" and "race") and the
/// prefabs in code, with blank placeholders for art. Each area adds its objects in its own file.
/// </summary>
public static partial class Scenes
{
    public const string MainMenu = "mainmenu";
    public const string Race = "race";

    /// <summary>Registers both scenes and builds every prefab that Resources.Load or a field hands out.</summary>
    public static void Register()
    {
        Host.AddScene(MainMenu, BuildMainMenu);
        Host.AddScene(Race, BuildRace);
        Host.Build(BuildPrefabs);
    }

    static void BuildPrefabs()
    {
        RacePrefabs();
    }

    static void BuildMainMenu()
    {
        GameObject canvas = Obj("Canvas");
        Services(canvas);
        MenuScene(canvas);
        MenuPanels(canvas);
    }

    static void BuildRace()
    {
        GameObject canvas = Obj("Canvas");
        Services(canvas);
        RaceScene(canvas);
        RaceWorld(canvas);
        RacePanels(canvas);
    }

    // Each area fills its part in its own file.
    static partial void RacePrefabs();                  // Scenes.World.cs: Theme/*, General/TrafficControllerLow, Particles, Starting, car and tire prefabs
    static partial void Services(GameObject canvas);     // Scenes.Race.cs: DataController, then Cars, in both scenes
    static partial void Cars(GameObject canvas);         // Scenes.World.cs: ApplicationController with the cars' CarData, CarSelect with car and tire prefabs
    static partial void RaceScene(GameObject canvas);    // Scenes.Race.cs: GameController, HUD, game over, camera
    static partial void RaceWorld(GameObject canvas);    // Scenes.World.cs: sound, extra time, plate
    static partial void RacePanels(GameObject canvas);   // Scenes.Panels.cs: input, pause, popup, tutorial, free ride, settings, loading
    static partial void MenuPanels(GameObject canvas);   // Scenes.Panels.cs: the menu's loading overlay
    static partial void MenuScene(GameObject canvas);    // Scenes.Menu.cs: mode select, garage, career stages, level menu, menu services

    // ---- building blocks ----

    /// <summary>A plain object, under parent when given.</summary>
    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) {
            go.transform.SetParent(parent.transform, false);
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>A UI object (RectTransform), under parent.</summary>
    public static GameObject UI(string name, GameObject parent, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) {
            go.transform.SetParent(parent.transform, false);
        }
        go.SetActive(active);
        return go;
    }

    public static Text Txt(GameObject parent, string name, string text = "", bool active = true)
    {
        Text t = UI(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Img(GameObject parent, string name, bool active = true)
    {
        return UI(name, parent, active).AddComponent<Image>();
    }

    /// <summary>A button wired to onClick, as the scene's inspector would wire it; label adds a child Text.</summary>
    public static Button Btn(GameObject parent, string name, UnityAction onClick, string label = null, bool active = true)
    {
        GameObject go = UI(name, parent, active);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        if (onClick != null) {
            b.onClick.AddListener(onClick);
        }
        if (label != null) {
            Txt(go, "Text", label);
        }
        return b;
    }

    /// <summary>An object with an Animation, the placeholder for an animated panel.</summary>
    public static GameObject Anim(string name, GameObject parent, bool active = true)
    {
        GameObject go = UI(name, parent, active);
        go.AddComponent<Animation>();
        return go;
    }

    /// <summary>Finds a child by path, inactive ones included.</summary>
    public static GameObject Child(GameObject root, string path)
    {
        Transform t = root.transform.Find(path);
        if (t == null) {
            throw new InvalidOperationException(root.name + " has no " + path);
        }
        return t.gameObject;
    }

    // ---- what a player does and sees ----

    /// <summary>Presses the active button at that scene path; false when there is none or it is not interactable.</summary>
    public static bool Click(string path)
    {
        GameObject go = GameObject.Find(path);
        Button b = go != null ? go.GetComponent<Button>() : null;
        return b != null && b.Click();
    }

    /// <summary>Sets the active slider at that scene path to the value, clamped to its range; false when there is none.</summary>
    public static bool Slide(string path, float value)
    {
        GameObject go = GameObject.Find(path);
        Slider s = go != null ? go.GetComponent<Slider>() : null;
        if (s == null || !s.isActiveAndEnabled) {
            return false;
        }
        s.value = value;
        return true;
    }

    /// <summary>Every text on screen (active and enabled, not empty), as "path: text".</summary>
    public static List<string> Screen()
    {
        List<string> lines = new List<string>();
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>()) {
            if (t.enabled && !string.IsNullOrEmpty(t.text)) {
                lines.Add(PathOf(t.transform) + ": " + t.text);
            }
        }
        foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>()) {
            if (!string.IsNullOrEmpty(t.text)) {
                lines.Add(PathOf(t.transform) + ": " + t.text);
            }
        }
        // What the garage camera shows: how far it stands from the bike and where it looks from.
        GarageCameraController garage = UnityEngine.Object.FindObjectOfType<GarageCameraController>();
        if (garage != null && garage.canMove) {
            lines.Add(PathOf(garage.transform) + ": " + garage.distance.ToString("0.0") + " M AT " + garage.transform.eulerAngles.y.ToString("0") + " DEG");
        }
        return lines;
    }

    public static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
