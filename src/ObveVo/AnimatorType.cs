/*
 * An animator kind enum whose only value is Default.
 */
namespace ObveVo {
	public enum AnimatorType {
		Default
	}
}
