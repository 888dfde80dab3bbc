// Stand-in for the Google Play billing plug-in (SA_Singleton<AndroidInAppPurchaseManager>,
// BillingResult, GooglePurchaseTemplate, GooglePurchaseState). There is no store on this machine:
// setup never finishes, and a purchase is answered on the next frame as not paid (state Purchased
// when the product is already owned, as Google answers) unless a test answers it first with
// AnswerPurchase(true).
using System;
using System.Collections.Generic;
using UnityEngine;

public class SA_Singleton<T> where T : class, new()
{
	static T _instance;

	public static T instance
	{
		get { return _instance ??= new T(); }
	}
}

public enum GooglePurchaseState { Purchased, Cancelled }

public class GooglePurchaseTemplate
{
	public string SKU;
	public GooglePurchaseState state;
}

public class BillingResult
{
	public bool isSuccess;
	public GooglePurchaseTemplate purchase;
}

public class AndroidInventory
{
	internal HashSet<string> owned = new HashSet<string>();

	public bool IsProductPurchased(string sku)
	{
		return owned.Contains(sku);
	}
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	public static Action<BillingResult> ActionProductPurchased;
	public static Action<BillingResult> ActionProductConsumed;
	public static Action<BillingResult> ActionBillingSetupFinished;
	public static Action<BillingResult> ActionRetrieveProducsFinished;

	public AndroidInventory inventory = new AndroidInventory();
	string pending;

	public void addProduct(string sku) { }

	public void loadStore() { }

	public void retrieveProducDetails() { }

	public void purchase(string sku)
	{
		pending = sku;
		Host.onFrame -= Decline;
		Host.onFrame += Decline;
	}

	void Decline()
	{
		AnswerPurchase(false);
	}

	public void AnswerPurchase(bool paid)
	{
		Host.onFrame -= Decline;
		string sku = pending;
		pending = null;
		if (paid)
			inventory.owned.Add(sku);
		GooglePurchaseState state = paid || inventory.IsProductPurchased(sku) ? GooglePurchaseState.Purchased : GooglePurchaseState.Cancelled;
		ActionProductPurchased?.Invoke(new BillingResult { isSuccess = paid, purchase = new GooglePurchaseTemplate { SKU = sku, state = state } });
	}

	public void consume(string sku)
	{
		inventory.owned.Remove(sku);
		ActionProductConsumed?.Invoke(new BillingResult { isSuccess = true, purchase = new GooglePurchaseTemplate { SKU = sku, state = GooglePurchaseState.Purchased } });
	}
}
