/*
 * Shows a remove-ads popup with Back and Yes buttons, and it works in both the menu scene and a
 * level scene. Each frame it handles taps, wobbles the button visuals, and closes on Escape. Yes
 * hides the popup and any remove-ads entry points off-screen, shows the "Remove_Ads" interstitial,
 * then destroys the popup. Every close restores clicks on the shop if it is open, or on the main
 * menu otherwise.
 */
using UnityEngine; 

public class RemoveAds_Script : MonoBehaviour {
  public Transform[] buttonTlist;
  public Camera cam;
  ActiveButton activeButton;

  public static int levelToUnlock = 1;
  public static int zoneToUnlock = 1;
  Transform[] allButtonVTlist;

	void Start () {
    int i = 0;
    
    // The camera is chosen from whichever scene group exists. If neither group is found, the
    // inspector value is kept.
    if(GameObject.Find("MenuGroup")){
      cam = GameObject.Find("Main Camera").camera;
    }else if(GameObject.Find("Level_Stage_Group")){
      cam = GameObject.Find ("Level_Stage_Group/HUD_Camera").camera;
    }

    
    activeButton = null;
    SetButtonsAccordingToAspectRatio();
    
    // The visual groups are cached once here, so ButtonDance does not search the hierarchy every
    // frame.
    allButtonVTlist = new Transform[buttonTlist.Length];
    for(i =0;i<buttonTlist.Length;i++){
      allButtonVTlist[i] = buttonTlist[i].parent.Find("Visual_Group");
    }
    Localization_Script.instance.ChangeRemoveAdsScreenText(transform);
  }
	
	void Update () {
    getButtonClicks();
    ButtonDance();
    if(Input.GetKeyDown(KeyCode.Escape)){
      print("Cancel in Remove Ads Menu");
      AnalyticsManager.logEvent("Cancel in Remove Ads Menu");
      DestroyPopup(true);
    }
	}

  void getButtonClicks(){
    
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
        activeButton.growScale(0f);
      } else {
        activeButton.resetScale();
      }
    }

    // Button Tapped
    if (Input.GetMouseButtonUp(0)) {
      if (activeButton != null) {
        if (buttonClicked(activeButton.buttonT)) {
          if(GameControler_Script.instance){
            GameControler_Script.instance.PlayTapSound();
          }
          // Every ActiveButton here is created with type 1, so any confirmed tap runs its action.
          if(activeButton.buttonType == 1){
            doButtonAction(activeButton.buttonIndex);
          }
        }  
        activeButton.resetScale();
        activeButton = null;
      }
    }
  }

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

  void doButtonAction(int index){
    if(index == 0){ // Back
      print("Cancel in Remove Ads Menu");
      AnalyticsManager.logEvent("Cancel in Remove Ads Menu");
      DestroyPopup(true);
    }else if(index == 1){ // Yes
      if(GameObject.Find("ShopRemoveAds")){
        print("Yes in Remove Ads Menu from Shop");
        AnalyticsManager.logEvent("Yes in Remove Ads Menu from Shop");
      }else{
        print("Yes in Remove Ads Menu from Main Menu");
        AnalyticsManager.logEvent("Yes in Remove Ads Menu from Main Menu");
      }
      // The popup and entry points are moved far off-screen before the ad is shown, so none of
      // them remain visible behind it.
      transform.localPosition = new Vector3(1000f,1000f,1000f);
      if(GameObject.Find("MainRemoveAds")){
        GameObject.Find("MainRemoveAds").transform.localPosition = new Vector3(1000f,1000f,40f);
      }
      if(GameObject.Find("ShopRemoveAds")){
        GameObject.Find("ShopRemoveAds").transform.localPosition = new Vector3(1000f,1000f,10f);
      }
      Ads_Script.showInterstitial("Remove_Ads");
      DestroyPopup(true);
    }
  }

  void SetButtonsAccordingToAspectRatio(){
  }

  void ButtonDance(){
    float valX,valY;
    // Each button samples the noise at its own phase offset. With two buttons the step is 1/3, so
    // button 1 runs a third of a unit ahead. The values span about ±0.2, which gives position
    // offsets of about ±0.1, tilts of about ±10° and scales between about 0.9 and 1.1.
    float stepPerButton = 1f/(allButtonVTlist.Length+1f);
    for(int i = 0;i<allButtonVTlist.Length;i++){
      valX = (Mathf.PerlinNoise(Time.time*0.7f + stepPerButton*i,0f)- 0.5f)*0.4f;
      valY = (Mathf.PerlinNoise(0f,Time.time*0.7f + stepPerButton*i) - 0.5f)*0.4f;
      allButtonVTlist[i].localPosition = new Vector3(valX*0.5f,valY*0.5f,0f);
      allButtonVTlist[i].localEulerAngles = new Vector3(0f,0f,valX*50f);
      allButtonVTlist[i].localScale = new Vector3(valX/2f+1f,valY/2f+1f,1f);
    }
  }

  /// <summary>
  /// With true the popup is destroyed; with false it is only parked off-screen. Either way, Shop
  /// clicks are re-enabled, and an open shop is told to restore its remove-ads group; otherwise
  /// menu clicks are re-enabled.
  /// </summary>
  void DestroyPopup(bool shouldDestroy){
    if(shouldDestroy == true){      
      enabled = false;
      Destroy(gameObject);
    }else{
      transform.localPosition = new Vector3(1000f,1000f,1000f);
    }
    Shop_Script.disableAllClicks = false;
    if(GameObject.Find("ShopScreen(Clone)")){
      GameObject.Find("ShopScreen(Clone)").GetComponent<Shop_Script>().ShopBackAfterRemoveAdsGroup();
    }else{
      MenuSelect_Script.disableAllClicks = false;
    }
  }
}
