using UnityEngine;

/// <summary>
/// The daily bonus panel, shown when the menu opens; leaving the mode menu or starting a stage closes it.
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
