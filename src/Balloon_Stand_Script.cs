/*
 * Spawns a balloon above the stand when the boy or girl, not already riding, enters its trigger.
 * The spawn happens at once unless someone is dead or an existing balloon overlaps the stand;
 * otherwise a coroutine retries each frame until the way is clear or the character leaves, which
 * clears its waiting flag. Balloons take textures from the list in turn.
 */
using UnityEngine;
using System.Collections;

public class Balloon_Stand_Script : MonoBehaviour {
	public GameObject balloonPrefab;
	bool waitingForBalloonGenerationBoy;
	bool waitingForBalloonGenerationGirl;

	public Texture[] balloonTextures;
	/// <summary>
	/// Static, so all stands share one texture rotation; Start resets it to RED.
	/// </summary>
	public static int balloonNumber = 0;

	public enum balloonTextue {RED, BLUE, GREEN, ORANGE};

	// Use this for initialization
	void Start () {
		balloonNumber = (int) balloonTextue.RED;
	}

	void  OnTriggerEnter ( Collider other  ){
		if(Camera_Script.cameraState != (int) Camera_Script.states.ZOOM_IN  || InGame_Script.levelSuccess)
			return;

		if (other.name == "Girl" )
		{
			if(GameObject.Find("Girl").GetComponent<CharacterMovement_Script>().balloonRiding == false){

				if(Input_Script.someoneIsDead == false && CheckForNearbyBalloon() == false){
					GenerateBalloon();
				} else {
					waitingForBalloonGenerationGirl = true;
					StartCoroutine(WaitBeforeGeneratingBalloon());
				}
			}
		}
		else if (other.name == "Boy")
		{
			if(GameObject.Find("Boy").GetComponent<CharacterMovement_Script>().balloonRiding == false){
				
				if(Input_Script.someoneIsDead == false && CheckForNearbyBalloon() == false){
					GenerateBalloon();
				} else {
					waitingForBalloonGenerationBoy = true;
					StartCoroutine(WaitBeforeGeneratingBalloon());
				}
			}
		}
	}

	/// <summary>
	/// Clearing the flag ends a waiting coroutine without a spawn, since it loops and spawns only
	/// while a flag is set.
	/// </summary>
	void OnTriggerExit (Collider other) {
		if(other.name == "Girl")
			waitingForBalloonGenerationGirl = false;
		if(other.name == "Boy")
			waitingForBalloonGenerationBoy = false;
	}

	void GenerateBalloon () {
		GameObject _balloon = (GameObject) Instantiate(balloonPrefab, transform.position + new Vector3(0,2.7f,0), Quaternion.identity);
		_balloon.transform.parent = GameObject.Find("Objects_Group").transform;

		_balloon.transform.Find("visual_group/visual").renderer.material.mainTexture = balloonTextures[balloonNumber];
		_balloon.GetComponent<Balloon_Script>().textureNumber = balloonNumber;
		// With 4 textures the index runs 0, 1, 2, 3, 0; the balloon also keeps its number so its
		// pop particles can be tinted.
		balloonNumber ++;

		if(balloonNumber >= balloonTextures.Length)
			balloonNumber  = 0;
	}

	bool CheckForNearbyBalloon () {

		GameObject[] nearbyBalloons = GameObject.FindGameObjectsWithTag("balloons");

		if(nearbyBalloons.Length == 0) {
			return false;
		}
			

		int i = 0;
		CapsuleCollider tempCapsule;
		Bounds[] balBnds = new Bounds[nearbyBalloons.Length];

		for ( i = 0; i < nearbyBalloons.Length; i++){
			tempCapsule = nearbyBalloons[i].GetComponent<CapsuleCollider>();
			// Each balloon gets a box at its collider centre that is radius wide and deep and 5.5
			// taller than the capsule (7.8 for an unridden 2.3 capsule), and the stand's own
			// collider bounds are tested against it.
			balBnds[i] = new Bounds(tempCapsule.center + nearbyBalloons[i].transform.position, new Vector3(tempCapsule.radius, tempCapsule.height + 5.5f, tempCapsule.radius));
		}

		bool intersects = false;

		for(i = 0; i < nearbyBalloons.Length; i++){
			if(collider.bounds.Intersects(balBnds[i])){
				intersects = true;
				break;
			}

		}
		
		return intersects;
	}

	IEnumerator WaitBeforeGeneratingBalloon () {

		while(Input_Script.someoneIsDead || CheckForNearbyBalloon()){

			if(waitingForBalloonGenerationBoy || waitingForBalloonGenerationGirl)
				yield return null;
			else
				break;

		}
		if(waitingForBalloonGenerationBoy || waitingForBalloonGenerationGirl)
			GenerateBalloon();
	}
}
