/*
 * Runs one level scene from setup to the end of the level-complete sequence. Start fills static
 * fields that other scripts read: the active character and its center, the screen aspect factor,
 * the star count, and the zone and level numbers parsed from the scene name. Start also resets the
 * HUD and logs analytics. Update lets the player swap between Boy and Girl while the camera is
 * fully zoomed in or out. StartSuccess, run as a coroutine, records the result and then sets
 * charactersShouldGoInsideGate to 5. From then on, Update calls SuccessAnimation each frame, which
 * steps a staged state machine from 5 to 90. MakeGamePause and MakeGameUnPause toggle gamePaused
 * and notify the objects script and the character movement scripts.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGame_Script : MonoBehaviour
{

	/// <summary>
	/// Assigned in Start, so it points at the most recently started instance. StartSuccess also
	/// reads the characters through it.
	/// </summary>
	public static InGame_Script instance;


	/// <summary>
	/// Equals 1.5 minus width/height. For example, 1920x1080 gives 1.778, so the factor is -0.278.
	/// At a 3:2 screen it is zero and the HUD is not shifted.
	/// </summary>
	public static float aspectFactor;

	private Shuffle_Script shuffleScriptHandle;
	private Camera_Script cameraScriptHandle;
	private Objects_Script objectsScriptHandle;

	[HideInInspector] public Transform boyTransform;
	[HideInInspector] public Transform girlTransform;

	/// <summary>
	/// Holds whichever of boyTransform or girlTransform is under control. Update and SetCharacter
	/// switch it, and other scripts read it statically.
	/// </summary>
	public static Transform currentCharacter;
	public static Transform currentCharacterCenter;
	public static Transform boyCenter;
	public static Transform girlCenter;


	private Renderer boyHUDRenderer;
	private Renderer girlHUDRenderer;

	/// <summary>
	/// The 1.5 default is overwritten in Start from the real screen size.
	/// </summary>
	public static float aspectRatio = 1.5f;

	/// <summary>
	/// Reset to 0 in Start and raised by StarCollected. Its value doubles as the suffix of the
	/// HUD_Star_ icon to light.
	/// </summary>
	public static int starsCollected;

	/// <summary>
	/// Static, so it survives scene loads. Only the first Start after it is set true starts the
	/// in-game music; every Start then clears it.
	/// </summary>
	public static bool firstTimeFromMenu = true;

	private Vector3 finalGatePosition;

	public static bool levelSuccess;

	public Part boyCurrentPart;
	public Part girlCurrentPart;

	public static bool gamePaused;

	public CharacterMovement_Script currentCharacterMovementScript;

	public Material starOffMaterial;
	public Material starOnMaterial;

	/// <summary>
	/// Parsed from the scene name in Start. Both are one-based, so arrays are indexed with
	/// currentLevelNumber - 1.
	/// </summary>
	public static int currentZoneNumber = 1;
	public static int currentLevelNumber = 1;

	/// <summary>
	/// Stage of the success animation. It is 0 until StartSuccess sets it to 5, then moves through
	/// 10, 20 and so on up to 80. At 90 no branch matches, so SuccessAnimation does nothing from
	/// then on.
	/// </summary>
	private int charactersShouldGoInsideGate;

	/// <summary>
	/// Time.time when the level starts. StartSuccess subtracts it to get the play time it logs.
	/// </summary>
	private float timeCompleted;

	/// <summary>
	/// Set when a GameController object is present and never cleared here. It gates progress saving
	/// and the start and complete bookkeeping.
	/// </summary>
	public static bool loadedFromMenu;


	public Texture loadingTexture;

	public GameObject wormHoleParticles;
	public GameObject successFlare;

	/// <summary>
	/// Yaw that the character turns toward while walking in line with the gate: 170 or 190 degrees,
	/// depending on which side of the gate it stands.
	/// </summary>
	private Quaternion girlIntendedRotation = Quaternion.identity;
	private Quaternion boyIntendedRotation = Quaternion.identity;

	/// <summary>
	/// Reused from stage to stage: each holds the start value of whichever axis the current stage
	/// interpolates, whether x, z or gate y.
	/// </summary>
	private float girlStartingPos;
	private float boyStartingPos;
	/// <summary>
	/// Progress within one success stage. It is reset to 0 at every stage change, and each stage
	/// ends once it passes its threshold.
	/// </summary>
	private float lerpValue;

	private LensFlare successLensFlare;


	public GameObject shopPrefab;
	public GameObject watchVideoAdPrefab;
	public GameObject localizationPrefab;




	// Use this for initialization
	void Start()
	{
		instance = this;

		// Find returns null when no such object exists, and that converts to false, so
		// loadedFromMenu stays as it was.
		if (GameObject.Find("GameController"))
		{
			loadedFromMenu = true;
		}


		// Without the menu scene, a localization object is created and initialised here, so that
		// Localization_Script.instance exists for the ChangeLanguage call below.
		if (!loadedFromMenu)
		{
			((GameObject)Instantiate(localizationPrefab)).GetComponent<Localization_Script>().Init();
		}

		
		Localization_Script.instance.ChangeLanguage();
		

		// The level starts paused. MakeGameUnPause clears this flag.
		gamePaused = true;


		Application.targetFrameRate = 60;

		Help_Script.helpImagesDone = false;

		// Multiplying by 1.0f forces float division. Integer division would turn 1920/1080 into 1.
		aspectRatio = Screen.width * 1.0f / Screen.height;

		aspectFactor = 1.5f - aspectRatio;

		shuffleScriptHandle = GameObject.Find("Level_Parts_Group").GetComponent<Shuffle_Script>();
		cameraScriptHandle = GameObject.Find("Camera").GetComponent<Camera_Script>();
		objectsScriptHandle = GameObject.Find("Objects_Group").GetComponent<Objects_Script>();


		// The scene must contain objects named Boy and Girl, each with a centerPosition child.
		// Otherwise Find returns null, and reading from it throws a NullReferenceException.
		boyTransform = GameObject.Find("Boy").transform;
		girlTransform = GameObject.Find("Girl").transform;


		currentCharacter = boyTransform;

		currentCharacterCenter = currentCharacter.Find("centerPosition");

		boyCenter = boyTransform.Find("centerPosition");
		girlCenter = girlTransform.Find("centerPosition");


		// The HUD icon shows the character you would switch to, so the boy icon is hidden while
		// the boy is active.
		boyHUDRenderer = GameObject.Find("HUD_Main_Group/HUD_Group/RightSide_HUD_Group/CharSwitch_Group/CharSwitch_Visual_Group/Boy_Char").renderer;
		girlHUDRenderer = GameObject.Find("HUD_Main_Group/HUD_Group/RightSide_HUD_Group/CharSwitch_Group/CharSwitch_Visual_Group/Girl_Char").renderer;

		boyHUDRenderer.enabled = false;
		girlHUDRenderer.enabled = true;


		starsCollected = 0;

		levelSuccess = false;

		// The active character's collider is a trigger and the other's is solid. SetCharacter
		// keeps the same pairing on every switch.
		GameObject.Find("Boy_Collider").collider.isTrigger = true;
		GameObject.Find("Girl_Collider").collider.isTrigger = false;

		currentCharacterMovementScript = currentCharacter.GetComponent<CharacterMovement_Script>();

		// Puts all three star icons into the uncollected look: scale 1.7 and the off material.
		// StarCollected later turns one of them to scale 2 and the on material.
		for (int i = 0; i < 3; i++)
		{
			GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/HUD_Stars_Group/HUD_Star_" + (i + 1)).transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
			GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/HUD_Stars_Group/HUD_Star_" + (i + 1)).renderer.material = starOffMaterial;
		}









		SetButtonsAccordingToAspectRatio();

		
		
		

		if (firstTimeFromMenu)
		{
			if (Music_Manager_Script.instance)
				Music_Manager_Script.instance.ChangeMusic(2);
			else
				GameObject.Find("InGame_Music").GetComponent<AudioSource>().Play();
		}
		
		


		firstTimeFromMenu = false;


		// A scene name such as X_2_5 gives zone 2, level 5. Int32.Parse throws if a part is not
		// numeric, and the indexing throws if the name has fewer than three parts.
		string[] splittedLevelName = Application.loadedLevelName.Split('_');

		currentZoneNumber = Int32.Parse(splittedLevelName[1]);
		currentLevelNumber = Int32.Parse(splittedLevelName[2]);


		timeCompleted = Time.time;



		Ach_Script.numCharacterSwitches = 0;
		Ach_Script.numZoomOuts = 0;



		// Logs "Started" only on the first play of a level and then saves the flag. The label
		// number is the level times the zone, for example zone 2 level 3 gives 6. Zone 3 uses the
		// zone plus one and zone 4 the zone minus one, so zone 3 level 2 gives 8.
		if (loadedFromMenu)
		{
			if (currentZoneNumber == 1)
			{

				if (!GameControler_Script.levelsZone1[currentLevelNumber - 1].levelStartedFlag)
				{

					AnalyticsManager.logEvent("Level " + (currentLevelNumber * currentZoneNumber) + " Started");
				}

				GameControler_Script.levelsZone1[currentLevelNumber - 1].levelStartedFlag = true;

			}
			else if (currentZoneNumber == 2)
			{
				if (!GameControler_Script.levelsZone2[currentLevelNumber - 1].levelStartedFlag)
				{

					AnalyticsManager.logEvent("Level " + (currentLevelNumber * currentZoneNumber) + " Started");
				}
				GameControler_Script.levelsZone2[currentLevelNumber - 1].levelStartedFlag = true;
			}
			else if (currentZoneNumber == 3)
			{
				if (!GameControler_Script.levelsZone3[currentLevelNumber - 1].levelStartedFlag)
				{

					AnalyticsManager.logEvent("Level " + (currentLevelNumber * (currentZoneNumber + 1)) + " Started");
				}
				GameControler_Script.levelsZone3[currentLevelNumber - 1].levelStartedFlag = true;
			}
			else if (currentZoneNumber == 4)
			{
				if (!GameControler_Script.levelsZoneHard1[currentLevelNumber - 1].levelStartedFlag)
				{

					AnalyticsManager.logEvent("Level " + (currentLevelNumber * (currentZoneNumber - 1)) + " Started");
				}
				GameControler_Script.levelsZoneHard1[currentLevelNumber - 1].levelStartedFlag = true;
			}


			GameControler_Script.instance.SaveData();
		}




		Tut1_Script.waitForEvent = false;



	}

	// Update is called once per frame
	void Update()
	{

		// Once the level is won, switching stops. Frames only advance the success stages, which
		// begin once StartSuccess sets the stage to 5.
		if (levelSuccess)
		{
			if (charactersShouldGoInsideGate > 0)
			{
				SuccessAnimation();
			}

			return;
		}

		// Switching is allowed only zoomed in or zoomed out.
		if (Camera_Script.cameraState != (int) Camera_Script.states.ZOOM_IN && Camera_Script.cameraState != (int) Camera_Script.states.ZOOM_OUT)
		{
			return;
		}

		// The C key, either Shift key, or the on-screen switch flag from Input_Script all trigger
		// a swap.
		if (Input.GetKeyDown(KeyCode.C) || Input_Script.charSwitchButtonDown || Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
		{
			// A swap is refused while the active character's deadState is non-zero.
			if (currentCharacterMovementScript.deadState == 0)
			{
				if (currentCharacter == boyTransform)
				{
					// SetCharacter replaces currentCharacterMovementScript, so charSwitchComplete
					// is cleared on the character just taken over, not on the one left behind.
					SetCharacter(1);
					currentCharacterMovementScript.charSwitchComplete = false;
					shuffleScriptHandle.SetBottomDeathCollider();
				}
				else
				{
					SetCharacter(0);
					currentCharacterMovementScript.charSwitchComplete = false;
					shuffleScriptHandle.SetBottomDeathCollider();
				}

				// Refreshed after the swap so the camera distance, and anything reading the static
				// center, follow the new character.
				currentCharacterCenter = currentCharacter.Find("centerPosition");

				cameraScriptHandle.SetCamDistance();

				Ach_Script.numCharacterSwitches++;
				
			}

			

		}
	}

	/// <summary>
	/// Index 0 selects the boy; any other value selects the girl. It stops the left character's
	/// animation, swaps the HUD icons and the trigger and solid colliders, and sets the jump pitch
	/// to 1 for the boy or 2 for the girl.
	/// </summary>
	private void SetCharacter(int characterIndex)
	{
		if (characterIndex == 0)
		{
			currentCharacter = boyTransform;

			currentCharacterMovementScript = currentCharacter.GetComponent<CharacterMovement_Script>();

			girlTransform.GetComponent<CharacterMovement_Script>().ResetAnimationSpeeds(false);

			boyHUDRenderer.enabled = false;
			girlHUDRenderer.enabled = true;


			GameObject.Find("Boy_Collider").collider.isTrigger = true;
			GameObject.Find("Girl_Collider").collider.isTrigger = false;


			Sound_Manager_Script.instance.SetJumpPitch(1);


		}
		else
		{
			currentCharacter = girlTransform;

			currentCharacterMovementScript = currentCharacter.GetComponent<CharacterMovement_Script>();

			boyTransform.GetComponent<CharacterMovement_Script>().ResetAnimationSpeeds(false);

			boyHUDRenderer.enabled = true;
			girlHUDRenderer.enabled = false;



			GameObject.Find("Boy_Collider").collider.isTrigger = false;
			GameObject.Find("Girl_Collider").collider.isTrigger = true;

			Sound_Manager_Script.instance.SetJumpPitch(2);
		}


		


	}


	/// <summary>
	/// Advances one stage of the gate sequence per call, driven from Update. Most stages add 3 *
	/// deltaTime to lerpValue, so each lasts about a third of a second. Mathf.Lerp clamps t to
	/// 0..1, so an overshoot past 1 still lands exactly on the target.
	/// </summary>
	private void SuccessAnimation()
	{
		float newXY = 0;

		

		// Lerping with t = deltaTime * 15 closes about a quarter of the remaining gap per frame at
		// 60 fps, which approaches the target without reaching it. Both characters are therefore
		// snapped to gate y plus 0.1 once both are within 0.1 of it.
		if (charactersShouldGoInsideGate == 5) // move towards gate
		{
			float newY = 0;

			newY = Mathf.Lerp(boyTransform.position.y, GameObject.Find("Final_Gate_Group").transform.position.y + 0.1f, Time.deltaTime * 15);
			boyTransform.position = new Vector3(boyTransform.position.x, newY, boyTransform.position.z);

			newY = Mathf.Lerp(girlTransform.position.y, GameObject.Find("Final_Gate_Group").transform.position.y + 0.1f, Time.deltaTime * 15);
			girlTransform.position = new Vector3(girlTransform.position.x, newY, girlTransform.position.z);

			boyTransform.GetComponent<CharacterMovement_Script>().SetColliderGlowShadow();
			girlTransform.GetComponent<CharacterMovement_Script>().SetColliderGlowShadow();


			if (Mathf.Abs(boyTransform.position.y - (GameObject.Find("Final_Gate_Group").transform.position.y + 0.1f)) < 0.1f)
			{
				if (Mathf.Abs(girlTransform.position.y - (GameObject.Find("Final_Gate_Group").transform.position.y + 0.1f)) < 0.1f)
				{
					newY = GameObject.Find("Final_Gate_Group").transform.position.y + 0.1f;

					boyTransform.position = new Vector3(boyTransform.position.x, newY, boyTransform.position.z);
					girlTransform.position = new Vector3(girlTransform.position.x, newY, girlTransform.position.z);

					charactersShouldGoInsideGate = 10;
				}


			}

		}
		else if (charactersShouldGoInsideGate == 10) // set girl run movement
		{
			
			
			
				// A one-frame setup stage: start the girl's run, choose her facing, and record her
				// x before the interpolation begins.
				girlTransform.Find("girl_anim").animation.CrossFade("run");

				if (girlTransform.position.x > finalGatePosition.x)
				{
					girlIntendedRotation = Quaternion.Euler(0, 170, 0);
				}
				else
				{
					girlIntendedRotation = Quaternion.Euler(0, 190, 0);
				}

				girlStartingPos = girlTransform.position.x;

				lerpValue = 0;

				charactersShouldGoInsideGate = 20;

		}
		else if (charactersShouldGoInsideGate == 20) // move girl in line with the gate
		{
			
				lerpValue += 3 * Time.deltaTime;

				newXY = Mathf.Lerp(girlStartingPos, finalGatePosition.x, lerpValue);


				girlTransform.rotation = Quaternion.RotateTowards(girlTransform.rotation, girlIntendedRotation, Time.deltaTime * 180);

				girlTransform.position = new Vector3(newXY, girlTransform.position.y, girlTransform.position.z);


				boyTransform.GetComponent<CharacterMovement_Script>().SetColliderGlowShadow();
				girlTransform.GetComponent<CharacterMovement_Script>().SetColliderGlowShadow();



				if (lerpValue > 1)
				{

					boyTransform.Find("boy_anim").animation.CrossFade("run");


					if (boyTransform.position.x > finalGatePosition.x)
					{
						boyIntendedRotation = Quaternion.Euler(0, 170, 0);
					}
					else
					{
						boyIntendedRotation = Quaternion.Euler(0, 190, 0);
					}

					boyStartingPos = boyTransform.position.x;
					// girlStartingPos now stores z, because the next stage moves the girl along z
					// into the gate.
					girlStartingPos = girlTransform.position.z;

					lerpValue = 0;


					charactersShouldGoInsideGate = 30;

				}



			
		}
		else if (charactersShouldGoInsideGate == 30) // make girl go to center and boy move in line with the gate
		{
			
				lerpValue += 3 * Time.deltaTime;


				// Stage 30 moves the girl to the gate's z while she rises 2 units a second and
				// shrinks from 1.2 to 0.4. At the same time, the boy slides along x in line with
				// the gate.
				newXY = Mathf.Lerp(girlStartingPos, finalGatePosition.z, lerpValue);


			

				girlTransform.rotation = Quaternion.RotateTowards(girlTransform.rotation, girlIntendedRotation, Time.deltaTime * 180);

				
					girlTransform.position = new Vector3(girlTransform.position.x, girlTransform.position.y + Time.deltaTime * 2, newXY);

				girlTransform.localScale = Vector3.Lerp(new Vector3(1.2f, 1.2f, 1.2f), new Vector3(0.4f, 0.4f, 0.4f), lerpValue);



				newXY = Mathf.Lerp(boyStartingPos, finalGatePosition.x, lerpValue);


				boyTransform.rotation = Quaternion.RotateTowards(boyTransform.rotation, boyIntendedRotation, Time.deltaTime * 180);



				boyTransform.position = new Vector3(newXY, boyTransform.position.y, boyTransform.position.z);


				boyTransform.GetComponent<CharacterMovement_Script>().SetColliderGlowShadow();
				girlTransform.GetComponent<CharacterMovement_Script>().SetColliderGlowShadow();




				if (lerpValue > 1)
				{
					// With the girl inside, her mesh is hidden and particles mark the spot. The
					// boy's z is saved for stage 40, and the gate animation is played in reverse.
					Instantiate(wormHoleParticles, girlTransform.position + new Vector3(0, -0.4f, 0), Quaternion.identity);

					girlTransform.Find("girl_anim/girl").renderer.enabled = false;



					boyStartingPos = boyTransform.position.z;


					GameObject.Find("Final_Gate_Group").GetComponent<Final_Gate_Script>().PlayGateAnimReverse();



					lerpValue = 0;
					charactersShouldGoInsideGate = 40;

				}



			
		}
		else if (charactersShouldGoInsideGate == 40) // make boy go to center inside portal
		{
			
				lerpValue += 3 * Time.deltaTime;


				// Stage 40 repeats the girl's z move, rise and shrink for the boy.
				newXY = Mathf.Lerp(boyStartingPos, finalGatePosition.z, lerpValue);



				boyTransform.rotation = Quaternion.RotateTowards(boyTransform.rotation, boyIntendedRotation, Time.deltaTime * 180);



				boyTransform.position = new Vector3(boyTransform.position.x, boyTransform.position.y + Time.deltaTime * 2, newXY);

				boyTransform.localScale = Vector3.Lerp(new Vector3(1.2f, 1.2f, 1.2f), new Vector3(0.4f, 0.4f, 0.4f), lerpValue);


				boyTransform.GetComponent<CharacterMovement_Script>().SetColliderGlowShadow();
				girlTransform.GetComponent<CharacterMovement_Script>().SetColliderGlowShadow();





				if (lerpValue > 1)
				{
					// Moving both shadow planes 1000 units away takes them out of view without
					// disabling them.
					GameObject.Find("ShadowPlaneBoy").transform.localPosition = new Vector3(1000, 1000, 1000);
					GameObject.Find("ShadowPlaneGirl").transform.localPosition = new Vector3(1000, 1000, 1000);
					




					Instantiate(wormHoleParticles, boyTransform.position + new Vector3(0, -0.4f, 0), Quaternion.identity);

					boyTransform.Find("boy_anim/Box03").renderer.enabled = false;






					// boyStartingPos now holds the gate's y for the closing stage.
					boyStartingPos = GameObject.Find("Final_Gate_Group").transform.position.y;


					lerpValue = 0;
					charactersShouldGoInsideGate = 50;


					

				}


			
		}
		else if (charactersShouldGoInsideGate == 50) // close portal
		{
			
				lerpValue += 3 * Time.deltaTime;


				// Over stage 50 the gate rises 1.5 units above that saved y while its scale drops
				// from 0.5 to zero.
				newXY = Mathf.Lerp(boyStartingPos, boyStartingPos + 1.5f, lerpValue);

				GameObject.Find("Final_Gate_Group").transform.localScale = Vector3.Lerp(new Vector3(0.5f, 0.5f, 0.5f), Vector3.zero, lerpValue);

				GameObject.Find("Final_Gate_Group").transform.position = new Vector3(GameObject.Find("Final_Gate_Group").transform.position.x, newXY, GameObject.Find("Final_Gate_Group").transform.position.z);


				if (lerpValue > 1)
				{
					Instantiate(wormHoleParticles, boyTransform.position + new Vector3(0, -0.4f, 0), Quaternion.identity);

					// The flare is placed 3 units toward negative z from the gate center and
					// starts at brightness 15.
					successLensFlare = ((GameObject)Instantiate(successFlare, finalGatePosition + new Vector3(0, 0, -3), Quaternion.identity)).GetComponent<LensFlare>();

					successLensFlare.brightness = 15;

					lerpValue = 0;
					charactersShouldGoInsideGate = 60;


				}



			
		}
		else if (charactersShouldGoInsideGate == 60) // fade out success flare
		{
			
				// lerpValue grows 2 per second and the fade uses twice that value, so brightness
				// reaches 0 after about 0.25 s, which is when lerpValue passes 0.5.
				lerpValue += Time.deltaTime * 2;

				successLensFlare.brightness = Mathf.Lerp(15, 0, lerpValue * 2);


				if (lerpValue > 0.5f)
				{
					// Sets the camera's fovZI field to 25.
					cameraScriptHandle.fovZI = 25;



					lerpValue = 0;
					charactersShouldGoInsideGate = 70;
				}




			
		}
		else if (charactersShouldGoInsideGate == 70) // brighten success flare
		{
			
				lerpValue += Time.deltaTime;

				// Brightness rises linearly from 0 to about 50 over one second.
				successLensFlare.brightness = lerpValue * 50;

				if (lerpValue > 1)
				{
					lerpValue = 0;
					charactersShouldGoInsideGate = 80;
				}


			
		}
		else if (charactersShouldGoInsideGate == 80) // show success menu
		{
			
				// After half a second the HUD is moved off screen and SuccessMenu_Script gets
				// status 5. The stage then moves to 90, which ends the sequence.
				lerpValue += Time.deltaTime;

				if (lerpValue > 0.5f)
				{

					GameObject.Find("HUD_Main_Group/HUD_Group").transform.localPosition = new Vector3(0, 1000, 0);


					SuccessMenu_Script.successStatus = 5;

					lerpValue = 0;
					charactersShouldGoInsideGate = 90;

				}


			
		}


	}

	/// <summary>
	/// The stages from 10 onward read finalGatePosition, so this must run before them. StartSuccess
	/// calls it just before setting stage 5.
	/// </summary>
	public void SetFinalGatePosition()
	{
		finalGatePosition = GameObject.Find("Final_Gate_Group/centerPosition").transform.position;
	}

	public void MakeGamePause()
	{
	
		// A no-op when already paused, so repeated calls do not re-notify the other scripts.
		if (!gamePaused)
		{
		
			shuffleScriptHandle.GoingZoomedIn();

			objectsScriptHandle.GamePausing();

			// Both characters are stopped, whichever one is active.
			boyTransform.GetComponent<CharacterMovement_Script>().ResetAnimationSpeeds(false);
			girlTransform.GetComponent<CharacterMovement_Script>().ResetAnimationSpeeds(false);


			gamePaused = true;

			PauseMenu_Script.pauseStatus = 5;
		}
	}


	public void MakeGameUnPause()
	{
	

		if (gamePaused)
		{
			objectsScriptHandle.GameUnpausing();




			// Resumes the active character's animation only while zoomed in.
			if (Camera_Script.cameraState == (int) Camera_Script.states.ZOOM_IN)
			{
				if (currentCharacter == boyTransform)
				{
					boyTransform.GetComponent<CharacterMovement_Script>().ResetAnimationSpeeds(true);
				}
				else
				{
					girlTransform.GetComponent<CharacterMovement_Script>().ResetAnimationSpeeds(true);
				}
			}


			gamePaused = false;
		}
	}



	/// <summary>
	/// Must be started with StartCoroutine, because calling it directly only creates the iterator
	/// and runs no code. Play time is rounded to the nearest ten seconds, so 47 s is logged as 50.
	/// </summary>
	public IEnumerator StartSuccess()
	{

		int tempTime = Mathf.RoundToInt((Time.time - timeCompleted) / 10) * 10;
		Dictionary<string, string> myDict = new Dictionary<string, string>();
		myDict.Add("Stars Collected", "" + starsCollected);
		myDict.Add("Time Completed", "" + tempTime);
		// Uses the same label numbering as the Started event in Start. For example, zone 1 level 4
		// logs "Level 4 Completed".
		if (currentZoneNumber == 1 || currentZoneNumber == 2)
		{
			
			AnalyticsManager.logEvent("Level " + (currentLevelNumber * currentZoneNumber) + " Completed", myDict);
		}
		else if (currentZoneNumber == 3)
		{

			AnalyticsManager.logEvent("Level " + (currentLevelNumber * (currentZoneNumber + 1)) + " Completed", myDict);
		}
		else if (currentZoneNumber == 4)
		{

			AnalyticsManager.logEvent("Level " + (currentLevelNumber * (currentZoneNumber - 1)) + " Completed", myDict);
		}
		

		Sound_Manager_Script.instance.PlaySound(soundsList.levelCleared);

		// Music is lowered only when a Music_Manager object exists and sound is enabled.
		if (GameObject.Find("Music_Manager") && GameControler_Script.soundEnabled)
		{
			Music_Manager_Script.instance.MakeMusicLow(3.5f);
		}


		instance.boyTransform.GetComponent<CharacterMovement_Script>().ResetAnimationSpeeds(false);
		instance.girlTransform.GetComponent<CharacterMovement_Script>().ResetAnimationSpeeds(false);


		SuccessMenu_Script.successStatus = -50;

		// Setting this first makes Update ignore switch input at once. The animation still waits
		// for the stage to become 5 after the 0.3 s delay.
		levelSuccess = true;



		// Cleared flags, unlocks, achievements and saving happen only when a GameController was
		// found at Start.
		if (loadedFromMenu)
		{
			SetCurrentLevelSuccessVariables();

			Ach_Script.instance.CheckForAchievementsAtLevelEnd();

			GameControler_Script.instance.SaveData();
		}




		GameObject.Find("Final_Gate_Group").GetComponent<Final_Gate_Script>().PlayGateAnim();

		transform.GetComponent<Input_Script>().ResetButtonScales();

		// The delay comes before reading the gate position, stopping physics and setting idle
		// animations. The animation stage is only armed after that.
		yield return new WaitForSeconds(0.3f);

		SetFinalGatePosition();


		instance.boyTransform.GetComponent<CharacterMovement_Script>().stopPhysics = true;
		instance.girlTransform.GetComponent<CharacterMovement_Script>().stopPhysics = true;

		GameObject.Find("Boy").GetComponent<CharacterMovement_Script>().ResetAnimationSpeeds(true);
		GameObject.Find("Girl").GetComponent<CharacterMovement_Script>().ResetAnimationSpeeds(true);

		boyTransform.Find("boy_anim").animation.CrossFade("idle1");
		girlTransform.Find("girl_anim").animation.CrossFade("idle1");

		charactersShouldGoInsideGate = 5;





	}


	/// <summary>
	/// Marks the level cleared, unlocks the next level unless this is the zone's last, and stores
	/// the star count only if it beats the saved one. For example, zone 1 level 3 clears index 2
	/// and unlocks index 3. A saved 2 stars stays 2 after a 1-star run.
	/// </summary>
	private void SetCurrentLevelSuccessVariables()
	{
		if (currentZoneNumber == 1)
		{
			GameControler_Script.levelsZone1[currentLevelNumber - 1].clearedFlag = true;


			if (currentLevelNumber != GameControler_Script.numberOfLevelsZone1)
			{
				GameControler_Script.levelsZone1[currentLevelNumber].unlockedFlag = true;

			}


			if (GameControler_Script.levelsZone1[currentLevelNumber - 1].starsCollected < starsCollected)
			{
				GameControler_Script.levelsZone1[currentLevelNumber - 1].starsCollected = starsCollected;
			}


			
		}
		else if (currentZoneNumber == 2)
		{
			GameControler_Script.levelsZone2[currentLevelNumber - 1].clearedFlag = true;


			if (currentLevelNumber != GameControler_Script.numberOfLevelsZone2)
			{
				GameControler_Script.levelsZone2[currentLevelNumber].unlockedFlag = true;

			}



			if (GameControler_Script.levelsZone2[currentLevelNumber - 1].starsCollected < starsCollected)
			{
				GameControler_Script.levelsZone2[currentLevelNumber - 1].starsCollected = starsCollected;
			}
			

		}
		else if (currentZoneNumber == 3)
		{
			GameControler_Script.levelsZone3[currentLevelNumber - 1].clearedFlag = true;


			if (currentLevelNumber != GameControler_Script.numberOfLevelsZone3)
			{
				GameControler_Script.levelsZone3[currentLevelNumber].unlockedFlag = true;

				
			}


			if (GameControler_Script.levelsZone3[currentLevelNumber - 1].starsCollected < starsCollected)
			{
				GameControler_Script.levelsZone3[currentLevelNumber - 1].starsCollected = starsCollected;
			}
			

		}
		else if (currentZoneNumber == 4)
		{
			GameControler_Script.levelsZoneHard1[currentLevelNumber - 1].clearedFlag = true;


			if (currentLevelNumber != GameControler_Script.numberOfLevelsZoneHard1)
			{
				GameControler_Script.levelsZoneHard1[currentLevelNumber].unlockedFlag = true;

			}


			if (GameControler_Script.levelsZoneHard1[currentLevelNumber - 1].starsCollected < starsCollected)
			{
				GameControler_Script.levelsZoneHard1[currentLevelNumber - 1].starsCollected = starsCollected;
			}
		}

		




	}

	/// <summary>
	/// The counter is incremented before use, so the first star lights HUD_Star_1, the second
	/// HUD_Star_2, and so on.
	/// </summary>
	public void StarCollected()
	{
		starsCollected++;

		GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/HUD_Stars_Group/HUD_Star_" + starsCollected).transform.localScale = new Vector3(2, 2, 2);
		GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/HUD_Stars_Group/HUD_Star_" + starsCollected).renderer.material = starOnMaterial;
	}

	/// <summary>
	/// Shifts the left HUD group by aspectFactor * 80 and the right group by the opposite amount.
	/// At 16:9 the factor is -0.278, so the groups move about 22 units apart. Start calls this only
	/// once, after aspectFactor is set.
	/// </summary>
	private void SetButtonsAccordingToAspectRatio()
	{
		Transform tempTransform = GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group").transform;
		tempTransform.localPosition = new Vector3(tempTransform.localPosition.x + aspectFactor * 80, tempTransform.localPosition.y, tempTransform.localPosition.z);

		tempTransform = GameObject.Find("HUD_Main_Group/HUD_Group/RightSide_HUD_Group").transform;
		tempTransform.localPosition = new Vector3(tempTransform.localPosition.x - aspectFactor * 80, tempTransform.localPosition.y, tempTransform.localPosition.z);
	}






}
