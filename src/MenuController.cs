using System.Collections;
using UnityEngine;

/// <summary>
/// Which screen the player is on. The menu scene sets its own state as it loads, so a car built
/// there does not prepare itself for a race.
/// </summary>
public class MenuController : MonoBehaviour {
	public static MenuState menuState;

	void Awake() {
		menuState = MenuState.MODESELECT;
	}

	/// <summary>
	/// Once every Start has run (ModeSelectController's may go on to the career stages), a mode
	/// screen still open shows the chosen car and the mode's detail.
	/// </summary>
	IEnumerator Start() {
		yield return new WaitForEndOfFrame();
		if (ModeSelectController.instance.containerGO.activeSelf) {
			ModeSelectController.instance.display();
		}
	}
}
