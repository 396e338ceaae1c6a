/*
 * Runs the settings popup. Mouse taps and arrow or WASD keys choose among the buttons in
 * buttonTlist, and doButtonAction applies the choice: 0 cancels, 1 and 2 toggle music and sound, 3
 * to 5 set quality, and 6 opens the language picker. Start finds the camera of whichever scene
 * holds the popup, caches each button's Visual_Group for the idle wobble in ButtonDance, and ticks
 * boxes from GameControler_Script's static settings. The static disableAllClicks stops input while
 * the language picker is open. Closing the popup clears MenuSelect_Script.disableAllClicks, and
 * destroying it also clears PauseMenu_Script.disableAllButtonClicks.
 */
using UnityEngine;

public class SettingsScreen_Script : MonoBehaviour {	
		
	public Transform[] buttonTlist;
	public static float fontScaling=1;

	public Camera cam;
	/// <summary>
	/// The button under the mouse press. It is held from mouse down until mouse up, and null
	/// otherwise.
	/// </summary>
	ActiveButton activeButton;
	
	Transform[] allButtonVTlist;
	
	public Texture2D[] flagTextures;
	/// <summary>
	/// The language picker this popup opens, in the menu and in a level alike.
	/// </summary>
	public GameObject languageSelectPrefab;
	/// <summary>
	/// Set when the language picker opens and reset to false in Start. While true, Update stops
	/// after ButtonDance.
	/// </summary>
	public static bool disableAllClicks;
	/// <summary>
	/// Keyboard focus. It starts on index 6, the language button.
	/// </summary>
	ActiveButton highlightedButton;
	Vector3 prevMousePosition;
	void Start () {
		int i;
		fontScaling=1;
		// In the menu scene the popup uses Main Camera; in a level it uses the HUD camera. If
		// neither group exists, cam keeps its inspector value.
		if(GameObject.Find("MenuGroup")){
			cam=GameObject.Find("Main Camera").camera;
		}else if(GameObject.Find("Level_Stage_Group")){
			cam=GameObject.Find("Level_Stage_Group/HUD_Camera").camera;
		}
		
		activeButton=null;
		
		SetButtonsAccordingToAspectRatio();
		
		// Has the same indexes as buttonTlist. Each button's parent must have a Visual_Group
		// child.
		allButtonVTlist=new Transform[buttonTlist.Length];
		
		for(i=0;i<buttonTlist.Length;i++){
			allButtonVTlist[i]=buttonTlist[i].parent.Find("Visual_Group");
		}
		disableAllClicks=false;
		SetCheckBoxes();	
		Localization_Script.instance.ChangeSettingsScreenText(transform);	
		
		prevMousePosition=new Vector3(0,0,0);
		highlightedButton=new ActiveButton(buttonTlist[6],buttonTlist[6].parent.localScale,1,6);
	}
	
