using UnityEngine;

/// <summary>
/// Pushable crate that sinks when it touches a damaging floor (layer 12) and reappears at a
/// remembered safe spot, stored relative to the level part under it so it follows parts that have
/// moved.
/// </summary>
public class Crate_Script : MonoBehaviour {

	private Vector3 lastKnownGroundedPosition1; //For more accurately returning to a goodly grounded position
	private Vector3 lastKnownGroundedPosition2; //For more accurately returning to a goodly grounded position
	
	private Transform lastGoodGroundedTransform1; //For more accurately returning to a goodly grounded position
	private Transform lastGoodGroundedTransform2; //For more accurately returning to a goodly grounded position

	/// <summary>
	/// Index of the slot the next save writes into; the other slot is the most recent save and the
	/// one a respawn uses. Starts at 2 so slot 2 is written first.
	/// </summary>
	private int groundedPositionIndex = 2;

	private Transform myTransform;

	/// <summary>
	/// 0 means alive; any other value hands FixedUpdate over to DeathMode.
	/// </summary>
	private int deadState; //10 is start of death, and starts shrinking, 20 is the long pause, 30 res access spawned and crate grows again back to normal scale

	private float deadTime;
	private float deadY;

	private float velocityY;
	private bool grounded = true;

	private Vector3 crateInitialPos;
	private float crateX;
	private float crateY;


	private bool crateWasInAir; //Remember if the crate was ever in the air

	void Start () {
		myTransform = transform;

		RaycastHit hit_down;
		// Casts from 1 unit above, downward for 10 units; only a layer 8 hit snaps the crate to
		// 0.05 above the ground.
		if(Physics.Raycast(myTransform.position + new Vector3(0,1f,0), new Vector3(0,-1,0), out hit_down, 10f)){
			if(hit_down.collider.gameObject.layer == 8){
				myTransform.position = hit_down.point + new Vector3(0,0.05f,0);
				grounded = true;
			}
		}


		//Find the transform containing the grounded point
		lastGoodGroundedTransform1 = GameObject.Find ("Level_Parts_Group").GetComponent<Shuffle_Script>().ReturnTransfromContainingPoint(myTransform.position);
		// Both slots start on the same part and offset, so a respawn before any save returns to
		// the start spot.
		lastGoodGroundedTransform2 = lastGoodGroundedTransform1;
		
		
		lastKnownGroundedPosition1 = myTransform.position - lastGoodGroundedTransform1.position;
		lastKnownGroundedPosition2 = myTransform.position - lastGoodGroundedTransform2.position;
	}
	

	void FixedUpdate () {
		if(InGame_Script.levelSuccess || InGame_Script.gamePaused){ return; }


		//Alive mode
		if(deadState == 0){
			// Squared speed over 1500 means about 38.7 units per second; the crate gets a small
			// upward push each step.
			if(rigidbody.velocity.sqrMagnitude > 1500f){
				rigidbody.AddForce(0, 100f, 0);
			}
			
			velocityY = rigidbody.GetPointVelocity(this.transform.InverseTransformPoint(new Vector3(0, 0, 0)) ).y;
			
			// Vertical speed under 1 counts as grounded; otherwise horizontal speed loses 10% each
			// physics step and z velocity is zeroed to keep motion in the plane.
			if(Mathf.Abs(velocityY) < 1f){
				grounded = true;
			}else{
				float velocityX = rigidbody.velocity.x*0.9f; //Clip off the velocity a bit
				rigidbody.velocity = new Vector3(velocityX, rigidbody.velocity.y, 0);
				grounded = false;
				crateWasInAir = true;
			}
			if(grounded && deadState == 0){ //If on the ground, check if we should change the last safe position
				if(crateWasInAir){ //If the crate was in the air, and we touched the ground with all good, put the last know grounded position to where we are currently
					ChangeLastKnownGroundedPosition();
					crateWasInAir = false;
				}
				
				// Saves again once the crate has moved more than sqrt(8), about 2.83 units, from
				// the newest save, so sliding on the ground keeps the safe spot current.
				if( CheckForGroundedPosition() ){
					ChangeLastKnownGroundedPosition();
				}
			}
				
				
		}else{
			DeathMode();
		}
	}

	/// <summary>
	/// Compares against the slot last written, which is the slot opposite groundedPositionIndex.
	/// </summary>
	bool CheckForGroundedPosition(){
		if(groundedPositionIndex == 1){ //If previous grounded position index was 1, compare with transform 2...
			if(Vector3.SqrMagnitude(lastKnownGroundedPosition2 - (myTransform.position - lastGoodGroundedTransform2.position)) > 8){
				return true;
			}
		}else if(groundedPositionIndex == 2){
			if(Vector3.SqrMagnitude(lastKnownGroundedPosition1 - (myTransform.position - lastGoodGroundedTransform1.position)) > 8){
				return true;
			}
		}
		return false;
	}

