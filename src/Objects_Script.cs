using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level's movable objects ("Objects_Group"): pausing freezes their rigidbodies and keeps
/// their velocities, unpausing gives them back.
/// </summary>
public class Objects_Script : MonoBehaviour {

	private Dictionary<Rigidbody, Vector3> savedVelocities = new Dictionary<Rigidbody, Vector3>();

	public void GamePausing(){
		savedVelocities.Clear();
		foreach(Transform t in transform){
			Rigidbody body = t.rigidbody;
			if(body && !body.isKinematic){
				savedVelocities[body] = body.velocity;
				body.velocity = Vector3.zero;
				body.isKinematic = true;
			}
		}
	}

	public void GameUnpausing(){
		foreach(KeyValuePair<Rigidbody, Vector3> saved in savedVelocities){
			if(saved.Key){
				saved.Key.isKinematic = false;
				saved.Key.velocity = saved.Value;
				saved.Key.WakeUp();
			}
		}
		savedVelocities.Clear();
	}
}
