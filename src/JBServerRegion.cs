/// <summary>
/// Server regions numbered 0 to 4, with DEFAULT set apart at 255.
/// </summary>
public enum JBServerRegion {
	ASIA,
	AU,
	EU,
	JP,
	US,
	DEFAULT = 255
}
