/*
 * Builds the main menu under the canvas. MenuScene creates each service and controller object and
 * gives the one ModeSelect object three controllers. ModeMenu and LevelMenu fill two of them, and
 * CareerStages returns the career panel's root for the mode controller. Every object and widget
 * comes from the helpers Obj, UI, Txt, Img, Btn and Anim. The controllers only receive references
 * and data here. Stage, Pic and Icons keep the repeated data short.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu: mode select (with the garage and the level menu on the same object), the career
/// stages, the garage camera and the menu's services.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Order matters: index i names the season animation, the level button and the LevelData id
    /// that LevelMenu builds.
    /// </summary>
    static readonly string[] seasons = { "Spring", "Summer", "Autumn", "Winter" };

    static partial void MenuScene(GameObject canvas)
    {
        Obj("MenuController", canvas).AddComponent<MenuController>();

        // Three controllers share this object, and ModeMenu, LevelMenu and the garage hang their
        // containers under it, so the mode, level and garage screens are siblings under one
        // parent.
        GameObject go = UI("ModeSelect", canvas);
        ModeSelectController modes = go.AddComponent<ModeSelectController>();
        GarageController garage = go.AddComponent<GarageController>();
        LevelMenuController levels = go.AddComponent<LevelMenuController>();
        ModeMenu(modes);
        LevelMenu(levels, go);

        garage.containerGO = UI("garageContainer", go, false);
        Txt(garage.containerGO, "Title", "GARAGE");
        garage.carPicture = Img(garage.containerGO, "Car");
        garage.carNameLabel = Txt(garage.containerGO, "Name");
        // The garage buttons call the controller's own handlers directly; no lambda is needed
        // because none of them has to pass an object.
        Btn(garage.containerGO, "previous", garage.buttonPreviousClicked, "<");
        Btn(garage.containerGO, "next", garage.buttonNextClicked, ">");
        Btn(garage.containerGO, "back", garage.buttonBackClicked, "MODES");

        // The career panel is built under the canvas, not under ModeSelect, and only its root
        // object is handed to the mode controller.
        modes.customPass = CareerStages(canvas);

        // The garage camera and its target are root objects outside the canvas. GarageCar is an
        // empty object used only for its transform.
        go = Obj("GarageCamera");
        go.AddComponent<Camera>();
        go.transform.rotation = Quaternion.Euler(12f, 220f, 0f);
        GarageCameraController camera = go.AddComponent<GarageCameraController>();
        camera.target = Obj("GarageCar").transform;
        // distance and targetDistance both start at 5, inside the 3 to 8 range set next.
        camera.distance = camera.targetDistance = 5f;
        camera.minDistance = 3f;
        camera.maxDistance = 8f;
        camera.cursorSpeed = new Vector3(2f, 1f, 1f);
        camera.dampening = new Vector2(4f, 4f);

        OnlineSettings online = Obj("OnlineSettings").AddComponent<OnlineSettings>();
        // Only the two coin pack ids are filled; the rest of SettingsData keeps its defaults.
        online.settings = new SettingsData();
        online.settings.coinPacks = new List<CoinPackData> {
            new CoinPackData { id = "coins_small" },
            new CoinPackData { id = "coins_big" }
        };
        Obj("MiniGame", canvas).AddComponent<MiniGameController>().tickets_id = "tickets";

        go = UI("SharedMenus", canvas);
        go.AddComponent<SharedMenusController>().centerBG = Img(go, "centerBG").gameObject;

        go = UI("DailyBonus", canvas);
        DailyBonusController bonus = go.AddComponent<DailyBonusController>();
        bonus.containerGO = UI("panel", go);
        Txt(bonus.containerGO, "Title", "DAILY BONUS");
        Btn(bonus.containerGO, "close", bonus.buttonCloseClicked, "CLOSE");

        go = Obj("MenuSound", canvas);
        MenuSoundController sound = go.AddComponent<MenuSoundController>();
        sound.audioSource = go.AddComponent<AudioSource>();
        // A single clip is registered, under AudioType.UI_CLICK.
        sound.sounds = new MenuSoundController.MenuSound[] {
            new MenuSoundController.MenuSound { type = AudioType.UI_CLICK, clip = Clip("click") }
        };

        GameDataCenterNewOrder prices = Obj("GameDataCenterNewOrder", canvas).AddComponent<GameDataCenterNewOrder>();
        prices.Game_Charge = new List<ChargeData_order> {
            new ChargeData_order { CoinsNum = 1000, PayPrices = 0.99f },
            new ChargeData_order { CoinsNum = 5000, PayPrices = 3.99f }
        };
        prices.Game_levelprices_order = new List<LevelData_order> {
            new LevelData_order { PayPrices = 500 }
        };
    }

    /// <summary>The mode menu: four mode buttons, the two lane toggles, the mode detail and the car shown.</summary>
    static void ModeMenu(ModeSelectController modes)
    {
        GameObject container = modes.containerGO = UI("modeSelectContainer", modes.gameObject);
        GameObject center = UI("center", container);
        string[] labels = { "CAREER", "ENDLESS", "TIME ATTACK", "FREE RIDE" };
        // labels and types line up by index, so button i shows labels[i] and carries types[i].
        // Both arrays must stay four long to match the loop and gameModes.
        GameType[] types = { GameType.ENDLESS, GameType.ENDLESS, GameType.TIME_ATTACK, GameType.FREE_RIDE };
        modes.gameModes = new GameModeData[4];
        for (int i = 0; i < 4; i++) {
            Button b = Btn(center, "mode" + i, null, labels[i]);
            // b is declared inside the loop body, so each listener captures its own button and
            // passes that button's object to the shared handler.
            b.onClick.AddListener(() => modes.buttonModeClicked(b.gameObject));
            Img(b.gameObject, "choose");
            modes.gameModes[i] = new GameModeData { go = b.gameObject, highScoreLabel = Txt(b.gameObject, "score"), gameType = types[i] };
        }

        GameObject lanes = UI("lanes", container);
        // The lane toggles use the same handler as the mode buttons and are told apart only by the
        // object they pass; their "on" images go to change11 and change22.
        Button one = Btn(lanes, "mode11", null, "ONE WAY");
        one.onClick.AddListener(() => modes.buttonModeClicked(one.gameObject));
        modes.change11 = Img(one.gameObject, "on").gameObject;
        Button two = Btn(lanes, "mode22", null, "TWO WAY");
        two.onClick.AddListener(() => modes.buttonModeClicked(two.gameObject));
        modes.change22 = Img(two.gameObject, "on").gameObject;

        GameObject right = UI("right", container);
        GameObject way = UI("WAY", UI("ModeDetail", right));
        Anim("Twoway", way);
        Anim("Oneway", way);
        // way's parent is ModeDetail, so Mode sits beside WAY under ModeDetail rather than inside
        // it.
        GameObject mode = UI("Mode", way.transform.parent.gameObject);
        foreach (string name in new[] { "CareerMod", "EndlessMod", "TimeMod", "FreeMod" }) {
            Anim(name, mode);
        }
        // The Text component is added to the animated child of Highscore, so messagea and that
        // animation share one object.
        modes.messagea = Anim("Text", UI("Highscore", right)).AddComponent<Text>();

        // Three car kinds, one per CarModeEnum value, each pairing a label with a sprite known
        // only by its name.
        modes.messageForCarMode = new ModeSelectController.CarModeAndName[] {
            new ModeSelectController.CarModeAndName { nameForKind = "STREET", carPic = Pic("street"), enuma = ModeSelectController.CarModeEnum.carOne },
            new ModeSelectController.CarModeAndName { nameForKind = "SPORT", carPic = Pic("sport"), enuma = ModeSelectController.CarModeEnum.carTwo },
            new ModeSelectController.CarModeAndName { nameForKind = "CHOPPER", carPic = Pic("chopper"), enuma = ModeSelectController.CarModeEnum.carThree }
        };
        GameObject car = UI("CarDetail", UI("left", container));
        Img(car, "Car");
        Txt(car, "Text");
        // Only the CarDetail transform is stored; the Car image and Text made above are reachable
        // only as its children.
        modes.CarDetail = car.transform;

        Btn(container, "next", modes.NextClick, "NEXT");
        Btn(container, "back", modes.buttonBackClicked, "GARAGE");
    }

    /// <summary>The level menu under the mode select object, where ModeSelectController finds the season animations.</summary>
    static void LevelMenu(LevelMenuController levels, GameObject parent)
    {
        // The season animations end up at ImageGo/SceneDetail/Season and the level buttons at
        // ImageGo/levels, both under the level container.
        levels.containerGO = UI("levelSelectContainer", parent, false);
        GameObject image = UI("ImageGo", levels.containerGO);
        GameObject detail = UI("SceneDetail", image);
        GameObject season = UI("Season", detail);
        levels.levelNameLabel = Txt(detail, "Name");
        GameObject buttons = UI("levels", image);
        levels.levels = new LevelData[4];
        for (int i = 0; i < 4; i++) {
            // The copy is needed because a C# for variable is shared by all iterations. Capturing
            // i would hand every button 4 once the loop ends, which is past the end of levels.
            int index = i;
            Anim(seasons[i], season);
            Btn(buttons, seasons[i], () => levels.buttonSwitchLevelClicked(index), seasons[i].ToUpper());
            levels.levels[i] = new LevelData { id = seasons[i] };
        }
        Btn(image, "play", levels.buttonPlayClicked, "PLAY");
        Btn(image, "back", levels.buttonBackClicked, "BACK");
    }

    /// <summary>The career stage panel: six free-ride stages covering every mission, layout, season and climate.</summary>
    static GameObject CareerStages(GameObject canvas)
    {
        GameObject go = UI("CustomPass", canvas, false);
        Selected stages = go.AddComponent<Selected>();
        stages.backGround = UI("backGround", go);
        GameObject state = UI("buttonstate", stages.backGround);
        for (int i = 1; i <= 6; i++) {
            // b is per iteration, so each stage button passes itself to buttonClick.
            Button b = Btn(stages.backGround, "Button" + i, null, "STAGE " + i);
            b.onClick.AddListener(() => stages.buttonClick(b));
            b.gameObject.AddComponent<Animation>();
            // Stages are laid out 300 apart along x: Button1 at 0, Button6 at 1500.
            b.transform.localPosition = new Vector3(300f * (i - 1), 0f, 0f);
            // Each button gets a lock overlay and a PASSED overlay made with false. The matching
            // score slots, detail1 to detail6, sit under buttonstate, also made with false.
            Txt(Img(b.gameObject, "lock").gameObject, "Text", "LOCKED");
            Txt(Img(b.gameObject, "over", false).gameObject, "Text", "PASSED");
            Txt(UI("detail" + i, state, false), "Score");
        }

        GameObject image = UI("ImageGo", go);
        stages.direction = UI("direction", image);
        // Icons takes name and label pairs: two directions, three weathers and four seasons.
        Icons(stages.direction, "Oneway", "ONE WAY", "Twoway", "TWO WAY");
        stages.weather = UI("weather", image);
        Icons(stages.weather, "Sun", "SUN", "Rain", "RAIN", "Snow", "SNOW");
        stages.season = UI("season", image);
        Icons(stages.season, "Spring", "SPRING", "Summer", "SUMMER", "Autumn", "AUTUMN", "Winter", "WINTER");
        stages.customPassType = Txt(image, "goal");
        stages.reward = Txt(image, "reward");
        Button start = Btn(image, "Button", null, "START");
        // The start button passes its own object, captured through the local start.
        start.onClick.AddListener(() => stages.buttonClickOnceAgain(start.gameObject));
        GameObject car = UI("CarDetail", image);
        Img(car, "Car");
        Txt(car, "Text");
        Btn(go, "back", stages.goBack, "BACK");

        // The arguments are id, lanes, season, climate, goal type, time, distance and reward;
        // stages without a distance goal pass 0.
        stages.customPass = new CustomPass[] {
            Stage(1, LaneType.TWOLANES, Season.Spring, ClimateName.Sunny, PassType.ArriveInTime, 40f, 1000f, 100),
            Stage(2, LaneType.FOURLANES, Season.Summer, ClimateName.Sunny, PassType.TravelingDistanceInTime, 60f, 2000f, 200),
            Stage(3, LaneType.TWOLANES, Season.Autumn, ClimateName.Rain, PassType.OverTakeInAnyTime, 60f, 0f, 300),
            Stage(4, LaneType.FOURLANES, Season.Snow, ClimateName.Snoy, PassType.ContinuousOverTaking, 60f, 0f, 400),
            Stage(5, LaneType.FOURLANES, Season.Summer, ClimateName.Rain, PassType.ArriveInTime, 50f, 1500f, 500),
            Stage(6, LaneType.TWOLANES, Season.Snow, ClimateName.Snoy, PassType.TravelingDistanceInTime, 90f, 3000f, 600)
        };
        // Stages 1 and 5 (indices 0 and 4) are the ArriveInTime ones, and their parts end at the
        // stage distance, 1000 and 1500. Stages 2 and 6 keep the empty array from Stage.
        stages.customPass[0].everyParts = new float[] { 300f, 600f, 1000f };
        stages.customPass[4].everyParts = new float[] { 500f, 1000f, 1500f };
        // Only the two overtaking stages get counts: overTake 10 for stage 3 and contiousOverTake
        // 5 for stage 4.
        stages.customPass[2].overTake = 10;
        stages.customPass[3].contiousOverTake = 5;
        return go;
    }

    static CustomPass Stage(int id, LaneType lanes, Season season, ClimateName climate, PassType pass, float time, float distance, int reward)
    {
        // Every stage is FREE_RIDE with extraTimes 10. everyParts starts as an empty array, not
        // null, so stages that are not overwritten still have an array.
        return new CustomPass {
            levelID = id, gameType = GameType.FREE_RIDE, laneType = lanes, season = season, climate = climate, passType = pass,
            leftTime = time, leftDistance = distance, everyParts = new float[0], extraTimes = 10f, rewardCoinsForEveryLevel = reward
        };
    }

    static Sprite Pic(string name)
    {
        // The sprite carries only its name.
        return new Sprite { name = name };
    }

    /// <summary>Animated icons with a label each, given as name, label pairs; only the first is shown.</summary>
    static void Icons(GameObject parent, params string[] namesAndLabels)
    {
        // Pairs are read two at a time, so an odd count throws IndexOutOfRangeException on the
        // last name; i == 0 is true only for the first pair.
        for (int i = 0; i < namesAndLabels.Length; i += 2) {
            Txt(Anim(namesAndLabels[i], parent, i == 0), "Text", namesAndLabels[i + 1]);
        }
    }
}
