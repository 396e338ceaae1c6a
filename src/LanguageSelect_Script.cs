/*
 * Runs a language-picker popup that reads mouse presses and keyboard navigation each frame and
 * animates every button's visual child. A mouse press counts as a click only if the raycast lands
 * on an object with the button's name at both press and release. The clicked or highlighted
 * button's index picks the language, the localization singleton reloads, and the popup is
 * destroyed. ActiveButton records a parent's base scale when it is built, so later grow calls can
 * be undone by resetScale.
 */
using UnityEngine;

public class LanguageSelect_Script : MonoBehaviour {
	/// <summary>
	/// Order matters: a button's position in this array is its language index in doButtonAction,
	/// and the key-navigation grid in GetKeyInputs reads entries 0 to 6.
	/// </summary>
	public Transform[] buttonTlist;
	public static float fontScaling = 1.0f;
	public Camera cam;
	private ActiveButton activeButton;
	private Transform[] allButtonVTlist;
	private ActiveButton highlightedButton;
	private Vector3 prevMousePosition;
	// Use this for initialization
	void Start () {
		// The menu scene uses the main camera and the level uses its HUD camera; if neither group
		// exists, cam keeps its inspector value.
		if( GameObject.Find("MenuGroup") ){
			cam = GameObject.Find("Main Camera").camera;
		} else if(  GameObject.Find("Level_Stage_Group") ){
			cam = GameObject.Find("Level_Stage_Group/HUD_Camera").camera;
		}
		activeButton = null;
		SetButtonsAccordingToAspectRatio();
		// Each button's parent must have a child named Visual_Group; ButtonDance moves that
		// sibling, so the button's own collider stays still for raycasts.
		allButtonVTlist = new Transform[buttonTlist.Length];
		for( int i=0; i<buttonTlist.Length; i++ ){
			allButtonVTlist[i] = buttonTlist[i].parent.Find("Visual_Group");
		}
		prevMousePosition = new Vector3(0,0,0);
		// The keyboard highlight starts on button 0, and the base scale is captured here before
		// anything has grown it.
		highlightedButton = new ActiveButton(buttonTlist[0], buttonTlist[0].parent.localScale, 1, 0);
	}
	
	// Update is called once per frame
	void Update () {
		getButtonClicks();
		GetKeyInputs();
		ButtonDance();
		// Escape closes the popup only when it was opened over the settings screen.
		if( GameObject.Find("SettingsScreen(Clone)") ){
			if( Input.GetKeyDown(KeyCode.Escape) ){
				print ("Cancel in Language Select Menu");
				AnalyticsManager.logEvent("Cancel in Language Select Menu");
				DestroyPopup(true);
			}
		}
	}

	void getButtonClicks () {
		if( Input.GetMouseButtonDown(0) ){
			// On press, every button is tested and the last one that matches wins; if none is hit,
			// activeButton stays null.
			activeButton = null;
			for( int i=0; i<buttonTlist.Length; i++){
				if( buttonClicked( buttonTlist[i] ) ){
					activeButton = new ActiveButton( buttonTlist[i], buttonTlist[i].parent.localScale, 1, i);								
				}
			}
		}
		// While the mouse is held, the button grows when the pointer is over it and returns to its
		// base scale when dragged off.
		if( activeButton != null ){
			if( buttonClicked( activeButton.buttonT ) ){
				activeButton.growScale(0);
			} else {
				activeButton.resetScale();
			}
		}
		// The action fires only if the pointer is still over the same button on release; type 1 is
		// set at construction, so every clicked button qualifies.
		if( Input.GetMouseButtonUp(0) && activeButton != null ){
				if( buttonClicked( activeButton.buttonT ) ){
					if( GameControler_Script.instance ){
						GameControler_Script.instance.PlayTapSound();
					}
					if( activeButton.buttonType == 1 ){
						doButtonAction( activeButton.buttonIndex );
					}
				}
			activeButton.resetScale();
			activeButton = null;
		}
	}

