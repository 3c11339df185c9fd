/*
 * Builds the race's overlay panels in a fixed order: the input controller with its HUD buttons,
 * then pause, settings, free ride, tutorial and popup, and last the loading overlay. Each panel is
 * a controller on its own canvas child, and the controller receives that child's container.
 * Buttons are wired straight to controller methods, with the pause actions going to
 * InputController. MenuPanels adds only the loading overlay, in the other state.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The race's controls and panels (input buttons, pause, settings, free ride, tutorials, popup,
/// loading) and the menu's loading overlay. Later siblings draw on top.
/// </summary>
public static partial class Scenes
{
    static partial void RacePanels(GameObject canvas)
    {
        GameObject go = UI("Input", canvas);
        InputController input = go.AddComponent<InputController>();
        input.controlMode = ControlMode.BUTTONS;
        // The on-screen buttons sit in the HUD, so they leave with it at game over.
        GameObject hud = Child(canvas, "HUD/Container");
        // Only the pause button's object is kept on the controller; the slow motion button is only
        // wired.
        input.pauseButtonGO = Btn(hud, "Pause", input.pauseButtonClicked, "II").gameObject;
        Btn(hud, "SlowMotion", input.slowmotionButtonClicked, "SLOW MOTION");

        go = UI("PausePanel", canvas);
        PauseController pause = go.AddComponent<PauseController>();
        pause.container = UI("Container", go, false);
        Txt(pause.container, "Title", "PAUSED");
        pause.distanceLabel = Txt(pause.container, "Distance");
        Txt(pause.container, "DistanceUnit", "KM");
        pause.scoreLabel = Txt(pause.container, "Score");
        // The pause panel's buttons call InputController handlers; PauseController only gets the
        // container and labels.
        Btn(pause.container, "Resume", input.resumeButtonClicked, "RESUME");
        Btn(pause.container, "Restart", input.restartButtonClicked, "RESTART");
        Btn(pause.container, "Home", input.homeButtonClicked, "HOME");
        Btn(pause.container, "Settings", input.settingsButtonClicked, "SETTINGS");

        go = UI("Settings", canvas);
        SettingsController settings = go.AddComponent<SettingsController>();
        settings.container = UI("Container", go, false);
        Txt(settings.container, "CameraTitle", "CAMERA");
        // The cast makes each camera button send the enum's integer. The quality buttons send 0, 1
        // and 2 in the same order as their array.
        settings.cameraButtons = new Button[] {
            Btn(settings.container, "Top", () => settings.cameraButtonClicked((int)CameraMode.TOP), "TOP"),
            Btn(settings.container, "Hood", () => settings.cameraButtonClicked((int)CameraMode.HOOD), "HOOD"),
            Btn(settings.container, "Back", () => settings.cameraButtonClicked((int)CameraMode.BACK), "BACK")
        };
        Txt(settings.container, "QualityTitle", "QUALITY");
        settings.qualityButtons = new Button[] {
            Btn(settings.container, "Low", () => settings.qualityButtonClicked(0), "LOW"),
            Btn(settings.container, "Medium", () => settings.qualityButtonClicked(1), "MEDIUM"),
            Btn(settings.container, "High", () => settings.qualityButtonClicked(2), "HIGH")
        };
        Btn(settings.container, "Close", settings.closeButtonClicked, "CLOSE");

        go = UI("FreeRide", canvas);
        FreeModeSettingsController freeRide = go.AddComponent<FreeModeSettingsController>();
        freeRide.container = UI("Container", go, false);
        Txt(freeRide.container, "SpeedTitle", "TRAFFIC SPEED");
        // Speed runs from 20 to 120 and starts at 60; density runs from 0 to 1 and starts at 0.5.
        freeRide.speedSlider = Sldr(freeRide.container, "Speed", 20f, 120f, 60f);
        freeRide.speedLabel = Txt(freeRide.container, "SpeedValue");
        Txt(freeRide.container, "DensityTitle", "TRAFFIC DENSITY");
        freeRide.densitySlider = Sldr(freeRide.container, "Density", 0f, 1f, 0.5f);
        freeRide.densityLabel = Txt(freeRide.container, "DensityValue");
        Btn(freeRide.container, "Done", freeRide.doneButtonClicked, "DONE");

        go = UI("Tutorial", canvas);
        TutorialController tutorial = go.AddComponent<TutorialController>();
        tutorial.container = UI("Container", go, false);
        tutorial.controlsPanel = UI("Controls", tutorial.container);
        Txt(tutorial.controlsPanel, "Text", "STEER LEFT AND RIGHT, PRESS GAS TO SPEED UP AND BRAKE TO SLOW DOWN");
        tutorial.highSpeedPanel = UI("HighSpeed", tutorial.container);
        Txt(tutorial.highSpeedPanel, "Text", "DRIVE OVER 100 KM/H TO EARN HIGH SPEED BONUS");
        tutorial.slowMotionPanel = UI("SlowMotion", tutorial.container);
        Txt(tutorial.slowMotionPanel, "Text", "TAP SLOW MOTION TO SLIP THROUGH TRAFFIC");
        Btn(tutorial.container, "Close", tutorial.closeButtonClicked, "OK");

        go = UI("Popup", canvas);
        PopupController popup = go.AddComponent<PopupController>();
        popup.container = UI("Container", go, false);
        popup.titleLabel = Txt(popup.container, "Title");
        popup.messageLabel = Txt(popup.container, "Message");
        popup.buttonContainer = UI("Buttons", popup.container).transform;
        // The template is made with false and is a sibling of Buttons, not a child of it.
        popup.buttonTemplate = Btn(popup.container, "Template", null, "", false);

        // Built last, the loading overlay is the canvas's final child in the race. It is created
        // with shown true here and false in the menu.
        Loading(canvas, true);
    }

    static partial void MenuPanels(GameObject canvas)
    {
        Loading(canvas, false);
    }

    /// <summary>The loading overlay; the race starts behind it until the car is ready.</summary>
    static void Loading(GameObject canvas, bool shown)
    {
        GameObject go = UI("Loading", canvas);
        LoadingController loading = go.AddComponent<LoadingController>();
        // shown is passed on as the container's third argument, the same slot other panels fill
        // with false.
        loading.container = UI("Container", go, shown);
        Txt(loading.container, "Text", "LOADING...");
    }

    static Slider Sldr(GameObject parent, string name, float min, float max, float value)
    {
        Slider s = UI(name, parent).AddComponent<Slider>();
        // Set the range first: Unity's Slider clamps value to its current range, which defaults to
        // 0..1. Setting 60 before maxValue would store 1.
        s.minValue = min;
        s.maxValue = max;
        s.value = value;
        return s;
    }
}
