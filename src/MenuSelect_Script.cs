/*
 * Sets up the menu scene when it starts and then moves between its screens. Start parks the
 * highlighter, shows the language picker on a first launch, caches and may show ads, unlocks zones
 * by star total, saves, and works out aspect values that other scripts read. It then calls
 * changeScreen with the static screenToLoad, so reloading the scene returns to the screen shown
 * last. Static flags such as disableAllClicks are shared with popups like the settings screen,
 * which clear it when they close. A redeemed offer waits in StartBatch until clicks are allowed on
 * a menu screen, and only then does SetBatchOffer apply it.
 */
using UnityEngine;
using System.Collections;

public class MenuSelect_Script : MonoBehaviour {
	
	/// <summary>
	/// Stays true only until the first Start finishes, so Start skips the music change on the first
	/// menu load.
	/// </summary>
	static public bool firstTimeMenuLoad=true;
	/// <summary>
	/// Offset of the screen's aspect from 1.5. For example, 1920x1080 gives about 1.778, so
	/// aspectFactor is about -0.278.
	/// </summary>
	static public float aspectFactor;
	static public float aspectRatio=1.5f;
	public GameObject[] menuList;
	/// <summary>
	/// Static, so it outlives scene loads. Its int value indexes menuList and sets the 200-unit
	/// vertical offset in changeScreen.
	/// </summary>
	static public Screens screenToLoad;
	public GameObject whiteAlphaFlash;
	static public bool disableAllClicks;
	public GameObject shopPrefab,watchVideoAdPrefab;
	static public bool showAd;
	public GameObject settingsScreen;
	bool[] menusEnabledList;
	public GameObject languageSelectPrefab;
	public GameObject highlighter;
	public GameObject batchOfferPrefab;
	static public Transform highlighterTransform;
	/// <summary>
	/// The literal string "null" means no redeemed offer is pending. Any other value holds
	/// '^'-separated codes that SetBatchOffer reads.
	/// </summary>
	static public string batchOfferRedeemed="null";
    static public string batchTitle="null";
    static public string batchDesc="null";

