using UnityEngine;

/// <summary>
/// On the object named "UIAudioManager" (lobby and room): the UI sounds, on that object's
/// AudioSource.
/// </summary>
public class UIAudioManager : MonoBehaviour {

	public static UIAudioManager mInstance;

	public AudioSource audioSource;
	public AudioClip baseBtn;
	public AudioClip spyWillExposed;

	#region ----- Unity

	void Awake () {
		if (mInstance == null) {
			mInstance = this;
		}
		audioSource = GetComponent<AudioSource>();
	}

	void OnDestroy () {
		if (mInstance != null) {
			mInstance = null;
		}
	}

	#endregion

	public void PlayOneShot (AudioClip clip) {
		audioSource.PlayOneShot(clip);
	}
}
