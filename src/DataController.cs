/*
 * Each property reads its PlayerPrefs key on every get, with a default for a key never saved, and
 * writes on every set, so nothing is cached in the component. The instance is found lazily by
 * FindObjectOfType and kept once found.
 */
using UnityEngine;

/// <summary>
/// The player's saved data, kept in PlayerPrefs. Setting the camera mode or the quality level
/// tells the listeners.
/// </summary>
public class DataController : MonoBehaviour {
	/// <summary>
	/// Static events are null with no subscriber, hence the null checks before raising them.
	/// </summary>
	public delegate void cameraChangedDelegate();
	public static event cameraChangedDelegate cameraChanged;
	public delegate void qualityChangedDelegate(int newQuality);
	public static event qualityChangedDelegate qualityChanged;

	// Seconds without a touch before the no-click ad state ends (OnlineSettings).
	public float free_time = 30f;

	private static DataController _instance;

	public static DataController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<DataController>();
			}
			return _instance;
		}
	}

	public int qualityLevel {
		get {
			// An unsaved quality level reads as 2.
			return PlayerPrefs.GetInt("qualityLevel", 2);
		}
		set {
			PlayerPrefs.SetInt("qualityLevel", value);
			// Raised after the save, so a listener reading qualityLevel already sees the new
			// value.
			if (qualityChanged != null) {
				qualityChanged(value);
			}
		}
	}

	public CameraMode cameraMode {
		get {
			// The enum is stored as its int value, with BACK when unsaved.
			return (CameraMode)PlayerPrefs.GetInt("cameraMode", (int)CameraMode.BACK);
		}
		set {
			PlayerPrefs.SetInt("cameraMode", (int)value);
			if (cameraChanged != null) {
				cameraChanged();
			}
		}
	}

	public bool shouldDisplayTutorialForControls {
		// Flags are stored as 1 or 0; unsaved reads as 1, so each tutorial shows until set to
		// false.
		get { return PlayerPrefs.GetInt("tutorialForControls", 1) == 1; }
		set { PlayerPrefs.SetInt("tutorialForControls", value ? 1 : 0); }
	}

	public bool shouldDisplayTutorialForHighSpeed {
		get { return PlayerPrefs.GetInt("tutorialForHighSpeed", 1) == 1; }
		set { PlayerPrefs.SetInt("tutorialForHighSpeed", value ? 1 : 0); }
	}

	public bool shouldDisplayTutorialForSlowMotion {
		get { return PlayerPrefs.GetInt("tutorialForSlowMotion", 1) == 1; }
		set { PlayerPrefs.SetInt("tutorialForSlowMotion", value ? 1 : 0); }
	}

	public float highscoreForMaxDistance {
		get { return PlayerPrefs.GetFloat("highscoreForMaxDistance", 0f); }
		set { PlayerPrefs.SetFloat("highscoreForMaxDistance", value); }
	}

	public int highscoreForOneWay {
		get { return PlayerPrefs.GetInt("highscoreForOneWay", 0); }
		set { PlayerPrefs.SetInt("highscoreForOneWay", value); }
	}

	public int highscoreForTwoWay {
		get { return PlayerPrefs.GetInt("highscoreForTwoWay", 0); }
		set { PlayerPrefs.SetInt("highscoreForTwoWay", value); }
	}

	public int highscoreForTimeAttack {
		get { return PlayerPrefs.GetInt("highscoreForTimeAttack", 0); }
		set { PlayerPrefs.SetInt("highscoreForTimeAttack", value); }
	}

	public int highscoreForTimeAttackAndTwoWay {
		get { return PlayerPrefs.GetInt("highscoreForTimeAttackAndTwoWay", 0); }
		set { PlayerPrefs.SetInt("highscoreForTimeAttackAndTwoWay", value); }
	}

	public void addCoins(int amount) {
		// Adds to the saved total, e.g. 50 coins and addCoins(-20) leaves 30; no lower limit is
		// applied.
		PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + amount);
	}

	public string getPlateForCar(string model) {
		// One key per model, "plate_" plus the model; unsaved reads as "MOTO 01".
		return PlayerPrefs.GetString("plate_" + model, "MOTO 01");
	}

	public void setPlateForCar(string model, string plate) {
		PlayerPrefs.SetString("plate_" + model, plate);
	}
}
