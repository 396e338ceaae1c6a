/*
 * Runs the in-game pause panel as a state machine stored in the static pauseStatus. State 5
 * arranges the HUD and buttons, 10 eases the panel in, 20 accepts taps, 25 and 30 ease it back
 * out, and then the game is unpaused and the state returns to 0. This class only ever sets the
 * state to 0, 10, 20, 25 or 30, so opening the menu means setting it to 5. A tap is found by
 * raycasting from the HUD camera and comparing the hit object's name with buttonTlist. The
 * button's index chooses resume, retry, exit, mute, shop or skip level. The static
 * disableAllButtonClicks freezes the whole Update while one of those actions is in progress.
 */
using UnityEngine; 
using System.Collections.Generic;

public class PauseMenu_Script : MonoBehaviour {
  public Transform[] buttonTlist;
  public Camera cam;
  ActiveButton activeButton;

  /// <summary>
  /// Static, so Start must reset it to 0; otherwise a value left from the previous level would
  /// carry over.
  /// </summary>
  public static int pauseStatus = 0;
  float Lerp_ISin_Val = 0f;
  float Lerp_Val = 0f;
  public static int maxNumRetriesBeforeDisplayingAd = 3;
  /// <summary>
  /// Set by retry, exit, shop and skip. While it is true, Update returns at once, which also stops
  /// any slide animation midway. Only Start clears it here.
  /// </summary>
  public static bool disableAllButtonClicks = false;
  /// <summary>
  /// Static and never reset in Start, so it keeps counting retries across level reloads. It goes
  /// back to 0 only when the retry interstitial is actually shown.
  /// </summary>
  public static int numRetriesBeforeDisplayingAd;

	void Start () {
    print("maxNumRetriesBeforeDisplayingAd : "+maxNumRetriesBeforeDisplayingAd);
    disableAllButtonClicks = false;
    
    cam = GameObject.Find("Level_Stage_Group/HUD_Camera").camera;

    pauseStatus = 0;
    activeButton = null;
    // Both calls use child transforms that must already exist. SetMuteButton reads buttonTlist[3],
    // so the list must have at least four entries.
    SetMuteButton();
    SetButtonsAccordingToAspectRatio();
    // The LevelNumber text holds an "@@" placeholder, which is replaced by "zone-level", for example
    // "2-7".
    transform.Find("LevelNumber/Visual").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[(int)menuKeys.LevelNumber].Replace("@@",(InGame_Script.currentZoneNumber + "-" + InGame_Script.currentLevelNumber));

    // The ad key uses the product of level and zone, the same key RetryCurrentLevel checks. For
    // example, zone 2 level 7 gives "Level_14_End". Category "A" skips ads entirely.
    if(GameControler_Script.categoryNumber != "A" && !Ads_Script.hasCachedInterstitial("Level_" +InGame_Script.currentLevelNumber*InGame_Script.currentZoneNumber+"_End")){
      Ads_Script.cacheInterstitial("Level_" +InGame_Script.currentLevelNumber*InGame_Script.currentZoneNumber+"_End");
    }

	}
	
