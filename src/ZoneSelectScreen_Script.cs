/*
 * Runs the zone select menu. Each frame it lets a tap or Escape skip a playing video. Then, unless
 * MenuSelect_Script.disableAllClicks is set, it resolves button presses, wobbles the button
 * visuals and runs the horizontal swipe between zone slides. A press is held in activeButton and
 * dispatched on release, by the list it came from, to back, shop, zone, buy or preview actions. A
 * swipe drags the slide group, then projects, clamps and snaps its target to a slide and eases
 * there, moving the selector bar and dots along. Static zoneToStart and zoneToDisplay carry the
 * chosen zone across screen changes.
 */
using System;
using System.Collections;
using UnityEngine;
public class ZoneSelectScreen_Script : MonoBehaviour
{
	/// <summary>
	/// Zone number, counted from 1, whose slide the group is placed on when
	/// ResetScrollingGroupPosition runs. It is static, so it survives this screen being switched
	/// away and back.
	/// </summary>
	public static int zoneToStart = 1;
	
	/// <summary>
	/// Zone number, counted from 1, that the group eases to. When it differs from zoneToStart, the
	/// group first holds at zoneToStart for one second (see waitForLerp).
	/// </summary>
	public static int zoneToDisplay = 1; 
	
	public Transform[] buttonTlist;
	
	public Transform[] zoneButtonsTList;
	
	public Transform[] buyButtonsTList;
	
	public Transform[] previewButtonsTList;
	
	public Camera cam;
	
	public MenuSelect_Script menuSelectScript_H;
	
	/// <summary>
	/// Visual_Group siblings of every button, laid out as buttonTlist, then zoneButtonsTList, then
	/// buyButtonsTList, then previewButtonsTList. ButtonDance relies on this order to pick each
	/// segment's wobble strength.
	/// </summary>
	private Transform[] allButtonVTlist;
	
	private bool videoPlaying;
	
	private Color[] colorsColored;
	
	private Color[] colorsBW;
	
	private bool gotTextColorsFlag;
	
	/// <summary>
	/// Button pressed on the current mouse-down, together with its parent's scale at that moment so
	/// the press scaling can be undone. It is null when no press is in progress.
	/// </summary>
	private ActiveButton activeButton;
	
	/// <summary>
	/// Width of one slide in local units: slide k, counted from 0, sits at x = -k * 21.5, so zone 3
	/// is at -43.
	/// </summary>
	private float scrollIncrementValue = 21.5f;
	
	private float startingTransformPosition;
	
	private float startingMousePosition;
	
	/// <summary>
	/// Target for the slide group's x. During a drag it first holds the finger-following position
	/// and is then replaced by the projected, clamped and snapped value.
	/// </summary>
	private float wantedTransformPosition;
	
	private float prevWantedTransformPosition;
	
	private float scrollCurrentVelocity;
	
	/// <summary>
	/// Drag phase: 0 means not pressed, 1 means capture the start positions on this frame, 2 means
	/// dragging.
	/// </summary>
	private int scrollFlag;
	
	private Transform zonesGroupTransform;
	
	private float zonesGroupTransformLocalPositionX;
	
	/// <summary>
	/// Selector bar travel per slide; with 5 slides the bar ranges from 0 to 12.
	/// </summary>
	private float selectorIncrementValue = 3f;
	
	private int numSlides = 5;
	
	private Transform selectorGroupTransform;
	
	/// <summary>
	/// 0 means no drag, 1 means the finger moved past the threshold while held, 2 means the first
	/// frame after release. getButtonClicks ignores input whenever this is above 0, so a swipe
	/// never fires a tap.
	/// </summary>
	private int dragStarted;
	
	/// <summary>
	/// Seconds elapsed in the one-second hold before easing to zoneToDisplay. Any negative value
	/// (it is set to -1000) means the hold is off.
	/// </summary>
	private float waitForLerp;
	
	private float dpi = 110f;
	
