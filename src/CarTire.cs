/// <summary>
/// folder is the tire model's number as text (an index into CarSelect.Tiers_Prefab), or "lowpoly".
/// </summary>
[System.Serializable]
public class CarTire : GarageItem {
	public string folder;

	public override string type {
		get {
			return "tire";
		}
	}
}
