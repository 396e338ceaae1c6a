/*
 * A click-through help slideshow: children are laid out by the digit ending their names, and each
 * mouse release shifts the group by -360 to show the next slide. After the last slide, or with no
 * slides at all, it destroys itself, sets helpImagesDone and unpauses the game.
 */
using UnityEngine;

public class Help_Script : MonoBehaviour {

	public static bool helpImagesDone = false;
	
	private int numSlides;
	private float slidesGroupIncrement = -360; //Each slides are placed in increment of 360 px

	private int currentSlide = 1;
	

	void Start () {
		Vector3 pos;
		
		numSlides = transform.childCount;
		foreach(Transform t in transform){
			pos = t.localPosition;
			// For example, "Slide3" gets x = 20; a name without a trailing digit gives part 0 and
			// x = -10.
			pos.x = (GetPartNumber(t.name) - 1)*10;
			t.localPosition = pos;
		}
		
		if(numSlides == 0){ HelpImagesDone(); return; }
		
		currentSlide = 1;
		SetHelpGroupPosition();
	}
	

	void Update () {
		if(Input.GetMouseButtonUp(0)){
			currentSlide++;
			
			if(currentSlide > numSlides){
				HelpImagesDone();
				return;
			}
			
			SetHelpGroupPosition();
		}
	}

	void SetHelpGroupPosition(){
		transform.localPosition = new Vector3( (currentSlide-1)*slidesGroupIncrement, transform.localPosition.y, transform.localPosition.z);
	}

	void HelpImagesDone(){
		this.enabled = false;
		Destroy(this.gameObject);
		
		helpImagesDone = true;
		InGame_Script.gamePaused = false;
	}

	int GetPartNumber(string transformName){
		// Only the last character is read, so "Slide12" yields 2.
		string textVal = transformName.Substring(transformName.Length - 1, 1);
		int val = 0;
		int.TryParse(textVal, out val);
		return val;
	}

}
