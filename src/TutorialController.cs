/*
 * Shows one tutorial panel at a time and, on opening it, clears the matching should-display flag
 * in DataController. Each static display method clears its flag first, then the private display
 * records the step and turns on only the matching panel. closeButtonClicked resets the step to
 * NONE and hides the container. It then raises the one event for the step that was showing,
 * skipping an event that has no subscribers.
 */
using UnityEngine;

/// <summary>
/// Shows one tutorial at a time (controls, high speed or slow motion) and marks it seen; its close
/// button tells GameController which one ended.
/// </summary>
public class TutorialController : MonoBehaviour {
	public delegate void tutorialEndedDelegate();
	public delegate void highSpeedTutorialEndedDelegate();
	public delegate void slowMotionTutorialEndedDelegate();

	public static event tutorialEndedDelegate tutorialEnded;
	public static event highSpeedTutorialEndedDelegate highSpeedTutorialEnded;
	public static event slowMotionTutorialEndedDelegate slowMotionTutorialEnded;

	public GameObject container;
	public GameObject controlsPanel;
	public GameObject highSpeedPanel;
	public GameObject slowMotionPanel;
	public TutorialStep currentStep = TutorialStep.NONE;

	private static TutorialController _instance;

	public static TutorialController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<TutorialController>();
			}
			return _instance;
		}
	}

	public static void displayControls() {
		DataController.instance.shouldDisplayTutorialForControls = false;
		instance.display(TutorialStep.CONTROLS);
	}

	public static void displayHighSpeed() {
		DataController.instance.shouldDisplayTutorialForHighSpeed = false;
		instance.display(TutorialStep.HIGHSPEED);
	}

	public static void displaySlowMotion() {
		DataController.instance.shouldDisplayTutorialForSlowMotion = false;
		instance.display(TutorialStep.SLOWMOTION);
	}

	/// <summary>
	/// A step other than the three, such as NONE, hides all three panels but still shows the
	/// container.
	/// </summary>
	private void display(TutorialStep step) {
		currentStep = step;
		controlsPanel.SetActive(step == TutorialStep.CONTROLS);
		highSpeedPanel.SetActive(step == TutorialStep.HIGHSPEED);
		slowMotionPanel.SetActive(step == TutorialStep.SLOWMOTION);
		container.SetActive(true);
	}

	public void closeButtonClicked() {
		// The step is copied and cleared, and the container hidden, before any event fires. A
		// handler that opens another tutorial is therefore not undone by the rest of this method.
		TutorialStep step = currentStep;
		currentStep = TutorialStep.NONE;
		container.SetActive(false);
		if (step == TutorialStep.CONTROLS && tutorialEnded != null) {
			tutorialEnded();
		} else if (step == TutorialStep.HIGHSPEED && highSpeedTutorialEnded != null) {
			highSpeedTutorialEnded();
		} else if (step == TutorialStep.SLOWMOTION && slowMotionTutorialEnded != null) {
			slowMotionTutorialEnded();
		}
	}
}
