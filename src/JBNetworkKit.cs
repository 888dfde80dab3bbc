using UnityEngine;
using System.Globalization;
using ExitGames.Client.Photon;

/// <summary>
/// The game's door to the game server. Lives in the lobby and is kept across scene loads, so the
/// room and later lobby visits use the same connection.
/// </summary>
public class JBNetworkKit : MonoBehaviour {

	public static JBNetworkKit mInstance;
	public const string roomSceneName = "Room";
	public const string dropPropPrefabName = "DropPropPrefab";

	private CloudRegionCode curRegion = CloudRegionCode.none;

	#region ----- Unity

	void Awake () {
		if (mInstance == null) {
			mInstance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			// Coming back to the lobby builds another copy; the kept one stays.
			DestroyImmediate(gameObject);
		}
	}

	void OnDestroy () {
		if (mInstance == this) {
			mInstance = null;
		}
	}

	#endregion
	#region ----- connection

	public bool isMasterClient {
		get { return PhotonNetwork.isMasterClient; }
	}

	public ConnectionState GetConnectionState () {
		return PhotonNetwork.connectionState;
	}

	public int GetPing () {
		return PhotonNetwork.GetPing();
	}

	// DEFAULT is the US server.
	private static CloudRegionCode ToCloudRegion (JBServerRegion region) {
		switch (region) {
		case JBServerRegion.ASIA:
			return CloudRegionCode.asia;
		case JBServerRegion.AU:
			return CloudRegionCode.au;
		case JBServerRegion.EU:
			return CloudRegionCode.eu;
		case JBServerRegion.JP:
			return CloudRegionCode.jp;
		default:
			return CloudRegionCode.us;
		}
	}

	public bool NeedSwitchServer (JBServerRegion region) {
		return PhotonNetwork.connectionState == ConnectionState.Disconnected || curRegion != ToCloudRegion(region);
	}

	public void SwitchServerRegion (JBServerRegion region) {
		if (!NeedSwitchServer(region)) {
			return;
		}
		PhotonNetwork.Disconnect();
		curRegion = ToCloudRegion(region);
		PhotonNetwork.ConnectToRegion(curRegion, GameVersionController.gameVersion);
	}

	public void DisconnectPhotonNetwork () {
		PhotonNetwork.Disconnect();
	}

	#endregion
	#region ----- rooms

	public void CreateRoom (string roomName, bool isVisible, bool isOpen, int maxPlayers) {
		RoomOptions options = new RoomOptions();
		options.isVisible = isVisible;
		options.isOpen = isOpen;
		options.maxPlayers = maxPlayers;
		// The lobby rows show who created the room.
		options.customRoomProperties = new Hashtable();
		options.customRoomProperties["creator"] = PhotonNetwork.player.name;
		options.customRoomPropertiesForLobby = new string[] { "creator" };
		PhotonNetwork.CreateRoom(roomName, options, TypedLobby.Default);
	}

	public void JoinRoom (string roomName) {
		PhotonNetwork.JoinRoom(roomName);
	}

	public void JoinRandomRoom () {
		PhotonNetwork.JoinRandomRoom();
	}

	void OnJoinedRoom () {
		UINewLobbyDirector.mInstance.StopRoomExcuteTimeOut();
		ToolClass.LoadLevel(roomSceneName);
	}

	#endregion
	#region ----- room objects

	/// <summary>
	/// Master client only: the dropped prop belongs to the room, so it stays when its dropper
	/// leaves. pos and rotation are written as Vector3.ToString() gives them, "(x, y, z)".
	/// </summary>
	public GameObject CreateNetworkDroppedItem (DropPropItemInfo info) {
		GameObject prop = PhotonNetwork.InstantiateSceneObject(dropPropPrefabName, ParseVector3(info.pos), Quaternion.Euler(ParseVector3(info.rotation)), 0, null);
		prop.GetComponent<DropPropPrefab>().itemInfo = info;
		return prop;
	}

	private static Vector3 ParseVector3 (string text) {
		string[] parts = text.Trim('(', ')', ' ').Split(',');
		return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture),
		                   float.Parse(parts[1], CultureInfo.InvariantCulture),
		                   float.Parse(parts[2], CultureInfo.InvariantCulture));
	}

	#endregion
}
