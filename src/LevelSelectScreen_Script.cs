/*
 * Shows the level grid for one zone and turns taps into actions. Start caches each top button's
 * Visual_Group for the wobble and paints selectedZone, and changeZone repaints the grid from that
 * zone's Level array. Each frame, unless MenuSelect_Script.disableAllClicks is set, a tap is
 * tracked from press to release and the buttons wobble. An open level loads, and the single
 * video-unlockable level opens the video ad popup and blocks menu clicks.
 */
using UnityEngine;

/// <summary>
/// Level select screen (MenuGroup/LevelSelectScreen): the 11 levels of selectedZone, each open or
/// locked with its stars. Each level button's parent holds Visual_Group/Lock, Visual_Group/Video,
/// Visual_Group/Star_1..3 and Visual_Group/Number.
/// </summary>
public class LevelSelectScreen_Script : MonoBehaviour {

	/// <summary>
	/// Static, so the zone set by changeZone is still the one Start paints next time.
	/// </summary>
	public static int selectedZone = 1;

	public Transform[] buttonTlist; //0 back, 1 jigsaw
	public Transform[] levelButtonsTList;
	public Camera cam;
	public MenuSelect_Script menuSelectScript_H;

	private ActiveButton activeButton;
	private Transform[] allButtonVTlist;

	void Start () {
		activeButton = null;
		allButtonVTlist = new Transform[buttonTlist.Length];
		for(int i = 0; i < buttonTlist.Length; i++){
			allButtonVTlist[i] = buttonTlist[i].parent.Find("Visual_Group");
		}
		changeZone(selectedZone);
	}

	void Update () {
		// While set, the whole frame is skipped: no taps, no Escape and no wobble.
		if(MenuSelect_Script.disableAllClicks){
			return;
		}
		getButtonClicks();
		ButtonDance();
		if(Input.GetKeyDown(KeyCode.Escape)){
			print("Back");
			menuSelectScript_H.changeScreen(Screens.ZoneSelectScreen);
		}
	}

	/// <summary>
	/// Zones 2, 3 and 4 pick their own arrays; any other number, 1 included, falls back to zone 1.
	/// </summary>
	Level[] ZoneLevels(int zone){
		if(zone == 2) return GameControler_Script.levelsZone2;
		if(zone == 3) return GameControler_Script.levelsZone3;
		if(zone == 4) return GameControler_Script.levelsZoneHard1;
		return GameControler_Script.levelsZone1;
	}

	/// <summary>
	/// Index of the first locked level that follows an open one (it can be opened by a video), or -1.
	/// </summary>
	int VideoUnlockIndex(Level[] levels){
		// Starts at 1, so level 1 can never be the video level. Unlock flags T, T, F, F give 2;
		// all open or all locked give -1.
		for(int i = 1; i < levels.Length; i++){
			if(!levels[i].unlockedFlag && levels[i - 1].unlockedFlag){
				return i;
			}
		}
		return -1;
	}

	public void changeZone(int zone){
		selectedZone = zone;
		Level[] levels = ZoneLevels(zone);
		int videoIndex = VideoUnlockIndex(levels);
		// Button i shows levels[i], so the zone's array must have at least as many entries as
		// there are level buttons.
		for(int i = 0; i < levelButtonsTList.Length; i++){
			Transform group = levelButtonsTList[i].parent;
			group.Find("Visual_Group/Lock").renderer.enabled = !levels[i].unlockedFlag;
			group.Find("Visual_Group/Video").renderer.enabled = i == videoIndex;
			for(int s = 1; s <= 3; s++){
				// Stars show only on open levels: a level with 2 stars lights Star_1 and Star_2.
				group.Find("Visual_Group/Star_" + s).renderer.enabled = levels[i].unlockedFlag && levels[i].starsCollected >= s;
			}
			group.Find("Visual_Group/Number").GetComponent<UILabel>().text = "" + (i + 1);
		}
	}

