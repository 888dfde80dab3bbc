// Stand-in for the Android native plug-in's rate-us dialog (AndroidRateUsPopUp, AndroidDialogResult),
// shaped like its iOS twin IOSRateUsPopUp. The dialog is printed as "[Dialog] title: message"; a test or the host answers the open
// one with AndroidRateUsPopUp.current.Answer(result); RATED opens the store url, as the plug-in does.
using System;
using UnityEngine;

public enum AndroidDialogResult { RATED, REMIND, DECLINED }

public class AndroidRateUsPopUp
{
	public static AndroidRateUsPopUp current;
	public string url;
	public event Action<AndroidDialogResult> OnComplete;

	public static AndroidRateUsPopUp Create(string title, string message, string url)
	{
		Console.WriteLine("[Dialog] " + title + ": " + message);
		return current = new AndroidRateUsPopUp { url = url };
	}

	public void Answer(AndroidDialogResult result)
	{
		current = null;
		if (result == AndroidDialogResult.RATED)
			Application.OpenURL(url);
		OnComplete?.Invoke(result);
	}
}
