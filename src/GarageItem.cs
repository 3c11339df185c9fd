/// <summary>
/// Something the garage offers for a car; each kind names itself through type.
/// </summary>
[System.Serializable]
public abstract class GarageItem {
	public abstract string type { get; }
}
