using UnityEngine;

/// <summary>
/// Time attack's extra-time stretches along the road: while the car is inside one the clock gains
/// time. A stretch that the car has driven through moves on ahead of the others.
/// </summary>
public class ExtraTimeController : MonoBehaviour {
	/// <summary>The stretches' markers; each stands at the start of its stretch.</summary>
	public Transform[] extraTimes;
	public float firstDistance = 120f;
	public float spacing = 400f;
	public float length = 40f;

	private Transform current;

	private static ExtraTimeController _instance;

	public static ExtraTimeController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<ExtraTimeController>();
			}
			return _instance;
		}
	}

	void Awake() {
		resetExtraTimes();
	}

	void Update() {
		float carZ = CarController.getPositionZ();
		if (current == null) {
			for (int i = 0; i < extraTimes.Length; i++) {
				if (carZ >= extraTimes[i].position.z && carZ < extraTimes[i].position.z + length) {
					current = extraTimes[i];
					CarController.instance.ExtraTimeColliderEnter();
				}
			}
		} else if (carZ >= current.position.z + length) {
			CarController.instance.ExtraTimeColliderExit();
			current.position += new Vector3(0f, 0f, extraTimes.Length * spacing);
			current = null;
		}
	}

	/// <summary>
	/// Lays the stretches out from the start again; a car inside one leaves it.
	/// </summary>
	public void resetExtraTimes() {
		if (current != null) {
			current = null;
			CarController.instance.ExtraTimeColliderExit();
		}
		for (int i = 0; i < extraTimes.Length; i++) {
			extraTimes[i].position = new Vector3(0f, 0f, firstDistance + i * spacing);
		}
	}
}
