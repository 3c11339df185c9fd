using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Garage screen, on the same object as ModeSelectController: the player steps through the game's
/// cars while the garage camera orbits; the car chosen here is the one the menus show and the race
/// spawns.
/// </summary>
public class GarageController : MonoBehaviour {
	public delegate void bottomMenuExpandedHandler(bool isExpanded);
	public static event bottomMenuExpandedHandler bottomMenuExpanded;
	// The garage camera does not orbit while this is set; nothing in the menu sets it.
	public static bool isScrollerDragging;

	public GameObject containerGO;
	public Image carPicture;
	public Text carNameLabel;

	private static GarageController _instance;

	public static GarageController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<GarageController>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The same value as ApplicationController.curentcarindex, the index into CarSelect.CarPrefabMainView.
	/// </summary>
	public int currentCarIndex {
		get {
			return ApplicationController.curentcarindex;
		}
		set {
			ApplicationController.curentcarindex = value;
		}
	}

	public void display() {
		MenuController.menuState = MenuState.CARSELECT;
		containerGO.SetActive(true);
		GarageCameraController.instance.setCameraType(CameraType.GARAGE);
		showCar();
		if (bottomMenuExpanded != null) {
			bottomMenuExpanded(true);
		}
	}

	public void hide() {
		containerGO.SetActive(false);
		if (bottomMenuExpanded != null) {
			bottomMenuExpanded(false);
		}
	}

	public void buttonNextClicked() {
		chooseCar(currentCarIndex + 1);
	}

	public void buttonPreviousClicked() {
		chooseCar(currentCarIndex - 1);
	}

	public void buttonBackClicked() {
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		hide();
		ModeSelectController.instance.display();
	}

	/// <summary>
	/// Wraps around the game's cars, so next on the last car comes back to the first.
	/// </summary>
	private void chooseCar(int index) {
		int count = CarSelect.Instance.CarPrefabMainView.Length;
		currentCarIndex = (index + count) % count;
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		showCar();
	}

	private void showCar() {
		ModeSelectController.CarModeAndName car = GetComponent<ModeSelectController>().messageForCarMode[currentCarIndex];
		carPicture.sprite = car.carPic;
		carNameLabel.text = car.nameForKind;
	}
}
