/*
 * Shows one ingredient slot, holding its tag and name and a sprite loaded from Resources under
 * Images/Item.
 */
using UnityEngine;
using UnityEngine.UI;

public class SynthesizeItemPrefab : MonoBehaviour {

    public Image logoImage;
    public string itemTag = string.Empty;
    public string itemName = string.Empty;

	#region ----- Unity
	
	// Use this for initialization
	void Start () {
        // A slot not filled by ReadItemData before Start keeps its logo hidden.
        if (itemName == string.Empty)
            logoImage.gameObject.SetActive(false);
	}
	// Update is called once per frame
	void Update () {
        
	}

	#endregion
	#region ----- custom method
	
    // read item json data to show
    public void ReadItemData(string tagArg, string nameArg)
    {
        // Tag and name are stored even when the sprite is missing, so the slot keeps its identity
        // with the logo hidden.
        itemTag = tagArg;
        itemName = nameArg;
        Sprite spriteArg = Resources.Load("Images/Item/" + nameArg, typeof(Sprite)) as Sprite;
        if (spriteArg == null)
        {
            logoImage.gameObject.SetActive(false);
            return;
        }
        logoImage.sprite = spriteArg;
        logoImage.gameObject.SetActive(true);
    }
	
	#endregion
}
