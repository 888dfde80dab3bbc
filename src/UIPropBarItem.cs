/*
 * Draws one slot of an item bar: RefreshInfo stores the slot index, then either shows the item's
 * sprite and count or hides both when the slot is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPropBarItem : MonoBehaviour
{
	public Image itemLogo;
	public Text itemNumText;
	public int index;
	public bool isEnter;

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
	
	public void RefreshInfo(int indexArg, ItemData data)
	{
		index = indexArg;
		
		if (data != null)
        {
			itemLogo.gameObject.SetActive(true);
			// The sprite is loaded from Resources by item name; if no asset exists there, the
			// image gets a null sprite.
			itemLogo.sprite = (Sprite)Resources.Load("Images/Item/" + data.name, typeof(Sprite));
			
			if (!itemNumText.gameObject.activeSelf)
				itemNumText.gameObject.SetActive(true);
			
			itemNumText.text = data.num.ToString();
        }
		else
        {
			itemLogo.gameObject.SetActive(false);
			
			// The count text is cleared only when its label was showing.
			if(itemNumText.gameObject.activeSelf)
            {
				itemNumText.gameObject.SetActive(false);

				itemNumText.text = string.Empty;
            }
		}
	}
}