	private void Start()
	{
		int i = 0;
		// Screen.dpi returns 0 when the platform cannot report it, so the 110 default is kept in
		// that case.
		if (Screen.dpi != 0f)
		{
			dpi = Screen.dpi;
		}
		Debug.Log("DPI : " + dpi);
		activeButton = null;
		// Both calls must come before Update. The aspect offsets are relative to the current
		// positions, and ResetScrollingGroupPosition caches the transforms that Zones_Scroll uses.
		SetButtonsAccordingToAspectRatio();
		ResetScrollingGroupPosition();
		// Each loop below fills one segment of the combined array, offsetting its index by the
		// lengths of the segments before it.
		allButtonVTlist = new Transform[buttonTlist.Length + zoneButtonsTList.Length + buyButtonsTList.Length + previewButtonsTList.Length];
		for (i = 0; i < buttonTlist.Length; i++)
		{
			allButtonVTlist[i] = buttonTlist[i].parent.Find("Visual_Group");
		}
		for (i = buttonTlist.Length; i < buttonTlist.Length + zoneButtonsTList.Length; i++)
		{
			allButtonVTlist[i] = zoneButtonsTList[i - buttonTlist.Length].parent.Find("Visual_Group");
		}
		for (i = buttonTlist.Length + zoneButtonsTList.Length; i < buttonTlist.Length + zoneButtonsTList.Length + buyButtonsTList.Length; i++)
		{
			allButtonVTlist[i] = buyButtonsTList[i - buttonTlist.Length - zoneButtonsTList.Length].parent.Find("Visual_Group");
		}
		for (i = buttonTlist.Length + zoneButtonsTList.Length + buyButtonsTList.Length; i < buttonTlist.Length + zoneButtonsTList.Length + buyButtonsTList.Length + previewButtonsTList.Length; i++)
		{
			allButtonVTlist[i] = previewButtonsTList[i - buttonTlist.Length - zoneButtonsTList.Length - buyButtonsTList.Length].parent.Find("Visual_Group");
		}
	}
	
