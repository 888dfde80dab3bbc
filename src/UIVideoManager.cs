/*
 * Forwards two button presses to RecordingNew.mInstance; the show-view press also clears
 * firstVideoRecorded and hides the home screen's video tip image.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVideoManager : MonoBehaviour
{
	public void OnKamcordShowViewBtnPressed()
	{
		RecordingNew.mInstance.OnKamcordShowViewBtnPressed();
		
		//toggle off
		RecordingNew.firstVideoRecorded = false;

		//hide vid tip img
		UIHomeDirector.mInstance.videoTipsImg.gameObject.SetActive(false);
	}
	
	public void OnKamcordRecordingBtnPressed()
	{
		RecordingNew.mInstance.OnKamcordRecordingBtnPressed();
	}
}
