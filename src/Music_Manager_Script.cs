/*
 * Keeps two music sources alive across scene loads and crossfades between them. ChangeMusic picks
 * track 1 or 2 and restarts it, and Update then calls ChangingMusic each frame to ramp the
 * volumes. Update also follows GameControler_Script.musicEnabled. MakeMusicLow lowers the second
 * source for a set time and then raises it back.
 */
using UnityEngine;

public class Music_Manager_Script : MonoBehaviour {	
	public static Music_Manager_Script instance;
	
	public AudioSource[] musicList;	
	/// <summary>
	/// Stored even when music is off, so StartAllMusic later resumes the right track.
	/// </summary>
	int currentMusic=1;
	int changeMusic;
	float lerpValue;
	bool musicStatus=true;
	float musicFadeStartTime=0;
	
	void Start () {
		DontDestroyOnLoad(gameObject);
		instance=this;
		musicList[0].volume=0.5f;
		musicList[1].volume=0;	
		musicList[0].Play();
		musicList[1].Stop();
	}
	
	// Update is called once per frame
	void Update () {		
		if(changeMusic!=0){
			ChangingMusic();
		}
		if(musicStatus!=GameControler_Script.musicEnabled){
			if(GameControler_Script.musicEnabled){
				StartAllMusic();
			}else{
				StopAllMusic();
			}
			musicStatus=GameControler_Script.musicEnabled;
		}
		// A positive musicFadeStartTime counts down while the second source sinks toward 0.15. It
		// is then set to -2, so for two seconds the source rises toward 0.5, and at 0 it rests.
		if(musicFadeStartTime>0){
			musicList[1].volume=Mathf.Lerp(musicList[1].volume, 0.15f, Time.deltaTime*4);
			musicFadeStartTime-=Time.deltaTime;
			if(musicFadeStartTime<=0){					
				musicFadeStartTime=-2;					
			}
		}
		if(musicFadeStartTime<0){				
			musicList[1].volume=Mathf.Lerp(musicList[1].volume, 0.5f, Time.deltaTime*4);
			musicFadeStartTime+=Time.deltaTime;				
			if(musicFadeStartTime>=0){
				musicFadeStartTime=0;					
			}
		}	
	}
	
	public void ChangeMusic(int musicNumber){
		currentMusic=musicNumber;		
		if(!GameControler_Script.musicEnabled)
			return;	
		changeMusic=musicNumber;
		lerpValue=0;
		if(changeMusic==1){
			musicList[0].Stop();			
			musicList[0].Play();
		}else if(changeMusic==2){		
			musicList[1].Stop();	
			musicList[1].Play();
		}
	}
	void ChangingMusic(){
		// lerpValue grows by 2 per second, so it passes 1 after about half a second. The volumes
		// move between 0 and 0.5.
		lerpValue+=Time.deltaTime*2;
		if(changeMusic==1){
			musicList[0].volume=lerpValue/2;					
			musicList[1].volume=0.5f-lerpValue/2;
			if(lerpValue>1){
				musicList[0].volume=0.5f;					
				musicList[1].volume=0;
				musicList[1].Stop();
				changeMusic=0;
			}
		}else if(changeMusic==2){
			musicList[0].volume=0.5f-lerpValue/2;					
			musicList[1].volume=lerpValue/2;
			if(lerpValue>1){
				musicList[0].volume=0;					
				musicList[1].volume=0.5f;
				musicList[0].Stop();
				changeMusic=0;
			}
		}
	}	
	public void StopAllMusic(){
		print("StopAllMusic");
		// Volumes are zeroed but the sources keep playing; a crossfade under way stops too.
		musicList[0].volume=0;				
		musicList[1].volume=0;				
		musicFadeStartTime=0;
		changeMusic=0;
	}
	public void StartAllMusic(){
		print("StartAllMusic");
		if(currentMusic==1){
			musicList[0].volume=0.5f;
			musicList[1].volume=0;
			musicList[0].Play();
		}else if(currentMusic==2){
			musicList[0].volume=0;
			musicList[1].volume=0.5f;
			musicList[1].Play();
		}		
		musicFadeStartTime=0;
	}
	public void MakeMusicLow(float secondsToLow){
		if(!GameControler_Script.musicEnabled)
			return;
		musicFadeStartTime=secondsToLow;		
	}
}
