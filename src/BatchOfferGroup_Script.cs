/*
 * Runs a popup of tappable buttons: a press picks the button under the pointer, holding keeps it
 * grown while the pointer stays on it, and releasing over the same button plays the tap sound and
 * runs its action. Only the first button acts, closing the popup, as Escape also does. Each
 * button's visual group drifts with Perlin noise.
 */
using UnityEngine;

public class BatchOfferGroup_Script : MonoBehaviour {

	public Transform[] buttonTlist;
	public Camera cam;
	ActiveButton activeButton;

	Transform[] allButtonVTlist;

	// Use this for initialization
	void Start () {
		int i = 0;

		// The raycast camera is chosen by which scene group exists; if neither exists, cam keeps
		// its Inspector value.
		if(GameObject.Find("MenuGroup"))
			cam = GameObject.Find("Main Camera").camera;
		else if(GameObject.Find("Level_Stage_Group"))
			cam = GameObject.Find("Level_Stage_Group/HUD_Camera").camera;
		
		activeButton = null;
		
		SetButtonsAccordingToAspectRatio();
		
		allButtonVTlist = new Transform[buttonTlist.Length];
		
		for(i =0; i < buttonTlist.Length; i++) 
			allButtonVTlist[i] = buttonTlist[i].parent.Find("Visual_Group");
	}

	void Update () {
		getButtonClicks();
		ButtonDance();

		if(Input.GetKeyDown(KeyCode.Escape)){
			print("Yes in Batch Offer Menu");
			AnalyticsManager.logEvent("Yes in Batch Offer Menu");
			DestroyPopup(true);
		}

	}

	void getButtonClicks(){
		int i =0;
		
		if(   Input.GetMouseButtonDown(0)  ){
			activeButton = null;
			
			for (i = 0; i < buttonTlist.Length; i++)
				if (buttonClicked(buttonTlist [i]))
					activeButton = new ActiveButton(buttonTlist[i], buttonTlist[i].parent.localScale, (int) ActiveButton.buttonTypes.MENU, i);
		}
		
		if(activeButton != null){
			if(buttonClicked(activeButton.buttonT))
				activeButton.growScale(0);
			else
				activeButton.resetScale();
		}
		
		if(Input.GetMouseButtonUp(0) && activeButton != null){
			
			if(buttonClicked(activeButton.buttonT)){
				
				if(GameControler_Script.instance)
					GameControler_Script.instance.PlayTapSound();
				
				if (activeButton.buttonType == (int) ActiveButton.buttonTypes.MENU){
					doButtonAction(activeButton.buttonIndex);
				}
			}
			
			activeButton.resetScale();
			activeButton = null;
		}
		
	}
			
	/// <summary>
	/// Matching is by name only, so any hit object with the button's name counts.
	/// </summary>
	bool buttonClicked(Transform b)
	{
		RaycastHit hit;
		if ( Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit) )
		{
			if (hit.transform.name == b.name)
				return true;
			else
				return false;
		}
		return false;
	}

	void doButtonAction(int index){
		if(index == 0){
			//yes
			print("Yes in Batch Offer Menu");
			AnalyticsManager.logEvent("Yes in Batch Offer Menu");
			DestroyPopup(true);
		}
	}

	void SetButtonsAccordingToAspectRatio () {
	}

	void ButtonDance () {
		float distortX, distortY;
		// Buttons sample the noise 1/(n+1) apart so they move out of step. Noise near 0..1 gives a
		// distort of about ±0.2, hence offsets of ±0.1, tilts of ±10 degrees and scales of 0.9 to
		// 1.1.
		float timeOffset = 1f / (allButtonVTlist.Length + 1f );
			
		for (int i = 0; i < allButtonVTlist.Length; i ++) {
			distortX = ((Mathf.PerlinNoise(Time.time * 0.7f + timeOffset * i , 0)) - 0.5f) * 0.4f;
			distortY = ((Mathf.PerlinNoise(0 , Time.time * 0.7f + timeOffset * i)) - 0.5f) * 0.4f;

			allButtonVTlist[i].localPosition = new Vector3( distortX * 0.5f, distortY * 0.5f, 0);
			allButtonVTlist[i].localEulerAngles = new Vector3( 0, 0, distortX * 50);
			allButtonVTlist[i].localScale = new Vector3 (distortX / 2 + 1, distortY / 2 + 1, 1);
		}
	}
	
	void DestroyPopup(bool shouldDestroy)
	{
		if(shouldDestroy)
		{
			this.enabled = false;
			Destroy(this.gameObject);
		}
		else
		{
			// A kept popup is moved far away instead of destroyed; either way, clicks elsewhere
			// are enabled again.
			this.transform.localPosition = new Vector3(1000,1000,1000);
		}
		
		MenuSelect_Script.disableAllClicks = false;
	}
	
}
