using System;
using System.Collections;
using UnityEngine;
/// <summary>
/// Zone select menu. Zone numbers are 1-based (1, 2, 3 and 4 for the hard zone) and map to slide
/// pages at multiples of -scrollIncrementValue along the zones group's local x.
/// </summary>
public class ZoneSelectScreen_Script : MonoBehaviour
{
	/// <summary>
	/// Zone whose page the group starts on when the screen is reset. Kept static so it survives
	/// screen changes, and updated when leaving the screen or opening a zone.
	/// </summary>
	public static int zoneToStart = 1;
	
	/// <summary>
	/// Zone the group should glide to after a reset. When it differs from zoneToStart, the screen
	/// jumps to zoneToStart and then lerps across to this zone.
	/// </summary>
	public static int zoneToDisplay = 1; 
	
	public Transform[] buttonTlist;
	
	public Transform[] zoneButtonsTList;
	
	public Transform[] buyButtonsTList;
	
	public Transform[] previewButtonsTList;
	
	public Camera cam;
	
	public MenuSelect_Script menuSelectScript_H;
	
	/// <summary>
	/// Visual_Group children of every button, in one flat array: main buttons, then zone, buy and
	/// preview buttons. ButtonDance relies on this order to know which block an index belongs to.
	/// </summary>
	private Transform[] allButtonVTlist;
	
	private bool videoPlaying;
	
	private Color[] colorsColored;
	
	private Color[] colorsBW;
	
	private bool gotTextColorsFlag;
	
	private ActiveButton activeButton;
	
	/// <summary>
	/// Local x distance between two zone pages. With 5 slides, page n sits at -(n-1)*21.5, so the
	/// last page is at -86.
	/// </summary>
	private float scrollIncrementValue = 21.5f;
	
	private float startingTransformPosition;
	
	private float startingMousePosition;
	
	private float wantedTransformPosition;
	
	private float prevWantedTransformPosition;
	
	private float scrollCurrentVelocity;
	
	/// <summary>
	/// 0 means the pointer is not held. 1 means the next held frame captures the drag origin. 2
	/// means dragging.
	/// </summary>
	private int scrollFlag;
	
	private Transform zonesGroupTransform;
	
	private float zonesGroupTransformLocalPositionX;
	
	/// <summary>
	/// Selector local x distance per page, so the selector spans 0 to 12 over 5 slides.
	/// </summary>
	private float selectorIncrementValue = 3f;
	
	private int numSlides = 5;
	
	private Transform selectorGroupTransform;
	
	/// <summary>
	/// 0 means no drag. 1 means a drag passed the threshold while held. 2 means released, and there
	/// is one frame of cleanup before returning to 0. Clicks are ignored while this is above 0, so
	/// a swipe never triggers a button.
	/// </summary>
	private int dragStarted;
	
	/// <summary>
	/// 0 or more while counting up before a pending zoneToStart sync. -1000 marks it idle.
	/// </summary>
	private float waitForLerp;
	
	/// <summary>
	/// Fallback used when Screen.dpi reports 0.
	/// </summary>
	private float dpi = 110f;
	
	private void Start()
	{
		int num = 0;
		// Screen.dpi is 0 when the platform cannot determine it.
		if (Screen.dpi != 0f)
		{
			this.dpi = Screen.dpi;
		}
		UnityEngine.Debug.Log("DPI : " + this.dpi);
		this.activeButton = null;
		this.SetButtonsAccordingToAspectRatio();
		this.ResetScrollingGroupPosition();
		// The four blocks must be filled in the same order that ButtonDance indexes them.
		this.allButtonVTlist = new Transform[this.buttonTlist.Length + this.zoneButtonsTList.Length + this.buyButtonsTList.Length + this.previewButtonsTList.Length];
		for (num = 0; num < this.buttonTlist.Length; num++)
		{
			this.allButtonVTlist[num] = this.buttonTlist[num].parent.Find("Visual_Group");
		}
		for (num = this.buttonTlist.Length; num < this.buttonTlist.Length + this.zoneButtonsTList.Length; num++)
		{
			this.allButtonVTlist[num] = this.zoneButtonsTList[num - this.buttonTlist.Length].parent.Find("Visual_Group");
		}
		for (num = this.buttonTlist.Length + this.zoneButtonsTList.Length; num < this.buttonTlist.Length + this.zoneButtonsTList.Length + this.buyButtonsTList.Length; num++)
		{
			this.allButtonVTlist[num] = this.buyButtonsTList[num - this.buttonTlist.Length - this.zoneButtonsTList.Length].parent.Find("Visual_Group");
		}
		for (num = this.buttonTlist.Length + this.zoneButtonsTList.Length + this.buyButtonsTList.Length; num < this.buttonTlist.Length + this.zoneButtonsTList.Length + this.buyButtonsTList.Length + this.previewButtonsTList.Length; num++)
		{
			this.allButtonVTlist[num] = this.previewButtonsTList[num - this.buttonTlist.Length - this.zoneButtonsTList.Length - this.buyButtonsTList.Length].parent.Find("Visual_Group");
		}
	}
	
