/*
 * Shows a popup that offers to unlock a level by watching a video ad. Start picks the camera for
 * hit tests from whichever scene group exists. Then, every frame, the popup tracks press, hover
 * and release on the buttons, wobbles them with Perlin noise and closes on Escape. Yes sets the
 * unlocked flag of the level chosen by the static levelToUnlock and zoneToUnlock, saves and shows
 * the ad; in the editor a coroutine calls VideoAdFinished after one second instead.
 * VideoAdFinished sets the flag again and saves, then refreshes the level select screen or loads
 * the next scene, depending on which group is present.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

public class WatchVideoAd_Script : MonoBehaviour {
	
	public Transform[] buttonTlist;
	public Camera cam;
	
	ActiveButton activeButton;
	Transform[] allButtonVTlist;
	
	/// <summary>
	/// Set before the popup opens and used as an index into the zone's level array: zoneToUnlock 1
	/// to 3 pick levelsZone1 to 3, 4 picks levelsZoneHard1, and any other value unlocks nothing.
	/// </summary>
	public static int levelToUnlock = 1;
	public static int zoneToUnlock = 1;
	
	// Use this for initialization
	void Start () {
		//check if it was called from Menu Screen
		if(GameObject.Find("MenuGroup"))
		{
			// Menu scene: buttons are hit tested with the main camera; if neither group exists,
			// cam keeps whatever the inspector assigned.
			cam = GameObject.Find("Main Camera").camera;
		}
		//or from In Game
		else if(GameObject.Find("Level_Stage_Group"))
		{
			cam = GameObject.Find("Level_Stage_Group/HUD_Camera").camera;
		}
		
		activeButton = null;
		
		SetButtonsAccordingToAspectRatio();
		
		// Each button's visual child is looked up once here so ButtonDance can move it every frame
		// without searching; a parent with no Visual_Group leaves a null slot.
		allButtonVTlist = new Transform[buttonTlist.Length];
		for(int i = 0; i < buttonTlist.Length; i++)
		{
			allButtonVTlist[i] = buttonTlist[i].parent.Find("Visual_Group");
		}
		
		Localization_Script.instance.ChangeVideoAdScreenText(transform);
	}
	
	void Update () {
		getButtonClicks();
		
		ButtonDance();
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			print("Cancel in Watch Video Ad");
			AnalyticsManager.logEvent("Cancel in Watch Video Ad");
			DestroyPopup(true);
		}
	}
	
	void getButtonClicks()
	{
		if(Input.GetMouseButtonDown(0))
		{
	        // A new press clears the last one; if several buttons match, the last one in
	        // buttonTlist wins.
	        activeButton = null;
			
			for(int i = 0; i < buttonTlist.Length; i++)
			{
				if(buttonClicked(buttonTlist[i]))
				{
					// Only buttonType 1 reaches doButtonAction on release, and the index passed
					// here is what doButtonAction switches on (0 No, 1 Yes).
					activeButton = new ActiveButton(buttonTlist[i], buttonTlist[i].parent.localScale, 1, i);
				}
			}
			
	    }
		
		//if we are dragging the mouse/touch
		if(activeButton != null)
		{
			//if we are hovering the button
			if(buttonClicked(activeButton.buttonT))
			{
				activeButton.growScale(0f);
			}
			//if we are not hovering the button
			else
			{
				activeButton.resetScale();
			}
		}
		
		//release mouse/touch button
		if(Input.GetMouseButtonUp(0) 
			&& activeButton != null)
		{
			// The action fires only if the pointer is still over the pressed button on release, so
			// dragging off cancels it.
			if(buttonClicked(activeButton.buttonT))
			{
				if(GameControler_Script.instance)
				{
					GameControler_Script.instance.PlayTapSound();
				}
				
				if(activeButton.buttonType == 1)
				{
					doButtonAction(activeButton.buttonIndex);
				}
			}
			
			activeButton.resetScale();
			activeButton = null;
	    }
	}
	
	
	/// <summary>
	/// True when the first object under the pointer, as seen through cam, has the same name as b;
	/// names are compared rather than references, so any object with that name counts.
	/// </summary>
	bool buttonClicked(Transform b)
	{
		RaycastHit hit;
		
		// Does the ray intersect any objects
		if(Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit))
		{
			if(hit.transform.name == b.name)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}
	
	//button clicked
	void doButtonAction(int index)
	{
		if(index == 0)//No
		{
			print("Cancel in Watch Video Ad");
			AnalyticsManager.logEvent("Cancel in Watch Video Ad");
			DestroyPopup(true);
		}
		else if(index == 1)//Yes
		{
			print("Yes in Watch Video Ad");
			AnalyticsManager.logEvent("Yes in Watch Video Ad");
			// Parks the popup off screen instead of destroying it, so this component survives to
			// receive VideoAdFinished.
			transform.localPosition = new Vector3(1000f, 1000f, 1000f);
			
			if(!Application.isEditor)
			{
				
				if(Ads_Script.IsVideoAvailable(GameControler_Script.adColonyUnlockZoneID))
				{
					// The unlock is saved before the ad plays, so the level is already unlocked
					// however the ad ends.
					if(zoneToUnlock == 1)
					{
						GameControler_Script.levelsZone1[levelToUnlock].unlockedFlag = true;
					}
					else if(zoneToUnlock == 2)
					{
						GameControler_Script.levelsZone2[levelToUnlock].unlockedFlag = true;
					}
					else if(zoneToUnlock == 3)
					{
						GameControler_Script.levelsZone3[levelToUnlock].unlockedFlag = true;
					}
					else if(zoneToUnlock == 4)
					{
						GameControler_Script.levelsZoneHard1[levelToUnlock].unlockedFlag = true;
					}
					GameControler_Script.instance.SaveData();
					Ads_Script.ShowVideoAd(GameControler_Script.adColonyUnlockZoneID);
				}
				else
				{
					// No video to show, so no callback will come: close as No does.
					DestroyPopup(true);
					return;
				}
				
				// Music stops for the ad; VideoAdFinished starts it again.
				if(GameControler_Script.musicEnabled)
				{
					Music_Manager_Script.instance.StopAllMusic();
				}
			}
			else
			{
				// Editor path: no ad plays, so the finish callback is simulated after a one second
				// delay.
				StartCoroutine("CallVideoAdFinished");
			}
			
		}
	}
	
	IEnumerator CallVideoAdFinished()
	{
		yield return new WaitForSeconds(1f);
		VideoAdFinished(false);
	}
	
	
	void SetButtonsAccordingToAspectRatio()
	{
	}
	
	void ButtonDance()
	{
		float x, y;
		// Spreads the buttons' noise phases evenly: with 2 buttons the step is 1/3, so button 0
		// samples at time×0.7 and button 1 at time×0.7+0.333.
		float perlinOffsetValue = 1 / (float)(allButtonVTlist.Length + 1);
		
		for(int i = 0; i < allButtonVTlist.Length; i++)
		{
			// PerlinNoise gives roughly 0 to 1, so x and y fall near -0.2 to 0.2; the offset then
			// reaches up to 0.1, the tilt up to about 10 degrees and the scale between 0.9 and
			// 1.1.
			x =  (Mathf.PerlinNoise(Time.time * 0.7f + (perlinOffsetValue * i), 0) - 0.5f) * 0.4f;
			y =  (Mathf.PerlinNoise(0, Time.time * 0.7f + (perlinOffsetValue * i)) - 0.5f) * 0.4f;
			
			allButtonVTlist[i].localPosition = new Vector3(x * 0.5f, y * 0.5f, 0f);
			allButtonVTlist[i].localEulerAngles = new Vector3(0f, 0f, x * 50f);
			allButtonVTlist[i].localScale = new Vector3(x / 2f + 1f, y / 2f + 1f, 1f);
		}
	}
	
	/// <summary>
	/// With true, the popup is removed and pause menu clicks are enabled again; with false, it is
	/// only parked off screen. Both paths enable menu clicks again.
	/// </summary>
	void DestroyPopup(bool shouldDestroy)
	{
		if(shouldDestroy)
		{
			enabled = false;
			Destroy(gameObject);
			PauseMenu_Script.disableAllButtonClicks = false;
		}
		else
		{
			transform.localPosition = new Vector3(1000f, 1000f, 1000f);
		}
		MenuSelect_Script.disableAllClicks = false;
	}
	
	void OnEnable()
	{
	}
	void OnDisable()
	{
	}
	
	public void VideoAdFinished(bool ad_was_shown)
	{
		print("VideoAdFinished : ad_was_shown = " + ad_was_shown);
		if(GameControler_Script.musicEnabled)
		{
			Music_Manager_Script.instance.StartAllMusic();
		}
		
		//now unlock this level
		//unlock the next level
		if(zoneToUnlock == 1)
		{
			GameControler_Script.levelsZone1[levelToUnlock].unlockedFlag = true;
		}
		else if(zoneToUnlock == 2)
		{
			GameControler_Script.levelsZone2[levelToUnlock].unlockedFlag = true;
		}
		else if(zoneToUnlock == 3)
		{
			GameControler_Script.levelsZone3[levelToUnlock].unlockedFlag = true;
		}
		else if(zoneToUnlock == 4)
		{
			GameControler_Script.levelsZoneHard1[levelToUnlock].unlockedFlag = true;
		}
		GameControler_Script.instance.SaveData();
		
		
		// Menu scene: the level select is redrawn for the selected zone so the new unlock shows,
		// then the popup is removed.
		if(GameObject.Find("MenuGroup"))
		{
			GameObject.Find("MenuGroup/LevelSelectScreen").GetComponent<LevelSelectScreen_Script>().changeZone(LevelSelectScreen_Script.selectedZone);
			DestroyPopup(true);
		}
		//or if we are in game
		else if(GameObject.Find("Level_Stage_Group"))
		{
			AnalyticsManager.logEvent("Level Skipped in Pause Menu");
			
			Camera_Script.cameraInitialZoomFlag = 1;
			// The next scene loads only when the current level number differs from the zone 1
			// level count.
			if(InGame_Script.currentLevelNumber != GameControler_Script.numberOfLevelsZone1)
			{
				
				StartCoroutine(GameControler_Script.instance.LoadLevel(Application.loadedLevel + 1));
			}
			DestroyPopup(false);// because this will destroy the popup itself
		}
		
	}
	
}
