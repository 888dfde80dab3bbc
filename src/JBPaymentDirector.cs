/*
 * Picks the Android store from mAndroidType set in the inspector, initializes Google Play billing
 * on Awake, and routes purchases to the matching manager.
 */
using UnityEngine;

public class JBPaymentDirector : MonoBehaviour {

	public static JBPaymentDirector mInstance;
	public GooglePlayOrAmazon mAndroidType;

	void Awake()
	{
		mInstance = this;
		
		if (mAndroidType == GooglePlayOrAmazon.GooglePlay)
		{
			JBGPPaymentManager.init();
		}
	}
	
	public void BuyItem(string productId)
	{
		if (mAndroidType == GooglePlayOrAmazon.GooglePlay)
		{
			JBGPPaymentManager.purchase(productId);
		}
		else if (mAndroidType == GooglePlayOrAmazon.Amazon)
		{
			// Amazon purchases are dropped silently when no JBAmazonPaymentManager instance
			// exists.
			if ((UnityEngine.Object)JBAmazonPaymentManager.mInstance != (UnityEngine.Object)null)
			{
				JBAmazonPaymentManager.mInstance.Purchase(productId);
			}
		}
	}

	public void RestorePurchases()
	{
		// Always goes to the iOS manager, whatever mAndroidType is.
		JBIOSPaymentManager.RestorePurchases();
	}	
	
	void Start () {
	}
	
	void Update () {
	}
}
