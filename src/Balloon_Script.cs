/*
 * Drives a rideable balloon whose rigidbody is pushed up, weighed down by riders and steered
 * sideways each physics step, only while the camera is zoomed in and the game is unpaused.
 * RideBoy/RideGirl and GetOffBoy/GetOffGirl set the riding flags that shape the collider, the
 * weight and who may steer. An unridden balloon pops after about 5 seconds. For a camera zoom-out,
 * call SetInitialVariablesForCameraZoomOut first, then MoveBalloonWhenCameraZoomingOut each frame,
 * then WakeUpRigidBody.
 */
using UnityEngine;

public class Balloon_Script : MonoBehaviour {

	private CapsuleCollider myCollider;
	private Vector3 finalForceApplied;
	/// <summary>
	/// Seconds since each character last got off; starting at 1000 lets either ride at once, since
	/// mounting needs more than 0.5.
	/// </summary>
	private float boyOffTime = 1000;
	private float girlOffTime = 1000;
	private bool girlRiding;
	private bool boyRiding;
	private float upForce = 4.0f;
	private float charForce = -1.0f;
	private float sideForce = 6.0f;
	private Transform boyTransform;
	private Transform girlTransform;
	private Transform visualTransform, stringTransform;
	private float swayTime;
	private float swayLength = 10;
	private float swaySpeed = 3;
	/// <summary>
	/// Unridden seconds; SetColliders zeroes it every step while anyone rides, and FixedUpdate pops
	/// the balloon once it passes 5.
	/// </summary>
	private float balloonDestroyTime = 0;
	public GameObject particles;
	[HideInInspector]
	public int textureNumber;

	//savedVariables
	private Vector3 balloonInitialPos;
	private float balloonX;
	private float balloonY;

	private Transform myTransform;
	private Vector3 savedVelocity;

	// Use this for initialization
	void Start () {
		myTransform = transform;
		myCollider = GetComponent<CapsuleCollider>();
		visualTransform = transform.Find("visual_group");
		stringTransform = visualTransform.Find("String");
		boyTransform = GameObject.Find("Boy").transform;
		girlTransform = GameObject.Find("Girl").transform;
	}
	
	// Update is called once per frame
	void Update () {

		if(InGame_Script.gamePaused || Camera_Script.cameraState != (int) Camera_Script.states.ZOOM_IN)
			return;

		VisualAnimation();
	}

	void FixedUpdate () {

		if(InGame_Script.gamePaused || Camera_Script.cameraState != (int) Camera_Script.states.ZOOM_IN)
			return;

		balloonDestroyTime += Time.deltaTime;

		if(balloonDestroyTime > 5){
			DestroyBalloon();
			return;
		}
			

		girlOffTime += Time.fixedDeltaTime;
		boyOffTime += Time.fixedDeltaTime;

		// Runs after the timeout check, so a ridden balloon's timer is reset each step and never
		// reaches 5.
		SetColliders();

		float moveDirection = 0;

		// Only a rider who is the selected character steers; the keyboard axis wins, and on-screen
		// buttons give a full -1 or 1 only when the axis reads 0.
		if(CheckForControl()){
				moveDirection = Input.GetAxis("Horizontal");

				if(moveDirection == 0){
					if(Input_Script.leftButtonDown)
						moveDirection = -1;
					else if(Input_Script.rightButtonDown)
						moveDirection = 1;
				}

		}
				

		// One rider adds -1 and two add -6, so with upForce 4 the net vertical force is 4 empty, 3
		// with one rider and -2 with both, making the pair sink.
		this.charForce = 0;
		if(boyRiding){
			if(girlRiding){
				this.charForce = -6.0f;
			}
			else
				this.charForce = -1.0f;
		}
		else if(girlRiding){
			this.charForce = -1.0f; 
		}

		Vector3 upForce = new Vector3(0, this.upForce, 0);
		Vector3 charForce = new Vector3(0, this.charForce, 0);
		Vector3 sideForce = new Vector3(moveDirection * this.sideForce, 0, 0);

		finalForceApplied = upForce + charForce + sideForce;

		rigidbody.AddForce(finalForceApplied);
		VisualAnimation();
	}

	/// <summary>
	/// Tilts the body by swayLength·sin(swayTime) degrees and gives the child string the opposite
	/// angle, so the string keeps the root's orientation. Speed eases toward 1.5 and the amplitude
	/// drops 1 per second while above 5, so a fresh ride's 15-degree swing settles.
	/// </summary>
	void VisualAnimation () {
		float rotZ = swayLength * Mathf.Sin(swayTime);
		visualTransform.localEulerAngles = new Vector3(0,0,rotZ);
		stringTransform.localEulerAngles = new Vector3(0,0,-rotZ);
		
		swayTime += Time.deltaTime * swaySpeed;
		swaySpeed = Mathf.Lerp(swaySpeed, 1.5f, Time.deltaTime * 0.9f);
		if(swayLength > 5){
			swayLength -= Time.deltaTime * 1f;}
	}

