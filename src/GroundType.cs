/// <summary>
/// Ground kinds; Default is the only value.
/// </summary>
public enum GroundType {
	Default
}
