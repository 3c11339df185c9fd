/// <summary>
/// One career stage: its road, mission and reward. leftDistance is in metres, leftTime in seconds.
/// </summary>
[System.Serializable]
public class CustomPass {
	public int levelID;
	public GameType gameType;
	public LaneType laneType;
	public Season season;
	public ClimateName climate;
	public PassType passType;
	public float leftTime;
	public float leftDistance;
	public float[] everyParts;
	public float extraTimes;
	public int overTake;
	public int contiousOverTake;
	public int rewardCoinsForEveryLevel;
}
