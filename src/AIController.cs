using UnityEngine;

/// <summary>
/// One traffic car. It drives along its lane and each frame checks its footprint against the
/// player's (CarController.rect): it reports the contact and its side to CarController, and a
/// close pass to GameController.
/// </summary>
public class AIController : MonoBehaviour {
	[System.NonSerialized]
	public float speed;
	[System.NonSerialized]
	public bool isSameDirection = true;
	[System.NonSerialized]
	public bool isCrashed;
	/// <summary>Which way the car yaws after a bump: -1, 0 or 1.</summary>
	[System.NonSerialized]
	public float yRotation;
	[System.NonSerialized]
	public Transform aiTransform;
	public float halfLength = 2f;
	public float halfWidth = 0.9f;
	public AudioType hornType = AudioType.SMALL_HORN;
	public Renderer[] stopRenderers;
	/// <summary>Largest side gap between the two footprints that still makes a near pass.</summary>
	public float nearPassGap = 1.5f;
	public float crashDeceleration = 20f;
	public float yawSpeed = 15f;

	private CollisionType contact = CollisionType.NONE;
	private bool wasAhead;
	private bool nearPassSpent;

	void Awake() {
		aiTransform = transform;
	}

	void Start() {
		switchStops(false);
		wasAhead = aiTransform.position.z > CarController.getPositionZ();
	}

	/// <summary>
	/// Moves at speed in the player's world units; a bumped car slows to a stop, yawing as it goes.
	/// </summary>
	void Update() {
		CarController car = CarController.instance;
		float direction = isSameDirection ? 1f : -1f;
		aiTransform.Translate(new Vector3(0f, 0f, direction * speed * car.speedFactor * Time.deltaTime), Space.World);
		if (isCrashed && speed > 0f) {
			speed = Mathf.Max(0f, speed - crashDeceleration * Time.deltaTime);
			aiTransform.Rotate(0f, yRotation * yawSpeed * Time.deltaTime, 0f);
		}
		checkPlayer(car);
	}

	/// <summary>
	/// The side of a contact is the one the footprints overlap least across: along z it is FRONT
	/// (this car ahead of the player) or BACK, across x it is LEFT (this car at the smaller x) or
	/// RIGHT. It stays the same until they part.
	/// </summary>
	private void checkPlayer(CarController car) {
		Rect player = car.rect;
		Vector3 position = aiTransform.position;
		float dx = position.x - player.center.x;
		float dz = position.z - player.center.y;
		float overlapX = halfWidth + player.width * 0.5f - Mathf.Abs(dx);
		float overlapZ = halfLength + player.height * 0.5f - Mathf.Abs(dz);
		if (overlapX > 0f && overlapZ > 0f) {
			if (contact == CollisionType.NONE) {
				if (overlapZ < overlapX) {
					contact = dz > 0f ? CollisionType.FRONT : CollisionType.BACK;
				} else {
					contact = dx < 0f ? CollisionType.LEFT : CollisionType.RIGHT;
				}
				nearPassSpent = true;
				int crashCount = GameController.crashCount;
				car.AIColliderEnter(contact, this);
				if (GameController.crashCount > crashCount) {
					float x = (Mathf.Max(player.xMin, position.x - halfWidth) + Mathf.Min(player.xMax, position.x + halfWidth)) * 0.5f;
					float z = (Mathf.Max(player.yMin, position.z - halfLength) + Mathf.Min(player.yMax, position.z + halfLength)) * 0.5f;
					GameController.instance.playCrashParticleAtPos(new Vector3(x, position.y, z));
				}
			} else {
				car.AIColliderStay(contact, this);
			}
		} else if (contact != CollisionType.NONE) {
			contact = CollisionType.NONE;
			car.AIColliderExit();
		}
		// A near pass: the player's centre goes by this car's, close beside it, without a touch.
		bool isAhead = dz > 0f;
		if (wasAhead && !isAhead && !nearPassSpent && -overlapX < nearPassGap && GameController.carStatus != CarStatus.CRASHED && GameController.gameStatus == GameStatus.INGAME) {
			nearPassSpent = true;
			GameController.playerMadeNearPass(dx < 0f ? -1f : 1f);
		}
		wasAhead = isAhead;
	}

	/// <summary>
	/// Lights or darkens the brake lights.
	/// </summary>
	public void switchStops(bool isOn) {
		for (int i = 0; i < stopRenderers.Length; i++) {
			stopRenderers[i].enabled = isOn;
		}
	}
}
