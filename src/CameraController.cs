/*
 * Moves a camera container each frame to follow the car, using the serialized preset that matches
 * the player's camera mode, or the slow-motion preset while slow motion is on. When the preset
 * changes, it blends position and field of view over half a second and adds a random shake offset
 * on impacts. Event handlers hooked in OnEnable start a one-time intro offset coroutine and clear
 * it on restart. Start must run before LateUpdate because it caches the car controller and the
 * container transform.
 */
using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour
{
	/// <summary>
	/// Length in seconds of a preset blend; it sets animationEnd and divides elapsed time in
	/// LateUpdate.
	/// </summary>
	private const float animationDuration = 0.5f;
	public AnimationCurve starterAnimationCurve;
	public Camera cam;
	[System.NonSerialized]
	public CameraSettings currentCameraSettings;
	public CameraSettings[] cameraSettings;
	public GameObject skyboxGO;
	public float slowMotionzOffset = -16.2f;
	public float cameraHeight = 9.6f;
	public float slowMotionCameraHeight = 180f;
	public float cameraAngle = 28f;
	public float slowMotionCameraAngle = 72f;
	/// <summary>
	/// Extra z distance added to the follow target: animateCarZ eases it from 10 to 0, and
	/// resetCamera sets it to -5.
	/// </summary>
	private float animationZOffset = -10f;
	public float camSpeedZ = 10f;
	public float cameraFarLimit;
	public float cameraNearLimit;
	private float animationEnd;
	private float animationStart;
	private bool cameraAnimated;
	private IEnumerator cameraEnumerator;
	private float cameraSpeed;
	private bool wasSlowMotion;
	private Vector3 targetPosition;
	private CarController carController;
	private static CameraController _instance;
	private Vector3 shakePosition;
	private Quaternion targetRotation;
	private Transform containerTransform;
	private Vector3 startingPosition;
	private Vector3 oldCarPosition;
	private Vector3 carPosition;

	/// <summary>
	/// Over three seconds, evaluates the curve at elapsed/3 and lerps the offset from 10 to 0 by
	/// that value; if the curve gives 0.5 at 1.5 s, the offset is 5. Clearing cameraEnumerator at
	/// the end tells gameRestarted nothing is running.
	/// </summary>
	private IEnumerator animateCarZ()
	{
		float begin = Time.time;

		while (Time.time < begin + 3f)
		{
			float zOffsetEaser = starterAnimationCurve.Evaluate((Time.time - begin) / 3f);
			animationZOffset = Mathf.Lerp(10f, 0f, zOffsetEaser);
			yield return null;
		}

		animationZOffset = 0f;
		cameraEnumerator = null;
	}

	private void cameraSettingsChanged()
	{
		changeCamera(true);
	}

	private void changeCamera(bool animate)
	{
		CameraMode newCameraMode;

		if (GameController.isSlowMotionActive)
		{
			newCameraMode = CameraMode.SLOWMOTION;
		}
		else
		{
			newCameraMode = DataController.instance.cameraMode;
		}

		// If several presets share the mode, the last one wins; if none matches, the previous
		// preset stays.
		foreach (CameraSettings cameraSetting in cameraSettings)
		{
			if (cameraSetting.mode == newCameraMode)
			{
				currentCameraSettings = cameraSetting;
			}
		}

		RenderSettings.fog = currentCameraSettings.fog;

		// An animated change only records the blend window, and LateUpdate does the blending while
		// animationStart is nonzero; otherwise the field of view snaps at once.
		if (animate)
		{
			animationStart = Time.time;
			animationEnd = animationStart + animationDuration;
		}
		else
		{
			cam.fieldOfView = currentCameraSettings.fov;
		}

		carController.zRotationCameraMultiplier = -2f;
	}

	private void gameRestarted()
	{
		cameraAnimated = false;

		if (cameraEnumerator != null)
		{
			StopCoroutine(cameraEnumerator);
			cameraEnumerator = null;
		}
	}

	private void LateUpdate()
	{
		// During the death animation the limits stop tracking the container and keep their last
		// values, 100 ahead and 7 behind.
		if (!CarController.inDeathAnimation)
		{
			cameraFarLimit = containerTransform.position.z + 100f;
			cameraNearLimit = containerTransform.position.z - 7f;
		}

		if (GameController.gameStatus == GameStatus.INGAME || GameController.gameStatus == GameStatus.STARTING)
		{
			// While crashed, carPosition keeps its last value, so the camera holds still.
			if (GameController.carStatus != CarStatus.CRASHED)
			{
				carPosition = carController.getPosition();
				cameraSpeed = (carPosition.z - oldCarPosition.z) / Time.deltaTime;
				oldCarPosition = carController.getPosition();
			}

			// Compares against last frame's value, so each slow-motion toggle triggers exactly one
			// animated preset switch.
			if (GameController.isSlowMotionActive != wasSlowMotion)
			{
				wasSlowMotion = GameController.isSlowMotionActive;
				cameraSettingsChanged();
			}

			if (currentCameraSettings.fixedX)
			{
				targetPosition.x = 0f;
			}
			else
			{
				targetPosition.x = carPosition.x;
			}

			if (currentCameraSettings.carDependentPosition)
			{
				targetPosition.y = currentCameraSettings.height + carController.cameraOffsetY;
				targetPosition.z = carPosition.z + carController.cameraOffsetZ + currentCameraSettings.offsetZ + animationZOffset;
			}
			else
			{
				targetPosition.y = currentCameraSettings.height;
				targetPosition.z = carPosition.z + currentCameraSettings.offsetZ + animationZOffset;
			}

			if (currentCameraSettings.fixedAngle)
			{
				// Roll only updates while the car is at or ahead of the camera; it lerps from the
				// current roll, as a signed angle, toward twice the negated steering angle.
				if (carPosition.z >= base.transform.position.z)
				{
					float zRotation = Mathf.Lerp(Mathf.DeltaAngle(containerTransform.eulerAngles.z, 0f), -InputController.steeringAngle * 2f, Time.deltaTime * camSpeedZ);
					targetRotation = Quaternion.Euler(currentCameraSettings.angle, 0f, zRotation);
					base.transform.Find("Skybox").eulerAngles = new Vector3(0f, 180f, 0f);
				}
			}

			if (animationStart != 0f)
			{
				if (!CarController.inDeathAnimation)
				{
					// The factor rises from 0 to 1 over 0.5 s; at 0.25 s the container covers half
					// the remaining gap each frame, so the approach is faster than linear. No
					// shake is added during a blend.
					containerTransform.position = Vector3.Lerp(containerTransform.position, targetPosition, (Time.time - animationStart) / animationDuration);
					cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, currentCameraSettings.fov, (Time.time - animationStart) / animationDuration);
				}
			}
			else
			{
				containerTransform.position = targetPosition + shakePosition;

				if (currentCameraSettings.fixedAngle)
				{
					containerTransform.rotation = Quaternion.Slerp(containerTransform.rotation, targetRotation, Time.deltaTime * 10f);
				}
			}

			// After the window ends, zeroing both fields returns LateUpdate to direct following.
			if (animationEnd < Time.time)
			{
				animationStart = 0f;
				animationEnd = 0f;
			}
		}
	}

	private void OnDisable()
	{
		InGameController.screenTimerBegan -= screenTimerBegan;
		GameController.gameRestarted -= gameRestarted;
		DataController.cameraChanged -= cameraSettingsChanged;
	}

	private void OnEnable()
	{
		InGameController.screenTimerBegan += screenTimerBegan;
		GameController.gameRestarted += gameRestarted;
		DataController.cameraChanged += cameraSettingsChanged;
	}

	/// <summary>
	/// Returns the container to where Start found it; the -5 offset lasts until animateCarZ
	/// overwrites it.
	/// </summary>
	public void resetCamera()
	{
		containerTransform.position = startingPosition;
		animationZOffset = -5f;
	}

	private void screenTimerBegan()
	{
		// The flag limits the intro to once per game until gameRestarted clears it.
		if (!cameraAnimated)
		{
			cameraEnumerator = animateCarZ();
			StartCoroutine(cameraEnumerator);
			cameraAnimated = true;
		}
	}

	public void dieAnimation()
	{
	}

	public void shakeCamera(float carSpeed)
	{
		// Both come from speed/160 and are clamped: speed 80 gives intensity 0.5 and duration 0.4
		// (0.5 clamped), and speed 16 gives 0.1 and 0.2.
		float shakeIntensity = Mathf.Clamp(carSpeed / 160f, 0.1f, 1f);
		float shakeDuration = Mathf.Clamp(carSpeed / 160f, 0.2f, 0.4f);
		StartCoroutine(shakeCameraAnim(shakeIntensity, shakeDuration));
	}

	public IEnumerator shakeCameraAnim(float intensity, float duration)
	{
		// Every 0.04 s it picks a random x/y target within ±0.2×intensity and lerps shakePosition
		// toward it from the previous offset. LateUpdate adds this offset to the follow position,
		// and it resets to zero at the end.
		float endTime = Time.time + duration;

		while (Time.time < endTime)
		{
			Vector3 startPos = shakePosition;
			Vector3 endPos = new Vector3(Random.Range(-0.2f, 0.2f) * intensity, Random.Range(-0.2f, 0.2f) * intensity, 0f);
			float innerEndTime = Time.time + 0.04f;

			while (Time.time < innerEndTime)
			{
				shakePosition = Vector3.Lerp(startPos, endPos, 1f - (innerEndTime - Time.time) / 0.04f);
				yield return new WaitForEndOfFrame();
			}
		}

		shakePosition = Vector3.zero;
	}

	public IEnumerator shakeCameraFromDirection(HitFromDirection direction)
	{
		switch (direction)
		{
			case HitFromDirection.font:
				break;
			case HitFromDirection.left:
				break;
			case HitFromDirection.right:
				break;
			case HitFromDirection.sideLeft:
				break;
			case HitFromDirection.sideRight:
				float now = Time.time;
				yield return new WaitForFixedUpdate();

				while (Time.time - now < 2f)
				{
					currentCameraSettings.height = now * 10f;
					yield return new WaitForFixedUpdate();
				}
				break;
		}

		yield return null;
	}

	private void Start()
	{
		carController = CarController.instance;
		changeCamera(false);
		// A zero layer mask stops this camera from sending mouse events to any object.
		cam.eventMask = 0;
		containerTransform = base.transform;
		startingPosition = containerTransform.position;
		base.transform.Find("camera").gameObject.GetComponent<Animation>().enabled = true;
	}

	/// <summary>
	/// Looked up lazily and cached; it stays null if no CameraController exists in the scene.
	/// </summary>
	public static CameraController instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = Object.FindObjectOfType<CameraController>();
			}

			return _instance;
		}
	}
}
