/// <summary>
/// One weapon; GameDataKit shows its name for the saved weapon tag.
/// </summary>
public class WeaponData {
	public string tag;
	public string name;
	public int damage;
	public int defense;
	public float rate;
	public float distance;
	public int clips;
	public int rank;
}
