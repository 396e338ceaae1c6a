// Stand-in for the store's Java plugins behind AndroidJavaObject (Google Play billing with the
// Batch offers listener, and Amazon in-app purchasing): outside services that are not rebuilt.
// It answers unpaid, as the Java plugin would for someone who has not paid: an item query answers
// each product with its price, a purchase answers failed, a restore answers that nothing was
// bought. Only a test's own call (AnswerPaid) makes a purchase answer paid. The answers go by
// UnitySendMessage to the game's "AndroidManager" object.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class BillingPlugin
{
	public const string GoogleClass = "com.plugins.billing.GooglePlayBilling";
	public const string AmazonClass = "com.plugins.billing.AmazonBilling";
	const string Receiver = "AndroidManager";

	/// <summary>The store's catalogue: product id, currency, price.</summary>
	public static readonly Dictionary<string, string> prices = new Dictionary<string, string>
	{
		{ "room2unlock", "0.99" }, { "room3unlock", "0.99" }, { "hardroom1unlock", "0.99" }, { "allunlock", "2.99" }
	};
	public static readonly List<string> calls = new List<string>();
	/// <summary>What the plugin answered the game: method and message.</summary>
	public static readonly List<string> answers = new List<string>();
	static readonly List<string> bought = new List<string>();
	static bool paid;
	static string[] offer;
	static bool listening;
	/// <summary>Host side: the store can't be reached, so nothing answers.</summary>
	public static bool offline;

	[ModuleInitializer]
	internal static void Register()
	{
		AndroidJavaObject.plugins[GoogleClass] = Call;
		AndroidJavaObject.plugins[AmazonClass] = Call;
	}

	/// <summary>Test side only: from now on a purchase is paid for.</summary>
	public static void AnswerPaid() { paid = true; }
	/// <summary>Test side only: an offer the Batch service redeemed ("UNLOCK_ROOM_2^UNLOCK_ROOM_3", title, text).</summary>
	public static void RedeemOffer(string codes, string title, string text)
	{
		offer = new[] { codes, title, text };
		if (listening) SendOffer();
	}
	public static void Reset() { paid = false; offer = null; listening = false; offline = false; bought.Clear(); calls.Clear(); answers.Clear(); }

	static void Call(string method, object[] args)
	{
		calls.Add(method);
		if (offline) return;
		if (method == "queryingForItemsAvailableForPurchase" || method == "initiateItemDataRequestWithIds")
		{
			foreach (string sku in (string[])args[0])
				if (prices.ContainsKey(sku)) Send("onItemData", sku + "|$|" + prices[sku]);
				else Send("onItemDataFailed", "unknown product " + sku);
		}
		else if (method == "purchaseItem" || method == "initiatePurchaseRequest")
		{
			string sku = (string)args[args.Length - 1];
			if (!paid) { Send("onPurchaseFailed", "payment declined"); return; }
			bought.Add(sku);
			Send("onPurchaseSucceeded", sku);
		}
		else if (method == "queryingForPurchasedItems")
		{
			if (bought.Count == 0) Send("onPurchasedItem", "");
			foreach (string sku in bought) Send("onPurchasedItem", sku);
		}
		else if (method == "startBatchListeninig")
		{
			listening = true;
			if (offer != null) SendOffer();
		}
	}

	static void SendOffer()
	{
		Send("onBatchOfferRedeemed", string.Join("|", offer));
		offer = null;
	}

	static void Send(string method, string message)
	{
		answers.Add(method + " " + message);
		AndroidJavaObject.UnitySendMessage(Receiver, method, message);
	}
}
