/// <summary>
/// One car of the game, found by model; CachedCarData copies it for the race.
/// </summary>
[System.Serializable]
public class CarData {
	public string model;
	public CarColor[] availableColors;
	public CarDecal[] availableDecals;
	public CarTire[] availableTires;
	public bool hasExtraLife;
	public float upgradedMaxSpeed;
	public float upgradedBraking;
	public float upgradedHandling;
	public float upgradedAcceleration;
	public int engineSoundID;
	public float enginePitchModifier;
	public CarColor lastSelectedColor;
	public CarDecal lastSelectedDecal;
	public CarTire lastSelectedTire;
	public CarTire lowPolyTires;
	public bool iswholemodel;
}
