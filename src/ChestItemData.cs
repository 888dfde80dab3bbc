/// <summary>
/// One chest item entry: tag, name and two min/max number pairs.
/// </summary>
public class ChestItemData {
	public string tag;
	public string name;
	public int min;
	public int max;
	public int perMin;
	public int perMax;
}
