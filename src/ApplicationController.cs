using UnityEngine;

/// <summary>
/// The race set-up: the menus write these statics and the race scene reads them. The scene hands
/// in the game's cars.
/// </summary>
public class ApplicationController : MonoBehaviour {
	public static GameType gameType = GameType.ENDLESS;
	public static LaneType laneType = LaneType.TWOLANES;
	public static bool isPreferences;
	public static PassType passType;
	public static float leftTime;
	public static float leftDistance;
	public static float[] everyParts;
	public static float rewardTime;
	public static int overTake;
	public static int continueOverTake;
	public static int rewardsForEveryLevel;
	public static string selectedLevel = "Spring";
	public static string selectedClimate = "sun";
	public static int curentcarindex;

	public CarData[] cars;

	private static ApplicationController _instance;

	public static ApplicationController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<ApplicationController>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Returns null when no car has that model.
	/// </summary>
	public static CarData getCarWithModel(string model) {
		foreach (CarData car in instance.cars) {
			if (car.model == model) {
				return car;
			}
		}
		return null;
	}
}
