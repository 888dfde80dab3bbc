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

	public static ClientState connectionStateDetailed {
		get {
			if (state != ConnectionState.Connected) {
				return state == ConnectionState.Connecting ? ClientState.ConnectingToMasterserver : ClientState.Disconnected;
			}
			return PhotonServer.op != null ? ClientState.Joining : room != null ? ClientState.Joined : ClientState.JoinedLobby;
		}
	}

	public static string playerName { get { return player.name; } set { player.name = value; } }
	public static PhotonPlayer masterClient { get { return room == null ? null : room.master; } }
	public static bool isMasterClient { get { return room != null && room.master == player; } }
	public static PhotonPlayer[] playerList { get { return room == null ? new[] { player } : room.players.ToArray(); } }
	public static PhotonPlayer[] otherPlayers { get { return room == null ? new PhotonPlayer[0] : room.players.FindAll(p => !p.isLocal).ToArray(); } }

	public static int GetPing() {
		return PhotonServer.ping;
	}

	public static RoomInfo[] GetRoomList() {
		return insideLobby ? PhotonServer.rooms.FindAll(r => r.visible).ToArray() : new RoomInfo[0];
	}
	#endregion

	#region connection
	public static bool ConnectUsingSettings(string gameVersion) {
		if (state != ConnectionState.Disconnected) {
			return false;
		}
		state = ConnectionState.Connecting;
		PhotonServer.connectTimer = PhotonServer.connectDelay;
		PhotonServer.Hook();
		return true;
	}

	public static bool ConnectToRegion(CloudRegionCode region, string gameVersion) {
		return ConnectUsingSettings(gameVersion);
	}

	public static void Disconnect() {
		if (state == ConnectionState.Disconnected) {
			return;
		}
		bool wasInRoom = room != null;
		Leave();
		state = ConnectionState.Disconnected;
		insideLobby = false;
		PhotonServer.Later(() => {
			if (wasInRoom) {
				PhotonServer.Send("OnLeftRoom");
			}
			PhotonServer.Send("OnDisconnectedFromPhoton");
		});
	}
	#endregion

	#region rooms
	public static bool CreateRoom(string roomName) {
		return CreateRoom(roomName, new RoomOptions(), null);
	}

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers) {
		return CreateRoom(roomName, new RoomOptions { isVisible = isVisible, isOpen = isOpen, maxPlayers = maxPlayers }, null);
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) {
		if (!connectedAndReady || room != null) {
			return false;
		}
		PhotonServer.Later(() => {
			if (PhotonServer.rooms.Exists(r => r.name == roomName)) {
				Fail("OnPhotonCreateRoomFailed", 32766, "A game with the specified id already exist.");
				return;
			}
			Room created = new Room(string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName, roomOptions.maxPlayers, roomOptions.isOpen, roomOptions.isVisible);
			if (roomOptions.customRoomProperties != null) {
				created.customProperties.Merge(roomOptions.customRoomProperties);
			}
			Enter(created);
			PhotonServer.Send("OnCreatedRoom");
			PhotonServer.Send("OnJoinedRoom");
		});
		return true;
	}

	public static bool JoinRoom(string roomName) {
		if (!connectedAndReady || room != null) {
			return false;
		}
		PhotonServer.Later(() => {
			Room found = PhotonServer.rooms.Find(r => r.name == roomName);
			if (found == null) {
				Fail("OnPhotonJoinRoomFailed", 32758, "Game does not exist");
			} else if (!found.open) {
				Fail("OnPhotonJoinRoomFailed", 32764, "Game closed");
			} else if (found.full) {
				Fail("OnPhotonJoinRoomFailed", 32765, "Game full");
			} else {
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
		PhotonServer.Later(() => {
			Room found = PhotonServer.rooms.Find(r => r.open && r.visible && !r.full);
			if (found == null) {
				Fail("OnPhotonRandomJoinFailed", 32760, "No match found");
			} else {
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
		PhotonServer.Later(() => {
			PhotonServer.Send("OnLeftRoom");
			PhotonServer.Send("OnJoinedLobby");
		});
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

	static void Fail(string callback, short code, string message) {
		PhotonServer.Send(callback, (object)new object[] { code, message });
	}
	#endregion

	#region objects
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group) {
		return Instantiate(prefabName, position, rotation, group, null);
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data) {
		if (room == null) {
			Debug.LogError("PhotonNetwork.Instantiate outside a room: " + prefabName);
			return null;
		}
		return PhotonServer.Spawn(prefabName, position, rotation, player, player.ID, data);
	}

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data) {
		if (!isMasterClient) {
			Debug.LogError("PhotonNetwork.InstantiateSceneObject needs the master client: " + prefabName);
			return null;
		}
		return PhotonServer.Spawn(prefabName, position, rotation, player, 0, data);
	}

	public static void Destroy(GameObject targetGo) {
		UnityEngine.Object.Destroy(targetGo);
	}
	#endregion
}
