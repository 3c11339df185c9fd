/*
 * Runs the mode-select menu, where four mode entries named mode0 to mode3 and two lane toggles
 * named mode11 and mode22 all go through buttonModeClicked. That method records the choice in
 * curMode and curObj and in static fields of ApplicationController and LevelMenuController. Start
 * has to run before any click, because it fills Items with each entry's choose marker and
 * InitChosen then restores the mode saved under PREMODELE. updateHighScores picks a score set by
 * whether change11 or change22 is active, and messagea shows a score only for modes 1 and 2.
 * Transitions play legacy Animation clips found by hierarchy path, and NextClick hands off to
 * customPass for mode0 or to the level menu for the other modes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ModeSelectController : MonoBehaviour {
	/// <summary>
	/// Six car kinds numbered 0 to 5; CarModeAndName pairs one of them with a label and a sprite.
	/// </summary>
	[SerializeField]
	public enum CarModeEnum {
		carOne=0,
		carTwo=1,
		carThree=2,
		carFour=3,
		carFive=4,
		carSix=5,
 	}
	/// <summary>
	/// Serializable so the entries of messageForCarMode can be set in the Inspector; display and
	/// NextClick read the entry at GarageController.currentCarIndex, so the array needs one entry
	/// for every car index that can occur.
	/// </summary>
	[System.Serializable]	
	public class CarModeAndName
	{
		public string nameForKind;
		public Sprite carPic;
		public CarModeEnum enuma; 
	}
    /// <summary>
    /// Root of the menu: display and hide switch it on and off, and Start looks up center/mode0 to
    /// center/mode3 under it.
    /// </summary>
    public GameObject containerGO;
    /// <summary>
    /// Indexed by mode number; updateHighScores writes indexes 0 to 3, so at least four entries are
    /// needed.
    /// </summary>
    public GameModeData[] gameModes;
	public GameObject customPass;
	/// <summary>
	/// Static, so it outlives this component: InitChosen clears it on the first run, and only later
	/// runs can skip ahead through NextClick.
	/// </summary>
	private static bool firstOrNot = true;
	/// <summary>
	/// Lane markers; every write in this class sets change11 and change22 to opposite states, and
	/// updateHighScores, otherModes and display decide by reading change11 alone.
	/// </summary>
	public GameObject change11;
	public GameObject change22;
	/// <summary>
	/// Keeps the running mode transition so the next mode click can stop it before starting
	/// another.
	/// </summary>
	private IEnumerator modeAnimation;
	public void buttonBackClicked() {
		DailyBonusController.instance.buttonCloseClicked();
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
        hide();
        GarageController.instance.display();
	}
 
	/// <summary>
	/// Branches on the clicked object's name: mode11 and mode22 switch lanes, and any other name is
	/// treated as a mode entry.
	/// </summary>
	public void buttonModeClicked(GameObject modeObject){
		if (modeObject.name == "mode11") {
			// The lane type is set before the early return below, so clicking the toggle that is
			// already active still writes TWOLANES but changes nothing else.
			ApplicationController.laneType = LaneType.TWOLANES;
			bool hasBeenChanged = false;
			if(!change11.activeSelf){
				hasBeenChanged=true;
			}
			// Returns when change11 is already active, so a repeat click replays no animation and
			// leaves the scores alone.
			if(!hasBeenChanged){
				return ;
			}
			change22.SetActive (false);
			change11.SetActive (true);
			StopCoroutine (animations(true));
			// animations(false) plays unWay on Twoway and, one frame later, Way on Oneway.
			StartCoroutine (animations(false));
			// Scores are refreshed after the markers change, because updateHighScores chooses the
			// score set by reading change11.
			updateHighScores();
			// messagea copies the label just written; for example, curMode 2 with change11 active
			// shows highscoreForTimeAttack, and modes 0 and 3 show empty text.
			if(curMode == 1){
				messagea.text = gameModes[1].highScoreLabel.text;
			} else if( curMode==2){
				messagea.text = gameModes[2].highScoreLabel.text;
			}else {
				messagea.text = string.Empty;
			}
		}else if(modeObject.name == "mode22"){
			// Same steps as the mode11 branch, mirrored: four lanes, change22 shown, and the
			// Twoway label brought in.
			ApplicationController.laneType = LaneType.FOURLANES;
			bool hasBeenChanged = false;
			if(!change22.activeSelf){
				hasBeenChanged=true;
			}
			if(!hasBeenChanged){
				return ;
			}
			change11.SetActive (false);
			change22.SetActive (true);			
			StopCoroutine (animations(false));
			StartCoroutine (animations(true));
			updateHighScores();
			if(curMode == 1){
				messagea.text = gameModes[1].highScoreLabel.text;
			} else if( curMode==2){
				messagea.text = gameModes[2].highScoreLabel.text;
			}else {
				messagea.text = string.Empty;
			}
		} else {
			// Clicking the mode already shown does nothing; curObj must be set before this point,
			// which InitChosen does from Start.
			if (modeObject.name == curObj.name) {
				return;
			}
			// Stops a transition that is still in progress, so two sequences never drive the same
			// panels at once.
			if (modeAnimation != null) {
				StopCoroutine (modeAnimation);
			}
			// Built while curObj still holds the old mode, so the coroutine can hide that mode
			// before it shows the new one.
			modeAnimation = animationsForMode (curObj, modeObject);
			StartCoroutine (modeAnimation);
			curObj = modeObject;
            // Finds the index by matching names mode0 to mode3; any other name leaves curMode, the
            // markers and modeIndex as they were, although curObj has already changed.
            for (int i = 0; i < 4; i++)
            {
				if (modeObject.name == "mode" + i) {
                SetItemfalse(i);
					// Passes the chosen mode index on to the level menu.
					LevelMenuController.modeIndex =i;
					//text change here
					if(i == 1){
						messagea.text = gameModes[1].highScoreLabel.text;
					} else if( i==2){
						messagea.text = gameModes[2].highScoreLabel.text;
					}else {
						messagea.text = string.Empty;
					}
                    curMode = i;
                }
            }
		}	
	}
	/// <summary>
	/// Swaps the way labels: false hides Twoway and shows Oneway, true does the reverse, and the
	/// out clip starts one frame before the in clip.
	/// </summary>
	private IEnumerator animations(bool isModeForTwoWay){
		if(!isModeForTwoWay){
			// The paths are relative to this GameObject; if a child is renamed, Find returns null
			// and the next call throws.
			Animation outTwoWay = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/WAY/Twoway").gameObject.GetComponent<Animation> ();
			outTwoWay.Play ("unWay");
			yield return null;
			Animation goOneWay = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/WAY/Oneway").gameObject.GetComponent<Animation> ();	
			goOneWay.Play ("Way");
		}else if(isModeForTwoWay){
			Animation outOneWay = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/WAY/Oneway").gameObject.GetComponent<Animation> ();
			outOneWay.Play ("unWay");
			yield return null;
			Animation goTwoWay = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/WAY/Twoway").gameObject.GetComponent<Animation> ();	
			goTwoWay.Play ("Way");
		}
	}
	/// <summary>
	/// Plays the exit clips of lastMode, then the enter clips of mode, yielding a frame between
	/// steps; modes 1 and 2 also hide and show the Highscore text.
	/// </summary>
	private IEnumerator animationsForMode(GameObject lastMode,GameObject mode){
		switch(lastMode.name){
		case "mode0":{
				// Leaving mode0 brings back the way label for the current lane type, because
				// entering mode0 hides both Oneway and Twoway.
				if(ApplicationController.laneType == LaneType.TWOLANES)
				{
					StopCoroutine(animations(true));
					StartCoroutine (animations(false));					
				}else{
					StopCoroutine(animations(false));
					StartCoroutine (animations(true));
				}
				Animation outCareer = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/Mode/CareerMod").gameObject.GetComponent<Animation> ();
				outCareer.Play ("unMode");
				yield return null;
				break;}
		case "mode1":{
				Animation outEndlessMod = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/Mode/EndlessMod").gameObject.GetComponent<Animation> ();
				outEndlessMod.Play ("unMode");	
				yield return null;
				{
					Animation outScore = gameObject.transform.Find ("modeSelectContainer/right/Highscore/Text").gameObject.GetComponent<Animation> ();
					outScore.Play ("unScore");	
				}
				yield return null;
				break;}
		case "mode2":{
				Animation outTimeMod = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/Mode/TimeMod").gameObject.GetComponent<Animation> ();
				outTimeMod.Play ("unMode");	
				yield return null;
				{
					Animation outScore = gameObject.transform.Find ("modeSelectContainer/right/Highscore/Text").gameObject.GetComponent<Animation> ();
					outScore.Play ("unScore");	
				}
				yield return null;
				break;}
		case "mode3":{
				Animation outFreeMod = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/Mode/FreeMod").gameObject.GetComponent<Animation> ();
				outFreeMod.Play ("unMode");
				yield return null;
				break;}		
		}
		switch(mode.name){
		// Entering mode0 hides both way labels before CareerMod comes in.
		case "mode0":{
				Animation outOneWay = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/WAY/Oneway").gameObject.GetComponent<Animation> ();
				outOneWay.Play ("unWay");	
				yield return null;
				Animation outTwoWay = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/WAY/Twoway").gameObject.GetComponent<Animation> ();
				outTwoWay.Play ("unWay");
				yield return null;
				Animation goCareer = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/Mode/CareerMod").gameObject.GetComponent<Animation> ();
				goCareer.Play ("Mode");
				break;}
		case "mode1":{
				Animation goEndlessMod = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/Mode/EndlessMod").gameObject.GetComponent<Animation> ();
				goEndlessMod.Play ("Mode");
				yield return null;	
				{
					Animation goScore = gameObject.transform.Find ("modeSelectContainer/right/Highscore/Text").gameObject.GetComponent<Animation> ();
					goScore.Play ("Score");	
				}
				yield return null;
				break;
			}
	
		case "mode2":{
				Animation goTimeMod = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/Mode/TimeMod").gameObject.GetComponent<Animation> ();
				goTimeMod.Play ("Mode");	
				yield return null;
				{
					Animation goScore = gameObject.transform.Find ("modeSelectContainer/right/Highscore/Text").gameObject.GetComponent<Animation> ();
					goScore.Play ("Score");	
				}
				yield return null;
				break;}
		case "mode3":{
				Animation goFreeMod = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/Mode/FreeMod").gameObject.GetComponent<Animation> ();
				goFreeMod.Play ("Mode");
				break;}
		}
		yield return null;
	}

	/// <summary>
	/// Plays unseason on the season panel at index 0 to 3 (Spring, Summer, Autumn, Winter); any
	/// other index only waits one frame.
	/// </summary>
	public IEnumerator animationOutForLevel(int index){
		switch (index) {
		case 0:{
				Animation outSpring = gameObject.transform.Find ("levelSelectContainer/ImageGo/SceneDetail/Season/Spring").gameObject.GetComponent<Animation>();
				outSpring.Play ("unseason");
				break;}
		case 1:{
				Animation outSummer = gameObject.transform.Find ("levelSelectContainer/ImageGo/SceneDetail/Season/Summer").gameObject.GetComponent<Animation>();
				outSummer.Play ("unseason");
				break;}
		case 2:{
				Animation outAutumn = gameObject.transform.Find ("levelSelectContainer/ImageGo/SceneDetail/Season/Autumn").gameObject.GetComponent<Animation>();
				outAutumn.Play ("unseason");
				break;}
		case 3:{
				Animation outWinter = gameObject.transform.Find ("levelSelectContainer/ImageGo/SceneDetail/Season/Winter").gameObject.GetComponent<Animation>();
				outWinter.Play ("unseason");
				break;}
		}
		yield return null;
	}
	/// <summary>
	/// Counterpart of animationOutForLevel that plays the season clip; any index outside 0 to 3
	/// plays nothing.
	/// </summary>
	public IEnumerator animationForLevel(int index){
		switch (index) {
		case 0:{
				Animation goSpring = gameObject.transform.Find ("levelSelectContainer/ImageGo/SceneDetail/Season/Spring").gameObject.GetComponent<Animation>();
				goSpring.Play ("season");
				break;}
		case 1:{
				Animation goSummer = gameObject.transform.Find ("levelSelectContainer/ImageGo/SceneDetail/Season/Summer").gameObject.GetComponent<Animation>();
				goSummer.Play ("season");
				break;}
		case 2:{
				Animation goAutumn = gameObject.transform.Find ("levelSelectContainer/ImageGo/SceneDetail/Season/Autumn").gameObject.GetComponent<Animation>();
				goAutumn.Play ("season");
				break;}
		case 3:{
				Animation goWinter = gameObject.transform.Find ("levelSelectContainer/ImageGo/SceneDetail/Season/Winter").gameObject.GetComponent<Animation>();
				goWinter.Play ("season");
				break;}
		}
		yield return null;
	}
	/// <summary>
	/// The selected mode entry, which is the parent of Items[curMode]; NextClick and display read
	/// its name, so it must be set before they run.
	/// </summary>
	public GameObject curObj;
    

    /// <summary>
    /// mode0 opens customPass, filled with the current car's sprite and name; every other mode goes
    /// on through otherModes. Both paths save curMode under PREMODELE so that InitChosen restores
    /// it next time.
    /// </summary>
    public void NextClick() {
		if(curObj.name == "mode0"){
			MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
			instance.hide();
			ApplicationController.isPreferences = true;
			customPass.SetActive (true);
			customPass.GetComponent<Selected>().gogogo();
			//  set the mode car picture
			customPass.transform.Find ("ImageGo/CarDetail/Car").gameObject.GetComponent<Image>().sprite =  messageForCarMode [GetComponent<GarageController>().currentCarIndex].carPic ;
			//  set the mode car words
			customPass.transform.Find ("ImageGo/CarDetail/Text").gameObject.GetComponent<Text>().text =  messageForCarMode [GetComponent<GarageController>().currentCarIndex].nameForKind ;
			PlayerPrefs.SetInt ("PREMODELE",curMode);
		}
		else{
			otherModes();
			ApplicationController.isPreferences = false;
			PlayerPrefs.SetInt ("PREMODELE",curMode);
		}
    }

	/// <summary>
	/// Writes a lane type into the chosen mode's data, FOURLANES when change11 is active and
	/// TWOLANES otherwise, then hides this menu and shows the level menu.
	/// </summary>
	private void otherModes(){
		if(change11.activeSelf){
			gameModes[curMode].laneType = LaneType.FOURLANES;
		}else{
			gameModes[curMode].laneType = LaneType.TWOLANES;
		}
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		instance.hide();
		LevelMenuController.instance.display();
	}
	/// <summary>
	/// Indexed by GarageController.currentCarIndex.
	/// </summary>
	public ModeSelectController.CarModeAndName[] messageForCarMode;
	/// <summary>
	/// Shows the score for modes 1 and 2 and is empty for the other modes.
	/// </summary>
	public Text messagea;
	public Transform CarDetail;
    /// <summary>
    /// GetComponent looks only on this GameObject, so GarageController must sit on the same object
    /// as this controller.
    /// </summary>
    public void display() {
		//  set the mode car picture
		CarDetail.Find ("Car").gameObject.GetComponent<Image>().sprite = messageForCarMode[GetComponent<GarageController>().currentCarIndex].carPic ;
		//  set the mode car words
		CarDetail.Find ("Text").gameObject.GetComponent<Text>().text = messageForCarMode[GetComponent<GarageController>().currentCarIndex].nameForKind ;
		// Refreshed before the menu appears so the labels match the current change11 state.
		updateHighScores();
		MenuController.menuState = MenuState.MODESELECT;
        containerGO.SetActive(true);
        SharedMenusController.instance.signInActive = true;
        SharedMenusController.instance.displayCenterBG();
		{
			// Replays the enter clips for curObj; for modes 1 and 2 the way label follows
			// change11, and an unknown name plays nothing.
			switch(curObj.name){
			case "mode0":
				{
					Animation goCareer = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/Mode/CareerMod").gameObject.GetComponent<Animation> ();
					goCareer.Play ("Mode");
					break;
				}
			case "mode1":
				{
					if(change11.activeSelf){
						Animation goOneWay = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/WAY/Oneway").gameObject.GetComponent<Animation> ();
						goOneWay.Play ("Way");
					}else{
						Animation goTwoWay = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/WAY/Twoway").gameObject.GetComponent<Animation> ();
						goTwoWay.Play ("Way");
					}
					Animation goEndlessMod = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/Mode/EndlessMod").gameObject.GetComponent<Animation> ();
					goEndlessMod.Play ("Mode");
					Animation goScore = gameObject.transform.Find ("modeSelectContainer/right/Highscore/Text").gameObject.GetComponent<Animation> ();
					goScore.Play ("Score");	
					break;
				}
			case "mode2":
				{
					if(change11.activeSelf){
						Animation goOneWay = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/WAY/Oneway").gameObject.GetComponent<Animation> ();
						goOneWay.Play ("Way");
					}else{
						Animation goTwoWay = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/WAY/Twoway").gameObject.GetComponent<Animation> ();
						goTwoWay.Play ("Way");
					}
					Animation goTimeMod = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/Mode/TimeMod").gameObject.GetComponent<Animation> ();
					goTimeMod.Play ("Mode");
					Animation goScore = gameObject.transform.Find ("modeSelectContainer/right/Highscore/Text").gameObject.GetComponent<Animation> ();
					goScore.Play ("Score");	
					break;
				}
			case "mode3":
				{
					Animation goFreeMod = gameObject.transform.Find ("modeSelectContainer/right/ModeDetail/Mode/FreeMod").gameObject.GetComponent<Animation> ();
					goFreeMod.Play ("Mode");
					break;
				}
			default:
				break;
			}
		}
    }

    /// <summary>
    /// Searches by reference on go and returns the first match, or null when no entry matches.
    /// </summary>
    public GameModeData getGameModeDataByGameObject(GameObject go) {
        for (int i = 0; i < gameModes.Length; i ++) {
            if (gameModes[i].go == go) {
                return gameModes[i];
            }
        }

        return null;
    }

    public void hide() {
        containerGO.SetActive(false);
        SharedMenusController.instance.hideCenterBG();
    }
	/// <summary>
	/// Modes 0 and 3 get empty text; modes 1 and 2 get the one-way scores when change11 is active
	/// and the two-way scores otherwise.
	/// </summary>
	private void updateHighScores() {  
		//when you choose oneway or twoway, here you can change the date of score
		if(change11.activeSelf){
			gameModes[0].highScoreLabel.text = string.Empty;
			gameModes[1].highScoreLabel.text = DataController.instance.highscoreForOneWay.ToString();
			gameModes[2].highScoreLabel.text = DataController.instance.highscoreForTimeAttack.ToString();
			gameModes[3].highScoreLabel.text = string.Empty;
		}else{
			gameModes[0].highScoreLabel.text = string.Empty;
			gameModes[1].highScoreLabel.text = DataController.instance.highscoreForTwoWay.ToString();
			gameModes[2].highScoreLabel.text = DataController.instance.highscoreForTimeAttackAndTwoWay.ToString();
			gameModes[3].highScoreLabel.text = string.Empty;
		}
	}
    // --------------------------------------------
    // Singleton
    // --------------------------------------------
    private static ModeSelectController _instance;
    /// <summary>
    /// Looked up with FindObjectOfType on first use and cached; it stays null while no instance is
    /// in the scene, and the lookup repeats until one is found.
    /// </summary>
    public static ModeSelectController instance {
        get {
            if(_instance == null) {
                _instance = GameObject.FindObjectOfType<ModeSelectController>();
            }

            return _instance;
        }
    }

	/// <summary>
	/// Resets the lane to two lanes on every start, and fills Items before InitChosen because
	/// InitChosen indexes into it.
	/// </summary>
	void Start()
	{        
		change22.SetActive (false);
		change11.SetActive (true);
		ApplicationController.laneType = LaneType.TWOLANES;
		for(int i = 0 ; i<4;i++){
			// Needs a choose child under each of center/mode0 to center/mode3; a missing one makes
			// Find return null and .gameObject throws.
			Items[i] =containerGO.transform.Find ("center/mode"+i+"/choose").gameObject;
		}
		InitChosen ();
	}

	/// <summary>
	/// Restores the saved mode (0 when nothing is saved), takes the marker's parent as curObj,
	/// refreshes the scores and shows only that marker.
	/// </summary>
	private void InitChosen(){
		// Items has four slots, so the stored value must be between 0 and 3.
		curMode = PlayerPrefs.GetInt ("PREMODELE",0);
		LevelMenuController.modeIndex = curMode;
		curObj =Items [curMode].transform.parent.gameObject ;
		updateHighScores();
		if(curMode == 1){
			messagea.text = gameModes[1].highScoreLabel.text;
		} else if( curMode==2){
			messagea.text = gameModes[2].highScoreLabel.text;
		}else {
			messagea.text = string.Empty;
		}
		SetItemfalse(curMode);
		// The first start in a run only restores the mode; a later start with
		// GameController.islevelClick set goes straight on through NextClick and then clears the
		// flag.
		if(firstOrNot == true){
			firstOrNot = false;
		}else if(GameController.islevelClick){
			NextClick ();
			GameController.islevelClick = false;	
		}
	}
	/// <summary>
	/// Mode index 0 to 3; InitChosen overwrites the initial 1 during Start.
	/// </summary>
	public int curMode = 1;
	/// <summary>
	/// Shows only the marker at index and hides the other three; index must be 0 to 3.
	/// </summary>
	private void SetItemfalse(int index){
		for(int i = 0 ; i<4;i++){
			if(i!=index){
				Items[i].SetActive (false);
			}
		}
		Items[index].SetActive (true);
	}
	/// <summary>
	/// One choose marker per mode, filled by Start.
	/// </summary>
	public GameObject[] Items = new GameObject[4]; 
}
