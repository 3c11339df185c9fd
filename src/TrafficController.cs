using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The traffic: while enabled it spawns AI cars ahead of the player, one every AISpawnInterval
/// seconds up to maxAICount, and drops those that fall out of the stretch around the player. On a
/// four-lane road every lane drives the player's way; on a two-lane road the left side (x &lt; 0)
/// comes the other way.
/// </summary>
public class TrafficController : MonoBehaviour {
	public GameObject[] AIPrefabs;
	public int maxAICount = 5;
	public float AISpawnInterval = 0.4f;
	public float[] lanes = { -6f, -2f, 2f, 6f };
	public float minSpeed = 40f;
	public float maxSpeed = 70f;
	public float minSpawnDistance = 80f;
	public float maxSpawnDistance = 150f;
	/// <summary>Free road kept in a lane before and after a new car.</summary>
	public float minGap = 20f;
	public float dropBehind = 20f;
	public float dropAhead = 300f;

	private List<AIController> cars = new List<AIController>();
	private float spawnTimer;

	private static TrafficController _instance;

	public static TrafficController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<TrafficController>();
			}
			return _instance;
		}
	}

	void Update() {
		float playerZ = CarController.getPositionZ();
		for (int i = cars.Count - 1; i >= 0; i--) {
			float z = cars[i].aiTransform.position.z;
			if (z < playerZ - dropBehind || z > playerZ + dropAhead) {
				Destroy(cars[i].gameObject);
				cars.RemoveAt(i);
			}
		}
		spawnTimer += Time.deltaTime;
		if (spawnTimer >= AISpawnInterval && cars.Count < maxAICount) {
			spawnTimer = 0f;
			spawn(playerZ);
		}
	}

	/// <summary>
	/// A random lane and distance ahead; nothing is spawned when another car is too close there.
	/// In free ride every car drives at the speed chosen in the settings panel.
	/// </summary>
	private void spawn(float playerZ) {
		float x = lanes[Random.Range(0, lanes.Length)];
		float z = playerZ + Random.Range(minSpawnDistance, maxSpawnDistance);
		for (int i = 0; i < cars.Count; i++) {
			Vector3 p = cars[i].aiTransform.position;
			if (Mathf.Abs(p.x - x) < 1f && Mathf.Abs(p.z - z) < minGap) {
				return;
			}
		}
		bool isSameDirection = ApplicationController.laneType == LaneType.FOURLANES || x > 0f;
		GameObject car = Instantiate(AIPrefabs[Random.Range(0, AIPrefabs.Length)], new Vector3(x, 0f, z), Quaternion.Euler(0f, isSameDirection ? 0f : 180f, 0f));
		AIController ai = car.GetComponent<AIController>();
		ai.isSameDirection = isSameDirection;
		if (ApplicationController.gameType == GameType.FREE_RIDE) {
			ai.speed = GameController.instance.freeModeSpeed;
		} else {
			ai.speed = Random.Range(minSpeed, maxSpeed);
		}
		cars.Add(ai);
	}

	public void resetTraffic() {
		for (int i = 0; i < cars.Count; i++) {
			Destroy(cars[i].gameObject);
		}
		cars.Clear();
		spawnTimer = 0f;
	}
}
