using UnityEngine;

/// <summary>
/// The loading overlay of the current scene, shown while a scene loads or sets itself up.
/// </summary>
public class LoadingController : MonoBehaviour {
	public GameObject container;

	private static LoadingController _instance;

	public static LoadingController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<LoadingController>();
			}
			return _instance;
		}
	}

	public static void display() {
		instance.container.SetActive(true);
	}

	public static void hide() {
		instance.container.SetActive(false);
	}
}
