/// <summary>
/// One shop skin; its price is held as a string, not a number.
/// </summary>
public class ShopSkinData {
	public int id;
	public string name;
	public string price;
	public string intro;
}
