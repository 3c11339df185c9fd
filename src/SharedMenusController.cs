using UnityEngine;

/// <summary>
/// What the menu screens share: the centre background and whether the sign-in button may show.
/// </summary>
public class SharedMenusController : MonoBehaviour {
	public GameObject centerBG;
	public bool signInActive;

	private static SharedMenusController _instance;

	public static SharedMenusController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<SharedMenusController>();
			}
			return _instance;
		}
	}

	public void displayCenterBG() {
		centerBG.SetActive(true);
	}

	public void hideCenterBG() {
		centerBG.SetActive(false);
	}
}