	public void RideBoy(){
		if(boyOffTime > 0.5f && boyRiding == false){
			boyRiding = true;
			boyTransform.GetComponent<CharacterMovement_Script>().StartRiding(transform.Find("visual_group/String/anchor_point"));
			swaySpeed = 4;
			swayLength = 15;
		}
	}

	public void RideGirl(){
		if(girlOffTime > 0.5f && girlRiding == false){
			girlRiding = true;
			girlTransform.GetComponent<CharacterMovement_Script>().StartRiding(transform.Find("visual_group/String/anchor_point"));
			swaySpeed = 4;
			swayLength = 15;
		}
	}

	public void GetOffBoy(){
		boyOffTime = 0;
		boyRiding = false;
	}

	public void GetOffGirl(){
		girlOffTime = 0;
		girlRiding = false;
	}

	public void DestroyBalloon(){

		if(boyRiding)
			boyTransform.GetComponent<CharacterMovement_Script>().StopRidingBalloon();

		if(girlRiding)
			girlTransform.GetComponent<CharacterMovement_Script>().StopRidingBalloon();

		GameObject _particles = (GameObject) Instantiate(particles, transform.position, Quaternion.identity);
		// Tinting after scheduling destroy is fine; the particles live for 2 s. BLUE gets no
		// tint.
		Destroy(_particles, 2.0f);

		if(textureNumber == (int) Balloon_Stand_Script.balloonTextue.RED)
			_particles.transform.Find("balloonParticles").renderer.material.SetColor("_Color", new Color(1.0f, 0.25f, 0.25f, 1));
		else if(textureNumber == (int) Balloon_Stand_Script.balloonTextue.GREEN)
			_particles.transform.Find("balloonParticles").renderer.material.SetColor("_Color", new Color(0.69f,0.87f,0.2f,1));
		else if(textureNumber == (int) Balloon_Stand_Script.balloonTextue.ORANGE)
			_particles.transform.Find("balloonParticles").renderer.material.SetColor("_Color", new Color(0.94f, 0.58f, 0.0f, 1));
		
		// Disabling stops further updates before Destroy takes effect at the end of the frame.
		this.enabled = false;
		Destroy(this.gameObject);
	}

	void SetColliders () {

		if(boyRiding || girlRiding){
			// Ridden, the capsule spans y -2.65 to 2.35 to take in the hanging rider; unridden it
			// spans 0 to 2.3.
			myCollider.center = new Vector3(0,-0.15f,0);
			myCollider.height = 5f;
			balloonDestroyTime = 0;
		}
		else{
			myCollider.center = new Vector3(0,1.15f,0);
			myCollider.height = 2.3f;
		}
	}

	bool CheckForControl () {
		if(boyRiding && InGame_Script.currentCharacter == boyTransform)
			return true;

		if(girlRiding && InGame_Script.currentCharacter == girlTransform)
			return true;

		return false;
	}

	public void SetInitialVariablesForCameraZoomOut () {
		balloonInitialPos = myTransform.position;
		
		balloonX = myTransform.position.x;
		// The target stays inside the parent part, with margins of 1.5 at each side, 3 at the
		// bottom and 3.5 at the top; for example, parent x 0 and partWidth 20 clamp x to [-8.5,
		// 8.5].
		balloonX = Mathf.Clamp (balloonX, myTransform.parent.position.x - Shuffle_Script.partWidth/2 + 1.5f, myTransform.parent.position.x + Shuffle_Script.partWidth/2 - 1.5f);
		
		balloonY = myTransform.position.y;
		balloonY = Mathf.Clamp (balloonY, myTransform.parent.position.y - Shuffle_Script.partHeight/2 + 3f, myTransform.parent.position.y + Shuffle_Script.partHeight/2 - 3.5f);
		
		// Velocity is saved and the body made kinematic so physics does not fight the scripted
		// lerp; WakeUpRigidBody restores both.
		savedVelocity = rigidbody.velocity;
		rigidbody.velocity = Vector3.zero;
		rigidbody.isKinematic = true;
		
	}

	public void MoveBalloonWhenCameraZoomingOut (float lerpValue) {
		myTransform.position = Vector3.Lerp(balloonInitialPos,new Vector3(balloonX,balloonY,myTransform.position.z),lerpValue);
	}

	public void WakeUpRigidBody () {
		rigidbody.isKinematic = false;
		rigidbody.velocity = savedVelocity;
		rigidbody.WakeUp();
	}


}
