/*
 * Shows the rating dialog only on Google Play builds, as chosen by JBPaymentDirector.
 */
using UnityEngine;

public class JBRateUsPopUp : MonoBehaviour {

	public static JBRateUsPopUp mInstance;
	
	void Awake () 
	{
		mInstance = this;
	}
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	public void ShowRateUsPopUp()
	{
		// Needs JBPaymentDirector.mInstance to have been set by its Awake before this call.
		if (JBPaymentDirector.mInstance.mAndroidType == GooglePlayOrAmazon.GooglePlay)
		{
			JBAndroidRateUsPopUP.mInstance.RateDialogPopUp();
		}
	}
}