	void ChangeLastKnownGroundedPosition(){
		RaycastHit hit;
		// Saves only when a layer 8 collider lies within 10 units below; otherwise nothing is
		// stored and the index does not flip.
		if(Physics.Raycast(myTransform.position + new Vector3(0,1f,0), new Vector3(0,-1,0), out hit, 10f)){ //Position to start ray casting with a little up at y
			if(hit.collider.gameObject.layer == 8){ //If we touch ground
				if(groundedPositionIndex == 1){
					lastGoodGroundedTransform1 = hit.transform;
					
					lastKnownGroundedPosition1 = myTransform.position - lastGoodGroundedTransform1.position; //Compute relative position
					
					groundedPositionIndex = 2;
				}else if(groundedPositionIndex == 2){
					lastGoodGroundedTransform2 = hit.transform;
					
					lastKnownGroundedPosition2 = myTransform.position - lastGoodGroundedTransform2.position; //Compute relative position
					
					groundedPositionIndex = 1;
				}

			}
		}
	}

	void OnCollisionEnter (Collision collision) {
		// Both Enter and Stay check this, so a crate already resting on the hazard still dies;
		// deadState == 0 stops it retriggering mid-death.
		if(collision.gameObject.layer == 12 && deadState == 0){ //damaging floor
			MakeItDead();
		}
	}
    void OnCollisionStay (Collision collision) {
		if(collision.gameObject.layer == 12 && deadState == 0){ //damaging floor
			MakeItDead();
		}
	}

	void MakeItDead(){
		//Had it been loaded from menu, and this achievement is not unlocked yet: UNLOCK
		if(InGame_Script.loadedFromMenu && !Ach_Script.achUnlocked[17]){
			Ach_Script.instance.UnlockAchievement(17);
		}

		deadY = myTransform.position.y;
		deadTime = 0;
		deadState = 10;
		// Kinematic so physics does not move the crate while it sinks and respawns.
		rigidbody.isKinematic = true;
		
		// Cleared only when the grow-back phase ends.
		Input_Script.someoneIsDead = true;
	}

	void DeathMode(){
		if(deadState == 10){ //Sink down while shrinking
			Vector3 moveVal = new Vector3(0, -2, 0);
			
			myTransform.position = myTransform.position + moveVal*Time.fixedDeltaTime;
			myTransform.localScale = Vector3.Lerp(myTransform.localScale, new Vector3(0.01f,0.01f,0.01f), Time.fixedDeltaTime*8);
			
			// Sinking at 2 units per second, the 0.5 drop takes about 0.25 s; the scale is then
			// forced to its minimum.
			if((deadY - myTransform.position.y) > 0.5f){ //If crate has moved away enough
				myTransform.localScale = new Vector3(0.01f,0.01f,0.01f);
				deadState = 20;
				deadTime = 0;
			}
		}else if(deadState == 20){ //The long pause
			deadTime += Time.fixedDeltaTime;
			
			if(deadTime > 0.4f){
				// Reads the slot groundedPositionIndex points to, which is the older of the two
				// saves, so a spot saved just before reaching the hazard is skipped.
				myTransform.position = GetLastGoodGroundedPosition() + new Vector3(0, 0, 0);
				deadTime = 0;
				deadState = 30;
			}
		}else if(deadState == 30){ // Grow back
			myTransform.localScale = Vector3.Lerp(myTransform.localScale, new Vector3(1f,1f,1f), Time.fixedDeltaTime*5);
			deadTime += Time.fixedDeltaTime;
			if(deadTime > 0.5f){
				myTransform.localScale = new Vector3(1f,1f,1f);
				rigidbody.isKinematic = false;
				rigidbody.WakeUp();
				
				Input_Script.someoneIsDead = false;
				
				deadState = 0;
			}
		}
		
	}

	Vector3 GetLastGoodGroundedPosition(){
		if(groundedPositionIndex == 1){
			return (lastGoodGroundedTransform1.position + lastKnownGroundedPosition1);
		}else{
			return (lastGoodGroundedTransform2.position + lastKnownGroundedPosition2);
		}
	}

	
	public void SetInitialVariablesForCameraZoomOut(){
		crateInitialPos = myTransform.position;
		
		//Clamp Crate position to stay within a part
		crateX = myTransform.position.x;
		// Keeps the crate at least 2 units inside the parent part horizontally, 1 above its bottom
		// and 3 below its top.
		crateX = Mathf.Clamp(crateX, myTransform.parent.position.x - Shuffle_Script.partWidth/2f + 2 , myTransform.parent.position.x + Shuffle_Script.partWidth/2f - 2);
		crateY = myTransform.position.y;
		crateY = Mathf.Clamp(crateY, myTransform.parent.position.y - Shuffle_Script.partHeight/2f + 1 , myTransform.parent.position.y + Shuffle_Script.partHeight/2f - 3);
	}

	/// <summary>
	/// lerpValue 0 gives the position saved by SetInitialVariablesForCameraZoomOut, 1 the clamped
	/// spot; z is left unchanged.
	/// </summary>
	public void MoveCrateWhenCameraZoomingOut(float lerpValue){
		myTransform.position = Vector3.Lerp(crateInitialPos, new Vector3(crateX, crateY, myTransform.position.z), lerpValue);
	}

}