	void getButtonClicks(){
		int i;
		// On press the later match wins; type 1 marks top buttons and type 2 marks level buttons.
		if(Input.GetMouseButtonDown(0)){
			activeButton = null;
			for(i = 0; i < buttonTlist.Length; i++){
				if(buttonClicked(buttonTlist[i])){
					activeButton = new ActiveButton(buttonTlist[i], buttonTlist[i].parent.localScale, 1, i);
				}
			}
			for(i = 0; i < levelButtonsTList.Length; i++){
				if(buttonClicked(levelButtonsTList[i])){
					activeButton = new ActiveButton(levelButtonsTList[i], levelButtonsTList[i].parent.localScale, 2, i);
				}
			}
		}
		// While held, the button grows with the pointer over it and shrinks back when the pointer
		// slides off.
		if(activeButton != null){
			if(buttonClicked(activeButton.buttonT)){
				activeButton.growScale(0);
			}else{
				activeButton.resetScale();
			}
		}
		// The action runs only if the release is over the same button, so dragging off cancels the
		// tap.
		if(Input.GetMouseButtonUp(0) && activeButton != null){
			if(buttonClicked(activeButton.buttonT)){
				GameControler_Script.instance.PlayTapSound();
				if(activeButton.buttonType == 1){
					doButtonAction(activeButton.buttonIndex);
				}else if(activeButton.buttonType == 2){
					doLevelButtonAction(activeButton.buttonIndex);
				}
			}
			activeButton.resetScale();
			activeButton = null;
		}
	}

	bool buttonClicked(Transform b){
		RaycastHit hit;
		if(Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit)){
			// Compares names, not objects, so two buttons with the same name count as each other.
			return hit.transform.name == b.name;
		}
		return false;
	}

	void doButtonAction(int index){
		if(index == 0){
			print("Back");
			menuSelectScript_H.changeScreen(Screens.ZoneSelectScreen);
		}else if(index == 1){
			print("Jigsaw Screen for Zone " + selectedZone);
			AnalyticsManager.logEvent("Jigsaw Screen for Zone " + selectedZone);
			Jigsaw_Script.zoneNumber = selectedZone;
			menuSelectScript_H.changeScreen(Screens.JigsawScreen);
		}
	}

	void doLevelButtonAction(int index){
		Level[] levels = ZoneLevels(selectedZone);
		// An open level loads with its one-based number; a locked level that is not the video
		// level does nothing.
		if(levels[index].unlockedFlag){
			print("Level " + selectedZone + "-" + (index + 1) + " Selected");
			InGame_Script.firstTimeFromMenu = true;
			Camera_Script.cameraInitialZoomFlag = 1;
			StartCoroutine(GameControler_Script.instance.LoadLevel(selectedZone, index + 1));
		}else if(index == VideoUnlockIndex(levels)){
			print("Unlock Level " + (index + 1) + " by Video");
			WatchVideoAd_Script.levelToUnlock = index;
			WatchVideoAd_Script.zoneToUnlock = selectedZone;
			// The popup reads levelToUnlock and zoneToUnlock; menu clicks stay off until
			// disableAllClicks is cleared.
			Instantiate(menuSelectScript_H.watchVideoAdPrefab);
			MenuSelect_Script.disableAllClicks = true;
		}
	}

	void ButtonDance(){
		float x, y;
		float offset = 1f/(allButtonVTlist.Length + 1);
		for(int i = 0; i < allButtonVTlist.Length; i++){
			// Noise minus 0.5, times 0.4, keeps x and y near -0.2 to 0.2: buttons drift about 0.1,
			// tilt up to about 10 degrees and scale about 0.9 to 1.1; with two buttons their
			// phases are 1/3 apart.
			x = (Mathf.PerlinNoise(Time.time*0.7f + offset*i, 0) - 0.5f)*0.4f;
			y = (Mathf.PerlinNoise(0, Time.time*0.7f + offset*i) - 0.5f)*0.4f;
			allButtonVTlist[i].localPosition = new Vector3(x*0.5f, y*0.5f, 0);
			allButtonVTlist[i].localEulerAngles = new Vector3(0, 0, x*50);
			allButtonVTlist[i].localScale = new Vector3(x/2 + 1, y/2 + 1, 1);
		}
	}
}
