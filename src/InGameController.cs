/*
 * Drives the in-race heads-up display. Each frame, Update reads speed, distance, time, score,
 * multiplier and warning durations from the car and game controllers and writes them to UI labels;
 * on lower quality levels this happens at most every 0.2 s. Start chooses which containers appear
 * from the game type and preferences mode. In preferences mode it also runs Countdown, which
 * animates the mission labels and then either drops the progress bar (arrive-in-time) or sets
 * otherModes, so Update keeps rewriting the remaining-goal text. Separate coroutines animate
 * near-pass pop-ups from a rotating pool of labels, the broken-glass overlay, the 3-2-1-GO timer
 * that raises the static begin and end events, and the pulsing time-attack clock, whose one
 * running copy is tracked in a static enumerator.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Reflection;

using UnityEngine.UI;

public class InGameController : MonoBehaviour
{
    /// <summary>
    /// screenTimerBegan fires as startScreenTimer starts, and screenTimerEnded fires when "GO"
    /// appears, before its fade. Both are null-checked, so having no subscribers is fine.
    /// </summary>
    public delegate void screenTimerBeganHandler();    public static event screenTimerBeganHandler screenTimerBegan;    public delegate void screenTimerEndedHandler();    public static event screenTimerEndedHandler screenTimerEnded;

    public RectTransform ControlGO;
    public GameObject container;
    public GameObject brokenGlassLeftGO;
    public GameObject brokenGlassRightGO;
    public Image distanceBGSprite;
    public GameObject distanceContainer;
    public Text distanceAmountLabel;
    public Text distanceUnitLabel;
    public Text timeLeftAmountLabel;
    public Image timeLeftBGSprite;
    public Mask timeLeftBGMask;
    public GameObject timeLeftContainer;
    public Image extraTimeAnimationSprite;
    public GameObject scoreContainer;
    public Text scoreLabel;
    public Text scoreMultiplierLabel;
    public Image scoreBG;
    public Image scoreMultiplierBG;
    public Text speedAmountLabel;
    public Text timerLabel;
    public Image scoreMultiplierPercent;
    public Image gasPedalSprite;
    public Image brakePedalSprite;
    public GameObject notificationForHighSpeedGO;
    public Text notificationForHighSpeedText;
    public GameObject notificationForWrongLaneGO;
    public Text notificationForWrongLaneText;
    public RectTransform nearPassContainer;
    public Text[] nearPassTexts;
    public Vector2[] nearPassPositions;
    /// <summary>
    /// The fade in playNearMissAnimationEnumerator goes from this colour to the same colour with
    /// zero alpha.
    /// </summary>
    public Color nearPassColor = new Color (117f / 255f, 206f / 255f, 130f / 255f, 1f);

    /// <summary>
    /// Start fills this with the decimal strings of 0 through 299, so index n holds n as text.
    /// </summary>
    private string[] speedTextCaches = new string[300];
    private CarController carController;
    /// <summary>
    /// Static round-robin index into nearPassTexts. If more pop-ups arrive within the 0.6 s
    /// animation than there are labels, a label is reused while its previous coroutine is still
    /// driving it.
    /// </summary>
    private static int currentNearPassIndex;
    /// <summary>
    /// Set true by GameController's extraTimeStarted event and false by extraTimeEnded, together
    /// with the time-left mask.
    /// </summary>
    private bool isTimeIncreasing;
    /// <summary>
    /// True when the quality level is below 2. Update then refreshes the labels at most once every
    /// 0.2 s.
    /// </summary>
    private bool isUIUpdatesLimited;
    /// <summary>
    /// Static timestamp of the earliest next refresh. It is only honoured when isUIUpdatesLimited
    /// is true.
    /// </summary>
    private static float nextUIUpdate;
    /// <summary>
    /// Non-null while the pulse started by startTimeAttackTimerAnimation is running, which guards
    /// against starting a second copy. It is static so the static start and stop methods can reach
    /// it.
    /// </summary>
    public static IEnumerator timeAttackTimerAnimationEnumerator;

    #region Instance
    /// <summary>
    /// Lazy lookup: the first access searches the scene with FindObjectOfType and caches the
    /// result. It searches again after the cached object is destroyed, because Unity's bool
    /// conversion treats destroyed objects as false. It returns null if no instance exists.
    /// </summary>
    public static InGameController instance {
        get {
            if (!_instance) {
                _instance = FindObjectOfType<InGameController> ();
            }
            return _instance;
        }
    }
    private static InGameController _instance;
    #endregion
    /// <summary>
    /// Lets Update show or hide the multiplier widgets only when the multiplier crosses 2, instead
    /// of on every refresh.
    /// </summary>
    private bool scoreMultiplierIsActive;

    //车子 
    public RectTransform titleCar;

    /// <summary>
    /// Captured in Start. The progress car moves right from this x, and displayUI puts it back
    /// here.
    /// </summary>
    private Vector2 carPositionBegin;
    /// <summary>
    /// RectTransform of the "PointGroup" child; its sizeDelta.x is the full distance the title car
    /// can travel.
    /// </summary>
    private RectTransform bg;
    //显示条件 
    public GameObject modeLabel;
    public GameObject detailLabel;
    public GameObject carProcress;
    /// <summary>
    /// Set by playAnimationForCarProcessDown and cleared by playAnimationForCarProcessUp. It gates
    /// the progress-car movement in Update.
    /// </summary>
    private bool titleCarCanMoveOrNot = false;
    /// <summary>
    /// While true, Update calls playAnimationForModeLabelDownAgain every frame to refresh the
    /// remaining-goal text. playAnimationForDetailLabelDownAgain sets it, and both "Up" animations
    /// clear it.
    /// </summary>
    private bool otherModes = false;

    /// <summary>
    /// Turns the car's screen x into a point inside nearPassContainer, pushed sideways by
    /// direction. Slow motion is checked first, so it wins over any camera mode. Example, TOP
    /// camera: car at viewport x 0.5, direction 1, width 800 gives (0.5 + 0.1) * 800 = 480, y 220.
    /// Hood and back cameras use the screen centre instead of the car. Any other mode returns (0,
    /// 0).
    /// </summary>
    private Vector2 calculateNearPassPosition(float direction)
    {
        if (GameController.isSlowMotionActive)
        {
            return new Vector2((Camera.main.WorldToViewportPoint(carController.transform.position).x + 0.05f * direction) * nearPassContainer.rect.width, 120f);
        }
        else if (CameraController.instance.currentCameraSettings.mode == CameraMode.TOP && Camera.main)
        {
            return new Vector2((Camera.main.WorldToViewportPoint(carController.transform.position).x + 0.1f * direction) * nearPassContainer.rect.width, 220f);
        }
        else if (CameraController.instance.currentCameraSettings.mode == CameraMode.HOOD)
        {
            // Hood camera example: direction -1 and width 800 give (0.5 - 0.3) * 800 = 160.
            return new Vector2((0.5f + 0.3f * direction) * nearPassContainer.rect.width, 220f);
        }
        else if (CameraController.instance.currentCameraSettings.mode == CameraMode.BACK)
        {
            return new Vector2((0.5f + 0.1f * direction) * nearPassContainer.rect.width, 220f);
        }
        else
        {
            return Vector2.zero;
        }
    }

    /// <summary>
    /// The overlay appears only with the hood camera and a quality level above 0; otherwise the
    /// call does nothing. Each call starts its own coroutine, so repeated hits on one side run
    /// overlapping fades on the same material.
    /// </summary>
    public void displayBrokenGlass(bool isLeft)
    {
        GameObject glassGO;
        if (isLeft)
        {
            glassGO = brokenGlassLeftGO;
        }
        else
        {
            glassGO = brokenGlassRightGO;
        }
        if (CameraController.instance.currentCameraSettings.mode == CameraMode.HOOD && DataController.instance.qualityLevel > 0)
        {
            StartCoroutine(displayBrokenGlassCoroutine(glassGO));
        }
    }

    /// <summary>
    /// Shows the glass at full "_Alpha" for 1 s, fades it linearly to 0 over 2 s, then deactivates
    /// it.
    /// </summary>
    private IEnumerator displayBrokenGlassCoroutine(GameObject glassGO)
    {
        int alphaID = Shader.PropertyToID("_Alpha");
        Material brokenGlassMaterial = glassGO.GetComponent<RawImage>().material;
        brokenGlassMaterial.SetFloat(alphaID, 1f);
        glassGO.SetActive(true);
        yield return new WaitForSeconds(1f);
        float start = Time.time;
        float end = start + 2f;
        while (Time.time < end)
        {
            // Example: 0.5 s into the fade, alpha = 1 - 0.5 / 2 = 0.75. The loop ends just short
            // of 0, so deactivating the object is what finally hides it.
            brokenGlassMaterial.SetFloat(alphaID, 1f - (Time.time - start) / 2f);
            yield return null;
        }
        glassGO.SetActive(false);
    }

    /// <summary>
    /// In preferences mode this also returns the progress car to its starting x and keeps its y.
    /// </summary>
    public void displayUI()
    {
        container.SetActive(true);
        //根据preferences显示ui
        if (ApplicationController.isPreferences)
        {
            titleCar.anchoredPosition = new Vector2(carPositionBegin.x, titleCar.anchoredPosition.y);

        }
    }

    private void extraTimeEnded()
    {
        isTimeIncreasing = false;
        timeLeftBGMask.enabled = false;
    }

    private void extraTimeStarted()
    {
        isTimeIncreasing = true;
        timeLeftBGMask.enabled = true;
    }

    /// <summary>
    /// Reads StringBuilder's non-public instance field "_str" through reflection and returns its
    /// value cast to string, instead of calling ToString.
    /// </summary>
    public static string GarbageFreeString(StringBuilder sb)
    {
        FieldInfo val_field = typeof(StringBuilder).GetField("_str", BindingFlags.Instance | BindingFlags.NonPublic);
        return (string)val_field.GetValue(sb);
    }

    /// <summary>
    /// A notification that has faded out is taken off the screen.
    /// </summary>
    public void disableNotification(NotificationWidget widget)
    {
        widget.gameObject.SetActive(false);
    }

    /// <summary>
    /// Records the hidden state so Update's check stops calling this on each refresh.
    /// </summary>
    public void hideMultiplier()
    {
        scoreMultiplierIsActive = false;
        scoreMultiplierBG.enabled = false;
        scoreMultiplierPercent.enabled = false;
        scoreMultiplierLabel.enabled = false;
    }

    public void hideUI()
    {
        container.SetActive(false);
    }

    /// <summary>
    /// Unsubscribing here pairs with OnEnable, so a disabled HUD gets no extra-time callbacks and
    /// re-enabling does not add duplicate handlers.
    /// </summary>
    void OnDisable()
    {
        GameController.extraTimeStarted -= extraTimeStarted;
        GameController.extraTimeEnded -= extraTimeEnded;
    }

    void OnEnable()
    {
        GameController.extraTimeStarted += extraTimeStarted;
        GameController.extraTimeEnded += extraTimeEnded;

        // Lifts the bottom anchor of the control panel to 5% of its parent's height.
        ControlGO.anchorMin = new Vector2(0, 0.05f);
    }

    /// <summary>
    /// Lane-based overload: the start point comes from nearPassPositions, so laneIndex must be
    /// inside that array. Example with three labels: index 2 uses label 2, and the index wraps to
    /// 0.
    /// </summary>
    public void playNearMissAnimation(int laneIndex, int score)
    {
        Text nearPassText = nearPassTexts[currentNearPassIndex];
        currentNearPassIndex = (currentNearPassIndex + 1) % nearPassTexts.Length;
        nearPassText.text = string.Format("+{0}", score);
        nearPassText.color = nearPassColor;
        nearPassText.enabled = true;
        Vector2 startPos = nearPassPositions[laneIndex];
        StartCoroutine(playNearMissAnimationEnumerator(nearPassText, startPos));
    }

    /// <summary>
    /// Same as the lane overload, but the start point is computed from the camera and car through
    /// calculateNearPassPosition.
    /// </summary>
    public void playNearMissAnimation(float direction, int score)
    {
        Text nearPassText = nearPassTexts[currentNearPassIndex];
        currentNearPassIndex = (currentNearPassIndex + 1) % nearPassTexts.Length;
        nearPassText.text = string.Format("+{0}", score);
        nearPassText.color = nearPassColor;
        nearPassText.enabled = true;
        Vector2 startPos = calculateNearPassPosition(direction);
        StartCoroutine(playNearMissAnimationEnumerator(nearPassText, startPos));
    }

    /// <summary>
    /// Runs for 0.6 s. The text rises 60 units linearly the whole time, while its colour and shadow
    /// stay opaque for 0.3 s and then fade over the last 0.3 s, because Lerp clamps the negative t
    /// of the first half. Example at 0.45 s: fade t = (0.45 - 0.3) / 0.3 = 0.5, so alpha is half,
    /// and the position t is 0.75, so it is 45 units up. The label needs a Shadow component.
    /// </summary>
    public IEnumerator playNearMissAnimationEnumerator(Text nearPassText, Vector2 startPos)
    {
        float startTime = Time.time;
        float duration = 0.6f;
        float endTime = Time.time + duration;
        Color startColor = nearPassColor;
        Color shadowStartColor = Color.black;
        Color shadowEndColor = Color.black;
        Color endColor = nearPassColor;
        endColor.a = 0f;
        shadowEndColor.a = 0f;
        Vector2 endPos = startPos + new Vector2(0, 60f);
        RectTransform rectTransform = nearPassText.rectTransform;
        Shadow shadow = nearPassText.GetComponent<Shadow>();
        while (Time.time < endTime)
        {
            nearPassText.color = Color32.Lerp(startColor, endColor, (Time.time - startTime - 0.3f) / 0.3f);
            shadow.effectColor = Color32.Lerp(shadowStartColor, shadowEndColor, (Time.time - startTime - 0.3f) / 0.3f);
            rectTransform.anchoredPosition = Vector2.Lerp(startPos, endPos, (Time.time - startTime) / duration);
            yield return new WaitForEndOfFrame();
        }
        // Disabling the label leaves the pooled slot invisible until playNearMissAnimation reuses
        // it.
        nearPassText.enabled = false;
    }


    public void showMultiplier()
    {
        scoreMultiplierIsActive = true;
        scoreMultiplierBG.enabled = true;
        scoreMultiplierPercent.enabled = true;
        scoreMultiplierLabel.enabled = true;

    }

    /// <summary>
    /// Expects a scene object named "Spotlight" when the climate is "sun". carPositionBegin, bg and
    /// carController are captured here before Countdown and Update read them.
    /// </summary>
    void Start()
    {
        if (ApplicationController.selectedClimate == "sun")
            GameObject.Find("Spotlight").SetActive(false);


        carPositionBegin = titleCar.anchoredPosition;
        bg = carProcress.transform.Find("PointGroup").gameObject.GetComponent<RectTransform>();
        GameController.instance.RestBrkenGlass();

        // Quality levels below 2 get the throttled UI refresh.
        isUIUpdatesLimited = DataController.instance.qualityLevel < 2;
        for (int i = 0; i < 300; i++)
        {
            speedTextCaches[i] = i.ToString();
        }

        carController = CarController.instance;
        // Time attack shows score and time. Free ride in preferences mode shows all three
        // containers and runs Countdown. Plain free ride shows distance only. Every other type
        // shows distance and score.
        if (ApplicationController.gameType == GameType.TIME_ATTACK)
        {
            scoreContainer.SetActive(true);
            distanceContainer.SetActive(false);
            timeLeftContainer.SetActive(true);
        }
        else if (ApplicationController.gameType == GameType.FREE_RIDE)
        {
            if (ApplicationController.isPreferences)
            {
                scoreContainer.SetActive(true);
                timeLeftContainer.SetActive(true);
                distanceContainer.SetActive(true);
                StartCoroutine("Countdown");
            }
            else
            {
                scoreContainer.SetActive(false);
                timeLeftContainer.SetActive(false);
                distanceContainer.SetActive(true);
            }
        }
        else
        {
            distanceContainer.SetActive(true);
            timeLeftContainer.SetActive(false);
            scoreContainer.SetActive(true);
        }
    }

    //展示倒计时
    private IEnumerator Countdown()
    {
        // Sequence: wait 1.5 s, drop the mode and detail labels, hold 3.5 s, then raise them.
        // Arrive-in-time then shows the progress bar at once. The other missions wait 0.5 s and
        // replay the labels with remaining-goal text, which Update keeps refreshing through
        // otherModes.
        if (ApplicationController.isPreferences)
        {
            yield return new WaitForSeconds(1.5f);
            //开始动画
            playAnimationForModeLabelDown();
            playAnimationForDetailLabelDown();
            yield return new WaitForSeconds(3.5f);
            //关闭动画 
            playAnimationForModeLabelUp();
            playAnimationForDetailLabelUp();
            if (ApplicationController.passType == PassType.ArriveInTime)
            {
                playAnimationForCarProcessDown();
            }
            else
            {
                //开始动画
                yield return new WaitForSeconds(0.5f);
                playAnimationForModeLabelDownAgain();
                playAnimationForDetailLabelDownAgain();
            }
        }
    }

    /// <summary>
    /// Sets mission text for the four known pass types; any other type keeps the labels' previous
    /// text. Only the mode label is animated here, and the detail label's animation is played by
    /// playAnimationForDetailLabelDown. Example: a leftDistance of 5000 is shown as 5000 / 1000f =
    /// 5 km.
    /// </summary>
    private void playAnimationForModeLabelDown()
    {
        switch (ApplicationController.passType)
        {
            case PassType.ArriveInTime:
                modeLabel.GetComponentInChildren<Text>().text = "MISSION";
                detailLabel.GetComponentInChildren<Text>().text = "REACH FINISH IN TIME";
                break;
            case PassType.TravelingDistanceInTime:
                modeLabel.GetComponentInChildren<Text>().text = "MISSION";
                detailLabel.GetComponentInChildren<Text>().text = "RIDE  " + ApplicationController.leftDistance / 1000f + " KM  IN" + ApplicationController.leftTime + "SECONDS";
                break;
            case PassType.OverTakeInAnyTime:
                modeLabel.GetComponentInChildren<Text>().text = "MISSION";
                detailLabel.GetComponentInChildren<Text>().text = "OCERTAKE " + ApplicationController.overTake + "CARS  IN  " + ApplicationController.leftTime + "SECONDS";
                break;
            case PassType.ContinuousOverTaking:
                modeLabel.GetComponentInChildren<Text>().text = "MISSION";
                detailLabel.GetComponentInChildren<Text>().text = "REACH  " + ApplicationController.continueOverTake + "COMBO  IN " + ApplicationController.leftTime + "SECONDS";
                break;
            default:
                break;
        }
        Animation animation = modeLabel.GetComponent<Animation>();
        modeLabel.SetActive(true);
        animation.Play("Process");
    }

    /// <summary>
    /// Called once from Countdown and then every frame from Update while otherModes is true. The
    /// remaining distance is parsed back from the one-decimal distanceAmountLabel text. Example:
    /// target 5000 and label "1.2" give 5 - 1.2. For combos, a target of 5 with multiplier 3 gives
    /// 5 - 3 + 1 = 3.
    /// </summary>
    private void playAnimationForModeLabelDownAgain()
    {
        //调整文字 
        switch (ApplicationController.passType)
        {
            case PassType.TravelingDistanceInTime:
                modeLabel.GetComponentInChildren<Text>().text = "Distance  Left";
                detailLabel.GetComponentInChildren<Text>().text = (ApplicationController.leftDistance / 1000f - float.Parse(distanceAmountLabel.text)) + "";
                break;
            case PassType.OverTakeInAnyTime:
                modeLabel.GetComponentInChildren<Text>().text = "OverTakes Left";
                detailLabel.GetComponentInChildren<Text>().text = (ApplicationController.overTake - GameController.getFinalNearPass()) + "";
                break;
            case PassType.ContinuousOverTaking:
                modeLabel.GetComponentInChildren<Text>().text = "ContinuousOverTaks Left";
                detailLabel.GetComponentInChildren<Text>().text = (ApplicationController.continueOverTake - GameController.scoreMultiplier + 1) + "";
                break;
            default:
                break;
        }
    }

    private void playAnimationForDetailLabelDown()
    {
        Animation animation = detailLabel.GetComponent<Animation>();
        detailLabel.SetActive(true);
        animation.Play("Detail");
    }

    /// <summary>
    /// Replays both the mode ("Process") and detail animations. Setting otherModes starts the
    /// per-frame text refresh in Update.
    /// </summary>
    private void playAnimationForDetailLabelDownAgain()
    {
		otherModes = true;
        Animation animation = modeLabel.GetComponent<Animation>();
        animation.Play("Process");

        Animation animation2 = detailLabel.GetComponent<Animation>();
        animation2.Play("Detail");
    }

    /// <summary>
    /// Clearing otherModes here and in playAnimationForDetailLabelUp stops Update from rewriting
    /// the label text.
    /// </summary>
    public void playAnimationForModeLabelUp()
    {
		otherModes = false;
        Animation animation = modeLabel.GetComponent<Animation>();
        animation.Play("unprocess");
    }

    public void playAnimationForDetailLabelUp()
    {
		otherModes = false;
        Animation animation = detailLabel.GetComponent<Animation>();
        animation.Play("undetail");
    }

    /// <summary>
    /// Also lets Update begin moving the title car along the bar.
    /// </summary>
    public void playAnimationForCarProcessDown()
    {
        Animation animation = carProcress.GetComponent<Animation>();
        carProcress.SetActive(true);
        animation.Play("processbar");
        titleCarCanMoveOrNot = true;
    }

    public void playAnimationForCarProcessUp()
    {
        Animation animation = carProcress.GetComponent<Animation>();
        animation.Play("unprocessbar");
        titleCarCanMoveOrNot = false;
    }

    /// <summary>
    /// Uses realtimeSinceStartup, so the countdown runs at normal speed even when Time.timeScale is
    /// changed. Each of "3", "2", "1" and "GO" is shown at full colour and scale, held 0.2 s, faded
    /// to transparent and shrunk to 0.7 over 0.1 s, then held 0.2 s, so about 2 s in all. The label
    /// stays enabled throughout, which is what makes Update hide the pause button.
    /// </summary>
    private IEnumerator startScreenTimer()
    {
        if (screenTimerBegan != null)
        {
            screenTimerBegan();
        }
        var startColor = new Color32(66, 139, 55, 255);
        var finalColor = new Color32(66, 139, 55, 0);
        var startScale = Vector3.one;
        var finalScale = Vector3.one * 0.7f;
        float holdDuration = 0.2f;
        float fadeDuration = 0.1f;
        float begin = Time.realtimeSinceStartup;
        timerLabel.enabled = true;
        timerLabel.text = "3";
        timerLabel.color = startColor;
        timerLabel.rectTransform.localScale = startScale;
        while (Time.realtimeSinceStartup < begin + holdDuration)
        {
            yield return null;
        }
        begin = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < begin + fadeDuration)
        {
            timerLabel.color = Color.Lerp(startColor, finalColor, (Time.realtimeSinceStartup - begin) / fadeDuration);
            timerLabel.rectTransform.localScale = Vector3.Lerp(startScale, finalScale, (Time.realtimeSinceStartup - begin) / fadeDuration);
            yield return null;
        }
        begin = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < begin + holdDuration)
        {
            yield return null;
        }
        timerLabel.text = "2";
        timerLabel.color = startColor;
        timerLabel.rectTransform.localScale = startScale;
        begin = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < begin + holdDuration)
        {
            yield return null;
        }
        begin = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < begin + fadeDuration)
        {
            timerLabel.color = Color.Lerp(startColor, finalColor, (Time.realtimeSinceStartup - begin) / fadeDuration);
            timerLabel.rectTransform.localScale = Vector3.Lerp(startScale, finalScale, (Time.realtimeSinceStartup - begin) / fadeDuration);
            yield return null;
        }
        begin = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < begin + holdDuration)
        {
            yield return null;
        }
        timerLabel.text = "1";
        timerLabel.color = startColor;
        timerLabel.rectTransform.localScale = startScale;
        begin = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < begin + holdDuration)
        {
            yield return null;
        }
        begin = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < begin + fadeDuration)
        {
            timerLabel.color = Color.Lerp(startColor, finalColor, (Time.realtimeSinceStartup - begin) / fadeDuration);
            timerLabel.rectTransform.localScale = Vector3.Lerp(startScale, finalScale, (Time.realtimeSinceStartup - begin) / fadeDuration);
            yield return null;
        }
        begin = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < begin + holdDuration)
        {
            yield return null;
        }
        timerLabel.text = "GO";
        timerLabel.color = startColor;
        timerLabel.rectTransform.localScale = startScale;
        // Fires when "GO" appears, about 1.5 s in, so listeners resume before the last fade and
        // hold.
        if (screenTimerEnded != null)
        {
            screenTimerEnded();
        }
        begin = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < begin + holdDuration)
        {
            yield return null;
        }
        begin = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < begin + fadeDuration)
        {
            timerLabel.color = Color.Lerp(startColor, finalColor, (Time.realtimeSinceStartup - begin) / fadeDuration);
            timerLabel.rectTransform.localScale = Vector3.Lerp(startScale, finalScale, (Time.realtimeSinceStartup - begin) / fadeDuration);
            yield return null;
        }
        begin = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < begin + holdDuration)
        {
            yield return null;
        }
        timerLabel.enabled = false;
    }

    /// <summary>
    /// The stored enumerator stops repeated calls from stacking pulses. The coroutine runs on the
    /// singleton instance.
    /// </summary>
    public static void startTimeAttackTimerAnimation()
    {
        if (timeAttackTimerAnimationEnumerator == null)
        {
            timeAttackTimerAnimationEnumerator = instance.timeAttackTimerAnimation();
            instance.StartCoroutine(timeAttackTimerAnimationEnumerator);
        }
    }

    public void startTimer()
    {
        // Started by string name, so the coroutine method must keep the name "startScreenTimer".
        StartCoroutine ("startScreenTimer");
    }

    /// <summary>
    /// Clears the enumerator so the next start makes a fresh one. It resets the background to white
    /// because the pulse may stop mid-tint, and it does this even when no pulse is running.
    /// </summary>
    public static void stopTimeAttackTimerAnimation()
    {
        if (timeAttackTimerAnimationEnumerator != null)
        {
            instance.StopCoroutine(timeAttackTimerAnimationEnumerator);
            timeAttackTimerAnimationEnumerator = null;
        }
        instance.timeLeftBGSprite.color = Color.white;
    }

    /// <summary>
    /// Endless 1 s cycle: a tick sound, white to red over 0.5 s, a second tick only when under 4 s
    /// remain, then red to white over 0.5 s. It uses Time.time, so it follows the time scale. It
    /// ends through stopTimeAttackTimerAnimation or when the object stops.
    /// </summary>
    public IEnumerator timeAttackTimerAnimation()
    {
        while (true)
        {
            SoundController.instance.playFromPool(AudioType.UI_CLOCK);
            float startTime = Time.time;
            float duration = 0.5f;
            float endTime = startTime + duration;
            while (Time.time < endTime)
            {
                timeLeftBGSprite.color = Color.Lerp(Color.white, Color.red, (Time.time - startTime) / duration);
                yield return new WaitForEndOfFrame();
            }
            if (GameController.timeAttackLeftTime < 4f)
            {
                SoundController.instance.playFromPool(AudioType.UI_CLOCK);
            }
            startTime = Time.time;
            duration = 0.5f;
            endTime = startTime + duration;
            while (Time.time < endTime)
            {
                timeLeftBGSprite.color = Color.Lerp(Color.red, Color.white, (Time.time - startTime) / duration);
                yield return new WaitForEndOfFrame();
            }
        }
    }

	private void Update()
	{
        // Looks up "Gas/item" every frame. addGas_Value is scaled from 0-100 to a fill of 0-1, so
        // 35 fills 0.35.
        ControlGO.transform.parent.Find("Gas/item").GetComponent<Image>().fillAmount= carController.addGas_Value/100f;
        // The pause button is hidden while the countdown label is visible. Otherwise it is shown
        // unless the pause menu container is open.
        if (timerLabel.enabled)
        {
            InputController.instance.pauseButtonGO.SetActive(false);
        }
        else
        {
            if (!PauseController.instance.container.activeSelf)
                InputController.instance.pauseButtonGO.SetActive(true);
        }

        // Runs every frame at quality 2 and above, otherwise every 0.2 s. Everything up to the
        // multiplier fill is inside this block.
        if (!isUIUpdatesLimited || nextUIUpdate <= Time.time)
		{
			nextUIUpdate = Time.time + 0.2f;
            if (GameController.carStatus != CarStatus.CRASHED)
            {
                // A crashed car shows 0. Otherwise the speed is floored, so 87.9 shows as 87.
                speedAmountLabel.text = Mathf.FloorToInt(carController.currentSpeed).ToString();
            }
            else
            {
                speedAmountLabel.text ="0";
            }
            if (ApplicationController.gameType == GameType.TIME_ATTACK)
            {
                if (GameController.gameStatus == GameStatus.INGAME || GameController.gameStatus ==GameStatus.PAUSED)
                {
                    timeLeftAmountLabel.text = GameController.getTimeLeft();
                }
                else
                {
                    // Outside play and pause, the configured duration is shown rounded.
                    timeLeftAmountLabel.text = Mathf.RoundToInt(GameController.timeAttackDuration).ToString(); ;
                }
            }
            else
            {
                if (ApplicationController.isPreferences)
                {
                    if (GameController.gameStatus == GameStatus.INGAME || GameController.gameStatus == GameStatus.PAUSED)
                    {
                        timeLeftAmountLabel.text = GameController.getTimeLeft();
                        //车子移动的位置判断
                        if (titleCarCanMoveOrNot)
                        {
                            // Progress = z * 1000 / 3600 / (leftDistance * speedFactor). Example:
                            // z 360, leftDistance 1000, speedFactor 0.1 give 100 / 100 = 1, so the
                            // car is at the end of the track. The value is not clamped, so the car
                            // can move past the bar.
                            float progress = carController.transform.position.z*1000 / 3600 / (ApplicationController.leftDistance * carController.speedFactor);
                            titleCar.anchoredPosition = new Vector2 (carPositionBegin.x+ bg.sizeDelta .x* progress, titleCar.anchoredPosition.y);
                        }
                    }
                    else
                    {
                        timeLeftAmountLabel.text = Mathf.RoundToInt(GameController.timeAttackDuration).ToString(); ;
                    }
                }
                // Every non-time-attack mode updates distance with one decimal. Example: z 7200
                // with factors summing to 2 gives 7200 / 3600 / 2 = "1.0".
                distanceAmountLabel.text = string.Format("{0:0.0}", carController.transform.position.z / 3600 / (carController.speedFactor + carController.addGas_Factor));

            }

            // Score and warnings are skipped only in plain free ride, matching the containers
            // Start hides.
            if (ApplicationController.gameType != GameType.FREE_RIDE || ApplicationController.isPreferences)
            { 
           
            scoreLabel.text = Mathf.FloorToInt(GameController.score).ToString();

            // SetActive is called only on changes; while the duration is positive, the text is
            // rewritten with one-decimal seconds.
            if (GameController.currentHighSpeedDuration > 0f)
            {
                if (!notificationForHighSpeedGO.activeSelf)
                {
                    notificationForHighSpeedGO.SetActive(true);
                }
                notificationForHighSpeedText.text = ScriptLocalization.highspeed + "  " + GameController.currentHighSpeedDuration.ToString("0.0") + " " + ScriptLocalization.seconds;
            }
            else if (notificationForHighSpeedGO.activeSelf)
            {
                notificationForHighSpeedGO.SetActive(false);
            }
            // The wrong-lane warning applies only to two-lane roads.
            if (ApplicationController.laneType == LaneType.TWOLANES)
            {
                if (GameController.currentOppositeLaneDuration > 0f)
                {
                    if (!notificationForWrongLaneGO.activeSelf)
                    {
                        notificationForWrongLaneGO.SetActive(true);
                    }
                    notificationForWrongLaneText.text = ScriptLocalization.wronglane + "  " + GameController.currentOppositeLaneDuration.ToString("0.0") + " " + ScriptLocalization.seconds;
                }
                else if (notificationForWrongLaneGO.activeSelf)
                {
                    notificationForWrongLaneGO.SetActive(false);
                }
            }
        }

		scoreMultiplierLabel.text = "x" + GameController.scoreMultiplier;
		// Shows the widgets once the multiplier reaches 2 and hides them when it drops below 2.
		if (!scoreMultiplierIsActive && GameController.scoreMultiplier > 1)
		{
			showMultiplier();
		}
		else if (scoreMultiplierIsActive && GameController.scoreMultiplier < 2)
		{
			hideMultiplier();
		}
		// The fill tracks the fraction of multiplier time left, as reported by GameController.
		scoreMultiplierPercent.fillAmount = GameController.getScoreMultiplierTimeLeftPercent();
        }

        // Runs every frame, outside the throttle, so the remaining-goal text never lags.
        if (otherModes)
        {
            playAnimationForModeLabelDownAgain();
        }

    }

}
