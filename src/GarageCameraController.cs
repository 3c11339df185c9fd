/*
 * Orbits a garage camera around a target transform. LateUpdate turns mouse drags, single-finger
 * drags and two-finger pinches into decaying rotation velocity and a zoom distance, then places
 * the camera that distance behind the target along its own facing. setCameraType stops any running
 * move and starts a 0.5 s coroutine that eases rotation, distance or target offset toward a fixed
 * view, with canMove blocking input meanwhile. OnEnable and OnDisable pair the subscriptions to
 * two external events.
 */
using UnityEngine;
using System.Collections;

public class GarageCameraController : MonoBehaviour {

	public Transform target;
	public Vector3[] cameraOrbitPositions;
	/// <summary>
	/// x is the yaw speed and y the pitch speed, in degrees per second; z is a one-frame zoom
	/// offset cleared at the end of each LateUpdate.
	/// </summary>
	public Vector3 cursorVelocity;
	public Vector3 cursorSpeed;
	private Vector3 lastMousePos = Vector3.zero;
	public float zoomSpeed = 10.0f;
	public float targetDistance;
	public float distance;
	public float minDistance;
	public float maxDistance;
	
	/// <summary>
	/// Finger spacing from the previous pinch frame; 0 means no pinch is in progress.
	/// </summary>
	public float _pinchDist = 0.0f;

	public Vector2 dampening;
	public bool canMove;
	public bool canAuto = false;
	
	private static GarageCameraController _instance;

	private Quaternion initialRotation;
	private CameraType cameraType;

	public bool displayPlate = false;
	public bool displayTire = false;

	private Transform _transform;

	private Quaternion plateRotation;
	private Quaternion tireRotation;

	void bottomMenuExpanded(bool isExpanded) {
		if (isExpanded) {
		}
	}

	/// <summary>
	/// Rotation and distance move only when coming from the play-now or plate view; from any other
	/// view, only the target offset moves, to (0, 0.4, 0).
	/// </summary>
	IEnumerator cameraAnimationForGarage() {
		canMove = false;

		float startDistance = distance;
		float endDistance = 5.0f;
		
		Quaternion targetRotation = Quaternion.Euler(new Vector3(12, 220, 0));
		Quaternion startRotation = _transform.rotation;
		
		Vector3 startPosition = target.localPosition;
		Vector3 endPosition = new Vector3(0.0f, 0.4f, 0.0f);

		float start = Time.time;
		while (Time.time < start + 0.5f) {
			if (cameraType == CameraType.PLAYNOW || cameraType == CameraType.PLATE) {
				targetDistance = endDistance;
				_transform.rotation = Quaternion.Lerp(startRotation, targetRotation, (Time.time - start) / 0.5f);
				distance = Mathf.Lerp(startDistance, endDistance, (Time.time - start) / 0.5f);
			}
			target.localPosition = Vector3.Lerp(startPosition, endPosition, (Time.time - start) / 0.5f);
			yield return new WaitForEndOfFrame();
		}
		
		cameraType = CameraType.GARAGE;
		
		canMove = true;
	}

	IEnumerator cameraAnimationForPicker() {
		canMove = false;

		Vector3 startPosition = target.localPosition;
		Vector3 endPosition = new Vector3(0.0f, 0.3f, 0.0f);

		float start = Time.time;
		while (Time.time < start + 0.5f) {
			target.localPosition = Vector3.Lerp(startPosition, endPosition, (Time.time - start) / 0.5f);
			yield return new WaitForEndOfFrame();
		}

		canMove = true;

		cameraType = CameraType.PICKER;
	}
	
	/// <summary>
	/// Unlike the garage, picker and tire moves, this one never sets canMove back to true, so input
	/// stays off in the play-now view until another type is set.
	/// </summary>
	IEnumerator cameraAnimationForPlayNow() {
		canMove = false;
		
		float startDistance = distance;
		float endDistance = targetDistance = 2.48f;
		Quaternion targetRotation = Quaternion.Euler(new Vector3(2.33f, 327, 0));
		Quaternion startRotation = _transform.rotation;
		
		Vector3 startPosition = target.localPosition;
		Vector3 endPosition = new Vector3(2.6f, 0.5f, 0.5f);
		float start = Time.time;
		while (Time.time < start + 0.5f) {
			_transform.rotation = Quaternion.Lerp(startRotation, targetRotation, (Time.time - start) / 0.5f);
			target.localPosition = Vector3.Lerp(startPosition, endPosition, (Time.time - start) / 0.5f);
			distance = Mathf.Lerp(startDistance, endDistance, (Time.time - start) / 0.5f);
			yield return new WaitForEndOfFrame();
		}
		
		cameraType = CameraType.PLAYNOW;
	}

	IEnumerator cameraAnimationForTire() {
		canMove = false;
		
		Quaternion targetRotation = Quaternion.Euler(new Vector3(10, 180, 0));
		Quaternion startRotation = _transform.rotation;

		float start = Time.time;
		while (Time.time < start + 0.5f) {
			_transform.rotation = Quaternion.Lerp(startRotation, targetRotation, (Time.time - start) / 0.5f);
			yield return new WaitForEndOfFrame();
		}
		
		canMove = true;
		
		cameraType = CameraType.TIRE;
	}

