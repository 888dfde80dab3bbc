/*
 * Registers the game's Google Play product IDs with the Android billing singleton, connects to
 * billing, and routes purchase results to whichever shop UIs exist. init adds the products,
 * subscribes the purchase, consume and setup handlers, then calls loadStore. Once setup succeeds,
 * OnBillingConnected requests product details and OnRetrieveProductsFinised ends the chain, each
 * handler unsubscribing itself after one call. Purchase results go through OnProductPurchased,
 * which consumes most SKUs and then tells UIShopDirector and UIQuickPurchaseManager of success,
 * failure or a restore. All state is static, so one registration serves the whole process.
 */
using UnityEngine;
using System;

public class JBGPPaymentManager : MonoBehaviour
{
	public const string ANDROID_TEST_PURCHASED = "android.test.purchased";
	public const string ANDROID_TEST_CANCELED = "android.test.canceled";
	public const string ANDROID_TEST_REFUNDED = "android.test.refunded";
	public const string ANDROID_TEST_ITEM_UNAVAILABLE = "android.test.item_unavailable";
	/// <summary>
	/// Set to true at the start of init, so later init calls return early;
	/// OnRetrieveProductsFinised sets it again on success.
	/// </summary>
	private static bool _isInited = false;

	static JBGPPaymentManager()
	{
	}

	public static void init()
	{
		// Returning here keeps repeat calls from adding duplicate event subscriptions, which would
		// make each purchase result handled more than once.
		if (_isInited) return;
		_isInited = true;
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct("com.cnrjb2.copcardpack");
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct("com.cnrjb2.spycardpack");
		
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct("com.cnrjb2.weaponmasterrune");
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct("com.cnrjb2.armormasterrune");
		
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct("com.cnrjb2.namemodifycard");
		
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct("com.cnrjb2.gemslv1pack");
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct("com.cnrjb2.gemslv2pack");
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct("com.cnrjb2.gemscombinedpack");
		
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct("com.cnrjb2.limitedweaponpack");
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct("com.cnrjb2.limitedarmorpack");
		
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct("com.cnrjb2.sprintpotionpacksmall");
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct("com.cnrjb2.sprintpotionpackbig");
		
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct("com.cnrjb2.ragepotionpacksmall");
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct("com.cnrjb2.ragepotionpackbig");
		
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct("com.cnrjb2.recoverypotionpacksmall");
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct("com.cnrjb2.recoverypotionpackbig");

		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct("com.cnrjb2.consumablescombinedpack");
		
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct("com.cnrjb2.coinsx30");	
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct("com.cnrjb2.coinsx160");	
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct("com.cnrjb2.coinsx660");	

		// Handlers are attached before loadStore so the setup-finished callback has a listener
		// when it fires.
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

		SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();
	}

	public static void purchase(string SKU)
	{
		SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(SKU);
	}

	public static string GeneratePayloadID()
	{
		return "abcdef12345";
	}

	/// <summary>
	/// Forwards to the billing manager only when the inventory lists the SKU as purchased, so a SKU
	/// not owned or already consumed is ignored.
	/// </summary>
	public static void consume(string SKU)
	{
		if (SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(SKU))
		{
			SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(SKU);	
		}
	}
	
	public static bool isInited
	{
		get 
		{
			return _isInited;
		}
	}
	
	/// <summary>
	/// Called only for successful purchase results; consumes the SKU, then reports success to each
	/// shop UI that currently exists.
	/// </summary>
	private static void OnProcessingPurchasedProduct (GooglePurchaseTemplate purchase) 
	{
		consume(purchase.SKU);
		// Casting to UnityEngine.Object makes the comparison use Unity's equality, so a destroyed
		// component also counts as null and is skipped.
		if ((UnityEngine.Object)UIShopDirector.mInstance != (UnityEngine.Object)null)
		{
			UIShopDirector.PurchasedSuccess(purchase.SKU);
		}
		
		if ((UnityEngine.Object)UIQuickPurchaseManager.mInstance != (UnityEngine.Object)null)
		{
			UIQuickPurchaseManager.PurchasedSuccess(purchase.SKU);
		}
	}
	
	private static void OnProcessingConsumeProduct (GooglePurchaseTemplate purchase) 
	{
	}

    private static void verifyLastPurchase()
    {
    }

	/// <summary>
	/// Runs for every purchase result. Example: a successful com.cnrjb2.coinsx30 is consumed in the
	/// try block, then OnProcessingPurchasedProduct calls consume again, which passes it on only if
	/// the inventory still lists it, and reports success.
	/// </summary>
	private static void OnProductPurchased(BillingResult result)
	{
		try
		{
			string sku = result.purchase.SKU;

			// These four SKUs are not consumed here, so they stay owned in the inventory; every
			// other SKU is consumed as soon as the result arrives.
			if (sku == "com.cnrjb2.armormasterrune" || 
			    sku == "com.cnrjb2.weaponmasterrune" || 
			    sku == "com.cnrjb2.limitedarmorpack" || 
			    sku == "com.cnrjb2.limitedweaponpack") 
			{
			}
			else
			{
				consume(sku);
			}
		}
		catch (UnityException e)
		{
			// Only UnityException is caught and logged; handling of the result carries on
			// afterwards.
			Debug.Log("@@@@ exception:" + e.ToString());
		}

		
		if (result.isSuccess) 
		{
			OnProcessingPurchasedProduct(result.purchase);
		}
		else
		{
			string sku = result.purchase.SKU;
			if (sku == "com.cnrjb2.armormasterrune" || 
			    sku == "com.cnrjb2.weaponmasterrune" || 
			    sku == "com.cnrjb2.limitedarmorpack" || 
			    sku == "com.cnrjb2.limitedweaponpack") 
			{
				// Example: a failed result for com.cnrjb2.limitedweaponpack whose purchase state
				// is still Purchased calls RestoreData on both UIs first, then PurchasedFail
				// below.
				if (result.purchase.state == GooglePurchaseState.Purchased)
				{
					if ((UnityEngine.Object)UIShopDirector.mInstance != (UnityEngine.Object)null)
					{
						UIShopDirector.RestoreData(result.purchase.SKU);
					}
					if ((UnityEngine.Object)UIQuickPurchaseManager.mInstance != (UnityEngine.Object)null)
					{
						UIQuickPurchaseManager.RestoreData(result.purchase.SKU);
					}
				}
			}

			// Failure is reported for every failed result, including the restore case above.
			if ((UnityEngine.Object)UIShopDirector.mInstance != (UnityEngine.Object)null)
			{
				UIShopDirector.PurchasedFail(result.purchase.SKU);
			}
			
			if ((UnityEngine.Object)UIQuickPurchaseManager.mInstance != (UnityEngine.Object)null)
			{
				UIQuickPurchaseManager.PurchasedFail(result.purchase.SKU);
			}
		}
	}
	
	/// <summary>
	/// Successful consume results reach OnProcessingConsumeProduct; failed ones are ignored.
	/// </summary>
	private static void OnProductConsumed(BillingResult result)
	{
		if (result.isSuccess) 
		{
			OnProcessingConsumeProduct(result.purchase);
		}
	}

	private static void OnBillingConnected(BillingResult result) 
	{
		// Unsubscribes first so this handler runs only for the first setup result.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		
		if (result.isSuccess) 
		{
			// Product details are requested only after a successful billing connection; a failed
			// setup leaves them unrequested.
			SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
			
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
		}
	}
	
	private static void OnRetrieveProductsFinised(BillingResult result) 
	{
		// Detaches itself, so only the first retrieval result is handled.
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		
		if (result.isSuccess) 
		{
			_isInited = true;
		}
	}
}
