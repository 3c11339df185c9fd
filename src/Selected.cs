/*
 * Drives a stage-select panel. gogogo reads progress from PlayerPrefs to unlock and mark stage
 * buttons, then reselects the stage saved last time. Each stage is a child button named Button
 * plus a 1-based number that indexes customPass. buttonClick shows that stage's detail panel and
 * score, slides the background to centre the button, swaps the lane, season and weather icons, and
 * writes the goal and reward texts. Only an unlocked stage becomes lastButton, and
 * buttonClickOnceAgain later copies that stage's settings into ApplicationController's static
 * fields and starts the level through LevelMenuController.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Selected : MonoBehaviour{

    public GameObject backGround;
    public GameObject messageBack;
    public float panelX;
    public float panelY;
    public GameObject direction;
    public GameObject weather;
    public GameObject season;

    public Text customPassType;
    public Text reward;
    private Button lastButton;
    public CustomPass[] customPass;

    /// <summary>
    /// 1-based number of the last unlocked stage chosen; it is saved as customPassInt when the game
    /// starts.
    /// </summary>
    private int lastButtonIndex;

    /// <summary>
    /// Count of completed stages, read from PlayerPrefs key lockNum; stages 1..lockNum show the
    /// over mark and display a tenth of their reward.
    /// </summary>
    private static int lockNum;

    /// <summary>
    /// Button whose detail panel is shown. It must be set, as gogogo does, before buttonClick runs,
    /// because the animation coroutine dereferences it at once.
    /// </summary>
    private Button buttonForDetail;
    /// <summary>
    /// Keeps the previous button across the coroutine's one-frame wait so it can be disabled after
    /// the wait.
    /// </summary>
    private Button lstbtn;

	void Start () {


    }
    public void gogogo()
    {        
        // lockNum defaults to 0, so a fresh save unlocks only Button1.
        lockNum = PlayerPrefs.GetInt("lockNum", 0);

        // Inclusive bound: one stage past the completed ones is also unlocked, up to the last
        // stage the panel holds, so passing every stage leaves them all open.
        for (int i = 0; i <= lockNum && i < customPass.Length; i++)
        {
            // Each stage button is a direct child of backGround named Button plus its number, with
            // lock and over children.
            GameObject lockObj = backGround.transform.Find("Button" + (i + 1).ToString() + "/lock").gameObject;
            lockObj.SetActive(false);
        }
        // Stages below lockNum are completed, so each shows its over mark; with lockNum 3, Button1
        // to Button3 show it while Button4 is only unlocked.
        for (int i = 0; i < lockNum; i++)
        {
            GameObject overObj = backGround.transform.Find("Button" + (i + 1).ToString() + "/over").gameObject;
            overObj.SetActive(true);
        }
        // Default 1 selects the first stage when nothing has been saved.
        int customPassInt = PlayerPrefs.GetInt("customPassInt", 1);
        Transform savedButton = backGround.transform.Find("Button" + customPassInt);

        // A saved number with no matching child button leaves the panel with no stage selected.
        if (savedButton!=null)
        {
            lastButton = backGround.transform.Find("Button" + customPassInt).GetComponent<Button>();
            buttonForDetail = lastButton;
            buttonClick(lastButton);
        }
    }


    /// <summary>
    /// Shows the detail panel for the chosen stage and hides the previous one; the panels sit under
    /// a buttonstate sibling of the buttons and are named detail plus the same number.
    /// </summary>
    private void unactiveOtherDetail(Button buttonsForCustomPass)
    {
        int indexnum = indexForButton(buttonsForCustomPass);
        GameObject buttonstate = buttonsForCustomPass.transform.parent.Find("buttonstate").gameObject;
        buttonstate.transform.Find("detail" + indexnum).gameObject.SetActive(true);
        // StartCoroutine runs the coroutine up to its first yield right away, so it still sees
        // buttonForDetail as the previous button, before the swap below.
        StartCoroutine(animationBigButton(buttonsForCustomPass));
        // The best score is stored under the button's own name; 0 blanks the text, and a negative
        // value leaves it as it was.
        int customScore = PlayerPrefs.GetInt(buttonsForCustomPass.name, 0);
        if (customScore==0)
        {
            buttonstate.transform.Find("detail"+indexnum+"/Score").GetComponent<Text>().text = string.Empty;
        }
        else if (customScore>0)
        {
            buttonstate.transform.Find("detail" + indexnum + "/Score").GetComponent<Text>().text = customScore.ToString();
        }
        // Compared by name, so reselecting the shown stage keeps its panel open; when
        // buttonForDetail is null nothing is hidden and it stays null.
        if (buttonForDetail != null && buttonForDetail.name != buttonsForCustomPass.name)
        {
            int lastIndexnum = indexForButton(buttonForDetail);
            buttonstate.transform.Find("detail" + lastIndexnum).gameObject.SetActive(false);
            buttonForDetail = buttonsForCustomPass;
        }
    }
    /// <summary>
    /// Rewinds the previous button's button clip, waits one frame, then disables that button's
    /// Animation and plays the clip on the new button. On the first call from gogogo both are the
    /// same button, so it is disabled and then re-enabled.
    /// </summary>
    private IEnumerator animationBigButton(Button customButton)
    {
        buttonForDetail.gameObject.GetComponent<Animation>()["button"].normalizedTime = 0;
        lstbtn = buttonForDetail;        
        yield return null;
        if (lstbtn!=null)
            lstbtn.gameObject.GetComponent<Animation>().enabled = false;
        customButton.gameObject.GetComponent<Animation>().enabled = true;
        customButton.gameObject.GetComponent<Animation>().Play("button");
        yield return null;
    }

    public void buttonClick(Button buttonsForCustomPass)
    {
        if (buttonsForCustomPass==null)
            return;
        
        unactiveOtherDetail(buttonsForCustomPass);
        
        Vector3 targetPosition = buttonsForCustomPass.transform.localPosition;
        // This works out to the negative of the button's local position: a button at (300, -50)
        // sends the background to (-300, 50), bringing the button to the parent's origin.
        Vector3 toPosition = (backGround.transform.localPosition - (targetPosition + backGround.transform.localPosition));

        // Stops any slide still running so quick successive clicks do not fight over the position.
        Go.killAllTweensWithTarget(backGround.transform);        
        Go.to(backGround.transform, 0.2f, new GoTweenConfig().localPosition(toPosition, false));

        int indexnum = indexForButton(buttonsForCustomPass);        

        translateType(indexnum);

        PassType passtype = customPass[indexnum-1].passType;
        switch (passtype)
        {
            case PassType.ArriveInTime:
                customPassType.text = "REACH FINISH IN TIME";
                break;
            case PassType.TravelingDistanceInTime:
                // Distances are stored in metres, so a leftDistance of 5000 reads as 5 KM.
                customPassType.text = "RIDE " + customPass[indexnum-1].leftDistance / 1000f + " KM IN " + customPass[indexnum-1].leftTime + " SECONDS";
                break;
            case PassType.OverTakeInAnyTime:
                customPassType.text = "OVERTAKE  " + customPass[indexnum-1].overTake + " CARS IN " + customPass[indexnum-1].leftTime + " SECONDS";
                break;
            case PassType.ContinuousOverTaking:

                customPassType.text = "REACH " + customPass[indexnum-1].contiousOverTake + " COMBO IN " + customPass[indexnum-1].leftTime + " SECONDS";
                break;
            default:
                break;
        }
        lockNum = PlayerPrefs.GetInt("lockNum", 0);
        // Passed stages, 1..lockNum, show a tenth of their coins: a reward of 500 shows 50 once
        // passed and 500 before.
        if (indexnum >=1 && indexnum <(lockNum+1))
            reward.text = (customPass[indexnum-1].rewardCoinsForEveryLevel*0.1f).ToString();
        else
            reward.text = customPass[indexnum-1].rewardCoinsForEveryLevel.ToString();

        // The start button under ImageGo is enabled first, then disabled again if the stage's lock
        // child is still active.
        transform.Find("ImageGo/Button").gameObject.GetComponent<Button>().interactable = true;
        // A locked stage can still be browsed: its details, goal and reward are shown, but it
        // cannot be started.
        if (buttonsForCustomPass.transform.Find("lock").gameObject.activeSelf)
        {
            transform.Find("ImageGo/Button").gameObject.GetComponent<Button>().interactable = false;
            // A locked stage returns before lastButton and lastButtonIndex change, so the start button
            // still refers to the last unlocked stage chosen.
            return;
        }
        else
        {
            lastButton = buttonsForCustomPass;
            lastButtonIndex = indexForButton(buttonsForCustomPass);
        }            
    }
    //按钮按下之后要确定开始游戏的话还要点击下next按钮进入游戏
    public void buttonClickOnceAgain(GameObject buttonForNext)
    {
        // Closes the daily bonus panel before anything else.
        DailyBonusController.instance.buttonCloseClicked();
        // Nothing starts until an unlocked stage has been chosen.
        if (customPass!=null && lastButton!=null)
        {
            // Shows an ad under the passlevel placement before the level starts.
            RiseSdk.Instance.ShowAd("passlevel");
            // Saving the index lets gogogo reselect this stage the next time the panel opens.
            PlayerPrefs.SetInt("customPassInt", lastButtonIndex);
            // The stage's levelID, not the button number, picks the settings; the next method
            // treats it as another 1-based index into customPass.
            CustomPass currentCustomPass = customPass[lastButtonIndex-1];
            passOneLevelIDToDetermineGameTypeAndLaneType(currentCustomPass.levelID);
        }   
    }
    private int indexForButton(Button customButton)
    {
        // Splitting Button12 on 'n' gives Butto and 12, so the second part is the stage number; a
        // name without that pattern makes the index or the parse throw.
        string[] nameParts = customButton.name.Split('n');
        string numberText = nameParts[1];
        int indexnum = int.Parse(numberText);
        return indexnum;
    }
    //按钮按下过后转换整个系统的信息
    private void translateType(int indexnum)
    {
        // Reads the stage's settings by its 1-based number, then swaps each indicator group: the
        // wanted icon is shown with its intro clip, and the other icon that was active plays its
        // out clip and is hidden.
        LaneType lanetype = customPass[indexnum-1].laneType;
        Season season = customPass[indexnum-1].season;
        ClimateName climate = customPass[indexnum-1].climate;
        PassType passtype = customPass[indexnum-1].passType;
              
        GameObject oneWay = direction.transform.Find("Oneway").gameObject;
        GameObject twoWay = direction.transform.Find("Twoway").gameObject;
        
        GameObject spring = this.season.transform.Find("Spring").gameObject;
        GameObject summer = this.season.transform.Find("Summer").gameObject;
        GameObject autumn = this.season.transform.Find("Autumn").gameObject;
        GameObject winter = this.season.transform.Find("Winter").gameObject;

        GameObject sunny = weather.transform.Find("Sun").gameObject;
        GameObject rain = weather.transform.Find("Rain").gameObject;
        GameObject snow = weather.transform.Find("Snow").gameObject;

        // TWOLANES shows the Oneway icon and FOURLANES the Twoway icon; the swap only happens when
        // the other icon is the active one, so one of the two is expected to be active.
        switch (lanetype)
        {
            case LaneType.TWOLANES:               
                if (twoWay.activeSelf)
                {
                    twoWay.GetComponent<Animation>().Play("unDirection");
                    twoWay.SetActive(false);
                    //---oneWay
                    oneWay.SetActive(true);
                    oneWay.GetComponent<Animation>().Play("Direction");
                }
                break;
            case LaneType.FOURLANES:              
                if (oneWay.activeSelf)
                {
                    oneWay.GetComponent<Animation>().Play("unDirection");
                    oneWay.SetActive(false);
                    //---twoWay
                    twoWay.SetActive(true);
                    twoWay.GetComponent<Animation>().Play("Direction");
                }
                break;
            default:
                break;
        }
        // If the wanted season icon is already shown nothing plays. Otherwise the other icons are
        // checked in order and the last is hidden without a check, which expects one season icon
        // to be active. Season.Snow drives the Winter object.
        switch (season)
        {
            case Season.Spring:
                if (spring.activeSelf)
                {
                }
                else
                {
                    if (summer.activeSelf)
                    {
                        summer.GetComponent<Animation>().Play("unseason1");
                        summer.SetActive(false);
                    }
                    else if (autumn.activeSelf)
                    {
                        autumn.GetComponent<Animation>().Play("unseason1");
                        autumn.SetActive(false);
                    }
                    else
                    {
                        winter.GetComponent<Animation>().Play("unseason1");
                        winter.SetActive(false);
                    }
                    spring.SetActive(true);
                    spring.GetComponent<Animation>().Play("season1");
                }
                break;
            case Season.Summer:
                if (summer.activeSelf)
                {
                }
                else
                {
                    if (spring.activeSelf)
                    {
                        spring.GetComponent<Animation>().Play("unseason1");
                        spring.SetActive(false);
                    }
                    else if (autumn.activeSelf)
                    {
                        autumn.GetComponent<Animation>().Play("unseason1");
                        autumn.SetActive(false);
                    }
                    else
                    {
                        winter.GetComponent<Animation>().Play("unseason1");
                        winter.SetActive(false);
                    }
                    summer.SetActive(true);
                    summer.GetComponent<Animation>().Play("season1");
                }
                break;
            case Season.Autumn:
                if (autumn.activeSelf)
                {
                }
                else
                {
                    if (spring.activeSelf)
                    {
                        spring.GetComponent<Animation>().Play("unseason1");
                        spring.SetActive(false);
                    }
                    else if (summer.activeSelf)
                    {
                        summer.GetComponent<Animation>().Play("unseason1");
                        summer.SetActive(false);
                    }
                    else
                    {
                        winter.GetComponent<Animation>().Play("unseason1");
                        winter.SetActive(false);
                    }
                    autumn.SetActive(true);
                    autumn.GetComponent<Animation>().Play("season1");
                }
                break;
            case Season.Snow:
                if (winter.activeSelf)
                {
                }
                else
                {
                    if (spring.activeSelf)
                    {
                        spring.GetComponent<Animation>().Play("unseason1");
                        spring.SetActive(false);
                    }
                    else if (summer.activeSelf)
                    {
                        summer.GetComponent<Animation>().Play("unseason1");
                        summer.SetActive(false);
                    }
                    else
                    {
                        autumn.GetComponent<Animation>().Play("unseason1");
                        autumn.SetActive(false);
                    }
                    winter.SetActive(true);
                    winter.GetComponent<Animation>().Play("season1");
                }
                break;
            default:
                break;
        }
        // Weather follows the same pattern with two checks; ClimateName.Snoy drives the Snow icon.
        switch (climate)
        {
            case ClimateName.Sunny:
                if (sunny.activeSelf)
                {
                }
                else
                {
                    if (rain.activeSelf)
                    {
                        rain.GetComponent<Animation>().Play("unweather1");
                        rain.SetActive(false);
                    }                    
                    else
                    {
                        snow.GetComponent<Animation>().Play("unweather1");
                        snow.SetActive(false);
                    }
                    sunny.SetActive(true);
                    sunny.GetComponent<Animation>().Play("weather1");
                }
                break;
            case ClimateName.Rain:
                if (rain.activeSelf)
                {
                }
                else
                {
                    if (sunny.activeSelf)
                    {
                        sunny.GetComponent<Animation>().Play("unweather1");
                        sunny.SetActive(false);
                    }
                    else
                    {
                        snow.GetComponent<Animation>().Play("unweather1");
                        snow.SetActive(false);
                    }
                    rain.SetActive(true);
                    rain.GetComponent<Animation>().Play("weather1");
                }
                break;
            case ClimateName.Snoy:
                if (snow.activeSelf)
                {
                }
                else
                {
                    if (sunny.activeSelf)
                    {
                        sunny.GetComponent<Animation>().Play("unweather1");
                        sunny.SetActive(false);
                    }
                    else
                    {
                        rain.GetComponent<Animation>().Play("unweather1");
                        rain.SetActive(false);
                    }
                    snow.SetActive(true);
                    snow.GetComponent<Animation>().Play("weather1");
                }
                break;
            default:
                break;
        }

        // Writes the goal text; buttonClick writes the same text again after this returns.
        switch (passtype)
        {
            case PassType.ArriveInTime:
                customPassType.text = "REACH FINISH IN TIME";
                break;
            case PassType.TravelingDistanceInTime:
                customPassType.text = "RIDE " + customPass[indexnum-1].leftDistance / 1000f + " KM IN " + customPass[indexnum-1].leftTime + " SECONDS";
                break;
            case PassType.OverTakeInAnyTime:
                customPassType.text = "OVERTAKE  " + customPass[indexnum-1].overTake + " CARS IN " + customPass[indexnum-1].leftTime + " SECONDS";
                break;
            case PassType.ContinuousOverTaking:

                customPassType.text = "REACH " + customPass[indexnum-1].contiousOverTake + " COMBO IN " + customPass[indexnum-1].leftTime + " SECONDS";
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Copies the chosen stage's settings into ApplicationController's static fields, then turns
    /// season and climate into the names used to look up and start the level.
    /// </summary>
    private void passOneLevelIDToDetermineGameTypeAndLaneType(int levelID)
    {
        GameType gametype = customPass[levelID-1].gameType;
        LaneType lanetype = customPass[levelID-1].laneType;
        Season season = customPass[levelID-1].season;
        ClimateName climate = customPass[levelID-1].climate;
        PassType passtype = customPass[levelID-1].passType;

        ApplicationController.gameType = gametype;
        ApplicationController.laneType = lanetype;
        ApplicationController.passType = passtype;
        ApplicationController.leftTime = customPass[levelID-1].leftTime;
        ApplicationController.leftDistance = customPass[levelID-1].leftDistance;
        ApplicationController.everyParts = customPass[levelID-1].everyParts;
        ApplicationController.rewardTime = customPass[levelID-1].extraTimes;
        ApplicationController.overTake = customPass[levelID-1].overTake;
        ApplicationController.continueOverTake = customPass[levelID-1].contiousOverTake;
        ApplicationController.rewardsForEveryLevel = customPass[levelID-1].rewardCoinsForEveryLevel;

        // Season.Snow becomes Winter; a value not listed here leaves selectedLevel, and likewise
        // selectedClimate below, at its previous value.
        switch (season)
        {
            case Season.Spring:
                ApplicationController.selectedLevel = "Spring";
                break;
            case Season.Summer:
                ApplicationController.selectedLevel = "Summer";
                break;
            case Season.Autumn:
                ApplicationController.selectedLevel = "Autumn";
                break;
            case Season.Snow:
                ApplicationController.selectedLevel = "Winter";
                break;
            default:
                break;
        }
        switch (climate)
        {
            case ClimateName.Sunny:
                ApplicationController.selectedClimate = "sun";
                break;
            case ClimateName.Rain:
                ApplicationController.selectedClimate = "rain";
                break;
            case ClimateName.Snoy:
                ApplicationController.selectedClimate = "snow";
                break;
            default:
                break;
        }
        // The level is looked up by season name alone, so stages sharing a season get the same
        // LevelData and differ only in the fields set above.
        LevelData data = LevelMenuController.instance.levelFromID(ApplicationController.selectedLevel);
        
        // The routine runs on this component, so Unity stops it if this object is deactivated
        // before it finishes.
        StartCoroutine(LevelMenuController.instance.buttonLevelClickedRoutine(data, false));
    }

    /// <summary>
    /// Plays the click sound, hides this panel and brings back the mode select screen.
    /// </summary>
    public void goBack()
    {
        MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
        gameObject.SetActive(false);
        ModeSelectController.instance.display();
    }
}
