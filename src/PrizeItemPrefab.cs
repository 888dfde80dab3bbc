using UnityEngine;
using UnityEngine.UI;

public class PrizeItemPrefab : MonoBehaviour {

    public Image logoImage;
    public Text numText;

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
    public void ReadItemData(string logoName, int num)
    {
        logoImage.sprite = Resources.Load("Images/Item/" + logoName, typeof(Sprite)) as Sprite;
        numText.text = num.ToString();
    }
	
	#endregion
}
