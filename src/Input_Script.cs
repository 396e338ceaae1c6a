/*
 * Turns HUD touches into button flags. Each frame Update casts a ray from the HUD camera through
 * every touch and matches the hit against the button colliders that Start caches. It publishes the
 * result in public static flags that other scripts, such as the jigsaw image, read. Jump and
 * character switch report down only on the first frame of a press, while zoom and refresh report
 * down for one frame after every touch lifts. Pressed buttons get their visual groups enlarged,
 * and Update eases them back to normal size.
 */
using UnityEngine;

public class Input_Script : MonoBehaviour {


	
	
	/// <summary>
	/// Touch positions are projected through this camera, so buttons are hit-tested in HUD space
	/// rather than in the game world.
	/// </summary>
	private Camera hudCamera;


	
	public InGame_Script ingamescriptHandle;

	/// <summary>
	/// Output flags, cleared and recomputed on every frame that Update gets past the camera-state
	/// check.
	/// </summary>
	public static bool jumpButtonDown;
	public static bool leftButtonDown;
	public static bool rightButtonDown;
	public static bool charSwitchButtonDown;
	public static bool zoomButtonDown;
	public static bool refreshButtonDown;

	/// <summary>
	/// Hold state for zoom and refresh: true while a touch rests on the button, and turned into a
	/// one-frame Down flag once all touches are lifted.
	/// </summary>
	public static bool zoomButtonOn;
	public static bool refreshButtonOn; 

	/// <summary>
	/// Latches that stop a held jump or character switch from reporting down on every frame; they
	/// start true so the very first press counts.
	/// </summary>
	private bool jumpButtonReleased = true;
	private bool charSwitchButtonReleased = true;


	//transforms
	private Transform jumpButtonTransform;
	private Transform leftButtonTransform;
	private Transform rightButtonTransform;
	private Transform charSwitchButtonTransform;
	private Transform zoomButtonTransform;
	private Transform pauseButtonTransform;
	private Transform refreshButtonTransform;


	/// <summary>
	/// While true, Update clears the zoom and character switch outputs after all other processing.
	/// </summary>
	public static bool someoneIsDead;

	/// <summary>
	/// When false, Update clears the flags and returns until a frame with no touches sets it true
	/// again.
	/// </summary>
	public static bool mouseReleased = true;

	private Transform leftButtonVisualGroup;
	private Transform rightButtonVisualGroup;
	private Transform jumpButtonVisualGroup;
	private Transform charSwitchButtonVisualGroup;
	private Transform zoomButtonVisualGroup;
	private Transform refreshButtonVisualGroup;


	/// <summary>
	/// While true, Update still clears the flags but returns before the pause keys and touches are
	/// read.
	/// </summary>
	public static bool stopInputs;	
		

