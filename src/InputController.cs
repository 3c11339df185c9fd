using UnityEngine;

/// <summary>
/// Reads the device into the static steering and pedal state each frame, and turns the race's
/// on-screen buttons into the events GameController listens to.
/// </summary>
public class InputController : MonoBehaviour {
	public delegate void slowmotionPressedHandler();
	public delegate void pausePressedHandler();
	public delegate void resumePressedHandler();
	public delegate void settingsPressedHandler();
	public delegate void restartPressedHandler();
	public delegate void homePressedHandler();
	public delegate void highScoresPressedHandler();

	public static event slowmotionPressedHandler slowmotionPressed;
	public static event pausePressedHandler pausePressed;
	public static event resumePressedHandler resumePressed;
	public static event settingsPressedHandler settingsPressed;
	public static event restartPressedHandler restartPressed;
	public static event homePressedHandler homePressed;
	public static event highScoresPressedHandler highScoresPressed;

	public static float steeringAngle;
	public static bool isGasPressed;
	public static bool isBrakePressed;

	public ControlMode controlMode = ControlMode.BUTTONS;
	public GameObject pauseButtonGO;

	private static InputController _instance;

	public static InputController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<InputController>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Steering is -1 (left) to 1 (right): the horizontal axis, or the sideways tilt under GYRO.
	/// </summary>
	void Update() {
		if (controlMode == ControlMode.GYRO) {
			steeringAngle = Mathf.Clamp(Input.acceleration.x, -1f, 1f);
		} else {
			steeringAngle = Mathf.Clamp(Input.GetAxis("Horizontal"), -1f, 1f);
		}
		float vertical = Input.GetAxis("Vertical");
		isGasPressed = vertical > 0f;
		isBrakePressed = vertical < 0f;
	}

	/// <summary>
	/// The boost runs only once the meter is full (CarController.canGas); CarController ends it
	/// when the meter is empty.
	/// </summary>
	public void gasButtonClicked() {
		if (CarController.canGas) {
			CarController.InGas = true;
		}
	}

	public void slowmotionButtonClicked() {
		if (slowmotionPressed != null) {
			slowmotionPressed();
		}
	}

	public void pauseButtonClicked() {
		if (pausePressed != null) {
			pausePressed();
		}
	}

	public void resumeButtonClicked() {
		if (resumePressed != null) {
			resumePressed();
		}
	}

	public void settingsButtonClicked() {
		if (settingsPressed != null) {
			settingsPressed();
		}
	}

	public void restartButtonClicked() {
		if (restartPressed != null) {
			restartPressed();
		}
	}

	public void homeButtonClicked() {
		if (homePressed != null) {
			homePressed();
		}
	}

	public void highScoresButtonClicked() {
		if (highScoresPressed != null) {
			highScoresPressed();
		}
	}
}
