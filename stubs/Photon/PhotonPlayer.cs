// Stands in for the PUN client / game server (not rebuilt): a single-client stand-in in this process.
public class PhotonPlayer {
	public string name;
	public readonly bool isLocal;

	public int ID { get; internal set; }

	public PhotonPlayer(bool isLocal, int actorID, string name) {
		this.isLocal = isLocal;
		ID = actorID;
		this.name = name;
	}

	public static PhotonPlayer Find(int ID) {
		return PhotonNetwork.room == null ? null : PhotonNetwork.room.players.Find(p => p.ID == ID);
	}

	public override string ToString() {
		return name;
	}
}
