using UnityEngine;
using UnityEngine.UI;

public class CardUseItemPrefab : MonoBehaviour {

    public Image logoImage;
    public Text numText;

    public HandbookData dataInfo;

    #region ----- Unity

	// Use this for initialization
	void Start () {

	}
	// Update is called once per frame
	void Update () {
	    
	}

    #endregion
    #region ----- custom method

    // read item json data to show
    public void ReadItemData(HandbookData data)
    {
        dataInfo = data;
        logoImage.sprite = Resources.Load("Images/Item/" + data.name, typeof(Sprite)) as Sprite;
        if (data.num > 0)
        {
            numText.text = data.num.ToString();
        }
        else
        {
            numText.text = string.Empty;
        }
    }
    
    #endregion
}
