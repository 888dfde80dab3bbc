/// <summary>
/// One armor entry; GameDataKit finds it by the saved tag and shows its name.
/// </summary>
public class ArmorData {
	public string tag;
	public string name;
	public int defense;
	public int rank;
}
