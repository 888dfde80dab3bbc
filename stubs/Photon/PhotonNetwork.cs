// Stands in for the PUN client / game server (not rebuilt): a single-client stand-in in this process.
// Room operations answer on the next frame, as the server would; PhotonServer drives the rest.
using System;
using UnityEngine;

public static class PhotonNetwork {
	internal static ConnectionState state = ConnectionState.Disconnected;

	public static Room room { get; internal set; }
	public static bool insideLobby { get; internal set; }
	public static PhotonPlayer player { get; internal set; } = new PhotonPlayer(true, -1, "");

	#region state
	public static ConnectionState connectionState { get { return state; } }
	public static bool connected { get { return state == ConnectionState.Connected; } }
	public static bool connectedAndReady { get { return connected && PhotonServer.op == null; } }

	public static string playerName { get { return player.name; } set { player.name = value; } }
	public static bool isMasterClient { get { return room != null && room.master == player; } }
	public static PhotonPlayer[] otherPlayers { get { return room == null ? new PhotonPlayer[0] : room.players.FindAll(p => !p.isLocal).ToArray(); } }

	public static int GetPing() {
		return PhotonServer.ping;
	}

	public static RoomInfo[] GetRoomList() {
		return insideLobby ? PhotonServer.rooms.FindAll(r => r.visible).ToArray() : new RoomInfo[0];
	}
	#endregion

	#region connection
	/// <summary>
	/// Region and gameVersion are ignored here, unlike PUN, which uses them to pick the server and
	/// to separate clients.
	/// </summary>
	public static bool ConnectToRegion(CloudRegionCode region, string gameVersion) {
		if (state != ConnectionState.Disconnected) {
			return false;
		}
		state = ConnectionState.Connecting;
		PhotonServer.connectTimer = PhotonServer.connectDelay;
		PhotonServer.Hook();
		return true;
	}

	public static void Disconnect() {
		if (state == ConnectionState.Disconnected) {
			return;
		}
		Leave();
		state = ConnectionState.Disconnected;
		insideLobby = false;
		PhotonServer.op = null;
	}
	#endregion

	#region rooms
	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) {
		if (!connectedAndReady || room != null) {
			return false;
		}
		// Only OnJoinedRoom is ever sent: PUN also sends OnCreatedRoom first, and
		// OnPhotonCreateRoomFailed when the name is taken, where this sends nothing.
		PhotonServer.Later(() => {
			if (PhotonServer.rooms.Exists(r => r.name == roomName)) {
				return;
			}
			Room created = new Room(string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName, roomOptions.maxPlayers, roomOptions.isOpen, roomOptions.isVisible);
			if (roomOptions.customRoomProperties != null) {
				created.customProperties.Merge(roomOptions.customRoomProperties);
			}
			Enter(created);
			PhotonServer.Send("OnJoinedRoom");
		});
		return true;
	}

	public static bool JoinRoom(string roomName) {
		if (!connectedAndReady || room != null) {
			return false;
		}
		// A failed join sends nothing here, where PUN sends OnPhotonJoinRoomFailed.
		PhotonServer.Later(() => {
			Room found = PhotonServer.rooms.Find(r => r.name == roomName);
			if (found != null && found.open && !found.full) {
				Enter(found);
				PhotonServer.Send("OnJoinedRoom");
			}
		});
		return true;
	}

	public static bool JoinRandomRoom() {
		if (!connectedAndReady || room != null) {
			return false;
		}
		// When no room matches, nothing is sent here, where PUN sends OnPhotonRandomJoinFailed.
		PhotonServer.Later(() => {
			Room found = PhotonServer.rooms.Find(r => r.open && r.visible && !r.full);
			if (found != null) {
				Enter(found);
				PhotonServer.Send("OnJoinedRoom");
			}
		});
		return true;
	}

	public static bool LeaveRoom() {
		if (room == null) {
			return false;
		}
		Leave();
		return true;
	}

	static void Enter(Room r) {
		player.ID = ++r.lastActor;
		r.players.Add(player);
		room = r;
		insideLobby = false;
	}

	static void Leave() {
		if (room == null) {
			return;
		}
		room.players.Remove(player);
		PhotonServer.rooms.Remove(room);
		if (room.players.Count > 0) {
			PhotonServer.rooms.Add(room);
		}
		player.ID = -1;
		room = null;
		insideLobby = true;
	}
	#endregion

	#region objects
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group) {
		if (room == null) {
			Debug.LogError("PhotonNetwork.Instantiate outside a room: " + prefabName);
			return null;
		}
		return PhotonServer.Spawn(prefabName, position, rotation, player.ID);
	}

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data) {
		if (!isMasterClient) {
			Debug.LogError("PhotonNetwork.InstantiateSceneObject needs the master client: " + prefabName);
			return null;
		}
		return PhotonServer.Spawn(prefabName, position, rotation, 0);
	}

	/// <summary>
	/// This only destroys the object locally, with no ownership check and no message to other
	/// clients, unlike PUN.
	/// </summary>
	public static void Destroy(GameObject targetGo) {
		UnityEngine.Object.Destroy(targetGo);
	}
	#endregion
}
