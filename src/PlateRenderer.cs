using UnityEngine;

/// <summary>
/// Draws the car's licence plate text.
/// </summary>
public class PlateRenderer : MonoBehaviour {
	public TextMesh plateText;

	private static PlateRenderer _instance;

	public static PlateRenderer instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<PlateRenderer>();
			}
			return _instance;
		}
	}

	public void changeText(string plate) {
		plateText.text = plate;
	}
}
