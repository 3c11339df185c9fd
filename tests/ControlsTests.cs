/*
 * Drives whole races in these tests, through input, UI clicks and the passing of time. Each test
 * starts a race with TestGame.Race and feeds input through Host.SetAxis, Host.SetAcceleration and
 * clicks on UI paths. It advances time with Host.Frame or Host.Run, then checks game statics and
 * the text lines that TestGame.Screen reports under full hierarchy paths. UI is reached by
 * slash-separated paths that start at the Canvas, so renaming a panel or button in the scene
 * breaks these lookups. Every test except the gyro one ends with TestGame.NoErrors.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The race's controls and panels as a player meets them: steering and pedals, pause, resume,
/// restart, home, settings, slow motion, boost, the tutorials and free ride.
/// </summary>
public class ControlsTests
{
    /// <summary>
    /// Callers append a child name to this path; the trailing slash does no harm on its own,
    /// because Transform.Find skips empty parts, so Shown(PausePanel) looks up the Container
    /// itself.
    /// </summary>
    const string PausePanel = "Canvas/PausePanel/Container/";

    /// <summary>
    /// Forward progress is read from the world z of the player's car; tests compare two readings to
    /// tell whether the car moved while time was stopped or boosted.
    /// </summary>
    static float CarZ()
    {
        return CarController.instance.transform.position.z;
    }

    /// <summary>
    /// GameObject.Find with a path returns an object only while it is active in the hierarchy, so a
    /// panel that was deactivated counts as not shown.
    /// </summary>
    static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
    }

    /// <summary>
    /// Three seconds of full gas come first so that distance and score are above zero when the
    /// pause panel reports them, and one frame is run after the pause click before callers read the
    /// panel.
    /// </summary>
    static void Pause()
    {
        Host.SetAxis("Vertical", 1f);
        Host.Run(3f);
        TestGame.Click("Canvas/HUD/Container/Pause");
        Host.Frame();
    }

    [Fact]
    public void SteeringAndPedalsMoveTheCar()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        float speed = CarController.instance.currentSpeed;
        // A vertical axis of 1 holds the gas; over two seconds the speed must rise more than 20
        // above its starting value.
        Host.SetAxis("Vertical", 1f);
        Host.Run(2f);
        Assert.True(InputController.isGasPressed);
        Assert.True(CarController.instance.currentSpeed > speed + 20f);

        float x = CarController.instance.transform.position.x;
        // An axis of 3 is beyond the usual range, and the assert expects the steering angle capped
        // at 1, with the car moving towards larger x.
        Host.SetAxis("Horizontal", 3f);
        Host.Run(0.5f);
        Assert.Equal(1f, InputController.steeringAngle);
        Assert.True(CarController.instance.transform.position.x > x);

        speed = CarController.instance.currentSpeed;
        Host.SetAxis("Horizontal", 0f);
        // A negative vertical axis counts as braking only: the brake flag is set, the gas flag is
        // cleared and the speed drops.
        Host.SetAxis("Vertical", -1f);
        Host.Run(1f);
        Assert.True(InputController.isBrakePressed);
        Assert.False(InputController.isGasPressed);
        Assert.True(CarController.instance.currentSpeed < speed);
        TestGame.NoErrors();
    }

    [Fact]
    public void GyroSteersByTiltAndIgnoresTheAxis()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        // In gyro mode the horizontal axis, set to 1, has no effect; the steering angle follows
        // the x of the acceleration, so -0.4 gives -0.4.
        InputController.instance.controlMode = ControlMode.GYRO;
        Host.SetAxis("Horizontal", 1f);
        Host.SetAcceleration(new Vector3(-0.4f, 0f, 0f));
        Host.Frame();
        Assert.Equal(-0.4f, InputController.steeringAngle);
        // An x of -2 is past full tilt, and the angle is expected to be clamped to -1.
        Host.SetAcceleration(new Vector3(-2f, 0f, 0f));
        Host.Frame();
        Assert.Equal(-1f, InputController.steeringAngle);
    }

    [Fact]
    public void PauseShowsDistanceAndScoreAndStopsTime()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        Pause();
        string screen = TestGame.Screen();
        // The pause panel shows the distance with one decimal and the score rounded down, so the
        // expected lines are built with the same formatting from the same statics.
        Assert.Contains(PausePanel + "Distance: " + GameController.getFinalDistance().ToString("0.0"), screen);
        Assert.Contains(PausePanel + "Score: " + Mathf.FloorToInt(GameController.score), screen);
        Assert.True(GameController.getFinalDistance() > 0f);
        Assert.True(GameController.score > 0f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(GameStatus.PAUSED, GameController.gameStatus);

        float z = CarZ();
        // With timeScale at 0, the car's z must stay exactly the same over a second of running.
        Host.Run(1f);
        Assert.Equal(z, CarZ());
        TestGame.NoErrors();
    }

    [Fact]
    public void ResumeCountsDownAndGoesOn()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        Pause();
        TestGame.Click(PausePanel + "Resume");
        Host.Frame();
        Assert.False(Shown(PausePanel));
        // After Resume the pause panel is gone, but the HUD timer starts at 3 and time stays
        // stopped until the countdown ends.
        Assert.Contains("Canvas/HUD/Container/Timer: 3", TestGame.Screen());
        Assert.Equal(0f, Time.timeScale);

        Host.Run(2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameStatus.INGAME, GameController.gameStatus);
        float z = CarZ();
        Host.Run(1f);
        Assert.True(CarZ() > z);
        TestGame.NoErrors();
    }

    [Fact]
    public void RestartDuringAPauseAsksFirst()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        Pause();
        // In endless mode Restart asks for confirmation instead of restarting at once; cancelling
        // must leave the game paused with time still stopped.
        TestGame.Click(PausePanel + "Restart");
        Host.Frame();
        string screen = TestGame.Screen();
        Assert.Contains("Canvas/Popup/Container/Message: Are you sure you want to restart?", screen);
        Assert.Contains("Canvas/Popup/Container/Buttons/Cancel/Text: Cancel", screen);

        TestGame.Click("Canvas/Popup/Container/Buttons/Cancel");
        Host.Frame();
        Assert.False(Shown("Canvas/Popup/Container"));
        Assert.True(Shown(PausePanel));
        Assert.Equal(GameStatus.PAUSED, GameController.gameStatus);
        Assert.Equal(0f, Time.timeScale);

        // Asking again shows the two buttons of the new question only.
        TestGame.Click(PausePanel + "Restart");
        Host.Frame();
        Assert.Equal(2, GameObject.Find("Canvas/Popup/Container/Buttons").transform.childCount);
        // Confirming restarts the race: both panels close, the car is back near z 0, the score is
        // 0, and two seconds later the status is INGAME again.
        TestGame.Click("Canvas/Popup/Container/Buttons/Yes");
        Host.Frame();
        Assert.False(Shown(PausePanel));
        Assert.False(Shown("Canvas/Popup/Container"));
        Assert.True(CarZ() < 1f);
        Assert.Equal(0f, GameController.score);
        Host.Run(2f);
        Assert.Equal(GameStatus.INGAME, GameController.gameStatus);
        TestGame.NoErrors();
    }

    [Fact]
    public void HomeLoadsTheMainMenuShowingTheChosenBike()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        ApplicationController.curentcarindex = 1; // SPORT, chosen in the garage
        Pause();
        TestGame.Click(PausePanel + "Home");
        // Going home from a paused race must leave timeScale at 1 in the main menu and hide the
        // loading panel once the scene is up.
        Host.Run(0.1f);
        Assert.Equal(Scenes.MainMenu, Host.sceneName);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("Canvas/Loading/Container"));
        Assert.Contains("Canvas/ModeSelect/modeSelectContainer/left/CarDetail/Text: SPORT", TestGame.Screen());
        TestGame.NoErrors();
    }

    [Fact]
    public void SettingsChangeTheCameraAndQualityAndAreSaved()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        Assert.Equal(CameraMode.BACK, CameraController.instance.currentCameraSettings.mode);
        Pause();
        TestGame.Click(PausePanel + "Settings");
        Host.Frame();
        // On opening settings, the buttons of the current choices, back camera and high quality,
        // are the ones that are not interactable.
        Assert.False(GameObject.Find("Canvas/Settings/Container/Back").GetComponent<Button>().interactable);
        Assert.False(GameObject.Find("Canvas/Settings/Container/High").GetComponent<Button>().interactable);

        TestGame.Click("Canvas/Settings/Container/Top");
        TestGame.Click("Canvas/Settings/Container/Low");
        Assert.Equal(CameraMode.TOP, DataController.instance.cameraMode);
        Assert.Equal(0, DataController.instance.qualityLevel);
        // Scenes.Click returns whether the click went through; the Top button, now selected, must
        // refuse it, while Back becomes clickable again.
        Assert.False(Scenes.Click("Canvas/Settings/Container/Top"));
        Assert.True(GameObject.Find("Canvas/Settings/Container/Back").GetComponent<Button>().interactable);
        TestGame.Click("Canvas/Settings/Container/Close");
        Host.Frame();
        Assert.False(Shown("Canvas/Settings/Container"));
        Assert.True(Shown(PausePanel));

        TestGame.Click(PausePanel + "Resume");
        Host.Run(2f);
        Assert.Equal(CameraMode.TOP, CameraController.instance.currentCameraSettings.mode);

        // Reloading the race scene checks that the camera mode and quality level chosen in
        // settings were kept, not just applied to the current race.
        Host.LoadScene(Scenes.Race);
        Host.Run(2f);
        Assert.Equal(CameraMode.TOP, CameraController.instance.currentCameraSettings.mode);
        Assert.Equal(0, DataController.instance.qualityLevel);
        TestGame.NoErrors();
    }

    [Fact]
    public void SlowMotionSlowsTimeAndRefills()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        TestGame.Click("Canvas/HUD/Container/SlowMotion");
        Host.Frame();
        Assert.True(GameController.isSlowMotionActive);
        Assert.Equal(0.25f, Time.timeScale);

        // 1.5 s of slow motion lasts 6 s of real time.
        Host.Run(6.2f);
        Assert.False(GameController.isSlowMotionActive);
        Assert.Equal(1f, Time.timeScale);
        // Once slow motion has ended, its remaining time must grow again over the next two
        // seconds.
        float left = GameController.slowmotionTimeLeft;
        Host.Run(2f);
        Assert.True(GameController.slowmotionTimeLeft > left);
        TestGame.NoErrors();
    }

    [Fact]
    public void BoostSpeedsTheCarOnlyWithAFullMeter()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        Host.SetAxis("Vertical", 1f);
        // With the meter not full, a click on Gas must not start the boost.
        TestGame.Click("Canvas/HUD/Container/Gas");
        Assert.False(CarController.InGas);

        // Setting the meter to 99.9 lets one second of driving fill it, after which boosting is
        // allowed.
        CarController.instance.addGas_Value = 99.9f;
        Host.Run(1f);
        Assert.True(CarController.canGas);
        float z = CarZ();
        Host.Run(0.5f);
        // The distance covered in half a second without boost is the reference: with boost the car
        // must cover more than 1.5 times as much, and the meter must drop below 100.
        float plain = CarZ() - z;
        TestGame.Click("Canvas/HUD/Container/Gas");
        Assert.True(CarController.InGas);
        z = CarZ();
        Host.Run(0.5f);
        Assert.True(CarZ() - z > plain * 1.5f);
        Assert.True(CarController.instance.addGas_Value < 100f);
        TestGame.NoErrors();
    }

    [Fact]
    public void ControlsTutorialStopsTimeUntilClosed()
    {
        // With true as the third argument of Race, the controls tutorial is on screen at once,
        // with time stopped and traffic turned off.
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES, true);
        Assert.Contains("Canvas/Tutorial/Container/Controls/Text:", TestGame.Screen());
        Assert.Equal(0f, Time.timeScale);
        Assert.False(TrafficController.instance.enabled);
        // The flag that asks for this tutorial is already cleared while the tutorial is shown, not
        // only after Close.
        Assert.False(DataController.instance.shouldDisplayTutorialForControls);

        TestGame.Click("Canvas/Tutorial/Container/Close");
        Host.Frame();
        Assert.False(Shown("Canvas/Tutorial/Container"));
        Assert.True(TrafficController.instance.enabled);
        Host.Run(2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameStatus.INGAME, GameController.gameStatus);
        TestGame.NoErrors();
    }

    [Fact]
    public void HighSpeedAndSlowMotionTutorialsShowOnce()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES, true);
        TestGame.Click("Canvas/Tutorial/Container/Close");
        Host.Run(2f);
        Host.SetAxis("Vertical", 1f);
        // Eight seconds of full gas after the controls tutorial bring up the high-speed tutorial,
        // which replaces the controls text and stops time again.
        Host.Run(8f);
        Assert.Equal(TutorialStep.HIGHSPEED, TutorialController.instance.currentStep);
        Assert.Contains("Canvas/Tutorial/Container/HighSpeed/Text:", TestGame.Screen());
        Assert.DoesNotContain("Canvas/Tutorial/Container/Controls/Text:", TestGame.Screen());
        Assert.Equal(0f, Time.timeScale);
        Assert.False(DataController.instance.shouldDisplayTutorialForHighSpeed);

        TestGame.Click("Canvas/Tutorial/Container/Close");
        Host.Run(8f);
        Assert.Equal(TutorialStep.SLOWMOTION, TutorialController.instance.currentStep);
        Assert.False(DataController.instance.shouldDisplayTutorialForSlowMotion);
        TestGame.Click("Canvas/Tutorial/Container/Close");
        Host.Run(2f);
        Assert.Equal(1f, Time.timeScale);

        // The next race does not show them again.
        Host.SetAxis("Vertical", 0f);
        Host.LoadScene(Scenes.Race);
        Host.Run(2f);
        Assert.False(Shown("Canvas/Tutorial/Container"));
        Host.SetAxis("Vertical", 1f);
        Host.Run(10f);
        Assert.False(Shown("Canvas/Tutorial/Container"));
        // A speed above 120 shows the car got fast in this race, so the missing tutorial panel
        // does not come from the car staying slow.
        Assert.True(CarController.instance.currentSpeed > 120f);
        TestGame.NoErrors();
    }

    [Fact]
    public void FreeRideStartsTrafficWithTheChosenSettings()
    {
        TestGame.Race(GameType.FREE_RIDE, LaneType.FOURLANES);
        // Free ride opens its settings panel first, with time stopped, traffic off and the density
        // shown as 50%.
        Assert.Contains("Canvas/FreeRide/Container/DensityValue: 50%", TestGame.Screen());
        Assert.Equal(0f, Time.timeScale);
        Assert.False(TrafficController.instance.enabled);

        // Slider values are set directly; the next frame must show the chosen speed as 90 in the
        // panel's text.
        GameObject.Find("Canvas/FreeRide/Container/Speed").GetComponent<Slider>().value = 90f;
        GameObject.Find("Canvas/FreeRide/Container/Density").GetComponent<Slider>().value = 0.25f;
        Host.Frame();
        Assert.Contains("Canvas/FreeRide/Container/SpeedValue: 90", TestGame.Screen());
        TestGame.Click("Canvas/FreeRide/Container/Done");
        Host.Frame();
        Assert.False(Shown("Canvas/FreeRide/Container"));
        Assert.Equal(90f, GameController.instance.freeModeSpeed);
        Assert.Equal(0.25f, GameController.instance.freeModeDensity);
        // A density of 0.25 is expected to give a maximum of 4 traffic cars, and every spawned car
        // must drive at the chosen 90.
        Assert.Equal(4, TrafficController.instance.maxAICount);
        Assert.True(TrafficController.instance.enabled);
        Host.Run(2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotEmpty(Object.FindObjectsOfType<AIController>());
        Assert.All(Object.FindObjectsOfType<AIController>(), c => Assert.Equal(90f, c.speed));
        TestGame.NoErrors();
    }

    [Fact]
    public void FreeRideRestartGoesBackThroughTheSettings()
    {
        TestGame.Race(GameType.FREE_RIDE, LaneType.FOURLANES);
        TestGame.Click("Canvas/FreeRide/Container/Done");
        Host.Run(2f);
        Pause();
        TestGame.Click(PausePanel + "Restart");
        Host.Frame();
        // In free ride, Restart skips the confirmation popup and goes straight back to the free
        // ride settings panel, with the pause panel closed.
        Assert.False(Shown("Canvas/Popup/Container"));
        Assert.False(Shown(PausePanel));
        Assert.True(Shown("Canvas/FreeRide/Container"));

        GameObject.Find("Canvas/FreeRide/Container/Density").GetComponent<Slider>().value = 1f;
        TestGame.Click("Canvas/FreeRide/Container/Done");
        Host.Frame();
        // At full density the expected maximum is 14 traffic cars, and the car must be back near
        // the start.
        Assert.Equal(14, TrafficController.instance.maxAICount);
        Assert.True(CarZ() < 1f);
        Host.Run(2f);
        Assert.Equal(GameStatus.INGAME, GameController.gameStatus);
        TestGame.NoErrors();
    }
}