	void LateUpdate() {
		if (canAuto) {
			// Auto-spin turns 3 degrees per second around world up, whether or not canMove is set.
			_transform.Rotate(new Vector3(0, Time.deltaTime * 3.0f, 0), Space.World);
		}

		if (canMove) {
			
			// Input is ignored while the garage scroller is dragged, but velocity from earlier
			// frames still applies below.
			if (GarageController.isScrollerDragging == false) {

				// The mouse is read only when there are no touches; its delta is measured against
				// lastMousePos from the previous frame.
				if (Input.touchCount == 0 && Input.GetMouseButton (0)) {
					Vector3 cursorDelta = Input.mousePosition - lastMousePos;
					
					cursorVelocity.x += cursorDelta.x * cursorSpeed.x * .2f;
					cursorVelocity.y -= cursorDelta.y * cursorSpeed.y * .2f;
				}

				if (Input.touchCount == 1) {
					cursorVelocity.x += Input.GetTouch (0).deltaPosition.x * cursorSpeed.x * .2f;
					cursorVelocity.y -= Input.GetTouch (0).deltaPosition.y * cursorSpeed.y * .2f;
				}
				
				if (Input.touchCount == 2) {
					// The first pinch frame only records the finger spacing. After that, spreading
					// the fingers lowers targetDistance: a 50 px spread with cursorSpeed.z of 1
					// gives -50 × 0.01 = -0.5, moving the camera closer.
					if (_pinchDist == 0) {
						_pinchDist = Vector2.Distance (Input.GetTouch (0).position, Input.GetTouch (1).position);
					} else {
						targetDistance += (_pinchDist - (Vector2.Distance (Input.GetTouch (0).position, Input.GetTouch (1).position))) * .010f * cursorSpeed.z;
						_pinchDist = Vector2.Distance (Input.GetTouch (0).position, Input.GetTouch (1).position);
					}
					
					if (targetDistance < minDistance) {
						targetDistance = minDistance;
					} else if (targetDistance > maxDistance){
						targetDistance = maxDistance;
					}
				} else {
					// Any frame without exactly two touches ends the pinch, so the next one starts
					// from a fresh baseline.
					_pinchDist = 0;
				}
			}
			
			_transform.Rotate (new Vector3(0, cursorVelocity.x * Time.deltaTime, 0), Space.World);

			// Pitch is applied only if the resulting x angle stays between 10 and 60 degrees;
			// otherwise this frame's pitch is dropped while yaw still applies.
			if (_transform.eulerAngles.x + cursorVelocity.y * Time.deltaTime < 60 && _transform.eulerAngles.x + cursorVelocity.y * Time.deltaTime > 10) {
				_transform.Rotate (new Vector3(cursorVelocity.y * Time.deltaTime, 0, 0), Space.Self);
			}
			
			targetDistance = Mathf.Clamp (targetDistance + cursorVelocity.z, minDistance, maxDistance);

			// Distance eases toward targetDistance each frame at zoomSpeed rather than jumping.
			distance = Mathf.Lerp(distance, targetDistance, Time.deltaTime * zoomSpeed);
		}
		
		// Velocity decays toward zero every frame, even with input off, which gives a drag its
		// glide.
		cursorVelocity.x = Mathf.Lerp (cursorVelocity.x, 0.0f, Time.deltaTime * dampening.x);
		cursorVelocity.y = Mathf.Lerp (cursorVelocity.y, 0.0f, Time.deltaTime * dampening.y);

		// Calculate shadow ratio
		float directDotFactor = Vector3.Dot(transform.forward, Vector3.right);
		float shadowRatio =  -0.5f * (Mathf.Cos(Mathf.PI * Mathf.Abs(directDotFactor)) - 1);

		// Runs every frame after any rotation change, so coroutine changes to rotation, distance
		// or target show up here.
		_transform.position = _transform.rotation * new Vector3(0, 0, -distance) + target.position;
		
		cursorVelocity.z = 0;
		
		// Stored each frame so the next mouse delta is measured from here.
		lastMousePos = Input.mousePosition;
	}

	/// <summary>
	/// Removing with a new delegate works because delegates compare equal by target and method.
	/// </summary>
	void OnDisable() {
		GarageController.bottomMenuExpanded -= new GarageController.bottomMenuExpandedHandler (bottomMenuExpanded);
		DataController.qualityChanged -= new DataController.qualityChangedDelegate(qualityChanged);
	}

	void OnEnable() {
		GarageController.bottomMenuExpanded += new GarageController.bottomMenuExpandedHandler (bottomMenuExpanded);
		DataController.qualityChanged += new DataController.qualityChangedDelegate(qualityChanged);
	}

	void qualityChanged (int newQuality) {
	}

	public void setCameraType(CameraType newType) {
		// Clears leftover drag so the scripted move starts from rest, and stops a view's move still
		// running so only the new one sets the camera.
		cursorVelocity = Vector3.zero;
		StopAllCoroutines ();

		switch (newType) {
		case CameraType.PLAYNOW:
			StartCoroutine (cameraAnimationForPlayNow()); 
			break;
		case CameraType.GARAGE:
			StartCoroutine (cameraAnimationForGarage());
			break;
		case CameraType.TIRE:
			StartCoroutine (cameraAnimationForTire());
			break;
		case CameraType.PICKER:
			StartCoroutine (cameraAnimationForPicker());
			break;
		}
	}

	void Start() {
		_transform = transform;
	}

	public static GarageCameraController instance{
		get {
			if(_instance == null){
				_instance = FindObjectOfType<GarageCameraController>();
			}
			
			return _instance;
		}
	}
}
