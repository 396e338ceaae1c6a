using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the zone preview videos full screen and tells the zone select screen how each one ended.
/// The device's player pauses the game while the movie plays; the game runs on two frames later.
/// </summary>
public class CombinedVideoPlayer_Script {

	public static CombinedVideoPlayer_Script instance = new CombinedVideoPlayer_Script();

	bool playing;

	public void InitVideo(){
		playing = false;
	}

	public void PlayVideo(string videoName){
		playing = true;
		Handheld.PlayFullScreenMovie(videoName + ".mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
		ZoneSelect().StartCoroutine(WaitForMovieEnd());
	}

	IEnumerator WaitForMovieEnd(){
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		if(playing){
			playing = false;
			ZoneSelect().VideoPlayBackCompletedNormally();
		}
	}

	public void skipVideo(){
		playing = false;
		ZoneSelect().SendMessage("VideoPlaybackEndedBySkipButton", null);
	}

	ZoneSelectScreen_Script ZoneSelect(){
		return GameObject.Find("MenuGroup/ZoneSelectScreen").GetComponent<ZoneSelectScreen_Script>();
	}
}
