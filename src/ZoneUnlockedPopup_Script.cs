/*
 * Plays a staged intro for a popup announcing a newly unlocked zone, then handles its buttons.
 * Update does nothing until other code sets the static startingStatus. At 10, StartingShashka
 * resets the layout and steps through states 15 to 60: it scales in the zone image, fades the
 * background and nearby HUD elements, then slides in the text and the buttons. Button input and
 * the Perlin wobble run alongside the intro from its first frame. Play Now loads level 1 of
 * zoneNumberUnlocked; Cancel or Escape destroys the popup and restores the HUD colors the intro
 * faded.
 */
using UnityEngine;

using System.Security.Cryptography;

public class ZoneUnlockedPopup_Script : MonoBehaviour {
	
	public Transform[] buttonTlist;
	Camera cam;
	
	ActiveButton activeButton;
	Transform[] allButtonVTlist;
	
	/// <summary>
	/// Set once Play Now is pressed so no further taps are handled while the level loads; Start
	/// clears it.
	/// </summary>
	public static bool disableAllButtonClicks;
	
	
	/// <summary>
	/// SetZoneMaterial reads zoneMaterials[zoneNumberUnlocked - 2], so zone 2 takes entry 0 and the
	/// value must be at least 2.
	/// </summary>
	public static int zoneNumberUnlocked = 1;
	
	public Material[] zoneMaterials;
	
	/// <summary>
	/// Intro state: 0 idle, 10 setup, then 15, 20, 30, 40, 50 and 60. Start resets it to 0, so
	/// setting it to 10 to begin the intro has to happen after Start.
	/// </summary>
	public static int startingStatus;
	public AnimationCurve easeInOutElastic;
	public AnimationCurve sinCurve;
	public AnimationCurve scaleCurve;
	
	/// <summary>
	/// Progress through the current intro stage, reset to 0 at each stage change.
	/// </summary>
	float lerpVal;
	float sinLerpVal;
	
	/// <summary>
	/// Resting positions captured in Start; the intro offsets each element from these and snaps it
	/// back at the end of its stage.
	/// </summary>
	Vector3 cancelStartingPos;
	Vector3 playStartingPos;
	Vector3 textStartingPos;
	
	
	void Start () {
		startingStatus = 0;
		disableAllButtonClicks = false;
		
		cam = GameObject.Find("Level_Stage_Group/HUD_Camera").camera;
		
		activeButton = null;
		
		SetButtonsAccordingToAspectRatio();
		
		allButtonVTlist = new Transform[buttonTlist.Length];
		for(int i = 0; i < buttonTlist.Length; i++)
		{
			allButtonVTlist[i] = buttonTlist[i].parent.Find("Visual_Group");
		}
		
		cancelStartingPos = transform.Find("Cancel").localPosition;
		playStartingPos = transform.Find("Play").localPosition;
		textStartingPos = transform.Find("Text_Group").localPosition;
	}
	
	void Update () {
		// Until the intro is started nothing runs, not even button input.
		if(startingStatus == 0)
		{
			return;
		}
		
		StartingShashka();
		
		getButtonClicks();
		
		ButtonDance();
	}
	