	void Update () {
    if(disableAllButtonClicks) return;
    if(pauseStatus == 0) return;

    if(pauseStatus == 5)
    {
      Lerp_ISin_Val = 0;

      GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/HUD_Image_Group").transform.localPosition = new Vector3(-87f,85f,20f);
      GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/HUD_Stars_Group").transform.localPosition = new Vector3(-120f,85f,20f);

      SetPauseButtons();
      pauseStatus  = 10;

    } else if(pauseStatus == 10)
    {
      // The phase grows by 4 per second and the sine eases from 0 toward 1. The 1.54 cutoff sits
      // just under π/2 ≈ 1.571, reached after about 0.385 s. At that point the positions are
      // snapped to their exact end values, because the last eased step would otherwise stop short.
      Lerp_ISin_Val += Time.deltaTime*4f;
      Lerp_Val = Mathf.Sin(Lerp_ISin_Val);
      transform.localPosition = Vector3.Lerp(new Vector3(-400f,  0f, 20f), new Vector3(0f,0f,20f), Lerp_Val);
      GameObject.Find("HUD_Main_Group/HUD_Group/Pause_Group").transform.localPosition = Vector3.Lerp(new Vector3(0f, 85f, 50f), new Vector3(0f,130f,50f), Lerp_Val);
      GameObject.Find("HUD_Main_Group/HUD_Group/RightSide_HUD_Group/Refresh_Group").transform.localPosition = Vector3.Lerp(new Vector3(125f, 85f, 50f), new Vector3(125f,130f,50f), Lerp_Val);

      if(Lerp_ISin_Val > 1.54){
        transform.localPosition = new Vector3(0f,0f,20f);
        GameObject.Find("HUD_Main_Group/HUD_Group/Pause_Group").transform.localPosition = new Vector3(0f,130f,50f);        
        GameObject.Find("HUD_Main_Group/HUD_Group/RightSide_HUD_Group/Refresh_Group").transform.localPosition = new Vector3(125f,130f,50f);   

        pauseStatus = 20;
      }

    } else if(pauseStatus == 20)
    {

      // Only this settled state reads input, so taps during either slide are ignored.
      getButtonClicks();

    } else if(pauseStatus == 25)
    {
      Lerp_ISin_Val = 0;

      // These HUD groups go back to z 50, reversing the z 20 that state 5 set.
      GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/HUD_Image_Group").transform.localPosition = new Vector3(-87f,85f,50f);
      GameObject.Find("HUD_Main_Group/HUD_Group/LeftSide_HUD_Group/HUD_Stars_Group").transform.localPosition = new Vector3(-120f,85f,50f);

      pauseStatus  = 30;
    } else if(pauseStatus == 30)
    {
      Lerp_ISin_Val += Time.deltaTime*4f;
      Lerp_Val = Mathf.Sin(Lerp_ISin_Val);
      // Using 1 - Lerp_Val plays the same ease in reverse, from the shown positions back to the
      // hidden ones.
      transform.localPosition = Vector3.Lerp(new Vector3(-400f,0f,20f),new Vector3(0f,0f,20f), 1f-Lerp_Val);
      GameObject.Find("HUD_Main_Group/HUD_Group/Pause_Group").transform.localPosition = Vector3.Lerp(new Vector3(0f, 85f, 50f), new Vector3(0f,130f,50f), 1f-Lerp_Val);
      GameObject.Find("HUD_Main_Group/HUD_Group/RightSide_HUD_Group/Refresh_Group").transform.localPosition = Vector3.Lerp(new Vector3(125f, 85f, 50f), new Vector3(125f,130f,50f), 1f-Lerp_Val);

      if(Lerp_ISin_Val > 1.54){
        transform.localPosition = new Vector3(-400f,0f,20f);
        GameObject.Find("HUD_Main_Group/HUD_Group/Pause_Group").transform.localPosition = new Vector3(0f, 85f, 50f);
        GameObject.Find("HUD_Main_Group/HUD_Group/RightSide_HUD_Group/Refresh_Group").transform.localPosition = new Vector3(125f, 85f, 50f);
        // The game is unpaused only after the panel has fully slid out.
        InGame_Script.instance.MakeGameUnPause();
        pauseStatus = 0;
      }
    }
 	}

