using UnityEngine;

/// <summary>
/// Credits (MenuGroup/CreditScreen), shown over the main screen: the text group scrolls up from
/// its start; a tap, Escape or the end of the text returns to the main screen.
/// </summary>
public class CreditScreen_Script : MonoBehaviour {

	public MenuSelect_Script menuSelectScript_H;
	public float startY = -60f;
	public float endY = 120f;
	public float scrollSpeed = 6f;

	private Transform textGroupTransform;

	public void ResetTextGroupPosition(){
		textGroupTransform = transform.Find("Text_Group");
		textGroupTransform.localPosition = new Vector3(textGroupTransform.localPosition.x, startY, textGroupTransform.localPosition.z);
	}

	void Update () {
		if(textGroupTransform == null){
			ResetTextGroupPosition();
		}
		textGroupTransform.localPosition += new Vector3(0, scrollSpeed*Time.deltaTime, 0);
		if(Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape) || textGroupTransform.localPosition.y > endY){
			print("Back from Credits");
			menuSelectScript_H.changeScreen(Screens.mainScreen);
		}
	}
}
