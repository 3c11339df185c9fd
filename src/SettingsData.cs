/*
 * Serializable settings that hold only the list of coin packs.
 */
using System.Collections.Generic;

[System.Serializable]
public class SettingsData {
	public List<CoinPackData> coinPacks;
}
