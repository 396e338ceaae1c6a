using UnityEngine;

/// <summary>
/// Lives on "Sound_Manager" in every scene. sounds holds one AudioSource per soundsList value, in
/// that enum's order.
/// </summary>
public class Sound_Manager_Script : MonoBehaviour {

	public static Sound_Manager_Script instance;

	public AudioSource[] sounds;

	public float boyJumpPitch = 1.0f;
	public float girlJumpPitch = 1.25f;

	void Awake () {
		instance = this;
	}

	public void PlaySound(soundsList sound){
		if(GameControler_Script.soundEnabled){
			sounds[(int)sound].Play();
		}
	}

	/// <summary>
	/// 1 for the boy, 2 for the girl.
	/// </summary>
	public void SetJumpPitch(int character){
		sounds[(int)soundsList.jump].pitch = character == 1 ? boyJumpPitch : girlJumpPitch;
	}
}
