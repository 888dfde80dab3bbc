/*
 * Connects the in-app purchase service to the shop UI. A single scene instance adds response
 * listeners in Start and sends requests from its public methods. It passes purchase results to
 * UIShopDirector and UIQuickPurchaseManager when those are present. Responses reach this class
 * only after Start has added the listeners, and OnDisable removes them again.
 */
using UnityEngine;
using com.amazon.device.iap.cpt;
using System.Collections.Generic;

public class JBAmazonPaymentManager : MonoBehaviour
{
	/// <summary>
	/// Awake sets this to the last instance that woke, so other code can reach the manager without
	/// a scene lookup.
	/// </summary>
	public static JBAmazonPaymentManager mInstance;
	private IAmazonIapV2 iapService;
	
	#region MonoBehaviour functions

	// Use this for initialization
	void Awake()
	{
		mInstance = this;
	}
	
	void Start ()
	{
		// The listeners are added only here. GetUserData and Purchase fetch the service themselves
		// when it is still null, so a call made before Start still goes out, but its response is
		// handled only once these listeners exist.
		iapService = AmazonIapV2Impl.Instance;
		iapService.AddGetUserDataResponseListener(GetUserDataEventHandler);
		iapService.AddPurchaseResponseListener(PurchaseEventHandler);
		iapService.AddGetProductDataResponseListener(ProductDataEventHandler);
	}

	void OnDisable()
	{
		// Removes the same handlers that Start added, so a disabled manager receives no further
		// responses.
		iapService.RemoveGetUserDataResponseListener(GetUserDataEventHandler);
		iapService.RemovePurchaseResponseListener(PurchaseEventHandler);
		iapService.RemoveGetProductDataResponseListener(ProductDataEventHandler);
	}

	// Update is called once per frame
	void Update () {
	}

	#endregion

	#region Public accessors
	
	public void GetUserData()
	{
		if (iapService == null)
			iapService = AmazonIapV2Impl.Instance;
		iapService.GetUserData();
	}
	
	/// <summary>
	/// Wraps the given SKU in a single-item input. The result arrives later in
	/// PurchaseEventHandler.
	/// </summary>
	public void Purchase(string tsku)
	{
		if (iapService == null)
			iapService = AmazonIapV2Impl.Instance;
		
		SkuInput input = new SkuInput();
		input.Sku = tsku;
		iapService.Purchase(input);
    }

	/// <summary>
	/// Requests data for one fixed SKU. The reply goes to ProductDataEventHandler.
	/// </summary>
	public void GetProductData()
    {
		SkusInput input = new SkusInput();
		List<string> skus = new List<string>();
		skus.Add("com.cnrjb2.coinsx30");
		input.Skus = skus;
		iapService.GetProductData(input);
    }

	#endregion

	#region Event Handlers

    private void GetUserDataEventHandler(GetUserDataResponse args)
    {
	}
	
	/// <summary>
	/// Maps the status string to UI callbacks. SUCCESSFUL and ALREADY_PURCHASED pass the receipt's
	/// SKU on, and every other status, listed or not, reports a failure with an empty SKU.
	/// </summary>
	private void PurchaseEventHandler(PurchaseResponse args)
    {
		string status = args.Status;
		if(status == "SUCCESSFUL")
		{
			string sku = args.PurchaseReceipt.Sku;
			if(UIShopDirector.mInstance != null)
				UIShopDirector.PurchasedSuccess(sku);
			if(UIQuickPurchaseManager.mInstance != null)
				UIQuickPurchaseManager.PurchasedSuccess(sku);
						
		}else if(status == "ALREADY_PURCHASED"){
			// A UnityException raised in this block is caught and discarded, so no UI callback
			// runs for that response.
			try{
				string sku = args.PurchaseReceipt.Sku;
				// For an item the user already owns, the shop director is told of a restore, while
				// the quick purchase manager is told of an ordinary purchase.
				if(UIShopDirector.mInstance != null)
					UIShopDirector.RestoreSuccess(sku);
				if(UIQuickPurchaseManager.mInstance != null)
					UIQuickPurchaseManager.PurchasedSuccess(sku);
			}catch(UnityException){
			}
		}else if(status == "INVALID_SKU"
				 || status == "NOT_SUPPORTED"
				 || status == "PENDING"
				 || status == "FAILED"
				 ){
			if(UIShopDirector.mInstance != null)
				UIShopDirector.PurchasedFail(string.Empty);
			if(UIQuickPurchaseManager.mInstance != null)
				UIQuickPurchaseManager.PurchasedFail(string.Empty);
						
		}else{
			if(UIShopDirector.mInstance != null)
				UIShopDirector.PurchasedFail(string.Empty);
			if(UIQuickPurchaseManager.mInstance != null)
				UIQuickPurchaseManager.PurchasedFail(string.Empty);
		}
	}
	
	private void ProductDataEventHandler(GetProductDataResponse args)
    {
		// Copies the response fields into locals that nothing else reads.
		string requestId = args.RequestId;
		Dictionary<string, ProductData> ProductDataMap = args.ProductDataMap;
		List<string> UnavailableSkus = args.UnavailableSkus;
		string Status = args.Status;
		
		string sku = ProductDataMap["sku"].Sku;
		string productType = ProductDataMap["sku"].ProductType;
		string price = ProductDataMap["sku"].Price;
		string title = ProductDataMap["sku"].Title;
		string description = ProductDataMap["sku"].Description;
		string url = ProductDataMap["sku"].SmallIconUrl;
		
	}
	#endregion
}
