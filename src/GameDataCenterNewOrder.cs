/*
 * Holds coin-pack and per-level price lists set in the inspector, reachable through a static
 * Instance that Awake points at the most recently awakened object.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ChargeData_order
{
	public int CoinsNum;
	public float PayPrices;
}


[System.Serializable]
public class LevelData_order
{
	public int PayPrices;
}
public class GameDataCenterNewOrder : MonoBehaviour
{
	public List<ChargeData_order> Game_Charge ;

	public List<LevelData_order> Game_levelprices_order;
	public static GameDataCenterNewOrder Instance;
	void Awake () {
		Instance = this;
	}
}
