/*
 * A player's state: Alive, which is zero and the default, or Dead.
 */
namespace ObveVo {
	public enum REPlayerState {
		Alive,
		Dead
	}
}
