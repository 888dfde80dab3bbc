public class MysteryItemData {
	public string tag;
	public string name;
	public int probability;
	public int minnum;
	public int maxnum;
	public int price;
	public int discount10;
	public int discount50;
	public int discount100;
	public string intro;
	// the offer drawn for the current refresh: count, price and percent of the full price
	public int curnum;
	public int curprice;
	public int curdiscount;
}
