/// <summary>
/// Handbook categories; Nil is zero and so the default.
/// </summary>
public enum HandbookType {
	Nil,
	Weapon,
	Armor
}
