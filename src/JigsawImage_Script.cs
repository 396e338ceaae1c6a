/*
 * A collectible picture in the level. If the current level's image was already collected, Start
 * fills the HUD slot and destroys the object. Otherwise Update runs a state machine keyed by
 * imageState, one branch per frame. A tap on the picture while zoomed in records the collection; a
 * floating icon then flies into the HUD slot while a panel slides in and out, and the object is
 * destroyed. It reads Input_Script's static flags so that taps on HUD buttons are not taken as a
 * collection.
 */
using UnityEngine;
using System.Collections.Generic;

public class JigsawImage_Script : MonoBehaviour {
	
	private Camera mainCamera;
	
	
	/// <summary>
	/// Reset in Start, then set true when the image was collected in an earlier play or is
	/// collected now.
	/// </summary>
	public static bool imageCollectedInThisLevel = false;
	
	
	/// <summary>
	/// Each Update runs only the branch for the current value, so every stage lasts at least one
	/// frame.
	/// </summary>
	private int imageState = 10; //10: Waiting to be collected
	
	//20: throw aimation on bottom
	//30: zoom in on the left panel
	//40: icon animation
	//50: waiting for end of icon animation 
	//60: zoom out on the left panel
	//70: remove script
	
	
	private float lerpVal;
	/// <summary>
	/// Holds a curve value for position and then, within the same frame, a scale factor.
	/// </summary>
	private float sinLerpVal;
	
	private Transform floatingIcon;
	/// <summary>
	/// Both are in the local space of the floating icon's parent.
	/// </summary>
	private Vector3 startingPosIcon;
	private Vector3 endPosIcon;
	
	private Transform hudScreen;
	
	
	/// <summary>
	/// Images collected in the current zone only; shown on the panel label.
	/// </summary>
	private int numImagesCollected;
	
	public GameObject hudParticles;
	
	
	
	
	/// <summary>
	/// Curves come from the inspector and are evaluated with lerpVal, which ends up to one frame's
	/// step past 1.
	/// </summary>
	public AnimationCurve easeInOutElastic;
	
	public AnimationCurve sinCurve; //for end position float move
	public AnimationCurve scaleCurve;
	
