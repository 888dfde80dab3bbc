// Stand-in for the iOS native plug-in (StoreKit purchases, native pop-ups, the rate-us dialog and
// the UnionAssets.FLE event dispatcher). There is no store on this machine: a purchase is answered
// on the next frame as Failed unless a test answers it first with AnswerPurchase(true); a paid
// purchase is verified only through a test's AnswerVerification(status); a restore hands back the
// purchases paid in this run. The rate dialog is answered by a test or host with Answer(result).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

namespace UnionAssets.FLE
{
	public class CEvent
	{
		public object data;
	}
}

public class ISN_Singleton<T> : SA_Singleton<T> where T : class, new()
{
}

public class ISN_Error
{
	public int code;
	public string description;
}

public class ISN_Result
{
	public bool IsSucceeded;
	public ISN_Error error;
}

public class IOSStoreKitRestoreResponce : ISN_Result
{
}

public enum InAppPurchaseState { Purchased, Restored, Deferred, Failed }

public class IOSStoreKitResponse
{
	public string productIdentifier;
	public InAppPurchaseState state;
}

public class IOSStoreKitVerificationResponse
{
	public int status;
	public string originalJSON;
	public string productIdentifier;
}

public class IOSInAppPurchaseManager : ISN_Singleton<IOSInAppPurchaseManager>
{
	public Action<ISN_Result> OnStoreKitInitComplete;
	public event Action<IOSStoreKitResponse> OnTransactionComplete;
	public event Action<IOSStoreKitRestoreResponce> OnRestoreComplete;

	Dictionary<string, Action<CEvent>> listeners = new Dictionary<string, Action<CEvent>>();
	List<string> owned = new List<string>();
	string pending, lastPurchased;

	public void addProductId(string id) { }

	public void loadStore() { }

	public void addEventListener(string name, Action<CEvent> listener)
	{
		listeners.TryGetValue(name, out Action<CEvent> l);
		listeners[name] = l + listener;
	}

	public void buyProduct(string id)
	{
		pending = id;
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
		string id = pending;
		pending = null;
		if (paid)
		{
			owned.Add(id);
			lastPurchased = id;
		}
		OnTransactionComplete?.Invoke(new IOSStoreKitResponse { productIdentifier = id, state = paid ? InAppPurchaseState.Purchased : InAppPurchaseState.Failed });
	}

	public void verifyLastPurchase(string url) { }

	public void AnswerVerification(int status)
	{
		IOSStoreKitVerificationResponse r = new IOSStoreKitVerificationResponse { status = status, productIdentifier = lastPurchased, originalJSON = "{\"product_id\":\"" + lastPurchased + "\"}" };
		listeners.TryGetValue("verification_response", out Action<CEvent> l);
		l?.Invoke(new CEvent { data = r });
	}

	public void restorePurchases()
	{
		foreach (string id in owned)
			OnTransactionComplete?.Invoke(new IOSStoreKitResponse { productIdentifier = id, state = InAppPurchaseState.Restored });
		OnRestoreComplete?.Invoke(new IOSStoreKitRestoreResponce { IsSucceeded = true });
	}
}

public static class IOSNativePopUpManager
{
	public static void showMessage(string title, string message)
	{
		Debug.Log(title + ": " + message);
	}
}

public class BaseIOSFeaturePreview : MonoBehaviour
{
}

public enum IOSDialogResult { RATED, REMIND, DECLINED }

public class IOSRateUsPopUp
{
	public static IOSRateUsPopUp current;
	public event Action<IOSDialogResult> OnComplete;

	public static IOSRateUsPopUp Create(string title, string message)
	{
		return current = new IOSRateUsPopUp();
	}

	public void Answer(IOSDialogResult result)
	{
		current = null;
		OnComplete?.Invoke(result);
	}
}
