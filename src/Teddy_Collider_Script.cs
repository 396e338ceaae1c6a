/*
 * Grants achievement 30 when Boy or Girl is inside this trigger while that character's "idle2"
 * animation is past 65% of its length. At Start it deletes itself unless the level came from the
 * menu and the achievement is still locked. It also deletes itself after unlocking, so the grant
 * happens once.
 */
using UnityEngine;

public class Teddy_Collider_Script : MonoBehaviour {


	Animation boyAnimation;
	Animation girlAnimation;

	bool boyEntered;
	bool girlEntered;


	void Start () {
	
		if (!InGame_Script.loadedFromMenu || Ach_Script.achUnlocked[30])
		{
			enabled = false;
			Destroy(gameObject);
			return;
		}

		boyAnimation = GameObject.Find("Boy/boy_anim").animation;
		girlAnimation = GameObject.Find("Girl/girl_anim").animation;

	}

	
	void Update () 
	{
		if(boyEntered && boyAnimation["idle2"].normalizedTime > 0.65f)
		{
			Ach_Script.instance.UnlockAchievement(30);
			enabled = false;
			Destroy(gameObject);
		}
		if(girlEntered && girlAnimation["idle2"].normalizedTime > 0.65f)
		{
			Ach_Script.instance.UnlockAchievement(30);
			enabled = false;
			Destroy(gameObject);
		}

	}



	void OnTriggerEnter(Collider other)
	{
		if(!boyEntered && other.name.Contains("Boy"))
		{
			boyEntered = true;
		}
		if(!girlEntered && other.name.Contains("Girl"))
		{
			girlEntered = true;
		}
	}

	void OnTriggerStay(Collider other)
	{

		if(!boyEntered && other.name.Contains("Boy"))
		{
			boyEntered = true;
		}
		if(!girlEntered && other.name.Contains("Girl"))
		{
			girlEntered = true;
		}
	}



	void OnTriggerExit(Collider other)
	{
		// Because of the else, an object whose name holds both Boy and Girl clears only
		// boyEntered.
		if(other.name.Contains("Boy"))
		{
			boyEntered = false;
		}
		else if(other.name.Contains("Girl"))
		{
			girlEntered = false;
		}
	}


}
