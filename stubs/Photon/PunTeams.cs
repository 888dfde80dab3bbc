// Stands in for the PUN client / game server (not rebuilt): a single-client stand-in in this process.
// The game's teams; none first, so an unset team reads as none.
public class PunTeams {
	public enum Team { none, cop, robber, spy }
}