	void Start () {
		highlighterTransform=((GameObject)Instantiate(highlighter)).transform;
		// Parks the highlighter far off screen until something moves it.
		highlighterTransform.position=new Vector3(1000,1000,1000);	
		
		Debug.Log("Width : "+Screen.width+"\nHeight : "+Screen.height);	
		
		if(GameControler_Script.firsttimeGameOpened ){
				Instantiate(languageSelectPrefab);
				// Blocks menu clicks while the language picker is up.
				disableAllClicks=true;			
		}else{
			Localization_Script.instance.ChangeLanguage();
		}
		GameControler_Script.firsttimeGameOpened=false;
		//cache more apps also here
		if(!Ads_Script.hasCachedMoreApps("mainMenu")){
			Ads_Script.cacheMoreApps("mainMenu");
		}
						
		// The interstitial is tried only when showAd is set and categoryNumber is not "A".
		// Otherwise adTime is restarted from now.
		if(showAd && GameControler_Script.categoryNumber!="A"){			
			
			Debug.Log("IsCached Main_Menu : "+Ads_Script.hasCachedInterstitial("Main_Menu"));
			
			if(Ads_Script.hasCachedInterstitial("Main_Menu")){			
				Debug.Log("Showing Interstitial Main_Menu");
				Ads_Script.showInterstitial("Main_Menu");
			}
		}else{
			SuccessMenu_Script.adTime=Time.time;
		}
		if(GameControler_Script.currentAndroidBuildType==androidBuildType.badaBazar)
		{				
			if(!showAd && !Application.isEditor)
					AndroidManager_Script.jo.Call("startBatchListeninig");		
			if(batchOfferRedeemed!="null"){				
				StartCoroutine("StartBatch");
			}
		}			
		// The thresholds add up: 45 stars opens the first level of zones 2 and 3 but not the
		// hidden zone. Flags are only ever set to true here, never cleared.
		int tsc=GameControler_Script.GetTotalStarsCollected();
		if(tsc>=20){//unlock 2nd for 20 stars
			GameControler_Script.levelsZone2[0].unlockedFlag=true;
		}
		if(tsc>=40){//unlock 3rd for 40 stars
			GameControler_Script.levelsZone3[0].unlockedFlag=true;
		}
		if(tsc>=60){//unlock 1st hidden for 60 stars
			GameControler_Script.levelsZoneHard1[0].unlockedFlag=true;				
		}
		GameControler_Script.instance.SaveData();
		Help_Script.helpImagesDone=true;
		
		aspectRatio=Screen.width*1.0f/Screen.height;			
		aspectFactor=1.5f-aspectRatio;		
		
		changeScreen(screenToLoad);
		
		if(!firstTimeMenuLoad){
			Music_Manager_Script.instance.ChangeMusic(1);
		}
		firstTimeMenuLoad=false;
	}
	/// <summary>
	/// Screens sit 200 units apart on y, so a screen value of 2 moves this object to y=400. The
	/// credit screen is the exception: this object stays at the origin and the credit child moves
	/// to local zero, with the main menu kept active under it. Going from credits to the main
	/// screen re-enables clicks.
	/// </summary>
	public void changeScreen(Screens s){
		if(screenToLoad==Screens.CreditScreen && s==Screens.mainScreen)
			disableAllClicks=false;		
		screenToLoad=s;	
		Instantiate(GameControler_Script.instance.whiteAlphaFlash);	
		transform.position=Vector3.zero;
		int i=(int)s;
		if(s!=Screens.CreditScreen){
			transform.position=new Vector3(0,200*i,0);	
			transform.Find("CreditScreen").localPosition = new Vector3(0,5000,0);
		}else{			
			transform.Find("CreditScreen").localPosition = new Vector3(0,0,0);
		}
		// Every menu is turned off and then the one at index i is turned on, so menuList must be
		// ordered like the Screens values.
		foreach(GameObject go in menuList){
			go.SetActive(false);
		}		
		menuList[i].SetActive(true);
		//back to screen code
		if(s==Screens.CreditScreen){//reset back to main screen			
			menuList[0].SetActive(true);
			transform.Find("CreditScreen").GetComponent<CreditScreen_Script>().ResetTextGroupPosition();
		}else if(s==Screens.ZoneSelectScreen){			
			transform.Find("ZoneSelectScreen").GetComponent<ZoneSelectScreen_Script>().ResetScrollingGroupPosition();
		}else if(s==Screens.JigsawScreen){						
			transform.Find("JigsawScreen").GetComponent<Jigsaw_Script>().Initialize();
		}else if(i==0){
			if(GameControler_Script.categoryNumber=="A"){					
				menuList[i].transform.Find("MainRemoveAds").localPosition=new Vector3(1000,1000,40);
				menuList[i].GetComponent<MainScreen_Script>().SetRemoveAdsStatus(0);
			}else{				
				menuList[i].GetComponent<MainScreen_Script>().SetRemoveAdsStatus(10);
			}	
		}		
	}
	/// <summary>
	/// Records which menus were active before turning them all on. DisableSomeMenusAfterTranslation
	/// reads that record to switch the inactive ones off again, so this must run first.
	/// </summary>
	public void EnableAllMenusForTranslation(){
		menusEnabledList=new bool[6];
		for(int i=0;i<menuList.Length;i++){			
			if(menuList[i].activeInHierarchy){
				menusEnabledList[i]=true;
			}
		}
		foreach(GameObject go in menuList){
			go.SetActive(true);
		}	
	}
	public void DisableSomeMenusAfterTranslation(){
		for(int i=0;i<menuList.Length;i++){	
			if(!menusEnabledList[i]){
				menuList[i].SetActive(false);
			}
		}
	}			
	void SetBatchOffer(){		
		// In the editor the pending offer is dropped without being applied or shown.
		if(Application.isEditor){		
			batchOfferRedeemed="null";
			return;
		}
		// Each token is checked on its own. Unknown tokens are ignored, and a repeated token
		// triggers its purchase again.
		string[] t=batchOfferRedeemed.Split('^');			
		for(int i=0;i<t.Length;i++){
			if(t[i]=="UNLOCK_ALL"){				
				print("Redeem Success for All Unlock");
				AnalyticsManager.logEvent("Redeem Success for All Unlock");
				GameObject.Find("GameController").GetComponent<GameControler_Script>().PurchaseItem(GameControler_Script.purchaseIndex.unlockAll);
			}else if(t[i]=="UNLOCK_ROOM_MYSTERY"){				
				print("Redeem Success for Hard Zone 1");		
				AnalyticsManager.logEvent("Redeem Success for Hard Zone 1");
				GameObject.Find("GameController").GetComponent<GameControler_Script>().PurchaseItem(GameControler_Script.purchaseIndex.zoneHard1);
			}else if(t[i]=="UNLOCK_ROOM_3"){				
				print("Redeem Success for Zone 3");		
				AnalyticsManager.logEvent("Redeem Success for Zone 3");
				GameObject.Find("GameController").GetComponent<GameControler_Script>().PurchaseItem(GameControler_Script.purchaseIndex.zone3);
			}else if(t[i]=="UNLOCK_ROOM_2"){				
				print("Redeem Success for Zone 2");		
				AnalyticsManager.logEvent("Redeem Success for Zone 2");
				GameObject.Find("GameController").GetComponent<GameControler_Script>().PurchaseItem(GameControler_Script.purchaseIndex.zone2);
			}
		}	
		batchOfferRedeemed="null";	
		GameObject bp=(GameObject)Instantiate(batchOfferPrefab);
		bp.transform.Find("Title").GetComponent<UILabel>().text = batchTitle;
		bp.transform.Find("Text").GetComponent<UILabel>().text = batchDesc;
		// The offer popup that was just shown blocks menu clicks.
		disableAllClicks=true;
	}
	public IEnumerator StartBatch(){
		while(true){
			// Checks once per frame, at the end of the frame, and leaves only on main, level
			// select or zone select with clicks allowed.
			yield return new WaitForEndOfFrame();					
			// Waits until clicks are enabled on the main, level select or zone select screen.
			if(!disableAllClicks && (screenToLoad==Screens.mainScreen ||
				 screenToLoad==Screens.levelSelectScreen || screenToLoad==Screens.ZoneSelectScreen)){
				 	break;
			}
		}
		SetBatchOffer();
	}
}
