using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pause panel: the run's distance and score as GameController.pauseButtonClicked captured
/// them. Its buttons are InputController's resume, restart, home and settings.
/// </summary>
public class PauseController : MonoBehaviour {
	public GameObject container;
	public Text distanceLabel;
	public Text scoreLabel;

	private static PauseController _instance;

	public static PauseController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<PauseController>();
			}
			return _instance;
		}
	}

	public void display() {
		distanceLabel.text = GameController.getFinalDistance().ToString("0.0");
		scoreLabel.text = Mathf.FloorToInt(GameController.getFinalScore()).ToString();
		container.SetActive(true);
	}

	public void hide() {
		container.SetActive(false);
	}
}
