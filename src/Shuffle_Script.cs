using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The level's board ("Level_Parts_Group"): its children are the parts (the rooms), each partWidth
/// by partHeight, centred on its position. The board is columns by rows cells centred on this
/// object, and at least one cell is empty. Zoomed out, a tap on a room beside an empty cell slides
/// it there, with the objects it holds and a character standing in it. allowedMovement of a Part:
/// 0 left, 1 right, 2 up, 3 down; 1 where that next cell is on the board and empty.
/// </summary>
public class Shuffle_Script : MonoBehaviour {

	public static float partWidth = 20f;
	public static float partHeight = 14f;

	public float width = 20f;
	public float height = 14f;
	public int columns = 1;
	public int rows = 1;
	public float slideTime = 0.4f;

	private List<Part> partsList = new List<Part>();
	private bool sliding;
	private static int[] moveX = {-1, 1, 0, 0};
	private static int[] moveY = {0, 0, 1, -1};

	void Awake () {
		partWidth = width;
		partHeight = height;
	}

	void Start () {
		int i = 0;
		foreach(Transform t in transform){
			Part part = new Part();
			part.myTransform = t;
			part.myPartScript = t.GetComponent<Part_Script>();
			part.index = i++;
			part.blockX = CellX(t.position.x);
			part.blockY = CellY(t.position.y);
			partsList.Add(part);
		}
		SetAllowedMovements();
	}

	void Update () {
		if(sliding || InGame_Script.instance == null){
			return;
		}
		InGame_Script.instance.boyCurrentPart = PartAt(InGame_Script.instance.boyTransform.position);
		InGame_Script.instance.girlCurrentPart = PartAt(InGame_Script.instance.girlTransform.position);

		if(Camera_Script.cameraState == (int)Camera_Script.states.ZOOM_OUT && !InGame_Script.gamePaused && Input.GetMouseButtonDown(0)){
			Ray ray = GameObject.Find("Camera").camera.ScreenPointToRay(Input.mousePosition);
			if(ray.direction.z != 0f){
				Part part = PartAt(ray.origin + ray.direction*((transform.position.z - ray.origin.z)/ray.direction.z));
				for(int d = 0; part != null && d < 4; d++){
					if(part.allowedMovement[d] == 1){
						StartCoroutine(Slide(part, d));
						break;
					}
				}
			}
		}
	}

	int CellX(float x){
		return Mathf.RoundToInt((x - transform.position.x)/partWidth + (columns - 1)/2f);
	}

	int CellY(float y){
		return Mathf.RoundToInt((y - transform.position.y)/partHeight + (rows - 1)/2f);
	}

	Vector3 CellCentre(int x, int y){
		return transform.position + new Vector3((x - (columns - 1)/2f)*partWidth, (y - (rows - 1)/2f)*partHeight, 0f);
	}

	Part PartAt(int x, int y){
		foreach(Part part in partsList){
			if(part.blockX == x && part.blockY == y){
				return part;
			}
		}
		return null;
	}

	/// <summary>
	/// The room whose cell holds the point, or null where the cell is empty or off the board.
	/// </summary>
	Part PartAt(Vector3 point){
		return PartAt(CellX(point.x), CellY(point.y));
	}

	void SetAllowedMovements(){
		foreach(Part part in partsList){
			for(int d = 0; d < 4; d++){
				int x = part.blockX + moveX[d], y = part.blockY + moveY[d];
				part.allowedMovement[d] = (x >= 0 && x < columns && y >= 0 && y < rows && PartAt(x, y) == null) ? 1 : 0;
			}
		}
	}

	/// <summary>
	/// Moves the room one cell in the direction, eased, with a character standing in it.
	/// </summary>
	IEnumerator Slide(Part part, int direction){
		sliding = true;
		Sound_Manager_Script.instance.PlaySound(soundsList.shuffleStart);
		Vector3 from = part.myTransform.position;
		Vector3 to = CellCentre(part.blockX + moveX[direction], part.blockY + moveY[direction]);
		List<CharacterMovement_Script> riders = new List<CharacterMovement_Script>();
		if(InGame_Script.instance.boyCurrentPart == part){
			riders.Add(InGame_Script.instance.boyTransform.GetComponent<CharacterMovement_Script>());
		}
		if(InGame_Script.instance.girlCurrentPart == part){
			riders.Add(InGame_Script.instance.girlTransform.GetComponent<CharacterMovement_Script>());
		}
		float lerpValue = 0f;
		while(lerpValue < 1f){
			lerpValue = Mathf.Clamp01(lerpValue + Time.deltaTime/slideTime);
			Vector3 step = Vector3.Lerp(from, to, lerpValue*lerpValue*(3f - 2f*lerpValue)) - part.myTransform.position;
			part.myTransform.position += step;
			foreach(CharacterMovement_Script rider in riders){
				rider.transform.position += step;
				rider.SetColliderGlowShadow();
			}
			yield return null;
		}
		part.blockX += moveX[direction];
		part.blockY += moveY[direction];
		SetAllowedMovements();
		Sound_Manager_Script.instance.PlaySound(soundsList.shuffleEnd);
		sliding = false;
	}

	/// <summary>
	/// The part holding the point: on a board of equal parts, the one whose centre is nearest.
	/// </summary>
	public Transform ReturnTransfromContainingPoint(Vector3 point){
		Transform best = null;
		float bestDistance = float.MaxValue;
		foreach(Transform part in transform){
			float dx = (point.x - part.position.x)/partWidth;
			float dy = (point.y - part.position.y)/partHeight;
			if(dx*dx + dy*dy < bestDistance){
				bestDistance = dx*dx + dy*dy;
				best = part;
			}
		}
		return best;
	}

	/// <summary>
	/// Puts the bottom death collider under the part the current character is in.
	/// </summary>
	public void SetBottomDeathCollider(){
		Transform part = ReturnTransfromContainingPoint(InGame_Script.currentCharacter.position);
		GameObject.Find("Bottom_Death_Collider").transform.position = part.position - new Vector3(0f, partHeight/2f, 0f);
	}

	/// <summary>
	/// A zoomed-out view goes back in (the game is being paused).
	/// </summary>
	public void GoingZoomedIn(){
		GameObject.Find("Camera").GetComponent<Camera_Script>().ZoomIn();
	}
}
