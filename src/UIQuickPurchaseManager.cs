using UnityEngine;

/// <summary>
/// The quick-purchase answers the payment managers pass on while one is in the scene.
/// </summary>
public class UIQuickPurchaseManager : MonoBehaviour {

	public static UIQuickPurchaseManager mInstance;

	void Awake () {
		mInstance = this;
	}

	void OnDestroy () {
		mInstance = null;
	}

	public static void PurchasedSuccess (string productIdentifier) {
		Debug.Log("Quick purchase success: " + productIdentifier);
	}

	public static void PurchasedFail (string productIdentifier) {
		Debug.Log("Quick purchase fail: " + productIdentifier);
	}

	public static void RestoreData (string productIdentifier) {
		Debug.Log("Quick purchase restore: " + productIdentifier);
	}
}
