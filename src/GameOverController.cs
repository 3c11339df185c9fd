/*
 * Builds and runs the end-of-run results screen. displayGameOverScreen fills the point labels and
 * coin amounts from GameController's final values, credits the coin total, updates the stored best
 * distance and per-mode high score, and queues achievements. Update then counts each coin row up
 * from zero over a fixed window, and a coroutine pops in the new-high-score label when a record
 * was set. The static finish and firstUp flags, set outside this class, decide the level bonus in
 * preference mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverController : MonoBehaviour {
	public GameObject container;
	
	public GameObject[] pointGameObjects;
	public GameObject wrongLaneRowGO;

	public Text[] coinLabels;
	// Gameplay
	public Text scorePointsLabel;
	public Text distancePointsLabel;
	public Text nearpassPointsLabel;
	public Text highspeedPointsLabel;
	public Text wronglanePointsLabel;
	public Text scoreCoinsLabel;
	public Text distanceCoinsLabel;
	public Text nearpassCoinsLabel;
	public Text highspeedCoinsLabel;
	public Text wronglaneCoinsLabel;
	public Text totalCoinsLabel;
	public Text successCoinsLabel;

	// Other
	public Text newHighScore;

	private int wronglaneCoins;
	/// <summary>
	/// Sum of the five category coins plus any level bonus. prepareValues fills it, and
	/// displayGameOverScreen credits it to the player.
	/// </summary>
	public int totalCoins;
	private int nearpassCoins;
	private int highspeedCoins;
	private int distanceCoins;
	private float coinAnimationStartTime;
	private float coinAnimationEndTime;

	private int scoreCoins;
	private static int overtimes;
	/// <summary>
	/// Read by prepareValues only in preference mode; true means the level was passed.
	/// </summary>
	public static bool finish;
	/// <summary>
	/// Only consulted when finish is true: picks the full level reward over one tenth of it.
	/// </summary>
	public static bool firstUp;
	private static GameOverController _instance = null;

	/// <summary>
	/// Found lazily with FindObjectOfType on first use, or set directly by Start; it is null if no
	/// such object is in the scene.
	/// </summary>
	public static GameOverController instance{
		get {
			if(_instance == null){
				_instance = FindObjectOfType<GameOverController>();
			}

			return _instance;
		}
	}

	

	/// <summary>
	/// Goes through instance, so a GameOverController must exist in the scene. It reports the
	/// container rather than this GameObject, since hideGameOverScreen leaves the GameObject
	/// active.
	/// </summary>
	public static bool isOpen{
		get {
			return instance.container.activeSelf;
		}
	}


	public void displayGameOverScreen() {

		// One-way runs hide the wrong-lane row.
		if (ApplicationController.laneType == LaneType.FOURLANES) {
			wrongLaneRowGO.SetActive(false);
		} else {
			wrongLaneRowGO.SetActive(true);
		}

		// This method only ever turns the continue button on, never off.
		if (ApplicationController.isPreferences) {
			container.transform.Find("Buttons/continue").gameObject.SetActive (true);
		}

		gameObject.SetActive(true);

		// Must run before the count-up window is set and before addCoins, because it sets
		// totalCoins and the per-row values that Update animates.
		prepareValues();

		// The count-up in Update runs for 1.5 seconds from here; the last row starts at 0.8 s and
		// needs 0.5 s, ending at 1.3 s, so the frames after that show every row at its value.
		coinAnimationStartTime = Time.time;
		coinAnimationEndTime = Time.time + 1.5f;

		container.SetActive(true);
		container.transform.Find ("Buttons/double").gameObject.SetActive (true);

		// Records this run's distance only when it is longer than the stored best.
		if (GameController.getFinalDistance () > DataController.instance.highscoreForMaxDistance) {
			DataController.instance.highscoreForMaxDistance = GameController.getFinalDistance ();
		}
		// Credits totalCoins at once; the count-up in Update is display only.
		DataController.instance.addCoins(totalCoins);

		SoundController.instance.playFromPool(AudioType.COIN_COUNTING);

		newHighScore.enabled = false;

		bool highscoreAnimation = false;

		// High scores are compared and saved only when an OnlineSettings instance exists. Without
		// one, no record is written and no highscore animation plays.
		if (OnlineSettings.instance != null) {

			// Picks one of four slots. Endless uses one-way for FOURLANES and two-way otherwise;
			// time attack uses its two-way slot for TWOLANES and the plain slot otherwise. The
			// float score is truncated to int, so 1234.9 compares and saves as 1234, and a tie is
			// not a new record.
			if (ApplicationController.gameType == GameType.ENDLESS) {

				if (ApplicationController.laneType == LaneType.FOURLANES) {
					if (DataController.instance.highscoreForOneWay < (int)GameController.getFinalScore()) {
						DataController.instance.highscoreForOneWay = (int)GameController.getFinalScore();
						highscoreAnimation = true;
					}
				} else {
					if (DataController.instance.highscoreForTwoWay < (int)GameController.getFinalScore()) {
						DataController.instance.highscoreForTwoWay = (int)GameController.getFinalScore();
						highscoreAnimation = true;
					}
				}

			} else if (ApplicationController.gameType == GameType.TIME_ATTACK) {

				if (ApplicationController.laneType == LaneType.TWOLANES) {
					if (DataController.instance.highscoreForTimeAttackAndTwoWay < (int)GameController.getFinalScore()) {
						DataController.instance.highscoreForTimeAttackAndTwoWay = (int)GameController.getFinalScore();
						highscoreAnimation = true;
					}
				} else {
					if (DataController.instance.highscoreForTimeAttack < (int)GameController.getFinalScore()) {
						DataController.instance.highscoreForTimeAttack = (int)GameController.getFinalScore();
						highscoreAnimation = true;
					}
				}
			}
		}

		if (DataController.instance.qualityLevel > 0) {
		}

		// Called on every run; unlockAchievements itself skips free ride.
		unlockAchievements();

		if (highscoreAnimation) {
			StartCoroutine (highScoreAnimation());
		}
	}



	/// <summary>
	/// After a 0.5 s pause it plays the high-score sound. Over 0.15 s it then shrinks the label
	/// from 4x to normal size, turns it from 10 degrees to upright, and fades its color from clear
	/// to opaque.
	/// </summary>
	IEnumerator highScoreAnimation() {

		yield return new WaitForSeconds(0.5f);

		SoundController.instance.playFromPool(AudioType.UI_HIGHSCORE);
		
		float start = Time.time;
		float duration = 0.15f;
		float end = start + duration;
		
		Vector3 startScale = Vector3.one * 4;
		Vector3 endScale = Vector3.one;
		
		Color startColor = new Color(1.0f, 0.77f, 0.0f, 0.0f);
		Color endColor = new Color(1.0f, 0.77f, 0.0f, 1.00f);

		Quaternion startRotation = Quaternion.Euler (0, 0, 10.0f);
		Quaternion endRotation = Quaternion.Euler (0, 0, 0);
		
		newHighScore.enabled = true;

		// Halfway, at 0.075 s, t is 0.5: scale 2.5, tilt about 5 degrees, alpha 0.5.
		while (Time.time < end) {
			newHighScore.rectTransform.localScale = Vector3.Lerp (startScale, endScale, (Time.time - start) / duration);
			newHighScore.rectTransform.localRotation = Quaternion.Lerp (startRotation, endRotation, (Time.time - start) / duration);
			newHighScore.color = Color.Lerp (startColor, endColor, (Time.time - start) / duration);
			yield return new WaitForEndOfFrame ();
		}

		// The loop exits on the first frame past the end, usually before t reaches 1, so the final
		// pose is set explicitly.
		newHighScore.color = endColor;
		newHighScore.rectTransform.localScale = endScale;
		newHighScore.rectTransform.localRotation = endRotation;
	}

	/// <summary>
	/// Fills the point labels and blanks the coin labels so Update can count them up. It copies the
	/// per-row coin values, then decides the level bonus and totalCoins.
	/// </summary>
	private void prepareValues() {
		scorePointsLabel.text = GameController.getFinalScore().ToString("N0");
		// Distance is shown with one decimal and a KM suffix, so 3.46 reads "3.5 KM".
		distancePointsLabel.text = string.Format("{0} KM", GameController.getFinalDistance().ToString("0.0"));
		nearpassPointsLabel.text = GameController.getFinalNearPass().ToString("0");
		highspeedPointsLabel.text = string.Format("{0} {1}", GameController.getFinalHighSpeed(), ScriptLocalization.seconds);
		wronglanePointsLabel.text = string.Format("{0} {1}", GameController.getFinalWrongLane(), ScriptLocalization.seconds);
		scoreCoinsLabel.text = string.Empty;
		distanceCoinsLabel.text = string.Empty;
		nearpassCoinsLabel.text = string.Empty;
		highspeedCoinsLabel.text = string.Empty;
		wronglaneCoinsLabel.text = string.Empty;
		totalCoinsLabel.text = string.Empty;
		scoreCoins = GameController.getFinalScoreCoins();
		distanceCoins = GameController.getFinalDistanceCoins();
		nearpassCoins = GameController.getFinalNearPassCoins();
		highspeedCoins = GameController.getFinalHighSpeedCoins();
		wronglaneCoins = GameController.getFinalWrongLaneCoins();
		// Preference mode treats the run as a numbered level. id comes from the customPassInt pref
		// (default 1), and score plus one is written under "Button" plus that id on every run,
		// pass or fail, replacing the previous value. For example, level 3 with score 1200 writes
		// 1201 to Button3.
		if (ApplicationController.isPreferences) {
			int id = PlayerPrefs.GetInt("customPassInt", 1);
			PlayerPrefs.SetInt("Button"+id.ToString(),(int)GameController.getFinalScore()+1);
			if (finish) {
				Debug.LogError("sucess" + id.ToString ());
				// Reports the finished level id, as text, through the SDK instance.
				RiseSdk.Instance.UM_finishLevel (id.ToString ());
				if (firstUp) {
					successCoinsLabel.transform.parent.Find ("points").gameObject.GetComponent<Text> ().text = "success";
					successCoinsLabel.text = ApplicationController.rewardsForEveryLevel.ToString();
					totalCoins = scoreCoins + distanceCoins + nearpassCoins + highspeedCoins + wronglaneCoins + ApplicationController.rewardsForEveryLevel;
				} else {
					successCoinsLabel.transform.parent.Find ("points").gameObject.GetComponent<Text> ().text = "success";
					// Repeat passes get one tenth of the level reward by integer division, so a
					// reward of 250 gives 25 and any reward under 10 gives 0.
					successCoinsLabel.text = (ApplicationController.rewardsForEveryLevel / 10).ToString();
					totalCoins = scoreCoins + distanceCoins + nearpassCoins + highspeedCoins + wronglaneCoins + ApplicationController.rewardsForEveryLevel / 10;
				}
			} else {
				// A failed level reports its id as failed and adds no bonus to the total.
				RiseSdk.Instance.UM_failLevel (id.ToString ());
				Debug.LogError ("fasle " + id.ToString ());
				successCoinsLabel.transform.parent.Find ("points").gameObject.GetComponent<Text> ().text = "false";
				successCoinsLabel.text = "0";
				totalCoins = scoreCoins + distanceCoins + nearpassCoins + highspeedCoins + wronglaneCoins;
			}
		} else {
			// Outside preference mode, the success row shows dashes and the total is just the five
			// categories.
			successCoinsLabel.text = "-";
			successCoinsLabel.transform.parent.Find ("points").gameObject.GetComponent<Text> ().text = "-";
			totalCoins = scoreCoins + distanceCoins + nearpassCoins + highspeedCoins + wronglaneCoins;
		}
	}

	void Start() {
		// Sets the singleton directly so later instance reads skip the scene search.
		_instance = this;
	}

	/// <summary>
	/// Queues every achievement whose threshold this run reached, then unlocks the queue once.
	/// Tiers are checked separately, so a max gas duration of 60 queues both the above-20 and
	/// above-50 tiers but not above-90.
	/// </summary>
	private void unlockAchievements() {

		if (ApplicationController.gameType != GameType.FREE_RIDE) {

			// Special Achievements
			if (CarController.instance.maxGasDuration > 20) {
				Achievements.prepareAchievementForUnlock("<ACHIEVEMENT_ID_GAS_CHAMPION_I>");
			}

			if (CarController.instance.maxGasDuration > 50) {
				Achievements.prepareAchievementForUnlock("<ACHIEVEMENT_ID_GAS_CHAMPION_II>");
			}

			if (CarController.instance.maxGasDuration > 90) {
				Achievements.prepareAchievementForUnlock("<ACHIEVEMENT_ID_GAS_CHAMPION_III>");
			}
			
			// Distance
			if (GameController.getFinalDistance() * 1000 >= 5000) {
				Achievements.prepareAchievementForUnlock("<ACHIEVEMENT_ID_MASTER>");
			}

			if (GameController.getFinalDistance() * 1000 >= 15000) {
				Achievements.prepareAchievementForUnlock("<ACHIEVEMENT_ID_GRANDMASTER>");
			}

			if (GameController.getFinalDistance() * 1000 >= 20000) {
				Achievements.prepareAchievementForUnlock("<ACHIEVEMENT_ID_DISTANCE_III>");
			}

			// Score
			if (GameController.getFinalScore() >= 10000) {
				Achievements.prepareAchievementForUnlock("<ACHIEVEMENT_ID_SHOOTER>");
			}

			if (GameController.getFinalScore() >= 50000) {
				Achievements.prepareAchievementForUnlock("<ACHIEVEMENT_ID_REAL>");
			}

			if (GameController.getFinalScore() >= 100000) {
				Achievements.prepareAchievementForUnlock("<ACHIEVEMENT_ID_GOD>");
			}

			// Score Multiplier
			if (GameController.maxScoreMultiplier >= 10) {
				Achievements.prepareAchievementForUnlock("<ACHIEVEMENT_ID_ADRENALINE>");
			}

			if (GameController.maxScoreMultiplier >= 30) {
				Achievements.prepareAchievementForUnlock("<ACHIEVEMENT_ID_FURIOUS>");
			}

			if (GameController.maxScoreMultiplier >= 50) {
				Achievements.prepareAchievementForUnlock("<ACHIEVEMENT_ID_DEADLY>");
			}

			// Time Attack
			if (ApplicationController.gameType == GameType.TIME_ATTACK) {

				if (GameController.timeAttackTotalDuration >= 120) {
					Achievements.prepareAchievementForUnlock("<ACHIEVEMENT_ID_NEW_BEGINNING>");
				}

				if (GameController.timeAttackTotalDuration >= 300) {
					Achievements.prepareAchievementForUnlock("<ACHIEVEMENT_ID_APPRENTICES>");
				}

				if (GameController.timeAttackTotalDuration >= 600) {
					Achievements.prepareAchievementForUnlock("<ACHIEVEMENT_ID_INCREMENTAL>");
				}
			}

			// Near Pass
			if (GameController.getFinalNearPass() >= 30) {
				Achievements.prepareAchievementForUnlock("<ACHIEVEMENT_ID_JUMP_DRIFT>");
			}

			if (GameController.getFinalNearPass() >= 80) {
				Achievements.prepareAchievementForUnlock("<ACHIEVEMENT_ID_CLUTCH>");
			}

			if (GameController.getFinalNearPass() >= 150) {
				Achievements.prepareAchievementForUnlock("<ACHIEVEMENT_ID_SHIFT>");
			}

			// Called once after all checks and only inside the non-free-ride branch, so free-ride
			// runs unlock nothing here.
			Achievements.unlockPendingAchievements();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Mathf.Lerp clamps t to 0..1, so each row shows +0 until its delay passes and holds its
		// full value once its 0.5 s is up; rows start 0.2 s apart. For example, at 0.5 s the
		// distance row has t = (0.5 - 0.2) / 0.5 = 0.6, showing 60 percent of distanceCoins.
		if (Time.time > coinAnimationStartTime && Time.time < coinAnimationEndTime) {
			scoreCoinsLabel.text = "+" + Mathf.Lerp(0, scoreCoins, (Time.time - coinAnimationStartTime) / 0.5f).ToString("0");
			distanceCoinsLabel.text = "+" + Mathf.Lerp(0, distanceCoins, (Time.time - coinAnimationStartTime - 0.2f) / 0.5f).ToString("0");
			nearpassCoinsLabel.text = "+" + Mathf.Lerp(0, nearpassCoins, (Time.time - coinAnimationStartTime - 0.4f) / 0.5f).ToString("0");
			highspeedCoinsLabel.text = "+" + Mathf.Lerp(0, highspeedCoins, (Time.time - coinAnimationStartTime - 0.6f) / 0.5f).ToString("0");
			wronglaneCoinsLabel.text = "+" + Mathf.Lerp(0, wronglaneCoins, (Time.time - coinAnimationStartTime - 0.8f) / 0.5f).ToString("0");
			// The total uses the score row's timing, so it reaches its full value at 0.5 s while
			// later rows are still counting.
			totalCoinsLabel.text = "+" + Mathf.Lerp(0, totalCoins, (Time.time - coinAnimationStartTime) / 0.5f).ToString("0");
		}
	}

	/// <summary>
	/// Only hides the container; the GameObject stays active, and Update stays idle because the
	/// count-up window has already passed.
	/// </summary>
	public void hideGameOverScreen() {
		container.SetActive (false);
	}
}
