/*
 * Runs the in-game pause menu: it shows room name and player count, the cop, robber and spy names,
 * and sound, music and view settings. Update refreshes the names and counts once per second, but
 * only while both the pause node and its lobby tab are active. Quitting goes through a
 * confirmation tip from UIGameManager, and the settings toggles save each choice through
 * UserdataController and set the matching audio volume.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIPauseDirector : MonoBehaviour
{
	#region Singleton
	public static UIPauseDirector mInstance;              //Singleton
	/// <summary>
	/// Only the first instance sets the static reference; later ones leave it alone.
	/// </summary>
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
	#endregion

	public GameObject pauseNode;
	public GameObject lobbyNode;
	public GameObject settingNode;
	
	public Text roomNameText;
	public Text roomPlayerNumText;
	public Text copNameText;
	public Text robberNameText;
	public Text spyNameText;

	private float deltaTime;
	public Toggle settingMusicToggle;
	public Toggle settingSoundToggle;

	void Start ()
	{
		// Room fields are filled only when in a room; the count reads local players over room
		// maximum, for example "3/ 8".
		if (PhotonNetwork.room != null) {
			roomNameText.text = PhotonNetwork.room.name;
			roomPlayerNumText.text = JBLocalGlobalInfo.mInstance.networkPlayerList.Count + "/ "
				+ PhotonNetwork.room.maxPlayers;
		}

		copNameText.text = string.Empty;
		robberNameText.text = string.Empty;
		spyNameText.text = string.Empty;
	}

	void Update ()
	{
		RefreshPlayerListTimer();
	}

	public void PauseBtnPressed()
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		// Opening the menu also asks JBLocalGlobalInfo to refresh its network player list.
		pauseNode.SetActive(true);
		JBLocalGlobalInfo.mInstance.UpdateNetworkPlayerList(0.5f);
	}

	public void QuitBtnPressed()
	{
		UIGameManager.mInstance.PopGeneralTipNode("Leave the room ?", "OK");

		// Confirming the tip returns to the lobby through UIGameManager.
		UIGameManager.mInstance.generalTipBtn.onClick.AddListener(() =>{
			BackToLobbyBtnPressed();
		});
	}
	
	public void BackToLobbyBtnPressed()
	{
		UIGameManager.mInstance.QuitBtnPressed();
	}
	
	public void BackBtnPressed()
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		pauseNode.SetActive(false);
	}

	/// <summary>
	/// Reacts only when a toggle turns on; the toggle named "Toggle(Lobby)" shows the lobby tab and
	/// any other shows settings.
	/// </summary>
	public void MenuToggleValueChanged(Toggle toggle)
	{
		if(toggle.isOn)
		{
			UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
			if (toggle.gameObject.name == "Toggle(Lobby)")
			{
				lobbyNode.SetActive(true);
				settingNode.SetActive(false);
			}
			else
			{
				lobbyNode.SetActive(false);
				settingNode.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Refreshes once per second while visible; names are limited to 13 characters and the room
	/// name to 14.
	/// </summary>
	public void RefreshPlayerListTimer()
	{
		if (pauseNode.activeSelf && lobbyNode.activeSelf)
		{
			deltaTime += Time.deltaTime;
			if (deltaTime > 1f)
			{
				deltaTime = 0;
				copNameText.text = ToolClass.StringLengthLimited(JBLocalGlobalInfo.mInstance.copName, 13);
				// The spy name is shown only after the spy is exposed and hidden otherwise; this
				// is skipped entirely when there is no network global info.
				if (JBNetworkGlobalInfo.mInstance != null)
				{
					if (JBNetworkGlobalInfo.mInstance.spyHasExposed == true)
					{
						if (spyNameText.gameObject.activeSelf == false)
						{
							spyNameText.gameObject.SetActive(true);
						}

						if (spyNameText.text != JBLocalGlobalInfo.mInstance.spyName)
						{
							spyNameText.text = ToolClass.StringLengthLimited(JBLocalGlobalInfo.mInstance.spyName, 13);
						}
					}
					else
					{
						spyNameText.gameObject.SetActive(false);
					}
				}


				// Robber names are rebuilt each tick as one line per name.
				robberNameText.text = string.Empty;
				for (int i=0;i<JBLocalGlobalInfo.mInstance.robberNamelist.Count;i++)
				{
					robberNameText.text += ToolClass.StringLengthLimited(JBLocalGlobalInfo.mInstance.robberNamelist[i], 13) + "\n";
				}
				if (PhotonNetwork.room != null)
				{
					roomNameText.text = ToolClass.StringLengthLimited(PhotonNetwork.room.name, 14);
					roomPlayerNumText.text = JBLocalGlobalInfo.mInstance.networkPlayerList.Count + "/ "
						+ PhotonNetwork.room.maxPlayers;
				}

			}
		}
	}

	/// <summary>
	/// Copies the saved sound and music settings onto their toggles.
	/// </summary>
	public void InitSettingNode()
	{
		if (UserdataController.GetSoundFx() == true)
		{
			settingSoundToggle.isOn = true;
		}
		else
		{
			settingSoundToggle.isOn = false;
		}
		
		if (UserdataController.GetMusic() == true)
		{
			settingMusicToggle.isOn = true;
		}
		else
		{
			settingMusicToggle.isOn = false;
		}
	}
	
	/// <summary>
	/// Saves the choice and sets the UI audio volume to 1 or 0.
	/// </summary>
	public void SettingSoundFxChanged(Toggle toggle)
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);

		if (toggle.isOn)
		{
			UserdataController.SetSoundFx(true);
			UIAudioManager.mInstance.audioSource.volume = 1f;
		}
		else
		{
			UserdataController.SetSoundFx(false);
			UIAudioManager.mInstance.audioSource.volume = 0f;
		}
	}
	
	/// <summary>
	/// Saves the choice and sets the local character's audio volume, which needs a room logic
	/// instance with a local character.
	/// </summary>
	public void SettingMusicChanged(Toggle toggle)
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);

		if (toggle.isOn)
		{
			UserdataController.SetMusic(true);
			JBRoomLogic.mInstance.localCharacter.audioManager.audioSource.volume = 1f;
		}
		else
		{
			UserdataController.SetMusic(false);
			JBRoomLogic.mInstance.localCharacter.audioManager.audioSource.volume = 0f;
		}
	}

	/// <summary>
	/// Saves whether first-person view is on.
	/// </summary>
	public void SettingViewChanged(Toggle toggle)
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);

		if (toggle.isOn)
		{
			UserdataController.SetFirstView(true);
		}
		else
		{
			UserdataController.SetFirstView(false);
		}
	}

}