        /// <summary>
        /// While true, taps never start a collection; Start resets it to false.
        /// </summary>
        public static bool collectionDisabled = false;
	
	
	// Use this for initialization
	void  Start(){
		imageCollectedInThisLevel = false;

                collectionDisabled = false;
		

        	bool levelToBeMarkedAsComplete = false;
		GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/HUD_Image_Group/HUD_ImageEmpty").renderer.enabled = true;
		GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/HUD_Image_Group/HUD_ImageFull").renderer.enabled = false;
				
		//mark level photo previously collected
		if (GameControler_Script.instance) {
			// Level numbers start at 1, hence the minus one, and zone 4 reads the hard list.
			// Without a GameControler_Script instance the image counts as not yet collected.
			if (InGame_Script.currentZoneNumber == 1 && GameControler_Script.levelsZone1[InGame_Script.currentLevelNumber - 1].imageCollected) {
				levelToBeMarkedAsComplete = true;
			}
			if (InGame_Script.currentZoneNumber == 2 && GameControler_Script.levelsZone2[InGame_Script.currentLevelNumber - 1].imageCollected) {
				levelToBeMarkedAsComplete = true;
			}
			if (InGame_Script.currentZoneNumber == 3 && GameControler_Script.levelsZone3[InGame_Script.currentLevelNumber - 1].imageCollected) {
				levelToBeMarkedAsComplete = true;
			}
			if (InGame_Script.currentZoneNumber == 4 && GameControler_Script.levelsZoneHard1[InGame_Script.currentLevelNumber - 1].imageCollected) {
				levelToBeMarkedAsComplete = true;
			}			
		}
		
		
		if (levelToBeMarkedAsComplete) {
			
			imageCollectedInThisLevel = true;
			
			GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/HUD_Image_Group/HUD_ImageEmpty").renderer.enabled = false;
			GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/HUD_Image_Group/HUD_ImageFull").renderer.enabled = true;
		
			// Destroy takes effect at the end of the frame, so disabling first keeps Update from
			// running on an object whose lookups below were skipped.
			enabled = false;
			Destroy(gameObject);
			
			return;
		}
		
		mainCamera = GameObject.Find("Camera").camera;
		// Parents the picture to the transform containing its position, so it moves with that part
		// of the level.
		transform.parent = GameObject.Find("Level_Parts_Group").GetComponent<Shuffle_Script>().ReturnTransfromContainingPoint(transform.position);
		floatingIcon = GameObject.Find("HUD_Main_Group/FloatingIconGroup/floatingImageIcon").transform;
		hudScreen = GameObject.Find("HUD_Main_Group/ImageCollection_Group").transform;
		
		floatingIcon.localPosition = new Vector3(0.0f, 1000.0f, 0.0f);
		
	}
	
	
	
	
	// Update is called once per frame
	void  Update(){
		
		
		if (imageState == 10) {
			
			// Collection is checked against the mouse button, and it fires only while the camera
			// is zoomed in.
			if (Camera_Script.cameraState == (int) Camera_Script.states.ZOOM_IN && Input.GetMouseButtonDown(0) && !collectionDisabled) {
				RaycastHit hit;
				Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
				
				// The Input_Script check rejects a tap that also lands on a HUD button in this
				// frame.
				if (Physics.Raycast(ray, out hit, 300, 65536)) {
					
					if (!Input_Script.charSwitchButtonDown && !Input_Script.jumpButtonDown && !Input_Script.leftButtonDown && !Input_Script.rightButtonDown && !Input_Script.refreshButtonDown && !Input_Script.zoomButtonDown) {
						imageState = 20;
					}

				}
			}
			
		} else if (imageState == 20) {//20: throw aimation on bottom
			
			
			// Set here whether or not ImageCollected records anything, which it does only for
			// levels loaded from the menu.
			imageCollectedInThisLevel = true;
			
			ImageCollected();
			
			
			//setting up floating icon for animation
			//get screen position of the collected image
			float floatX = (transform.position.x - mainCamera.transform.position.x) * 7.5f;
			float floatY = (transform.position.y - mainCamera.transform.position.y) * 7.5f + 15.0f;
			//set this to the start position
			startingPosIcon = new Vector3(floatX, floatY, floatingIcon.position.z);
			floatingIcon.localPosition = startingPosIcon;
			//set the end position
			GameObject.Find("HUD_Main_Group/FloatingIconGroup/floatingImageIconEnd").transform.position = GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/HUD_Image_Group/HUD_ImageFull").transform.position;
			endPosIcon = GameObject.Find("HUD_Main_Group/FloatingIconGroup/floatingImageIconEnd").transform.localPosition;
			
			
			// Only the picture is hidden; the object lives on to drive the animation.
			renderer.enabled = false;
			lerpVal = 0.0f;
			imageState = 30;
			
		} else if (imageState == 30) {//30: zoom in on the left panel
			
			// At rate 0.8 this stage lasts about 1.25 s. The panel slides from x -400 to 0, and
			// the icon grows from 1.5 to 4.5 as the clamped curve goes from 0 to 1.
			lerpVal += Time.deltaTime * 0.8f;
			sinLerpVal = easeInOutElastic.Evaluate(lerpVal);
			
			hudScreen.localPosition = openVector3Lerp(new Vector3(-400.0f, 0.0f, 20.0f), new Vector3(0.0f, 0.0f, 20.0f), sinLerpVal);
			
			//scaling up of the icon
			sinLerpVal = 1.5f + easeInOutElastic.Evaluate(Mathf.Clamp(lerpVal*1.0f, 0.0f, 1.0f)) * 3.0f;
			floatingIcon.localScale = new Vector3(sinLerpVal, sinLerpVal, 1.0f);
			
			if (lerpVal > 1.0f) {
				// Snaps to the exact end because lerpVal overshoots 1 on the last frame.
				hudScreen.localPosition = new Vector3(0.0f, 0.0f, 20.0f);
				lerpVal = 0.0f;
				imageState = 40;
			}
			
			
			
		} else if (imageState == 40) {//40: icon animation
			
			
			
			
			lerpVal += Time.deltaTime * 1.5f;
			sinLerpVal = sinCurve.Evaluate(lerpVal);
			
			floatingIcon.localPosition = openVector3Lerp(startingPosIcon, endPosIcon, sinLerpVal);
			floatingIcon.localEulerAngles = new Vector3(0.0f, 0.0f, sinLerpVal * 360.0f);
			
			
			
			
			// Bends the path into an arc: at lerpVal 0.5 the icon sits 40 units below the straight
			// line, and the clamp keeps y within 92 either way.
			float adjustY = floatingIcon.localPosition.y - Mathf.Sin(lerpVal * Mathf.PI) * 40.0f;
			adjustY = Mathf.Clamp(adjustY, -92.0f, 92.0f);
			floatingIcon.localPosition = new Vector3(floatingIcon.localPosition.x, adjustY, floatingIcon.localPosition.z);
			
			
			//scaling down of the icon
			
			sinLerpVal = 1.5f + (1.0f - sinCurve.Evaluate(lerpVal)) * 3.0f;
			// Shrinks from 4.5 back to 1.5 as sinCurve goes from 0 to 1.
			floatingIcon.localScale = new Vector3(sinLerpVal, sinLerpVal, 1.0f);
			
			
			if (lerpVal > 1.0f) {
				// On arrival the slot shows the full image, particles spawn at the icon and the
				// icon is hidden.
				GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/HUD_Image_Group/HUD_ImageEmpty").renderer.enabled = false;
				GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/HUD_Image_Group/HUD_ImageFull").renderer.enabled = true;
				
				Instantiate(hudParticles, floatingIcon.position, Quaternion.identity);
				floatingIcon.renderer.enabled = false;
				
				lerpVal = 0.0f;
				imageState = 50;
			}
			
			
		} else if (imageState == 50) {//50: waiting for end of icon animation 
			
			lerpVal += Time.deltaTime;
			if (lerpVal > 1.0f) {
				lerpVal = 0.0f;
				imageState = 60;
			}
			
		} else if (imageState == 60) {//60: zoom out on the left panel
			
			
			
			lerpVal += Time.deltaTime * 0.8f;
			sinLerpVal = easeInOutElastic.Evaluate(lerpVal);
			
			// The panel continues to x 400, leaving on the side opposite where it entered.
			hudScreen.localPosition = openVector3Lerp(new Vector3(0.0f, 0.0f, 20.0f), new Vector3(400.0f, 0.0f, 20.0f), sinLerpVal);
			
			
			
			
			if (lerpVal > 1.0f) {
				// Once disabled, Update no longer runs, so state 70 is never acted on.
				enabled = false;
				Destroy(gameObject);
				
				imageState = 70;
			}
			
			
			
		}
		
		
		
	}
	
	
	
	
	
	
	/// <summary>
	/// Unlike Vector3.Lerp this does not clamp t, so curve values outside 0 to 1 overshoot the
	/// ends; t 1.2 from 0 to 100 gives 120.
	/// </summary>
	private Vector3 openVector3Lerp(Vector3 startVector, Vector3 endVector3, float t) {
		return new Vector3(startVector.x + (endVector3.x - startVector.x) * t, startVector.y + (endVector3.y - startVector.y) * t, startVector.z + (endVector3.z - startVector.z) * t);
	}
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// Records the image only for levels loaded from the menu; otherwise nothing is saved, reported
	/// or counted, and the panel label keeps its text.
	/// </summary>
	private void ImageCollected() {
		
		if (InGame_Script.loadedFromMenu) {
			
			if (InGame_Script.currentZoneNumber == 1) {
				GameControler_Script.levelsZone1[InGame_Script.currentLevelNumber-1].imageCollected = true;
			}
			
			if (InGame_Script.currentZoneNumber == 2) {
				GameControler_Script.levelsZone2[InGame_Script.currentLevelNumber-1].imageCollected = true;
			}
			
			if (InGame_Script.currentZoneNumber == 3) {
				GameControler_Script.levelsZone3[InGame_Script.currentLevelNumber-1].imageCollected = true;
			}
			
			if (InGame_Script.currentZoneNumber == 4) {
				GameControler_Script.levelsZoneHard1[InGame_Script.currentLevelNumber-1].imageCollected = true;
			}
			
			
			GameControler_Script.instance.SaveStats();
			
			CalculateImagesCollected();
			
			Dictionary<string, string> flurryParameters = new Dictionary<string, string>();
			
			if (InGame_Script.currentZoneNumber == 1 || InGame_Script.currentZoneNumber == 2) {
				// Zones 1 and 2 multiply level by zone, zone 3 by 4 and zone 4 by 3, so level 5 in
				// zone 3 sends "20".
				flurryParameters.Add("Level Number ", string.Empty + InGame_Script.currentLevelNumber * InGame_Script.currentZoneNumber);
			} else if (InGame_Script.currentZoneNumber == 3) {
				flurryParameters.Add("Level Number ", string.Empty + InGame_Script.currentLevelNumber * (InGame_Script.currentZoneNumber + 1));
			} else if (InGame_Script.currentZoneNumber == 4) {
				flurryParameters.Add("Level Number ", string.Empty + InGame_Script.currentLevelNumber * (InGame_Script.currentZoneNumber - 1));
			}
			
			AnalyticsManager.logEvent("Jigsaw Collected", flurryParameters);
			
		}
		
		
	}
	
	
	
	
	/// <summary>
	/// Counts images in the current zone and unlocks that zone's achievement once the count reaches
	/// its level total. It then reports the total across all four zones to the leaderboard and
	/// writes the zone count to the label.
	/// </summary>
	private void CalculateImagesCollected() {
		
		int i = 0;
		
		numImagesCollected = 0;
		
		
		if (InGame_Script.loadedFromMenu) {
			
			if (InGame_Script.currentZoneNumber == 1) {
				for (i = 0; i < GameControler_Script.numberOfLevelsZone1; i++) {
					if (GameControler_Script.levelsZone1[i].imageCollected) {
						numImagesCollected++;
					}
				}
			}
			
			
			if (InGame_Script.currentZoneNumber == 2) {
				for (i = 0; i < GameControler_Script.numberOfLevelsZone2; i++) {
					if (GameControler_Script.levelsZone2[i].imageCollected) {
						numImagesCollected++;
					}
				}
			}
			
			if (InGame_Script.currentZoneNumber == 3) {
				for (i = 0; i < GameControler_Script.numberOfLevelsZone3; i++) {
					if (GameControler_Script.levelsZone3[i].imageCollected) {
						numImagesCollected++;
					}
				}
			}
			
			if (InGame_Script.currentZoneNumber == 4) {
				for (i = 0; i < GameControler_Script.numberOfLevelsZoneHard1; i++) {
					if (GameControler_Script.levelsZoneHard1[i].imageCollected) {
						numImagesCollected++;
					}
				}
			}
			
			
			
			
			//check for 1st batch of achievements
			if (InGame_Script.currentZoneNumber == 1) {
				//collected all images in zone 1
				if (!Ach_Script.achUnlocked[2] && numImagesCollected >= GameControler_Script.numberOfLevelsZone1) {
					// The unlocked check keeps the achievement from being unlocked again on later
					// collections.
					Ach_Script.instance.UnlockAchievement(2);
				}			
			}
			
			if (InGame_Script.currentZoneNumber == 2) {
				
				//collected all images in zone 2
				if (!Ach_Script.achUnlocked[6] && numImagesCollected >= GameControler_Script.numberOfLevelsZone2) {
					Ach_Script.instance.UnlockAchievement(6);
				}	
				
			}
			
			if (InGame_Script.currentZoneNumber == 3) {
				
				//collected all images in zone 3
				if (!Ach_Script.achUnlocked[14] && numImagesCollected >= GameControler_Script.numberOfLevelsZone3) {
					Ach_Script.instance.UnlockAchievement(14);
				}	
				
			}
			
			if (InGame_Script.currentZoneNumber == 4) {
				
				//collected all images in hard zone 1
				if (!Ach_Script.achUnlocked[10] && numImagesCollected >= GameControler_Script.numberOfLevelsZoneHard1) {
					Ach_Script.instance.UnlockAchievement(10);
				}	
				
			}
			
			
			int totalImages = 0;
			
			for (i = 0; i < GameControler_Script.numberOfLevelsZone1; i++) {
				if (GameControler_Script.levelsZone1[i].imageCollected) {
					totalImages++;
				}
			}
			
			for (i = 0; i < GameControler_Script.numberOfLevelsZone2; i++) {
				if (GameControler_Script.levelsZone2[i].imageCollected) {
					totalImages++;
				}
			}
			
			for (i = 0; i < GameControler_Script.numberOfLevelsZone3; i++) {
				if (GameControler_Script.levelsZone3[i].imageCollected) {
					totalImages++;
				}
			}
			
			for (i = 0; i < GameControler_Script.numberOfLevelsZoneHard1; i++) {
				if (GameControler_Script.levelsZoneHard1[i].imageCollected) {
					totalImages++;
				}
			}
			
			AchCommon_Script.ReportScore(LeaderboardNames.imagescollected, totalImages);
			
		}
		
		
		
		
		
		
		
		// The localized text's "@@" becomes the zone count over a fixed 11, for example "7/11".
		hudScreen.Find("scaleGroup/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[(int)menuKeys.JigsawNumCollected].Replace("@@", numImagesCollected + "/11");

	}
	
	
	
	
	
}