	private void Update()
	{
		// Checked before the disableAllClicks early return, because PlayVideo sets that flag.
		// Without this, the skip input would never be seen.
		if (this.videoPlaying && (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(0)))
		{
			CombinedVideoPlayer_Script.instance.skipVideo();
			this.videoPlaying = false;
		}
		if (MenuSelect_Script.disableAllClicks)
		{
			return;
		}
		this.getButtonClicks();
		this.ButtonDance();
		this.Zones_Scroll();
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			UnityEngine.Debug.Log("Back");
			// Converts the snapped scroll target back to a 1-based zone. For example, -43 / 21.5 =
			// -2, negated gives 2, plus 1 gives zone 3.
			ZoneSelectScreen_Script.zoneToStart = (int)(-this.wantedTransformPosition / this.scrollIncrementValue) + 1;
			ZoneSelectScreen_Script.zoneToDisplay = ZoneSelectScreen_Script.zoneToStart;
			this.menuSelectScript_H.changeScreen(Screens.mainScreen);
		}
	}
	
	private void getButtonClicks()
	{
		int num = 0;
		// Suppresses button presses during a swipe and on the release frames that follow it.
		if (this.dragStarted > 0)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			// Every hit loop below runs in full, so a later list overrides an earlier one if more
			// than one matches.
			this.activeButton = null;
			for (num = 0; num < this.buttonTlist.Length; num++)
			{
				if (this.buttonClicked(this.buttonTlist[num]))
				{
					this.activeButton = new ActiveButton(this.buttonTlist[num], this.buttonTlist[num].parent.localScale, 1, num);
				}
			}
			for (num = 0; num < this.zoneButtonsTList.Length; num++)
			{
				// Locked zones (indices 1 to 3 when their first level is locked) cannot become
				// active, so they show no press feedback.
				if ((num != 1 || GameControler_Script.levelsZone2[0].unlockedFlag) && (num != 2 || GameControler_Script.levelsZone3[0].unlockedFlag) && (num != 3 || GameControler_Script.levelsZoneHard1[0].unlockedFlag))
				{
					if (this.buttonClicked(this.zoneButtonsTList[num]))
					{
						this.activeButton = new ActiveButton(this.zoneButtonsTList[num], this.zoneButtonsTList[num].parent.localScale, 2, num);
					}
				}
			}
			for (num = 0; num < this.buyButtonsTList.Length; num++)
			{
				if (this.buttonClicked(this.buyButtonsTList[num]))
				{
					this.activeButton = new ActiveButton(this.buyButtonsTList[num], this.buyButtonsTList[num].parent.localScale, 3, num);
				}
			}
			for (num = 0; num < this.previewButtonsTList.Length; num++)
			{
				if (this.buttonClicked(this.previewButtonsTList[num]))
				{
					this.activeButton = new ActiveButton(this.previewButtonsTList[num], this.previewButtonsTList[num].parent.localScale, 4, num);
				}
			}
		}
		if (this.activeButton != null)
		{
			if (this.buttonClicked(this.activeButton.buttonT))
			{
				// Zone buttons are deliberately not grown while pressed. Their motion comes from
				// ButtonDance instead.
				if (this.activeButton.buttonType != 2)
				{
					this.activeButton.growScale(0f);
				}
			}
			else
			{
				this.activeButton.resetScale();
			}
		}
		// An action fires only if the release lands on the same button that was pressed. Sliding
		// off the button cancels it.
		if (Input.GetMouseButtonUp(0) && this.activeButton != null)
		{
			if (this.buttonClicked(this.activeButton.buttonT))
			{
				GameControler_Script.instance.PlayTapSound();
				if (this.activeButton.buttonType == 1)
				{
					this.doButtonAction(this.activeButton.buttonIndex);
				}
				else if (this.activeButton.buttonType == 2)
				{
					this.doZoneButtonAction(this.activeButton.buttonIndex);
				}
				else if (this.activeButton.buttonType == 3)
				{
					this.doBuyButtonAction(this.activeButton.buttonIndex);
				}
				else if (this.activeButton.buttonType == 4)
				{
					this.doPreviewButtonAction(this.activeButton.buttonIndex);
				}
			}
			this.activeButton.resetScale();
			this.activeButton = null;
		}
	}
	
	/// <summary>
	/// Matches by GameObject name, not by reference, so any collider that shares the button's name
	/// counts as a hit.
	/// </summary>
	private bool buttonClicked(Transform b)
	{
		RaycastHit raycastHit;
		if (Physics.Raycast(this.cam.ScreenPointToRay(Input.mousePosition), out raycastHit))
		{
			if (raycastHit.transform.name == b.name)
			{
				return true;
			}
			return false;
		}
		return false;
	}
	
	private void doButtonAction(int index)
	{
		if (index == 0)
		{
			UnityEngine.Debug.Log("Back");
			// Same zone derivation as the Escape handler in Update, so returning to this screen
			// reopens the current page.
			ZoneSelectScreen_Script.zoneToStart = (int)(-this.wantedTransformPosition / this.scrollIncrementValue) + 1;
			ZoneSelectScreen_Script.zoneToDisplay = ZoneSelectScreen_Script.zoneToStart;
			this.menuSelectScript_H.changeScreen(Screens.mainScreen);
		}
		else if (index == 1)
		{
			UnityEngine.Debug.Log("Shop from Zone Select");
			AnalyticsManager.logEvent("Shop from Zone Select");
			UnityEngine.Object.Instantiate(this.menuSelectScript_H.shopPrefab);
			// Clicks stay disabled while the shop is open. This script never clears the flag
			// itself.
			MenuSelect_Script.disableAllClicks = true;
		}
	}
	
	private void doZoneButtonAction(int index)
	{
		if (index == 0)
		{
			UnityEngine.Debug.Log("Zone 1 Opened");
			AnalyticsManager.logEvent("Zone 1 Opened");
			this.menuSelectScript_H.changeScreen(Screens.levelSelectScreen);
			// The screen switch comes first; changeZone is then called on the sibling
			// LevelSelectScreen.
			base.transform.parent.Find("LevelSelectScreen").GetComponent<LevelSelectScreen_Script>().changeZone(1);
			ZoneSelectScreen_Script.zoneToDisplay = 1;
			ZoneSelectScreen_Script.zoneToStart = 1;
		}
		else if (index == 1)
		{
			// Checked again here, even though getButtonClicks already filters locked zones.
			if (GameControler_Script.levelsZone2[0].unlockedFlag)
			{
				UnityEngine.Debug.Log("Zone 2 Opened");
				AnalyticsManager.logEvent("Zone 2 Opened");
				this.menuSelectScript_H.changeScreen(Screens.levelSelectScreen);
				base.transform.parent.Find("LevelSelectScreen").GetComponent<LevelSelectScreen_Script>().changeZone(2);
				ZoneSelectScreen_Script.zoneToDisplay = 2;
				ZoneSelectScreen_Script.zoneToStart = 2;
			}
		}
		else if (index == 2)
		{
			if (GameControler_Script.levelsZone3[0].unlockedFlag)
			{
				UnityEngine.Debug.Log("Zone 3 Opened");
				AnalyticsManager.logEvent("Zone 3 Opened");
				this.menuSelectScript_H.changeScreen(Screens.levelSelectScreen);
				base.transform.parent.Find("LevelSelectScreen").GetComponent<LevelSelectScreen_Script>().changeZone(3);
				ZoneSelectScreen_Script.zoneToDisplay = 3;
				ZoneSelectScreen_Script.zoneToStart = 3;
			}
		}
		else if (index == 3 && GameControler_Script.levelsZoneHard1[0].unlockedFlag)
		{
			UnityEngine.Debug.Log("Zone Hard 1 Opened");
			AnalyticsManager.logEvent("Zone Hard 1 Opened");
			this.menuSelectScript_H.changeScreen(Screens.levelSelectScreen);
			base.transform.parent.Find("LevelSelectScreen").GetComponent<LevelSelectScreen_Script>().changeZone(4);
			ZoneSelectScreen_Script.zoneToDisplay = 4;
			ZoneSelectScreen_Script.zoneToStart = 4;
		}
	}
	
	private void doBuyButtonAction(int index)
	{
		// The shop opens for any index. Only indices 0 to 2 preselect a purchase, and index n maps
		// to zone n+2.
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.menuSelectScript_H.shopPrefab);
		MenuSelect_Script.disableAllClicks = true;
		if (index == 0)
		{
			UnityEngine.Debug.Log("Shop from Zone 2");
			AnalyticsManager.logEvent("Shop from Zone 2");
			// Zone number of the purchase to preselect in the shop: 2, 3 or 4 for the hard zone.
			gameObject.GetComponent<Shop_Script>().automaticPurchase = 2;
		}
		else if (index == 1)
		{
			UnityEngine.Debug.Log("Shop from Zone 3");
			AnalyticsManager.logEvent("Shop from Zone 3");
			gameObject.GetComponent<Shop_Script>().automaticPurchase = 3;
		}
		else if (index == 2)
		{
			UnityEngine.Debug.Log("Shop from Zone Hard 1");
			AnalyticsManager.logEvent("Shop from Zone Hard 1");
			gameObject.GetComponent<Shop_Script>().automaticPurchase = 4;
		}
	}
	
	/// <summary>
	/// Preview index n plays the video for zone n+2.
	/// </summary>
	private void doPreviewButtonAction(int index)
	{
		if (index == 0)
		{
			UnityEngine.Debug.Log("Preview Video Zone 2");
			AnalyticsManager.logEvent("Preview Video Zone 2");
			this.PlayVideo(2);
		}
		else if (index == 1)
		{
			UnityEngine.Debug.Log("Preview Video Zone 3");
			AnalyticsManager.logEvent("Preview Video Zone 3");
			this.PlayVideo(3);
		}
		else if (index == 2)
		{
			UnityEngine.Debug.Log("Preview Video Zone Hard 1");
			AnalyticsManager.logEvent("Preview Video Zone Hard 1");
			this.PlayVideo(4);
		}
	}
	
	private void SetButtonsAccordingToAspectRatio()
	{
		Transform transform = base.transform.Find("ZoneSelectBack").transform;
		// aspectFactor pushes the back button and shop button 10 units per unit of factor, in
		// opposite directions.
		transform.localPosition = new Vector3(transform.localPosition.x + MenuSelect_Script.aspectFactor * 10f, transform.localPosition.y, transform.localPosition.z);
		transform = base.transform.Find("ZoneSelectShop").transform;
		transform.localPosition = new Vector3(transform.localPosition.x - MenuSelect_Script.aspectFactor * 10f, transform.localPosition.y, transform.localPosition.z);
	}
	
	/// <summary>
	/// Handles swipe paging. While held, the group follows the finger at a lerp rate of 25. On
	/// release, it eases to the snapped page at a rate of 6. The selector dots follow the group.
	/// </summary>
	private void Zones_Scroll()
	{
		// After a reset that needs to glide, drag input is ignored for 1 second while the group
		// lerps to zoneToDisplay. After that, zoneToStart is set to match.
		if (this.waitForLerp >= 0f)
		{
			this.waitForLerp += Time.deltaTime;
			if (this.waitForLerp > 1f)
			{
				this.waitForLerp = -1000f;
				ZoneSelectScreen_Script.zoneToStart = ZoneSelectScreen_Script.zoneToDisplay;
			}
		}
		else
		{
			float num = 0f;
			int num2 = 0;
			float num3 = 0.5f;
			if (Input.GetMouseButton(0))
			{
				if (this.scrollFlag == 0)
				{
					this.scrollFlag = 1;
				}
				if (this.scrollFlag == 1)
				{
					this.scrollFlag = 2;
					this.startingMousePosition = Input.mousePosition.x;
					this.startingTransformPosition = this.zonesGroupTransform.localPosition.x;
				}
				else if (this.scrollFlag == 2)
				{
					num = Input.mousePosition.x;
					// Drag threshold in the same units as the position. 20/Screen.height maps
					// pixels to local units, so on a 1000px-tall screen the drag starts after
					// 30px.
					if (this.dragStarted == 0 && Mathf.Abs((this.startingMousePosition - num) * 20f / (float)Screen.height) > 0.6f)
					{
						this.dragStarted = 1;
						if (this.activeButton != null)
						{
							this.activeButton.resetScale();
							this.activeButton = null;
						}
					}
					// Dragging left (the mouse x decreasing) moves the group left, toward higher
					// zones.
					this.wantedTransformPosition = this.startingTransformPosition - (this.startingMousePosition - num) * 20f / (float)Screen.height;
					this.zonesGroupTransformLocalPositionX = Mathf.Lerp(this.zonesGroupTransformLocalPositionX, this.wantedTransformPosition, Time.deltaTime * 25f);
					this.zonesGroupTransform.localPosition = new Vector3(this.zonesGroupTransformLocalPositionX, this.zonesGroupTransform.localPosition.y, this.zonesGroupTransform.localPosition.z);
					this.selectorGroupTransform.localPosition = new Vector3(Mathf.Clamp(-this.zonesGroupTransformLocalPositionX / this.scrollIncrementValue * this.selectorIncrementValue, 0f, this.selectorIncrementValue * (float)(this.numSlides - 1)), 0f, 0f);
					for (num2 = 0; num2 < this.numSlides; num2++)
					{
						// Scales each dot from 0.5 up to 1.0. A dot is largest when the selector
						// sits exactly on its page (sin of pi*0.5 gives 1) and smallest half a
						// page or more away.
						num3 = Mathf.Sin(Mathf.PI * Mathf.Clamp(this.selectorGroupTransform.localPosition.x / this.selectorIncrementValue - (float)num2 + 0.5f, 0f, 1f)) * 0.5f + 0.5f;
						base.transform.Find("ZoneSelectSelectorGroup/Dots_Group/dot" + (num2 + 1)).localScale = new Vector3(num3, num3, num3);
					}
					// Per-frame change in the target. The target is then extrapolated by 10
					// frames, so a flick can carry past the finger position.
					this.scrollCurrentVelocity = this.wantedTransformPosition - this.prevWantedTransformPosition;
					this.prevWantedTransformPosition = this.wantedTransformPosition;
					this.wantedTransformPosition += this.scrollCurrentVelocity * 10f;
					this.wantedTransformPosition = Mathf.Clamp(this.wantedTransformPosition, -this.scrollIncrementValue * (float)(this.numSlides - 1), 0f);
					// Snaps the target to the nearest page, so only whole zones are reached. For
					// example, -30 / 21.5 = -1.40, which rounds to -1, giving -21.5.
					this.wantedTransformPosition = (float)Mathf.RoundToInt(this.wantedTransformPosition / this.scrollIncrementValue) * this.scrollIncrementValue;
				}
			}
			else
			{
				this.scrollFlag = 0;
				// Clamped so the target stays within page 1 to page numSlides.
				this.wantedTransformPosition = Mathf.Clamp(this.wantedTransformPosition, -this.scrollIncrementValue * (float)(this.numSlides - 1), 0f);
				this.zonesGroupTransformLocalPositionX = Mathf.Lerp(this.zonesGroupTransformLocalPositionX, this.wantedTransformPosition, Time.deltaTime * 6f);
				this.zonesGroupTransform.localPosition = new Vector3(this.zonesGroupTransformLocalPositionX, this.zonesGroupTransform.localPosition.y, this.zonesGroupTransform.localPosition.z);
				this.selectorGroupTransform.localPosition = new Vector3(Mathf.Clamp(-this.zonesGroupTransformLocalPositionX / this.scrollIncrementValue * this.selectorIncrementValue, 0f, this.selectorIncrementValue * (float)(this.numSlides - 1)), 0f, 0f);
				for (num2 = 0; num2 < this.numSlides; num2++)
				{
					num3 = Mathf.Sin(Mathf.PI * Mathf.Clamp(this.selectorGroupTransform.localPosition.x / this.selectorIncrementValue - (float)num2 + 0.5f, 0f, 1f)) * 0.5f + 0.5f;
					base.transform.Find("ZoneSelectSelectorGroup/Dots_Group/dot" + (num2 + 1)).localScale = new Vector3(num3, num3, num3);
				}
				// On release after a drag, one extra frame passes before clicks are allowed again.
				// This stops the release frame from registering as a click.
				if (this.dragStarted == 1)
				{
					this.dragStarted = 2;
				}
				else if (this.dragStarted == 2)
				{
					if (this.activeButton != null)
					{
						this.activeButton.resetScale();
						this.activeButton = null;
					}
					this.dragStarted = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Reads the static zone values and places the group at zoneToStart with no animation. It sets
	/// scrollFlag to 1 so the next held frame recaptures the drag origin, then refreshes locks.
	/// </summary>
	public void ResetScrollingGroupPosition()
	{
		int num = 0;
		float num2 = 0.5f;
		this.selectorGroupTransform = base.transform.Find("ZoneSelectSelectorGroup/Selector_Group");
		this.zonesGroupTransform = base.transform.Find("ZoneSelectZonesGroup/Visual_Group");
		this.scrollFlag = 1;
		// Page position for zoneToStart. For example, zone 3 gives 2 * -21.5 = -43.
		this.zonesGroupTransformLocalPositionX = (float)(ZoneSelectScreen_Script.zoneToStart - 1) * -this.scrollIncrementValue;
		this.zonesGroupTransform.localPosition = new Vector3(this.zonesGroupTransformLocalPositionX, this.zonesGroupTransform.localPosition.y, this.zonesGroupTransform.localPosition.z);
		this.selectorGroupTransform.localPosition = new Vector3(Mathf.Clamp(-this.zonesGroupTransformLocalPositionX / this.scrollIncrementValue * this.selectorIncrementValue, 0f, this.selectorIncrementValue * (float)(this.numSlides - 1)), 0f, 0f);
		for (num = 0; num < this.numSlides; num++)
		{
			num2 = Mathf.Sin(Mathf.PI * Mathf.Clamp(this.selectorGroupTransform.localPosition.x / this.selectorIncrementValue - (float)num + 0.5f, 0f, 1f)) * 0.5f + 0.5f;
			base.transform.Find("ZoneSelectSelectorGroup/Dots_Group/dot" + (num + 1)).localScale = new Vector3(num2, num2, num2);
		}
		this.wantedTransformPosition = (float)(ZoneSelectScreen_Script.zoneToDisplay - 1) * -this.scrollIncrementValue;
		if (ZoneSelectScreen_Script.zoneToStart != ZoneSelectScreen_Script.zoneToDisplay)
		{
			this.waitForLerp = 0f;
		}
		else
		{
			this.waitForLerp = -1000f;
		}
		this.ResetLocks();
	}
	
	/// <summary>
	/// Locked zones get a grayscale title, a shader _Strength of 0 and a visible CollectEnoughStars
	/// panel. Their stars group is moved 1000 units up to hide it. Unlocked zones get the reverse.
	/// </summary>
	public void ResetLocks()
	{
		// The original colours have to be captured before any label is first turned gray.
		// Otherwise the grayscale colour would be saved as the colour version.
		if (!this.gotTextColorsFlag)
		{
			this.GetTextColors();
		}
		if (!GameControler_Script.levelsZone2[0].unlockedFlag)
		{
			base.transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone2/Visual_Group/title").GetComponent<UILabel>().color = this.colorsBW[0];
			base.transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone2/Visual_Group/Visual").renderer.material.SetFloat("_Strength", 0f);
			base.transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone2/Visual_Group/CollectEnoughStars").localPosition = new Vector3(0f, 0f, -5f);
			base.transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone2/Stars_Group").localPosition = new Vector3(0f, 1000f, 0f);
		}
		else
		{
			// Looked up with a global GameObject.Find on a partial path, unlike the
			// base.transform.Find lookups around it.
			GameObject.Find("ZoneSelectZonesGroup/Visual_Group/Zone2/Visual_Group/title").GetComponent<UILabel>().color = this.colorsColored[0];
			base.transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone2/Visual_Group/Visual").renderer.material.SetFloat("_Strength", 1f);
			base.transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone2/Visual_Group/CollectEnoughStars").localPosition = new Vector3(0f, 1000f, -5f);
			base.transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone2/Stars_Group").localPosition = new Vector3(0f, 0f, 0f);
		}
		if (!GameControler_Script.levelsZone3[0].unlockedFlag)
		{
			GameObject.Find("ZoneSelectZonesGroup/Visual_Group/Zone3/Visual_Group/title").GetComponent<UILabel>().color = this.colorsBW[1];
			base.transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone3/Visual_Group/Visual").renderer.material.SetFloat("_Strength", 0f);
			base.transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone3/Visual_Group/CollectEnoughStars").localPosition = new Vector3(0f, 0f, -5f);
			base.transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone3/Stars_Group").localPosition = new Vector3(0f, 1000f, 0f);
		}
		else
		{
			GameObject.Find("ZoneSelectZonesGroup/Visual_Group/Zone3/Visual_Group/title").GetComponent<UILabel>().color = this.colorsColored[1];
			base.transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone3/Visual_Group/Visual").renderer.material.SetFloat("_Strength", 1f);
			base.transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone3/Visual_Group/CollectEnoughStars").localPosition = new Vector3(0f, 1000f, -5f);
			base.transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone3/Stars_Group").localPosition = new Vector3(0f, 0f, 0f);
		}
		if (!GameControler_Script.levelsZoneHard1[0].unlockedFlag)
		{
			GameObject.Find("ZoneSelectZonesGroup/Visual_Group/ZoneHard/Visual_Group/title").GetComponent<UILabel>().color = this.colorsBW[2];
			base.transform.Find("ZoneSelectZonesGroup/Visual_Group/ZoneHard/Visual_Group/Visual").renderer.material.SetFloat("_Strength", 0f);
			base.transform.Find("ZoneSelectZonesGroup/Visual_Group/ZoneHard/Visual_Group/CollectEnoughStars").localPosition = new Vector3(0f, 0f, -5f);
			base.transform.Find("ZoneSelectZonesGroup/Visual_Group/ZoneHard/Stars_Group").localPosition = new Vector3(0f, 1000f, 0f);
		}
		else
		{
			GameObject.Find("ZoneSelectZonesGroup/Visual_Group/ZoneHard/Visual_Group/title").GetComponent<UILabel>().color = this.colorsColored[2];
			base.transform.Find("ZoneSelectZonesGroup/Visual_Group/ZoneHard/Visual_Group/Visual").renderer.material.SetFloat("_Strength", 1f);
			base.transform.Find("ZoneSelectZonesGroup/Visual_Group/ZoneHard/Visual_Group/CollectEnoughStars").localPosition = new Vector3(0f, 1000f, -5f);
			base.transform.Find("ZoneSelectZonesGroup/Visual_Group/ZoneHard/Stars_Group").localPosition = new Vector3(0f, 0f, 0f);
		}
		this.SetStarsCollected();
	}
	
	private void SetStarsCollected()
	{
		int num = 0;
		int num2 = 0;
		// Sums the stars over every level in the zone. The "/33" denominator is fixed text and is
		// not derived from the level count.
		for (num = 0; num < GameControler_Script.numberOfLevelsZone1; num++)
		{
			num2 += GameControler_Script.levelsZone1[num].starsCollected;
		}
		base.transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone1/Stars_Group/starsCollected").GetComponent<UILabel>().text = num2 + "/33";
		num2 = 0;
		for (num = 0; num < GameControler_Script.numberOfLevelsZone2; num++)
		{
			num2 += GameControler_Script.levelsZone2[num].starsCollected;
		}
		base.transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone2/Stars_Group/starsCollected").GetComponent<UILabel>().text = num2 + "/33";
		num2 = 0;
		for (num = 0; num < GameControler_Script.numberOfLevelsZone3; num++)
		{
			num2 += GameControler_Script.levelsZone3[num].starsCollected;
		}
		base.transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone3/Stars_Group/starsCollected").GetComponent<UILabel>().text = num2 + "/33";
		num2 = 0;
		for (num = 0; num < GameControler_Script.numberOfLevelsZoneHard1; num++)
		{
			num2 += GameControler_Script.levelsZoneHard1[num].starsCollected;
		}
		base.transform.Find("ZoneSelectZonesGroup/Visual_Group/ZoneHard/Stars_Group/starsCollected").GetComponent<UILabel>().text = num2 + "/33";
	}
	
	private void ButtonDance()
	{
		float num = 0f;
		float num2 = 0f;
		// Phase offset between buttons, so each one wobbles out of step with the others.
		float num3 = 1f / ((float)this.allButtonVTlist.Length + 1f);
		for (int i = 0; i < this.buttonTlist.Length; i++)
		{
			num = (Mathf.PerlinNoise(Time.time * 0.7f + num3 * (float)i, 0f) - 0.5f) * 0.4f;
			num2 = (Mathf.PerlinNoise(0f, Time.time * 0.7f + num3 * (float)i) - 0.5f) * 0.4f;
			this.allButtonVTlist[i].localPosition = new Vector3(num * 0.5f, num2 * 0.5f, 0f);
			this.allButtonVTlist[i].localEulerAngles = new Vector3(0f, 0f, num * 50f);
			this.allButtonVTlist[i].localScale = new Vector3(num / 2f + 1f, num2 / 2f + 1f, 1f);
		}
		for (int i = this.buttonTlist.Length; i < this.buttonTlist.Length + this.zoneButtonsTList.Length; i++)
		{
			// Locked zone buttons keep their last pose instead of wobbling. Unlocked zone buttons
			// wobble with a much smaller amplitude than the other buttons.
			if ((i != this.buttonTlist.Length + 1 || GameControler_Script.levelsZone2[0].unlockedFlag) && (i != this.buttonTlist.Length + 2 || GameControler_Script.levelsZone3[0].unlockedFlag) && (i != this.buttonTlist.Length + 3 || GameControler_Script.levelsZoneHard1[0].unlockedFlag))
			{
				num = (Mathf.PerlinNoise(Time.time * 0.7f + num3 * (float)i, 0f) - 0.5f) * 0.4f;
				num2 = (Mathf.PerlinNoise(0f, Time.time * 0.7f + num3 * (float)i) - 0.5f) * 0.4f;
				this.allButtonVTlist[i].localPosition = new Vector3(num * 0.1f, num2 * 0.1f, 0f);
				this.allButtonVTlist[i].localEulerAngles = new Vector3(0f, 0f, num * 4f);
				this.allButtonVTlist[i].localScale = new Vector3(num / 10f + 1f, num2 / 10f + 1f, 1f);
			}
		}
		for (int i = this.buttonTlist.Length + this.zoneButtonsTList.Length; i < this.allButtonVTlist.Length; i++)
		{
			num = (Mathf.PerlinNoise(Time.time * 0.7f + num3 * (float)i, 0f) - 0.5f) * 0.4f;
			num2 = (Mathf.PerlinNoise(0f, Time.time * 0.7f + num3 * (float)i) - 0.5f) * 0.4f;
			this.allButtonVTlist[i].localPosition = new Vector3(num * 0.5f, num2 * 0.5f, 0f);
			this.allButtonVTlist[i].localEulerAngles = new Vector3(0f, 0f, num * 50f);
			this.allButtonVTlist[i].localScale = new Vector3(num / 2f + 1f, num2 / 2f + 1f, 1f);
		}
	}
	
	/// <summary>
	/// Moves VideoGroup into view and blocks clicks until one of the completion callbacks restores
	/// both. In the editor, no player runs, so the finish is faked after 1.5 s.
	/// </summary>
	private void PlayVideo(int zoneNumber)
	{
		this.videoPlaying = true;
		MenuSelect_Script.disableAllClicks = true;
		base.transform.Find("VideoGroup").localPosition = new Vector3(0f, 0f, 0f);
		if (!Application.isEditor)
		{
			CombinedVideoPlayer_Script.instance.InitVideo();
			CombinedVideoPlayer_Script.instance.PlayVideo("preview_zone" + zoneNumber);
		}
		else
		{
			base.StartCoroutine("CallVideoFinished");
		}
	}
	
	private void OnEnable()
	{
	}
	
	private void OnDisable()
	{
	}
	
	public void VideoPlayBackCompletedNormally()
	{
		UnityEngine.Debug.Log("Video playback complete");
		this.videoPlaying = false;
		MenuSelect_Script.disableAllClicks = false;
		// Moving VideoGroup 1000 units up hides it.
		base.transform.Find("VideoGroup").localPosition = new Vector3(0f, 1000f, 0f);
	}
	
	private void VideoPlaybackEndedBySkipButton()
	{
		UnityEngine.Debug.Log("Video playback ended by Skip Button");
		this.videoPlaying = false;
		MenuSelect_Script.disableAllClicks = false;
		base.transform.Find("VideoGroup").localPosition = new Vector3(0f, 1000f, 0f);
	}
	
	private IEnumerator CallVideoFinished()
	{
		yield return new WaitForSeconds(1.5f);
		this.VideoPlayBackCompletedNormally();
		yield break;
	}
	
	private Color ReturnGrayScale(Color inputColor)
	{
		// Alpha is forced to 1, whatever the input alpha is.
		Color result = new Color(inputColor.grayscale, inputColor.grayscale, inputColor.grayscale, 1f);
		return result;
	}
	
	/// <summary>
	/// Requires a GameObject at MenuGroup/ZoneSelectScreen in the scene. Each array's index 0, 1
	/// and 2 corresponds to Zone2, Zone3 and ZoneHard.
	/// </summary>
	private void GetTextColors()
	{
		this.colorsColored = new Color[3];
		this.colorsBW = new Color[3];
		this.colorsColored[0] = GameObject.Find("MenuGroup/ZoneSelectScreen/ZoneSelectZonesGroup/Visual_Group/Zone2/Visual_Group/title").GetComponent<UILabel>().color;
		this.colorsColored[1] = GameObject.Find("MenuGroup/ZoneSelectScreen/ZoneSelectZonesGroup/Visual_Group/Zone3/Visual_Group/title").GetComponent<UILabel>().color;
		this.colorsColored[2] = GameObject.Find("MenuGroup/ZoneSelectScreen/ZoneSelectZonesGroup/Visual_Group/ZoneHard/Visual_Group/title").GetComponent<UILabel>().color;
		this.colorsBW[0] = this.ReturnGrayScale(GameObject.Find("MenuGroup/ZoneSelectScreen/ZoneSelectZonesGroup/Visual_Group/Zone2/Visual_Group/title").GetComponent<UILabel>().color);
		this.colorsBW[1] = this.ReturnGrayScale(GameObject.Find("MenuGroup/ZoneSelectScreen/ZoneSelectZonesGroup/Visual_Group/Zone3/Visual_Group/title").GetComponent<UILabel>().color);
		this.colorsBW[2] = this.ReturnGrayScale(GameObject.Find("MenuGroup/ZoneSelectScreen/ZoneSelectZonesGroup/Visual_Group/ZoneHard/Visual_Group/title").GetComponent<UILabel>().color);
		this.gotTextColorsFlag = true;
	}
}
