/*
 * A two-button confirmation popup: index 0 cancels it and index 1 quits the application. Each
 * frame Update handles mouse clicks, then keyboard selection, then animates the button visuals,
 * and Escape cancels the same way as button 0. A mouse press remembers the button under the
 * cursor; releasing over that same button runs its action. The keyboard path keeps its own
 * highlightedButton, toggled with the arrow keys and fired with Enter. Either way, DestroyPopup
 * removes or hides the popup and clears MenuSelect_Script.disableAllClicks.
 */
using UnityEngine;

public class ExitGame_Script : MonoBehaviour {

	public Transform[] buttonTlist;
	public Camera cam;
	
	
	private ActiveButton activeButton;
	
	private Transform[] allButtonVTlist; //All [Visual_Group] transforms
	private ActiveButton highlightedButton;
	
	/// <summary>
	/// Static, so Start resets it to 1 each time a popup opens.
	/// </summary>
	public static float fontScaling = 1f;

	private Vector3 prevMousePosition;
	
	void Start () {
		int i = 0;
		
        fontScaling = 1.0f;
		// The ray camera depends on which scene group exists; if neither exists, cam keeps the
		// value assigned in the inspector.
		if(GameObject.Find("MenuGroup")){
			cam = GameObject.Find("Main Camera").camera;
		}else if(GameObject.Find("Level_Stage_Group")){
			cam = GameObject.Find("Level_Stage_Group/HUD_Camera").camera;
		}
		
        activeButton = null;
		
		SetButtonsAccordingToAspectRatio();

        allButtonVTlist = new Transform[buttonTlist.Length];
        for (i = 0; i < buttonTlist.Length; i++){
            // Each Visual_Group is a sibling of its button collider, so allButtonVTlist[i] belongs
            // to buttonTlist[i].
            allButtonVTlist[i] = buttonTlist[i].parent.Find("Visual_Group");
        }
        Localization_Script.instance.ChangeExitGameText(transform);
		
		prevMousePosition = new Vector3(0,0,0);

		// Keyboard focus starts on index 0, the cancel button.
		highlightedButton = new ActiveButton(buttonTlist[0], buttonTlist[0].parent.localScale, 1, 0);
    }

	
	void Update () {
        getButtonClicks();
        GetKeyInputs();
		ButtonDance();
		
		if(Input.GetKeyDown(KeyCode.Escape)){
			print("Cancel in Exit Game Menu");
			AnalyticsManager.logEvent("Cancel in Exit Game Menu");
			DestroyPopup(true);
		}
	}
	
	void getButtonClicks() {
        int i = 0;
        
        if (Input.GetMouseButtonDown(0)){
            activeButton = null;
            // If several buttons match, the last one in the list wins; a press on no button leaves
            // activeButton null.
            for (i = 0; i < buttonTlist.Length; i++) {
                if (buttonClicked(buttonTlist[i])){
                    activeButton = new ActiveButton(buttonTlist[i], buttonTlist[i].parent.localScale, 1, i);
                }
            }
        }
        // While held, the button grows only as long as the cursor stays over it.
        if (activeButton != null){
            if (buttonClicked(activeButton.buttonT)){
                activeButton.growScale(0f);
            }else{
                activeButton.resetScale();
            }
        }
        if (Input.GetMouseButtonUp(0) && activeButton != null){
            // The action fires only if the release happens over the button that was pressed, so
            // dragging off cancels the click.
            if (buttonClicked(activeButton.buttonT)){
				if(GameControler_Script.instance){
					GameControler_Script.instance.PlayTapSound();
				}
				if(activeButton.buttonType == 1){ //Main buttons
					doButtonAction( activeButton.buttonIndex );
				}
            }
            activeButton.resetScale();
            activeButton = null;
        }
    }
	