  /// <summary>
  /// A press picks the button under the pointer. The loop does not break, so if two names match,
  /// the later index wins. While the button is held it grows only while the pointer stays on it. A
  /// release fires the action only if the pointer is still on the same button, then restores its
  /// scale. Escape resumes the game directly.
  /// </summary>
  void getButtonClicks(){

 	  if (Input.GetKeyDown(KeyCode.Escape)) {
      print("Resume");
      pauseStatus = 25;
 	  }
    // Check inputs, Change Scales
    int i = 0;    
    if (Input.GetMouseButtonDown(0)) {
      activeButton = null;
      for (i = 0; i < buttonTlist.Length; i++) {
        if (buttonClicked(buttonTlist[i])) {
          activeButton = new ActiveButton(buttonTlist[i], buttonTlist[i].parent.localScale, 1, i);
        }
      }
    }
    if (activeButton != null) {
      if (buttonClicked(activeButton.buttonT)) {
        activeButton.growScale(3f);
      } else {
        activeButton.resetScale();
      }
    }

    // Button Tapped
    if (Input.GetMouseButtonUp(0)) {
      if (activeButton != null) {
        if (buttonClicked(activeButton.buttonT)) {
          Sound_Manager_Script.instance.PlaySound(soundsList.buttonClick);
          doButtonAction(activeButton.buttonIndex);
        }  
        activeButton.resetScale();
        activeButton = null;
      }
    }
  }

  /// <summary>
  /// The match is by name, not by reference, so any collider with the same name as the button
  /// counts. Only the first object the ray hits is checked.
  /// </summary>
  bool buttonClicked(Transform b) {
    RaycastHit hitInfo;
    if (Physics.Raycast (cam.ScreenPointToRay (Input.mousePosition), out hitInfo)) {
      if(hitInfo.transform.name == b.name){
        return true;
      }else{
        return false;
      }
    }else{
      return false;
    }
  }

