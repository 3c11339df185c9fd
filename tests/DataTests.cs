using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The saved player data, the race set-up's car lookup, the shop's goods ids and the achievement
/// queue, as the menu scene joins them.
/// </summary>
public class DataTests
{
    [Fact]
    public void SettingsAreSavedAndTellTheirListeners()
    {
        TestGame.Menu();
        int cameraEvents = 0;
        List<int> qualities = new List<int>();
        DataController.cameraChangedDelegate onCamera = () => cameraEvents++;
        DataController.qualityChangedDelegate onQuality = q => qualities.Add(q);
        DataController.cameraChanged += onCamera;
        DataController.qualityChanged += onQuality;
        try {
            DataController.instance.cameraMode = CameraMode.HOOD;
            DataController.instance.qualityLevel = 0;
        } finally {
            DataController.cameraChanged -= onCamera;
            DataController.qualityChanged -= onQuality;
        }
        Assert.Equal(1, cameraEvents);
        Assert.Equal(new[] { 0 }, qualities);

        DataController.instance.addCoins(25);
        DataController.instance.addCoins(10);
        DataController.instance.setPlateForCar("moto1", "AB 123");
        DataController.instance.shouldDisplayTutorialForControls = false;

        Host.LoadScene(Scenes.MainMenu);
        Assert.Equal(CameraMode.HOOD, DataController.instance.cameraMode);
        Assert.Equal(0, DataController.instance.qualityLevel);
        Assert.Equal(35, PlayerPrefs.GetInt("coins"));
        Assert.Equal("AB 123", DataController.instance.getPlateForCar("moto1"));
        Assert.NotEqual("AB 123", DataController.instance.getPlateForCar("moto0"));
        Assert.False(DataController.instance.shouldDisplayTutorialForControls);
        Assert.True(DataController.instance.shouldDisplayTutorialForHighSpeed);
    }

    [Fact]
    public void CarsAreFoundByModel()
    {
        TestGame.Menu();
        CarData second = ApplicationController.instance.cars[1];
        Assert.Same(second, ApplicationController.getCarWithModel(second.model));
        Assert.Null(ApplicationController.getCarWithModel("no such car"));
    }

    [Fact]
    public void CachedCarDataSharesTheArraysAndCopiesTheValues()
    {
        TestGame.Menu();
        CarData car = ApplicationController.instance.cars[0];
        CachedCarData cached = new CachedCarData(car);
        float maxSpeed = car.upgradedMaxSpeed;
        car.upgradedMaxSpeed += 50f;
        Assert.Equal(maxSpeed, cached.upgradedMaxSpeed);
        Assert.Same(car.availableTires, cached.availableTires);
        Assert.Same(car.lowPolyTires, cached.lowPolyTires);
    }

    [Fact]
    public void GoodsIdsAreKnownOnceTheSettingsStart()
    {
        TestGame.Menu();
        OnlineSettings settings = OnlineSettings.instance;
        string packId = settings.settings.coinPacks[0].id;
        Assert.True(settings.IsGoodsIdLegel(packId));
        Assert.True(settings.IsGoodsIdLegel(MiniGameController.instance.tickets_id));
        Assert.False(settings.IsGoodsIdLegel(packId.ToUpperInvariant() + "x"));
        Assert.Same(settings.settings.coinPacks[0], OnlineSettings.getCoinPackWithID(packId));
        Assert.Null(OnlineSettings.getCoinPackWithID("none"));

        // The settings object outlives the menu; the copy a reload builds destroys itself.
        Host.LoadScene(Scenes.MainMenu);
        Host.Frame();
        Assert.Same(settings, OnlineSettings.instance);
        Assert.Single(Object.FindObjectsOfType<OnlineSettings>());
        Assert.Equal(settings.settings.coinPacks.Count + 1, settings.allgoodsId.Count);
    }

    [Fact]
    public void PendingAchievementsAreReportedOnce()
    {
        TestGame.Reset();
        Achievements.prepareAchievementForUnlock("a");
        Achievements.prepareAchievementForUnlock("b");
        Achievements.unlockPendingAchievements();
        Achievements.unlockPendingAchievements();
        Assert.Equal(new[] { "a", "b" }, Social.reported);
    }

    /// <summary>An endless race on that layout that crashes with a score of 500.</summary>
    static void CrashWithScore500(LaneType laneType)
    {
        ApplicationController.gameType = GameType.ENDLESS;
        ApplicationController.laneType = laneType;
        Host.LoadScene(Scenes.Race);
        Host.Run(2f);
        GameController.score = 500f;
        CarController.instance.hasExtraLife = false;
        GameController.instance.playerMadeCrash();
        Host.Run(2f);
        Assert.True(GameOverController.isOpen);
    }

    [Fact]
    public void AnEndlessRunKeepsItsBestScoreByLayout()
    {
        // Best scores are kept only where the menu's OnlineSettings lives on.
        TestGame.Menu();
        PlayerPrefs.SetInt("tutorialForControls", 0);
        CrashWithScore500(LaneType.FOURLANES);
        Assert.Equal(500, DataController.instance.highscoreForOneWay);
        Assert.Equal(0, DataController.instance.highscoreForTwoWay);
        Assert.False(GameOverController.instance.wrongLaneRowGO.activeSelf);
        Assert.True(GameOverController.instance.newHighScore.enabled);

        // The same score on the two-way road ties its best, which is not a new one.
        PlayerPrefs.SetInt("highscoreForTwoWay", 500);
        CrashWithScore500(LaneType.TWOLANES);
        Assert.True(GameOverController.instance.wrongLaneRowGO.activeSelf);
        Assert.False(GameOverController.instance.newHighScore.enabled);
        TestGame.NoErrors();
    }
}
