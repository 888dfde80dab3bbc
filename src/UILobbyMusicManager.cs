using UnityEngine;

public class UILobbyMusicManager : MonoBehaviour 
{

	AudioSource ButtonAudioSource;
	AudioSource BGMusicAudioSource;
	
	// Use this for initialization
	void Start ()
	{
		ButtonAudioSource  = GameObject.Find("UIAudioManager").GetComponent<AudioSource>();
		BGMusicAudioSource = GameObject.Find("LobbySoundDirector/lobbySound").GetComponent<AudioSource>();

		//Set the Music and Sfx Mute if last time close the sound loop 
		if(UserdataController.GetSoundFx())
		{
			ButtonAudioSource.volume = 1.0f;
		}
		else
		{
			ButtonAudioSource.volume = 0.0f;
		}
		
		
		if(UserdataController.GetMusic())
		{
			// Music plays at 0.2 when enabled, quieter than button sounds.
			BGMusicAudioSource.volume = 0.2f;
		}
		else
		{
			BGMusicAudioSource.volume = 0.0f;
		}
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
