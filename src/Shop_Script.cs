/*
 * Runs an in-game store screen that sells four unlock products, restores purchases and opens a
 * remove-ads popup. Start picks a camera, lays out and names the buttons, then enters busy state
 * 10, which asks IAP_Script for product data while the overlay shows a connecting message. Each
 * frame Update animates the button visuals and, while the static busyStatus is nonzero, runs only
 * the overlay logic; otherwise it handles mouse presses, keyboard navigation and Escape. Purchases
 * and restores start IAP_Script coroutines, and the public result methods (SetProductData,
 * PurchaseSuccess, PurchaseFailed, the Restore* and ProductDataFailed) move busyStatus to a state
 * that sets the overlay text. Result states close themselves after two seconds.
 */
using UnityEngine;

public class Shop_Script : MonoBehaviour {
	/// <summary>
	/// Plain buttons, whose index is the action code in doButtonAction: 0 back, 1 restore, 2 remove
	/// ads, 3 close the connecting overlay. Each entry's parent must have a "Visual_Group" child,
	/// and the parent's localScale is captured for press feedback.
	/// </summary>
	public Transform[] buttonTlist;
	/// <summary>
	/// Buy buttons for frames 1 to 4; an entry's index is the product index passed to
	/// IAP_Script.PurchaseProduct. Start renames them buybutton1..4, the names ResetStoreFrames
	/// looks up under Frames_Group.
	/// </summary>
	public Transform[] buyButtonsTList;
	public Camera cam;
	
	/// <summary>
	/// Button under the mouse from press to release; null when nothing is held.
	/// </summary>
	private ActiveButton activeButton;
	/// <summary>
	/// Visual_Group children of the plain buttons' parents, filled in Start and animated by
	/// ButtonDance.
	/// </summary>
	private Transform[] allButtonVTlist;
	public static int previousMenu; // 0 = Stage; 1 = Main Menu 
	/// <summary>
	/// Codes used by SetBusyStatus: 0 overlay hidden, 10 connecting, 15 store down, 20 purchase
	/// processing, 30 purchase success, 40 purchase fail, 50 restore processing, 60 restore
	/// success, 70 restore fail, 80 nothing to restore. Any nonzero value blocks normal input in
	/// Update.
	/// </summary>
	public static int busyStatus; // 0 -> see store
	/// <summary>
	/// Seconds a result state has been shown; it counts only in states 15, 30, 40, 60, 70 and 80,
	/// and those states reset it.
	/// </summary>
	private float busyTime;
	
	/// <summary>
	/// 0 means no automatic purchase; any other value makes SetProductData buy product
	/// automaticPurchase - 2 once prices arrive, e.g. 5 buys index 3, then clears it.
	/// </summary>
	public int automaticPurchase;

	/// <summary>
	/// Static and set by BringRemoveAdsGroup; while true, getButtonClicks and GetKeyInputs do
	/// nothing.
	/// </summary>
	public static bool disableAllClicks;

	public static float fontScaling = 1;
	
	// Use this for initialization
	void Start () {
		fontScaling = 1;
		// The camera used for click raycasts depends on which scene group exists; if neither is
		// found, cam keeps its Inspector value.
		if (GameObject.Find("MenuGroup")) {
			cam = GameObject.Find("Main Camera").camera;
		} else if (GameObject.Find("Level_Stage_Group")) {
			cam = GameObject.Find("Level_Stage_Group/HUD_Camera").camera;
		}

		if (GameControler_Script.currentAndroidBuildType == androidBuildType.Amazon) {
			// Objects are hidden by moving them to 1000 on one or more axes, the method used
			// throughout this class.
			transform.Find("ShopRestore").localPosition = new Vector3(1000,1000,1000);
		}
			
		activeButton = null;
		
		SetButtonsAccordingToAspectRatio();
		
		// Built from buttonTlist, so every plain button must have a parent with a Visual_Group
		// child, or the array gets a null entry.
		allButtonVTlist = new Transform[buttonTlist.Length];
		for (int i = 0; i < buttonTlist.Length; i++) {
			allButtonVTlist[i] = buttonTlist[i].parent.Find("Visual_Group");
		}
		
		// Buttons have names
		for (int i = 0; i < buyButtonsTList.Length; i++) {
			(buyButtonsTList[i]).name = "buybutton" + (i+1);
		}
			
		// The close button stays hidden until connecting has lasted more than 5 seconds; see
		// DisplayBusyStatus.
		transform.Find("Busy_Group/closeButton").localPosition = new Vector3(1000,1000,1000);
		// Status 10 starts the product fetch. SetInitialPrices then shows placeholders that
		// SetProductData replaces.
		SetBusyStatus(10);
		ResetStoreFrames();
		SetInitialPrices();
		// Static, so it is cleared here in case a previous shop left it set.
		disableAllClicks = false;

        Localization_Script.instance.ChangeShopScreenText(transform);
		
		prevMousePosition = new Vector3(0, 0, 0);
		
		// highlighted button set
		if (!GameControler_Script.globalUnlock) {
			highlightedButton = new ActiveButton(buyButtonsTList[3], buyButtonsTList[3].parent.localScale , 2, 3);
		} else {
			highlightedButton = new ActiveButton(buttonTlist[0], buttonTlist[0].parent.localScale , 1, 0);
		}
	}
	
