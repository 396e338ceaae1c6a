/*
 * Runs the not-enough-stars popup as a small state machine driven from Update. Outside code sets
 * the static startingStatus to 10; the next frame fills in the star count, centres the popup and
 * grows it from zero, and at state 30 its three buttons take taps. Cancel or Escape parks it again
 * and hands clicks back to the success menu.
 */
using UnityEngine;

/// <summary>
/// Popup in the success menu for a next zone that is still locked: it shows how many more stars
/// open it (20, 40 and 60 in all open zones 2, 3 and the hard zone). States: 0 idle, 10 set up,
/// 20 coming in, 30 taking clicks. Started when outside code sets startingStatus to 10.
/// </summary>
public class NotEnoughStarsGroup_Script : MonoBehaviour {

	public Transform[] buttonTlist; //0 unlock now, 1 levels menu, 2 cancel
	Camera cam;
	ActiveButton activeButton;
	Transform[] allButtonVTlist;

	public static bool disableAllButtonClicks;
	public static int zoneNumberToShow = 2;
	public static int startingStatus;

	float lerpVal;

	void Start () {
		// Start clears both statics, so the popup begins idle with clicks allowed, and parks it at
		// y 1000 until state 10 brings it in.
		startingStatus = 0;
		disableAllButtonClicks = false;
		cam = GameObject.Find("Level_Stage_Group/HUD_Camera").camera;
		allButtonVTlist = new Transform[buttonTlist.Length];
		for(int i = 0; i < buttonTlist.Length; i++){
			allButtonVTlist[i] = buttonTlist[i].parent.Find("Visual_Group");
		}
		transform.localPosition = new Vector3(0f, 1000f, -30f);
	}

	void Update () {
		if(startingStatus == 0){
			return;
		}
		StartingShashka();
		if(startingStatus == 30){
			getButtonClicks();
		}
		ButtonDance();
	}

	public static int StarsNeeded(int zone){
		// Zone z needs 20*(z-1) stars in all, minus those held, clamped 0 to 60: zone 3 with 27
		// stars needs 13; zone 2 with 25 needs 0.
		return Mathf.Clamp(20*(zone - 1) - GameControler_Script.GetTotalStarsCollected(), 0, 60);
	}

	void StartingShashka(){
		if(startingStatus == 10){
			transform.Find("Text_Group/starsNeeded").GetComponent<UILabel>().text = "" + StarsNeeded(zoneNumberToShow);
			transform.localPosition = new Vector3(0f, 0f, -30f);
			transform.localScale = new Vector3(0f, 0f, 0f);
			lerpVal = 0f;
			startingStatus = 20;
		}else if(startingStatus == 20){
			// Scale follows sin(lerpVal), easing out toward 1; at 3 per second lerpVal passes
			// 1.54, just short of the sine's peak, after about half a second, and the scale then
			// snaps to 1.
			lerpVal += Time.deltaTime*3f;
			transform.localScale = Vector3.Lerp(new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), Mathf.Sin(lerpVal));
			if(lerpVal > 1.54f){
				transform.localScale = new Vector3(1f, 1f, 1f);
				startingStatus = 30;
			}
		}
	}

	void getButtonClicks(){
		// Set by Unlock Now or Levels Menu, which stops taps and Escape here from then on.
		if(disableAllButtonClicks){
			return;
		}
		if(Input.GetKeyDown(KeyCode.Escape)){
			ClosePopup();
		}
		if(Input.GetMouseButtonDown(0)){
			activeButton = null;
			for(int i = 0; i < buttonTlist.Length; i++){
				if(buttonClicked(buttonTlist[i])){
					activeButton = new ActiveButton(buttonTlist[i], buttonTlist[i].parent.localScale, 1, i);
				}
			}
		}
		if(activeButton != null){
			if(buttonClicked(activeButton.buttonT)){
				activeButton.growScale(0f);
			}else{
				activeButton.resetScale();
			}
		}
		// Only a release over the pressed button acts; dragging off it cancels.
		if(Input.GetMouseButtonUp(0) && activeButton != null){
			if(buttonClicked(activeButton.buttonT)){
				Sound_Manager_Script.instance.PlaySound(soundsList.buttonClick);
				doButtonAction(activeButton.buttonIndex);
			}
			activeButton.resetScale();
			activeButton = null;
		}
	}

	bool buttonClicked(Transform b){
		RaycastHit hit;
		if(Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit)){
			return hit.transform.name == b.name;
		}
		return false;
	}

	void doButtonAction(int index){
		if(index == 0){
			print("Unlock Now in Not Enough Stars for Zone " + zoneNumberToShow);
			AnalyticsManager.logEvent("Unlock Now in Not Enough Stars for Zone " + zoneNumberToShow);
			Transform shopT = ((GameObject)Instantiate(GameObject.Find("Main_Controller").GetComponent<InGame_Script>().shopPrefab)).transform;
			shopT.parent = GameObject.Find("HUD_Main_Group").transform;
			shopT.localPosition = new Vector3(0f, 0f, -120f);
			// The shop is placed under HUD_Main_Group at z -120, and this popup's clicks stay off
			// afterwards.
			disableAllButtonClicks = true;
		}else if(index == 1){
			print("Levels Menu in Not Enough Stars");
			disableAllButtonClicks = true;
			transform.parent.gameObject.SendMessage("ExitToMenu");
		}else if(index == 2){
			print("Cancel in Not Enough Stars");
			ClosePopup();
		}
	}

	void ClosePopup(){
		startingStatus = 0;
		transform.localPosition = new Vector3(0f, 1000f, -30f);
		// Hands clicks back to the success menu; this popup's own disableAllButtonClicks is left
		// as it is.
		SuccessMenu_Script.disableAllButtonClicks = false;
	}

	void ButtonDance(){
		float x, y;
		float offset = 1f/(allButtonVTlist.Length + 1);
		for(int i = 0; i < allButtonVTlist.Length; i++){
			x = (Mathf.PerlinNoise(Time.time*0.7f + offset*i, 0) - 0.5f)*0.4f;
			y = (Mathf.PerlinNoise(0, Time.time*0.7f + offset*i) - 0.5f)*0.4f;
			allButtonVTlist[i].localPosition = new Vector3(x*0.5f, y*0.5f, 0);
			// The same noise as the level screen but gentler: tilt up to about 3 degrees and scale
			// about 0.96 to 1.04.
			allButtonVTlist[i].localEulerAngles = new Vector3(0, 0, x*15);
			allButtonVTlist[i].localScale = new Vector3(x/5 + 1, y/5 + 1, 1);
		}
	}
}