	/// <summary>
	/// Buttons are matched by name, not by reference, and only the first collider the ray hits is
	/// checked.
	/// </summary>
	bool buttonClicked( Transform b){
		RaycastHit hit;
	    if( Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit) ){
	        if (hit.transform.name == b.name){
				return true;
			}
			else{
				return false;
			}
	    } else {
	        return false;
	    }
	}

	/// <summary>
	/// The index must be 0 to 7; it picks the log text and is cast directly to the language enum.
	/// </summary>
	void doButtonAction( int index ){
		string[] langs = {"English", "French", "German", "Spanish", "Chinese", "Japanese", "Korean", "Arabic"};
		print ("Language Selected - " + langs[index]); 
		AnalyticsManager.logEvent("Language Selected - " + langs[index]);
		GameControler_Script.currentLanugage = (language) index;
		Localization_Script.instance.RechangeLanguage();
		DestroyPopup(true); 
	}

	void SetButtonsAccordingToAspectRatio(){
	}

	void ButtonDance(){		
		float tempX, tempY; 
		// With 7 visuals, offsetPer is 1/8 = 0.125, so each button samples the noise at a
		// different point and they don't move in step.
		float offsetPer = 1.0f/(allButtonVTlist.Length + 1);			
		for( int i=0; i<allButtonVTlist.Length; i++ ){
			tempX = (Mathf.PerlinNoise( Time.time* 0.7f + offsetPer*i,0 ) - 0.5f) * 0.4f;
			tempY = (Mathf.PerlinNoise( 0,Time.time* 0.7f + offsetPer*i) - 0.5f) * 0.4f;	
			// Noise near 0..1 gives temp values of about ±0.2, so the visual shifts about ±0.06,
			// turns about ±1 degree and scales between 0.95 and 1.05.
			allButtonVTlist[i].localPosition = new Vector3( tempX*0.3f, tempY*0.3f, 0 );
			allButtonVTlist[i].localEulerAngles = new Vector3( 0, 0, tempX*5 );
            allButtonVTlist[i].localScale = new Vector3(tempX/ 4 + 1, tempY / 4 + 1, 1);                                               
		}
	}

	/// <summary>
	/// When shouldDestroy is false, the popup is moved far off-screen instead; either way, clicks
	/// are re-enabled on whichever screen opened it.
	/// </summary>
	void DestroyPopup(bool shouldDestroy) {
		if (shouldDestroy ){
			enabled = false;
			Destroy( this.gameObject );
		} else{
			transform.localPosition = new Vector3(1000,1000,1000);
		}
		if( GameObject.Find("SettingsScreen(Clone)") ){
			SettingsScreen_Script.disableAllClicks = false;			
			GameObject.Find("SettingsScreen(Clone)").GetComponent<SettingsScreen_Script>().ChangeLanguage();
		} else {
			MenuSelect_Script.disableAllClicks = false;
		}
	}

	void GetKeyInputs(){
		// Enter applies the highlighted language directly, without going through the mouse path.
		if( Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) ){
			int tempButtonIndex = 	highlightedButton.buttonIndex; 
			highlightedButton.resetScale();
			GameControler_Script.instance.PlayTapSound();
			doButtonAction( tempButtonIndex );
		} else {
			int tempButtonIndex = highlightedButton.buttonIndex; 
			// Indices 0 to 3 form the top row and 4 to 6 the bottom row; for example, down from 1
			// or 2 both go to 5, and up from 6 goes to 3.
			if( highlightedButton.buttonIndex == 0 ){
				if( Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D) ){
					tempButtonIndex = 1;
				} else if( Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S) ){
					tempButtonIndex = 4;
				} 
			} else if( highlightedButton.buttonIndex == 1 ){
				if( Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D) ){
					tempButtonIndex = 2;
				} else if( Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S) ){
					tempButtonIndex = 5;
				} else if( Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) ){
					tempButtonIndex = 0;
				}
			} else if( highlightedButton.buttonIndex == 2 ){
				if( Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D) ){
					tempButtonIndex = 3;
				} else if( Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S) ){
					tempButtonIndex = 5;
				} else if( Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) ){
					tempButtonIndex = 1;
				} 
			} else if( highlightedButton.buttonIndex == 3 ){
				if( Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S) ){
					tempButtonIndex = 6;
				} else if( Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) ){
					tempButtonIndex = 2;
				} 
			} else if( highlightedButton.buttonIndex == 4 ){
				if( Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W) ){
					tempButtonIndex = 0;
				} else if( Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D) ){
					tempButtonIndex = 5;
				} 
			} else if( highlightedButton.buttonIndex == 5 ){
				if( Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W) ){
					tempButtonIndex = 1;
				} else if( Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D) ){
					tempButtonIndex = 6;
				} else if( Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) ){
					tempButtonIndex = 4;
				} 
			} else if( highlightedButton.buttonIndex == 6 ){
				if( Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W) ){
					tempButtonIndex = 3;
				} else if( Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) ){
					tempButtonIndex = 5;
				} 
			}
			// The highlight is rebuilt every frame; the reset must come before the new
			// ActiveButton, otherwise the grown scale would be captured as the base and keep
			// compounding.
			highlightedButton.resetScale();
			highlightedButton = new ActiveButton(buttonTlist[tempButtonIndex],buttonTlist[tempButtonIndex].parent.localScale, 1, tempButtonIndex);
			highlightedButton.growScaleHighlight(0);
		}
	}

	void ScaleDownButtons() {
		transform.localScale = new Vector3( 8, 8, 1 );
		transform.Find("BG").localScale = new Vector3( 8, 6, 1 );
	}

}

