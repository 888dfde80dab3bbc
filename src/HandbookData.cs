// A handbook piece is shown in the same cells as items, so it carries the item fields too.
public class HandbookData : ItemData {
	public int synthesizeNum;
	public string type;
	public bool isEnabled;
}