	void getButtonClicks()
	{
		if(disableAllButtonClicks)
		{
			return;
		}
		// Escape closes the popup just like Cancel.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			print("Cancel");
			DestroyPopup();
		}
		if(Input.GetMouseButtonDown(0))
		{
	        activeButton = null;
			
			for(int i = 0; i < buttonTlist.Length; i++)
			{
				if(buttonClicked(buttonTlist[i]))
				{
					// The index must match doButtonAction: 0 is Play Now and 1 is Cancel, so
					// buttonTlist order matters.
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
			// Releasing off the button cancels the press.
			if(buttonClicked(activeButton.buttonT))
			{
				Sound_Manager_Script.instance.PlaySound(soundsList.buttonClick);
				
				doButtonAction(activeButton.buttonIndex);
			}
			
			activeButton.resetScale();
			activeButton = null;
	    }
	}
	
	
	bool buttonClicked(Transform b)
	{
		RaycastHit hit;
		
		// Does the ray intersect any objects
		if(Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit))
		{
			// Names are compared, so any object named like b counts as a hit.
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
		if(index == 0)//Play Now
		{
			print("Play Now in Zone Unlocked Popup for Zone " + zoneNumberUnlocked);
			AnalyticsManager.logEvent("Play Now in Zone Unlocked Popup for Zone " + zoneNumberUnlocked);
			Camera_Script.cameraInitialZoomFlag = 1;
			// Blocks further taps so Play Now cannot start a second load.
			disableAllButtonClicks = true;
			// Passes the unlocked zone number and level 1 to the loader.
			StartCoroutine(GameControler_Script.instance.LoadLevel(zoneNumberUnlocked, 1));
			
		}
		else if(index == 1)//Cancel
		{
			print("Cancel");
			DestroyPopup();
			
		}
	}
	
	void SetZoneMaterial()
	{
		transform.Find("UnlockedZone_Group/UnlockedZone").renderer.material = zoneMaterials[zoneNumberUnlocked - 2];
	}
	
	void DestroyPopup()
	{
		enabled = false;
		Destroy(gameObject);
		
		
		MenuSelect_Script.disableAllClicks = false;
		PauseMenu_Script.disableAllButtonClicks = false;
		SuccessMenu_Script.disableAllButtonClicks = false;
		SuccessMenu_Script.successStatus = 97;
		
		// Brings back full opacity on the HUD elements that stage 20 faded, because the popup no
		// longer covers them.
		transform.parent.Find("LevelNumber/Visual").GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f);
		transform.parent.parent.Find("Success_Title_Group/Title").GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f);
		transform.parent.parent.Find("PauseScreen/Title").GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f);
		transform.parent.Find("Stars_Group/Star_Group_1/filled").renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 1f));
		transform.parent.Find("Stars_Group/Star_Group_2/filled").renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 1f));
		transform.parent.Find("Stars_Group/Star_Group_3/filled").renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 1f));
	}
	
	void SetButtonsAccordingToAspectRatio()
	{
	}
	
	void ButtonDance()
	{
		float x, y;
		// With two buttons the phase step is 1/3; x and y stay near -0.2 to 0.2, giving tilts up
		// to about 3 degrees and scales between 0.96 and 1.04.
		float perlinOffsetValue = 1 / (float)(allButtonVTlist.Length + 1);
		
		for(int i = 0; i < allButtonVTlist.Length; i++)
		{
			x =  (Mathf.PerlinNoise(Time.time * 0.7f + (perlinOffsetValue * i), 0) - 0.5f) * 0.4f;
			y =  (Mathf.PerlinNoise(0, Time.time * 0.7f + (perlinOffsetValue * i)) - 0.5f) * 0.4f;
			
			allButtonVTlist[i].localPosition = new Vector3(x * 0.5f, y * 0.5f, 0f);
			allButtonVTlist[i].localEulerAngles = new Vector3(0f, 0f, x * 15f);
			allButtonVTlist[i].localScale = new Vector3(x / 5f + 1f, y / 5f + 1f, 1f);
		}
	}
	
	void StartingShashka()
	{
		// The rays spin at 20 degrees per second in every started state, including 60 after the
		// intro.
		transform.Find("rays").Rotate(0f, 0, 20f * Time.deltaTime);
		
		
		// Setup frame: sets the zone image, brings the popup to z -30, hides the zone image at
		// scale 0, moves Cancel and the text 150 up and Play 100 down, makes the background clear
		// and the rays black, then moves on to a half second pause.
		if(startingStatus == 10)
		{
			SetZoneMaterial();
			transform.localPosition = new Vector3(0f, 0f, -30f);
			
			transform.Find("UnlockedZone_Group").localScale = new Vector3(0f, 0f, 0f);
			
			transform.Find("Cancel").localPosition = cancelStartingPos + new Vector3(0, 150f, 0f);
			transform.Find("Play").localPosition = playStartingPos + new Vector3(0, -100f, 0f);
			transform.Find("Text_Group").localPosition = textStartingPos + new Vector3(0, 150f, 0f);
			
			transform.Find("BG").renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 0f));
			transform.Find("rays").renderer.material.SetColor("_Color", new Color(0f, 0f, 0f, 1f));
			
			startingStatus = 15;
		}
		else if(startingStatus == 15)
		{
			lerpVal += Time.deltaTime;
			
			if(lerpVal > 0.5f)
			{
				lerpVal = 0f;
				startingStatus = 20;
			}
		}
		else if(startingStatus == 20)
		{
			lerpVal += Time.deltaTime * 1f;
			// The scale curve is sampled from 0.4 to 1.0 as lerpVal goes from 0 to 1; for example,
			// lerpVal 0.5 reads scaleCurve at 0.7.
			sinLerpVal = scaleCurve.Evaluate(0.4f + lerpVal * 0.6f);
			
			transform.Find("UnlockedZone_Group").localScale = openVector3Lerp(new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), sinLerpVal);
			
			// The sine curve drives the fades: background alpha up to 0.9×curve, rays from black
			// toward white, and level number alpha from 1 down to 0.1. Title and star alphas fall
			// twice as fast and reach 0 once the curve hits 0.5.
			sinLerpVal = sinCurve.Evaluate(lerpVal);
			 
			transform.Find("BG").renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, sinLerpVal * 0.9f));
			transform.Find("rays").renderer.material.SetColor("_Color", new Color(sinLerpVal, sinLerpVal, sinLerpVal, 1f));
			transform.parent.Find("LevelNumber/Visual").GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 0.1f + 0.9f * (1f - sinLerpVal));
			transform.parent.parent.Find("Success_Title_Group/Title").GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f - sinLerpVal * 2f);
			transform.parent.parent.Find("PauseScreen/Title").GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f - sinLerpVal * 2f);
			transform.parent.Find("Stars_Group/Star_Group_1/filled").renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 1f - sinLerpVal * 2f));
			transform.parent.Find("Stars_Group/Star_Group_2/filled").renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 1f - sinLerpVal * 2f));
			transform.parent.Find("Stars_Group/Star_Group_3/filled").renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 1f - sinLerpVal * 2f));
			
			// Snaps the zone image, background, rays and stars to their end values, so the result
			// does not depend on the last frame's step; the titles keep whatever the curve last
			// gave them.
			if(lerpVal > 1f)
			{
				transform.Find("UnlockedZone_Group").localScale = new Vector3(1f, 1f, 1f);
				transform.Find("BG").renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 0.9f));
				transform.Find("rays").renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 1f));
				transform.parent.Find("Stars_Group/Star_Group_1/filled").renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 0f));
				transform.parent.Find("Stars_Group/Star_Group_2/filled").renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 0f));
				transform.parent.Find("Stars_Group/Star_Group_3/filled").renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 0f));
				
				lerpVal = 0f;
				startingStatus = 30;
			}
		}
		else if(startingStatus == 30)
		{
			// The text slides 150 units down to its resting place over about 1/1.2 ≈ 0.83 seconds.
			lerpVal += Time.deltaTime * 1.2f;
			sinLerpVal = scaleCurve.Evaluate(0.4f + lerpVal * 0.6f);
			
			transform.Find("Text_Group").localPosition = openVector3Lerp(textStartingPos + new Vector3(0, 150f, 0f), textStartingPos, sinLerpVal);
			
			if(lerpVal > 1f)
			{
				transform.Find("Text_Group").localPosition = textStartingPos;
				
				lerpVal = 0f;
				startingStatus = 40;
			}
		}
		else if(startingStatus == 40)
		{
			// A short gap that ends once more than 0.01 seconds have built up, often on the first
			// frame.
			lerpVal += Time.deltaTime;
			
			if(lerpVal > 0.01f)
			{
				lerpVal = 0f;
				startingStatus = 50;
			}
		}
		else if(startingStatus == 50)
		{
			// Both buttons slide in together over about 1/1.4 ≈ 0.71 seconds: Cancel 150 units
			// down and Play 100 units up.
			lerpVal += Time.deltaTime * 1.4f;
			sinLerpVal = scaleCurve.Evaluate(0.4f + lerpVal * 0.6f);
			
			transform.Find("Cancel").localPosition = openVector3Lerp(cancelStartingPos + new Vector3(0, 150f, 0f), cancelStartingPos, sinLerpVal);
			transform.Find("Play").localPosition = openVector3Lerp(playStartingPos + new Vector3(0, -100f, 0f), playStartingPos, sinLerpVal);
			
			if(lerpVal > 1f)
			{
				transform.Find("Cancel").localPosition = cancelStartingPos;
				transform.Find("Play").localPosition = playStartingPos;
				
				lerpVal = 0f;
				// No branch handles 60, so after the intro only the ray spin keeps going.
				startingStatus = 60;
			}
		}
		
		
	}
	
	/// <summary>
	/// Linear interpolation without clamping: t outside 0 to 1 carries past the end points, so
	/// curve values above 1 overshoot; for example, t 1.1 from 0 to 1 gives 1.1.
	/// </summary>
	Vector3 openVector3Lerp(Vector3 startVector, Vector3 endVector3, float t)
	{
		return new Vector3(startVector.x + (endVector3.x - startVector.x) * t, startVector.y + (endVector3.y - startVector.y) * t, startVector.z + (endVector3.z - startVector.z) * t);
	}
}
