/*
 * Draws one grid cell for either the handbook or the bag, with an item sprite, a count and an
 * optional piece background. It keeps the index, data and intro text so they can be read from the
 * cell later. A null or empty entry hides the sprite and count so the cell looks blank.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemPrefab : MonoBehaviour {

    public Button btn;
    public Image logoImage;
    public Image pieceBg;
    public Text numText;

    public int index;
    public ItemData itemData;
    public HandbookData handBookData;
    public string intro = string.Empty;

    #region ----- Unity

    // Use this for initialization
    void Start () {

	}
	// Update is called once per frame
	void Update () {
	    
	}
	
    #endregion
    #region ----- custom method

    // init handbook cell
    public void ReadHandbookData(int indexArg, HandbookData data, bool isPiece)
    {
        handBookData = data;
        index = indexArg;
        // A null entry clears the visuals but leaves intro holding the text of the previously
        // shown data.
        if (data == null)
        {
            logoImage.gameObject.SetActive(false);
            numText.text = string.Empty;
            numText.gameObject.SetActive(false);
            pieceBg.gameObject.SetActive(false);
        }
        else
        {
            logoImage.gameObject.SetActive(true);
            logoImage.sprite = Resources.Load("Images/Item/" + data.name, typeof(Sprite)) as Sprite;
            // Entries not yet enabled are tinted gray rather than hidden.
            logoImage.color = (!data.isEnabled) ? Color.gray : Color.white;
            intro = data.intro;
            if (numText.gameObject.activeSelf == false)
            {
                numText.gameObject.SetActive(true);
            }
            // Pieces show only the owned count from GetHandbookNum. Full entries show progress
            // toward synthesis: 3 owned of 10 needed gives "3 / 10".
            if (isPiece)
            {
                pieceBg.gameObject.SetActive(true);
                numText.text = UserdataController.GetHandbookNum(data.tag).ToString();
            }
            else
            {
                pieceBg.gameObject.SetActive(false);
                numText.text = UserdataController.GetHandbookNum(data.tag).ToString() + " / " 
                    + data.synthesizeNum.ToString();
            }
        }
    }
    
	// init bag cell
    public void ReadItemData(int indexArg, ItemData data, bool isEnabled)
    {
        itemData = data;
        index = indexArg;
        if (data == null)
        {
            logoImage.gameObject.SetActive(false);
            numText.gameObject.SetActive(false);
            numText.text = string.Empty;
        }
        else
        {
            // A zero or negative stack is drawn as an empty slot, the same as null, and intro is
            // left unchanged.
            if (data.num > 0)
            {
                logoImage.gameObject.SetActive(true);
                logoImage.sprite = Resources.Load("Images/Item/" + data.name, typeof(Sprite)) as Sprite;
                logoImage.color = (!isEnabled) ? Color.gray : Color.white;
                if (numText.gameObject.activeSelf == false)
                {
                    numText.gameObject.SetActive(true);
                }
                // Handbook items in the bag show no count.
                if (data.isHandbook)
                {
                    numText.text = string.Empty;
                }
                else
                {
                    numText.text = data.num.ToString();
                }
                intro = data.intro;
            }
            else
            {
                logoImage.gameObject.SetActive(false);
                numText.gameObject.SetActive(false);
                numText.text = string.Empty;
            }
        }
        // Bag cells always hide the piece background, whichever branch ran.
        pieceBg.gameObject.SetActive(false);
    }
	
    #endregion
}
