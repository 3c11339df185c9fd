using UnityEngine;

/// <summary>
/// The game's car prefabs, by car index, and tire prefabs, by CarTire.folder number.
/// </summary>
public class CarSelect : MonoBehaviour {
	public static CarSelect Instance;

	public GameObject[] CarPrefabMainView;
	public GameObject[] Tiers_Prefab;

	void Awake() {
		Instance = this;
	}
}