	// Use this for initialization
	private void Start () {

		// Static fields outlive scene loads, so Start resets the shared flags here and below for
		// each new level.
		stopInputs = false;
		
		//get handles
		ingamescriptHandle = GameObject.Find("Main_Controller").GetComponent<InGame_Script>();
		hudCamera = GameObject.Find("HUD_Camera").camera;
		
		// Visual groups are siblings of the button colliders found below, so enlarging them for
		// feedback leaves the hit areas unchanged.
		leftButtonVisualGroup = GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/LeftRight_Group/Left_Group/Left_Visual_Group").transform;
		rightButtonVisualGroup = GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/LeftRight_Group/Right_Group/Right_Visual_Group").transform;
		jumpButtonVisualGroup = GameObject.Find("HUD_Main_Group/HUD_Group/RightSide_HUD_Group/Jump_Group/Jump_Visual_Group").transform;
		charSwitchButtonVisualGroup = GameObject.Find("HUD_Main_Group/HUD_Group/RightSide_HUD_Group/CharSwitch_Group/CharSwitch_Visual_Group").transform;
		zoomButtonVisualGroup = GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/Zoom_Group/Zoom_Visual_Group").transform;
		refreshButtonVisualGroup = GameObject.Find("HUD_Main_Group/HUD_Group/RightSide_HUD_Group/Refresh_Group/Refresh_Visual_Group").transform;	
		
		
		//transforms
		jumpButtonTransform = GameObject.Find("HUD_Main_Group/HUD_Group/RightSide_HUD_Group/Jump_Group/Jump_Button").transform;
		leftButtonTransform = GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/LeftRight_Group/Left_Group/Left_Button").transform;
		rightButtonTransform = GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/LeftRight_Group/Right_Group/Right_Button").transform;
		charSwitchButtonTransform = GameObject.Find("HUD_Main_Group/HUD_Group/RightSide_HUD_Group/CharSwitch_Group/CharSwitch_Button").transform;
		zoomButtonTransform = GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/Zoom_Group/Zoom_Button").transform;
		pauseButtonTransform = GameObject.Find("HUD_Main_Group/HUD_Group/Pause_Group/Pause_Button").transform;		
		refreshButtonTransform = GameObject.Find("HUD_Main_Group/HUD_Group/RightSide_HUD_Group/Refresh_Group/Refresh_Button").transform;

		//sethtings for tablet
		if (GameControler_Script.isTablet) {
			SetButtonsForTablet();
		}



		jumpButtonDown = false;
		leftButtonDown = false;
		rightButtonDown = false;
		charSwitchButtonDown = false;
		zoomButtonDown = false;

		someoneIsDead = false;
				
		zoomButtonOn = false;
		refreshButtonDown = false;
		refreshButtonOn = false;
		
	}
	
	
	
	
	// Update is called once per frame
	private void Update () {
		
		
		
		// Returning here also freezes the button scales while paused or after the level is won.
		if (InGame_Script.levelSuccess || InGame_Script.gamePaused) {
			return;
		}
		
		
		
		
		
		// Lerp closes a share of the remaining gap equal to deltaTime times the rate. At 60 fps
		// left and right close about 25 percent per frame (2.0 to 1.75), and the other buttons
		// about 7 percent, so they spring back more slowly.
		leftButtonVisualGroup.localScale = Vector3.Lerp(leftButtonVisualGroup.localScale, new Vector3(1.0f,1.0f,1.0f), Time.deltaTime * 15.0f);
		rightButtonVisualGroup.localScale = Vector3.Lerp(rightButtonVisualGroup.localScale, new Vector3(1.0f, 1.0f, 1.0f), Time.deltaTime * 15.0f);
		
		jumpButtonVisualGroup.localScale = Vector3.Lerp(jumpButtonVisualGroup.localScale, new Vector3(1.0f,1.0f,1.0f), Time.deltaTime * 4.0f);
		charSwitchButtonVisualGroup.localScale = Vector3.Lerp(charSwitchButtonVisualGroup.localScale, new Vector3(1.0f,1.0f,1.0f), Time.deltaTime * 4.0f);
		zoomButtonVisualGroup.localScale = Vector3.Lerp(zoomButtonVisualGroup.localScale, new Vector3(1.0f,1.0f,1.0f), Time.deltaTime * 4.0f);
		
		refreshButtonVisualGroup.localScale = Vector3.Lerp(refreshButtonVisualGroup.localScale, new Vector3(1.0f,1.0f,1.0f), Time.deltaTime * 4.0f);
		
		
		// Touches are only read zoomed in or zoomed out; while zooming the flags keep
		// their last values, and the button scales above still ease back.
		if (Camera_Script.cameraState != (int) Camera_Script.states.ZOOM_IN && Camera_Script.cameraState != (int) Camera_Script.states.ZOOM_OUT) {
			return;
		}
		
		
		
		int totalTouches = Input.touchCount;
		
		// Clearing before the touch loop means a button reads down only while some touch lies on
		// it in this frame.
		leftButtonDown = false;
		rightButtonDown = false;
		jumpButtonDown = false;
		charSwitchButtonDown = false;
		zoomButtonDown = false;
		refreshButtonDown = false;
		
		
		
		if (totalTouches == 0) {
			mouseReleased = true;
		}

		if (!mouseReleased) {
			return;
		}

		
		if (stopInputs) {
			return;
		}
		
		
		//Back Button
		if (Input.GetKeyDown(KeyCode.P) || Input.GetKeyDown(KeyCode.Escape)) {
			ingamescriptHandle.MakeGamePause();
		}
		
		
		
		
		//process touches
		for (int i = 0; i < totalTouches; i++) {
			
			
			// Every touch is tested, so several buttons, for example left and jump, can be down in
			// the same frame.
			Ray ray = hudCamera.ScreenPointToRay(Input.GetTouch(i).position);
			
			RaycastHit hit;
			
			// The ray reaches 300 units and only hits colliders on the layers in the mask; only
			// the nearest hit per touch is compared.
			if (Physics.Raycast(ray, out hit, 300, 2048)) {
				if (hit.transform == jumpButtonTransform) {
					jumpButtonDown = true;
				} else if (hit.transform == leftButtonTransform) {
					leftButtonDown = true;
					// Left and right are enlarged at once; jump and character switch wait for the
					// latches below, so they pop only on their first frame.
					leftButtonVisualGroup.localScale = new Vector3(2.0f, 2.0f, 2.0f);
				} else if (hit.transform == rightButtonTransform) {
					rightButtonDown = true;
					rightButtonVisualGroup.localScale = new Vector3(2.0f, 2.0f, 2.0f);
				} else if (hit.transform == charSwitchButtonTransform) {
					charSwitchButtonDown = true;
				} else if (hit.transform == zoomButtonTransform) {
					zoomButtonDown = true;
				} else if (hit.transform == pauseButtonTransform) {
					ingamescriptHandle.MakeGamePause();	
				} else if (hit.transform == refreshButtonTransform) {
					refreshButtonDown = true;
				}
			}
		}
		
		
		
		
		
		//reset jump & char swithc 
		if (!jumpButtonDown) {
			// Edge detection: on the first touched frame Down stays true and the latch closes, on
			// later held frames the closed latch clears Down, and a frame without the button
			// reopens it. Holding jump for three frames gives true, false, false.
			jumpButtonReleased = true;
		}
		
		if (!jumpButtonReleased) {
			jumpButtonDown = false;
		}
		
		if (jumpButtonDown) {
			jumpButtonReleased = false;
		}
		
		
		
		
		if (!charSwitchButtonDown) {
			charSwitchButtonReleased = true;
		}
		
		if (!charSwitchButtonReleased) {
			charSwitchButtonDown = false;
		}
		
		if (charSwitchButtonDown) {
			charSwitchButtonReleased = false;
		}
		
		
		//zoom control
		if (totalTouches == 0) {
			// Trace for zoom: a frame with the touch on it gives On true and Down false, and the
			// next frame with no touches gives Down true and On false. If the finger slides off
			// before lifting, that touched frame sets On false and nothing fires.
			zoomButtonDown = zoomButtonOn;
			zoomButtonOn = false;
			
			refreshButtonDown = refreshButtonOn;
			refreshButtonOn = false;
			
		} else {
			zoomButtonOn = zoomButtonDown;
			zoomButtonDown = false;
			
			
			refreshButtonOn = refreshButtonDown;
			refreshButtonDown = false;
		}
		
		
		
		
		//if someone is dead
		if (someoneIsDead) {
			// Placed after the release logic, so a zoom or switch completed in this very frame is
			// dropped too.
			zoomButtonDown = false;	
			charSwitchButtonDown = false;	
		}
		
		
		
		
		if (jumpButtonDown) {
			jumpButtonVisualGroup.localScale = new Vector3(1.6f, 1.6f, 1.6f);
		}
		
		if (charSwitchButtonDown) {
			charSwitchButtonVisualGroup.localScale = new Vector3(1.7f, 1.7f, 1.7f);
		}
		
		// Zoom and refresh stay enlarged while held, since they follow On rather than the
		// one-frame Down.
		if (refreshButtonOn) {
			refreshButtonVisualGroup.localScale = new Vector3(1.7f, 1.7f, 1.7f);
		}
		
		if (zoomButtonOn) {
			zoomButtonVisualGroup.localScale = new Vector3(1.7f, 1.7f, 1.7f);
		}
		
		
		
		
		
		
		
		
		
		
		
		
		//refresh level
		if (refreshButtonDown) {
			// Down is true for one frame only, so the retry runs once per release.
			refreshButtonDown = false;
			AnalyticsManager.logEvent("Retry in HUD Clicked");
			GameObject.Find("HUD_Main_Group/PauseScreen").GetComponent<PauseMenu_Script>().RetryCurrentLevel();
		}
		
		

	}
	
	
	
	
	
