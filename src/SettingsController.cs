using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings panel: camera mode and quality level, saved in DataController. The chosen ones
/// show as buttons that cannot be pressed.
/// </summary>
public class SettingsController : MonoBehaviour {
	public GameObject container;
	// By CameraMode: TOP, HOOD, BACK.
	public Button[] cameraButtons;
	// By quality level: 0, 1, 2.
	public Button[] qualityButtons;

	private static SettingsController _instance;

	public static SettingsController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<SettingsController>();
			}
			return _instance;
		}
	}

	public static void display() {
		instance.refresh();
		instance.container.SetActive(true);
	}

	public void cameraButtonClicked(int mode) {
		DataController.instance.cameraMode = (CameraMode)mode;
		refresh();
	}

	public void qualityButtonClicked(int level) {
		DataController.instance.qualityLevel = level;
		refresh();
	}

	public void closeButtonClicked() {
		container.SetActive(false);
	}

	private void refresh() {
		for (int i = 0; i < cameraButtons.Length; i++) {
			cameraButtons[i].interactable = i != (int)DataController.instance.cameraMode;
		}
		for (int i = 0; i < qualityButtons.Length; i++) {
			qualityButtons[i].interactable = i != DataController.instance.qualityLevel;
		}
	}
}
