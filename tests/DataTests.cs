using UnityEngine;
using Xunit;

/// <summary>
/// The shop's goods ids and the best scores a run's game over keeps, as the menu scene joins them.
/// </summary>
public class DataTests
{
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

    /// <summary>
    /// A race of that mode on that layout that ends with a score of 500: endless by a crash, time
    /// attack by its clock running out.
    /// </summary>
    static void EndWithScore500(GameType gameType, LaneType laneType)
    {
        ApplicationController.gameType = gameType;
        ApplicationController.laneType = laneType;
        ApplicationController.leftTime = 60f;
        Host.LoadScene(Scenes.Race);
        Host.Run(2f);
        TrafficController.instance.enabled = false; // no near pass adds to the score
        GameController.score = 500f;
        if (gameType == GameType.TIME_ATTACK) {
            GameController.timeAttackLeftTime = 0.1f;
        } else {
            CarController.instance.hasExtraLife = false;
            GameController.instance.playerMadeCrash();
        }
        Host.Run(2f);
        Assert.True(GameOverController.isOpen);
    }

    [Fact]
    public void AnEndlessRunKeepsItsBestScoreByLayout()
    {
        // Best scores are kept only where the menu's OnlineSettings lives on.
        TestGame.Menu();
        PlayerPrefs.SetInt("tutorialForControls", 0);
        EndWithScore500(GameType.ENDLESS, LaneType.FOURLANES);
        Assert.Equal(500, DataController.instance.highscoreForOneWay);
        Assert.Equal(0, DataController.instance.highscoreForTwoWay);
        Assert.False(GameOverController.instance.wrongLaneRowGO.activeSelf);
        Assert.True(GameOverController.instance.newHighScore.enabled);
        Assert.Equal(GameController.getFinalDistance(), DataController.instance.highscoreForMaxDistance);

        // The same score on the two-way road ties its best, which is not a new one; a shorter
        // ride keeps the longest distance.
        PlayerPrefs.SetInt("highscoreForTwoWay", 500);
        PlayerPrefs.SetFloat("highscoreForMaxDistance", 99f);
        EndWithScore500(GameType.ENDLESS, LaneType.TWOLANES);
        Assert.True(GameOverController.instance.wrongLaneRowGO.activeSelf);
        Assert.False(GameOverController.instance.newHighScore.enabled);
        Assert.Equal(99f, DataController.instance.highscoreForMaxDistance);
        TestGame.NoErrors();
    }

    [Fact]
    public void TimeAttackEndsWhenTheClockRunsOutAndKeepsItsBestScore()
    {
        TestGame.Menu();
        PlayerPrefs.SetInt("tutorialForControls", 0);
        EndWithScore500(GameType.TIME_ATTACK, LaneType.FOURLANES);
        Assert.Contains("Canvas/GameOver/Container/score/points: 500", TestGame.Screen());
        Assert.Equal(500, DataController.instance.highscoreForTimeAttack);
        Assert.Equal(0, DataController.instance.highscoreForTimeAttackAndTwoWay);
        Assert.True(GameOverController.instance.newHighScore.enabled);
        TestGame.NoErrors();
    }
}
