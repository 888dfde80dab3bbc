/*
 * Registers the same product IDs with the iOS StoreKit singleton and maps transaction, restore and
 * receipt-verification events to the shop UIs. init adds products and attaches listeners once, but
 * calls loadStore on every call. A purchase is not reported straight away: OnTransactionComplete
 * asks for receipt verification, and onVerificationResponse later decides between success and
 * failure. Restored transactions and failures are reported directly from OnTransactionComplete,
 * and a finished restore shows a native popup.
 */
using UnityEngine;
using System;
using UnionAssets.FLE;

public class JBIOSPaymentManager
{
	public const string SMALL_PACK = "your.product.id1.here";
	public const string NC_PACK = "your.product.id2.here";

	/// <summary>
	/// Guards registration in init; it is set only after every product and listener has been added.
	/// </summary>
	static bool IsInitialized = false;

	static JBIOSPaymentManager()
	{
	}

	public static void init()
	{
		// Products and listeners are added once so repeated init calls do not stack handlers,
		// while loadStore below still runs each time.
		if (!IsInitialized) 
		{
			ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("com.cnrjb2.copcardpack");
			ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("com.cnrjb2.spycardpack");
			
			ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("com.cnrjb2.weaponmasterrune");
			ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("com.cnrjb2.armormasterrune");
			
			ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("com.cnrjb2.namemodifycard");
			
			ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("com.cnrjb2.gemslv1pack");
			ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("com.cnrjb2.gemslv2pack");
			ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("com.cnrjb2.gemscombinedpack");
			
			ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("com.cnrjb2.limitedweaponpack");
			ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("com.cnrjb2.limitedarmorpack");
			
			ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("com.cnrjb2.sprintpotionpacksmall");
			ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("com.cnrjb2.sprintpotionpackbig");
			
			ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("com.cnrjb2.ragepotionpacksmall");
			ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("com.cnrjb2.ragepotionpackbig");
			
			ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("com.cnrjb2.recoverypotionpacksmall");
			ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("com.cnrjb2.recoverypotionpackbig");

			ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("com.cnrjb2.consumablescombinedpack");
			
			ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("com.cnrjb2.coinsx30");	
			ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("com.cnrjb2.coinsx160");	
			ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("com.cnrjb2.coinsx660");	

			// Verification results arrive through this string-named event rather than the typed
			// events below, and they are what confirm a purchase to the UI.
			ISN_Singleton<IOSInAppPurchaseManager>.instance.addEventListener("verification_response", onVerificationResponse);
		
			ISN_Singleton<IOSInAppPurchaseManager>.instance.OnStoreKitInitComplete += OnStoreKitInitComplete;
			ISN_Singleton<IOSInAppPurchaseManager>.instance.OnTransactionComplete += OnTransactionComplete;
			ISN_Singleton<IOSInAppPurchaseManager>.instance.OnRestoreComplete += OnRestoreComplete;
			IsInitialized = true;
		}

		ISN_Singleton<IOSInAppPurchaseManager>.instance.loadStore();
	}

	//--------------------------------------
	// PUBLIC METHODS
	//--------------------------------------


	public static void buyItem(string productId)
	{
		// Only starts the purchase; the outcome comes back later through OnTransactionComplete.
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct(productId);
	}


	public static void RestorePurchases() 
	{
		// The outcome reaches OnRestoreComplete, which init subscribes.
		ISN_Singleton<IOSInAppPurchaseManager>.instance.restorePurchases();
	}

	
	private static void UnlockProducts(string productIdentifier)
	{
		switch(productIdentifier) 
		{
		case SMALL_PACK:
		{
			break;
		}
		case NC_PACK:

		break;
		}
	}

	//--------------------------------------
	// EVENT HANDLERS 回调方法
	//--------------------------------------

	private static void OnTransactionComplete(IOSStoreKitResponse response) 
	{
		// Example: a Purchased transaction for com.cnrjb2.gemslv1pack triggers receipt
		// verification and sends nothing to the UI yet; success or failure appears when
		// onVerificationResponse runs.
		switch(response.state)
		{
		case InAppPurchaseState.Purchased: 
		{
			ISN_Singleton<IOSInAppPurchaseManager>.instance.verifyLastPurchase ("https://buy.itunes.apple.com/verifyReceipt");
			break;

		}
		case InAppPurchaseState.Restored:
		{
			// The shop is told RestoreSuccess while the quick-purchase UI is told PurchasedSuccess
			// for the same restored product.
			if ((UnityEngine.Object)UIShopDirector.mInstance != (UnityEngine.Object)null)
			{
				UIShopDirector.RestoreSuccess(response.productIdentifier);
			}
			
			if ((UnityEngine.Object)UIQuickPurchaseManager.mInstance != (UnityEngine.Object)null)
			{
				UIQuickPurchaseManager.PurchasedSuccess(response.productIdentifier);
			}
			
			UnlockProducts(response.productIdentifier);
			break;
		}

		// Deferred transactions send no notification to either UI.
		case InAppPurchaseState.Deferred:
			break;

		case InAppPurchaseState.Failed:
		{
			if ((UnityEngine.Object)UIShopDirector.mInstance != (UnityEngine.Object)null)
			{
				UIShopDirector.PurchasedFail(response.productIdentifier);
			}

			if ((UnityEngine.Object)UIQuickPurchaseManager.mInstance != (UnityEngine.Object)null)
			{
				UIQuickPurchaseManager.PurchasedFail(response.productIdentifier);
			}
			break;
		}
		}		
	}

	private static void OnRestoreComplete(IOSStoreKitRestoreResponce res) 
	{
		if (res.IsSucceeded)
		{
			IOSNativePopUpManager.showMessage("Success", "Restore Compleated");
		}
		else
		{
			// On failure the error code goes into the popup title and the description into its
			// body.
			IOSNativePopUpManager.showMessage("Error: " + res.error.code, res.error.description);
		}
	}

	private static void onVerificationResponse(CEvent e) 
	{
		var response = e.data as IOSStoreKitVerificationResponse;

		// A status of 0 is the receipt service's code for a valid receipt; any other status is
		// reported as a failed purchase.
		if (response.status == 0) 
		{
			//此处做验证是否为自己的用户
			if (response.originalJSON.Contains(response.productIdentifier))
			{
				if ((UnityEngine.Object)UIShopDirector.mInstance != (UnityEngine.Object)null)
				{
					UIShopDirector.PurchasedSuccess(response.productIdentifier);
				}

				if ((UnityEngine.Object)UIQuickPurchaseManager.mInstance != (UnityEngine.Object)null)
				{
					UIQuickPurchaseManager.PurchasedSuccess(response.productIdentifier);
				}
			}
			else
			{
				if ((UnityEngine.Object)UIShopDirector.mInstance != (UnityEngine.Object)null)
				{
					UIShopDirector.PurchasedFail(response.productIdentifier);
				}
				
				if ((UnityEngine.Object)UIQuickPurchaseManager.mInstance != (UnityEngine.Object)null)
				{
					UIQuickPurchaseManager.PurchasedFail(response.productIdentifier);
				}
			}
		} 
		else
		{
			if ((UnityEngine.Object)UIShopDirector.mInstance != (UnityEngine.Object)null)
			{
				UIShopDirector.PurchasedFail(response.productIdentifier);
			}
			
			if ((UnityEngine.Object)UIQuickPurchaseManager.mInstance != (UnityEngine.Object)null)
			{
				UIQuickPurchaseManager.PurchasedFail(response.productIdentifier);
			}
		}
	}

	private static void OnStoreKitInitComplete(ISN_Result result)
	{
	}
}
