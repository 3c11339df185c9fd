using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Free ride's set-up panel: the traffic speed and density that GameController starts the traffic
/// with.
/// </summary>
public class FreeModeSettingsController : MonoBehaviour {
	public GameObject container;
	public Slider speedSlider;
	public Slider densitySlider;
	public Text speedLabel;
	public Text densityLabel;

	private static FreeModeSettingsController _instance;

	public static FreeModeSettingsController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<FreeModeSettingsController>();
			}
			return _instance;
		}
	}

	public static void display() {
		instance.container.SetActive(true);
	}

	/// <summary>Hides the panel; a career stage has no panel to wait for, so its run starts here.</summary>
	public void hide() {
		container.SetActive(false);
		if (ApplicationController.isPreferences) {
			GameController.instance.freeModeSettingsCompleted(speedSlider.value, densitySlider.value);
		}
	}

	/// <summary>The sliders' values as the panel shows them: speed in km/h, density in percent.</summary>
	void Update() {
		speedLabel.text = Mathf.RoundToInt(speedSlider.value).ToString();
		densityLabel.text = Mathf.RoundToInt(densitySlider.value * 100f) + "%";
	}

	public void doneButtonClicked() {
		hide();
		GameController.instance.freeModeSettingsCompleted(speedSlider.value, densitySlider.value);
	}
}
