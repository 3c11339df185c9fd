using UnityEngine;

/// <summary>
/// The mini game; tickets_id is the shop id of its tickets, which OnlineSettings accepts as a good.
/// </summary>
public class MiniGameController : MonoBehaviour {
	public string tickets_id;

	private static MiniGameController _instance;

	public static MiniGameController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<MiniGameController>();
			}
			return _instance;
		}
	}
}
