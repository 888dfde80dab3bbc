// Stand-in for the Amazon In-App Purchasing plug-in (com.amazon.device.iap.cpt). There is no
// Amazon store on this machine: user and product data are never answered, and a purchase is
// answered on the next frame with Status "FAILED".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.amazon.device.iap.cpt
{
	public class SkuInput
	{
		public string Sku;
	}

	public class SkusInput
	{
		public List<string> Skus;
	}

	public class PurchaseReceipt
	{
		public string Sku;
	}

	public class PurchaseResponse
	{
		public string Status;
		public PurchaseReceipt PurchaseReceipt;
	}

	public class GetUserDataResponse
	{
	}

	public class ProductData
	{
		public string Sku, ProductType, Price, Title, Description, SmallIconUrl;
	}

	public class GetProductDataResponse
	{
		public string RequestId, Status;
		public Dictionary<string, ProductData> ProductDataMap;
		public List<string> UnavailableSkus;
	}

	public interface IAmazonIapV2
	{
		void AddGetUserDataResponseListener(Action<GetUserDataResponse> listener);
		void AddPurchaseResponseListener(Action<PurchaseResponse> listener);
		void AddGetProductDataResponseListener(Action<GetProductDataResponse> listener);
		void RemoveGetUserDataResponseListener(Action<GetUserDataResponse> listener);
		void RemovePurchaseResponseListener(Action<PurchaseResponse> listener);
		void RemoveGetProductDataResponseListener(Action<GetProductDataResponse> listener);
		void GetUserData();
		void GetProductData(SkusInput input);
		void Purchase(SkuInput input);
	}

	public class AmazonIapV2Impl : IAmazonIapV2
	{
		public static readonly AmazonIapV2Impl Instance = new AmazonIapV2Impl();

		Action<PurchaseResponse> purchaseListeners;
		string pending;

		public void AddGetUserDataResponseListener(Action<GetUserDataResponse> listener) { }
		public void AddGetProductDataResponseListener(Action<GetProductDataResponse> listener) { }
		public void RemoveGetUserDataResponseListener(Action<GetUserDataResponse> listener) { }
		public void RemoveGetProductDataResponseListener(Action<GetProductDataResponse> listener) { }
		public void GetUserData() { }
		public void GetProductData(SkusInput input) { }

		public void AddPurchaseResponseListener(Action<PurchaseResponse> listener)
		{
			purchaseListeners += listener;
		}

		public void RemovePurchaseResponseListener(Action<PurchaseResponse> listener)
		{
			purchaseListeners -= listener;
		}

		/// <summary>
		/// A second Purchase before the next frame replaces the pending SKU, so only one FAILED
		/// answer goes out, for the later SKU, where the store answers each request.
		/// </summary>
		public void Purchase(SkuInput input)
		{
			pending = input.Sku;
			Host.onFrame -= Decline;
			Host.onFrame += Decline;
		}

		void Decline()
		{
			Host.onFrame -= Decline;
			PurchaseResponse r = new PurchaseResponse { Status = "FAILED", PurchaseReceipt = new PurchaseReceipt { Sku = pending } };
			pending = null;
			purchaseListeners?.Invoke(r);
		}
	}
}
