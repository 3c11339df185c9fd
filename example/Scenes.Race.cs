/*
 * Builds the race scene and the objects both scenes get. Services makes DataController and calls
 * Cars. RaceScene makes GameController, a light, the follow camera, the HUD and the game-over
 * screen, and gives GameController the point template that Hud returns. The camera, HUD and
 * game-over controllers are disabled as soon as they are added. Hud creates HUD/Container, which
 * RacePanels later looks up, so this scene's base has to be built first.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The services both scenes share, and the race scene's base: the game controller, the camera,
/// the HUD and the game-over screen. The controllers that need the car start disabled:
/// GameController.carReady turns them on once GameController.Start has spawned it.
/// </summary>
public static partial class Scenes
{
    static partial void Services(GameObject canvas)
    {
        Obj("DataController").AddComponent<DataController>();
        Cars(canvas);
    }

    static partial void RaceScene(GameObject canvas)
    {
        GameController game = Obj("GameController").AddComponent<GameController>();
        Obj("Spotlight").AddComponent<Light>();
        RaceCamera();
        // Hud returns the Point image object inside PointGroup, and it becomes
        // GameController.point.
        game.point = Hud(canvas);
        GameOver(canvas);
    }

    /// <summary>"Main Camera" with the follow camera, its "camera" (tagged MainCamera) and "Skybox".</summary>
    static void RaceCamera()
    {
        // The parent named Main Camera carries the controller; the Camera component itself is on
        // the child "camera".
        GameObject go = Obj("Main Camera");
        go.transform.position = new Vector3(0f, 3f, -6f);
        CameraController controller = go.AddComponent<CameraController>();
        controller.enabled = false;
        controller.starterAnimationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        // Array order is TOP, HOOD, BACK, SLOWMOTION. Only Hood's position depends on the car, and
        // only Back has fog.
        controller.cameraSettings = new CameraSettings[] {
            View("Top", CameraMode.TOP, 12f, -8f, 45f, 60f, false, false),
            View("Hood", CameraMode.HOOD, 1.2f, 0.3f, 5f, 70f, true, false),
            View("Back", CameraMode.BACK, 3f, -6f, 12f, 60f, false, true),
            View("SlowMotion", CameraMode.SLOWMOTION, 9.6f, -16.2f, 28f, 50f, false, false)
        };
        GameObject camera = Obj("camera", go);
        // Camera.main finds cameras by this tag, not by name, so it returns this child and not the
        // parent called Main Camera.
        camera.tag = "MainCamera";
        controller.cam = camera.AddComponent<Camera>();
        camera.AddComponent<Animation>();
        controller.skyboxGO = Obj("Skybox", go);
    }

    static CameraSettings View(string name, CameraMode mode, float height, float offsetZ, float angle, float fov, bool carDependent, bool fog)
    {
        // Every view gets fixedAngle true; only the other fields differ between them.
        return new CameraSettings {
            name = name, mode = mode, height = height, offsetZ = offsetZ, angle = angle, fov = fov,
            carDependentPosition = carDependent, fixedAngle = true, fog = fog
        };
    }

    /// <summary>The race HUD with its InGameController; returns the career progress bar's node template.</summary>
    static GameObject Hud(GameObject canvas)
    {
        GameObject go = UI("HUD", canvas);
        InGameController hud = go.AddComponent<InGameController>();
        hud.enabled = false;
        GameObject c = hud.container = UI("Container", go);

        GameObject controls = UI("Controls", c);
        hud.ControlGO = (RectTransform)controls.transform;
        hud.gasPedalSprite = Img(controls, "GasPedal");
        hud.brakePedalSprite = Img(controls, "BrakePedal");
        // The lambda reads InputController.instance at click time, because the Input object is
        // only built later, in RacePanels.
        Img(Btn(c, "Gas", () => InputController.instance.gasButtonClicked(), "BOOST").gameObject, "item");

        hud.brokenGlassLeftGO = Glass(c, "BrokenGlassLeft");
        hud.brokenGlassRightGO = Glass(c, "BrokenGlassRight");

        hud.distanceContainer = UI("Distance", c);
        hud.distanceBGSprite = Img(hud.distanceContainer, "BG");
        Txt(hud.distanceContainer, "Title", "DISTANCE");
        hud.distanceAmountLabel = Txt(hud.distanceContainer, "Amount", "0.0");
        hud.distanceUnitLabel = Txt(hud.distanceContainer, "Unit", "KM");

        hud.timeLeftContainer = UI("TimeLeft", c, false);
        hud.timeLeftBGSprite = Img(hud.timeLeftContainer, "BG");
        // The Mask is added but disabled, so the ExtraTime image beneath it is not clipped.
        hud.timeLeftBGMask = hud.timeLeftBGSprite.gameObject.AddComponent<Mask>();
        hud.timeLeftBGMask.enabled = false;
        hud.extraTimeAnimationSprite = Img(hud.timeLeftBGSprite.gameObject, "ExtraTime");
        Txt(hud.timeLeftContainer, "Title", "TIME LEFT");
        hud.timeLeftAmountLabel = Txt(hud.timeLeftContainer, "Amount", "0");

        hud.scoreContainer = UI("Score", c);
        hud.scoreBG = Img(hud.scoreContainer, "BG");
        Txt(hud.scoreContainer, "Title", "SCORE");
        hud.scoreLabel = Txt(hud.scoreContainer, "Amount", "0");
        hud.scoreMultiplierBG = Img(hud.scoreContainer, "MultiplierBG");
        hud.scoreMultiplierPercent = Img(hud.scoreContainer, "MultiplierPercent");
        hud.scoreMultiplierLabel = Txt(hud.scoreContainer, "Multiplier");
        // The multiplier's background, percent image and label start hidden together.
        hud.scoreMultiplierBG.enabled = hud.scoreMultiplierPercent.enabled = hud.scoreMultiplierLabel.enabled = false;

        GameObject speed = UI("Speed", c);
        hud.speedAmountLabel = Txt(speed, "Amount", "0");
        Txt(speed, "Unit", "KM/H");
        hud.timerLabel = Txt(c, "Timer");
        hud.timerLabel.enabled = false;

        hud.notificationForHighSpeedGO = UI("HighSpeed", c, false);
        hud.notificationForHighSpeedText = Txt(hud.notificationForHighSpeedGO, "Text");
        hud.notificationForWrongLaneGO = UI("WrongLane", c, false);
        hud.notificationForWrongLaneText = Txt(hud.notificationForWrongLaneGO, "Text");

        GameObject near = UI("NearPass", c);
        hud.nearPassContainer = (RectTransform)near.transform;
        hud.nearPassContainer.sizeDelta = new Vector2(1280f, 720f);
        hud.nearPassTexts = new Text[3];
        for (int i = 0; i < hud.nearPassTexts.Length; i++) {
            hud.nearPassTexts[i] = Txt(near, "Text" + i);
            hud.nearPassTexts[i].enabled = false;
            hud.nearPassTexts[i].gameObject.AddComponent<Shadow>();
        }
        hud.nearPassPositions = new Vector2[] { new Vector2(320f, 220f), new Vector2(540f, 220f), new Vector2(740f, 220f), new Vector2(960f, 220f) };

        GameObject widget = UI("Notification", c);
        NotificationWidget notification = widget.AddComponent<NotificationWidget>();
        // The widget's own Image goes on the Notification object itself; BG and Text are its
        // children.
        notification.widget = widget.AddComponent<Image>();
        notification.notificationBG = Img(widget, "BG");
        notification.notificationLabel = Txt(widget, "Text");

        // The mode and detail labels and the car progress bar are made with false. The bar's 600
        // by 20 PointGroup holds the single Point template, and its Car image becomes titleCar.
        hud.modeLabel = Anim("ModeLabel", c, false);
        Txt(hud.modeLabel, "Text");
        hud.detailLabel = Anim("DetailLabel", c, false);
        Txt(hud.detailLabel, "Text");
        hud.carProcress = Anim("CarProcess", c, false);
        GameObject points = UI("PointGroup", hud.carProcress);
        ((RectTransform)points.transform).sizeDelta = new Vector2(600f, 20f);
        hud.titleCar = (RectTransform)Img(hud.carProcress, "Car").transform;
        return Img(points, "Point").gameObject;
    }

    static GameObject Glass(GameObject parent, string name)
    {
        GameObject go = UI(name, parent, false);
        // Each piece of glass gets its own material named after it.
        go.AddComponent<RawImage>().material = new Material { name = name };
        return go;
    }

    /// <summary>The game-over screen: a row of points and coins for each result, and its buttons.</summary>
    static void GameOver(GameObject canvas)
    {
        GameObject go = UI("GameOver", canvas);
        GameOverController over = go.AddComponent<GameOverController>();
        over.enabled = false;
        GameObject c = over.container = UI("Container", go, false);
        Txt(c, "Title", "GAME OVER");
        // The five rows go into pointGameObjects in this order, and rows[4] is the wrong-lane row,
        // stored again on its own.
        GameObject[] rows = over.pointGameObjects = new GameObject[] {
            Row(c, "score", "SCORE", out over.scorePointsLabel, out over.scoreCoinsLabel),
            Row(c, "distance", "DISTANCE", out over.distancePointsLabel, out over.distanceCoinsLabel),
            Row(c, "nearpass", "NEAR PASS", out over.nearpassPointsLabel, out over.nearpassCoinsLabel),
            Row(c, "highspeed", "HIGH SPEED", out over.highspeedPointsLabel, out over.highspeedCoinsLabel),
            Row(c, "wronglane", "WRONG LANE", out over.wronglanePointsLabel, out over.wronglaneCoinsLabel)
        };
        over.wrongLaneRowGO = rows[4];
        Text points;
        // The mission row stays out of pointGameObjects and its points label is discarded; only
        // its coins label is kept.
        Row(c, "success", "MISSION", out points, out over.successCoinsLabel);
        GameObject total = UI("total", c);
        Txt(total, "Title", "TOTAL");
        over.totalCoinsLabel = Txt(total, "coins");
        // coinLabels holds every coin label in row order with the total last, seven in all.
        over.coinLabels = new Text[] {
            over.scoreCoinsLabel, over.distanceCoinsLabel, over.nearpassCoinsLabel, over.highspeedCoinsLabel,
            over.wronglaneCoinsLabel, over.successCoinsLabel, over.totalCoinsLabel
        };
        over.newHighScore = Txt(c, "NewHighScore", "NEW HIGH SCORE");
        over.newHighScore.enabled = false;

        GameObject buttons = UI("Buttons", c);
        // Continue is made with false, and the double coins button gets no listener. The other
        // handlers reach GameController and InputController through instance at click time.
        Btn(buttons, "continue", () => GameController.instance.levelButtonClick(), "CONTINUE", false);
        Btn(buttons, "double", null, "DOUBLE COINS");
        Btn(buttons, "restart", () => InputController.instance.restartButtonClicked(), "RESTART");
        Btn(buttons, "home", () => InputController.instance.homeButtonClicked(), "HOME");
    }

    static GameObject Row(GameObject parent, string name, string title, out Text points, out Text coins)
    {
        GameObject go = UI(name, parent);
        Txt(go, "Title", title);
        points = Txt(go, "points");
        coins = Txt(go, "coins");
        return go;
    }
}