	// Update is called once per frame
	void Update () {

		// The animation runs in every state, including while the overlay is up.
		ButtonDance();
		
		if (busyStatus > 0) {
			DisplayBusyStatus();
		} else {
			getButtonClicks();
			if (!disableAllClicks) GetKeyInputs();
			if (Input.GetKeyDown (KeyCode.Escape)) {
				print ("Back");
				DestroyShop();
			}
			
		}
	}
	
	/// <summary>
	/// Spins the overlay icon at 140 degrees per second. States 10, 20 and 50 stay until a result
	/// method changes the status, while result states clear themselves after two seconds.
	/// </summary>
	void DisplayBusyStatus() {
		transform.Find("Busy_Group/icon").Rotate(0,0,Time.deltaTime * 140);
		if (busyStatus == 15 || busyStatus == 30 || busyStatus == 40  || busyStatus == 60 || busyStatus == 70 || busyStatus == 80) {
			busyTime += Time.deltaTime;
			if (busyTime > 2) {
				busyTime = 0;
				SetBusyStatus(0);
			}
		}
		
		// While connecting, Escape gives up on the store with state 15. After 5 seconds the close
		// button is moved into view on every frame and its clicks are polled.
		if (connectingToStore) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				storeCompletelyDisconnected = true;
				SetBusyStatus(15);
			}
			
