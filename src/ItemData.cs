/// <summary>
/// An item; in GameDataKit's copies, num is the count owned.
/// </summary>
public class ItemData {
	public string tag;
	public string name;
	public string intro;
	public int num;
	public bool needBg;
	public bool isHandbook;
}
