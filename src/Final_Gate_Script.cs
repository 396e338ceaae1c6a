/*
 * Opens the level's final gate when both characters stand at it. Each physics step, while the game
 * is neither paused nor finished, the boy's and girl's centres are checked against their own gate
 * markers. Each result sets a static near flag and cross-fades that head between "open" and
 * "idle". When both flags are set, any balloon riding is stopped, confetti is spawned and the
 * success coroutine starts.
 */
using UnityEngine;

public class Final_Gate_Script : MonoBehaviour {

	
	private Transform myCenterPositionForBoyTransform;
	private Transform myCenterPositionForGirlTransform;
	private Transform boyCenter;
	private Transform girlCenter;

	/// <summary>
	/// Static so other scripts can read them; Start clears them so a new level begins with both
	/// false.
	/// </summary>
	public static bool boyNear = false;
	public static bool girlNear = false;
	
	private Animation boyAnim;
	private Animation girlAnim;
	private Animation gateAnim;//small gate

	public GameObject successConfettiParticles;

	void Start () {
		girlNear = false;
		boyNear = false;
		
		boyCenter = GameObject.Find("Boy/centerPosition").transform;
		girlCenter = GameObject.Find("Girl/centerPosition").transform;
		
		boyAnim = transform.Find("Finalgate/FinalGate_boylHead").animation;
		girlAnim = transform.Find("Finalgate/FinalGate_girlHead").animation;
		
		gateAnim = transform.Find("Finalgate/FinalGate_main").animation;
		
		myCenterPositionForBoyTransform = transform.Find("centerPositionForBoy");
		myCenterPositionForGirlTransform = transform.Find("centerPositionForGirl");


		
		// Idle runs at 1% speed, so it is nearly frozen.
		boyAnim["idle"].speed = 0.01f;
		girlAnim["idle"].speed = 0.01f;
		gateAnim["idle"].speed = 0.01f;
	}
	


	void FixedUpdate () {  
        if(InGame_Script.levelSuccess || InGame_Script.gamePaused){ return; }


		// Near means within 1.9 units in x and 3.5 in y; for example, a 1.5 offset in x and 4 in y
		// still counts as not near.
		if( Mathf.Abs(boyCenter.position.x - myCenterPositionForBoyTransform.position.x) < 1.9f){ //For boy, he just needs to be near x. close enough when y is also updated
			if( Mathf.Abs(boyCenter.position.y - myCenterPositionForBoyTransform.position.y) < (3.5f) ){
				boyNear = true;
				if(!boyAnim.IsPlaying("open")){
					boyAnim.CrossFade("open");
				}
			}else{
				boyNear = false;
				if(!boyAnim.IsPlaying("idle")){
					boyAnim.CrossFade("idle");
				}
			}
		}else{
			boyNear = false;
			if(!boyAnim.IsPlaying("idle")){
				boyAnim.CrossFade("idle");
			}
		}
		
		if( Mathf.Abs(girlCenter.position.x - myCenterPositionForGirlTransform.position.x) < 1.9f){ //For girl, she just needs to be near x. close enough when y is also updated
			if( Mathf.Abs(girlCenter.position.y - myCenterPositionForGirlTransform.position.y) < (3.5f) ){
				girlNear = true;
				if(!girlAnim.IsPlaying("open")){
					girlAnim.CrossFade("open");
				}
			}else{
				girlNear = false;
				if(!girlAnim.IsPlaying("idle")){
					girlAnim.CrossFade("idle");
				}
			}
		}else{
			girlNear = false;
			if(!girlAnim.IsPlaying("idle")){
				girlAnim.CrossFade("idle");
			}
		}

		// This runs on every physics step in which both flags are true.
		if(boyNear && girlNear){ //SUCCESS!!
			if(GameObject.Find("Boy").transform.GetComponent<CharacterMovement_Script>().balloonRiding){
				GameObject.Find("Boy").transform.GetComponent<CharacterMovement_Script>().StopRidingBalloon();
			}
			if(GameObject.Find("Girl").transform.GetComponent<CharacterMovement_Script>().balloonRiding){
				GameObject.Find("Girl").transform.GetComponent<CharacterMovement_Script>().StopRidingBalloon();
			}
			
			Instantiate(successConfettiParticles, transform.Find("centerPosition").position + new Vector3(0, 2, 0), Quaternion.identity);
			StartCoroutine(InGame_Script.instance.StartSuccess());
		}
			
	}
	
	public void PlayGateAnim(){
		gateAnim.Play("open");
	}
	public void PlayGateAnimReverse(){
		// The speed stays at -1 afterwards, so a later PlayGateAnim call also plays "open"
		// backwards.
		gateAnim["open"].speed = -1;
		gateAnim.Play("open");
	}
}