	void Update () {
		// ButtonDance runs before the disableAllClicks check, so the wobble goes on while input is
		// blocked.
		getButtonClicks();
		
		ButtonDance();
		if(disableAllClicks)
			return;
		GetKeyInputs();
		if(Input.GetKeyDown(KeyCode.Escape)){
			print("Cancel");
			DestroyPopup(true);
		}
				
	}
	void getButtonClicks(){
		if(disableAllClicks)
			return;		
		int i;
		// Every button is tested with its own raycast. If more than one matches, the last index
		// wins.
		if(Input.GetMouseButtonDown(0)){
			activeButton=null;
			for(i=0;i<buttonTlist.Length;i++){	
				if(buttonClicked(buttonTlist[i])){					
					activeButton=new ActiveButton(buttonTlist[i],buttonTlist[i].parent.localScale,1,i);
				}
			}
		}
		// While the mouse is held, the button grows when the pointer is over it and shrinks back
		// when the pointer leaves, so dragging off cancels the tap.
		if(activeButton!=null){		
			if(buttonClicked(activeButton.buttonT))
				activeButton.growScale(0);
			else
				activeButton.resetScale();		
		}
		// The action fires only if the release is still over the same button and buttonType is 1,
		// which is what every press created here uses.
		if(Input.GetMouseButtonUp(0)){				
			if(activeButton!=null){
				if(buttonClicked(activeButton.buttonT)){				
					//SOUND
					if(GameControler_Script.instance){
						GameControler_Script.instance.PlayTapSound();
					}		
					if(activeButton.buttonType==1){
						doButtonAction(activeButton.buttonIndex);				
					}
				}
				activeButton.resetScale();
				activeButton=null;
			}
		}			
	}	
	/// <summary>
	/// Compares the first collider hit by name, not by reference, so any object with the same name
	/// counts. Returns false when the ray hits nothing.
	/// </summary>
	bool buttonClicked(Transform b){
		RaycastHit hit=new RaycastHit();
		if(Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition),out hit))
		{
			if(hit.transform.name ==b.name){						
				return true;
			}return false;
		}return false;
	}	
	void doButtonAction(int index){
		if(index==0){	
			print ("Cancel");
			DestroyPopup(true);
		}else if(index==1){
			print("Music Mute Clicked");
			AnalyticsManager.logEvent("Music Mute Clicked");
			// Only the static flag changes here; Music_Manager_Script notices the change in its
			// own Update.
			GameControler_Script.musicEnabled=!GameControler_Script.musicEnabled;	
			SetCheckBoxes();
			GameControler_Script.instance.SaveStats();
		}else if(index==2){
			print("Sound Mute Clicked");
			AnalyticsManager.logEvent("Sound Mute Clicked");
			GameControler_Script.soundEnabled=!GameControler_Script.soundEnabled;	
			SetCheckBoxes();
			GameControler_Script.instance.SaveStats();
		}else if(index==3){
			print("Low Quality Clicked");
			AnalyticsManager.logEvent("Low Quality Clicked");
			// Quality values 1, 2 and 3 match the three branches in SetCheckBoxes.
			GameControler_Script.qualitySetting=1;
			GameControler_Script.SetGraphics();
			SetCheckBoxes();
			GameControler_Script.instance.SaveQualitySettings();
		}else if(index==4){
			print("Medium Quality Clicked");
			AnalyticsManager.logEvent("Medium Quality Clicked");
			GameControler_Script.qualitySetting=2;
			GameControler_Script.SetGraphics();
			SetCheckBoxes();
			GameControler_Script.instance.SaveQualitySettings();
		}else if(index==5){
			print("High Quality Clicked");
			AnalyticsManager.logEvent("High Quality Clicked");
			GameControler_Script.qualitySetting=3;
			GameControler_Script.SetGraphics();
			SetCheckBoxes();
			GameControler_Script.instance.SaveQualitySettings();
		}
		else if(index==6){
			// The picker opens at z -11, in front of the popup, and input here is blocked.
			GameObject go=(GameObject)Instantiate(languageSelectPrefab);
			go.transform.localPosition=new Vector3(0,0,-11);
			disableAllClicks=true;
		}		
	}	
	void SetButtonsAccordingToAspectRatio(){
		Transform t;
		t=transform.Find("Back").transform;
		// Shifts Back by ten times aspectFactor. For example, -0.278 on a 16:9 screen moves it
		// about 2.78 units left.
		t.localPosition=new Vector3(t.localPosition.x+MenuSelect_Script.aspectFactor*10,
									t.localPosition.y,t.localPosition.z);
		
	}
	void ButtonDance(){
		float x,y;
		// dt spreads the noise phase across buttons. With 7 entries dt is 0.125, so each button
		// samples the noise 0.125 later than the one before. The x and y offsets stay near ±0.2,
		// giving about ±0.1 of movement, ±10 degrees of turn and a scale near 0.9 to 1.1.
		float dt=1f/(allButtonVTlist.Length+1);
		for(int i=0;i<allButtonVTlist.Length-1;i++){
			
			x=(Mathf.PerlinNoise(Time.time*0.7f+dt*i,0)-0.5f)*0.4f;
			y=(Mathf.PerlinNoise(0,Time.time*0.7f+dt*i)-0.5f)*0.4f;
			allButtonVTlist[i].localPosition=new Vector3(x*0.5f,y*0.5f,0);
			allButtonVTlist[i].localEulerAngles=new Vector3(0,0,x*50);
			allButtonVTlist[i].localScale=new Vector3(x/2+1,y/2+1,1);
		
		}
		// Covers only the last entry, which moves more gently: about ±0.04 of movement, ±1 degree
		// of turn and about ±3% of scale.
		for(int i=allButtonVTlist.Length-1;i<allButtonVTlist.Length;i++){
			x=(Mathf.PerlinNoise(Time.time*0.7f+dt*i,0)-0.5f)*0.4f;
			y=(Mathf.PerlinNoise(0,Time.time*0.7f+dt*i)-0.5f)*0.4f;
			allButtonVTlist[i].localPosition=new Vector3(x*0.2f,y*0.2f,0);
			allButtonVTlist[i].localEulerAngles=new Vector3(0,0,x*5);
			allButtonVTlist[i].localScale=new Vector3(x/6+1,y/6+1,1);
		
		}
	}
	/// <summary>
	/// false only moves the popup off screen to 1000,1000,1000. Either way the menu's clicks are
	/// enabled again.
	/// </summary>
	void DestroyPopup(bool shouldDestroy){
		if(shouldDestroy){
			enabled=false;
			Destroy(gameObject);
			PauseMenu_Script.disableAllButtonClicks=false;
		}else{
			transform.localPosition=new Vector3(1000,1000,1000);
		}		
		MenuSelect_Script.disableAllClicks=false;
	}
	/// <summary>
	/// A qualitySetting outside 1 to 3 leaves all three quality ticks as they were.
	/// </summary>
	void SetCheckBoxes(){
		if(GameControler_Script.musicEnabled){
			transform.Find("Music/Visual_Group/Tick").renderer.enabled=true;
		}else{
			transform.Find("Music/Visual_Group/Tick").renderer.enabled=false;
		}
		if(GameControler_Script.soundEnabled){
			transform.Find("Sound/Visual_Group/Tick").renderer.enabled=true;
		}else{
			transform.Find("Sound/Visual_Group/Tick").renderer.enabled=false;
		}
		if(GameControler_Script.qualitySetting==1){
			transform.Find("QualityLow/Visual_Group/Tick").renderer.enabled=true;
			transform.Find("QualityMedium/Visual_Group/Tick").renderer.enabled=false;
			transform.Find("QualityHigh/Visual_Group/Tick").renderer.enabled=false;
		}else if(GameControler_Script.qualitySetting==2){
			transform.Find("QualityLow/Visual_Group/Tick").renderer.enabled=false;
			transform.Find("QualityMedium/Visual_Group/Tick").renderer.enabled=true;
			transform.Find("QualityHigh/Visual_Group/Tick").renderer.enabled=false;
		}else if(GameControler_Script.qualitySetting==3){
			transform.Find("QualityLow/Visual_Group/Tick").renderer.enabled=false;
			transform.Find("QualityMedium/Visual_Group/Tick").renderer.enabled=false;
			transform.Find("QualityHigh/Visual_Group/Tick").renderer.enabled=true;
		}
		ChangeLanguage();
	}
	public void ChangeLanguage(){				
		Localization_Script.instance.ChangeSettingsScreenText(transform);
		// The int value of currentLanugage indexes flagTextures, so there must be one texture for
		// each language value.
		transform.Find("Language/Visual_Group/icon").renderer.material.mainTexture=flagTextures[(int)GameControler_Script.currentLanugage];	
	}
	
	/// <summary>
	/// Enter activates the highlighted button directly, with no raycast, and plays the tap sound.
	/// </summary>
	void GetKeyInputs(){//KeyCode.UpArrow KeyCode.RightArrow KeyCode.DownArrow KeyCode.LeftArrow
		if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)){
			int i=highlightedButton.buttonIndex;
			highlightedButton.resetScale();
			GameControler_Script.instance.PlayTapSound();
			doButtonAction(i);
			return;
		}
		// A fixed move table: for example, from 1, Up goes to 6, Down to 2 and Left to 0. Keys
		// with no entry leave hb unchanged, and the highlight is rebuilt and grown again every
		// frame either way.
		int hb=highlightedButton.buttonIndex;
		if(highlightedButton.buttonIndex==0){
			if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)){
				hb=3;
			}else if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)){
				hb=3;
			}
		}else if(highlightedButton.buttonIndex==1){
			if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)){
				hb=6;
			}else if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)){
				hb=2;
			}else if(Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)){
				hb=0;
			}
		}else if(highlightedButton.buttonIndex==2){
			if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)){
				hb=1;
			}else if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)){
				hb=3;
			}else if(Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)){
				hb=0;
			}
		}else if(highlightedButton.buttonIndex==3){
			if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)){
				hb=2;
			}else if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)){
				hb=0;
			}else if(Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)){
				hb=0;
			}else if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)){
				hb=4;
			}
		}else if(highlightedButton.buttonIndex==4){
			if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)){
				hb=2;
			}else if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)){
				hb=0;
			}else if(Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)){
				hb=3;
			}else if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)){
				hb=5;
			}
		}else if(highlightedButton.buttonIndex==5){
			if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)){
				hb=2;
			}else if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)){
				hb=0;
			}else if(Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)){
				hb=4;
			}
		}else if(highlightedButton.buttonIndex==6){
			if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)){
				hb=1;
			}else if(Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)){
				hb=0;
			}
		}
		highlightedButton.resetScale();
		highlightedButton=new ActiveButton(buttonTlist[hb],buttonTlist[hb].parent.localScale,1,hb);
		highlightedButton.growScaleHighlight(0);
	}
	/// <summary>
	/// Sets a fixed compact layout by giving each button, visual and tick a set scale and moving
	/// the title, language, music, sound and quality groups and their texts to set positions.
	/// </summary>
	void ScaleDownButtons(){
		transform.Find("Back/BackButton").localScale=new Vector3(0.2f,0.2f,1);
		transform.Find("Back/Visual_Group/Visual").localScale=new Vector3(0.3f,0.3f,1);	
			
		transform.Find("Music/MusicButton").localScale=new Vector3(0.2f,0.2f,1);
		transform.Find("Music/Visual_Group/Visual").localScale=new Vector3(0.18f,0.15f,1);
		transform.Find("Music/Visual_Group/Tick").localScale=new Vector3(0.2f,0.2f,1);
		
		transform.Find("Sound/SoundButton").localScale=new Vector3(0.2f,0.2f,1);
		transform.Find("Sound/Visual_Group/Visual").localScale=new Vector3(0.18f,0.15f,1);
		transform.Find("Sound/Visual_Group/Tick").localScale=new Vector3(0.2f,0.2f,1);
			
		
		transform.Find("QualityLow/QualityLowButton").localScale=new Vector3(0.2f,0.2f,1);
		transform.Find("QualityLow/Visual_Group/Visual").localScale=new Vector3(0.18f,0.15f,1);
		transform.Find("QualityLow/Visual_Group/Tick").localScale=new Vector3(0.18f,0.15f,1);
		
		transform.Find("QualityMedium/QualityMediumButton").localScale=new Vector3(0.2f,0.2f,1);
		transform.Find("QualityMedium/Visual_Group/Visual").localScale=new Vector3(0.18f,0.15f,1);
		transform.Find("QualityMedium/Visual_Group/Tick").localScale=new Vector3(0.18f,0.15f,1);
		
		transform.Find("QualityHigh/QualityHighButton").localScale=new Vector3(0.2f,0.2f,1);
		transform.Find("QualityHigh/Visual_Group/Visual").localScale=new Vector3(0.18f,0.15f,1);
		transform.Find("QualityHigh/Visual_Group/Tick").localScale=new Vector3(0.18f,0.15f,1);
		
		transform.Find("Language/LanguageButton").localScale=new Vector3(0.7f,0.22f,1);
		transform.Find("Language/Visual_Group/icon").localScale=new Vector3(0.08f,0.16f,1);
		
		transform.Find("Title").localPosition=new Vector3(0f,6.5f,20);

		transform.Find("Language").localPosition=new Vector3(-2,2.5f,15);
		transform.Find("Texts/LanguageText").localPosition=new Vector3(0,1.7f,0);

		transform.Find("Sound").localPosition=new Vector3(2,-2.5f,15);
		transform.Find("Texts/SoundText").localPosition=new Vector3(0,-3.5f,0);
		
		transform.Find("Music").localPosition=new Vector3(2f,0,15);
		transform.Find("Texts/MusicText").localPosition=new Vector3(0,-1,0);
		
		transform.Find("QualityMedium").localPosition=new Vector3(5,-5,15);
		transform.Find("QualityHigh").localPosition=new Vector3(8,-5,15);
		transform.Find("Texts/QualityLowText").localPosition=new Vector3(2,-7.3f,0);
		transform.Find("Texts/QualityMedText").localPosition=new Vector3(5,-7.3f,0);
		transform.Find("Texts/QualityHighText").localPosition=new Vector3(8,-7.3f,0);
	}
}
