/// <summary>
/// Serializable data for one coin pack, identified by its id string.
/// </summary>
[System.Serializable]
public class CoinPackData {
	public string id;
}
