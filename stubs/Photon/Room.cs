// Stands in for the PUN client / game server (not rebuilt): a single-client stand-in in this process.
// RoomInfo is a room of the lobby list; Room the one joined (both are the same server-side object here).
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class RoomInfo {
	public string name;
	public int maxPlayers;
	public bool open;
	public bool visible;
	public Hashtable customProperties = new Hashtable();
	internal List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal int lastActor;

	public int playerCount { get { return players.Count; } }
	internal bool full { get { return maxPlayers > 0 && players.Count >= maxPlayers; } }
}

public class Room : RoomInfo {
	internal Room(string name, int maxPlayers, bool open, bool visible) {
		this.name = name;
		this.maxPlayers = maxPlayers;
		this.open = open;
		this.visible = visible;
	}

	// The player who has been in the room longest, as the server picks it.
	internal PhotonPlayer master {
		get {
			PhotonPlayer first = null;
			foreach (PhotonPlayer p in players) {
				if (first == null || p.ID < first.ID) {
					first = p;
				}
			}
			return first;
		}
	}
}
