/*
 * Serializable record of an offer: its link, icon, name and coin amount.
 */
using System;
using UnityEngine;

[Serializable]
public class GameOfferData {
	public string url;
	public string icon;
	public string name;
	public int coins;
}
