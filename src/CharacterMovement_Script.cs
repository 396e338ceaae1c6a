using UnityEngine;

/// <summary>
/// The boy ("Boy") or the girl ("Girl"). The current character walks by the Horizontal axis or the
/// HUD left and right buttons and jumps with the HUD jump button when standing on ground (layer 8);
/// the other one stands. Touching a balloon rides it, a jump gets off. A damaging floor (layer 12)
/// kills the character, who comes back where it last stood in its room. Its collider, glow and
/// shadow objects follow it.
/// </summary>
public class CharacterMovement_Script : MonoBehaviour {

	public float walkSpeed = 5f;
	public float jumpSpeed = 9f;
	public float gravity = 25f;
	public float idle2After = 4f;

	public bool balloonRiding;
	public int deadState; //0 alive, 10 dead and waiting to come back
	public bool charSwitchComplete = true;
	public bool stopPhysics;

	private bool isBoy;
	private Animation anim;
	private Transform colliderTransform, glowTransform, shadowTransform;
	private Transform anchorTransform;
	private Balloon_Script ridingBalloon;
	private float velocityY;
	private float idleTime;
	private float deadTime;
	private Vector3 lastGroundedPosition; //relative to lastGroundTransform, so the way back moves with its room
	private Transform lastGroundTransform;

	void Start () {
		isBoy = name == "Boy";
		anim = transform.Find(isBoy ? "boy_anim" : "girl_anim").animation;
		colliderTransform = GameObject.Find(isBoy ? "Boy_Collider" : "Girl_Collider").transform;
		glowTransform = GameObject.Find(isBoy ? "Boy_Glow" : "Girl_Glow").transform;
		shadowTransform = GameObject.Find(isBoy ? "ShadowPlaneBoy" : "ShadowPlaneGirl").transform;
		lastGroundedPosition = transform.position;
		PlayAnimation("idle1");
	}

	void FixedUpdate () {
		if(stopPhysics || InGame_Script.gamePaused || InGame_Script.levelSuccess){
			return;
		}
		bool controlled = InGame_Script.currentCharacter == transform && (Camera_Script.cameraState == (int)Camera_Script.states.ZOOM_IN || Camera_Script.cameraState == (int)Camera_Script.states.ZOOM_OUT);
		if(deadState != 0){
			deadTime += Time.deltaTime;
			if(deadTime > 1f){
				transform.position = lastGroundTransform ? lastGroundTransform.position + lastGroundedPosition : lastGroundedPosition;
				velocityY = 0f;
				deadState = 0;
				Input_Script.someoneIsDead = false;
			}
			return;
		}
		if(balloonRiding){
			transform.position = anchorTransform.position;
			if(controlled && Input_Script.jumpButtonDown){
				StopRidingBalloon();
				velocityY = jumpSpeed;
			}
			SetColliderGlowShadow();
			return;
		}

		float move = 0f;
		if(controlled){
			move = Input.GetAxis("Horizontal");
			if(move == 0f){
				if(Input_Script.leftButtonDown) move = -1f;
				else if(Input_Script.rightButtonDown) move = 1f;
			}
		}

		RaycastHit hit = new RaycastHit();
		bool grounded = velocityY <= 0f && Physics.Raycast(new Ray(transform.position + new Vector3(0f, 0.5f, 0f), new Vector3(0f, -1f, 0f)), out hit, 0.6f, 1 << 8);
		if(grounded){
			velocityY = 0f;
			transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
			lastGroundTransform = hit.transform;
			lastGroundedPosition = transform.position - lastGroundTransform.position;
			if(controlled && Input_Script.jumpButtonDown){
				velocityY = jumpSpeed;
				Sound_Manager_Script.instance.PlaySound(soundsList.jump);
			}
		}else{
			velocityY -= gravity*Time.deltaTime;
		}
		transform.position += new Vector3(move*walkSpeed*Time.deltaTime, velocityY*Time.deltaTime, 0f);

		if(controlled){
			if(move != 0f){
				transform.rotation = Quaternion.Euler(0f, move > 0f ? 90f : 270f, 0f);
				idleTime = 0f;
				PlayAnimation("run");
			}else{
				idleTime += Time.deltaTime;
				PlayAnimation(idleTime > idle2After ? "idle2" : "idle1");
			}
		}
		SetColliderGlowShadow();
	}

	void PlayAnimation(string clip){
		if(!anim.IsPlaying(clip)){
			anim[clip].speed = 1f;
			anim.CrossFade(clip);
		}
	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == 12 && deadState == 0){
			deadState = 10;
			deadTime = 0f;
			Input_Script.someoneIsDead = true;
			return;
		}
		Balloon_Script balloon = other.GetComponent<Balloon_Script>();
		if(balloon && !balloonRiding){
			if(isBoy){
				balloon.RideBoy();
			}else{
				balloon.RideGirl();
			}
		}
	}

	/// <summary>
	/// Called by the balloon: hang from its anchor until getting off.
	/// </summary>
	public void StartRiding(Transform anchor){
		anchorTransform = anchor;
		ridingBalloon = anchor.parent.parent.parent.GetComponent<Balloon_Script>();
		balloonRiding = true;
		velocityY = 0f;
	}

	public void StopRidingBalloon(){
		if(!balloonRiding){
			return;
		}
		balloonRiding = false;
		if(ridingBalloon){
			if(isBoy){
				ridingBalloon.GetOffBoy();
			}else{
				ridingBalloon.GetOffGirl();
			}
		}
		ridingBalloon = null;
	}

	/// <summary>
	/// false freezes the playing animation (the character is left or the game pauses), true resumes it.
	/// </summary>
	public void ResetAnimationSpeeds(bool resume){
		if(anim.current != null){
			anim[anim.current].speed = resume ? 1f : 0f;
		}
	}

	public void SetColliderGlowShadow(){
		colliderTransform.position = transform.position;
		glowTransform.position = transform.position;
		shadowTransform.position = new Vector3(transform.position.x, transform.position.y, shadowTransform.position.z);
	}
}