/// <summary>
/// Holds a button transform, its parent's base scale, a type (1 means act on click) and its index;
/// the default constructor marks every field as -1 or null.
/// </summary>
public class ActiveButton{
	public Transform buttonT;
	public Vector3 scaleHolder = Vector3.zero;
	public int buttonType; //0 for arrow, 1 for button
	public enum buttonTypes { ARROW, MENU }
	public int buttonIndex;
	
	public ActiveButton(){
		buttonT = null;
		scaleHolder = Vector3.zero;
		buttonType = -1;
		buttonIndex = -1;
	}
	
	public ActiveButton(Transform t, Vector3 v3, int type, int index){
		buttonT = t;			
		scaleHolder = v3;
		buttonType = type;
		buttonIndex = index;
	}

	public void growScale( float factor ){
		// Buttons named "piece" are never rescaled.
		if( buttonT.name == "piece" ) return;
		if( factor == 0 ) {
			// A factor of 0 means use the default from the button's own x scale: for example, x =
			// 1 gives 0.4/1/4 = 0.1, added to the base x and y.
			factor = 0.4f/(buttonT.localScale.x)/4;
		}
		buttonT.parent.localScale = scaleHolder+new Vector3(factor, factor, 1);
	}

	public void growScaleHighlight( float factor ){
		if( buttonT.name == "piece" ) {
			SetHighlighter();
			return;
		}
		if( factor == 0 ) {
			// Unlike growScale, the default here comes from the parent's base scale, so a base x
			// of 2 gives 0.05.
			factor = 0.4f/(scaleHolder.x)/4;		
		}
		buttonT.parent.localScale = scaleHolder+new Vector3(factor, factor, 1);
		SetHighlighter();
	}

	public void resetScale(){
		if( buttonT.name == "piece" ) return;
		buttonT.parent.localScale = scaleHolder;
	}

	/// <summary>
	/// Moves the shared highlighter onto a highlighter_transform marker under the parent, or under
	/// the grandparent for "piece"; with no marker it is parked off-screen at 1000,1000,1000.
	/// </summary>
	void SetHighlighter() {
		if( buttonT.parent.Find("highlighter_transform") )
		{ 
			Transform tempTransform = buttonT.parent.Find("highlighter_transform");
			MenuSelect_Script.highlighterTransform.position = tempTransform.position;
			MenuSelect_Script.highlighterTransform.rotation = tempTransform.rotation;
			MenuSelect_Script.highlighterTransform.localScale = tempTransform.lossyScale;
		} else if( buttonT.name == "piece" ){
			Transform tempTransform = buttonT.parent.parent.Find("highlighter_transform");
			MenuSelect_Script.highlighterTransform.position = tempTransform.position;
			MenuSelect_Script.highlighterTransform.rotation = tempTransform.rotation;
			MenuSelect_Script.highlighterTransform.localScale = tempTransform.lossyScale;
		} else{
			MenuSelect_Script.highlighterTransform.position = new Vector3 (1000,1000,1000);
		} 
	}

}
