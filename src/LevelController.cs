using UnityEngine;

/// <summary>
/// The theme's road: its tiles lie one after another along z, and a tile that the car has left
/// behind is laid again at the front, so the road runs on ahead of the car.
/// </summary>
public class LevelController : MonoBehaviour {
	public Transform[] tiles;
	public float tileLength = 50f;
	public Transform lightZoneTransform;

	private Vector3[] startPositions;

	private static LevelController _instance;

	public static LevelController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<LevelController>();
			}
			return _instance;
		}
	}

	void Awake() {
		startPositions = new Vector3[tiles.Length];
		for (int i = 0; i < tiles.Length; i++) {
			startPositions[i] = tiles[i].position;
		}
	}

	/// <summary>
	/// A tile whose centre is more than one tile length behind the car moves ahead by the whole
	/// road's length.
	/// </summary>
	void Update() {
		float carZ = CarController.getPositionZ();
		for (int i = 0; i < tiles.Length; i++) {
			if (tiles[i].position.z < carZ - tileLength) {
				tiles[i].position += new Vector3(0f, 0f, tiles.Length * tileLength);
			}
		}
	}

	public void resetLevel() {
		for (int i = 0; i < tiles.Length; i++) {
			tiles[i].position = startPositions[i];
		}
	}
}
