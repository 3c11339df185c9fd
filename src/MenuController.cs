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
}
