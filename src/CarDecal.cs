/// <summary>
/// The "decal" type marks this garage item as a sticker.
/// </summary>
[System.Serializable]
public class CarDecal : GarageItem {
	public override string type {
		get {
			return "decal";
		}
	}
}
