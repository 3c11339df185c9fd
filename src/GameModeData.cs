/*
 * Inspector record tying a menu object and its high-score label to a game type and lane type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GameModeData {
	public GameObject go;
	public Text highScoreLabel;
	public GameType gameType;
	public LaneType laneType;
}