	/// <summary>
	/// Snaps every visual group straight to normal size, skipping the easing that Update applies.
	/// </summary>
	public void ResetButtonScales() {
		
		leftButtonVisualGroup.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		rightButtonVisualGroup.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		jumpButtonVisualGroup.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		charSwitchButtonVisualGroup.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		zoomButtonVisualGroup.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		refreshButtonVisualGroup.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
	}
	
	
	
	
	/// <summary>
	/// Looks each object up again by path, moves the groups in their parents' local units, and
	/// rescales the button colliders, which changes the touch areas; the left and right colliders
	/// narrow to 0.6 of their width.
	/// </summary>
	private void SetButtonsForTablet() {
		
		GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/LeftRight_Group/LeftRight_BG").transform.localScale = new Vector3(0.7f, 1.0f, 1.0f);
		
		GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/LeftRight_Group/Left_Group/Left_Visual_Group").transform.localPosition = new Vector3(1.0f, 0.0f, 0.0f);
		GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/LeftRight_Group/Right_Group/Right_Visual_Group").transform.localPosition = new Vector3(-1.0f, 0.0f, 0.0f);		
		
		GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/LeftRight_Group").transform.localPosition = new Vector3(-107.0f, -75.0f, 50.0f);
		GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/LeftRight_Group/Left_Group/Left_Button").transform.localScale = new Vector3(0.6f, 1.0f, 1.0f);
		GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/LeftRight_Group/Left_Group/Left_Button").transform.localPosition = new Vector3(-0.3f, -1.0f, 0.0f);
		GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/LeftRight_Group/Right_Group/Right_Button").transform.localScale = new Vector3(0.6f, 1.0f, 1.0f);
		GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/LeftRight_Group/Right_Group/Right_Button").transform.localPosition = new Vector3(0.3f, -1.0f, 0.0f);
		
		
		GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/Zoom_Group").transform.localPosition = new Vector3(-125.0f, -45.0f, 50.0f);
		GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/Zoom_Group/Zoom_Button").transform.localScale = new Vector3(4.0f, 3.0f, 1.0f);
		
		
		
		GameObject.Find("HUD_Main_Group/HUD_Group/RightSide_HUD_Group/CharSwitch_Group").transform.localPosition = new Vector3(125.0f, -45.0f, 50.0f);
		GameObject.Find("HUD_Main_Group/HUD_Group/RightSide_HUD_Group/CharSwitch_Group/CharSwitch_Button").transform.localScale = new Vector3(4.0f, 3.0f, 1.0f);
		
		GameObject.Find("HUD_Main_Group/HUD_Group/RightSide_HUD_Group/Jump_Group").transform.localPosition = new Vector3(107.0f, -75.0f, 50.0f);
		GameObject.Find("HUD_Main_Group/HUD_Group/RightSide_HUD_Group/Jump_Group/Jump_Button").transform.localScale = new Vector3(4.0f, 3.0f, 1.0f);
		GameObject.Find("HUD_Main_Group/HUD_Group/RightSide_HUD_Group/Jump_Group/Jump_Visual_Group/Jump_Visual").transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
		
	}
	
}
