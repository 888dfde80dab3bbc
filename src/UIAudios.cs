using UnityEngine;

/// <summary>
/// Home scene sounds: the music and the UI sources, at the saved settings.
/// </summary>
public class UIAudios : MonoBehaviour {

	public static UIAudios mInstance;

	public AudioSource audioSource_bgm;
	public AudioSource audioSource_UI;
	public AudioClip button;

	#region ----- Unity

	void Awake () {
		if (mInstance == null) {
			mInstance = this;
		}
	}

	void OnDestroy () {
		if (mInstance != null) {
			mInstance = null;
		}
	}

	void Start () {
		audioSource_bgm.volume = UserdataController.GetMusic() ? 1 : 0;
		audioSource_UI.volume = UserdataController.GetSoundFx() ? 1 : 0;
	}

	#endregion

	public void UIAudioButton () {
		audioSource_UI.PlayOneShot(button);
	}
}
