using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Level menu for modes 1 to 3: the player switches between the seasons (levels, in the order
/// Spring, Summer, Autumn, Winter of ModeSelectController's level animations) and plays one.
/// </summary>
public class LevelMenuController : MonoBehaviour {
	public static int modeIndex;

	public GameObject containerGO;
	public LevelData[] levels;
	public Text levelNameLabel;
	// Seconds on the clock when the level menu starts a time attack.
	public float timeAttackDuration = 60f;

	private int levelIndex;

	private static LevelMenuController _instance;

	public static LevelMenuController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<LevelMenuController>();
			}
			return _instance;
		}
	}

	public void display() {
		MenuController.menuState = MenuState.LEVELSELECT;
		containerGO.SetActive(true);
		levelNameLabel.text = levels[levelIndex].id;
		StartCoroutine(ModeSelectController.instance.animationForLevel(levelIndex));
	}

	public void hide() {
		containerGO.SetActive(false);
	}

	/// <summary>
	/// Plays the old level out and the new one in; choosing the shown level does nothing.
	/// </summary>
	public void buttonSwitchLevelClicked(int index) {
		if (index == levelIndex) {
			return;
		}
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		StartCoroutine(ModeSelectController.instance.animationOutForLevel(levelIndex));
		StartCoroutine(ModeSelectController.instance.animationForLevel(index));
		levelIndex = index;
		levelNameLabel.text = levels[levelIndex].id;
	}

	public void buttonPlayClicked() {
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		StartCoroutine(buttonLevelClickedRoutine(levels[levelIndex], true));
	}

	public void buttonBackClicked() {
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		hide();
		ModeSelectController.instance.display();
	}

	/// <summary>
	/// Returns null when no level has that id.
	/// </summary>
	public LevelData levelFromID(string id) {
		foreach (LevelData level in levels) {
			if (level.id == id) {
				return level;
			}
		}
		return null;
	}

	/// <summary>
	/// Sets the race up for level and loads it behind the loading overlay. fromLevelMenu also takes
	/// the game and lane type from the chosen mode (a career stage has set them itself).
	/// </summary>
	public IEnumerator buttonLevelClickedRoutine(LevelData level, bool fromLevelMenu) {
		ApplicationController.selectedLevel = level.id;
		if (fromLevelMenu) {
			GameModeData mode = ModeSelectController.instance.gameModes[modeIndex];
			ApplicationController.gameType = mode.gameType;
			ApplicationController.laneType = mode.laneType;
			ApplicationController.leftTime = mode.gameType == GameType.TIME_ATTACK ? timeAttackDuration : 0f;
		}
		LoadingController.display();
		// One frame for the overlay to show before the load.
		yield return null;
		Application.LoadLevel("race");
	}
}