  /// <summary>
  /// The index is the button's position in buttonTlist: 0 resume, 1 retry, 2 exit, 3 mute, 4 shop,
  /// 5 skip level.
  /// </summary>
  void doButtonAction(int index){
    Dictionary<string,string> parameters = new Dictionary<string, string>();
    if(index == 0){
      print("Resume");
      pauseStatus = 25;
    }else if(index == 1){
      print("Retry");

      // The logged level number depends on the zone. Zones 1 and 2 use level × zone, zone 3 uses
      // level × 4, and zone 4 uses level × 3. For example, zone 3 level 5 logs "20". Any other
      // zone logs no parameter.
      if(InGame_Script.currentZoneNumber == 1 || InGame_Script.currentZoneNumber == 2){
        parameters.Add("Level Number ",""+InGame_Script.currentLevelNumber*InGame_Script.currentZoneNumber);
      }else if(InGame_Script.currentZoneNumber == 3){
        parameters.Add("Level Number ",""+InGame_Script.currentLevelNumber*(InGame_Script.currentZoneNumber+1));
      }else if(InGame_Script.currentZoneNumber == 4){
        parameters.Add("Level Number ",""+InGame_Script.currentLevelNumber*(InGame_Script.currentZoneNumber-1));
      }
      AnalyticsManager.logEvent("Retry in Pause Menu Clicked",parameters);

      // Input is locked before the reload starts, so a second tap cannot trigger another action
      // during loading.
      disableAllButtonClicks = true;
      RetryCurrentLevel(); 
    }else if(index == 2){
      print("Exit");

      if(InGame_Script.currentZoneNumber == 1 || InGame_Script.currentZoneNumber == 2){
        parameters.Add("Level Number ",""+InGame_Script.currentLevelNumber*InGame_Script.currentZoneNumber);
      }else if(InGame_Script.currentZoneNumber == 3){
        parameters.Add("Level Number ",""+InGame_Script.currentLevelNumber*(InGame_Script.currentZoneNumber+1));
      }else if(InGame_Script.currentZoneNumber == 4){
        parameters.Add("Level Number ",""+InGame_Script.currentLevelNumber*(InGame_Script.currentZoneNumber-1));
      }
      AnalyticsManager.logEvent("Exit in Pause Menu Clicked",parameters);

      disableAllButtonClicks = true;
      // The menu target and selected zone are set before LoadMenu runs, so the level select screen
      // opens on the zone just played.
      MenuSelect_Script.screenToLoad = Screens.levelSelectScreen;
      LevelSelectScreen_Script.selectedZone = InGame_Script.currentZoneNumber;
      GameObject.Find("LoadingScreen").renderer.material.mainTexture = InGame_Script.instance.loadingTexture;
      StartCoroutine(GameControler_Script.instance.LoadMenu());
    }else if(index == 3){
      AnalyticsManager.logEvent("Mute in Pause Menu Clicked");
      // Mute treats sound and music as one switch. If either is on, both turn off; otherwise both
      // turn on. The icon is refreshed and the setting saved right after.
      if(GameControler_Script.soundEnabled || GameControler_Script.musicEnabled){
        GameControler_Script.soundEnabled = false;
        GameControler_Script.musicEnabled = false;
      }else{
        GameControler_Script.soundEnabled = true;
        GameControler_Script.musicEnabled = true;
      }
      SetMuteButton();
      GameControler_Script.instance.SaveData();
    }else if(index == 4){
      AnalyticsManager.logEvent("Shop in Pause Menu Clicked");
      // The shop is parented under HUD_Main_Group at z -120. Both this menu and MenuSelect stay
      // locked until something clears their flags.
      Transform shopT = ((GameObject)Instantiate(GameObject.Find("Main_Controller").GetComponent<InGame_Script>().shopPrefab)).transform;
        
        shopT.parent = GameObject.Find("HUD_Main_Group").transform;
        shopT.localPosition = new Vector3(0f,0f,-120f);

      MenuSelect_Script.disableAllClicks = true;
      disableAllButtonClicks = true;
    }else if(index == 5){
      print("Skip Level");

      if(InGame_Script.currentZoneNumber == 1 || InGame_Script.currentZoneNumber == 2){
        parameters.Add("Level Number ",""+InGame_Script.currentLevelNumber*InGame_Script.currentZoneNumber);
      }else if(InGame_Script.currentZoneNumber == 3){
        parameters.Add("Level Number ",""+InGame_Script.currentLevelNumber*(InGame_Script.currentZoneNumber+1));
      }else if(InGame_Script.currentZoneNumber == 4){
        parameters.Add("Level Number ",""+InGame_Script.currentLevelNumber*(InGame_Script.currentZoneNumber-1));
      }
      AnalyticsManager.logEvent("Skip Level in Pause Menu",parameters);

      // The level and zone are stored on WatchVideoAd_Script before its popup is created, so that
      // popup knows which level to unlock.
      WatchVideoAd_Script.levelToUnlock = InGame_Script.currentLevelNumber;
      WatchVideoAd_Script.zoneToUnlock = InGame_Script.currentZoneNumber;

      Transform skipVideoT = ((GameObject)Instantiate(GameObject.Find("Main_Controller").GetComponent<InGame_Script>().watchVideoAdPrefab)).transform;      
        skipVideoT.parent = GameObject.Find("HUD_Main_Group").transform;
        skipVideoT.localPosition = new Vector3(0f,0f,-120f);

      MenuSelect_Script.disableAllClicks = true;
      disableAllButtonClicks = true;
    }
  }

  void SetMuteButton(){
    // The "on" icon shows whenever either sound or music is enabled, which matches the toggle rule
    // in doButtonAction.
    if(GameControler_Script.soundEnabled || GameControler_Script.musicEnabled){
      buttonTlist[3].parent.Find("VisualOff").renderer.enabled = false;
      buttonTlist[3].parent.Find("VisualOn").renderer.enabled = true;
    }else{
      buttonTlist[3].parent.Find("VisualOff").renderer.enabled = true;
      buttonTlist[3].parent.Find("VisualOn").renderer.enabled = false;
    }
  }

