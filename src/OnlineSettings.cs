/*
 * Keeps one settings object alive across scenes: Awake keeps the first instance and destroys any
 * later copy. Start builds the accepted goods ids from the coin packs plus the mini-game ticket
 * id, raises settingsReady and initializes Unity Ads. Every frame a left click restarts an idle
 * timer, and once DataController.free_time seconds pass without a click, is_showAdFree is cleared.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Advertisements;
using System.Collections.Generic;

	public class OnlineSettings : MonoBehaviour {
		public SettingsData settings;
		public static OnlineSettings instance;
		public delegate void settingsReadyHandler();
		public static event settingsReadyHandler settingsReady;
		public delegate void settingsChangedHandler();
		public static event settingsChangedHandler settingsChanged;
		public static bool isUpdating = false, onlineUpdate = false;
		private float init_time;
		public List<string> allgoodsId = new List<string>();

	void Awake(){
		if (OnlineSettings.instance == null) {
			OnlineSettings.instance = this;
		} else {
			DestroyObject(this.gameObject);
			return;
		}
		DontDestroyOnLoad(this.gameObject);
		name = "OnlineSettings";
	}
	//  onliesetting for goods id check
	//  init all goods id
	private void InitAllGoodsId(){
		// settings.coinPacks and MiniGameController.instance must exist by Start; unlike
		// getCoinPackWithID, nothing here checks for null.
		foreach(CoinPackData pack in settings.coinPacks){
			allgoodsId.Add(pack.id);
		}
		allgoodsId.Add (MiniGameController.instance.tickets_id);
	}
	//  for goods
	public bool IsGoodsIdLegel(string _id){
		foreach(string goodsId in allgoodsId){
			if(goodsId.Equals(_id)){
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Returns null when there is no instance, settings or pack list, or when no pack has that id,
	/// since List.Find returns the default value.
	/// </summary>
	public static CoinPackData getCoinPackWithID(string id) {
		if ( instance != null 
		    && instance.settings != null 
		    && instance.settings.coinPacks != null ) {
			return instance.settings.coinPacks.Find(i => i.id == id);
		}
		
		return null;
	}
	
	void Start() {
		InitAllGoodsId();
		if (settingsReady != null)
		{
			settingsReady();
		}
		string gameId = "YOUR_UNITY_ADS_GAME_ID";
		Advertisement.Initialize(gameId, true);
		init_time = Time.realtimeSinceStartup;
		is_showAdFree = true;
	}
	//  This part is for 'no click ads'
	void OnDestroy(){
		if(is_showAdFree){
			is_showAdFree = false;
		}
	}
	private bool is_showAdFree = true;
	void Update ()
	{
		NoClickAdLogic ();
	}
	private void NoClickAdLogic(){
		if (Input.GetMouseButtonDown (0) == true) {
			init_time = Time.realtimeSinceStartup;
			is_showAdFree = true;
		}
		if (Time.realtimeSinceStartup - init_time >= DataController.instance.free_time&&is_showAdFree) {
			is_showAdFree = false;
			init_time = Time.realtimeSinceStartup;
		}
	}
	private IEnumerator updateSettingsFromWeb() {
		if (OnlineSettings.isUpdating) {
			yield break;
		}
			OnlineSettings.isUpdating = true;
		OnlineSettings.isUpdating = false;
	}
	}
