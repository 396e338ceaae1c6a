/*
 * Runs the main menu screen. On start it lays out a ring of secondary buttons around the docs
 * button, chosen by the Android store build, and parks the remove-ads group off-screen. Each
 * frame, Update drives two state machines: one springs the ring open and shut, and the other waits
 * for a cached ad and the online file before sliding the remove-ads group in. Mouse presses are
 * resolved by raycast against buttonTlist, and the array index chosen picks the action in
 * doButtonAction; arrow keys move a highlight over the same indices. While
 * MenuSelect_Script.disableAllClicks is set, input and the idle wobble stop here, but ring
 * animation continues.
 */
using UnityEngine;
public class MainScreen_Script : MonoBehaviour {
	/// <summary>
	/// Order matters: each index is the action number in doButtonAction. Keyboard navigation reads
	/// entries up to 8 and SetMuteButton reads entry 2, so at least nine entries are needed. Each
	/// entry's parent must hold a Visual_Group child.
	/// </summary>
	public Transform[] buttonTlist;
	public Camera cam;
	/// <summary>
	/// The Visual_Group of each buttonTlist entry, at the same index; ButtonDance wobbles these.
	/// </summary>
	private Transform[] allButtonVTlist;
	public MenuSelect_Script menuSelectScript_H;
	/// <summary>
	/// 0 idle, 10 check the ad cache, 20 wait for caching, 25 wait for the online file, 30 slide-in
	/// animation, 100 finished.
	/// </summary>
	private int removeAdsStatus = 10;
	/// <summary>
	/// Open position of each ring button, indexed like docTransforms; docStartingPos is the point
	/// they collapse into.
	/// </summary>
	private Vector3[] docButtonsFinalPos;
	private Vector3 docStartingPos;
	private Transform[] docTransforms;
	public Texture googleAch;
	public Texture googleLeaderboard;	
	public Texture amazonGC;
	public GameObject exitGamePrefab;
	public GameObject removeAdsPrefab;
	private Vector3 removeAdsGroupStartPosition;
	private ActiveButton activeButton;
	/// <summary>
	/// Sine phase gained per second, shared by the ring and the remove-ads slide; at 7, a sweep
	/// from 0 to 2.2 takes about 0.31 s.
	/// </summary>
	private float docOpeningSpeed = 7;
	private ActiveButton highlightedButton;
	private Vector3 prevMousePosition;
	/// <summary>
	/// Ring state: 0 closed, 10 begin opening, 20 opening, 30 open, 40 begin closing, 50 closing.
	/// </summary>
	private int docStatus;

	/// <summary>
	/// Lerp_ISin_Val is the ring's sine phase and Lerp_Val is the resulting lerp factor.
	/// </summary>
	private float Lerp_ISin_Val,Lerp_Val;
	/// <summary>
	/// Remove-ads timer in states 20 and 25, then the sine phase in state 30.
	/// </summary>
	private float lerpSinValue;

