/*
 * Fills a selectable gear cell for either the shop or the mystery store and keeps the source data
 * on the cell. It forwards toggle selections to whichever director owns the cell. The mystery
 * variant also keeps its own stock count, and RefreshMysteryNameText rebuilds the label after each
 * decrement.
 */
using UnityEngine;
using QuavivoUI;
using UnityEngine.UI;

public class GearPrefab : MonoBehaviour {

    public Image logoImg;
    public Text nameT;
    public Text costT;
    public Text shopGear_discountT;
    public GameObject shopGear_discountObj;
    public Text mysteryGear_discountT;
    public GameObject mysteryGear_discountObj;
    public ShopGearData gearData;
    public MysteryItemData mysteryItemData;
    public int mystertItem_num;

    public void OnGearToggleChoose(Toggle toggle)
    {
        if (toggle.isOn)
        {
            // The owner is found from the object's name, including the "(Clone)" suffix Unity adds
            // on Instantiate, so renaming the prefab or object stops selection updates. Toggling
            // off does nothing.
            if (gameObject.name == "Toggle(MysteryGearCell)(Clone)")
            {
                UIMysteryDirector.mInstance.GearUpdate(gameObject);
            }
            if (gameObject.name == "Toggle(ShopGearCell)(Clone)")
            {
                UIShopDirector.mInstance.GearUpdate(gameObject);
            }
        }
    }
    #region ----- used for shop

    // read name from shopGearData.json vars
    public void InitGearInfo(ShopGearData data)
    {
        gearData = data;
        string imageRelativeUrl = "Images/ShopGear/" + data.name;
        logoImg.sprite = Resources.Load(imageRelativeUrl, typeof(Sprite)) as Sprite;
        nameT.text = data.name;
        costT.text = "$ " + data.cost;
        shopGear_discountObj.SetActive(false);
        // Discount is a string fraction. "0" hides the badge; otherwise "0.25", for example,
        // parses to 0.25, times 100 rounds to 25, and shows as "25%".
        if (data.discount != "0")
        {
            shopGear_discountObj.SetActive(true);
            shopGear_discountT.text = System.Math.Round(float.Parse(data.discount, System.Globalization.CultureInfo.InvariantCulture)*100).ToString() + "%";
        }
    }

    #endregion

    #region ----- used for mystery
    
    // read name from MysteryItem.json vars
    public void InitGearInfo(MysteryItemData data)
    {
        mysteryItemData = data;
        mystertItem_num = data.curnum;
        string imageRelativeUrl = "Images/Item/" + data.name;
        logoImg.sprite = Resources.Load(imageRelativeUrl, typeof(Sprite)) as Sprite;
        RefreshMysteryNameText();
        costT.text = data.curprice.ToString();
        mysteryGear_discountObj.SetActive(false);
        // curdiscount is a percentage of full price: 100 hides the badge, and 80 shows "20%".
        if (data.curdiscount != 100)
        {
            mysteryGear_discountObj.SetActive(true);
            mysteryGear_discountT.text = (100 - data.curdiscount).ToString() + "%";
        }
    }
    void RefreshMysteryNameText()
    {
        // Zero stock shows " -none"; otherwise the label reads, for example, " x 3".
        if (mystertItem_num == 0)
        {
            nameT.text = mysteryItemData.name + " -none";
        }
        else
        {
            nameT.text = mysteryItemData.name + " x " + mystertItem_num;
        }
    }
    public void SubMysteryCurItemNum()
    {
        // Stops at zero. Only this cell's field and label change; nothing is persisted here.
        if (mystertItem_num <= 0)
        {
            return;
        }
        mystertItem_num--;
        RefreshMysteryNameText();
    }
    
    #endregion
}
