/*
 * Runs one driving session. Start loads the theme, traffic and selected car prefabs, and carReady
 * then enables the other controllers and either starts the timer or freezes time behind a
 * free-ride settings screen or a controls tutorial. Each frame, Update takes one of two paths on
 * ApplicationController.isPreferences: the ordinary path runs the time-attack countdown, the
 * slow-motion budget and high-speed tracking, and the preferences path checks the pass condition
 * of the selected PassType and saves unlock progress to PlayerPrefs. Run state lives in static
 * fields shared with other controllers, and resetProperties and playAgain clear it for a restart.
 * Crashes, time-outs and passes all go through prepareFinalValues and then displayGameOver.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
	#region " Properties "
	/// <summary>
	/// Plain wrapper over the public static _gameStatus, so writes through either one run no extra
	/// logic.
	/// </summary>
	public static GameStatus gameStatus {
		get {
			return _gameStatus;
		}
		set {
			_gameStatus = value;
		}
	}
	/// <summary>
	/// Looked up lazily with FindObjectOfType while the cached reference is null; Unity's
	/// overloaded null check makes a destroyed controller count as null, so it is looked up again
	/// after a scene reload.
	/// </summary>
	public static GameController instance {
		get {
			if (_instance == null) {
				_instance = (GameController)FindObjectOfType (typeof(GameController));
			}
			return _instance;
		}
	}
	#endregion Properties
	#region " Delegates "
	/// <summary>
	/// Parameterless signatures for the static events declared under Fields.
	/// </summary>
	public delegate void extraTimeEndedHandler ();

	public delegate void extraTimeStartedHandler ();

	public delegate void gamePausedHandler ();

	public delegate void gameRestartedHandler ();

	public delegate void gameResumedHandler ();

	public delegate void gameStartedHandler ();
	#endregion Delegate Functions
	#region " Fields "
	public CarController carController;
	public InGameController inGameController;
	public GameOverController gameOverController;
	public LevelController levelController;
	public TrafficController trafficController;
	public CameraController cameraController;
	public SoundController soundController;
	public ExtraTimeController extraTimeController;

	/// <summary>
	/// Static events, so subscribers need no reference to the instance; screenTimerEnded raises
	/// gameStarted and gameResumed, playAgain raises gameRestarted and pauseButtonClicked raises
	/// gamePaused.
	/// </summary>
	public static event GameController.gameStartedHandler gameStarted;

	public static event GameController.gameRestartedHandler gameRestarted;

	public static event GameController.extraTimeEndedHandler extraTimeEnded;

	public static event GameController.extraTimeStartedHandler extraTimeStarted;

	public static event GameController.gamePausedHandler gamePaused;

	public static event GameController.gameResumedHandler gameResumed;

	/// <summary>
	/// Starts as INGAME but Start sets it to STARTING; screenTimerEnded moves it back to INGAME.
	/// </summary>
	public static GameStatus _gameStatus = GameStatus.INGAME;

	/// <summary>
	/// Incremented on every playerMadeCrash; resetProperties does not clear it.
	/// </summary>
	public static int crashCount;

	/// <summary>
	/// Stays -1 until freeModeSettingsCompleted stores the speed and density picked on the settings
	/// screen.
	/// </summary>
	public float freeModeDensity = -1f;

	public float freeModeSpeed = -1f;

	private ParticleSystem crashParticle;

	private GameObject crashParticleGO;

	/// <summary>
	/// Grows by deltaTime while the car holds speed 100 or more in a non-free-ride INGAME frame and
	/// drops to 0 as soon as it falls below.
	/// </summary>
	public static float currentHighSpeedDuration;

	public static float currentOppositeLaneDuration;

	private const float nearPassMaximumDuration = 4f;

	/// <summary>
	/// Base points per near pass, multiplied by scoreMultiplier; the same constant is also the
	/// speed threshold for the high-speed tutorial and for currentHighSpeedDuration.
	/// </summary>
	private const float nearPassScore = 100f;

	/// <summary>
	/// Set to CRASHED on a crash and on every game end; resetProperties puts it back to NORMAL.
	/// </summary>
	public static CarStatus carStatus = CarStatus.NORMAL;

	private static float finalDistance;

	/// <summary>
	/// Toggled by extraTimeRoadStarted and extraTimeRoadEnded; while true the ordinary time-attack
	/// countdown grows with speed, and the preferences countdowns hold still.
	/// </summary>
	public static bool isInExtraTime;

	private static int finalNearPassCount;

	public static float finalScore;
	[HideInInspector]
	public static float
		finalWrongLaneDuration;

	private static GameController _instance;

	public static bool isSlowMotionActive;

	/// <summary>
	/// Highest multiplier reached during the run, kept after scoreMultiplier falls back to 1.
	/// </summary>
	public static int maxScoreMultiplier = 1;

	public static float
		finalHighspeedDuration;

	public static float score;

	/// <summary>
	/// Slow-motion budget in scaled seconds; it drains while slow motion is active and refills
	/// slowly when it is off.
	/// </summary>
	public static float slowmotionTimeLeft = 1.5f;

	public static float slowmotionTotalTime = 1.5f;

	private TaskAfterSignIn taskAfterSignIn;

	/// <summary>
	/// Copied from ApplicationController.leftTime in Start and used to refill timeAttackLeftTime on
	/// restart and when a timed run starts.
	/// </summary>
	public static float timeAttackDuration;

	public static float timeAttackStartTime;

	public GameObject point;

	/// <summary>
	/// Time.time of the latest near pass; the multiplier falls back to 1 once 4 seconds pass
	/// without another one.
	/// </summary>
	public static float lastNearPassTime;

	public static float
		timeAttackTotalDuration;

	public static bool willDisplayTutorialForSlowMotion;

	public static float timeAttackLeftTime;

	public static float timeAttackLeftDistances;

	public static bool willDisplayTutorialForHighSpeed;

	public static int scoreMultiplier = 1;

	/// <summary>
	/// Index into ApplicationController.everyParts of the checkpoint interval the car has reached
	/// in ArriveInTime; playAgain and Start reset it to 0.
	/// </summary>
	private static int lastRecord = 0;

	/// <summary>
	/// True when the run ended by meeting the pass condition and false on a time-out; the game-over
	/// coroutine copies it into GameOverController.finish.
	/// </summary>
	private bool havePassLevel;

	#endregion Fields
	#region " Methods "
	/// <summary>
	/// Whatever task was pending after sign-in, it is reset to NONE.
	/// </summary>
	private void authenticationSucceeded(string userId)
	{
		if (this.taskAfterSignIn == TaskAfterSignIn.DISPLAYLEADERBOARDS) {
		
		}
		this.taskAfterSignIn = TaskAfterSignIn.NONE;
	}

	/// <summary>
	/// Caches the scene singletons before any Start runs; levelController and carController are set
	/// later in Start, which also replaces trafficController with the component from the
	/// instantiated traffic prefab.
	/// </summary>
	private void Awake ()
	{
		this.inGameController = InGameController.instance;
		this.gameOverController = GameOverController.instance;
		this.trafficController = TrafficController.instance;
		this.cameraController = CameraController.instance;
		this.soundController = SoundController.instance;
		this.extraTimeController = ExtraTimeController.instance;
		MenuController.menuState = MenuState.INGAME;
	}

	/// <summary>
	/// Called once the car is ready; the branches decide what holds the run back. In free ride,
	/// time is frozen and traffic stays disabled until freeModeSettingsCompleted. With button
	/// controls and the controls tutorial pending, time is frozen until tutorialEnded. Otherwise
	/// traffic and the timer start right away.
	/// </summary>
	public void carReady ()
	{
		this.inGameController.enabled = true;
		this.levelController.enabled = true;
		this.cameraController.enabled = true;
		this.gameOverController.enabled = true;
		this.soundController.enabled = true;
		this.extraTimeController.enabled = true;
		LoadingController.hide ();
		if (ApplicationController.gameType == GameType.FREE_RIDE) {
			Time.timeScale = 0f;
			if (!ApplicationController.isPreferences) {
				FreeModeSettingsController.display ();
			} else {
				FreeModeSettingsController.instance.hide ();		
			}
				
		} else if (InputController.instance.controlMode == ControlMode.BUTTONS && DataController.instance.shouldDisplayTutorialForControls) {
			Time.timeScale = 0f;
			TutorialController.displayControls ();
		} else {
			this.trafficController.enabled = true;
			InGameController.instance.startTimer ();
		}
		// These only arm the tutorials; the Update methods show them once the car passes speed 100
		// or 120.
		if (DataController.instance.shouldDisplayTutorialForHighSpeed) {
			willDisplayTutorialForHighSpeed = true;
		}
		if (DataController.instance.shouldDisplayTutorialForSlowMotion) {
			willDisplayTutorialForSlowMotion = true;
		}
	}

	/// <summary>
	/// Waits on realtimeSinceStartup, which ignores Time.timeScale, so the 0.3-second delay still
	/// ends when time is frozen or slowed.
	/// </summary>
	IEnumerator UpdateCoutine(){
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + 0.3f)
			yield return null;
		inGameController.hideUI();
		RestBrkenGlass ();
		GameOverController.finish = havePassLevel;
		this.gameOverController.displayGameOverScreen ();

		RiseSdk.Instance.ShowAd ("passlevel");
		RiseSdk.Instance.CloseBanner ();
	}
	/// <summary>
	/// Hides both broken-glass overlays so they do not stay on screen behind the game-over screen.
	/// </summary>
	public void RestBrkenGlass(){
		inGameController.brokenGlassLeftGO.SetActive (false);
		inGameController.brokenGlassRightGO.SetActive (false);
	}

	/// <summary>
	/// Stopping the coroutine by name before starting it keeps only one pending game-over sequence
	/// if this is reached twice, for example through both a time-out and a delayed crash Invoke.
	/// </summary>
	private void displayGameOver ()
	{
		gameStatus = GameStatus.GAMEOVER;
		InGameController.stopTimeAttackTimerAnimation();
		StopCoroutine ("UpdateCoutine");
		StartCoroutine ("UpdateCoutine");
	}

	/// <summary>
	/// The flag is cleared before the event fires so subscribers already see the new state; the
	/// null check covers the case of no subscribers.
	/// </summary>
	public static void extraTimeRoadEnded ()
	{
		isInExtraTime = false;
		if (extraTimeEnded != null) {
			extraTimeEnded ();
		}
	}

	public static void extraTimeRoadStarted ()
	{
		isInExtraTime = true;
		if (extraTimeStarted != null) {
			extraTimeStarted ();
		}
	}

	/// <summary>
	/// Density is scaled to a traffic cap: density 0.3 gives RoundToInt(4.2) = 4 AI cars and
	/// density 1 gives 14. If the screen was opened from the pause menu by restartButtonClicked,
	/// the status is still PAUSED and the run restarts; otherwise the first run's timer starts.
	/// </summary>
	public void freeModeSettingsCompleted (float speed, float density)
	{
		Time.timeScale = 1f;
		this.freeModeSpeed = speed;
		this.freeModeDensity = density;
		this.trafficController.maxAICount = Mathf.RoundToInt (instance.freeModeDensity * 14f);
		this.trafficController.enabled = true;
		if (gameStatus == GameStatus.PAUSED) {
			gameStatus = GameStatus.STARTING;
			playAgain ();
		} else {
			InGameController.instance.startTimer ();
		}
	}

	public static float getFinalDistance ()
	{
		return finalDistance;
	}

	/// <summary>
	/// The cast truncates toward zero: finalDistance 1.259 gives 125.9, so 125 coins.
	/// </summary>
	public static int getFinalDistanceCoins ()
	{
		return (int)(finalDistance * 100f);
	}

	/// <summary>
	/// Formatted with one decimal, so 12.37 shows as "12.4".
	/// </summary>
	public static string getFinalHighSpeed ()
	{
		return finalHighspeedDuration.ToString ("0.0");
	}

	/// <summary>
	/// Ten coins per unit of high-speed duration, truncated: 12.37 gives 123.
	/// </summary>
	public static int getFinalHighSpeedCoins ()
	{
		return (int)(finalHighspeedDuration * 10f);
	}

	public static int getFinalNearPass ()
	{
		return finalNearPassCount;
	}

	/// <summary>
	/// Twenty coins per near pass: 7 passes give 140.
	/// </summary>
	public static int getFinalNearPassCoins ()
	{
		return (int)(finalNearPassCount * 20f);
	}

	public static float getFinalScore ()
	{
		return finalScore;
	}

	/// <summary>
	/// One coin per 100 points, truncated: 2550 points give 25.
	/// </summary>
	public static int getFinalScoreCoins ()
	{
		return (int)(finalScore * 0.01f);
	}

	/// <summary>
	/// Sum of the five coin parts, each already truncated on its own, so it can be lower than
	/// truncating the combined value.
	/// </summary>
	public static int getFinalTotalCoins ()
	{
		return getFinalScoreCoins () + getFinalDistanceCoins () + getFinalNearPassCoins () + getFinalHighSpeedCoins () + getFinalWrongLaneCoins ();
	}

	public static string getFinalWrongLane ()
	{
		return finalWrongLaneDuration.ToString ("0.0");
	}

	/// <summary>
	/// Four coins per unit of wrong-lane duration, truncated: 3.3 gives 13.
	/// </summary>
	public static int getFinalWrongLaneCoins ()
	{
		return (int)(finalWrongLaneDuration * 4f);
	}

	/// <summary>
	/// Fraction of the 4-second multiplier window still left, and 1 when no multiplier is active.
	/// Example: last pass at 10 s, now 11 s, gives (4 + 10 - 11) / 4 = 0.75.
	/// </summary>
	public static float getScoreMultiplierTimeLeftPercent ()
	{
		if (scoreMultiplier == 1) {
			return 1f;
		}
		return (4f + lastNearPassTime - Time.time) / 4f;
	}

	/// <summary>
	/// Rounded to whole seconds for display: 9.6 shows as "10".
	/// </summary>
	public static string getTimeLeft ()
	{
		return Mathf.RoundToInt (timeAttackLeftTime).ToString ();
	}

	private void highScoresClicked ()
	{

	}

	public void highSpeedTutorialEnded ()
	{
		InGameController.instance.startTimer ();
	}

	/// <summary>
	/// timeScale is global and survives the scene load, and so do static fields, so both are reset
	/// before "mainmenu" is loaded.
	/// </summary>
	private void homeButtonClicked ()
	{
		Time.timeScale = 1f;
		LoadingController.display ();
		resetProperties ();
		Application.LoadLevel ("mainmenu");
	}

	public static bool islevelClick;

	/// <summary>
	/// Marks the preferences flow and the level click for the menu scene, then leaves the same way
	/// as the home button.
	/// </summary>
	public void levelButtonClick(){
		ApplicationController.isPreferences = true;
		islevelClick = true;
		homeButtonClicked ();
	}


	/// <summary>
	/// Puts back fixedDeltaTime to 0.02 and removes every handler added in OnEnable. Removing a new
	/// delegate instance works because delegate equality compares target and method, so this list
	/// must match OnEnable's exactly, or the static events keep calling a destroyed controller.
	/// </summary>
	private void OnDisable ()
	{
		Time.fixedDeltaTime = 0.02f;
		InputController.slowmotionPressed -= new InputController.slowmotionPressedHandler (slowmotionPressed);
		InputController.pausePressed -= new InputController.pausePressedHandler (pauseButtonClicked);
		InputController.resumePressed -= new InputController.resumePressedHandler (resumeButtonClicked);
		InputController.settingsPressed -= new InputController.settingsPressedHandler (settingsButtonClicked);
		InputController.restartPressed -= new InputController.restartPressedHandler (restartButtonClicked);
		InputController.homePressed -= new InputController.homePressedHandler (homeButtonClicked);
		InputController.highScoresPressed -= new InputController.highScoresPressedHandler (highScoresClicked);
		InGameController.screenTimerEnded -= new InGameController.screenTimerEndedHandler (screenTimerEnded);
		TutorialController.tutorialEnded -= new TutorialController.tutorialEndedDelegate (tutorialEnded);
		TutorialController.slowMotionTutorialEnded -= new TutorialController.slowMotionTutorialEndedDelegate (slowMotionTutorialEnded);
		TutorialController.highSpeedTutorialEnded -= new TutorialController.highSpeedTutorialEndedDelegate (highSpeedTutorialEnded);
	}

	/// <summary>
	/// Sets fixedDeltaTime to 10 while enabled, and OnDisable restores 0.02.
	/// </summary>
	private void OnEnable ()
	{
		Time.fixedDeltaTime = 10f;
		InputController.slowmotionPressed += new InputController.slowmotionPressedHandler (slowmotionPressed);
		InputController.pausePressed += new InputController.pausePressedHandler (pauseButtonClicked);
		InputController.resumePressed += new InputController.resumePressedHandler (resumeButtonClicked);
		InputController.settingsPressed += new InputController.settingsPressedHandler (settingsButtonClicked);
		InputController.restartPressed += new InputController.restartPressedHandler (restartButtonClicked);
		InputController.homePressed += new InputController.homePressedHandler (homeButtonClicked);
		InputController.highScoresPressed += new InputController.highScoresPressedHandler (highScoresClicked);
		InGameController.screenTimerEnded += new InGameController.screenTimerEndedHandler (screenTimerEnded);
		TutorialController.tutorialEnded += new TutorialController.tutorialEndedDelegate (tutorialEnded);
		TutorialController.slowMotionTutorialEnded += new TutorialController.slowMotionTutorialEndedDelegate (slowMotionTutorialEnded);
		TutorialController.highSpeedTutorialEnded += new TutorialController.highSpeedTutorialEndedDelegate (highSpeedTutorialEnded);
	}

	/// <summary>
	/// Final values are taken first so finalDistance and finalScore match the moment of pausing.
	/// The second timeScale assignment freezes time again in case a gamePaused subscriber changed
	/// it.
	/// </summary>
	public void pauseButtonClicked ()
	{
		prepareFinalValues ();
		Time.timeScale = 0f;
		gameStatus = GameStatus.PAUSED;
		PauseController.instance.display ();
		if (gamePaused != null) {
			gamePaused ();
		}
		Time.timeScale = 0f;
	}

	/// <summary>
	/// Static, so every controller is reached through instance. The static run state is cleared
	/// first, then each controller resets its own part, and lastRecord restarts the checkpoint
	/// scan.
	/// </summary>
	public static void playAgain ()
	{
		resetProperties ();
		instance.carController.resetCar ();
		instance.inGameController.displayUI ();
		instance.levelController.resetLevel ();
		instance.cameraController.resetCamera ();
		instance.extraTimeController.resetExtraTimes ();
		instance.trafficController.resetTraffic ();
		lastRecord = 0;
		// Timed modes get a full countdown again, measured from the restart moment.
		if (ApplicationController.gameType == GameType.TIME_ATTACK || ApplicationController.isPreferences) {
			timeAttackLeftTime = timeAttackDuration;
			timeAttackStartTime = Time.time;
		}

		// The Countdown coroutine on InGameController is restarted only inside this branch, that
		// is, only when gameRestarted has subscribers.
		if (gameRestarted != null) {
			gameRestarted ();
			InGameController.instance.StopCoroutine ("Countdown");
			InGameController.instance.StartCoroutine ("Countdown");
		}
		InGameController.instance.startTimer ();
		Time.timeScale = 1f;
		if (Time.timeScale == 1f && PauseController.instance.container.activeSelf) {
			PauseController.instance.hide ();
		}
	
	}

	/// <summary>
	/// The particle is moved to the hit point and then parented to the car with worldPositionStays
	/// true, so it keeps that spot and then moves with the car. Stop(true) before Play(true)
	/// restarts it and its children even if the last burst is still playing.
	/// </summary>
	public void playCrashParticleAtPos (Vector3 position)
	{
		this.crashParticleGO.transform.position = position;
		this.crashParticle.transform.SetParent (this.carController.transform, true);
		this.crashParticle.Stop (true);
		this.crashParticle.Play (true);
	}

	/// <summary>
	/// Slow motion is switched off first so timeScale is back to 1 before the 1-second Invokes,
	/// which run on scaled time. An extra life is used up to realign the car; free ride always
	/// realigns. Otherwise final values are taken right away and game over follows 1 second later.
	/// </summary>
	public void playerMadeCrash ()
	{
		if (isSlowMotionActive) {
			slowmotionPressed ();
		}
		carStatus = CarStatus.CRASHED;
		crashCount++;
		if (this.carController.hasExtraLife || ApplicationController.gameType == GameType.FREE_RIDE) {
			this.carController.hasExtraLife = false;
			this.carController.Invoke ("realignCar", 1f);
		} else {
			this.carController.Invoke ("stopCar", 1f);
			prepareFinalValues ();
			base.Invoke ("displayGameOver", 1f);
		}
	}

	/// <summary>
	/// Points use the multiplier before the increment: three passes within 4 seconds of each other
	/// earn 100, 200 and 300, so score rises by 600 and the multiplier ends at 4.
	/// </summary>
	public static void playerMadeNearPass (int laneIndex)
	{
		lastNearPassTime = Time.time;
		InGameController.instance.playNearMissAnimation (laneIndex, (int)(nearPassScore * scoreMultiplier));
		score += nearPassScore * scoreMultiplier;
		scoreMultiplier++;
		maxScoreMultiplier = Mathf.Max (maxScoreMultiplier, scoreMultiplier);
		finalNearPassCount++;
	}

	/// <summary>
	/// Same scoring as the lane overload; only the value passed to the animation differs.
	/// </summary>
	public static void playerMadeNearPass (float direction)
	{
		lastNearPassTime = Time.time;
		InGameController.instance.playNearMissAnimation (direction, (int)(nearPassScore * scoreMultiplier));
		score += nearPassScore * scoreMultiplier;
		scoreMultiplier++;
		maxScoreMultiplier = Mathf.Max (maxScoreMultiplier, scoreMultiplier);
		finalNearPassCount++;
	}

	/// <summary>
	/// Position along z, scaled down by 3600 and by the car's combined speed factor: z 7200 with
	/// speedFactor + addGas_Factor = 2 gives 1.0. This is float division, so a zero sum gives
	/// infinity instead of throwing.
	/// </summary>
	private void prepareFinalValues ()
	{
		finalDistance = this.carController.transform.position.z / 3600f / (this.carController.speedFactor + this.carController.addGas_Factor);
		finalScore = score;
	}

	/// <summary>
	/// Static, so it can run from the home button before the scene changes. It does not touch
	/// crashCount, currentHighSpeedDuration or the timeAttack fields; playAgain refills those where
	/// the mode needs them.
	/// </summary>
	public static void resetProperties ()
	{
		gameStatus = GameStatus.STARTING;
		InputController.isGasPressed = false;
		InputController.isBrakePressed = false;
		carStatus = CarStatus.NORMAL;
		score = 0f;
		finalNearPassCount = 0;
		finalHighspeedDuration = 0f;
		currentOppositeLaneDuration = 0f;
		finalWrongLaneDuration = 0f;
		slowmotionTimeLeft = 1.5f;
		slowmotionTotalTime = 1.5f;
		isSlowMotionActive = false;
		scoreMultiplier = 1;
		maxScoreMultiplier = 1;
		lastNearPassTime = 0f;
		CarController.instance.addGas_Value = 0f;
		InGameController.stopTimeAttackTimerAnimation ();
	}

	/// <summary>
	/// In preferences mode, the goal UI for the current pass type is hidden first. When paused,
	/// free ride reopens the settings screen and the restart happens later in
	/// freeModeSettingsCompleted, because the status is still PAUSED. Other modes ask for
	/// confirmation. When not paused, that is from the game-over screen, the run restarts at once.
	/// </summary>
	private void restartButtonClicked ()
	{
		if (ApplicationController.isPreferences) {
			if (ApplicationController.passType == PassType.ArriveInTime) {
				InGameController.instance.carProcress.SetActive (false);
			} else {
				InGameController.instance.modeLabel.SetActive (false);
				InGameController.instance.detailLabel.SetActive (false);
			}
		}
		if (gameStatus == GameStatus.PAUSED) {
			if (ApplicationController.gameType == GameType.FREE_RIDE) {
				PauseController.instance.hide ();
				if (!ApplicationController.isPreferences) {
					FreeModeSettingsController.display ();
				} else {
					FreeModeSettingsController.instance.hide ();		
				}
			} else {
				PopupController.display (ScriptLocalization.pleaseconfirm, ScriptLocalization.areyousuretorestart);
				PopupController.addButton (ScriptLocalization.cancel, null, PopupButtonColor.GRAY);
				// The banner is shown again after the restart unless steering-wheel controls are
				// in use.
				PopupController.addButton (ScriptLocalization.yes, delegate() {
					PauseController.instance.hide ();
					gameStatus = GameStatus.STARTING;
					playAgain ();
					if (InputController.instance.controlMode != ControlMode.STEERING_WHEEL)
						RiseSdk.Instance.ShowBanner (4);
				}, PopupButtonColor.YELLOW);
			}
		} else {
			gameOverController.hideGameOverScreen ();
			gameStatus = GameStatus.STARTING;
			playAgain ();
		}
	}

	/// <summary>
	/// The camera keeps its x and y but snaps to 0.5 units behind the car. The status stays PAUSED,
	/// so the later screenTimerEnded raises gameResumed instead of gameStarted.
	/// </summary>
	public void resumeButtonClicked ()
	{
		CameraController.instance.transform.position = new Vector3 (CameraController.instance.transform.position.x, CameraController.instance.transform.position.y, this.carController.transform.position.z - .5f);
		InGameController.instance.startTimer ();
		PauseController.instance.hide ();
	}

	/// <summary>
	/// Unfreezes time and, depending on the state, either raises gameResumed after a pause or
	/// starts a timed run's countdown from now and raises gameStarted. In all cases the status ends
	/// as INGAME.
	/// </summary>
	public void screenTimerEnded ()
	{
		Time.timeScale = 1f;
		if (gameStatus == GameStatus.PAUSED) {
			if (gameResumed != null) {
				gameResumed ();
			}
		} else if (ApplicationController.gameType == GameType.TIME_ATTACK || ApplicationController.isPreferences) {
			timeAttackStartTime = Time.time;
			timeAttackLeftTime = timeAttackDuration;
			if (gameStarted != null) {
				gameStarted ();
			}
		}
		gameStatus = GameStatus.INGAME;
	}

	private void settingsButtonClicked ()
	{
		SettingsController.display ();
	}

	/// <summary>
	/// Toggles slow motion. It is called by the input event, by a crash, and by the ordinary Update
	/// path when the budget runs out. At a quarter timeScale the strafe speed is five times the
	/// upgraded handling, so handling 2 gives 10 while slowed and 2 after.
	/// </summary>
	private void slowmotionPressed ()
	{
		isSlowMotionActive = !isSlowMotionActive;
		if (isSlowMotionActive) {
			Time.timeScale = .25f;
			this.carController.currentStrafeSpeed = this.carController.cachedCarData.upgradedHandling * 5f;
			this.soundController.slowDownAudio ();
		} else {
			Time.timeScale = 1f;
			this.carController.currentStrafeSpeed = this.carController.cachedCarData.upgradedHandling;
			this.soundController.endSlowDownAudio ();
		}
	}

	public void slowMotionTutorialEnded ()
	{
		InGameController.instance.startTimer ();
	}

	/// <summary>
	/// The order matters: the car must be instantiated before its speedFactor places the checkpoint
	/// markers. The starting countdown and distance are taken from ApplicationController only when
	/// both leftTime and leftDistance are positive.
	/// </summary>
	private void Start ()
	{
		lastRecord = 0;	
		timeAttackDuration = ApplicationController.leftTime;	
		if (ApplicationController.leftTime > 0 && ApplicationController.leftDistance > 0) {
			timeAttackLeftTime = ApplicationController.leftTime;
			timeAttackLeftDistances = ApplicationController.leftDistance;
		}
		this.crashParticleGO = Instantiate (Resources.Load ("Particles/crashParticle") as GameObject);
		this.crashParticle = this.crashParticleGO.GetComponent<ParticleSystem> ();
		gameStatus = GameStatus.STARTING;
		string themePath;
		// Quality level 0 loads the theme prefab with the "Low" suffix.
		if (DataController.instance.qualityLevel > 0) {
			themePath = "Theme/" + ApplicationController.selectedLevel;
		} else {
			themePath = "Theme/" + ApplicationController.selectedLevel + "Low";
		}
		levelController = Instantiate (Resources.Load (themePath) as GameObject).GetComponent<LevelController> ();
		string trafficPath;
		if (DataController.instance.qualityLevel > 0)
		{
			trafficPath = "General/TrafficControllerLow";
		}
		else
		{
			trafficPath = "General/TrafficControllerLow";
		}
		trafficController = Instantiate (Resources.Load (trafficPath) as GameObject).GetComponent<TrafficController> ();
		// The car prefab is picked by the current car index and placed at the origin, which the
		// distance formulas measure from.
		GameObject car=Instantiate (CarSelect.Instance.CarPrefabMainView [ApplicationController.curentcarindex]);
		carController = car.GetComponent<CarController> ();
		car.transform.position = Vector3.zero;
		if (DataController.instance.qualityLevel == 0) {
			Destroy (PlateRenderer.instance.gameObject);
		}
		// Models flagged as whole models keep their prefab look; the others get the saved color,
		// decal, tires and plate.
		if(!carController.carData.iswholemodel){
			carController.setColor (this.carController.carData.lastSelectedColor);
			carController.setDecal (this.carController.carData.lastSelectedDecal);
			carController.setTires (this.carController.carData.lowPolyTires);
			carController.setPlate (this.carController.plate);
		}
				
		// One "Starting" marker is placed per checkpoint at z = part × 3.6 × speedFactor − 150;
		// part 500 with speedFactor 1 gives z 1650. One fewer clone of point is added under
		// point's parent.
		if (ApplicationController.isPreferences && ApplicationController.everyParts != null) {
			GameObject startingPrefab = Resources.Load<GameObject> ("Starting");

			for (int j = 0; j < ApplicationController.everyParts.Length; j++) {
				GameObject marker = Instantiate (startingPrefab);
				marker.transform.position = new Vector3 (marker.transform.position.x, marker.transform.position.y, ApplicationController.everyParts [j] * 3.6f * this.carController.speedFactor - 150f);
			}
			for (int i = 0; i < ApplicationController.everyParts.Length-1; i++) {
				GameObject node = Instantiate (point, point.transform.position, point.transform.rotation);
				node.transform.parent = point.transform.parent.transform;
				node.transform.localScale = new Vector3 (1f, 1f, 1f);
			}
		}
		// Extra-time roads exist only in time attack, so the extra-time controller is switched off
		// in every other mode.
		if (ApplicationController.gameType != GameType.TIME_ATTACK) {
			ExtraTimeController.instance.gameObject.SetActive (false);
		}
		Shader.WarmupAllShaders ();
	}

	/// <summary>
	/// Ends the controls tutorial held back by carReady by unfreezing time, enabling traffic and
	/// starting the timer.
	/// </summary>
	public void tutorialEnded ()
	{
		Time.timeScale = 1f;
		this.trafficController.enabled = true;
		InGameController.instance.startTimer ();
	}

	/// <summary>
	/// The preferences flag chooses between the custom pass-condition rules and the ordinary game
	/// modes each frame.
	/// </summary>
	private void Update ()
	{
		if (!ApplicationController.isPreferences) {
			otherModesForUpdate ();
		} else {
			prefencesModesForUpdate ();
		}
	}

	private void otherModesForUpdate ()
	{
		// The countdown runs only during live play, not in STARTING or GAMEOVER.
		if (ApplicationController.gameType == GameType.TIME_ATTACK && gameStatus != GameStatus.GAMEOVER && gameStatus != GameStatus.STARTING) {
			if (timeAttackLeftTime <= 0f) {
				this.soundController.fadeOutCarEngineVolume ();
				timeAttackTotalDuration = Time.time - timeAttackStartTime;
				prepareFinalValues ();
				carStatus = CarStatus.CRASHED;
				displayGameOver ();
			} else {
				if (isInExtraTime) {
					// Extra time refills the clock in proportion to speed: speed 100 with a 0.02 s
					// frame adds 0.02 × 100 / 25 = 0.08 s.
					timeAttackLeftTime = timeAttackLeftTime + Time.deltaTime * CarController.instance.currentSpeed / 25f;
				} else {
					timeAttackLeftTime -= Time.deltaTime;
				}
				// The warning animation starts below 11 seconds and stops above 11; at exactly 11
				// it is left as it is, and the null check on the enumerator keeps it from starting
				// twice.
				if (timeAttackLeftTime < 11f && InGameController.timeAttackTimerAnimationEnumerator == null) {
					InGameController.startTimeAttackTimerAnimation ();
				} else if (timeAttackLeftTime > 11f && InGameController.timeAttackTimerAnimationEnumerator != null) {
					InGameController.stopTimeAttackTimerAnimation ();
				}
			}
		}
		// The near-pass chain breaks once 4 seconds pass with no new near pass.
		if (scoreMultiplier > 1 && 4f + lastNearPassTime < Time.time) {
			scoreMultiplier = 1;
		}
		// The budget drains on scaled time and ends slow motion at zero. The refill adds the
		// smaller of the total and deltaTime × 0.05, so a 0.02 s frame adds 0.001, and an empty
		// 1.5 s budget takes about 30 s of play at that frame time to fill.
		if (isSlowMotionActive) {
			slowmotionTimeLeft -= Time.deltaTime;
			if (slowmotionTimeLeft <= 0f) {
				slowmotionPressed ();
			}
		} else if (slowmotionTimeLeft < slowmotionTotalTime) {
			slowmotionTimeLeft += Mathf.Min (slowmotionTotalTime, Time.deltaTime * 0.05f);
		}
		// Each tutorial is shown once, because its flag is cleared before time freezes and the
		// tutorial is displayed.
		if (willDisplayTutorialForHighSpeed && CarController.instance.currentSpeed > nearPassScore) {
			willDisplayTutorialForHighSpeed = false;
			Time.timeScale = 0f;
			TutorialController.displayHighSpeed ();
		}

		if (willDisplayTutorialForSlowMotion && CarController.instance.currentSpeed > 120) {
			willDisplayTutorialForSlowMotion = false;
			Time.timeScale = 0f;
			TutorialController.displaySlowMotion ();
		}
		if (ApplicationController.gameType != GameType.FREE_RIDE && gameStatus == GameStatus.INGAME) {
			if (this.carController.currentSpeed >= nearPassScore) {
				currentHighSpeedDuration += Time.deltaTime;
			} else {
				currentHighSpeedDuration = 0f;
			}
		}
	}

	/// <summary>
	/// Each PassType has a failure test on the countdown and a success test of its own. Both end
	/// the run the same way and refill the countdown or distance for the next attempt. On success,
	/// progress is saved only when lockNum + 1 equals customPassInt: lockNum 2 and customPassInt 3
	/// store 3 and set firstUp; replaying level 2 gives 3 &gt; 2 and clears firstUp; a lower
	/// lockNum + 1 leaves both alone.
	/// </summary>
	private void prefencesModesForUpdate ()
	{
		switch(ApplicationController.passType){
		case PassType.ArriveInTime:
			
			if (gameStatus != GameStatus.GAMEOVER && gameStatus != GameStatus.STARTING) {
				if (timeAttackLeftTime <= 0f) {
					havePassLevel = false;
					this.soundController.fadeOutCarEngineVolume ();
					this.soundController.audioCarEngine.volume = 0;
					timeAttackTotalDuration = Time.time - timeAttackStartTime;
					prepareFinalValues ();
					carStatus = CarStatus.CRASHED;
					displayGameOver ();
					timeAttackLeftTime = ApplicationController.leftTime;
				} else if ((this.carController.transform.position.z + 140) / 3600 * 1000 / this.carController.speedFactor >= timeAttackLeftDistances) {
					havePassLevel = true;
					gameStatus = GameStatus.GAMEOVER;
					this.soundController.fadeOutCarEngineVolume ();
					this.soundController.audioCarEngine.volume = 0;
					timeAttackTotalDuration = Time.time - timeAttackStartTime;
					prepareFinalValues ();
					carStatus = CarStatus.CRASHED;
					displayGameOver ();
					timeAttackLeftTime = ApplicationController.leftTime;
					int lockNum = PlayerPrefs.GetInt ("lockNum", 0);
					int customPassInt = PlayerPrefs.GetInt ("customPassInt", 1);
					if (lockNum + 1 >= customPassInt) {
						if (lockNum + 1 > customPassInt) {
							GameOverController.firstUp = false;
						} else {
							lockNum++;
							GameOverController.firstUp = true;
							PlayerPrefs.SetInt ("lockNum", lockNum);
						}
					}
				} else {
					// Stays at or below length − 2 so lastRecord + 1 is a valid index. The car's
					// measured position is tested against the half-open interval from part[k] to
					// part[k+1], each shifted back by 150 / (3.6 × speedFactor). Reaching it adds
					// rewardTime once and moves on to the next interval; with speedFactor 1 the
					// shift is about 41.67.
					if (lastRecord <= (ApplicationController.everyParts.Length - 2)) {
						if (this.carController.transform.position.z / 3600 * 1000 / (this.carController.speedFactor + this.carController.addGas_Factor) >= ApplicationController.everyParts [lastRecord] - 150 / (3.6f * this.carController.speedFactor)) {
							if (this.carController.transform.position.z / 3600 * 1000 / (this.carController.speedFactor + this.carController.addGas_Factor) < ApplicationController.everyParts [lastRecord + 1] - 150 / (3.6f * this.carController.speedFactor)) {
								lastRecord++;
								timeAttackLeftTime += ApplicationController.rewardTime;
							}
						}
					}
					// During extra time the countdown holds still.
					if (isInExtraTime) {

					} else {
						timeAttackLeftTime -= Time.deltaTime;
					}
					if (timeAttackLeftTime < 11f && InGameController.timeAttackTimerAnimationEnumerator == null) {
						InGameController.startTimeAttackTimerAnimation ();
					} else if (timeAttackLeftTime > 11f && InGameController.timeAttackTimerAnimationEnumerator != null) {
						InGameController.stopTimeAttackTimerAnimation ();
					}
				}
			}
			break;
		case PassType.ContinuousOverTaking:
			if (gameStatus != GameStatus.GAMEOVER && gameStatus != GameStatus.STARTING) {
				if (timeAttackLeftTime <= 0f) {
					havePassLevel = false;
					this.soundController.fadeOutCarEngineVolume ();
					this.soundController.audioCarEngine.volume = 0;
					timeAttackTotalDuration = Time.time - timeAttackStartTime;
					prepareFinalValues ();
					carStatus = CarStatus.CRASHED;
					displayGameOver ();
					timeAttackLeftTime = ApplicationController.leftTime;
				} else if (scoreMultiplier > ApplicationController.continueOverTake) {
					havePassLevel = true;
					this.soundController.fadeOutCarEngineVolume ();
					this.soundController.audioCarEngine.volume = 0;
					timeAttackTotalDuration = Time.time - timeAttackStartTime;
					prepareFinalValues ();
					carStatus = CarStatus.CRASHED;
					displayGameOver ();
					timeAttackLeftTime = ApplicationController.leftTime;
					int lockNum = PlayerPrefs.GetInt ("lockNum", 0);
					int customPassInt = PlayerPrefs.GetInt ("customPassInt", 1);
					if (lockNum + 1 >= customPassInt) {
						if (lockNum + 1 > customPassInt) {
							GameOverController.firstUp = false;
						} else {
							lockNum++;
							GameOverController.firstUp = true;
							PlayerPrefs.SetInt ("lockNum", lockNum);
						}
					}
				} else {
					if (isInExtraTime) {
						
					} else {
						timeAttackLeftTime -= Time.deltaTime;
					}
					if (timeAttackLeftTime < 11f && InGameController.timeAttackTimerAnimationEnumerator == null) {
						InGameController.startTimeAttackTimerAnimation ();
					} else if (timeAttackLeftTime > 11f && InGameController.timeAttackTimerAnimationEnumerator != null) {
						InGameController.stopTimeAttackTimerAnimation ();
					}
				}
			}
			break;
		case PassType.OverTakeInAnyTime:
			if (gameStatus != GameStatus.GAMEOVER && gameStatus != GameStatus.STARTING) {
				if (timeAttackLeftTime <= 0f) {
					havePassLevel = false;
					this.soundController.fadeOutCarEngineVolume ();
					this.soundController.audioCarEngine.volume = 0;
					timeAttackTotalDuration = Time.time - timeAttackStartTime;
					prepareFinalValues ();
					carStatus = CarStatus.CRASHED;
					displayGameOver ();
					timeAttackLeftTime = ApplicationController.leftTime;
				} else if (finalNearPassCount >= ApplicationController.overTake) {
					havePassLevel = true;
					this.soundController.fadeOutCarEngineVolume ();
					this.soundController.audioCarEngine.volume = 0;
					timeAttackTotalDuration = Time.time - timeAttackStartTime;
					prepareFinalValues ();
					carStatus = CarStatus.CRASHED;
					displayGameOver ();
					timeAttackLeftTime = ApplicationController.leftTime;
					int lockNum = PlayerPrefs.GetInt ("lockNum", 0);
					int customPassInt = PlayerPrefs.GetInt ("customPassInt", 1);
					if (lockNum + 1 >= customPassInt) {
						if (lockNum + 1 > customPassInt) {
							GameOverController.firstUp = false;
						} else {
							lockNum++;
							GameOverController.firstUp = true;
							PlayerPrefs.SetInt ("lockNum", lockNum);
						}
					}
				} else {
					if (isInExtraTime) {
						
					} else {
						timeAttackLeftTime -= Time.deltaTime;
					}
					if (timeAttackLeftTime < 11f && InGameController.timeAttackTimerAnimationEnumerator == null) {
						InGameController.startTimeAttackTimerAnimation ();
					} else if (timeAttackLeftTime > 11f && InGameController.timeAttackTimerAnimationEnumerator != null) {
						InGameController.stopTimeAttackTimerAnimation ();
					}
				}
			}
			break;
		case PassType.TravelingDistanceInTime:
			if (gameStatus != GameStatus.GAMEOVER && gameStatus != GameStatus.STARTING) {
				// The distance goal is checked before the time-out, so reaching the goal on the
				// same frame the clock hits zero counts as a pass. Example: z 850 with a combined
				// factor of 1 gives 1000.
				if ((this.carController.transform.position.z + 150) / 3600 * 1000 / (this.carController.speedFactor + this.carController.addGas_Factor) >= ApplicationController.leftDistance) {
					havePassLevel = true;
					this.soundController.fadeOutCarEngineVolume ();
					this.soundController.audioCarEngine.volume = 0;
					timeAttackTotalDuration = Time.time - timeAttackStartTime;
					prepareFinalValues ();
					carStatus = CarStatus.CRASHED;
					displayGameOver ();
					timeAttackLeftDistances = ApplicationController.leftDistance;
					int lockNum = PlayerPrefs.GetInt ("lockNum", 0);
					int customPassInt = PlayerPrefs.GetInt ("customPassInt", 1);
					if (lockNum + 1 >= customPassInt) {
						if (lockNum + 1 > customPassInt) {
							GameOverController.firstUp = false;
						} else {
							lockNum++;
							GameOverController.firstUp = true;
							PlayerPrefs.SetInt ("lockNum", lockNum);
						}
					}
				} else if (timeAttackLeftTime <= 0f) {
					havePassLevel = false;
					this.soundController.fadeOutCarEngineVolume ();
					this.soundController.audioCarEngine.volume = 0;
					timeAttackTotalDuration = Time.time - timeAttackStartTime;
					prepareFinalValues ();
					carStatus = CarStatus.CRASHED;
					displayGameOver ();
					timeAttackLeftDistances = ApplicationController.leftDistance;
				} else {
					if (isInExtraTime) {

					} else {
						timeAttackLeftTime -= Time.deltaTime;
						// The distance left shrinks with speed: speed 180, a 0.02 s frame and
						// speedFactor 1 take off 0.02 × 180 / 3600 × 1000 = 1.0.
						timeAttackLeftDistances -= Time.deltaTime * CarController.instance.currentSpeed / 3600 * 1000 / this.carController.speedFactor;
					}
				}
			}
			break;
		}


		// The multiplier window and the one-time tutorials follow the same rules as the ordinary
		// path, and they run whatever the pass type.
		if (scoreMultiplier > 1 && 4f + lastNearPassTime < Time.time) {
			scoreMultiplier = 1;
		}
		if (willDisplayTutorialForHighSpeed && CarController.instance.currentSpeed > nearPassScore) {
			willDisplayTutorialForHighSpeed = false;
			Time.timeScale = 0f;
			TutorialController.displayHighSpeed ();
		}

		if (willDisplayTutorialForSlowMotion && CarController.instance.currentSpeed > 120) {
			willDisplayTutorialForSlowMotion = false;
			Time.timeScale = 0f;
			TutorialController.displaySlowMotion ();
		}
	}
	#endregion Methods
}