	bool buttonClicked(Transform b) {
		RaycastHit hit;
        if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit)){
            // Only the nearest hit is checked, and it is matched by name, not by reference.
            if (hit.transform.name == b.name){
                return true;
            }else{
                return false;
            }
        }else{
            return false;
        }
    }


	void doButtonAction(int index){

		//  Cancel
        if (index == 0){
            print("Cancel in Exit Game Menu");
			AnalyticsManager.logEvent("Cancel in Exit Game Menu");
            DestroyPopup(true);

        }else if (index == 1){
			print("Yes in Exit Game Menu");
			AnalyticsManager.logEvent("Yes in Exit Game Menu");			

			transform.localPosition = new Vector3(1000,1000,1000);
			Application.Quit();
			DestroyPopup(true);
		}
	}
      

	
    void SetButtonsAccordingToAspectRatio() {
        
    }

	void ButtonDance() {
        float x;
        float y;
        // Staggers each button's noise phase; with two buttons the offset is 1/3, so they move out
        // of step.
        float offset = (1f / (allButtonVTlist.Length + 1f));
        for (int i = 0; i < allButtonVTlist.Length; i++) {
            x = (Mathf.PerlinNoise(Time.time * 0.7f + (offset * i), 0) - 0.5f) * 0.4f;
            y = (Mathf.PerlinNoise(0, Time.time * 0.7f + (offset * i)) - 0.5f) * 0.4f;
            // Noise minus 0.5, times 0.4, gives about ±0.2, so a button drifts about ±0.1 units,
            // tilts about ±10 degrees and scales between about 0.9 and 1.1.
            allButtonVTlist[i].localPosition = new Vector3(x * 0.5f, y * 0.5f, 0);
            allButtonVTlist[i].localEulerAngles = new Vector3(0, 0, x * 50);
            allButtonVTlist[i].localScale = new Vector3(x / 2f + 1, y / 2f + 1, 1);
        }
    }
	
	/// <summary>
	/// With false the popup is parked far off-screen instead of destroyed; both paths re-enable
	/// menu clicks.
	/// </summary>
	void DestroyPopup(bool shouldDestroy){
		if(shouldDestroy){
			this.enabled = false;
			Destroy(this.gameObject);
		}else{
			transform.localPosition = new Vector3(1000,1000,1000);
		}		
		MenuSelect_Script.disableAllClicks = false;
	}


    void GetKeyInputs(){
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)){
            // Enter acts on the current highlight and returns before the highlight is rebuilt.
            int index = highlightedButton.buttonIndex;
            highlightedButton.resetScale();
            GameControler_Script.instance.PlayTapSound();
            doButtonAction(index);
            return;
        }
        int newSelect = highlightedButton.buttonIndex;
        // Left or A moves from 0 to 1, and Right or D moves from 1 back to 0, matching Yes on the
        // left and No on the right.
        if (highlightedButton.buttonIndex == 0){ //No selected
            if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)){ //Toggle highlight
                newSelect = 1;
            }
        }else if (highlightedButton.buttonIndex == 1){ //Yes selected
            if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)){ //Toggle highlight
                newSelect = 0;
            }
        }
        // The highlight is rebuilt every frame, even without a key press, so the previous button
        // is reset before the new one grows.
        highlightedButton.resetScale();
        highlightedButton = new ActiveButton(buttonTlist[newSelect], buttonTlist[newSelect].parent.localScale, 1, newSelect);
        highlightedButton.growScaleHighlight(0f);
    }

    void ScaleDownButtons() {
        transform.Find("Yes/YesButton").localScale = new Vector3(0.25f, 0.25f, 1);
        transform.Find("Yes/Visual_Group/Visual").localScale = new Vector3(0.2f, 0.2f, 1);
        transform.Find("No/NoButton").localScale = new Vector3(0.25f, 0.25f, 1);
        transform.Find("No/Visual_Group/Visual").localScale = new Vector3(0.18f, 0.18f, 1);
        transform.Find("Yes").localPosition = new Vector3(-3, -2.5f, 15);
        transform.Find("No").localPosition = new Vector3(3, -2.5f, 15);
    }
	
}
