/*
 * Runs the level-complete panel as a frame-by-frame state machine keyed on the static
 * successStatus, with 0 meaning idle. Nothing in this class assigns the two entry states: 5 starts
 * the full sequence and -50 only slides the title in. From 5 the panel slides in and each earned
 * star is stamped in turn. Zone unlocks are then checked against the player's total stars, the
 * buttons rise, and a rating prompt or an interstitial ad may appear before status 100 hands
 * control to button input. Presses are hit-tested by raycasts from the HUD camera and mapped by
 * their index in buttonTlist to actions; disableAllButtonClicks blocks input after any action
 * except mute and after each popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class SuccessMenu_Script : MonoBehaviour {


	/// <summary>
	/// Order matters: doButtonAction treats index 0 as Next, 1 Retry, 2 Exit, 3 Mute and 4 Shop,
	/// and SetMuteButton reads the visuals under element 3's parent.
	/// </summary>
	public Transform[] buttonTlist;
	public Camera cam;
	/// <summary>
	/// Button taken at mouse down and kept until mouse up, so a press can be cancelled by dragging
	/// off it.
	/// </summary>
	ActiveButton activeButton;

	/// <summary>
	/// Static, so it survives scene loads; Start resets it.
	/// </summary>
	public static int successStatus = 0;
	/// <summary>
	/// Input to Mathf.Sin for the eased slides and scales, and reused as a plain seconds counter
	/// for the pauses in states 20, 36 and 46. Eases end once it passes 1.54, just under pi/2 where
	/// the sine peaks, so a slide at the 4x rate takes about 0.385 s and one at 8x about 0.19 s.
	/// </summary>
	float Lerp_ISin_Val;
	float Lerp_Val;

	/// <summary>
	/// Accumulated glow rotation in degrees, growing 30 per second without wrapping.
	/// </summary>
	float glowRotAngle;

	Transform successTitleGroupTransform;

	public GameObject successConfettiParticles;
	public GameObject successStarParticles;

	public static bool disableAllButtonClicks;

	/// <summary>
	/// Time.time of the last interstitial. adWaitTime is in minutes, so 10 means 600 s between ads,
	/// counted from startup for the first.
	/// </summary>
	public static float adTime;
	public static int adWaitTime = 10;

	/// <summary>
	/// Set when a zone-unlocked popup opens; it keeps state 95 from moving on to 97 and makes 97
	/// skip the rating and ad step.
	/// </summary>
	bool popupAlreadyShown;

	public Material successStarMaterial;


	void Start()
	{

		// Statics outlive the scene, so a true value left by the previous level's button press has
		// to be cleared here.
		disableAllButtonClicks = false;

		cam = GameObject.Find("Level_Stage_Group/HUD_Camera").camera;

		successTitleGroupTransform = GameObject.Find("HUD_Main_Group/Success_Title_Group").transform;



		successStatus = 0;
		activeButton = null;
		popupAlreadyShown = false;

		// Offsets are added to the current positions, so this must run only once per panel or the
		// buttons drift further out.
		SetButtonsAccordingToAspectRatio ();


		// Shows zone and level as, for example, "2-7".
		transform.Find ("LevelNumber/Visual").GetComponent<UILabel> ().text = InGame_Script.currentZoneNumber + "-" + InGame_Script.currentLevelNumber;

		print ("adWaitTime : " + adWaitTime);
	}


	void Update()
	{
		// Star landings kick the camera to 103. From status 33 onward this eases it back toward
		// 100 every frame, ahead of the dispatch, so it also runs in the waiting states.
		if(successStatus > 30)
		{
			cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, 100, Time.deltaTime * 20);
		}

		if(successStatus == 0)
		{
			return;
		}
		else if(successStatus == -50)
		{
			// Title-only path: park the three buttons at the hidden height -125 and start the
			// title slide in state -40.
			Lerp_ISin_Val = 0;
			successStatus = -40;

			transform.Find ("Retry").localPosition = new Vector3 (transform.Find ("Retry").localPosition.x, -125, transform.Find ("Retry").localPosition.z);
			transform.Find ("Next").localPosition = new Vector3 (transform.Find ("Next").localPosition.x, -125, transform.Find ("Next").localPosition.z);
			transform.Find ("Exit").localPosition = new Vector3 (transform.Find ("Exit").localPosition.x, -125, transform.Find ("Exit").localPosition.z);

		}
		else if(successStatus == -40)
		{
			Lerp_ISin_Val += Time.deltaTime * 4;
			Lerp_Val = Mathf.Sin (Lerp_ISin_Val);
			
			successTitleGroupTransform.localPosition = Vector3.Lerp (new Vector3 (-400, 0, 20), new Vector3 (0, 0, 20), Lerp_Val);
			
			if (Lerp_ISin_Val > 1.54f)
			{
				// Snap to the exact end, since sin(1.54) is slightly under 1.
				successTitleGroupTransform.localPosition = new Vector3 (0, 0, 20);
				Lerp_ISin_Val = 0;
				
				successStatus = 0;
			}
			
		}
		else if(successStatus == 5)
		{
			// Start of the full sequence: hide every filled star and glow, and show the mute icon
			// that matches the current sound settings.
			SetStars ();

			SetMuteButton ();

			Lerp_ISin_Val = 0;
			successStatus = 10;
		}
		else if(successStatus == 10)
		{
			Lerp_ISin_Val += Time.deltaTime * 4;
			
			Lerp_Val = Mathf.Sin (Lerp_ISin_Val);
			
			// Whole panel slides in from x -400 to 0, slowing as it arrives.
			transform.localPosition = Vector3.Lerp (new Vector3 (-400, 0, 20), new Vector3 (0, 0, 20), Lerp_Val);
			
			if (Lerp_ISin_Val > 1.54f)
			{
				transform.localPosition = new Vector3 (0, 0, 20);
				Lerp_ISin_Val = 0;
				successStatus = 20;
			}
		}
		else if(successStatus == 20)
		{
			Lerp_ISin_Val += Time.deltaTime;
			
			if(Lerp_ISin_Val > 0.2f)
			{
				Lerp_ISin_Val = 0;
				// After a 0.2 s pause, a level with no stars skips straight to 95.
				if(InGame_Script.starsCollected > 0)
				{
					successStatus = 30;
				}
				else
				{
					successStatus = 95;
				}
			}
		}
		else if(successStatus == 30)
		{
			RotateStarGlows();

			// Each star takes three states: show it at scale 30 (30, 40, 50), shrink it to 1 with
			// the 8x ease (33, 43, 53), then pause 0.4 s before the next (36, 46).
			transform.Find("Stars_Group/Star_Group_1/filled").renderer.enabled = true;
			transform.Find ("Stars_Group/Star_Group_1/filled").localScale = new Vector3 (30, 30, 30);
			Lerp_ISin_Val = 0;
			successStatus = 33;
		}
		else if(successStatus == 33)
		{
			RotateStarGlows();

			Lerp_ISin_Val += Time.deltaTime * 8;
			
			Lerp_Val = Mathf.Sin (Lerp_ISin_Val);
			
			transform.Find ("Stars_Group/Star_Group_1/filled").localScale = Vector3.Lerp(new Vector3(30, 30, 30), new Vector3(1, 1, 1), Lerp_Val );
			if(Lerp_ISin_Val > 1.54f)
			{
				GameObject confetti1 = (GameObject)Instantiate(successStarParticles);
				confetti1.transform.position =  transform.Find("Stars_Group/Star_Group_1/filled").position + new Vector3(0,0,10); 
				
				transform.Find("Stars_Group/Star_Group_1/filled").localScale = new Vector3(1,1,1);
				
				transform.Find("Stars_Group/Star_Group_1/empty").renderer.enabled = false;
				transform.Find("Stars_Group/Star_Group_1/glow").renderer.enabled = true;
				
				Sound_Manager_Script.instance.PlaySound(soundsList.starsEffect);

				cam.orthographicSize = 103;
				Lerp_ISin_Val = 0;
				
				// Go on only while starsCollected exceeds the stars already shown; with 2 stars,
				// star 1 leads to 36 and star 2 to 95.
				if(InGame_Script.starsCollected > 1)
				{
					successStatus = 36;
				}
				else
				{
					successStatus = 95;
				}
			}
		}
		else if(successStatus == 36)
		{
			Lerp_ISin_Val += Time.deltaTime;
			RotateStarGlows();
			
			if(Lerp_ISin_Val > 0.4f)
			{
				Lerp_ISin_Val = 0;
				successStatus = 40;
			}
		}
		else if(successStatus == 40)
		{
			RotateStarGlows();
			
			transform.Find("Stars_Group/Star_Group_2/filled").renderer.enabled = true;
			transform.Find ("Stars_Group/Star_Group_2/filled").localScale = new Vector3 (30, 30, 30);
			Lerp_ISin_Val = 0;
			successStatus = 43;
		}
		else if(successStatus == 43)
		{
			RotateStarGlows();

			Lerp_ISin_Val += Time.deltaTime * 8;
			
			Lerp_Val = Mathf.Sin (Lerp_ISin_Val);
			
			transform.Find ("Stars_Group/Star_Group_2/filled").localScale = Vector3.Lerp(new Vector3(30, 30, 30), new Vector3(1, 1, 1), Lerp_Val );
			if(Lerp_ISin_Val > 1.54f)
			{
				GameObject confetti1 = (GameObject)Instantiate(successStarParticles);
				confetti1.transform.position =  transform.Find("Stars_Group/Star_Group_2/filled").position + new Vector3(0,0,10); 
				
				transform.Find("Stars_Group/Star_Group_2/filled").localScale = new Vector3(1,1,1);
				
				transform.Find("Stars_Group/Star_Group_2/empty").renderer.enabled = false;
				transform.Find("Stars_Group/Star_Group_2/glow").renderer.enabled = true;
				
				Sound_Manager_Script.instance.PlaySound(soundsList.starsEffect);

				cam.orthographicSize = 103;
				Lerp_ISin_Val = 0;
				
				if(InGame_Script.starsCollected > 2)
				{
					successStatus = 46;
				}
				else
				{
					successStatus = 95;
				}
			}
		}
		else if(successStatus == 46)
		{
			Lerp_ISin_Val += Time.deltaTime;
			RotateStarGlows();
			
			if(Lerp_ISin_Val > 0.4f)
			{
				Lerp_ISin_Val = 0;
				successStatus = 50;
			}
		}
		else if(successStatus == 50)
		{
			RotateStarGlows();
			
			transform.Find("Stars_Group/Star_Group_3/filled").renderer.enabled = true;
			transform.Find ("Stars_Group/Star_Group_3/filled").localScale = new Vector3 (30, 30, 30);
			Lerp_ISin_Val = 0;
			successStatus = 53;
		}
		else if(successStatus == 53)
		{
			RotateStarGlows();

			Lerp_ISin_Val += Time.deltaTime * 8;
			
			Lerp_Val = Mathf.Sin (Lerp_ISin_Val);
			
			transform.Find ("Stars_Group/Star_Group_3/filled").localScale = Vector3.Lerp(new Vector3(30, 30, 30), new Vector3(1, 1, 1), Lerp_Val );
			if(Lerp_ISin_Val > 1.54f)
			{
				GameObject confetti1 = (GameObject)Instantiate(successStarParticles);
				confetti1.transform.position =  transform.Find("Stars_Group/Star_Group_3/filled").position + new Vector3(0,0,10); 
				
				transform.Find("Stars_Group/Star_Group_3/filled").localScale = new Vector3(1,1,1);
				
				transform.Find("Stars_Group/Star_Group_3/empty").renderer.enabled = false;
				transform.Find("Stars_Group/Star_Group_3/glow").renderer.enabled = true;
				
				Sound_Manager_Script.instance.PlaySound(soundsList.starsEffect);

				cam.orthographicSize = 103;
				// Lerp_ISin_Val is left past 1.54 here; state 95 zeroes it.
				successStatus = 95;
			}
		}
		else if(successStatus == 95)
		{
			Lerp_ISin_Val = 0;

			int totalStars = 0;
			int i = 0;

			// Star totals and zone unlocks are only worked out when loadedFromMenu is set.
			if(InGame_Script.loadedFromMenu)
			{
				for(i = 0;i < GameControler_Script.numberOfLevelsZone1;i++)
				{
					totalStars += GameControler_Script.levelsZone1[i].starsCollected;
				}

				for(i = 0;i < GameControler_Script.numberOfLevelsZone2;i++)
				{
					totalStars += GameControler_Script.levelsZone2[i].starsCollected;
				}

				for(i = 0;i < GameControler_Script.numberOfLevelsZone3;i++)
				{
					totalStars += GameControler_Script.levelsZone3[i].starsCollected;
				}
				
				for(i = 0;i < GameControler_Script.numberOfLevelsZoneHard1;i++)
				{
					totalStars += GameControler_Script.levelsZoneHard1[i].starsCollected;
				}
				
				// The 20, 40 and 60 thresholds are checked independently, so one pass can unlock
				// several zones. With 45 stars and zones 2 and 3 locked, both unlock, data is
				// saved twice and zoneNumberUnlocked ends as 3.
				if(totalStars >= 20 && !GameControler_Script.levelsZone2[0].unlockedFlag)
				{
					GameControler_Script.levelsZone2[0].unlockedFlag = true;

					GameControler_Script.instance.SaveData();

					ShowZoneUnlockedPopup(2);

					successStatus = 96;
				}
				if(totalStars >= 40 && !GameControler_Script.levelsZone3[0].unlockedFlag)
				{
					GameControler_Script.levelsZone3[0].unlockedFlag = true;

					GameControler_Script.instance.SaveData();

					ShowZoneUnlockedPopup(3);

					successStatus = 96;
				}
				if(totalStars >= 60 && !GameControler_Script.levelsZoneHard1[0].unlockedFlag)
				{
					GameControler_Script.levelsZoneHard1[0].unlockedFlag = true;
					
					GameControler_Script.instance.SaveData();
					
					ShowZoneUnlockedPopup(4);
					
					successStatus = 96;
				}
			}

			// Swaps in the filled-star material one second later, whether or not a popup opened.
			StartCoroutine("ChangeSuccessStarsMaterial");

			// With a popup open the status stays at 96, and no branch in this class leaves 96.
			if(!popupAlreadyShown)
			{
				successStatus = 97;
			}
			
		}
		else if(successStatus == 96)
		{
			Lerp_ISin_Val = 0;

		}
		else if(successStatus == 97)
		{
			Lerp_ISin_Val += Time.deltaTime * 8;
			
			Lerp_Val = Mathf.Sin (Lerp_ISin_Val);
			
			// Buttons rise from the hidden -125 to -55.
			float tempY = Mathf.Lerp(-125, -55, Lerp_Val);

			transform.Find("Retry").localPosition = new Vector3(transform.Find("Retry").localPosition.x, tempY, transform.Find("Retry").localPosition.z);
			transform.Find("Next").localPosition = new Vector3(transform.Find("Next").localPosition.x, tempY, transform.Find("Next").localPosition.z);
			transform.Find("Exit").localPosition = new Vector3(transform.Find("Exit").localPosition.x, tempY, transform.Find("Exit").localPosition.z);

			if(Lerp_ISin_Val > 1.54f)
			{
				transform.Find("Retry").localPosition = new Vector3(transform.Find("Retry").localPosition.x, -55, transform.Find("Retry").localPosition.z);
				transform.Find("Next").localPosition = new Vector3(transform.Find("Next").localPosition.x, -55, transform.Find("Next").localPosition.z);
				transform.Find("Exit").localPosition = new Vector3(transform.Find("Exit").localPosition.x, -55, transform.Find("Exit").localPosition.z);

				if(!popupAlreadyShown)
				{
					print(GameControler_Script.rateNumber);

					bool showDialog = false;

					// Only levels numbered as multiples of 5 count. rateNumber advances on each,
					// even when the prompt is off, and the prompt fires when it was 2, leaving it
					// at 1. Starting at 1: level 5 makes it 2, level 10 shows the prompt, level 15
					// makes it 2, level 20 shows it again.
					if(InGame_Script.currentLevelNumber % 5 == 0)
					{
						if(GameControler_Script.rateNumber == 2)
						{
							showDialog = true;
							GameControler_Script.rateNumber = 0;
						}
						GameControler_Script.rateNumber ++;
					}

					if(GameControler_Script.showRateDialog && showDialog)
					{
						AnalyticsManager.logEvent("Rate Menu Came");
						// The "rate_tag" tag is what OnDialogButtonClickedPositive matches with
						// Contains("rate").
						AndroidDialogAndToastBinding.instance.dialogBoxWithThreeButtons(Localization_Script.instance.dialogBoxStrings[(int)dialogBoxKeys.RateTitleAndYes], Localization_Script.instance.dialogBoxStrings[(int)dialogBoxKeys.RateDesc],
						                                                                Localization_Script.instance.dialogBoxStrings[(int)dialogBoxKeys.RateTitleAndYes], Localization_Script.instance.dialogBoxStrings[(int)dialogBoxKeys.RateNever] , Localization_Script.instance.dialogBoxStrings[(int)dialogBoxKeys.RateNo], "dialogicon", "rate_tag");
					}
					else if(GameControler_Script.categoryNumber != "A")
					{
						if(Time.time - adTime > (adWaitTime * 60))
						{
							// Placement name uses level times zone, so level 4 of zone 3 gives
							// "Level_12_End".
							Ads_Script.showInterstitial("Level_" + InGame_Script.currentLevelNumber*InGame_Script.currentZoneNumber + "_End");
							adTime = Time.time;
						}
						
					}
				}

				successStatus = 100;
			}
		}
		else if(successStatus == 100)
		{
			// Final state: take input and keep the glows spinning.
			getButtonClicks();
			RotateStarGlows();
		}
	}


	/// <summary>
	/// The button under the pointer at mouse down becomes active. It grows while the pointer stays
	/// on it and resets when the pointer leaves, and its action runs only if the mouse is released
	/// over it.
	/// </summary>
	void getButtonClicks()
	{

		if(disableAllButtonClicks)
		{
			return;
		}

		// Escape exits, but the rest of the method still runs this frame.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			ExitToMenu();
		}

		
		int buttonCounter = 0;
		if (Input.GetMouseButtonDown (0)) {
			activeButton = null;
			// If several buttons match, the last one in the list wins.
			for (buttonCounter = 0; buttonCounter < buttonTlist.Length; buttonCounter ++) {
				if (buttonClicked (buttonTlist [buttonCounter])) {	
					activeButton = new ActiveButton (buttonTlist [buttonCounter], buttonTlist [buttonCounter].parent.localScale, 1, buttonCounter);
				}
			}
		}

		if (activeButton != null) {
			if (buttonClicked (activeButton.buttonT)) {
				activeButton.growScale (0f);
			} else {
				activeButton.resetScale ();
			}
		}

		if (Input.GetMouseButtonUp (0))	{
			if (activeButton != null) {
				if (buttonClicked (activeButton.buttonT)) {
					Sound_Manager_Script.instance.PlaySound(soundsList.buttonClick);
					doButtonAction (activeButton.buttonIndex);
				}
				activeButton.resetScale ();
				activeButton = null;
			}
		}


	}


	/// <summary>
	/// Casts from the HUD camera through the pointer and compares only the name of the first
	/// collider hit. Any object with the same name counts, and a collider in front of the button
	/// blocks it.
	/// </summary>
	bool buttonClicked(Transform b)	{
		RaycastHit hit = new RaycastHit();
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast(ray, out hit))	{
			if (hit.transform.name == b.name) {
				return true;
			}	else {
				return false;
			}
		} else {
			return false;
		}
	}



	void doButtonAction(int index)
	{
		if(index == 0)
		{
			print("Next");

			AnalyticsManager.logEvent("Next in Success Menu Clicked");

			Camera_Script.cameraInitialZoomFlag = 1;
			
			disableAllButtonClicks = true;

			// Any level other than the one numbered numberOfLevelsZone1 loads the next build
			// index; that count is used whatever the current zone.
			if(InGame_Script.currentLevelNumber != GameControler_Script.numberOfLevelsZone1)
			{
				StartCoroutine(GameControler_Script.instance.LoadLevel(Application.loadedLevel+1));
			}
			else
			{
				// On that last level, the next zone's first-level unlock flag picks the popup. A
				// zone number outside 1 to 3 leaves zoneUnlocked false and gets the
				// not-enough-stars popup.
				bool zoneUnlocked = false;
				if(InGame_Script.currentZoneNumber == 1)
				{
					if(GameControler_Script.levelsZone2[0].unlockedFlag)
					{
						zoneUnlocked = true;
					}
				}
				else if(InGame_Script.currentZoneNumber == 2)
				{
					if(GameControler_Script.levelsZone3[0].unlockedFlag)
					{
						zoneUnlocked = true;
					}
				}
				else if(InGame_Script.currentZoneNumber == 3)
				{
					if(GameControler_Script.levelsZoneHard1[0].unlockedFlag)
					{
						zoneUnlocked = true;
					}
				}

				if(zoneUnlocked)
				{
					ShowGoingToNextZonePopup(InGame_Script.currentZoneNumber + 1);
				}
				else
				{
					ShowNotEnoughStarsPopup(InGame_Script.currentZoneNumber + 1);
				}
			}
		}
		else if(index == 1)
		{
			print("Retry");

			AnalyticsManager.logEvent("Retry in Success Menu Clicked");
			
			disableAllButtonClicks = true;

			StartCoroutine(GameControler_Script.instance.LoadLevel(Application.loadedLevel));
		}
		else if(index == 2)
		{
			ExitToMenu ();
		}
		else if(index == 3)
		{
			AnalyticsManager.logEvent("Mute in Success Menu Clicked");

			// If either sound or music is on, both go off; only when both are off do both go on.
			if(GameControler_Script.soundEnabled || GameControler_Script.musicEnabled)
			{
				GameControler_Script.soundEnabled = false;
				GameControler_Script.musicEnabled = false;
			}
			else
			{
				GameControler_Script.soundEnabled = true;
				GameControler_Script.musicEnabled = true;
			}
			
			SetMuteButton();
		}
		else if(index == 4)
		{
			// open the shop
			
			AnalyticsManager.logEvent("Shop in Success Menu Clicked");
			
			// The shop is spawned under HUD_Main_Group at z -120, and the static flags block input
			// both here and in MenuSelect_Script.
			Transform shopIns = ((GameObject)Instantiate(GameObject.Find("Main_Controller").GetComponent<InGame_Script>().shopPrefab)).transform;
			
			shopIns.parent = GameObject.Find("HUD_Main_Group").transform;

			shopIns.localPosition = new Vector3(0,0,-120);

			
			MenuSelect_Script.disableAllClicks = true;
			
			disableAllButtonClicks = true;
		}
	}


	/// <summary>
	/// VisualOn shows while either sound or music is enabled, VisualOff only when both are off.
	/// </summary>
	void SetMuteButton()
	{
		if(GameControler_Script.soundEnabled || GameControler_Script.musicEnabled)
		{
			buttonTlist[3].parent.Find("VisualOff").renderer.enabled = false;
			buttonTlist[3].parent.Find("VisualOn").renderer.enabled = true;
		}
		else
		{
			buttonTlist[3].parent.Find("VisualOff").renderer.enabled = true;
			buttonTlist[3].parent.Find("VisualOn").renderer.enabled = false;
		}
	}


	/// <summary>
	/// Pushes Mute and Shop left and Exit and LevelNumber right by aspectFactor times 80; an
	/// aspectFactor of 0.5 moves each by 40 units.
	/// </summary>
	void SetButtonsAccordingToAspectRatio()
	{
		Transform tempTransform;

		tempTransform = transform.Find("Mute");
		tempTransform.localPosition = new Vector3(tempTransform.localPosition.x - (InGame_Script.aspectFactor * 80), tempTransform.localPosition.y, tempTransform.localPosition.z);

		tempTransform = transform.Find("Exit");
		tempTransform.localPosition = new Vector3(tempTransform.localPosition.x + (InGame_Script.aspectFactor * 80), tempTransform.localPosition.y, tempTransform.localPosition.z);

		tempTransform = transform.Find("Shop");
		tempTransform.localPosition = new Vector3(tempTransform.localPosition.x - (InGame_Script.aspectFactor * 80), tempTransform.localPosition.y, tempTransform.localPosition.z);

		tempTransform = transform.Find("LevelNumber");
		tempTransform.localPosition = new Vector3(tempTransform.localPosition.x + (InGame_Script.aspectFactor * 80), tempTransform.localPosition.y, tempTransform.localPosition.z);

	}


	/// <summary>
	/// Turns all three glows to the shared angle, hidden ones included, so they stay in step once
	/// shown.
	/// </summary>
	void RotateStarGlows()
	{
		int i = 0;
		
		glowRotAngle += Time.deltaTime * 30;
		
		for(i = 0;i < 3;i++)
		{
			transform.Find("Stars_Group/Star_Group_" + (i+1) + "/glow").localEulerAngles = new Vector3(0,0,glowRotAngle);
		}
	}


	/// <summary>
	/// Hides the filled and glow parts of all three stars and leaves the empty parts unchanged.
	/// </summary>
	void SetStars()
	{
		int i = 0;
		for(i = 0;i < 3;i++)
		{
			transform.Find("Stars_Group/Star_Group_" + (i+1) + "/filled").renderer.enabled = false;
			transform.Find("Stars_Group/Star_Group_" + (i+1) + "/glow").renderer.enabled = false;
		}
	}



	void OnEnable ()
	{
		// Paired with the removals in OnDisable, so a disabled panel keeps no handlers on the
		// static events.
		AndroidDialogAndToastBinding.pressedPositiveEvent += OnDialogButtonClickedPositive;
		AndroidDialogAndToastBinding.pressedNegativeEvent += OnDialogButtonClickedNegative;
		AndroidDialogAndToastBinding.pressedNeutralEvent += OnDialogButtonClickedNeutral;
	}

	void OnDisable ()
	{
		AndroidDialogAndToastBinding.pressedPositiveEvent -= OnDialogButtonClickedPositive;
		AndroidDialogAndToastBinding.pressedNegativeEvent -= OnDialogButtonClickedNegative;
		AndroidDialogAndToastBinding.pressedNeutralEvent -= OnDialogButtonClickedNeutral;
	}


	/// <summary>
	/// Acts only on tags containing "rate": it stops future prompts, saves, and opens the line of
	/// webData at index htmlPading + 2 after splitting on newlines.
	/// </summary>
	void OnDialogButtonClickedPositive ( string Tag )
	{
		Debug.Log( "Dialog Button Clicked. Tag: " + Tag );
		
		if( Tag.Contains ( "rate" ) )
		{
			GameControler_Script.showRateDialog = false;
			
			GameControler_Script.instance.SaveStats ();
			
			AnalyticsManager.logEvent("Yes in Rate Menu");

			Application.OpenURL (GameControler_Script.webData.Split(new char[]{'\n'})[GameControler_Script.htmlPading + 2]);
			
		}
	}


	/// <summary>
	/// Unlike the positive handler, this one does not check the tag, so the negative button on any
	/// dialog turns the rating prompt off and saves.
	/// </summary>
	void OnDialogButtonClickedNegative ( string Tag )
	{
		Debug.Log( "Dialog Button Clicked. Tag: " + Tag );

		GameControler_Script.showRateDialog = false;

		GameControler_Script.instance.SaveStats ();

		AnalyticsManager.logEvent("No in Rate Menu");
	}
	
	
	/// <summary>
	/// Only logs; the rating prompt stays enabled.
	/// </summary>
	void OnDialogButtonClickedNeutral ( string Tag )
	{
		Debug.Log( "Dialog Button Clicked. Tag: " + Tag );

		AnalyticsManager.logEvent("Later in Rate Menu");
	}



	public static float GetIOSVersion()
	{
		// 4.3 is returned off iOS or when parsing fails. Only the major version is read, so
		// "10.2" gives 10.
		float ver = 4.3f;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			string osVersion = SystemInfo.operatingSystem.Replace( "iPhone OS ", string.Empty ); 
			float.TryParse( osVersion.Split('.')[0], out ver );
		}
		return ver;
	}


	/// <summary>
	/// Setting startingStatus to 10 starts the popup; popupAlreadyShown holds this panel at 96.
	/// </summary>
	void ShowZoneUnlockedPopup(int zoneNumber)
	{
		popupAlreadyShown = true;

		ZoneUnlockedPopup_Script.zoneNumberUnlocked = zoneNumber;

		ZoneUnlockedPopup_Script.startingStatus = 10;

		disableAllButtonClicks = true;
	}


	/// <summary>
	/// Same hand-off as ShowZoneUnlockedPopup but leaves popupAlreadyShown alone.
	/// </summary>
	void ShowGoingToNextZonePopup(int zoneNumber)
	{
		GoingToNextZone_Script.zoneNumberUnlocked = zoneNumber;
		
		GoingToNextZone_Script.startingStatus = 10;
		
		disableAllButtonClicks = true;
	}


	void ShowNotEnoughStarsPopup(int zoneNumber)
	{
		NotEnoughStarsGroup_Script.zoneNumberToShow = zoneNumber;
		
		NotEnoughStarsGroup_Script.startingStatus = 10;
		
		disableAllButtonClicks = true;
	}


	/// <summary>
	/// After 1 s, gives all three filled stars successStarMaterial; unearned ones are still hidden
	/// by SetStars.
	/// </summary>
	IEnumerator ChangeSuccessStarsMaterial()
	{
		yield return new WaitForSeconds(1f);
		
		transform.Find ("Stars_Group/Star_Group_1/filled").renderer.material = successStarMaterial;
		transform.Find ("Stars_Group/Star_Group_2/filled").renderer.material = successStarMaterial;
		transform.Find ("Stars_Group/Star_Group_3/filled").renderer.material = successStarMaterial;
	}


	/// <summary>
	/// Points the menu scene at the level select screen for this zone, puts the loading texture on
	/// the loading screen, then starts LoadMenu.
	/// </summary>
	void ExitToMenu()
	{

		print ("Exit");

		AnalyticsManager.logEvent("Exit in Success Menu Clicked");

		MenuSelect_Script.screenToLoad = Screens.levelSelectScreen;
		
		LevelSelectScreen_Script.selectedZone = InGame_Script.currentZoneNumber;
		
		disableAllButtonClicks = true;

		GameObject.Find ("LoadingScreen").renderer.material.mainTexture = InGame_Script.instance.loadingTexture;

		StartCoroutine(GameControler_Script.instance.LoadMenu());
	}

}
