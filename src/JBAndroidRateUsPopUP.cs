/*
 * Shows the store rating dialog and saves the player's answer through UserdataController. Rated or
 * declined clears the flag that asks again for this version, and remind sets it. mInstance follows
 * the live component.
 */
using UnityEngine;

/// <summary>
/// Android twin of JBIOSRateUsPopUp: the rate dialog, whose answer decides whether this version
/// asks again.
/// </summary>
public class JBAndroidRateUsPopUP : MonoBehaviour {

	public static JBAndroidRateUsPopUP mInstance;
	private const string rateUrl = "https://play.google.com/store/apps/details?id=com.examplestudio.cnrjb2";

	void Awake () {
		mInstance = this;
	}

	void OnDestroy () {
		mInstance = null;
	}

	public void RateDialogPopUp () {
		AndroidRateUsPopUp popUp = AndroidRateUsPopUp.Create("Like this game?", "Please rate to support future updates!", rateUrl);
		popUp.OnComplete += OnRatePopUpClose;
	}

	/// <summary>
	/// Any other result leaves the saved flag as it was.
	/// </summary>
	void OnRatePopUpClose (AndroidDialogResult result) {
		switch (result) {
		case AndroidDialogResult.RATED:
			UserdataController.SetNeedRateCurVersionTip(false);
			break;
		case AndroidDialogResult.REMIND:
			UserdataController.SetNeedRateCurVersionTip(true);
			break;
		case AndroidDialogResult.DECLINED:
			UserdataController.SetNeedRateCurVersionTip(false);
			break;
		default:
			break;
		}
	}
}
