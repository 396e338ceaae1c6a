/*
 * Plays the "zone unlocked" reveal and then loads the new zone. Nothing happens while
 * startingStatus is 0; once another script sets it to 10, Update steps through a state machine.
 * The steps are setup (10), a brief delay (15), a one-second reveal that fades other menu items
 * (20), a three-second hold (30), and after the load starts, idle (40). zoneNumberUnlocked picks
 * both the panel material and the level to load.
 */
using UnityEngine;

public class GoingToNextZone_Script : MonoBehaviour {

	public static int zoneNumberUnlocked = 1;

	public Material[] zoneMaterials;

	public AnimationCurve easeInOutElastic;
	public AnimationCurve sinCurve;
	public AnimationCurve scaleCurve; 

	/// <summary>
	/// Public and static so other code can start the sequence by setting it to 10; Start resets it
	/// to 0.
	/// </summary>
	public static int startingStatus = 0; 
	private float lerpVal = 0;
	private float sinLerpVal;

	private Vector3 textStartingPos;
	
	void Start () {
		startingStatus = 0;
		textStartingPos = transform.Find("Text_Group").localPosition;
	}

	
	void Update () {
		if(startingStatus == 0){ return; }
		
		StartingShashka();
	}

	void SetZoneMaterial(){
		// Zone 2 uses element 0, so zoneNumberUnlocked must be at least 2 and within the array.
		transform.Find("UnlockedZone_Group/UnlockedZone").renderer.material = zoneMaterials[zoneNumberUnlocked - 2]; 
	}

	void StartingShashka(){
		
		if(startingStatus == 10){ //Initial setting
			SetZoneMaterial();
			
			transform.localPosition = new Vector3(0,0,-30);
			transform.Find("UnlockedZone_Group").localScale = new Vector3(0,0,0);
			transform.Find("Text_Group").localPosition = textStartingPos + new Vector3(0, 150, 0);
			transform.Find("BG").renderer.material.SetColor("_Color", new Color(1,1,1,0));
			startingStatus = 15;
			
		}else if(startingStatus == 15){ //Little delay
			lerpVal += Time.deltaTime;
			// At 0.01 seconds this delay usually lasts a single frame.
			if(lerpVal > 0.01f){
				lerpVal = 0;
				startingStatus = 20;
			}
				
		}else if(startingStatus == 20){ //Zone unlocked coming
	
			lerpVal += Time.deltaTime*1; //1f = 1sec
			
			// Samples scaleCurve from 0.4 to 1.0 over the second; for example, lerpVal 0.5 samples
			// at 0.7.
			sinLerpVal = scaleCurve.Evaluate(0.4f + (lerpVal*0.6f));
			transform.Find("UnlockedZone_Group").localScale = openVector3Lerp(new Vector3(0,0,0), new Vector3(1.0f,1.0f,1.0f), sinLerpVal);
			transform.Find("Text_Group").localPosition = openVector3Lerp(textStartingPos + new Vector3(0, 150, 0), textStartingPos, sinLerpVal);
			
			sinLerpVal = sinCurve.Evaluate(lerpVal);
			// Background alpha peaks at 0.9 times the sine curve.
			transform.Find("BG").renderer.material.SetColor("_Color", new Color(1,1,1,sinLerpVal*0.9f));
			
			//other menu adjustments
			transform.parent.Find("LevelNumber/Visual").GetComponent<UILabel>().color = new Color(1,1,1, 0.1f + 0.9f*(1-sinLerpVal));
			// At 1 - 2s these items are fully faded once the curve reaches 0.5; the level number
			// instead fades from 1 to 0.1 as the curve goes from 0 to 1.
			transform.parent.parent.Find("Success_Title_Group/Title").GetComponent<UILabel>().color = new Color(1,1,1,1 - sinLerpVal*2);
			transform.parent.parent.Find("PauseScreen/Title").GetComponent<UILabel>().color = new Color(1,1,1,1 - sinLerpVal*2);

			transform.parent.Find("Stars_Group/Star_Group_1/filled").renderer.material.SetColor("_Color", new Color(1,1,1,1 - sinLerpVal*2));
			transform.parent.Find("Stars_Group/Star_Group_2/filled").renderer.material.SetColor("_Color", new Color(1,1,1,1 - sinLerpVal*2));
			transform.parent.Find("Stars_Group/Star_Group_3/filled").renderer.material.SetColor("_Color", new Color(1,1,1,1 - sinLerpVal*2));



			// The last frame overshoots 1 by up to one frame's time, so the end values are snapped
			// exactly.
			if(lerpVal > 1){
				transform.Find("UnlockedZone_Group").localScale = new Vector3(1.0f,1.0f,1.0f);
				transform.Find("BG").renderer.material.SetColor("_Color", new Color(1,1,1,0.9f));
				transform.Find("Text_Group").localPosition = textStartingPos;

				transform.parent.Find("Stars_Group/Star_Group_1/filled").renderer.material.SetColor("_Color", new Color(1,1,1,0f));
				transform.parent.Find("Stars_Group/Star_Group_2/filled").renderer.material.SetColor("_Color", new Color(1,1,1,0f));
				transform.parent.Find("Stars_Group/Star_Group_3/filled").renderer.material.SetColor("_Color", new Color(1,1,1,0f));
				
				lerpVal = 0;
				startingStatus = 30;
			}
			
		}else if(startingStatus == 30){
			lerpVal += Time.deltaTime*1;
			if(lerpVal > 3f){
				lerpVal = 0;
				// The camera flag is set before the load coroutine starts; state 40 stops further
				// loads.
				Camera_Script.cameraInitialZoomFlag = 1;
				StartCoroutine(GameControler_Script.instance.LoadLevel(zoneNumberUnlocked, 1));
				startingStatus = 40;
			}
		}
		
	}
	
	/// <summary>
	/// Unlike Vector3.Lerp, t is not clamped, so curve values above 1 or below 0 overshoot the
	/// endpoints.
	/// </summary>
	Vector3 openVector3Lerp(Vector3 startVector, Vector3 endVector3, float t) {
		//Calculate linearly interpolated floats
		float newx = startVector.x + ((endVector3.x - startVector.x) * t);
		float newy = startVector.y + ((endVector3.y - startVector.y) * t);
		float newz = startVector.z + ((endVector3.z - startVector.z) * t);

		return new Vector3(newx, newy, newz);
	}

}
