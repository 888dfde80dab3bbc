// Stands in for the PUN client / game server (not rebuilt): a single-client stand-in in this process.
public class PhotonMessageInfo {
}
