/*
 * Puts Google Play or Amazon in-app billing behind one surface used by the shop screen. Start
 * makes the object a persistent singleton, fills the four product ids, then binds and initializes
 * the store chosen by GameControler_Script.currentAndroidBuildType. The public coroutines either
 * fake success after one second in the editor or make Java calls through AndroidManager_Script.
 * Results come back later through AndroidManager_Script events subscribed in OnEnable. Each
 * handler forwards to the Shop_Script on "ShopScreen(Clone)" when that object exists. Product
 * indices 0 to 3 are shared with the shop's price array and purchase callbacks.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Holds a store product id and its display price for ProductIDsSuccess.
/// </summary>
public class StoreKitProductClass
{
	public string productIdentifier;
	public string formattedPrice;
	
	public StoreKitProductClass()
	{
		productIdentifier = "";
		formattedPrice = "";
	}
	
	public StoreKitProductClass(string pID, string fp)
	{
		productIdentifier = pID;
		formattedPrice = fp;
	}
}

/// <summary>
/// Holds the product id of a finished purchase for PurchaseSuccess.
/// </summary>
public class StoreKitTransactionClass
{
	public string productIdentifier;
	
	public StoreKitTransactionClass()
	{
		productIdentifier = "";
	}
	
	public StoreKitTransactionClass(string pID)
	{
		productIdentifier = pID;
	}
}


public class IAP_Script : MonoBehaviour {

	public static IAP_Script instance;
	
	string[] productIDList;
	/// <summary>
	/// Slots stay null until a price for that index arrives.
	/// </summary>
	string[] productPrices = new string[4];
	
	/// <summary>
	/// Set only on the editor path of PurchaseProduct and read by PurchaseSuccess in the editor.
	/// </summary>
	int index;
	
	#region AndroidManager Listeners
	
	void OnEnable()
	{	
		AndroidManager_Script.mainOnGetAvailableItemsEvent += ProductIDsSuccessAndroid;
		AndroidManager_Script.mainOnPurchaseSuccessEvent += PurchaseSuccessAndroid;
		AndroidManager_Script.mainOnPurchaseFailEvent += PurchaseFailed;
		AndroidManager_Script.mainOnGetAvailableItemsFailedEvent += ProductIDsFailed;
		// Restored items use the same handler as new purchases.
		AndroidManager_Script.mainOnGetPurchasedItemsSuccessEvent += PurchaseSuccessAndroid;
		AndroidManager_Script.mainOnGetPurchasedItemsFailedEvent += RestorePurchaseFailed; 
	}
	
	
	void OnDisable() 
	{
		AndroidManager_Script.mainOnGetAvailableItemsEvent -= ProductIDsSuccessAndroid;
		AndroidManager_Script.mainOnPurchaseSuccessEvent -= PurchaseSuccessAndroid;
		AndroidManager_Script.mainOnPurchaseFailEvent -= PurchaseFailed;
		AndroidManager_Script.mainOnGetAvailableItemsFailedEvent -= ProductIDsFailed;
		AndroidManager_Script.mainOnGetPurchasedItemsSuccessEvent -= PurchaseSuccessAndroid;
		AndroidManager_Script.mainOnGetPurchasedItemsFailedEvent -= RestorePurchaseFailed; 
	}
	
	#endregion
	
	
	void Start () 
	{
		DontDestroyOnLoad(gameObject);
		instance = this;
	
		productIDList = new string[4];
		productIDList[0] = "room2unlock";
		productIDList[1] = "room3unlock";
		productIDList[2] = "hardroom1unlock";
		productIDList[3] = "allunlock";
		
		BindService();
		Init();
	}
	
	public IEnumerator GetProductsIDs()
	{
		if(Application.isEditor)
		{
			yield return new WaitForSeconds(1f);
			
			ProductIDsSuccess(null);
		}
		else
		{
			GetAvailableItemsForPurchase();
		}
	}
	
	void ProductIDsSuccessAndroid(ItemData itemData)
	{
		print("ProductIDsSuccessAndroid START");
		// Each event carries one item, so the shop receives the whole price array once per item,
		// filled a little more each time.
		StoreKitProductClass[] productList = new StoreKitProductClass[1];
		// The price is the currency unit joined directly to the amount.
		productList[0] = new StoreKitProductClass(itemData.sku, "" + itemData.currencyUnit + itemData.itemPrice);
		print("ProductIDsSuccessANDROID END");
		ProductIDsSuccess(productList);
	}
	
	void ProductIDsSuccess(StoreKitProductClass[] productList)
	{
		print("ProductIDsSuccess START");
		
		// A local variable, separate from the index field.
		int index = 0;
		
		if(Application.isEditor)
		{
			productPrices[0] = "$0.99";
			productPrices[1] = "$0.99";
			productPrices[2] = "$0.99";
			productPrices[3] = "$2.99";
		}
		else
		{
			foreach(StoreKitProductClass item in productList)
			{
				index = GetProductIndex(item.productIdentifier);
				// Ids not in productIDList are skipped.
				if(index != -1)
				{
					productPrices[index] = item.formattedPrice;
				}
			}
		}
		
		print("ProductIDsSuccess END");
		
		if(GameObject.Find("ShopScreen(Clone)"))
			GameObject.Find("ShopScreen(Clone)").GetComponent<Shop_Script>().SetProductData(productPrices);
	}
	
	void ProductIDsFailed(string error)
	{
		// In the editor the error log is skipped, but the shop is still told.
		if(Application.isEditor)
		{

		}
		else
		{
			Debug.Log("Product IDs Failed. Error is = " + error);
		}
		
		if(GameObject.Find("ShopScreen(Clone)"))
			GameObject.Find("ShopScreen(Clone)").GetComponent<Shop_Script>().ProductDataFailed();
	}
	
	public IEnumerator PurchaseProduct(int tempIndex)
	{
		if(Application.isEditor)
		{
			yield return new WaitForSeconds(1f);
			
			index = tempIndex;
			
			PurchaseSuccess(null);
		}
		else
		{
			PurchaseItem(productIDList[tempIndex]);
		}
	}
	
	void PurchaseSuccessAndroid(PurchasedItemData purchasedSuccess)
	{
		// An empty sku means the restore found nothing to restore.
		if(purchasedSuccess.sku == "")
		{
			if(GameObject.Find("ShopScreen(Clone)"))
				GameObject.Find("ShopScreen(Clone)").GetComponent<Shop_Script>().RestorePurchaseSuccessEmpty();
		}
		else
		{

				StoreKitTransactionClass tempTransaction = new StoreKitTransactionClass(purchasedSuccess.sku);

				// Restored and new purchases both go to the shop through PurchaseSuccess. An
				// unknown sku becomes index -1 and is passed on unchanged.
				PurchaseSuccess(tempTransaction);
		}
	}
	
	void PurchaseSuccess(StoreKitTransactionClass transaction)
	{
		if(Application.isEditor)
		{
			if(GameObject.Find("ShopScreen(Clone)"))
				GameObject.Find("ShopScreen(Clone)").GetComponent<Shop_Script>().PurchaseSuccess(index);
		}
		else
		{
			if(GameObject.Find("ShopScreen(Clone)"))
				GameObject.Find("ShopScreen(Clone)").GetComponent<Shop_Script>().PurchaseSuccess(GetProductIndex(transaction.productIdentifier));
		}
	}
	
	void PurchaseFailed(string error)
	{
		if(Application.isEditor)
		{

		}
		else
		{
			Debug.Log("Purchase Failed. Error is = " + error);
		}
		
		if(GameObject.Find("ShopScreen(Clone)"))
			GameObject.Find("ShopScreen(Clone)").GetComponent<Shop_Script>().PurchaseFailed();
	}
	
	public IEnumerator RestorePurchases()
	{
		if(Application.isEditor)
		{
			yield return new WaitForSeconds(1f);
			
			RestorePurchaseSuccess();
		}
		else
		{
			GetPurchasedItems();
		}
	}
	
	void RestorePurchaseSuccess()
	{ 
		// In this file only the editor path of RestorePurchases reaches this method; on a device,
		// restores arrive through PurchaseSuccessAndroid.
		if(GameObject.Find("ShopScreen(Clone)"))
			GameObject.Find("ShopScreen(Clone)").GetComponent<Shop_Script>().RestorePurchaseSuccess();
	}
	
	void RestorePurchaseFailed(string error)
	{
		if(Application.isEditor)
		{

		}
		else
		{
			Debug.Log("Purchase Failed. Error is = " + error);
		}
		
		if(GameObject.Find("ShopScreen(Clone)"))
			GameObject.Find("ShopScreen(Clone)").GetComponent<Shop_Script>().RestorePurchaseFailed();
	}
	
	
	
	
	
	
	
	/// <summary>
	/// Linear search over the ids: "allunlock" gives 3, and any other string not in the list gives
	/// -1.
	/// </summary>
	int GetProductIndex(string pID)
	{
		for(int i = 0; i < productIDList.Length; i++)
		{
			if(pID == productIDList[i])
			{
				return i;
			}
		}
		
		return -1;
	}
	

	
	#region Implementation Methods
	
	/// <summary>
	/// Google binds here and only logs in Init. Amazon logs here and registers its observer in
	/// Init. Both methods must run, as Start does. Other build types do nothing.
	/// </summary>
	void BindService()
	{
		if(GameControler_Script.currentAndroidBuildType == androidBuildType.GooglePlayStore)
		{
			if(!Application.isEditor)
				AndroidManager_Script.jo.Call("bindService");
		}
		else if(GameControler_Script.currentAndroidBuildType == androidBuildType.Amazon)
		{
			Debug.Log("In-App Init Success");
		}
	}
	
	void Init()
	{
		if(GameControler_Script.currentAndroidBuildType == androidBuildType.GooglePlayStore)
		{
			Debug.Log("In-App Init Success");
		}
		else if(GameControler_Script.currentAndroidBuildType == androidBuildType.Amazon)
		{
			if(!Application.isEditor)
				AndroidManager_Script.ajo.Call("registerObserver");
		}
	}

	
	void GetAvailableItemsForPurchase()
	{
		if(GameControler_Script.currentAndroidBuildType == androidBuildType.GooglePlayStore)
		{
			Debug.Log("Calling queryingForItemsAvailableForPurchase from IAP_Script");
			// The whole id array is wrapped in object[] so Java receives it as one argument.
			AndroidManager_Script.jo.Call("queryingForItemsAvailableForPurchase", new object[]{productIDList});
		}
		else if(GameControler_Script.currentAndroidBuildType == androidBuildType.Amazon)
		{
			Debug.Log("Calling initiateItemDataRequestWithIds from IAP_Script");
			AndroidManager_Script.ajo.Call("initiateItemDataRequestWithIds", new object[]{productIDList});
			Debug.Log("Calling initiateItemDataRequestWithIds from IAP_Script END");
		}
	}
	
	void PurchaseItem(string itemId)
	{
		if(GameControler_Script.currentAndroidBuildType == androidBuildType.GooglePlayStore)
		{
			// Google receives a tag made of "GoogleIAP_" plus the sku, along with the sku itself.
			AndroidManager_Script.jo.Call("purchaseItem", "GoogleIAP_" + itemId, itemId);
		}
		else if(GameControler_Script.currentAndroidBuildType == androidBuildType.Amazon)
		{
			AndroidManager_Script.lastPurchaseRequestItemSku = itemId;
			AndroidManager_Script.ajo.Call("initiatePurchaseRequest", new object[]{itemId});
		}
	}
	
	void GetPurchasedItems()
	{
		string restorePurchaseToken = "ResorePurchaseToken";
		
		if(GameControler_Script.currentAndroidBuildType == androidBuildType.GooglePlayStore)
		{
			Debug.Log("Calling GetPurchasedItems");
			AndroidManager_Script.jo.Call("queryingForPurchasedItems", restorePurchaseToken);
			Debug.Log("Calling GetPurchasedItems END");
		}
		else if(GameControler_Script.currentAndroidBuildType == androidBuildType.Amazon)
		{

		}
	}

	#endregion
}