  /// <summary>
  /// Mute and Shop move left, and Exit and LevelNumber move right, by aspectFactor × 80. For
  /// example, a factor of 0.5 shifts each one 40 units. The shift is relative to the current
  /// position, so calling this a second time would move them again.
  /// </summary>
  void SetButtonsAccordingToAspectRatio(){
    Transform t;
    t = transform.Find("Mute").transform;
    t.localPosition = new Vector3(t.localPosition.x - InGame_Script.aspectFactor*80f,t.localPosition.y,t.localPosition.z);
    t = transform.Find("Exit").transform;
    t.localPosition = new Vector3(t.localPosition.x + InGame_Script.aspectFactor*80f,t.localPosition.y,t.localPosition.z);
    t = transform.Find("Shop").transform;
    t.localPosition = new Vector3(t.localPosition.x - InGame_Script.aspectFactor*80f,t.localPosition.y,t.localPosition.z);
    t = transform.Find("LevelNumber").transform;
    t.localPosition = new Vector3(t.localPosition.x + InGame_Script.aspectFactor*80f,t.localPosition.y,t.localPosition.z);
  }

   void SetPauseButtons(){
    bool showSkipButton = false;
    // Skip appears only when the level was loaded from the menu, the level number differs from
    // numberOfLevelsZone1 (checked for every zone), it is not zone 1 level 1, and the zone's entry
    // at currentLevelNumber is still locked.
    if(InGame_Script.loadedFromMenu && InGame_Script.currentLevelNumber != GameControler_Script.numberOfLevelsZone1){
      if(InGame_Script.currentLevelNumber != 1 || InGame_Script.currentZoneNumber != 1){
        if(InGame_Script.currentZoneNumber== 1 && !GameControler_Script.levelsZone1[InGame_Script.currentLevelNumber].unlockedFlag){showSkipButton = true;}
        if(InGame_Script.currentZoneNumber== 2 && !GameControler_Script.levelsZone2[InGame_Script.currentLevelNumber].unlockedFlag){showSkipButton = true;}
        if(InGame_Script.currentZoneNumber== 3 && !GameControler_Script.levelsZone3[InGame_Script.currentLevelNumber].unlockedFlag){showSkipButton = true;}
        if(InGame_Script.currentZoneNumber== 4 && !GameControler_Script.levelsZoneHard1[InGame_Script.currentLevelNumber].unlockedFlag){showSkipButton = true;}  
      }
    }

    // Outside the editor, the button is also hidden when no video is available for the unlock
    // zone.
    if(showSkipButton && !Application.isEditor && !Ads_Script.IsVideoAvailable(GameControler_Script.adColonyUnlockZoneID)){
      showSkipButton = false;
    }

    // Without Skip, the button is parked at y 1000, off the panel, and a wider Resume is centred
    // above Retry. With Skip, Resume and Retry sit side by side below it.
    if(!showSkipButton){
      transform.Find("Resume").localPosition = new Vector3(0f,20f,-5f);
      transform.Find("Resume").localScale = new Vector3(24f,12f,10f);
      transform.Find("Retry").localPosition = new Vector3(0f,-35f,-5f);
      transform.Find("SkipLevel").localPosition = new Vector3(0f,1000f,-5f);
    }else{
      transform.Find("Resume").localPosition = new Vector3(-45f,-35f,-5f);
      transform.Find("Resume").localScale = new Vector3(22f,12f,10f);
      transform.Find("Retry").localPosition = new Vector3(45f,-35f,-5f);
      transform.Find("SkipLevel").localPosition = new Vector3(0f,20f,-5f);
    }
  }

  public void RetryCurrentLevel(){
    if(GameControler_Script.categoryNumber != "A"){
      // With the maximum at 3, the third retry shows the ad if it is cached and resets the count.
      // If the ad is not cached, the count keeps rising and the ad shows on the first later retry
      // where it is. The level reloads either way.
      numRetriesBeforeDisplayingAd ++;
      if(numRetriesBeforeDisplayingAd >= maxNumRetriesBeforeDisplayingAd && Ads_Script.hasCachedInterstitial("Level_" +InGame_Script.currentLevelNumber*InGame_Script.currentZoneNumber+"_End")){
        numRetriesBeforeDisplayingAd = 0;           
         Ads_Script.showInterstitial("Level_" +InGame_Script.currentLevelNumber*InGame_Script.currentZoneNumber+"_End");
      }
    }
    StartCoroutine(GameControler_Script.instance.LoadLevel(Application.loadedLevel));  
  }
}
