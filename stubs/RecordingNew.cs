// Stand-in for RecordingNew, the game's bridge to the Kamcord video-recorder service, which is not
// on this machine: recording is never enabled and the buttons do nothing. Put one in the home scene.
using UnityEngine;

public class RecordingNew : MonoBehaviour
{
	public static RecordingNew mInstance;
	public static bool firstVideoRecorded;

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		mInstance = null;
	}

	public bool KamcordIsEnabled()
	{
		return false;
	}

	public void OnKamcordShowViewBtnPressed() { }

	public void OnKamcordRecordingBtnPressed() { }
}
