/*
 * Shows the iOS rate-us dialog and records whether the current version should prompt again. Rating
 * or declining clears the flag, asking to be reminded sets it, and any other result leaves it
 * unchanged.
 */
using UnityEngine;

public class JBIOSRateUsPopUp : BaseIOSFeaturePreview {	
	
	public static JBIOSRateUsPopUp mInstance;
	
	void Awake()
	{
		mInstance = this;
	}
	
	
	public void ShowRateUsPopUp(){
		IOSRateUsPopUp popUp = IOSRateUsPopUp.Create("Like this game?", "Please rate to support future updates!");
		popUp.OnComplete += onRatePopUpClose;		
	}

	void onRatePopUpClose (IOSDialogResult result)
	{
		switch (result) {
		case IOSDialogResult.RATED:
			UserdataController.SetNeedRateCurVersionTip(false);
			break;
		case IOSDialogResult.REMIND:
			UserdataController.SetNeedRateCurVersionTip(true);
			break;
		case IOSDialogResult.DECLINED:
			UserdataController.SetNeedRateCurVersionTip(false);
			break;
		default:
			break;
		}
	}
}
