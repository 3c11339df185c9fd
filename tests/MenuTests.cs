/*
 * Drives the main menu scene as a player would, clicking buttons by their hierarchy paths through
 * TestGame and reading the screen as path-and-text lines. The tests walk the menu's states: mode
 * select, the garage, the level menu and the career stages, each reached from the modes by back or
 * next. Each route plays into the race scene with the settings the clicks chose. State passes
 * through statics such as ApplicationController, MenuController and LevelMenuController and
 * through PlayerPrefs, which tests seed before the scene loads or before a panel opens. Helpers
 * drag the mouse for the garage camera and look up season animations and the stage panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The main menu as a player goes through it: modes and layouts, the garage, the level menu and
/// the career stages, and the menu services they rest on.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Path prefixes of the menu's panels, used both as click targets and to match lines of
    /// TestGame.Screen.
    /// </summary>
    const string Modes = "Canvas/ModeSelect/modeSelectContainer/";
    const string Garage = "Canvas/ModeSelect/garageContainer/";
    const string Levels = "Canvas/ModeSelect/levelSelectContainer/ImageGo/";
    const string Stages = "Canvas/CustomPass/";
    const string Hud = "Canvas/HUD/Container/";

    [Fact]
    public void ModeButtonsSwitchModeAndLayoutAndShowTheirHighScores()
    {
        TestGame.Reset();
        // The four best scores are seeded before the menu scene loads, each with a different
        // value, so every assertion below shows which mode and layout's score the panel chose.
        PlayerPrefs.SetInt("highscoreForOneWay", 120);
        PlayerPrefs.SetInt("highscoreForTwoWay", 340);
        PlayerPrefs.SetInt("highscoreForTimeAttack", 56);
        PlayerPrefs.SetInt("highscoreForTimeAttackAndTwoWay", 78);
        Host.LoadScene(Scenes.MainMenu);
        Host.Frame();
        // A fresh menu opens with the daily bonus popup, which stays up until it is closed at the
        // end.
        Assert.Contains("Canvas/DailyBonus/panel/Title: DAILY BONUS", TestGame.Screen());

        // Choosing mode1 shows 120, the highscoreForOneWay seed, sets modeIndex to 1 and moves the
        // choose marker to that tile alone.
        TestGame.Click(Modes + "center/mode1");
        Assert.Contains(Modes + "right/Highscore/Text: 120", TestGame.Screen());
        Assert.Equal(1, LevelMenuController.modeIndex);
        Assert.True(Scenes.Child(ModeSelectController.instance.gameObject, "modeSelectContainer/center/mode1/choose").activeSelf);
        Assert.False(Scenes.Child(ModeSelectController.instance.gameObject, "modeSelectContainer/center/mode0/choose").activeSelf);

        // lanes/mode22 sets laneType to FOURLANES; the side panel then reads 340, the
        // highscoreForTwoWay seed, and mode2's tile reads 78, the highscoreForTimeAttackAndTwoWay
        // seed.
        TestGame.Click(Modes + "lanes/mode22");
        Assert.Equal(LaneType.FOURLANES, ApplicationController.laneType);
        Assert.Contains(Modes + "right/Highscore/Text: 340", TestGame.Screen());
        Assert.Contains(Modes + "center/mode2/score: 78", TestGame.Screen());

        // Choosing mode2 moves 78 to the side panel; lanes/mode11 then switches to TWOLANES and
        // the panel reads 56, the highscoreForTimeAttack seed.
        TestGame.Click(Modes + "center/mode2");
        Assert.Contains(Modes + "right/Highscore/Text: 78", TestGame.Screen());
        TestGame.Click(Modes + "lanes/mode11");
        Assert.Equal(LaneType.TWOLANES, ApplicationController.laneType);
        Assert.Contains(Modes + "right/Highscore/Text: 56", TestGame.Screen());

        // mode3 shows no high score row at all, and modeIndex follows the tile's number, 3 here.
        TestGame.Click(Modes + "center/mode3");
        Assert.DoesNotContain("Highscore", TestGame.Screen());
        Assert.Equal(3, LevelMenuController.modeIndex);

        // Closing the daily bonus removes its text; the half second run afterwards lets further
        // frames pass before NoErrors is checked.
        TestGame.Click("Canvas/DailyBonus/panel/close");
        Assert.DoesNotContain("DAILY BONUS", TestGame.Screen());
        Host.Run(0.5f);
        TestGame.NoErrors();
    }

    [Fact]
    public void TheGarageOrbitsByDragAndTheChosenCarIsShownAndRaced()
    {
        TestGame.Menu();
        Assert.Equal(0f, Drag(150f)); // not before the garage opens
        // Back from the modes opens the garage; after 0.6 s menuState is CARSELECT, the daily
        // bonus is gone and the first car, STREET, is named.
        TestGame.Click(Modes + "back");
        Host.Run(0.6f);
        Assert.Equal(MenuState.CARSELECT, MenuController.menuState);
        Assert.DoesNotContain("DAILY BONUS", TestGame.Screen());
        Assert.Contains(Garage + "Name: STREET", TestGame.Screen());
        // Now the same 150-pixel drag turns the camera by more than a degree in one direction or
        // the other.
        Assert.True(Mathf.Abs(Drag(150f)) > 1f);

        // next steps to the second car, SPORT, and stores index 1 in
        // ApplicationController.curentcarindex.
        TestGame.Click(Garage + "next");
        Assert.Contains(Garage + "Name: SPORT", TestGame.Screen());
        Assert.Equal(1, ApplicationController.curentcarindex);
        // Back returns to MODESELECT, whose car detail now names SPORT and whose screen lists no
        // garage path.
        TestGame.Click(Garage + "back");
        Assert.Equal(MenuState.MODESELECT, MenuController.menuState);
        Assert.Contains(Modes + "left/CarDetail/Text: SPORT", TestGame.Screen());
        Assert.DoesNotContain(Garage, TestGame.Screen());

        // Playing mode1 from the level menu loads the race with moto1(Clone), matching index 1
        // chosen in the garage.
        TestGame.Click(Modes + "center/mode1");
        TestGame.Click(Modes + "next");
        TestGame.Click(Levels + "play");
        Host.Run(0.5f);
        Assert.Equal(Scenes.Race, Host.sceneName);
        Assert.Equal("moto1(Clone)", CarController.instance.name);
        TestGame.NoErrors();
    }

    [Fact]
    public void CarsWrapAroundBothWays()
    {
        TestGame.Menu();
        TestGame.Click(Modes + "back");
        // previous from index 0 wraps to index 2, CHOPPER, and next from there wraps back to 0;
        // both the garage's and ApplicationController's indexes follow.
        TestGame.Click(Garage + "previous");
        Assert.Equal(2, GarageController.instance.currentCarIndex);
        Assert.Contains(Garage + "Name: CHOPPER", TestGame.Screen());
        TestGame.Click(Garage + "next");
        Assert.Equal(0, ApplicationController.curentcarindex);
    }

    [Fact]
    public void TheLevelMenuSwitchesSeasonsAndPlaysTheModeAndLayoutChosen()
    {
        TestGame.Menu();
        // mode2 and lanes/mode22 are chosen before next; once play is pressed they surface as
        // TIME_ATTACK and TWOLANES.
        TestGame.Click(Modes + "center/mode2");
        TestGame.Click(Modes + "lanes/mode22");
        TestGame.Click(Modes + "next");
        // next opens the level menu on Spring and removes every mode panel path from the screen.
        Assert.Equal(MenuState.LEVELSELECT, MenuController.menuState);
        Assert.Contains(Levels + "SceneDetail/Name: Spring", TestGame.Screen());
        Assert.DoesNotContain(Modes, TestGame.Screen());

        // Choosing Winter plays "unseason" on Spring's animation and "season" on Winter's;
        // clicking Winter again leaves its play count unchanged, so reselecting the current season
        // plays nothing.
        TestGame.Click(Levels + "levels/Winter");
        Host.Frame();
        Assert.Contains(Levels + "SceneDetail/Name: Winter", TestGame.Screen());
        Assert.Equal("unseason", SeasonAnimation("Spring").lastPlayed);
        Assert.Equal("season", SeasonAnimation("Winter").lastPlayed);
        int plays = SeasonAnimation("Winter").playCount;
        TestGame.Click(Levels + "levels/Winter");
        Host.Frame();
        Assert.Equal(plays, SeasonAnimation("Winter").playCount);

        // play first shows the loading container while the menu scene is still current; the race
        // scene is current only after half a second.
        TestGame.Click(Levels + "play");
        Assert.True(LoadingController.instance.container.activeSelf);
        Assert.Equal(Scenes.MainMenu, Host.sceneName);
        Host.Run(0.5f);
        Assert.Equal(Scenes.Race, Host.sceneName);
        Assert.Equal("Winter", ApplicationController.selectedLevel);
        Assert.Equal(GameType.TIME_ATTACK, ApplicationController.gameType);
        Assert.Equal(LaneType.TWOLANES, ApplicationController.laneType);
        // Time attack starts with 60 s in leftTime, and isPreferences is false here, whereas a
        // career stage start sets it true.
        Assert.Equal(60f, ApplicationController.leftTime);
        Assert.False(ApplicationController.isPreferences);
        // Three seconds in, the HUD shows the TIME LEFT clock and the loading text is gone.
        Host.Run(3f);
        Assert.Contains("Canvas/HUD/Container/TimeLeft/Title: TIME LEFT", TestGame.Screen());
        Assert.DoesNotContain("LOADING", TestGame.Screen());
        TestGame.NoErrors();
    }

    [Fact]
    public void ModesWithoutAClockClearTheTimeOfAnEarlierStage()
    {
        TestGame.Menu();
        // 40 s is left in leftTime, as an earlier stage would leave it; starting an endless race
        // sets it to 0, and with no season clicked the level stays Spring.
        ApplicationController.leftTime = 40f;
        TestGame.Click(Modes + "center/mode1");
        TestGame.Click(Modes + "next");
        TestGame.Click(Levels + "play");
        Assert.Equal(GameType.ENDLESS, ApplicationController.gameType);
        Assert.Equal(LaneType.FOURLANES, ApplicationController.laneType);
        Assert.Equal(0f, ApplicationController.leftTime);
        Assert.Equal("Spring", ApplicationController.selectedLevel);
    }

    [Fact]
    public void BackFromTheLevelMenuReturnsToTheModes()
    {
        TestGame.Menu();
        TestGame.Click(Modes + "center/mode1");
        TestGame.Click(Modes + "next");
        // The level menu hides the shared centre background; back restores it, turns signInActive
        // on and returns to MODESELECT.
        Assert.False(SharedMenusController.instance.centerBG.activeSelf);
        TestGame.Click(Levels + "back");
        Assert.Equal(MenuState.MODESELECT, MenuController.menuState);
        Assert.True(SharedMenusController.instance.centerBG.activeSelf);
        Assert.True(SharedMenusController.instance.signInActive);
        Assert.DoesNotContain(Levels, TestGame.Screen());
    }

    [Fact]
    public void CareerStagesShowTheirLocksGoalsAndRewardsAndStartWithTheirSettings()
    {
        TestGame.Menu();
        // lockNum 1 shows stage 1 passed, stage 2 open and stage 3 locked; on opening, the panel
        // shows a goal of REACH FINISH IN TIME, a reward of 10 and the STREET car.
        PlayerPrefs.SetInt("lockNum", 1);
        TestGame.Click(Modes + "center/mode0");
        TestGame.Click(Modes + "next");
        string screen = TestGame.Screen();
        Assert.Contains(Stages + "backGround/Button1/over/Text: PASSED", screen);
        Assert.DoesNotContain("Button2/lock", screen);
        Assert.Contains(Stages + "backGround/Button3/lock/Text: LOCKED", screen);
        Assert.Contains(Stages + "ImageGo/goal: REACH FINISH IN TIME", screen);
        Assert.Contains(Stages + "ImageGo/reward: 10", screen);
        Assert.Contains(Stages + "ImageGo/CarDetail/Text: STREET", screen);

        // Selecting a locked stage makes the start button non-interactable; selecting stage 2
        // shows its own goal, a reward of 200, the two-way direction and the summer season.
        TestGame.Click(Stages + "backGround/Button3");
        Assert.False(Scenes.Child(StagePanel(), "ImageGo/Button").GetComponent<Button>().interactable);
        TestGame.Click(Stages + "backGround/Button2");
        screen = TestGame.Screen();
        Assert.Contains(Stages + "ImageGo/goal: RIDE 2 KM IN 60 SECONDS", screen);
        Assert.Contains(Stages + "ImageGo/reward: 200", screen);
        Assert.Contains(Stages + "ImageGo/direction/Twoway/Text: TWO WAY", screen);
        Assert.Contains(Stages + "ImageGo/season/Summer/Text: SUMMER", screen);

        // Starting stage 2 leaves the menu and loads the race with isPreferences true, the
        // TravelingDistanceInTime pass type, 2000 for the goal's 2 km, the Summer level, and 2
        // stored in customPassInt.
        TestGame.Click(Stages + "ImageGo/Button");
        Assert.DoesNotContain("DAILY BONUS", TestGame.Screen());
        Host.Run(0.5f);
        Assert.Equal(Scenes.Race, Host.sceneName);
        Assert.True(ApplicationController.isPreferences);
        Assert.Equal(PassType.TravelingDistanceInTime, ApplicationController.passType);
        Assert.Equal(2000f, ApplicationController.leftDistance);
        Assert.Equal("Summer", ApplicationController.selectedLevel);
        Assert.Equal(2, PlayerPrefs.GetInt("customPassInt"));
        TestGame.NoErrors();
    }

    [Fact]
    public void WithEveryStagePassedTheStagesOpenAllPassed()
    {
        TestGame.Menu();
        // With lockNum and customPassInt both 6, all six buttons read PASSED, none reads LOCKED,
        // and the goal shown is RIDE 3 KM IN 90 SECONDS.
        PlayerPrefs.SetInt("lockNum", 6);
        PlayerPrefs.SetInt("customPassInt", 6);
        TestGame.Click(Modes + "center/mode0");
        TestGame.Click(Modes + "next");
        string screen = TestGame.Screen();
        for (int i = 1; i <= 6; i++)
            Assert.Contains(Stages + "backGround/Button" + i + "/over/Text: PASSED", screen);
        Assert.DoesNotContain("LOCKED", screen);
        Assert.Contains(Stages + "ImageGo/goal: RIDE 3 KM IN 90 SECONDS", screen);
        TestGame.NoErrors();
    }

    [Fact]
    public void ACareerStageStartsWithItsMissionAndPassingItPaysAndUnlocksTheNext()
    {
        TestGame.Menu();
        // Both tutorial flags are set to 0 before the race; three seconds in, Time.timeScale is
        // still 1.
        PlayerPrefs.SetInt("tutorialForHighSpeed", 0);
        PlayerPrefs.SetInt("tutorialForSlowMotion", 0);
        TestGame.Click(Modes + "center/mode0");
        TestGame.Click(Modes + "next");
        // The start button on the first stage shown leads to a HUD with the MISSION label and its
        // goal, the score and distance rows, and 39 on the clock three seconds in.
        TestGame.Click(Stages + "ImageGo/Button");
        Host.Run(3f);
        string screen = TestGame.Screen();
        Assert.Contains(Hud + "ModeLabel/Text: MISSION", screen);
        Assert.Contains(Hud + "DetailLabel/Text: REACH FINISH IN TIME", screen);
        Assert.Contains(Hud + "Score/Title: SCORE", screen);
        Assert.Contains(Hud + "Distance/Title: DISTANCE", screen);
        Assert.Contains(Hud + "TimeLeft/Amount: 39", screen);
        Assert.Equal(1f, Time.timeScale);

        // Full throttle runs for up to 60 s until game over; finishing in time is a success worth
        // 100 coins on top of the run's own coins, and lockNum rises to 1.
        Host.SetAxis("Vertical", 1f);
        TestGame.RunUntil(() => GameOverController.isOpen, 60f);
        Host.Run(2f);
        screen = TestGame.Screen();
        Assert.Contains("Canvas/GameOver/Container/success/points: success", screen);
        Assert.Contains("Canvas/GameOver/Container/success/coins: 100", screen);
        Assert.Equal(GameController.getFinalTotalCoins() + 100, PlayerPrefs.GetInt("coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("lockNum"));

        // continue returns to the menu scene straight onto the stage panel rather than the modes,
        // with stage 1 passed, stage 2 unlocked and GameController.islevelClick cleared.
        TestGame.Click("Canvas/GameOver/Container/Buttons/continue");
        Host.Run(0.5f);
        Assert.Equal(Scenes.MainMenu, Host.sceneName);
        screen = TestGame.Screen();
        Assert.Contains(Stages + "backGround/Button1/over/Text: PASSED", screen);
        Assert.DoesNotContain("Button2/lock", screen);
        Assert.DoesNotContain(Modes, screen);
        Assert.False(GameController.islevelClick);
        TestGame.NoErrors();
    }

    [Fact]
    public void StagesGoBackToTheModes()
    {
        TestGame.Menu();
        TestGame.Click(Modes + "center/mode0");
        TestGame.Click(Modes + "next");
        // back from the stages removes the stage panel and brings back the modes' NEXT button.
        TestGame.Click(Stages + "back");
        Assert.DoesNotContain(Stages, TestGame.Screen());
        Assert.Contains(Modes + "next/Text: NEXT", TestGame.Screen());
    }

    [Fact]
    public void ClicksPlayTheMenuClickAndUnlistedSoundsStaySilent()
    {
        // Opening the garage plays exactly one "click" one-shot on the menu source; a UI_POPUP
        // request adds none.
        TestGame.Menu();
        AudioSource source = MenuSoundController.instance.audioSource;
        TestGame.Click(Modes + "back");
        Assert.Equal(1, source.oneShotCount);
        Assert.Equal("click", source.lastOneShot.name);
        MenuSoundController.instance.playFromPool(AudioType.UI_POPUP);
        Assert.Equal(1, source.oneShotCount);
    }

    /// <summary>Drags the mouse across by dx and returns how far the garage camera turned about y.</summary>
    static float Drag(float dx)
    {
        Transform camera = GarageCameraController.instance.transform;
        // The mouse is placed unpressed, then pressed, then moved by dx while held, then released.
        // The yaw is read after the first frame so that only the drag is measured. DeltaAngle
        // gives the signed change in -180..180, so turning past 0 or 360 does not read as a jump.
        Host.SetMouse(new Vector3(100f, 100f, 0f), false);
        Host.Frame();
        float before = camera.eulerAngles.y;
        Host.SetMouse(new Vector3(100f, 100f, 0f), true);
        Host.Frame();
        Host.SetMouse(new Vector3(100f + dx, 100f, 0f), true);
        Host.Frame();
        Host.SetMouse(new Vector3(100f + dx, 100f, 0f), false);
        Host.Run(0.5f);
        return Mathf.DeltaAngle(before, camera.eulerAngles.y);
    }

    static Animation SeasonAnimation(string season)
    {
        // The Animation on the named season under the level menu's scene detail; lastPlayed and
        // playCount show which clip it played and how often.
        return Scenes.Child(ModeSelectController.instance.gameObject, "levelSelectContainer/ImageGo/SceneDetail/Season/" + season).GetComponent<Animation>();
    }

    static GameObject StagePanel()
    {
        // The career stage panel's root, for checks on components such as the start Button that
        // the screen text does not show.
        return GameObject.Find("Canvas/CustomPass");
    }
}
