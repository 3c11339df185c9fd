/*
 * Gives each stop-flare slot one flare object. While switched on, it moves each flare every frame
 * to sit just in front of its container on the side facing the main camera, turned to match the
 * camera.
 */
using UnityEngine;

public class GameFlareController : MonoBehaviour {
	public GameStopFlare[] flares;

	public GameObject flarePrefab;

	private bool _isOn;

	/// <summary>
	/// Must run before toggle or Update, which both read each slot's flare. It instantiates one
	/// prefab per slot and parents it to that slot's container.
	/// </summary>
	public void prepare(){
		// Prepare flare object
		for (int i = 0; i < flares.Length; i ++) {
			GameObject flareObject = Instantiate(flarePrefab);
			flares[i].flare = flareObject.transform;
			flareObject.transform.parent = flares[i].container;
		}
	}

	public void toggle(bool isOn){
		_isOn = isOn;

		for (int i = 0; i < flares.Length; i ++) {
			flares[i].flare.GetComponent<MeshRenderer>().enabled = isOn;
		}
	}

	// Update is called once per frame
	void Update () {
		if (_isOn) {
			for (int i = 0; i < flares.Length; i ++) {
				// Frames with no main camera leave every flare where it was.
				if (Camera.main == null) continue;
				float flareAngle = Quaternion.Angle(flares[i].container.rotation, Camera.main.transform.rotation);

				// Display flare image
				Vector3 flareTargetPosition = Camera.main.transform.position - flares[i].container.position;
				// The flare sits 0.45 units from the container along the line toward the camera,
				// whatever the camera's distance.
				flares[i].flare.position = flares[i].container.position + (flareTargetPosition.normalized * 0.45f);
				flares[i].flare.eulerAngles = new Vector3(Camera.main.transform.eulerAngles.x, Camera.main.transform.eulerAngles.y, -Camera.main.transform.eulerAngles.z);
			}
		}
	}
}
