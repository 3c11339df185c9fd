/// <summary>
/// A level of the level menu; id is its theme's name, for example "Spring".
/// </summary>
[System.Serializable]
public class LevelData {
	public string id;
}
