using UnityEngine;
using System;

/// <summary>
/// Lives on "AndroidManager" and is kept across scene loads. It makes the Java objects of the
/// build's store (jo: Google Play billing and the Batch offers listener, ajo: Amazon) and turns the
/// Java side's messages into the events IAP_Script listens to.
/// </summary>
public class AndroidManager_Script : MonoBehaviour {

	public static AndroidJavaObject jo;
	public static AndroidJavaObject ajo;
	public static string lastPurchaseRequestItemSku = "";

	public static event Action<ItemData> mainOnGetAvailableItemsEvent;
	public static event Action<string> mainOnGetAvailableItemsFailedEvent;
	public static event Action<PurchasedItemData> mainOnPurchaseSuccessEvent;
	public static event Action<string> mainOnPurchaseFailEvent;
	public static event Action<PurchasedItemData> mainOnGetPurchasedItemsSuccessEvent;
	public static event Action<string> mainOnGetPurchasedItemsFailedEvent;

	void Awake () {
		DontDestroyOnLoad(gameObject);
		if(GameControler_Script.currentAndroidBuildType == androidBuildType.Amazon){
			ajo = new AndroidJavaObject("com.plugins.billing.AmazonBilling");
		}else{
			jo = new AndroidJavaObject("com.plugins.billing.GooglePlayBilling");
		}
	}

	//************* messages from the Java side *************//
	void onItemData(string skuCurrencyPrice){
		string[] v = skuCurrencyPrice.Split('|');
		if(mainOnGetAvailableItemsEvent != null) mainOnGetAvailableItemsEvent(new ItemData(v[0], v[1], v[2]));
	}

	void onItemDataFailed(string error){
		if(mainOnGetAvailableItemsFailedEvent != null) mainOnGetAvailableItemsFailedEvent(error);
	}

	void onPurchaseSucceeded(string sku){
		if(mainOnPurchaseSuccessEvent != null) mainOnPurchaseSuccessEvent(new PurchasedItemData(sku));
	}

	void onPurchaseFailed(string error){
		if(mainOnPurchaseFailEvent != null) mainOnPurchaseFailEvent(error);
	}

	void onPurchasedItem(string sku){
		if(mainOnGetPurchasedItemsSuccessEvent != null) mainOnGetPurchasedItemsSuccessEvent(new PurchasedItemData(sku));
	}

	void onPurchasedItemsFailed(string error){
		if(mainOnGetPurchasedItemsFailedEvent != null) mainOnGetPurchasedItemsFailedEvent(error);
	}

	/// <summary>
	/// codes^codes|title|text: MenuSelect_Script applies it when the menu next starts.
	/// </summary>
	void onBatchOfferRedeemed(string offer){
		string[] v = offer.Split('|');
		MenuSelect_Script.batchOfferRedeemed = v[0];
		MenuSelect_Script.batchTitle = v[1];
		MenuSelect_Script.batchDesc = v[2];
	}
}