			connectingTime += Time.deltaTime;
			if (connectingTime > 5) {
				transform.Find("Busy_Group/closeButton").localPosition = new Vector3(0,-8,-1);
				GetCloseButtonClick();
			}
		}
	}
	
	/// <summary>
	/// Handles a press and release: on mouse down, every button is raycast and the last match wins,
	/// with buy buttons checked after plain ones and skipped once the store was abandoned. While
	/// held, the button grows only while the cursor is still over it. On release, the action fires
	/// only if the cursor is still over the same button; the button is reset either way.
	/// </summary>
	void getButtonClicks() {
		
		if (disableAllClicks) {
			return ;
		}
		
		if (Input.GetMouseButtonDown(0)) {
			activeButton = null;
			for (int i = 0 ; i < buttonTlist.Length; i++) {
				if (buttonClicked(buttonTlist[i])) {
					activeButton = new ActiveButton(buttonTlist[i], buttonTlist[i].parent.localScale, 1, i);
				}
			}
			
			if (!storeCompletelyDisconnected) {
				for (int i = 0 ; i < buyButtonsTList.Length; i++) {
					if (buttonClicked(buyButtonsTList[i])) {
						activeButton = new ActiveButton(buyButtonsTList[i], buyButtonsTList[i].parent.localScale, 2, i);
					}
				}
			}
		}
		
		if (activeButton != null) {
			if (buttonClicked(activeButton.buttonT)) {
				activeButton.growScale(0);
			} else {
				activeButton.resetScale();
			}
		}
		
		// The type decides which handler gets the index: 1 goes to doButtonAction, 2 goes to
		// doBuyButtonAction.
		if (Input.GetMouseButtonUp(0) && activeButton != null) {
			if (buttonClicked(activeButton.buttonT)) {
				if (GameControler_Script.instance) GameControler_Script.instance.PlayTapSound();
				if (activeButton.buttonType == 1) {
					doButtonAction(activeButton.buttonIndex);
				} else if (activeButton.buttonType == 2) {
					doBuyButtonAction(activeButton.buttonIndex);
				}
			}
			
			activeButton.resetScale ();
			activeButton = null;
		}
	}
	
	/// <summary>
	/// Casts a ray from cam through the mouse position and compares only the name of the first
	/// object hit. Any object with the same name counts as a hit, which is why buy buttons get
	/// unique names in Start. It returns false when nothing is hit.
	/// </summary>
	bool buttonClicked(Transform b) {
		
		RaycastHit hit;
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast(ray, out hit)) {
			if (hit.transform.name == b.name) {
				return true;			
			} else {
				return false;
			}
		}
		return false;
	}
	
	
	void doButtonAction(int index) {
		if (index == 0) { // back button
			print ("Back");
			DestroyShop();
		} else if (index == 1) { // restore button
			print ("Restore Purchase Request");
			AnalyticsManager.logEvent("Restore Purchase Request");
			// State 50 shows processing; RestorePurchaseSuccess, RestorePurchaseSuccessEmpty or
			// RestorePurchaseFailed replace it.
			SetBusyStatus(50);
			StartCoroutine(IAP_Script.instance.RestorePurchases());
		} else if (index == 2) { // remove ads button
			print ("Remove Ads Button from Shop");
			AnalyticsManager.logEvent("Remove Ads Button from Shop");
			BringRemoveAdsGroup();
		} else if (index == 3) { // close connecting to store
			print ("Close Connecting to Store");
			AnalyticsManager.logEvent("Close Connecting to Store");
			// Marks the store as abandoned: buy presses, moving right from Back, and any later
			// SetProductData are ignored from now on.
			storeCompletelyDisconnected = true;
			SetBusyStatus(15);
		}

	}

	/// <summary>
	/// Does nothing once state 15 has set storeDisconnected. Otherwise it logs the product, shows
	/// state 20 and starts PurchaseProduct with the same index, 0 to 3.
	/// </summary>
	void doBuyButtonAction(int index) {
		
		if (storeDisconnected) return;
		
		if (index == 0) { // Zone 2
			print ("IAP Request for Zone 2");
			AnalyticsManager.logEvent("IAP Request for Zone 2");
		} else if (index == 1) { // Zone 3
			print ("IAP Request for Zone 3");
			AnalyticsManager.logEvent("IAP Request for Zone 3");
		} else if (index == 2) { // Zone Hard 1
			print ("IAP Request for Hard Zone 1");
			AnalyticsManager.logEvent("IAP Request for Hard Zone 1");
		} else if (index == 3) { // All Unlock
			print ("IAP Request for All Unlock");
			AnalyticsManager.logEvent("IAP Request for All Unlock");
		}
		
		SetBusyStatus(20);
		
		StartCoroutine(IAP_Script.instance.PurchaseProduct(index));
	}
	
	/// <summary>
	/// For indexes 0 to 3 it records the item through the GameController object's PurchaseItem and
	/// refreshes the frames. Any index, even an unknown one, ends in success state 30.
	/// </summary>
	public void PurchaseSuccess(int index) {
		if (index == 0) { // Zone 2
			print ("IAP Success for Zone 2");
			AnalyticsManager.logEvent("IAP Success for Zone 2");
			GameObject.Find("GameController").GetComponent<GameControler_Script>().PurchaseItem(index);
			ResetStoreFrames();
		} else if (index == 1) { // Zone 3
			print ("IAP Success for Zone 3");
			AnalyticsManager.logEvent("IAP Success for Zone 3");
			GameObject.Find("GameController").GetComponent<GameControler_Script>().PurchaseItem(index);
			ResetStoreFrames();
		} else if (index == 2) { // Zone Hard 1
			print ("IAP Success for Hard Zone 1");
			AnalyticsManager.logEvent("IAP Success for Hard Zone 1");
			GameObject.Find("GameController").GetComponent<GameControler_Script>().PurchaseItem(index);
			ResetStoreFrames();
		} else if (index == 3) { // Zone All Unlock
			print ("IAP Success for All Unlock");
			AnalyticsManager.logEvent("IAP Success for All Unlock");
			GameObject.Find("GameController").GetComponent<GameControler_Script>().PurchaseItem(index);
			ResetStoreFrames();
		}
		SetBusyStatus(30);
	}
	
	/// <summary>
	/// Result callback that shows purchase-failed state 40, which closes itself after two seconds.
	/// </summary>
	public void PurchaseFailed() {
		SetBusyStatus(40);
	}
	
	/// <summary>
	/// Restore result callbacks: 70 on failure, 60 on success, 80 when nothing was restored; each
	/// closes itself after two seconds.
	/// </summary>
	public void RestorePurchaseFailed() {
		SetBusyStatus(70);
	}
	
	public void RestorePurchaseSuccess() {
		SetBusyStatus(60);
	}
	
	public void RestorePurchaseSuccessEmpty() {
		SetBusyStatus(80);
	}
	
	/// <summary>
	/// Moves Back right and Restore and RemoveAds left by aspectFactor * 5, e.g. 0.4 gives 2 units.
	/// The offset is added to the current position, so each extra call shifts them again.
	/// </summary>
	void SetButtonsAccordingToAspectRatio() {
		Transform t;
		t = transform.Find("ShopBack").transform;
		t.localPosition = new Vector3(t.localPosition.x + MenuSelect_Script.aspectFactor * 5, t.localPosition.y, t.localPosition.z);
		
		t = transform.Find("ShopRestore").transform;
		t.localPosition = new Vector3(t.localPosition.x - MenuSelect_Script.aspectFactor * 5, t.localPosition.y, t.localPosition.z);

		t = transform.Find("ShopRemoveAds").transform;
		t.localPosition = new Vector3(t.localPosition.x - MenuSelect_Script.aspectFactor * 5, t.localPosition.y, t.localPosition.z);
	}
	
	/// <summary>
	/// Each visual gets Perlin noise with its own phase dFactor * i; with 4 buttons dFactor is 0.2,
	/// so the phases are 0, 0.2, 0.4 and 0.6. With noise near 0..1, dX and dY lie near ±0.2, giving
	/// an offset of about ±0.1, a rotation of about ±10 degrees and a scale of about 0.9 to 1.1.
	/// Each frame it overwrites the Visual_Group's position, rotation and scale.
	/// </summary>
	void ButtonDance() {
		float dX, dY;
		float dFactor = (1f / (allButtonVTlist.Length + 1));
		for (int i = 0 ; i < allButtonVTlist.Length; i ++) {
			dX = (Mathf.PerlinNoise(Time.time * 0.7f + dFactor * (i), 0) - 0.5f) * 0.4f;
			dY = (Mathf.PerlinNoise(0, Time.time * 0.7f + dFactor * (i)) - 0.5f) * 0.4f;
			allButtonVTlist[i].localPosition =  new Vector3(dX * 0.5f,dY * 0.5f,0);
			allButtonVTlist[i].localEulerAngles = new Vector3 (0,0,dX * 50);
			allButtonVTlist[i].localScale = new Vector3 ((dX/2) + 1, (dY/2) + 1 ,1);
		}
	}
	
	
	void DestroyShop() {
		// Disabling first stops further Update calls; Destroy removes the object at the end of the
		// frame. The other menus' click locks are then released.
		enabled = false;
		Destroy (gameObject);
		MenuSelect_Script.disableAllClicks = false;
		PauseMenu_Script.disableAllButtonClicks = false;
		SuccessMenu_Script.disableAllButtonClicks = false;
		ZoneUnlockedPopup_Script.disableAllButtonClicks = false;
		NotEnoughStarsGroup_Script.disableAllButtonClicks = false;
	}
	
	/// <summary>
	/// A zone frame counts as bought if its flag is set or its first level is unlocked, and the
	/// flag is then latched true. Bought frames show the "bought" marker and hide the buy button
	/// and price at y 1000; other frames do the reverse. Global unlock also hides Restore. Flags
	/// are saved at the end.
	/// </summary>
	void ResetStoreFrames() {
		
		if (GameControler_Script.zone2Unlock || GameControler_Script.levelsZone2[0].unlockedFlag) { // IAP Frame
			GameControler_Script.zone2Unlock = true;
			transform.Find("Frames_Group/Frame_1/bought").localPosition = new Vector3(8,0,-1);
			transform.Find("Frames_Group/Frame_1/buybutton1").localPosition = new Vector3(0,1000,0);
			transform.Find("Frames_Group/Frame_1/price").localPosition = new Vector3(7.7f, 1000,0);
		} else {
			transform.Find("Frames_Group/Frame_1/bought").localPosition = new Vector3(8,1000,-1);
			transform.Find("Frames_Group/Frame_1/buybutton1").localPosition = new Vector3(0,0,0);
			transform.Find("Frames_Group/Frame_1/price").localPosition = new Vector3(7.7f, 1.5f,0);
		}
		
		if (GameControler_Script.zone3Unlock || GameControler_Script.levelsZone3[0].unlockedFlag) { // IAP Frame
			GameControler_Script.zone3Unlock = true;
			transform.Find("Frames_Group/Frame_2/bought").localPosition = new Vector3(8,0,-1);
			transform.Find("Frames_Group/Frame_2/buybutton2").localPosition = new Vector3(0,1000,0);
			transform.Find("Frames_Group/Frame_2/price").localPosition = new Vector3(7.7f, 1000,0); 
		} else {
			transform.Find("Frames_Group/Frame_2/bought").localPosition = new Vector3(8,1000,-1);
			transform.Find("Frames_Group/Frame_2/buybutton2").localPosition = new Vector3(0,0,0);
			transform.Find("Frames_Group/Frame_2/price").localPosition = new Vector3(7.7f, 1.5f,0);
		}
		
		if (GameControler_Script.hardZone1Unlock || GameControler_Script.levelsZoneHard1[0].unlockedFlag) { // IAP Frame
			GameControler_Script.hardZone1Unlock = true;
			transform.Find("Frames_Group/Frame_3/bought").localPosition = new Vector3(8,0,-1);
			transform.Find("Frames_Group/Frame_3/buybutton3").localPosition = new Vector3(0,1000,0);
			transform.Find("Frames_Group/Frame_3/price").localPosition = new Vector3(8.2f, 1000,0);
		} else {
			transform.Find("Frames_Group/Frame_3/bought").localPosition = new Vector3(8,1000,-1);
			transform.Find("Frames_Group/Frame_3/buybutton3").localPosition = new Vector3(0,0,0);
			transform.Find("Frames_Group/Frame_3/price").localPosition = new Vector3(8.2f, 1.5f,0);
		}
		
		if (GameControler_Script.globalUnlock) { // IAP All Unlock
			transform.Find("ShopRestore").localPosition = new Vector3(1000,1000,1000);
			transform.Find("Frames_Group/Frame_4/bought").localPosition = new Vector3(8,0.2f,-1);
			transform.Find("Frames_Group/Frame_4/buybutton4").localPosition = new Vector3(0,1000,0);
			transform.Find("Frames_Group/Frame_4/price").localPosition = new Vector3(7.7f, 1000,0);
		} else {
			transform.Find("Frames_Group/Frame_4/bought").localPosition = new Vector3(8,1000,-1);
			transform.Find("Frames_Group/Frame_4/buybutton4").localPosition = new Vector3(0,0,0);
			transform.Find("Frames_Group/Frame_4/price").localPosition = new Vector3(7.7f, 1.5f,0);
		}
			
		// Remove Ads is hidden for category "A" or when no "Remove_Ads" interstitial is cached. It
		// is never brought back here.
		if (GameControler_Script.categoryNumber == "A" || !Ads_Script.hasCachedInterstitial("Remove_Ads")){
			transform.Find("ShopRemoveAds").localPosition = new Vector3(1000,1000,1000);
			if (GameObject.Find("MainRemoveAds")) {
				GameObject.Find("MainRemoveAds").transform.localPosition = new Vector3(1000,1000,1000);
			}
		}
		
		GameControler_Script.instance.SaveStore();
	}
	
	/// <summary>
	/// Ignored after the store was abandoned. It expects at least four prices, in frame order, and
	/// stops the connecting state and hides the close button before choosing between clearing the
	/// overlay and starting the automatic purchase.
	/// </summary>
	public void SetProductData(string[] prices) {
		if (storeCompletelyDisconnected) return;
		
		transform.Find("Busy_Group/closeButton").localPosition = new Vector3(1000,1000,1000);
		
		connectingToStore = false;
		
		print(prices[0] + "\n" + prices[1] +  "\n" + prices[2]);
		transform.Find("Frames_Group/Frame_1/price").GetComponent<UILabel>().text = prices[0];
		transform.Find("Frames_Group/Frame_2/price").GetComponent<UILabel>().text = prices[1];
		transform.Find("Frames_Group/Frame_3/price").GetComponent<UILabel>().text = prices[2];
		transform.Find("Frames_Group/Frame_4/price").GetComponent<UILabel>().text = prices[3];
		
		if (automaticPurchase == 0) {
			SetBusyStatus(0);
		} else {
			SetBusyStatus(20);
			StartCoroutine(IAP_Script.instance.PurchaseProduct(automaticPurchase - 2));	
			automaticPurchase = 0;
		}
	}
	
	/// <summary>
	/// Placeholder shown until SetProductData supplies real prices.
	/// </summary>
	void SetInitialPrices() {
		transform.Find("Frames_Group/Frame_1/price").GetComponent<UILabel>().text = "--.--";
		transform.Find("Frames_Group/Frame_2/price").GetComponent<UILabel>().text = "--.--";
		transform.Find("Frames_Group/Frame_3/price").GetComponent<UILabel>().text = "--.--";
		transform.Find("Frames_Group/Frame_4/price").GetComponent<UILabel>().text = "--.--";
	}
	
	/// <summary>
	/// A failed product fetch is treated like giving up: state 15.
	/// </summary>
	public void ProductDataFailed() {
		SetBusyStatus(15);
	}
	
	/// <summary>
	/// Stores the code and sets the overlay for it. Every nonzero state shows Busy_Group and 0
	/// hides it. State 10 starts a new GetProductsIDs coroutine each time it is set. An unknown
	/// code is stored but leaves the overlay as it was.
	/// </summary>
	void SetBusyStatus(int status) {
		busyStatus = status;
		if (status == 0) {
			transform.Find("Busy_Group").localPosition = new Vector3(0,1000,0);
		} else if (status == 10) { // connecting to store
			transform.Find("Busy_Group").localPosition = new Vector3(0,0,0);
			transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[(int)menuKeys.ShopConnecting] + "...";
			StartCoroutine(IAP_Script.instance.GetProductsIDs());
			connectingTime = 0;
			connectingToStore = true;
		} else if (status == 15) { // store down
			transform.Find("Busy_Group").localPosition = new Vector3(0,0,0);
			transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[(int)menuKeys.ShopConnectingFailed];
			busyTime = 0;
			storeDisconnected = true;
			
			transform.Find("ShopRestore").localPosition = new Vector3(1000,1000,1000);
			transform.Find("Busy_Group/closeButton").localPosition = new Vector3(1000,1000,1000);
			
			connectingToStore = false;

			// All buy buttons are hidden below, so the keyboard highlight moves to Back.
			highlightedButton = new ActiveButton(buttonTlist[0], buttonTlist[0].parent.localScale , 1, 0);
			
			transform.Find("Frames_Group/Frame_1/buybutton1").localPosition = new Vector3(0,1000,0);
			transform.Find("Frames_Group/Frame_2/buybutton2").localPosition = new Vector3(0,1000,0);
			transform.Find("Frames_Group/Frame_3/buybutton3").localPosition = new Vector3(0,1000,0);
			transform.Find("Frames_Group/Frame_4/buybutton4").localPosition = new Vector3(0,1000,0);
			
		} else if (status == 20) { // payment processing
			transform.Find("Busy_Group").localPosition = new Vector3(0,0,0);
			transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[(int)menuKeys.ShopProcessingRequest] + "...";
		} else if (status == 30) { // payment
			transform.Find("Busy_Group").localPosition = new Vector3(0,0,0);
			transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[(int)menuKeys.ShopPurchaseSuccessful];
			busyTime = 0;
			
			// The old highlight is reset before it is replaced, so it doesn't stay enlarged.
			highlightedButton.resetScale();
			if (!GameControler_Script.globalUnlock) {
				highlightedButton = new ActiveButton(buyButtonsTList[3], buyButtonsTList[3].parent.localScale , 2, 3);
			} else {
				highlightedButton = new ActiveButton(buttonTlist[0], buttonTlist[0].parent.localScale , 1, 0);
			}
		} else if (status == 40) { // payment fail
			transform.Find("Busy_Group").localPosition = new Vector3(0,0,0);
			transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[(int)menuKeys.ShopPurchaseFailed];
			busyTime = 0;
		} else if (status == 50) { // restore in process
			transform.Find("Busy_Group").localPosition = new Vector3(0,0,0);
			transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[(int)menuKeys.ShopProcessingRequest] + "...";
		} else if (status == 60) { // restore success
			transform.Find("Busy_Group").localPosition = new Vector3(0,0,0);
			transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[(int)menuKeys.ShopRestoreSuccess];
			busyTime = 0;
		} else if (status == 70) { // restore fail
			transform.Find("Busy_Group").localPosition = new Vector3(0,0,0);
			transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[(int)menuKeys.ShopRestoreFailed];
			busyTime = 0;
		} else if (status == 80) { // restore success but empty
			transform.Find("Busy_Group").localPosition = new Vector3(0,0,0);
			transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[(int)menuKeys.ShopNoPurchaseToRestore];
			busyTime = 0;
		}
	}

	/// <summary>
	/// Creates the remove-ads prefab. In a level it goes under HUD_Main_Group at z -120. The shop
	/// is then moved away, with its position saved, and clicks are blocked.
	/// </summary>
	void BringRemoveAdsGroup() {
		print ("Bring Remove Ads Menu");
		Transform t;
		if (GameObject.Find("MenuGroup")) {
			t = ((GameObject)Instantiate (removeAdsPrefab)).transform;
			t.localPosition = new Vector3(0, 0, 0);
		} else if (GameObject.Find("Level_Stage_Group")) {
			t = ((GameObject)Instantiate (removeAdsPrefab)).transform;
			t.parent = GameObject.Find("HUD_Main_Group").transform;
			t.localPosition = new Vector3(0, 0, -120);
		}

		shopStartingPosition = transform.localPosition;
		transform.localPosition = new Vector3 (1000, 1000, 1000);
		disableAllClicks = true;
	}
	public GameObject removeAdsPrefab;
	Vector3 shopStartingPosition;

	/// <summary>
	/// Puts the shop back at the position saved by BringRemoveAdsGroup.
	/// </summary>
	public void ShopBackAfterRemoveAdsGroup() {
		transform.localPosition = shopStartingPosition;
	}

	/// <summary>
	/// Same press-and-release logic as getButtonClicks, but only for buttonTlist[3]. It runs from
	/// DisplayBusyStatus while busy and does not check disableAllClicks.
	/// </summary>
	void GetCloseButtonClick() {
		if (Input.GetMouseButtonDown(0)) {
			activeButton = null;
			
			if (buttonClicked(buttonTlist[3])) {
				activeButton = new ActiveButton(buttonTlist[3], buttonTlist[3].parent.localScale, 1, 3);
			}
		}
		
		if (activeButton != null) {
			if (buttonClicked(activeButton.buttonT)) {
				activeButton.growScale(0);
			} else {
				activeButton.resetScale();
			}
		}
		
		if (Input.GetMouseButtonUp(0) && activeButton != null) {
			if (buttonClicked(activeButton.buttonT)) {
				if (GameControler_Script.instance) GameControler_Script.instance.PlayTapSound();
				if (activeButton.buttonType == 1) {
					doButtonAction(activeButton.buttonIndex);
				}
			}
			
			activeButton.resetScale ();
			activeButton = null;
		}
	}
	
	/// <summary>
	/// Set by state 15; doBuyButtonAction returns early while it is true.
	/// </summary>
	private bool storeDisconnected;
	private float connectingTime;
	private bool connectingToStore;
	
	private bool storeCompletelyDisconnected;


	ActiveButton highlightedButton;
	Vector3 prevMousePosition;

	/// <summary>
	/// Enter fires the highlighted button. Arrow or WASD keys move the highlight, encoded in shift
	/// as the plain index, or the buy index + 100. Back is 0 and Restore is 1. Up and down walk the
	/// buy frames bottom to top as 100, 102, 101, 103, skipping products already unlocked. Example:
	/// Back highlighted, Right pressed, zone2 bought and hard zone 1 not gives 102, so
	/// buyButtonsTList[2].
	/// </summary>
	void GetKeyInputs() {
		
		if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter)) {
			int ind = highlightedButton.buttonIndex;
			highlightedButton.resetScale();
			GameControler_Script.instance.PlayTapSound();
			if (highlightedButton.buttonType == 1) {
				doButtonAction(ind);
			} else if (highlightedButton.buttonType == 2) {
				doBuyButtonAction(ind);
			}
			
			// Returning here keeps the same key press from also moving the highlight.
			return ;
		}
		
		int shift = highlightedButton.buttonIndex;
		if (highlightedButton.buttonType == 2) {
			shift += 100;
		}
		
		// With no key pressed, shift keeps its value, and the highlight is rebuilt on the same
		// button below every frame.
		if (shift == 0 ) {
			if (Input.GetKeyDown (KeyCode.RightArrow) || Input.GetKeyDown (KeyCode.D)) {
				if (!storeCompletelyDisconnected) {
					if (!GameControler_Script.zone2Unlock) shift = 100;
					else if (!GameControler_Script.hardZone1Unlock) shift = 102;
					else if (!GameControler_Script.zone3Unlock) shift = 101;
					else if (!GameControler_Script.globalUnlock) shift = 103;
				}
			}
		} else if (shift == 1) {
			if (Input.GetKeyDown (KeyCode.LeftArrow) || Input.GetKeyDown (KeyCode.A)) {
				if (!GameControler_Script.zone2Unlock) shift = 100;
				else if (!GameControler_Script.hardZone1Unlock) shift = 102;
				else if (!GameControler_Script.zone3Unlock) shift = 101;
				else if (!GameControler_Script.globalUnlock) shift = 103;
			}
		} else if (shift == 100) {
			
			if (Input.GetKeyDown (KeyCode.LeftArrow) || Input.GetKeyDown (KeyCode.A)) {
				shift = 0;
			} else if (Input.GetKeyDown (KeyCode.RightArrow) || Input.GetKeyDown (KeyCode.D)) {
				shift = 1;
			} else if (Input.GetKeyDown (KeyCode.UpArrow) || Input.GetKeyDown (KeyCode.W)) {
				if (!GameControler_Script.hardZone1Unlock) shift = 102;
				else if (!GameControler_Script.zone3Unlock) shift = 101;
				else if (!GameControler_Script.globalUnlock) shift = 103;
			}
		} else if (shift == 101) {
			if (Input.GetKeyDown (KeyCode.LeftArrow) || Input.GetKeyDown (KeyCode.A)) {
				shift = 0;
			} else if (Input.GetKeyDown (KeyCode.RightArrow) || Input.GetKeyDown (KeyCode.D)) {
				shift = 1;
			} else if (Input.GetKeyDown (KeyCode.UpArrow) || Input.GetKeyDown (KeyCode.W)) {
				shift = 103;
			} else if (Input.GetKeyDown (KeyCode.DownArrow) || Input.GetKeyDown (KeyCode.S)) {
				if (!GameControler_Script.hardZone1Unlock) shift = 102;
				else if (!GameControler_Script.zone2Unlock) shift = 100;
			}
		} else if (shift == 102) {
			if (Input.GetKeyDown (KeyCode.LeftArrow) || Input.GetKeyDown (KeyCode.A)) {
				shift = 0;
			} else if (Input.GetKeyDown (KeyCode.RightArrow) || Input.GetKeyDown (KeyCode.D)) {
				shift = 1;
			} else if (Input.GetKeyDown (KeyCode.UpArrow) || Input.GetKeyDown (KeyCode.W)) {
				if (!GameControler_Script.zone3Unlock) shift = 101;
				else if (!GameControler_Script.globalUnlock) shift = 103;
			} else if (Input.GetKeyDown (KeyCode.DownArrow) || Input.GetKeyDown (KeyCode.S)) {
				if (!GameControler_Script.zone2Unlock) shift = 100;
			}
		} else if (shift == 103) {
			if (Input.GetKeyDown (KeyCode.LeftArrow) || Input.GetKeyDown (KeyCode.A)) {
				shift = 0;
			} else if (Input.GetKeyDown (KeyCode.RightArrow) || Input.GetKeyDown (KeyCode.D)) {
				shift = 1;
			} else if (Input.GetKeyDown (KeyCode.DownArrow) || Input.GetKeyDown (KeyCode.S)) {
				if (!GameControler_Script.zone3Unlock) shift = 101;
				else if (!GameControler_Script.hardZone1Unlock) shift = 102;
				else if (!GameControler_Script.zone2Unlock) shift = 100;
			}
		}
		
		// Buy buttons get a 0.07 highlight growth and plain buttons none.
		highlightedButton.resetScale();
		if (shift < 100) {
			highlightedButton = new ActiveButton(buttonTlist[shift], buttonTlist[shift].parent.localScale, 1, shift);
			highlightedButton.growScaleHighlight(0.00f);
		} else if (shift >= 100) {
			highlightedButton = new ActiveButton(buyButtonsTList[shift-100], buyButtonsTList[shift-100].parent.localScale, 2, shift - 100);
			highlightedButton.growScaleHighlight(0.07f);
		}
		
	}
	
	
	/// <summary>
	/// Shrinks the four frames to 0.65 and stacks them at y -6.5, -2.25, 2.25 and 6.5 for Frame_1,
	/// Frame_3, Frame_2 and Frame_4. This is the bottom-to-top order that keyboard up and down
	/// follow. Back and Restore shrink as well.
	/// </summary>
	void ScaleDownButtons() {
		transform.Find ("Frames_Group/Frame_1").localScale = new Vector3 (0.65f, 0.65f, 1);
		transform.Find ("Frames_Group/Frame_2").localScale = new Vector3 (0.65f, 0.65f, 1);
		transform.Find ("Frames_Group/Frame_3").localScale = new Vector3 (0.65f, 0.65f, 1);
		transform.Find ("Frames_Group/Frame_4").localScale = new Vector3 (0.65f, 0.65f, 1);
		
		transform.Find ("Frames_Group/Frame_1").localPosition = new Vector3 (0,-6.5f,0);
		transform.Find ("Frames_Group/Frame_2").localPosition = new Vector3 (0, 2.25f,0);
		transform.Find ("Frames_Group/Frame_3").localPosition = new Vector3 (0, -2.25f,0);
		transform.Find ("Frames_Group/Frame_4").localPosition = new Vector3 (0, 6.5f,0);
		
		transform.Find ("ShopBack/BackButton").localScale = new Vector3 (0.21f, 0.21f, 1);
		transform.Find ("ShopBack/Visual_Group/Visual").localScale = new Vector3 (0.3f, 0.3f, 1);
		transform.Find ("ShopRestore/RestoreButton").localScale = new Vector3 (0.25f, 0.25f, 1);
		transform.Find ("ShopRestore/Visual_Group/Visual").localScale = new Vector3 (0.35f, 0.35f, 1);
	}
}
