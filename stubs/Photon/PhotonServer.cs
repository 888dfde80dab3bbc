// Stands in for the PUN client / game server (not rebuilt): a single-client stand-in in this process.
// This is the host side: what the server and the other clients do, driven by the example host or a test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class PhotonServer {
	public static float connectDelay = 1f;
	public static int ping = 50;
	public static List<string> rpcLog = new List<string>();
	public static Action<PhotonPlayer, string, object[]> onRpcToOther;	// the host plays that client's part
	internal static List<Room> rooms = new List<Room>();
	internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	internal static float connectTimer;
	internal static Action op;

	public static void AddRoom(string name, int players, int maxPlayers, bool open, string creator) {
		Room room = new Room(name, maxPlayers, open, true);
		room.customProperties["creator"] = creator;
		for (int i = 1; i <= players; i++) {
			room.players.Add(new PhotonPlayer(false, ++room.lastActor, i == 1 ? creator : "Player" + i));
		}
		rooms.Add(room);
	}

	public static PhotonPlayer SeatPlayer(string name) {
		Room room = PhotonNetwork.room;
		PhotonPlayer player = new PhotonPlayer(false, ++room.lastActor, name);
		room.players.Add(player);
		return player;
	}

	public static void RemovePlayer(PhotonPlayer player) {
		PhotonNetwork.room.players.Remove(player);
		foreach (PhotonView view in new List<PhotonView>(PhotonView.views.Values)) {
			if (view != null && view.ownerId == player.ID) {
				UnityEngine.Object.Destroy(view.gameObject);
			}
		}
		Send("OnPhotonPlayerDisconnected", player);
	}

	public static GameObject InstantiateFor(PhotonPlayer owner, string prefabName, Vector3 pos, Quaternion rot) {
		return Spawn(prefabName, pos, rot, owner.ID);
	}

	public static void RegisterPrefab(string name, GameObject prefab) {
		prefabs[name] = prefab;
	}

	public static void Reset() {
		connectDelay = 1f;
		ping = 50;
		PhotonNetwork.state = ConnectionState.Disconnected;
		PhotonNetwork.room = null;
		PhotonNetwork.insideLobby = false;
		PhotonNetwork.player = new PhotonPlayer(true, -1, "");
		op = null;
		rooms.Clear();
		prefabs.Clear();
		rpcLog.Clear();
		onRpcToOther = null;
	}

	// What the owner's OnPhotonSerializeView wrote reaches this client's copy of the view.
	public static void Stream(PhotonView view, object[] written) {
		foreach (MonoBehaviour mb in view.GetComponents<MonoBehaviour>()) {
			Call(mb, "OnPhotonSerializeView", false, new PhotonStream(false, written), new PhotonMessageInfo());
		}
	}

	#region client side
	internal static void Later(Action action) {
		op = action;
		Hook();
	}

	internal static void Hook() {
		Host.onFrame -= Tick;
		Host.onFrame += Tick;
	}

	static void Tick() {
		if (op != null) {
			Action action = op;
			op = null;
			action();
		}
		if (PhotonNetwork.state == ConnectionState.Connecting) {
			connectTimer -= Time.deltaTime;
			if (connectTimer <= 0.0001f) {
				PhotonNetwork.state = ConnectionState.Connected;
				PhotonNetwork.insideLobby = true;
			}
		}
	}

	internal static GameObject Spawn(string prefabName, Vector3 pos, Quaternion rot, int ownerId) {
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefabs[prefabName], pos, rot);
		foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true)) {
			view.ownerId = ownerId;
			int id = ownerId * 1000;
			while (PhotonView.Find(++id) != null) {
			}
			view.viewID = id;
		}
		return go;
	}

	// A callback to every active MonoBehaviour of the scene, as PUN's SendMessage does.
	internal static void Send(string method, params object[] args) {
		foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()) {
			if (mb != null && mb.gameObject.activeInHierarchy) {
				Call(mb, method, false, args);
			}
		}
	}

	// Calls the named method (any visibility) when its parameters fit args or nothing; an exception
	// is logged, as the engine does.
	internal static void Call(MonoBehaviour mb, string method, bool rpc, params object[] args) {
		for (Type t = mb.GetType(); t != null; t = t.BaseType) {
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				int n = m.GetParameters().Length;
				if (m.Name != method || (rpc && !m.IsDefined(typeof(RPCAttribute), true)) || (n != args.Length && n != 0)) {
					continue;
				}
				try {
					if (m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, n == 0 ? null : args, null) is IEnumerator routine) {
						mb.StartCoroutine(routine);
					}
				} catch (Exception e) {
					Debug.LogException(e);
				}
				return;
			}
		}
	}
	#endregion
}