	private void Update()
	{
		// This check runs before the disableAllClicks check because PlayVideo sets that flag;
		// during a video, a tap or Escape only skips it.
		if (videoPlaying && (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(0)))
		{
			CombinedVideoPlayer_Script.instance.skipVideo();
			videoPlaying = false;
		}
		if (MenuSelect_Script.disableAllClicks)
		{
			return;
		}
		getButtonClicks();
		ButtonDance();
		Zones_Scroll();
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Debug.Log("Back");
			// Same as back button 0: the zone nearest the current snap target becomes the one
			// shown on return. For example, a target of -43 gives (int)(43 / 21.5) + 1 = 3.
			zoneToStart = (int)(-wantedTransformPosition / scrollIncrementValue) + 1;
			zoneToDisplay = zoneToStart;
			menuSelectScript_H.changeScreen(Screens.mainScreen);
		}
	}
	
	private void getButtonClicks()
	{
		int i = 0;
		// Returning here also swallows the mouse-up that ends a drag, because dragStarted only
		// drops back to 0 one frame after release.
		if (dragStarted > 0)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			activeButton = null;
			// Every list is scanned, and a later hit overwrites an earlier one. The type code 1-4
			// records which list the press came from, for dispatch on release.
			for (i = 0; i < buttonTlist.Length; i++)
			{
				if (buttonClicked(buttonTlist[i]))
				{
					activeButton = new ActiveButton(buttonTlist[i], buttonTlist[i].parent.localScale, 1, i);
				}
			}
			for (i = 0; i < zoneButtonsTList.Length; i++)
			{
				// Zone 2, zone 3 and hard-zone buttons can only be pressed once the first level of
				// their zone is unlocked; index 0 is always pressable.
				if ((i != 1 || GameControler_Script.levelsZone2[0].unlockedFlag) && (i != 2 || GameControler_Script.levelsZone3[0].unlockedFlag) && (i != 3 || GameControler_Script.levelsZoneHard1[0].unlockedFlag))
				{
					if (buttonClicked(zoneButtonsTList[i]))
					{
						activeButton = new ActiveButton(zoneButtonsTList[i], zoneButtonsTList[i].parent.localScale, 2, i);
					}
				}
			}
			for (i = 0; i < buyButtonsTList.Length; i++)
			{
				if (buttonClicked(buyButtonsTList[i]))
				{
					activeButton = new ActiveButton(buyButtonsTList[i], buyButtonsTList[i].parent.localScale, 3, i);
				}
			}
			for (i = 0; i < previewButtonsTList.Length; i++)
			{
				if (buttonClicked(previewButtonsTList[i]))
				{
					activeButton = new ActiveButton(previewButtonsTList[i], previewButtonsTList[i].parent.localScale, 4, i);
				}
			}
		}
		if (activeButton != null)
		{
			// While held, the button grows only while the pointer stays over it and returns to its
			// saved scale when the pointer moves off. Zone buttons (type 2) never grow.
			if (buttonClicked(activeButton.buttonT))
			{
				if (activeButton.buttonType != 2)
				{
					activeButton.growScale(0f);
				}
			}
			else
			{
				activeButton.resetScale();
			}
		}
		// The action fires only if the release happens over the same button that was pressed.
		// Either way, the press is cleared.
		if (Input.GetMouseButtonUp(0) && activeButton != null)
		{
			if (buttonClicked(activeButton.buttonT))
			{
				GameControler_Script.instance.PlayTapSound();
				if (activeButton.buttonType == 1)
				{
					doButtonAction(activeButton.buttonIndex);
				}
				else if (activeButton.buttonType == 2)
				{
					doZoneButtonAction(activeButton.buttonIndex);
				}
				else if (activeButton.buttonType == 3)
				{
					doBuyButtonAction(activeButton.buttonIndex);
				}
				else if (activeButton.buttonType == 4)
				{
					doPreviewButtonAction(activeButton.buttonIndex);
				}
			}
			activeButton.resetScale();
			activeButton = null;
		}
	}
	
	/// <summary>
	/// Casts a ray from cam through the mouse position and compares the name of the first hit with
	/// b's name, so any object sharing that name counts as b. A miss returns false.
	/// </summary>
	private bool buttonClicked(Transform b)
	{
		RaycastHit raycastHit;
		if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out raycastHit))
		{
			if (raycastHit.transform.name == b.name)
			{
				return true;
			}
			return false;
		}
		return false;
	}
	
	/// <summary>
	/// Index 0 is back and does the same as Escape in Update. Index 1 opens the shop and blocks all
	/// menu clicks.
	/// </summary>
	private void doButtonAction(int index)
	{
		if (index == 0)
		{
			Debug.Log("Back");
			zoneToStart = (int)(-wantedTransformPosition / scrollIncrementValue) + 1;
			zoneToDisplay = zoneToStart;
			menuSelectScript_H.changeScreen(Screens.mainScreen);
		}
		else if (index == 1)
		{
			Debug.Log("Shop from Zone Select");
			AnalyticsManager.logEvent("Shop from Zone Select");
			Instantiate(menuSelectScript_H.shopPrefab);
			MenuSelect_Script.disableAllClicks = true;
		}
	}
	
	/// <summary>
	/// Opens level select for zone index + 1, where the hard zone is 4; a locked zone does nothing.
	/// Setting zoneToStart and zoneToDisplay equal means returning shows that zone without the
	/// one-second hold.
	/// </summary>
	private void doZoneButtonAction(int index)
	{
		if (index == 0)
		{
			Debug.Log("Zone 1 Opened");
			AnalyticsManager.logEvent("Zone 1 Opened");
			// The screen is switched before LevelSelectScreen, a sibling under this object's
			// parent, is told which zone to show.
			menuSelectScript_H.changeScreen(Screens.levelSelectScreen);
			transform.parent.Find("LevelSelectScreen").GetComponent<LevelSelectScreen_Script>().changeZone(1);
			zoneToDisplay = 1;
			zoneToStart = 1;
		}
		else if (index == 1)
		{
			if (GameControler_Script.levelsZone2[0].unlockedFlag)
			{
				Debug.Log("Zone 2 Opened");
				AnalyticsManager.logEvent("Zone 2 Opened");
				menuSelectScript_H.changeScreen(Screens.levelSelectScreen);
				transform.parent.Find("LevelSelectScreen").GetComponent<LevelSelectScreen_Script>().changeZone(2);
				zoneToDisplay = 2;
				zoneToStart = 2;
			}
		}
		else if (index == 2)
		{
			if (GameControler_Script.levelsZone3[0].unlockedFlag)
			{
				Debug.Log("Zone 3 Opened");
				AnalyticsManager.logEvent("Zone 3 Opened");
				menuSelectScript_H.changeScreen(Screens.levelSelectScreen);
				transform.parent.Find("LevelSelectScreen").GetComponent<LevelSelectScreen_Script>().changeZone(3);
				zoneToDisplay = 3;
				zoneToStart = 3;
			}
		}
		else if (index == 3 && GameControler_Script.levelsZoneHard1[0].unlockedFlag)
		{
			Debug.Log("Zone Hard 1 Opened");
			AnalyticsManager.logEvent("Zone Hard 1 Opened");
			menuSelectScript_H.changeScreen(Screens.levelSelectScreen);
			transform.parent.Find("LevelSelectScreen").GetComponent<LevelSelectScreen_Script>().changeZone(4);
			zoneToDisplay = 4;
			zoneToStart = 4;
		}
	}
	
	/// <summary>
	/// Opens the shop and blocks menu clicks for every index. Buy buttons 0, 1 and 2 also preset
	/// automaticPurchase to 2, 3 and 4, the same zone numbers doZoneButtonAction passes to
	/// changeZone.
	/// </summary>
	private void doBuyButtonAction(int index)
	{
		GameObject shop = (GameObject)Instantiate(menuSelectScript_H.shopPrefab);
		MenuSelect_Script.disableAllClicks = true;
		if (index == 0)
		{
			Debug.Log("Shop from Zone 2");
			AnalyticsManager.logEvent("Shop from Zone 2");
			shop.GetComponent<Shop_Script>().automaticPurchase = 2;
		}
		else if (index == 1)
		{
			Debug.Log("Shop from Zone 3");
			AnalyticsManager.logEvent("Shop from Zone 3");
			shop.GetComponent<Shop_Script>().automaticPurchase = 3;
		}
		else if (index == 2)
		{
			Debug.Log("Shop from Zone Hard 1");
			AnalyticsManager.logEvent("Shop from Zone Hard 1");
			shop.GetComponent<Shop_Script>().automaticPurchase = 4;
		}
	}
	
	/// <summary>
	/// Preview buttons 0, 1 and 2 play the previews for zone 2, zone 3 and the hard zone (4).
	/// </summary>
	private void doPreviewButtonAction(int index)
	{
		if (index == 0)
		{
			Debug.Log("Preview Video Zone 2");
			AnalyticsManager.logEvent("Preview Video Zone 2");
			PlayVideo(2);
		}
		else if (index == 1)
		{
			Debug.Log("Preview Video Zone 3");
			AnalyticsManager.logEvent("Preview Video Zone 3");
			PlayVideo(3);
		}
		else if (index == 2)
		{
			Debug.Log("Preview Video Zone Hard 1");
			AnalyticsManager.logEvent("Preview Video Zone Hard 1");
			PlayVideo(4);
		}
	}
	
	/// <summary>
	/// Pushes the back button right and the shop button left by aspectFactor * 10, relative to
	/// their current positions, so each extra call would shift them again.
	/// </summary>
	private void SetButtonsAccordingToAspectRatio()
	{
		Transform tempTransform = transform.Find("ZoneSelectBack").transform;
		tempTransform.localPosition = new Vector3(tempTransform.localPosition.x + MenuSelect_Script.aspectFactor * 10f, tempTransform.localPosition.y, tempTransform.localPosition.z);
		tempTransform = transform.Find("ZoneSelectShop").transform;
		tempTransform.localPosition = new Vector3(tempTransform.localPosition.x - MenuSelect_Script.aspectFactor * 10f, tempTransform.localPosition.y, tempTransform.localPosition.z);
	}
	
	private void Zones_Scroll()
	{
		// During the hold nothing moves and the group stays on zoneToStart's slide. After one
		// second the hold ends and the else branch begins easing toward zoneToDisplay.
		if (waitForLerp >= 0f)
		{
			waitForLerp += Time.deltaTime;
			if (waitForLerp > 1f)
			{
				waitForLerp = -1000f;
				zoneToStart = zoneToDisplay;
			}
		}
		else
		{
			float mousePositionX = 0f;
			int i = 0;
			float dotScale = 0.5f;
			if (Input.GetMouseButton(0))
			{
				// Both checks run in the same frame, so a fresh press goes from 0 to 1 to 2 at
				// once and records the starting mouse x and group x.
				if (scrollFlag == 0)
				{
					scrollFlag = 1;
				}
				if (scrollFlag == 1)
				{
					scrollFlag = 2;
					startingMousePosition = Input.mousePosition.x;
					startingTransformPosition = zonesGroupTransform.localPosition.x;
				}
				else if (scrollFlag == 2)
				{
					mousePositionX = Input.mousePosition.x;
					// The drag counts once the horizontal distance exceeds 3% of screen height
					// (0.6 / 20); on a 1080-pixel-high screen that is about 32 pixels. Starting a
					// drag cancels any pending button press.
					if (dragStarted == 0 && Mathf.Abs((startingMousePosition - mousePositionX) * 20f / Screen.height) > 0.6f)
					{
						dragStarted = 1;
						if (activeButton != null)
						{
							activeButton.resetScale();
							activeButton = null;
						}
					}
					// A finger move of one screen height shifts the group by 20 units, a little
					// under one 21.5-unit slide.
					wantedTransformPosition = startingTransformPosition - (startingMousePosition - mousePositionX) * 20f / Screen.height;
					// While held, the group follows the raw target quickly (rate 25 per second);
					// after release the else branch eases it at rate 6.
					zonesGroupTransformLocalPositionX = Mathf.Lerp(zonesGroupTransformLocalPositionX, wantedTransformPosition, Time.deltaTime * 25f);
					zonesGroupTransform.localPosition = new Vector3(zonesGroupTransformLocalPositionX, zonesGroupTransform.localPosition.y, zonesGroupTransform.localPosition.z);
					// Selector x is the fractional slide index times 3, clamped to the range 0 to
					// 12.
					selectorGroupTransform.localPosition = new Vector3(Mathf.Clamp(-zonesGroupTransformLocalPositionX / scrollIncrementValue * selectorIncrementValue, 0f, selectorIncrementValue * (numSlides - 1)), 0f, 0f);
					for (i = 0; i < numSlides; i++)
					{
						// Dot i is full size (1) when the selector sits exactly on slide i and
						// shrinks to 0.5 once half a slide away. For example, with the selector at
						// 6 (slide 2), dot 2 gets sin(pi*0.5) = 1, while dots 1 and 3 clamp to
						// sin(pi) or sin(0) = 0, giving 0.5.
						dotScale = Mathf.Sin(Mathf.PI * Mathf.Clamp(selectorGroupTransform.localPosition.x / selectorIncrementValue - i + 0.5f, 0f, 1f)) * 0.5f + 0.5f;
						transform.Find("ZoneSelectSelectorGroup/Dots_Group/dot" + (i + 1)).localScale = new Vector3(dotScale, dotScale, dotScale);
					}
					// Velocity is measured on raw targets, since prevWantedTransformPosition is
					// stored before the projection is added.
					scrollCurrentVelocity = wantedTransformPosition - prevWantedTransformPosition;
					prevWantedTransformPosition = wantedTransformPosition;
					// The flick is projected ten frames ahead, clamped to the first and last
					// slides (0 to -86), then rounded to the nearest slide. For example, raw -30
					// with previous -28 gives -50, which snaps to -43, zone 3.
					wantedTransformPosition += scrollCurrentVelocity * 10f;
					wantedTransformPosition = Mathf.Clamp(wantedTransformPosition, -scrollIncrementValue * (numSlides - 1), 0f);
					wantedTransformPosition = Mathf.RoundToInt(wantedTransformPosition / scrollIncrementValue) * scrollIncrementValue;
				}
			}
			else
			{
				// Reset so the next press re-captures its start positions; the target keeps its
				// snapped value from the last drag frame.
				scrollFlag = 0;
				wantedTransformPosition = Mathf.Clamp(wantedTransformPosition, -scrollIncrementValue * (numSlides - 1), 0f);
				zonesGroupTransformLocalPositionX = Mathf.Lerp(zonesGroupTransformLocalPositionX, wantedTransformPosition, Time.deltaTime * 6f);
				zonesGroupTransform.localPosition = new Vector3(zonesGroupTransformLocalPositionX, zonesGroupTransform.localPosition.y, zonesGroupTransform.localPosition.z);
				selectorGroupTransform.localPosition = new Vector3(Mathf.Clamp(-zonesGroupTransformLocalPositionX / scrollIncrementValue * selectorIncrementValue, 0f, selectorIncrementValue * (numSlides - 1)), 0f, 0f);
				for (i = 0; i < numSlides; i++)
				{
					dotScale = Mathf.Sin(Mathf.PI * Mathf.Clamp(selectorGroupTransform.localPosition.x / selectorIncrementValue - i + 0.5f, 0f, 1f)) * 0.5f + 0.5f;
					transform.Find("ZoneSelectSelectorGroup/Dots_Group/dot" + (i + 1)).localScale = new Vector3(dotScale, dotScale, dotScale);
				}
				// The release frame moves dragStarted to 2 and the next frame moves it to 0,
				// keeping getButtonClicks disabled through both so the release is not taken as a
				// tap.
				if (dragStarted == 1)
				{
					dragStarted = 2;
				}
				else if (dragStarted == 2)
				{
					if (activeButton != null)
					{
						activeButton.resetScale();
						activeButton = null;
					}
					dragStarted = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Places the slide group directly on zoneToStart's slide with matching selector and dots, aims
	/// it at zoneToDisplay, and refreshes the lock visuals. It also caches the selector and
	/// slide-group transforms that Zones_Scroll needs, so it must run before the first Update.
	/// </summary>
	public void ResetScrollingGroupPosition()
	{
		int i = 0;
		float dotScale = 0.5f;
		selectorGroupTransform = transform.Find("ZoneSelectSelectorGroup/Selector_Group");
		zonesGroupTransform = transform.Find("ZoneSelectZonesGroup/Visual_Group");
		// Set to 1 so that, if a press is already held, its start positions are captured on the
		// next held frame.
		scrollFlag = 1;
		zonesGroupTransformLocalPositionX = (zoneToStart - 1) * -scrollIncrementValue;
		zonesGroupTransform.localPosition = new Vector3(zonesGroupTransformLocalPositionX, zonesGroupTransform.localPosition.y, zonesGroupTransform.localPosition.z);
		selectorGroupTransform.localPosition = new Vector3(Mathf.Clamp(-zonesGroupTransformLocalPositionX / scrollIncrementValue * selectorIncrementValue, 0f, selectorIncrementValue * (numSlides - 1)), 0f, 0f);
		for (i = 0; i < numSlides; i++)
		{
			dotScale = Mathf.Sin(Mathf.PI * Mathf.Clamp(selectorGroupTransform.localPosition.x / selectorIncrementValue - i + 0.5f, 0f, 1f)) * 0.5f + 0.5f;
			transform.Find("ZoneSelectSelectorGroup/Dots_Group/dot" + (i + 1)).localScale = new Vector3(dotScale, dotScale, dotScale);
		}
		wantedTransformPosition = (zoneToDisplay - 1) * -scrollIncrementValue;
		// A differing zone starts the one-second hold at zoneToStart before easing; otherwise the
		// hold is switched off.
		if (zoneToStart != zoneToDisplay)
		{
			waitForLerp = 0f;
		}
		else
		{
			waitForLerp = -1000f;
		}
		ResetLocks();
	}
	
	/// <summary>
	/// For zone 2, zone 3 and the hard zone, applies either the locked look or the unlocked look.
	/// Locked means a grey title, material _Strength 0, CollectEnoughStars moved in front and the
	/// stars panel moved to y 1000. Unlocked means the original title colour, _Strength 1, the
	/// notice moved to y 1000 and the stars panel at the origin.
	/// </summary>
	public void ResetLocks()
	{
		// Titles must be read before any is turned grey, or the saved coloured value would already
		// be grey; the flag limits this to the first call.
		if (!gotTextColorsFlag)
		{
			GetTextColors();
		}
		if (!GameControler_Script.levelsZone2[0].unlockedFlag)
		{
			transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone2/Visual_Group/title").GetComponent<UILabel>().color = colorsBW[0];
			transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone2/Visual_Group/Visual").renderer.material.SetFloat("_Strength", 0f);
			transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone2/Visual_Group/CollectEnoughStars").localPosition = new Vector3(0f, 0f, -5f);
			transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone2/Stars_Group").localPosition = new Vector3(0f, 1000f, 0f);
		}
		else
		{
			// Looked up with a global GameObject.Find on a partial path, unlike the
			// transform.Find lookups around it.
			GameObject.Find("ZoneSelectZonesGroup/Visual_Group/Zone2/Visual_Group/title").GetComponent<UILabel>().color = colorsColored[0];
			transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone2/Visual_Group/Visual").renderer.material.SetFloat("_Strength", 1f);
			transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone2/Visual_Group/CollectEnoughStars").localPosition = new Vector3(0f, 1000f, -5f);
			transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone2/Stars_Group").localPosition = new Vector3(0f, 0f, 0f);
		}
		if (!GameControler_Script.levelsZone3[0].unlockedFlag)
		{
			GameObject.Find("ZoneSelectZonesGroup/Visual_Group/Zone3/Visual_Group/title").GetComponent<UILabel>().color = colorsBW[1];
			transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone3/Visual_Group/Visual").renderer.material.SetFloat("_Strength", 0f);
			transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone3/Visual_Group/CollectEnoughStars").localPosition = new Vector3(0f, 0f, -5f);
			transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone3/Stars_Group").localPosition = new Vector3(0f, 1000f, 0f);
		}
		else
		{
			GameObject.Find("ZoneSelectZonesGroup/Visual_Group/Zone3/Visual_Group/title").GetComponent<UILabel>().color = colorsColored[1];
			transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone3/Visual_Group/Visual").renderer.material.SetFloat("_Strength", 1f);
			transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone3/Visual_Group/CollectEnoughStars").localPosition = new Vector3(0f, 1000f, -5f);
			transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone3/Stars_Group").localPosition = new Vector3(0f, 0f, 0f);
		}
		if (!GameControler_Script.levelsZoneHard1[0].unlockedFlag)
		{
			GameObject.Find("ZoneSelectZonesGroup/Visual_Group/ZoneHard/Visual_Group/title").GetComponent<UILabel>().color = colorsBW[2];
			transform.Find("ZoneSelectZonesGroup/Visual_Group/ZoneHard/Visual_Group/Visual").renderer.material.SetFloat("_Strength", 0f);
			transform.Find("ZoneSelectZonesGroup/Visual_Group/ZoneHard/Visual_Group/CollectEnoughStars").localPosition = new Vector3(0f, 0f, -5f);
			transform.Find("ZoneSelectZonesGroup/Visual_Group/ZoneHard/Stars_Group").localPosition = new Vector3(0f, 1000f, 0f);
		}
		else
		{
			GameObject.Find("ZoneSelectZonesGroup/Visual_Group/ZoneHard/Visual_Group/title").GetComponent<UILabel>().color = colorsColored[2];
			transform.Find("ZoneSelectZonesGroup/Visual_Group/ZoneHard/Visual_Group/Visual").renderer.material.SetFloat("_Strength", 1f);
			transform.Find("ZoneSelectZonesGroup/Visual_Group/ZoneHard/Visual_Group/CollectEnoughStars").localPosition = new Vector3(0f, 1000f, -5f);
			transform.Find("ZoneSelectZonesGroup/Visual_Group/ZoneHard/Stars_Group").localPosition = new Vector3(0f, 0f, 0f);
		}
		SetStarsCollected();
	}
	
	/// <summary>
	/// Sums starsCollected over each zone's levels and shows the sum against a fixed total of 33
	/// per zone, the hard zone included.
	/// </summary>
	private void SetStarsCollected()
	{
		int i = 0;
		int totalStars = 0;
		for (i = 0; i < GameControler_Script.numberOfLevelsZone1; i++)
		{
			totalStars += GameControler_Script.levelsZone1[i].starsCollected;
		}
		transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone1/Stars_Group/starsCollected").GetComponent<UILabel>().text = totalStars + "/33";
		totalStars = 0;
		for (i = 0; i < GameControler_Script.numberOfLevelsZone2; i++)
		{
			totalStars += GameControler_Script.levelsZone2[i].starsCollected;
		}
		transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone2/Stars_Group/starsCollected").GetComponent<UILabel>().text = totalStars + "/33";
		totalStars = 0;
		for (i = 0; i < GameControler_Script.numberOfLevelsZone3; i++)
		{
			totalStars += GameControler_Script.levelsZone3[i].starsCollected;
		}
		transform.Find("ZoneSelectZonesGroup/Visual_Group/Zone3/Stars_Group/starsCollected").GetComponent<UILabel>().text = totalStars + "/33";
		totalStars = 0;
		for (i = 0; i < GameControler_Script.numberOfLevelsZoneHard1; i++)
		{
			totalStars += GameControler_Script.levelsZoneHard1[i].starsCollected;
		}
		transform.Find("ZoneSelectZonesGroup/Visual_Group/ZoneHard/Stars_Group/starsCollected").GetComponent<UILabel>().text = totalStars + "/33";
	}
	
	/// <summary>
	/// Wobbles each button visual from two Perlin noise samples, using time * 0.7 plus a per-index
	/// phase of 1/(count + 1) so the buttons move out of step.
	/// </summary>
	private void ButtonDance()
	{
		float x = 0f;
		float y = 0f;
		float perlinOffsetValue = 1f / (allButtonVTlist.Length + 1f);
		for (int i = 0; i < buttonTlist.Length; i++)
		{
			// x and y fall roughly in -0.2..0.2; for ordinary buttons that gives up to about 0.1
			// offset, 10 degrees of tilt and a 1.1 scale.
			x = (Mathf.PerlinNoise(Time.time * 0.7f + perlinOffsetValue * i, 0f) - 0.5f) * 0.4f;
			y = (Mathf.PerlinNoise(0f, Time.time * 0.7f + perlinOffsetValue * i) - 0.5f) * 0.4f;
			allButtonVTlist[i].localPosition = new Vector3(x * 0.5f, y * 0.5f, 0f);
			allButtonVTlist[i].localEulerAngles = new Vector3(0f, 0f, x * 50f);
			allButtonVTlist[i].localScale = new Vector3(x / 2f + 1f, y / 2f + 1f, 1f);
		}
		for (int i = buttonTlist.Length; i < buttonTlist.Length + zoneButtonsTList.Length; i++)
		{
			// Zone visuals use a fifth of that movement and 4 degrees per unit of x. A locked
			// zone's visual is skipped and keeps the pose it last had.
			if ((i != buttonTlist.Length + 1 || GameControler_Script.levelsZone2[0].unlockedFlag) && (i != buttonTlist.Length + 2 || GameControler_Script.levelsZone3[0].unlockedFlag) && (i != buttonTlist.Length + 3 || GameControler_Script.levelsZoneHard1[0].unlockedFlag))
			{
				x = (Mathf.PerlinNoise(Time.time * 0.7f + perlinOffsetValue * i, 0f) - 0.5f) * 0.4f;
				y = (Mathf.PerlinNoise(0f, Time.time * 0.7f + perlinOffsetValue * i) - 0.5f) * 0.4f;
				allButtonVTlist[i].localPosition = new Vector3(x * 0.1f, y * 0.1f, 0f);
				allButtonVTlist[i].localEulerAngles = new Vector3(0f, 0f, x * 4f);
				allButtonVTlist[i].localScale = new Vector3(x / 10f + 1f, y / 10f + 1f, 1f);
			}
		}
		// Covers the buy and preview segments, which wobble like ordinary buttons.
		for (int i = buttonTlist.Length + zoneButtonsTList.Length; i < allButtonVTlist.Length; i++)
		{
			x = (Mathf.PerlinNoise(Time.time * 0.7f + perlinOffsetValue * i, 0f) - 0.5f) * 0.4f;
			y = (Mathf.PerlinNoise(0f, Time.time * 0.7f + perlinOffsetValue * i) - 0.5f) * 0.4f;
			allButtonVTlist[i].localPosition = new Vector3(x * 0.5f, y * 0.5f, 0f);
			allButtonVTlist[i].localEulerAngles = new Vector3(0f, 0f, x * 50f);
			allButtonVTlist[i].localScale = new Vector3(x / 2f + 1f, y / 2f + 1f, 1f);
		}
	}
	
	/// <summary>
	/// Shows VideoGroup at the origin and blocks menu clicks. Outside the editor it plays the clip
	/// named "preview_zone" plus the zone number; in the editor, CallVideoFinished reports
	/// completion after 1.5 seconds.
	/// </summary>
	private void PlayVideo(int zoneNumber)
	{
		videoPlaying = true;
		MenuSelect_Script.disableAllClicks = true;
		transform.Find("VideoGroup").localPosition = new Vector3(0f, 0f, 0f);
		if (!Application.isEditor)
		{
			CombinedVideoPlayer_Script.instance.InitVideo();
			CombinedVideoPlayer_Script.instance.PlayVideo("preview_zone" + zoneNumber);
		}
		else
		{
			// Started by method name, so this string must match CallVideoFinished.
			StartCoroutine("CallVideoFinished");
		}
	}
	
	private void OnEnable()
	{
	}
	
	private void OnDisable()
	{
	}
	
	/// <summary>
	/// Both end handlers undo PlayVideo: they clear videoPlaying, re-enable menu clicks and move
	/// VideoGroup off to y 1000.
	/// </summary>
	public void VideoPlayBackCompletedNormally()
	{
		Debug.Log("Video playback complete");
		videoPlaying = false;
		MenuSelect_Script.disableAllClicks = false;
		transform.Find("VideoGroup").localPosition = new Vector3(0f, 1000f, 0f);
	}
	
	private void VideoPlaybackEndedBySkipButton()
	{
		Debug.Log("Video playback ended by Skip Button");
		videoPlaying = false;
		MenuSelect_Script.disableAllClicks = false;
		transform.Find("VideoGroup").localPosition = new Vector3(0f, 1000f, 0f);
	}
	
	private IEnumerator CallVideoFinished()
	{
		yield return new WaitForSeconds(1.5f);
		VideoPlayBackCompletedNormally();
	}
	
	/// <summary>
	/// Uses Color.grayscale for all three channels and forces alpha to 1.
	/// </summary>
	private Color ReturnGrayScale(Color inputColor)
	{
		return new Color(inputColor.grayscale, inputColor.grayscale, inputColor.grayscale, 1f);
	}
	
	/// <summary>
	/// Paths start at the scene root, so this expects the screen at MenuGroup/ZoneSelectScreen.
	/// Indices 0, 1 and 2 are zone 2, zone 3 and the hard zone.
	/// </summary>
	private void GetTextColors()
	{
		colorsColored = new Color[3];
		colorsBW = new Color[3];
		colorsColored[0] = GameObject.Find("MenuGroup/ZoneSelectScreen/ZoneSelectZonesGroup/Visual_Group/Zone2/Visual_Group/title").GetComponent<UILabel>().color;
		colorsColored[1] = GameObject.Find("MenuGroup/ZoneSelectScreen/ZoneSelectZonesGroup/Visual_Group/Zone3/Visual_Group/title").GetComponent<UILabel>().color;
		colorsColored[2] = GameObject.Find("MenuGroup/ZoneSelectScreen/ZoneSelectZonesGroup/Visual_Group/ZoneHard/Visual_Group/title").GetComponent<UILabel>().color;
		colorsBW[0] = ReturnGrayScale(GameObject.Find("MenuGroup/ZoneSelectScreen/ZoneSelectZonesGroup/Visual_Group/Zone2/Visual_Group/title").GetComponent<UILabel>().color);
		colorsBW[1] = ReturnGrayScale(GameObject.Find("MenuGroup/ZoneSelectScreen/ZoneSelectZonesGroup/Visual_Group/Zone3/Visual_Group/title").GetComponent<UILabel>().color);
		colorsBW[2] = ReturnGrayScale(GameObject.Find("MenuGroup/ZoneSelectScreen/ZoneSelectZonesGroup/Visual_Group/ZoneHard/Visual_Group/title").GetComponent<UILabel>().color);
		gotTextColorsFlag = true;
	}
}
