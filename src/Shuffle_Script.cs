using UnityEngine;

/// <summary>
/// The level's board ("Level_Parts_Group"): its children are the parts, each partWidth by
/// partHeight, centred on its position.
/// </summary>
public class Shuffle_Script : MonoBehaviour {

	public static float partWidth = 20f;
	public static float partHeight = 14f;

	public float width = 20f;
	public float height = 14f;

	void Awake () {
		partWidth = width;
		partHeight = height;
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
