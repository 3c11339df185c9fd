using UnityEngine;

/// <summary>
/// The daily bonus panel, shown when the menu opens; its CLOSE, the mode menu's GARAGE and a stage's
/// START close it (NEXT leaves it open).
/// </summary>
public class DailyBonusController : MonoBehaviour {
	public GameObject containerGO;

	private static DailyBonusController _instance;

	public static DailyBonusController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<DailyBonusController>();
			}
			return _instance;
		}
	}

	public void buttonCloseClicked() {
		containerGO.SetActive(false);
	}
}
