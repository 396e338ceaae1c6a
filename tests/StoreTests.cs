/*
 * Exercises the shop through the billing plugin double: connecting and pricing, failed and paid
 * purchases, restore, the Amazon build type, the remove-ads popup over the shop, the main-menu
 * interstitial, and purchase messages sent to AndroidManager. A purchase fails until
 * BillingPlugin.AnswerPaid has been called. Status messages in the busy group are compared with
 * the localized menuStrings entries, not with fixed text.
 */
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
	static string BusyText { get { return Get<UILabel>("Busy_Group/text").text; } }
	/// <summary>
	/// Looks up a localized menu string by its menuKeys index.
	/// </summary>
	static string Text(menuKeys key) { return Localization_Script.instance.menuStrings[(int)key]; }

	static void OpenShop()
	{
		StartMenu();
		Tap("MainShop/ShopButton");
		// Three frames give the shop time to query items and fill in prices.
		Engine.Frames(3);
	}

	[Fact]
	public void ShopConnectsAndShowsPricesOrGivesUp()
	{
		OpenShop();
		Assert.Contains("queryingForItemsAvailableForPurchase", BillingPlugin.calls);
		Assert.Equal("$2.99", Get<UILabel>("Frame_4/price").text);
		Assert.Equal("$0.99", Get<UILabel>("Frame_1/price").text);
		// Once connected, the busy group is moved out to y 1000.
		Assert.Equal(1000f, Find("ShopScreen(Clone)/Busy_Group").transform.localPosition.y);

		Restart();
		StartMenu();
		Tap("MainShop/ShopButton");
		// Escape while connecting shows the failure text and placeholder prices; 2.1 seconds later
		// the buy button is moved out of view.
		Key(KeyCode.Escape);
		Engine.Frames(2);
		Assert.Equal(Text(menuKeys.ShopConnectingFailed), BusyText);
		Assert.Equal("--.--", Get<UILabel>("Frame_1/price").text);
		Engine.RunFor(2.1f);
		Assert.Equal(1000f, Find("Frames_Group/Frame_1/buybutton1").transform.localPosition.y);

		Restart();
		// With the plugin offline the shop still says connecting after 5.5 seconds; Close turns
		// this into the failure text.
		BillingPlugin.offline = true;
		OpenShop();
		Engine.RunFor(5.5f);
		Assert.Equal(Text(menuKeys.ShopConnecting) + "...", BusyText);
		Tap("closeButton/CloseButton");
		Assert.Equal(Text(menuKeys.ShopConnectingFailed), BusyText);
	}

	[Fact]
	public void UnpaidPurchaseFailsAndAPaidOneUnlocksTheZone()
	{
		OpenShop();
		// Without AnswerPaid the purchase fails and zone 2 stays locked; the 2.1-second wait
		// follows the message before the paid attempt.
		Tap("Frame_1/buybutton1");
		Engine.Frame();
		Assert.Equal(Text(menuKeys.ShopPurchaseFailed), BusyText);
		Assert.False(GameControler_Script.zone2Unlock || GameControler_Script.levelsZone2[0].unlockedFlag);
		Engine.RunFor(2.1f);
		BillingPlugin.AnswerPaid();
		Tap("Frame_1/buybutton1");
		Engine.Frame();
		Assert.Equal(Text(menuKeys.ShopPurchaseSuccessful), BusyText);
		Assert.True(GameControler_Script.zone2Unlock && GameControler_Script.levelsZone2[0].unlockedFlag);
		Assert.Equal(0f, Find("Frame_1/bought").transform.localPosition.y);
		// Reloading the saved values shows that the unlock was stored.
		PlayerPrefs.Reload();
		Assert.Equal(1, PlayerPrefs.GetInt("zone2Unlock", 0));
	}

	[Fact]
	public void ZoneSelectBuyButtonBuysAsSoonAsPricesArrive()
	{
		PlayerPrefs.SetString("levelsZone1_0", "1,1,0,1,0");
		StartMenu();
		ZoneSelectScreen_Script.zoneToStart = ZoneSelectScreen_Script.zoneToDisplay = 3;
		Tap("MainTapToStart/TapToStartButton");
		Engine.Frame();
		// The zone select buy button opens the shop and calls purchaseItem once prices arrive,
		// within four frames; unpaid, the purchase fails.
		Tap("Buy3/BuyButton3");
		Engine.Frames(4);
		Assert.Contains("purchaseItem", BillingPlugin.calls);
		Assert.Equal(Text(menuKeys.ShopPurchaseFailed), BusyText);
		Assert.False(GameControler_Script.zone3Unlock);
	}

	[Fact]
	public void RestoreFindsNothingOrBringsBackAPaidRoom()
	{
		OpenShop();
		// With no purchases, restore reports that there is nothing to restore.
		Tap("ShopRestore/RestoreButton");
		Engine.Frame();
		Assert.Equal(Text(menuKeys.ShopNoPurchaseToRestore), BusyText);
		Engine.RunFor(2.1f);
		BillingPlugin.AnswerPaid();
		Tap("Frame_2/buybutton2");
		Engine.RunFor(2.1f);
		// After a paid purchase on Frame_2, the zone 3 flags are cleared so that restore has to
		// set them again.
		GameControler_Script.zone3Unlock = GameControler_Script.levelsZone3[0].unlockedFlag = false;
		Tap("ShopRestore/RestoreButton");
		Engine.Frame();
		Assert.True(GameControler_Script.zone3Unlock && GameControler_Script.levelsZone3[0].unlockedFlag);
	}

	[Fact]
	public void AmazonBuildGoesThroughItsOwnPluginWithoutRestore()
	{
		// Under the Amazon build type the plugin is called in this order: register, item data
		// request, purchase request; Frame_3 maps to hardroom1unlock and the restore button is
		// hidden.
		GameControler_Script.currentAndroidBuildType = androidBuildType.Amazon;
		OpenShop();
		Assert.Equal("$0.99", Get<UILabel>("Frame_3/price").text);
		Assert.Equal(1000f, Find("ShopScreen(Clone)/ShopRestore").transform.localPosition.y);
		Tap("Frame_3/buybutton3");
		Engine.Frame();
		Assert.Equal(new[] { "registerObserver", "initiateItemDataRequestWithIds", "initiatePurchaseRequest" }, BillingPlugin.calls);
		Assert.Equal("hardroom1unlock", AndroidManager_Script.lastPurchaseRequestItemSku);
		Assert.Equal(Text(menuKeys.ShopPurchaseFailed), BusyText);
	}

	[Fact]
	public void RemoveAdsOverTheShopReturnsToItAndBackClosesIt()
	{
		InterstitialAds.Cache("Remove_Ads");
		OpenShop();
		Vector3 shopAt = Find("ShopScreen(Clone)").transform.localPosition;
		// The shop moves out to x 1000 while the remove-ads popup shows; No returns it with clicks
		// still blocked, and Back removes the shop and unblocks clicks.
		Tap("ShopRemoveAds/ShopRemoveAdsButton");
		Assert.Equal(1000f, Find("ShopScreen(Clone)").transform.localPosition.x);
		Tap("RemoveAdsNo/RemoveAdsNoButton");
		Assert.Null(Find("RemoveAds(Clone)"));
		Assert.Equal(shopAt, Find("ShopScreen(Clone)").transform.localPosition);
		Assert.True(MenuSelect_Script.disableAllClicks);
		Tap("ShopBack/ShopBackButton");
		Assert.Null(Find("ShopScreen(Clone)"));
		Assert.False(MenuSelect_Script.disableAllClicks);
	}

	[Fact]
	public void MainMenuAdShowsWhenDueAndCachedButNotForCategoryA()
	{
		// Only the run without category A shows the cached Main_Menu ad when showAd is set.
		foreach (string category in new[] { "", "A" })
		{
			Restart();
			GameControler_Script.categoryNumber = category;
			MenuSelect_Script.showAd = true;
			InterstitialAds.Cache("Main_Menu");
			StartMenu();
			Assert.Equal(category == "" ? new[] { "Main_Menu" } : new string[0], InterstitialAds.shown);
		}
	}

	[Fact]
	public void PurchaseAnswersMapProductsInOrderAndIgnoreOthers()
	{
		OpenShop();
		// Messages sent to AndroidManager by name: an unknown product changes nothing,
		// hardroom1unlock sets only the hard zone, and allunlock sets the global unlock and both
		// zones.
		GameObject manager = Find("AndroidManager");
		manager.SendMessage("onPurchaseSucceeded", "some_other_product");
		Assert.False(GameControler_Script.zone2Unlock || GameControler_Script.zone3Unlock || GameControler_Script.hardZone1Unlock || GameControler_Script.globalUnlock);
		manager.SendMessage("onPurchaseSucceeded", "hardroom1unlock");
		Assert.True(GameControler_Script.hardZone1Unlock);
		Assert.False(GameControler_Script.zone3Unlock || GameControler_Script.globalUnlock);
		manager.SendMessage("onPurchaseSucceeded", "allunlock");
		Assert.True(GameControler_Script.globalUnlock && GameControler_Script.zone2Unlock && GameControler_Script.zone3Unlock);
	}
}
