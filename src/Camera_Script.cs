using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level camera ("Camera"). cameraState: 10 zoomed in (playing, following the current
/// character), 20 zooming out, 30 zoomed out over the whole board, 40 zooming in. The HUD zoom
/// button toggles between them. While zoomed out the level's objects ride in the part that holds
/// them, clamped inside it.
/// </summary>
public class Camera_Script : MonoBehaviour {

	public enum states {ZOOM_IN = 10, ZOOMING_OUT = 20, ZOOM_OUT = 30, ZOOMING_IN = 40};

	public static int cameraState = (int)states.ZOOM_IN;
	/// <summary>
	/// 1 starts the next level zoomed out, zooming in; it is used once.
	/// </summary>
	public static int cameraInitialZoomFlag;

	public float fovZI = 40f;
	public float fovZO = 60f;
	public float camDistance = 30f;
	public float zoomSpeed = 2f;

	private Transform target;
	private float zoomLerp;
	private List<Transform> objectsInParts = new List<Transform>();

	void Start () {
		target = InGame_Script.currentCharacterCenter;
		if(cameraInitialZoomFlag == 1){
			cameraInitialZoomFlag = 0;
			zoomLerp = 1f;
			cameraState = (int)states.ZOOMING_IN;
		}else{
			zoomLerp = 0f;
			cameraState = (int)states.ZOOM_IN;
		}
		PlaceCamera(1f);
	}

	void Update () {
		if(!InGame_Script.gamePaused && !InGame_Script.levelSuccess){
			if(cameraState == (int)states.ZOOM_IN && Input_Script.zoomButtonDown){
				Ach_Script.numZoomOuts++;
				ObjectsIntoParts();
				cameraState = (int)states.ZOOMING_OUT;
			}else if(cameraState == (int)states.ZOOMING_OUT){
				zoomLerp = Mathf.Clamp01(zoomLerp + Time.deltaTime*zoomSpeed);
				MoveObjects(zoomLerp);
				if(zoomLerp >= 1f){
					cameraState = (int)states.ZOOM_OUT;
				}
			}else if(cameraState == (int)states.ZOOM_OUT && Input_Script.zoomButtonDown){
				cameraState = (int)states.ZOOMING_IN;
			}else if(cameraState == (int)states.ZOOMING_IN){
				zoomLerp = Mathf.Clamp01(zoomLerp - Time.deltaTime*zoomSpeed);
				if(zoomLerp <= 0f){
					ObjectsBackFromParts();
					cameraState = (int)states.ZOOM_IN;
				}
			}
		}
		PlaceCamera(Time.deltaTime*5f);
	}

	/// <summary>
	/// Re-aims at the current character after a switch.
	/// </summary>
	public void SetCamDistance(){
		target = InGame_Script.currentCharacterCenter;
	}

	/// <summary>
	/// From a zoomed-out view (or one on its way), zooms back in.
	/// </summary>
	public void ZoomIn(){
		if(cameraState == (int)states.ZOOMING_OUT || cameraState == (int)states.ZOOM_OUT){
			cameraState = (int)states.ZOOMING_IN;
		}
	}

	void PlaceCamera(float rate){
		if(target == null){
			target = InGame_Script.currentCharacterCenter;
		}
		if(target == null){
			return;
		}
		Vector3 followPosition = target.position - new Vector3(0f, 0f, camDistance);
		Transform board = GameObject.Find("Level_Parts_Group").transform;
		Vector3 boardPosition = board.position - new Vector3(0f, 0f, camDistance*2f);
		Vector3 wanted = Vector3.Lerp(followPosition, boardPosition, zoomLerp);
		transform.position = Vector3.Lerp(transform.position, wanted, rate);
		camera.fieldOfView = Mathf.Lerp(fovZI, fovZO, zoomLerp);
	}

	void ObjectsIntoParts(){
		Shuffle_Script shuffle = GameObject.Find("Level_Parts_Group").GetComponent<Shuffle_Script>();
		objectsInParts.Clear();
		foreach(Transform t in GameObject.Find("Objects_Group").transform){
			t.parent = shuffle.ReturnTransfromContainingPoint(t.position);
			objectsInParts.Add(t);
			if(t.GetComponent<Crate_Script>()){
				t.GetComponent<Crate_Script>().SetInitialVariablesForCameraZoomOut();
			}
			if(t.GetComponent<Balloon_Script>()){
				t.GetComponent<Balloon_Script>().SetInitialVariablesForCameraZoomOut();
			}
		}
	}

	void MoveObjects(float lerpValue){
		foreach(Transform t in objectsInParts){
			if(t == null) continue;
			if(t.GetComponent<Crate_Script>()){
				t.GetComponent<Crate_Script>().MoveCrateWhenCameraZoomingOut(lerpValue);
			}
			if(t.GetComponent<Balloon_Script>()){
				t.GetComponent<Balloon_Script>().MoveBalloonWhenCameraZoomingOut(lerpValue);
			}
		}
	}

	void ObjectsBackFromParts(){
		Transform objectsGroup = GameObject.Find("Objects_Group").transform;
		foreach(Transform t in objectsInParts){
			if(t == null) continue;
			t.parent = objectsGroup;
			if(t.GetComponent<Balloon_Script>()){
				t.GetComponent<Balloon_Script>().WakeUpRigidBody();
			}
		}
		objectsInParts.Clear();
	}
}
