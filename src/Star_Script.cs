using UnityEngine;

/// <summary>
/// A star in the level: the boy or the girl entering it collects it.
/// </summary>
public class Star_Script : MonoBehaviour {

	private bool collected;

	void OnTriggerEnter(Collider other){
		if(collected || !other.GetComponent<CharacterMovement_Script>()){
			return;
		}
		collected = true;
		InGame_Script.instance.StarCollected();
		Sound_Manager_Script.instance.PlaySound(soundsList.starCollection);
		enabled = false;
		Destroy(gameObject);
	}
}
