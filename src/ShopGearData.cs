// Every field is the table's raw text.
public class ShopGearData {
	public string warehouseTag;
	public string tag;
	public string name;
	public string type;
	public string price;
	public string cost;
	public string intro;
	public string discount;
	public string disposable;
	public string iapbundleid;
}
