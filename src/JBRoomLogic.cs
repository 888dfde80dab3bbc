using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Room scene: spawns this client's player, lets the master client hand out the roles and start
/// the match, and shows the end of the match.
/// </summary>
public class JBRoomLogic : MonoBehaviour {

	public static JBRoomLogic mInstance;
	public const string networkPlayerPrefabName = "NetworkPlayer";

	public Transform spawnPoint;
	public GameObject localPlayer;
	public RENetworkCharacter localCharacter;

	private List<int> allocatedViewIdList = new List<int>();	//master: characters that were given a role
	private bool isGameOver;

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
		localPlayer = PhotonNetwork.Instantiate(networkPlayerPrefabName, spawnPoint.position, spawnPoint.rotation, 0);
		localCharacter = localPlayer.GetComponent<RENetworkCharacter>();
	}

	void Update () {
		if (PhotonNetwork.isMasterClient && JBNetworkGlobalInfo.mInstance != null) {
			UpdateRoleAllocation();
		}
	}

	#endregion
	#region ----- roles

	/// <summary>
	/// The match starts once the room is full and every player's character is there: one cop, one
	/// spy, the rest robbers, picked at random. Whoever joins during the match is a robber.
	/// </summary>
	private void UpdateRoleAllocation () {
		GameObject[] players = GameObject.FindGameObjectsWithTag("NetworkPlayer");
		if (JBNetworkGlobalInfo.mInstance.isPlaying) {
			foreach (GameObject player in players) {
				RENetworkCharacter character = player.GetComponent<RENetworkCharacter>();
				if (character.playerAttributes.team == PunTeams.Team.none && !allocatedViewIdList.Contains(character.photonView.viewID)) {
					AllocateRole(character, PunTeams.Team.robber);
				}
			}
		} else if (allocatedViewIdList.Count == 0 && PhotonNetwork.room.playerCount == PhotonNetwork.room.maxPlayers && players.Length == PhotonNetwork.room.playerCount) {
			int copIndex = Random.Range(0, players.Length);
			int spyIndex = (copIndex + Random.Range(1, players.Length)) % players.Length;
			for (int i = 0; i < players.Length; i++) {
				PunTeams.Team team = i == copIndex ? PunTeams.Team.cop : (i == spyIndex ? PunTeams.Team.spy : PunTeams.Team.robber);
				AllocateRole(players[i].GetComponent<RENetworkCharacter>(), team);
			}
			JBNetworkGlobalInfo.mInstance.StartToPlay();
			FillChests();
		}
	}

	/// <summary>
	/// Each row of the chest item table lies in min..max of the chests, permin..permax of it in
	/// each; the master sends the chests to all.
	/// </summary>
	private void FillChests () {
		ChestData data = JBNetworkGlobalInfo.mInstance.chestData;
		foreach (ChestItemData item in JBXmlReader.mInstance.ReadChestItem()) {
			List<int> chests = new List<int>();
			for (int i = 0; i < data.chestViewIdList.Count; i++) {
				chests.Add(i);
			}
			for (int n = Random.Range(item.min, item.max + 1); n > 0 && chests.Count > 0; n--) {
				int pick = Random.Range(0, chests.Count);
				ChestItemInfo info = new ChestItemInfo();
				info.tag = item.tag;
				info.name = item.name;
				info.num = Random.Range(item.perMin, item.perMax + 1);
				GameDataKit.GetChestItemInfoListByIndex(data, chests[pick]).Add(info);
				chests.RemoveAt(pick);
			}
		}
		JBRPC.mInstance.SyncChestData(data);
	}

	private void AllocateRole (RENetworkCharacter character, PunTeams.Team team) {
		BasePlayerAttributesData baseData = GetBaseData(team);
		NetworkPlayerAttributes attributes = new NetworkPlayerAttributes();
		attributes.inited = true;
		attributes.team = team;
		attributes.name = character.photonView.owner.name;
		attributes.id = character.photonView.viewID;
		attributes.hp = baseData.hp;
		attributes.hunger = baseData.hunger;
		attributes.damage = baseData.damage;
		attributes.defense = baseData.defense;
		attributes.speed = baseData.speed;
		attributes.distance = baseData.distance;
		allocatedViewIdList.Add(attributes.id);
		JBRPC.mInstance.AllocatePlayerRole(attributes, character.photonView);
	}

	public BasePlayerAttributesData GetBaseData (PunTeams.Team team) {
		switch (team) {
		case PunTeams.Team.cop:
			return JBXmlReader.mInstance.copBaseData;
		case PunTeams.Team.robber:
			return JBXmlReader.mInstance.robberBaseData;
		case PunTeams.Team.spy:
			return JBXmlReader.mInstance.spyBaseData;
		default:
			return JBXmlReader.mInstance.noneBaseData;
		}
	}

	#endregion
	#region ----- game over

	/// <summary>
	/// result is "win^text" (win: "true" when the robbers win). Shown once; the master stops the
	/// match clock.
	/// </summary>
	public void GameOver (string result) {
		if (isGameOver) {
			return;
		}
		isGameOver = true;
		if (PhotonNetwork.isMasterClient) {
			JBNetworkGlobalInfo.mInstance.isPlaying = false;
		}
		UIGameManager.mInstance.PopGeneralTipNode(result.Split('^')[1], "Back to Lobby");
		UIGameManager.mInstance.generalTipBtn.onClick.AddListener(UIGameManager.mInstance.QuitBtnPressed);
	}

	public void GameOverOnlyOnePlayerWin () {
		GameOver("true^All the other players left the room. You win!");
	}

	#endregion
}
