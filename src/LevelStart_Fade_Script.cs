/*
 * Keeps its material fully opaque until the help images are done, holds about 0.2 s, then eases
 * alpha toward zero and destroys itself below 0.01.
 */
using UnityEngine;

public class LevelStart_Fade_Script : MonoBehaviour {
	
	private float alphaValue = 1.0f;
	
	
	private int state = 10; //10: waiting for 0.2 seconds //20: fade 
	
	
	// Use this for initialization
	void Start () {
	
		renderer.material.SetColor("_Color", new Color(1.0f,1.0f,1.0f,1.0f));
		
		alphaValue = 0.0f;
		
		
		
	}
	
	
	// Update is called once per frame
	void Update () {
		
		if (!Help_Script.helpImagesDone) {
			return;
		}
		
		
		// alphaValue serves as the hold timer here before it becomes the alpha.
		if (state == 10) {
			
			alphaValue += Time.deltaTime;
			
			if (alphaValue > 0.2f) {
				alphaValue = 1.0f;
				state = 20;
			}
			
			
			
		} else if (state == 20) {
			
			renderer.material.SetColor("_Color", new Color(1.0f,1.0f,1.0f,alphaValue));
			
			alphaValue = Mathf.Lerp(alphaValue, 0.0f, Time.deltaTime * 3.0f);
			
			
			if (alphaValue < 0.01f) {
				renderer.material.SetColor("_Color", new Color(1.0f,1.0f,1.0f,0.0f));
				
				
				Destroy(gameObject);
			}
			
		}
		
	}
}
