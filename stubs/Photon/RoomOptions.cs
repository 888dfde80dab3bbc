// Stands in for the PUN client / game server (not rebuilt): a single-client stand-in in this process.
using ExitGames.Client.Photon;

public class RoomOptions {
	public bool isVisible = true;
	public bool isOpen = true;
	public int maxPlayers;
	public Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby;
}

public class TypedLobby {
	public static readonly TypedLobby Default = new TypedLobby();
}