	void Start() {
		int i;
		activeButton = null;
		SetMuteButton();
		// Runs before the ring is built, so docStartingPos below picks up MainDocs after its
		// aspect shift.
		SetButtonsAccordingToAspectRatio();
		allButtonVTlist = new Transform[buttonTlist.Length];
		for (i=0;i<buttonTlist.Length;i++){
			// Transform.Find returns null when there is no such child, which would make
			// ButtonDance throw.
			allButtonVTlist[i] = buttonTlist [i].parent.Find ("Visual_Group");
		}

		int docsNumber = 5;
		float radius = 3f;
		float startAngle = 0;
		// The ring order here must match the array built next, since the angles are assigned by
		// array index. Every build but Amazon's takes the Google layout.
		if(GameControler_Script.currentAndroidBuildType != androidBuildType.Amazon){
			docsNumber = 5;
			// This is π/10, so the five items sit 72° apart starting at 18°.
			startAngle = 0.31415927f;
			transform.Find("MainGC/Visual_Group/Visual").renderer.material.mainTexture = googleAch;
			// By index: MainGC at 18°, MainGCLB at 90°, MainHelp at 162°, MainMute at 234°,
			// MainCredits at 306°.
			docTransforms = new Transform[]{transform.Find("MainGC"),transform.Find("MainGCLB"),transform.Find("MainHelp"),transform.Find("MainMute"),transform.Find("MainCredits")};

			for(i=0;i<docsNumber;i++){
				docTransforms[i].Find("Visual_Group/shadow").renderer.enabled = true;				
			}
			// The background bars are hidden here, but SetDocsButton still scales them.
			transform.Find("docs_bg_hor_group/bg").renderer.enabled = false;
			transform.Find("docs_bg_vert_group/bg").renderer.enabled = false;

			transform.Find("MainGC/Visual_Group/Visual").localScale = new Vector3(0.3f,0.3f,1);
			transform.Find("MainGC/Visual_Group/Visual").localPosition = new Vector3(0,0.1f,0);
			transform.Find("MainGCLB/Visual_Group/Visual").localScale = new Vector3(0.3f,0.3f,1);

		}else if(GameControler_Script.currentAndroidBuildType == androidBuildType.Amazon){
			docsNumber = 4;
			startAngle = 0;
			transform.Find("MainGC/Visual_Group/Visual").renderer.material.mainTexture = amazonGC;			
			// Four items 90° apart from 0°: MainGC on +x, MainHelp on +y, MainMute on −x,
			// MainCredits on −y.
			docTransforms = new Transform[]{transform.Find("MainGC"),transform.Find("MainHelp"),transform.Find("MainMute"),transform.Find("MainCredits")};
			for(i=0;i<docsNumber;i++){
				docTransforms[i].Find("Visual_Group/shadow").renderer.enabled = false;				
			}
			// The leaderboard button has no slot here, so it is moved far out of view; it stays
			// active.
			transform.Find("MainGCLB").localPosition = new Vector3(1000,1000,1000);
		}

		docButtonsFinalPos = new Vector3[docsNumber];
		// The collapse point is the docs button moved 3 units along z.
		docStartingPos = transform.Find("MainDocs").localPosition + new Vector3(0,0,3);
		float angleSegment = Mathf.PI*2/docsNumber;
		for(i=0;i<docsNumber;i++){
			// Example for the Google layout: i=1 gives 72°+18°=90°, an offset of (0,3,0).
			docTransforms[i].localPosition = docStartingPos + new Vector3(radius*Mathf.Cos(i*angleSegment+startAngle),radius*Mathf.Sin(i*angleSegment+startAngle),0);
			docButtonsFinalPos[i] = docTransforms[i].localPosition;
		}
		// The ring starts fully collapsed.
		SetDocsButton(0);



		// The layout position is stored before parking, because the slide animation in
		// RemoveAdsChecker lands back on it.
		removeAdsGroupStartPosition = transform.Find("MainRemoveAds").localPosition;
		transform.Find("MainRemoveAds").localPosition = new Vector3(1000,1000,40);
		// With category "A", the flow stays idle until SetRemoveAdsStatus is called; otherwise it
		// begins at the cache check.
		if(GameControler_Script.categoryNumber == "A"){
			removeAdsStatus = 0;
		}else{
			removeAdsStatus = 10;
		}

		prevMousePosition = new Vector3(0,0,0);
		// The keyboard highlight starts on index 0 and is first grown when GetKeyInputs runs.
		highlightedButton = new ActiveButton(buttonTlist[0],buttonTlist[0].parent.localScale,1,0);
	}
	void Update() {
		// Once the state reaches 100, this call still happens each frame but matches no branch.
		if(removeAdsStatus > 0){
			RemoveAdsChecker();
		}
		// The ring keeps animating even while disableAllClicks is set, so an open or close in
		// progress finishes under an overlay screen. Escape closes the ring before any other
		// Escape handling below: an opening ring closes back from where it is.
		if(docStatus > 0){
			MoveDocumentButtons();
			if(Input.GetKeyDown (KeyCode.Escape)){
				if(docStatus == 20){
					docStatus = 50;
				}else if(docStatus == 30){
					docStatus = 40;
				}
			}
		}
		// Returning here also freezes ButtonDance.
		if(MenuSelect_Script.disableAllClicks){
			return;
		}
		ButtonDance();
		// Trace with the ring open and Escape pressed: the block above has already turned 30 into
		// 40 this frame, so this test fails. Escape closes the ring without also opening the exit
		// menu, and clicks and keys are skipped for that frame.
		if(docStatus == 0 || docStatus == 30){
			if(GameControler_Script.currentAndroidBuildType == androidBuildType.GooglePlayStore || GameControler_Script.currentAndroidBuildType == androidBuildType.MAC){
				if (Input.GetKeyDown (KeyCode.Escape)) {
					ExitGameMenu();
				}
			}
			getButtonClicks();
			GetKeyInputs();
		}
	}
	void getButtonClicks () {		
		int j;
		// Every button is tested, so if several hit tests match, the last index wins. Pressing
		// empty space while the ring is open starts closing it; this method only runs at docStatus
		// 0 or 30.
		if (Input.GetMouseButtonDown(0)){
			activeButton = null;
			for(j = 0; j < buttonTlist.Length; j++){			
				if(buttonClicked(buttonTlist[j])){
					activeButton = new ActiveButton(buttonTlist[j],buttonTlist[j].parent.localScale,1,j);
				}
			}
			if(activeButton == null && docStatus > 0){				
				docStatus = 40;
			}
		}		
		
		// While the mouse is held, the button grows when the pointer is over it and resets when
		// dragged off. Dragging off and releasing therefore cancels the press.
		if (activeButton != null) {
			if (buttonClicked(activeButton.buttonT)){
				activeButton.growScale(0);
			}else{
				activeButton.resetScale();
			}	
		}
		
		if(Input.GetMouseButtonUp(0) && activeButton!=null){			
			if(buttonClicked(activeButton.buttonT)){
				GameControler_Script.instance.PlayTapSound();
				doButtonAction(activeButton.buttonIndex);
			}
			// Index 2 skips resetScale on release; the other buttons are reset.
			if(activeButton.buttonIndex != 2){
				activeButton.resetScale();
			}
			activeButton = null;
		}
		
		
	}
	/// <summary>
	/// Compares names with the first collider along the ray, not object identity, so any object
	/// with the same name counts. A ray that hits nothing returns false.
	/// </summary>
	bool buttonClicked(Transform b){
		RaycastHit hit;
		if(Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit)){
			if (hit.transform.name == b.name) {
				return true;
			}else{
				return false;
			}
		}else{
			return false;			
		}
	}
	/// <summary>
	/// Actions 0–4 snap the ring shut at once. Actions 5, 7, 8 and 9 start the animated close only
	/// when the ring is not already closed. Action 6 toggles the ring, and action 10 leaves it as
	/// it is.
	/// </summary>
	void doButtonAction(int index){
		if(index == 0){
			print("TapToSelect");
			SetDocsButton(0);
			docStatus = 0;
			// If the first level of zone 1 is cleared, the zone select opens; otherwise level 1,1
			// loads straight away with the first-time flags set.
			if(GameControler_Script.levelsZone1[0].clearedFlag){
				AnalyticsManager.logEvent("Zone Select Opened");
				menuSelectScript_H.changeScreen(Screens.ZoneSelectScreen);
			}else{
				InGame_Script.firstTimeFromMenu = true;
				Camera_Script.cameraInitialZoomFlag = 1;
				StartCoroutine(GameControler_Script.instance.LoadLevel (1,1));
			}
		}else if(index == 1){
			print("Credit");
			SetDocsButton(0);
			docStatus = 0;
			AnalyticsManager.logEvent("Credits Opened");
			MenuSelect_Script.disableAllClicks = true;
			menuSelectScript_H.changeScreen(Screens.CreditScreen);
		}else if(index == 2){			
			print ("Settings from Main Screen");
			AnalyticsManager.logEvent("Settings from Main Screen");
			SetDocsButton(0);
			docStatus = 0;
            Instantiate(menuSelectScript_H.settingsScreen);
			MenuSelect_Script.disableAllClicks = true;
		}else if(index == 3){
			print("Help");
			SetDocsButton(0);
			docStatus = 0;
			AnalyticsManager.logEvent("Help Screen Opened");
			menuSelectScript_H.changeScreen(Screens.HelpScreen);
			transform.parent.Find("HelpScreen").GetComponent<HelpScreen_Script>().SetGroupPosToZero();			
		}else if(index == 4){
			print("Shop from Main Screen");
			AnalyticsManager.logEvent("Shop from Main Screen");
			SetDocsButton(0);
			docStatus = 0;
			Instantiate(menuSelectScript_H.shopPrefab);
			MenuSelect_Script.disableAllClicks = true;
		}else if(index == 5){
			if(GameControler_Script.currentAndroidBuildType == androidBuildType.GooglePlayStore){
				print("GPGS Achievements Button");
				AnalyticsManager.logEvent("GPGS Achievements Button");
			}else if(GameControler_Script.currentAndroidBuildType == androidBuildType.Amazon){
				print("GameCircle Button");
				AnalyticsManager.logEvent("GameCircle Button");
			}
			// Without this guard, a closed ring would jump to full size (state 40 calls
			// SetDocsButton(1)) and then shrink.
			if(docStatus > 0){
				docStatus = 40;
			}
			AchCommon_Script.ShowDashboard();						
		}else if(index == 6){
			print("Docs Button");
			// From 0 this gives 10, which opens the ring; from 30 it gives 40, which closes it.
			// Input is only processed in those two states.
			docStatus += 10;
		}else if(index == 7){
			print("More Game Button");
			AnalyticsManager.logEvent("More Apps Button");
			if(docStatus > 0){
				docStatus = 40;
			}
			Ads_Script.showMoreApps("mainMenu");
		}else if(index == 8){
			print("Exit Button");
			if(docStatus > 0){
				docStatus = 40;
			}
			ExitGameMenu();
		}else if(index == 9){
			print("GPGS Leaderboards Button");
			AnalyticsManager.logEvent("GPGS Leaderboards Button");
			if(docStatus > 0){
				docStatus = 40;			
			}
			AchCommon_Script.ShowDashboardLeaderboard();								
		}else if(index == 10){
			print("Remove Ads Button Clicked");	
			AnalyticsManager.logEvent("Remove Ads Button Clicked");
			BringRemoveAdsGroup();
		}
	}
	void MoveDocumentButtons(){

		// The phase rises by deltaTime*7, and the factor is sin(phase)*1.2. It peaks at 1.2 near
		// phase 1.571, overshooting the open layout by 20%. At 2.2 it is about 0.97 and snaps to
		// 1. Closing runs the same curve backwards from 2.2, so the ring bulges out to 1.2 before
		// shrinking and snaps to 0 once the phase goes below 0.
		if(docStatus == 10){
			//START  DOCUMENT BUTTONS OPENING
			Lerp_ISin_Val = 0;
			SetDocsButton(0);
			docStatus = 20;
		}else if(docStatus == 20){
			//DOCUMENT BUTTONS OPENING LERP PROCESS
			Lerp_ISin_Val += Time.deltaTime*docOpeningSpeed;
			Lerp_Val = Mathf.Sin(Lerp_ISin_Val);
			SetDocsButton(Lerp_Val*1.2f);	
			if(Lerp_ISin_Val > 2.2){
				SetDocsButton(1);
				Lerp_ISin_Val = 0;
				docStatus = 30;
			}
		}else if(docStatus == 40){
			//START DOCUMENT BUTTONS CLOSING
			Lerp_ISin_Val = 2.2f;
			SetDocsButton(1);
			docStatus = 50;
		}else if(docStatus == 50){
			//DOCUMENT BUTTONS CLOSING LERP PROCESS
			Lerp_ISin_Val -= Time.deltaTime*docOpeningSpeed;
			Lerp_Val = Mathf.Sin(Lerp_ISin_Val);
			SetDocsButton(Lerp_Val*1.2f);	
			if(Lerp_ISin_Val < 0){
				SetDocsButton(0);
				Lerp_ISin_Val = 0;
				docStatus = 0;
			}
		}
	}
	/// <summary>
	/// Unclamped, unlike Vector3.Lerp, which clamps t to 0..1. The 1.2 overshoot depends on this:
	/// t=1.2 from 0 to 10 gives 12.
	/// </summary>
	Vector3 openVector3Lerp(Vector3 startVector,Vector3 endVector3,float t){
		return new Vector3(startVector.x + (endVector3.x-startVector.x)*t,startVector.y + (endVector3.y-startVector.y)*t,startVector.z + (endVector3.z-startVector.z)*t);
	}
	/// <summary>
	/// Scale runs from 0.5 to 1, so at t=1.2 it is 1.1. The bars grow from zero width (horizontal)
	/// and zero height (vertical). docButtonsFinalPos must be at least as long as docTransforms.
	/// </summary>
	void SetDocsButton(float lerpVal){		
		for (int i=0;i<docTransforms.Length;i++) {
			docTransforms[i].localPosition = openVector3Lerp(docStartingPos,docButtonsFinalPos[i],  lerpVal);
			docTransforms[i].localScale = openVector3Lerp(new Vector3(0.5f,0.5f,0.5f),new Vector3(1f,1f,1f),  lerpVal);

		}
		transform.Find("docs_bg_hor_group").localScale = openVector3Lerp(new Vector3(0f,1f,1f),new Vector3(1f,1f,1f),  lerpVal);
		transform.Find("docs_bg_vert_group").localScale = openVector3Lerp(new Vector3(1f,0f,1f),new Vector3(1f,1f,1f),  lerpVal);
	}
	/// <summary>
	/// Shifts each object along x by aspectFactor*10: MoreApps and Shop move left, the rest move
	/// right. MainExit is parked first, so the shift leaves it far off-screen. Start later sets the
	/// ring buttons' positions outright from MainDocs, so their final place follows the MainDocs
	/// shift.
	/// </summary>
	void SetButtonsAccordingToAspectRatio(){	
		transform.Find("MainExit").transform.localPosition = new Vector3(1000,1000,1000);

		Transform tempT;
		tempT = transform.Find("MainDocs").transform;
		tempT.localPosition = new Vector3(tempT.localPosition.x + MenuSelect_Script.aspectFactor*10,tempT.localPosition.y,tempT.localPosition.z);
		tempT = transform.Find("MainMoreApps").transform;
		tempT.localPosition = new Vector3(tempT.localPosition.x - MenuSelect_Script.aspectFactor*10,tempT.localPosition.y,tempT.localPosition.z);
		tempT = transform.Find("MainShop").transform;
		tempT.localPosition = new Vector3(tempT.localPosition.x - MenuSelect_Script.aspectFactor*10,tempT.localPosition.y,tempT.localPosition.z);
		
		tempT = transform.Find("MainExit").transform;
		tempT.localPosition = new Vector3(tempT.localPosition.x + MenuSelect_Script.aspectFactor*10,tempT.localPosition.y,tempT.localPosition.z);
	
		tempT = transform.Find("MainRemoveAds").transform;
		tempT.localPosition = new Vector3(tempT.localPosition.x + MenuSelect_Script.aspectFactor*10,tempT.localPosition.y,tempT.localPosition.z);

		tempT = transform.Find("MainCredits").transform;
		tempT.localPosition = new Vector3(tempT.localPosition.x + MenuSelect_Script.aspectFactor*10,tempT.localPosition.y,tempT.localPosition.z);

		tempT = transform.Find("MainGC").transform;
		tempT.localPosition = new Vector3(tempT.localPosition.x + MenuSelect_Script.aspectFactor*10,tempT.localPosition.y,tempT.localPosition.z);
	
		tempT = transform.Find("MainHelp").transform;
		tempT.localPosition = new Vector3(tempT.localPosition.x + MenuSelect_Script.aspectFactor*10,tempT.localPosition.y,tempT.localPosition.z);
	
		tempT = transform.Find("MainMute").transform;
		tempT.localPosition = new Vector3(tempT.localPosition.x + MenuSelect_Script.aspectFactor*10,tempT.localPosition.y,tempT.localPosition.z);
		
		tempT = transform.Find("docs_bg_hor_group").transform;
		tempT.localPosition = new Vector3(tempT.localPosition.x + MenuSelect_Script.aspectFactor*10,tempT.localPosition.y,tempT.localPosition.z);

		tempT = transform.Find("docs_bg_vert_group").transform;
		tempT.localPosition = new Vector3(tempT.localPosition.x + MenuSelect_Script.aspectFactor*10,tempT.localPosition.y,tempT.localPosition.z);

	}	
	void SetMuteButton(){
		// Button 2 shows its Options icon and hides both on/off icons; index 2 opens settings.
		buttonTlist[2].parent.Find("Visual_Group/Visual/VisualOff").renderer.enabled = false;
		buttonTlist[2].parent.Find("Visual_Group/Visual/VisualOn").renderer.enabled = false;
		buttonTlist[2].parent.Find("Visual_Group/Visual/Options").renderer.enabled = true;
	}
	void ButtonDance(){
		float x,y;		
		// Each visual's noise input is offset by i/(n+1), so the buttons move out of step; with 11
		// buttons the step is 1/12. At least two entries are needed, or the second loop starts at
		// a negative index.
		float InitOffsetMultiplier = 1f/(allButtonVTlist.Length+1);

		for(int i=0;i<allButtonVTlist.Length-2;i++){
			// The noise minus 0.5, times 0.4, gives roughly ±0.2. For these visuals that becomes
			// about ±0.1 offset, ±10° tilt and 0.9–1.1 scale.
			x = (Mathf.PerlinNoise(Time.time*0.7f+InitOffsetMultiplier*i,0)-0.5f)*0.4f;
			y = (Mathf.PerlinNoise(0,Time.time*0.7f+InitOffsetMultiplier*i)-0.5f)*0.4f;
			allButtonVTlist[i].localPosition = new Vector3(x*0.5f,y*0.5f,0);
			allButtonVTlist[i].localEulerAngles = new Vector3(0,0,x*50);
			allButtonVTlist[i].localScale = new Vector3(x/2+1,y/2+1,1);
		}
		// The last two move more gently: about ±0.06 offset, ±2° tilt and 0.96–1.04 scale.
		for(int i=allButtonVTlist.Length-2;i<allButtonVTlist.Length;i++){
			x = (Mathf.PerlinNoise(Time.time*0.7f+InitOffsetMultiplier*i,0)-0.5f)*0.4f;
			y = (Mathf.PerlinNoise(0,Time.time*0.7f+InitOffsetMultiplier*i)-0.5f)*0.4f;
			allButtonVTlist[i].localPosition = new Vector3(x*0.3f,y*0.3f,0);
			allButtonVTlist[i].localEulerAngles = new Vector3(0,0,x*10);
			allButtonVTlist[i].localScale = new Vector3(x/5+1,y/5+1,1);
		}

	}
	void ExitGameMenu(){
        print("Quit Application Menu");
        Instantiate(exitGamePrefab);
        // Nothing in this script clears the flag, so input here stays off until something else
        // resets it.
        MenuSelect_Script.disableAllClicks = true;			
	}
	void RemoveAdsChecker(){
		if(removeAdsStatus == 10){
			//REMOVE ADS BUTTON CHECK IF AD IS CACHED
			if(Ads_Script.hasCachedInterstitial("Remove_Ads")){
				removeAdsStatus = 25;
			}else{
				Ads_Script.cacheInterstitial("Remove_Ads");
				removeAdsStatus = 20;
			}
			lerpSinValue = 0;
		}else if(removeAdsStatus == 20){
			//WAIT TIL AD CACHE
			lerpSinValue += Time.deltaTime;
			if(lerpSinValue > 1){
				if(Ads_Script.hasCachedInterstitial("Remove_Ads")  && GameControler_Script.onlineFileRead){
					removeAdsStatus = 30;
				}
				lerpSinValue = 0;
			}
		}else if(removeAdsStatus == 25){
			//WAIT TIL PACK MANAGER IS LOADED
			lerpSinValue += Time.deltaTime;
			// Polls the online file every 0.5 s; the reset to 0 also starts the slide phase at
			// zero.
			if(lerpSinValue > 0.5f){
				lerpSinValue = 0;
				if(GameControler_Script.onlineFileRead ){
					removeAdsStatus = 30;
				}
			}
		}else if(removeAdsStatus == 30){
			//REMOVE ADS POP_UP UI  ANIMATION
			lerpSinValue += Time.deltaTime*docOpeningSpeed;
			Lerp_Val = Mathf.Sin(lerpSinValue);
			// Slides from 5 units above down to the stored position. At the 1.2 peak it dips 1
			// unit below, then snaps back at phase 2.2.
			transform.Find("MainRemoveAds").localPosition = openVector3Lerp(removeAdsGroupStartPosition+new Vector3(0,5,0),removeAdsGroupStartPosition,Lerp_Val*1.2f);	
			if(lerpSinValue > 2.2){
				transform.Find("MainRemoveAds").localPosition = removeAdsGroupStartPosition;
				removeAdsStatus = 100;
			}
		}
	}
	void BringRemoveAdsGroup(){
        print("Bring Remove Ads Menu");        
        Instantiate(removeAdsPrefab);
        MenuSelect_Script.disableAllClicks = true;				
	}
	public void SetRemoveAdsStatus(int status){			
		// A value of 10 is only accepted from idle (0), so it cannot restart a check in progress
		// or one that finished at 100. Any other value applies directly: 0 stops the flow and 30
		// jumps to the slide.
		if(status == 10){
			if(removeAdsStatus == 0){
				removeAdsStatus = status;
			}
		}else{
			removeAdsStatus = status;
		}
	}
	void GetKeyInputs() {
		if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter)) {
			
			int tempInt = highlightedButton.buttonIndex;
			highlightedButton.resetScale ();			
			// Each of these ring actions closes, or starts closing, the ring, so the highlight
			// returns to the start button first.
			if( highlightedButton.buttonIndex == 1 || highlightedButton.buttonIndex == 2 || highlightedButton.buttonIndex == 3 || highlightedButton.buttonIndex == 5){
				highlightedButton = new ActiveButton(buttonTlist[0],buttonTlist[0].parent.localScale,1,0);
			}

			GameControler_Script.instance.PlayTapSound ();
			doButtonAction (tempInt);
		} else {
			
			// Without Enter this branch runs every frame: the highlight is rebuilt and grown again
			// even when no key is pressed. Keys never reach indices 7, 9 or 10.
			int tempInt = highlightedButton.buttonIndex;
			if (highlightedButton.buttonIndex == 0) {
				if (Input.GetKeyDown (KeyCode.RightArrow) || Input.GetKeyDown (KeyCode.D)) {
					tempInt = 4;
				}	
				// Left goes to the docs button while the ring is closed, or into the ring at 5
				// while it is open; mid-animation, left does nothing.
				if(docStatus == 0){
					if (Input.GetKeyDown (KeyCode.LeftArrow) || Input.GetKeyDown (KeyCode.A)) {
						tempInt = 6;
					}	
				}else if(docStatus == 30){
					if (Input.GetKeyDown (KeyCode.LeftArrow) || Input.GetKeyDown (KeyCode.A)) {
						tempInt = 5;
					}	
				}
			} else if( highlightedButton.buttonIndex == 1) {
				if (Input.GetKeyDown (KeyCode.UpArrow) || Input.GetKeyDown (KeyCode.W)) {
					tempInt = 6;
				} else if (Input.GetKeyDown (KeyCode.RightArrow) || Input.GetKeyDown (KeyCode.D)) {
					tempInt = 5;
				} else if (Input.GetKeyDown (KeyCode.LeftArrow) || Input.GetKeyDown (KeyCode.A)) {
					tempInt = 2;
				} 
			} else if( highlightedButton.buttonIndex == 2) {
				if (Input.GetKeyDown (KeyCode.RightArrow) || Input.GetKeyDown (KeyCode.D)) {
					tempInt = 6;
				} else if (Input.GetKeyDown (KeyCode.UpArrow) || Input.GetKeyDown (KeyCode.W)) {
					tempInt = 3;
				} else if (Input.GetKeyDown (KeyCode.DownArrow) || Input.GetKeyDown (KeyCode.S)) {
					tempInt = 1;
				} 
			} else if( highlightedButton.buttonIndex == 3) {
				if (Input.GetKeyDown (KeyCode.DownArrow) || Input.GetKeyDown (KeyCode.S)) {
					tempInt = 6;
				} else if (Input.GetKeyDown (KeyCode.RightArrow) || Input.GetKeyDown (KeyCode.D)) {
					tempInt = 5;
				} else if (Input.GetKeyDown (KeyCode.LeftArrow) || Input.GetKeyDown (KeyCode.A)) {
					tempInt = 2;
				} 
			} else if( highlightedButton.buttonIndex == 4) {
				if (Input.GetKeyDown (KeyCode.UpArrow) || Input.GetKeyDown (KeyCode.W)) {
					tempInt = 8;
				} else if (Input.GetKeyDown (KeyCode.LeftArrow) || Input.GetKeyDown (KeyCode.A)) {
					tempInt = 0;
				}				
			} else if( highlightedButton.buttonIndex == 5) {
				if (Input.GetKeyDown (KeyCode.RightArrow) || Input.GetKeyDown (KeyCode.D)) {
					tempInt = 0;
				} else if (Input.GetKeyDown (KeyCode.LeftArrow) || Input.GetKeyDown (KeyCode.A)) {
					tempInt = 6;
				} else if (Input.GetKeyDown (KeyCode.UpArrow) || Input.GetKeyDown (KeyCode.W)) {
					tempInt = 3;
				} else if (Input.GetKeyDown (KeyCode.DownArrow) || Input.GetKeyDown (KeyCode.S)) {
					tempInt = 1;
				} 
			} else if( highlightedButton.buttonIndex == 6) {
				// From the docs button with the ring open, arrows jump into the ring: right to 5,
				// left to 2, up to 3, down to 1. With the ring closed, only right works, back to
				// 0.
				if(docStatus == 0){
					if (Input.GetKeyDown (KeyCode.RightArrow) || Input.GetKeyDown (KeyCode.D)) {
						tempInt = 0;
					}	
				}else if(docStatus == 30){
					if (Input.GetKeyDown (KeyCode.RightArrow) || Input.GetKeyDown (KeyCode.D)) {
						tempInt = 5;
					} else if (Input.GetKeyDown (KeyCode.LeftArrow) || Input.GetKeyDown (KeyCode.A)) {
						tempInt = 2;
					} else if (Input.GetKeyDown (KeyCode.UpArrow) || Input.GetKeyDown (KeyCode.W)) {
						tempInt = 3;
					} else if (Input.GetKeyDown (KeyCode.DownArrow) || Input.GetKeyDown (KeyCode.S)) {
						tempInt = 1;
					} 
				}
			} else if( highlightedButton.buttonIndex == 8) {	
				if (Input.GetKeyDown (KeyCode.DownArrow) || Input.GetKeyDown (KeyCode.S)) {
					tempInt = 4;
				}								
			}

			highlightedButton.resetScale ();
			highlightedButton = new ActiveButton(buttonTlist[tempInt],buttonTlist[tempInt].parent.localScale,1,tempInt);
			highlightedButton.growScaleHighlight (0);

		}
	}
	/// <summary>
	/// Sets fixed smaller scales, with each hit object sized separately from its visual.
	/// </summary>
	void ScaleDownButtons(){
		transform.Find("MainTapToStart/TapToStartButton").localScale = new Vector3(0.4f,0.4f,1);
		transform.Find("MainShop/Visual_Group/Visual").localScale = new Vector3(0.4f,0.4f,1);
		transform.Find("MainShop/ShopButton").localScale = new Vector3(0.3f,0.3f,1);

		transform.Find("MainExit/Visual_Group/Visual").localScale = new Vector3(0.4f,0.4f,1);
		transform.Find("MainExit/ExitButton").localScale = new Vector3(0.22f,0.22f,1);

		transform.Find("MainDocs/Visual_Group/Visual").localScale = new Vector3(0.4f,0.4f,1);
		transform.Find("MainDocs/DocsButton").localScale = new Vector3(0.25f,0.25f,1);

		transform.Find("MainCredits/Visual_Group/Visual").localScale = new Vector3(0.3f,0.3f,1);
		transform.Find("MainCredits/CreditsButton").localScale = new Vector3(0.22f,0.22f,1);

		transform.Find("MainGC/Visual_Group/Visual").localScale = new Vector3(0.3f,0.3f,1);
		transform.Find("MainGC/GCButton").localScale = new Vector3(0.22f,0.22f,1);

		transform.Find("MainHelp/Visual_Group/Visual").localScale = new Vector3(0.31f,0.31f,1);
		transform.Find("MainHelp/HelpButton").localScale = new Vector3(0.22f,0.22f,1);

		transform.Find("MainMute/Visual_Group/Visual/Options").localScale = new Vector3(0.28f,0.28f,1);
		transform.Find("MainMute/MuteButton").localScale = new Vector3(0.22f,0.22f,1);
	}
}
