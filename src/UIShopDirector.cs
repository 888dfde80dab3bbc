/*
 * Runs the shop screen, which has a gear tab, a skin tab and a bag tab. Start builds gear cells
 * from GameDataKit data, sets up the skin preview and fills a fixed 56-slot bag grid, then shows
 * only the gear node. Skins are bought with in-game coins through UserdataController. Gear is
 * bought through JBPaymentDirector, and the static callbacks credit rewards by reading the static
 * curGearData. That field must therefore be set by GearUpdate, OnShopGearBuyBtnPressed or
 * OtherPurChase before BuyItem runs. The static shopGearRefesh flag tells Update to redraw the
 * gear detail panel, and Update also reloads the coin balance every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using UnityEngine.Events;
using System;

public class UIShopDirector : MonoBehaviour
{
    /// <summary>
    /// Warehouse tag keys. They are compared against curGearData.warehouseTag in switch cases,
    /// passed straight to UserdataController as storage keys, and the gem and potion tags also name
    /// sprites under Images/Item/. They are const so they can be used as case labels.
    /// </summary>
    public struct ShopwarehouseTags
    {
        public const string RuneWeaponMaster = "Rune-WeaponMaster";
        public const string RuneArmorMaster = "Rune-ArmorMaster";
        public const string LimitedWeaponPack = "Limited Weapon Pack";
        public const string LimitedArmorPack = "Limited Armor Pack";
        public const string Gem_Lv1 = "Gem-Lv1";
        public const string Gem_Lv2 = "Gem-Lv2";
        public const string GemCombinedPack = "Gem Combined Pack";
        public const string SprintPotion = "Sprint Potion";
        public const string RagePotion = "Rage Potion";
        public const string RecoveryPotion = "Recovery Potion";
        public const string ConsumablesCombinedPack = "Consumables Combined Pack";
        public const string Coin = "Coin";
    }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it refers to the live shop while one exists.
    /// </summary>
    public static UIShopDirector mInstance;

    /// <summary>
    /// Tab content roots. Each is shown or hidden by comparing its GameObject name with the
    /// UIHomeTags.ShopCanvasTags node names.
    /// </summary>
    public GameObject[] shopNodes;

    public GameObject shopGearGrid;
    public GameObject shopGearCellPrefab;

    public GameObject shopSkinBuyNode;
    public GameObject shopSkinEquipBtn;

    public GameObject shopBagItemPrefab;
    public GameObject shopBagGrid;

    public GameObject shopGearUnitNumObj;
    public GameObject shopGearUnitActiveObj;

    public GameObject weaponImgsObj;
    public GameObject armorImgsObj;

    public Text shopCoinT;
    public Text shopGearIntroT;
    public Text shopGearOwnT;

    public Image unitImg;

    public GameObject skinCamera;

    public Image equipStatusImg;
    public Text skinNameT;
    public Text shopSkinPriceT;

    public Text shopBagItemIntroT;
    public Text unitActiveT;

    private List<ShopGearData> allShopGearDataList = new List<ShopGearData>();
    private List<ShopSkinData> allShopSkinDataList = new List<ShopSkinData>();
    private List<GameObject> shopBagItemObjectList = new List<GameObject>();

    /// <summary>
    /// Copied from UserdataController in every Update, and the skin buy check compares against it.
    /// Before the first Update it is 0.
    /// </summary>
    private int coins;

    /// <summary>
    /// Index of the previewed skin in allShopSkinDataList. OnShopSkinLeft and OnShopSkinRight keep
    /// it within [0, Count).
    /// </summary>
    private int curShopSkin_index;
    /// <summary>
    /// The equipped skin, or null when the saved skin name matches no entry in the list.
    /// </summary>
    private ShopSkinData curSkinData;

    private int curOwnNum;
    private Sprite curUnitSprite;
    /// <summary>
    /// Static so the static purchase callbacks can read it. Most rewards are credited to this
    /// entry's warehouseTag.
    /// </summary>
    private static ShopGearData curGearData;
    /// <summary>
    /// Set by GearUpdate and by the purchase and restore callbacks. Update keeps calling
    /// ShopGearUnitRefresh while it is true, and that method clears it, so each set causes one
    /// redraw.
    /// </summary>
    private static bool shopGearRefesh;

    private List<ItemData> curShopBagItemDataList = new List<ItemData>();
    /// <summary>
    /// The gear cell last passed to GearUpdate. OnShopGearBuyBtnPressed reads its data from here,
    /// so a cell must have been selected first.
    /// </summary>
    private static GameObject curShopGearObj;

    public void BackToMainmenu()
    {
        UIHomeDirector.mInstance.ToMainMenuView();
    }

    /// <summary>
    /// Order matters here. The gear list must be loaded before cells are built from it, and the bag
    /// slots must exist before they are filled.
    /// </summary>
    public void InitShopData()
    {
        GetShopGearData();
        InitShopGearView();
        InitShopSkin();
        InitShopBag();
    }

    void GetShopGearData()
    {
        allShopGearDataList = GameDataKit.GetShopGearList();
    }

    void GetShopSkinData()
    {
        allShopSkinDataList = GameDataKit.GetShopSkinList();
    } 

    void GetShopBagData()
    {
        curShopBagItemDataList = GameDataKit.GetCurBagItemDataList();
    }

    void InitShopBag()
    {
        GetShopBagData();
        InstantiateShopBagItemObjectList();
        RefreshShopBagItemObjectList();
    }

    /// <summary>
    /// Builds one cell per gear entry, all in one ToggleGroup so only one can be on. SetParent
    /// keeps the world scale, so localScale is reset to one. Switching the first cell on gives the
    /// group an initial selection.
    /// </summary>
    void InitShopGearView()
    {

        for (int i = 0; i < allShopGearDataList.Count; i++)
        {
            GameObject gearCell = Instantiate(shopGearCellPrefab);
            gearCell.transform.SetParent(shopGearGrid.transform);
            gearCell.transform.localScale = Vector3.one;
            gearCell.GetComponent<Toggle>().group = shopGearGrid.GetComponent<ToggleGroup>();
            gearCell.GetComponent<GearPrefab>().InitGearInfo(allShopGearDataList[i]);
            if (i == 0)
            {
                gearCell.GetComponent<Toggle>().isOn = true;
            }
        }
    }

    /// <summary>
    /// The preview always starts at index 0, whatever skin is equipped. The saved skin name is read
    /// and written back unchanged, and curSkinData is found by that name.
    /// </summary>
    void InitShopSkin()
    {
        curShopSkin_index = 0;
        GetShopSkinData();       
        string curSkinName = UserdataController.GetCurSkinName();
        UserdataController.SetCurSkinName(curSkinName);
        curSkinData = FindSkinDataById(curSkinName);
        CheckSkinStatus();
    }

    /// <summary>
    /// Owned skins come from one ';'-separated string. For example, with "A;B" owned and "B"
    /// previewed, the equip button shows; with "C" previewed, the buy node shows. If the previewed
    /// skin is also the equipped one, the equipped marker appears and the equip button is disabled.
    /// The skin list must be non-empty.
    /// </summary>
    void CheckSkinStatus()
    {
        skinNameT.text = allShopSkinDataList[curShopSkin_index].intro;
        shopSkinPriceT.text = allShopSkinDataList[curShopSkin_index].price;
        string[] allHaveSkinNameArray = UserdataController.GetUserAllSkin().Split(';');
        bool flag = false;
        foreach (string item in allHaveSkinNameArray)
        {
            if (item == allShopSkinDataList[curShopSkin_index].name)
            {
                shopSkinBuyNode.SetActive(false);
                shopSkinEquipBtn.SetActive(true);
                shopSkinEquipBtn.GetComponent<Button>().enabled = true;
                flag = true;
                break;
            }
        }
        if (!flag)
        {
            shopSkinBuyNode.SetActive(true);
            shopSkinEquipBtn.SetActive(false);
        }

        if (curSkinData == null)
        {
            return;
        }
        if (curSkinData.name == allShopSkinDataList[curShopSkin_index].name)
        {
            equipStatusImg.gameObject.SetActive(true);
            shopSkinEquipBtn.GetComponent<Button>().enabled = false;
        }
        else
        {
            equipStatusImg.gameObject.SetActive(false);        
        }        
    }

    bool CheckGearStatus()
    {
        // Returns true while the item's enable flag for its warehouseTag is unset, meaning it can
        // still be bought.
        bool gearStatus = UserdataController.GetShopItemEnableStaus(curGearData.warehouseTag);
        if (gearStatus)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Linear search that returns the first skin whose name matches exactly, or null.
    /// </summary>
    ShopSkinData FindSkinDataById(string _SkinName)
    {
        foreach (var item in allShopSkinDataList)
        {
            if (item.name == _SkinName)
            {
                return item;
            }           
        }
        return null;
    }

    /// <summary>
    /// Every '^'-separated piece gets a trailing newline, so the result always ends in "\n". Text
    /// before the first '+' is kept plain, and the text between the first and second '+' is
    /// coloured #66CD00 with its '+' put back. For example, "Attack^+5 dmg" becomes "Attack\n"
    /// followed by the coloured "+5 dmg\n". Anything after a second '+' is dropped.
    /// </summary>
    string XmlStringParse(string source)
    {
        string text = null;
        string[] expressArray = source.Split('^');
        for (int i = 0; i < expressArray.Length; i++)
        {
            text = text + expressArray[i] + "\n";
        }

        string[] parts = text.Split('+');
        text = null;
        if (parts.Length != 1)
        {
            text = parts[0] + ToolClass.ColorString("+" + parts[1], "#66CD00");
        }
        else
        {
            text = parts[0];
        }

        return text;
    }

    #region ButtonPressEvent
    /// <summary>
    /// Equips the previewed skin. It refreshes the model, records the skin as equipped, saves its
    /// name, and redraws so the equipped marker shows.
    /// </summary>
    public void OnShopSkinEquipBtnPressed()
    {
        UIShopCharacter.mInstance.ReflashCharacterSkin(allShopSkinDataList[curShopSkin_index].name);
        curSkinData = allShopSkinDataList[curShopSkin_index];
        UserdataController.SetCurSkinName(allShopSkinDataList[curShopSkin_index].name);
        CheckSkinStatus();
    }
    /// <summary>
    /// Message text shared by the skin buy prompt and the static callbacks.
    /// </summary>
    private static string s;
    /// <summary>
    /// The price string is parsed with int.Parse, which throws on text that is not a number. For
    /// example, with 50 coins and a price of "80", the coin-purchase prompt opens; with 100 coins,
    /// 80 are spent and the skin is added to the owned list.
    /// </summary>
    public void OnShopSkinBuyBtnPressed()
    {
        //check if user has enough coins?
        if (coins < int.Parse(allShopSkinDataList[curShopSkin_index].price))
        {

            s = "Need more coins. you can click on the following purchase!";

            // Keeps this default instance if the gear list has no entry tagged Coin.
            ShopGearData data = new ShopGearData();

            List<ShopGearData> dataList = GameDataKit.GetShopGearList();
            foreach (ShopGearData item in dataList)
            {
                if (item.warehouseTag == ShopwarehouseTags.Coin)
                {
                    data = item;
                    break;                    
                }                
            }
            UIHomeDirector.mInstance.TipsPurchase(s, data);
            // Listeners are cleared first so handlers from earlier prompts do not pile up on the
            // shared button.
            UIHomeDirector.mInstance.tips_purchaseBtn.onClick.RemoveAllListeners();
            UIHomeDirector.mInstance.tips_purchaseBtn.onClick.AddListener(() => OtherPurChase(data));
            UIHomeDirector.mInstance.tips_purchaseBtn.onClick.AddListener(() => UIAudios.mInstance.UIAudioButton());
        }
        else
        {
            UserdataController.SetUserALLSkin(allShopSkinDataList[curShopSkin_index].name);
            UserdataController.SubCoin(int.Parse(allShopSkinDataList[curShopSkin_index].price));
            CheckSkinStatus();
        }      
    }

    public void OnShopSkinCustomBtnPressed()
    {
        //enter skin edit scene        
        print("enter skin edit scene");
    }

    /// <summary>
    /// C# % keeps the sign of the dividend. With 5 skins, index -1 % 5 = -1, and adding 5 gives 4,
    /// so the preview wraps to the last skin. With no skins, % throws DivideByZeroException.
    /// </summary>
    public void OnShopSkinLeft()
    {
        curShopSkin_index--;
        curShopSkin_index = curShopSkin_index % allShopSkinDataList.Count;
        if (curShopSkin_index < 0)
        {
            curShopSkin_index = curShopSkin_index + allShopSkinDataList.Count;
        }
        UIShopCharacter.mInstance.ReflashCharacterSkin(allShopSkinDataList[curShopSkin_index].name);
        CheckSkinStatus();
    }

    /// <summary>
    /// With 5 skins, index 4 becomes 5 % 5 = 0. The index is never negative here, so Abs does not
    /// change it.
    /// </summary>
    public void OnShopSkinRight()
    {
        curShopSkin_index++;
        curShopSkin_index = Mathf.Abs(curShopSkin_index % allShopSkinDataList.Count);
        UIShopCharacter.mInstance.ReflashCharacterSkin(allShopSkinDataList[curShopSkin_index].name);
        CheckSkinStatus();
    }

    /// <summary>
    /// Stores the selected cell with its data and logo sprite, reads the owned count, and redraws
    /// the detail panel at once.
    /// </summary>
    public void GearUpdate(GameObject obj)
    {
        curShopGearObj = obj;
        curGearData = obj.GetComponent<GearPrefab>().gearData;
        curUnitSprite = obj.GetComponent<GearPrefab>().logoImg.sprite;
        curOwnNum = UserdataController.GetWarehouseItemNum(curGearData.warehouseTag);
        shopGearRefesh = true;
        ShopGearUnitRefresh();
    }

    #endregion ButtonPressEvent


    #region IAP

    /// <summary>
    /// Shows the failure tip and hides the loading indicator.
    /// </summary>
    public static void PurchasedFail(string productIdentifier)
    {
        Debug.Log("@@@@@ PurchasedFail");
        s = "Purchase Fail!";
        UIHomeDirector.mInstance.TipsGeneral(s);
        UIHomeDirector.mInstance.TipsNoShowLoading();
    }

    /// <summary>
    /// Applies the four one-time products to curGearData's tag, so the matching gear must be
    /// selected first. Other product ids change nothing, and this method neither sets the refresh
    /// flag nor hides the loading indicator.
    /// </summary>
    public static void RestoreData(string productIdentifier)
    {
        switch (productIdentifier)
        {
            case JBIAPUtil.weaponmasterrune:
                UserdataController.EnableShopItem(curGearData.warehouseTag);
                UserdataController.SetRuneWeaponMasterEnabled();
                break;
            case JBIAPUtil.armormasterrune:
                UserdataController.EnableShopItem(curGearData.warehouseTag);
                UserdataController.SetRuneArmorMasterEnabled();
                break;
            case JBIAPUtil.limitedweaponpack:
                UserdataController.EnableShopItem(curGearData.warehouseTag);
                UserdataController.SetHandbookNum("Sword2", 5);
                break;
            case JBIAPUtil.limitedarmorpack:
                UserdataController.EnableShopItem(curGearData.warehouseTag);
                UserdataController.SetHandbookNum("Armor2", 5);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Most cases credit curGearData.warehouseTag, so what is granted depends on the gear selected
    /// before BuyItem. For example, sprintpotionpackbig with Sprint Potion selected adds 18. For
    /// every id, known or not, it then sets the refresh flag, shows the success tip and hides the
    /// loading indicator.
    /// </summary>
    public static void PurchasedSuccess(string productIdentifier)
    {
        switch (productIdentifier)
        {
            case JBIAPUtil.copcardpack:
                UserdataController.AddWarehouseItemNum(curGearData.warehouseTag, 5);
                break;
            case JBIAPUtil.spycardpack:
                UserdataController.AddWarehouseItemNum(curGearData.warehouseTag, 5);
                break;
            case JBIAPUtil.weaponmasterrune:
                UserdataController.EnableShopItem(curGearData.warehouseTag);
                UserdataController.SetRuneWeaponMasterEnabled();
                break;

            case JBIAPUtil.armormasterrune:
                UserdataController.EnableShopItem(curGearData.warehouseTag);
                UserdataController.SetRuneArmorMasterEnabled();
                break;
            case JBIAPUtil.namemodifycard:
                UserdataController.AddWarehouseItemNum(curGearData.warehouseTag, 1);
                break;
            case JBIAPUtil.gemslv1pack:
                UserdataController.AddWarehouseItemNum(curGearData.warehouseTag, 10);
                break;
            case JBIAPUtil.gemslv2pack:
                UserdataController.AddWarehouseItemNum(curGearData.warehouseTag, 10);
                break;

            // Adds 20 to each gem tag, whatever gear is selected.
            case JBIAPUtil.gemscombinedpack:
                UserdataController.AddWarehouseItemNum(ShopwarehouseTags.Gem_Lv1, 20);
                UserdataController.AddWarehouseItemNum(ShopwarehouseTags.Gem_Lv2, 20);
                break;
            case JBIAPUtil.limitedweaponpack:
                UserdataController.EnableShopItem(curGearData.warehouseTag);
                UserdataController.SetHandbookNum("Sword2", 5);
                break;
            case JBIAPUtil.limitedarmorpack:
                UserdataController.EnableShopItem(curGearData.warehouseTag);
                UserdataController.SetHandbookNum("Armor2", 5);
                break;

            case JBIAPUtil.sprintpotionpacksmall:
                UserdataController.AddWarehouseItemNum(curGearData.warehouseTag, 5);
                break;
            case JBIAPUtil.sprintpotionpackbig:
                UserdataController.AddWarehouseItemNum(curGearData.warehouseTag, 18);
                break;
            case JBIAPUtil.ragepotionpacksmall:
                UserdataController.AddWarehouseItemNum(curGearData.warehouseTag, 5);
                break;
            case JBIAPUtil.ragepotionpackbig:
                UserdataController.AddWarehouseItemNum(curGearData.warehouseTag, 18);
                break;
            case JBIAPUtil.recoverypotionpacksmall:
                UserdataController.AddWarehouseItemNum(curGearData.warehouseTag, 5);
                break;
            case JBIAPUtil.recoverypotionpackbig:
                UserdataController.AddWarehouseItemNum(curGearData.warehouseTag, 18);
                break;
            // Adds to seven fixed keys. Two of them are literal strings that are not defined in
            // ShopwarehouseTags.
            case JBIAPUtil.consumablescombinedpack:
                UserdataController.AddWarehouseItemNum("Cop Card", 5);
                UserdataController.AddWarehouseItemNum("Spy Card", 5);
                UserdataController.AddWarehouseItemNum(ShopwarehouseTags.Gem_Lv1, 10);
                UserdataController.AddWarehouseItemNum(ShopwarehouseTags.Gem_Lv2, 10);
                UserdataController.AddWarehouseItemNum(ShopwarehouseTags.RagePotion, 5);
                UserdataController.AddWarehouseItemNum(ShopwarehouseTags.SprintPotion, 5);
                UserdataController.AddWarehouseItemNum(ShopwarehouseTags.RecoveryPotion, 5);
                break;
            // Coin packs add to the coin balance, not to the warehouse. The label shows the new
            // total on the next Update.
            case JBIAPUtil.coinsx30:
                UserdataController.AddCoin(30);
                break;
            case JBIAPUtil.coinsx160:
                UserdataController.AddCoin(160);
                break;
            case JBIAPUtil.coinsx660:
                UserdataController.AddCoin(660);
                break;
            default:
                break;
        }
        shopGearRefesh = true;
        s = "successful purchase!";
        UIHomeDirector.mInstance.TipsGeneral(s);
        UIHomeDirector.mInstance.TipsNoShowLoading();
    }
    /// <summary>
    /// Unlike RestoreData, this uses fixed tags, so the result does not depend on the current
    /// selection. It redraws and hides the loading indicator but shows no tip.
    /// </summary>
    public static void RestoreSuccess(string productIdentifier)
    {
        switch (productIdentifier)
        {
            case JBIAPUtil.weaponmasterrune:
                UserdataController.EnableShopItem(ShopwarehouseTags.RuneWeaponMaster);
                UserdataController.SetRuneWeaponMasterEnabled();
                break;

            case JBIAPUtil.armormasterrune:
                UserdataController.EnableShopItem(ShopwarehouseTags.RuneArmorMaster);
                UserdataController.SetRuneArmorMasterEnabled();
                break;

            case JBIAPUtil.limitedweaponpack:
                UserdataController.EnableShopItem(ShopwarehouseTags.LimitedWeaponPack);
                UserdataController.SetHandbookNum("Sword2", 5);
                break;
            case JBIAPUtil.limitedarmorpack:
                UserdataController.EnableShopItem(ShopwarehouseTags.LimitedArmorPack);
                UserdataController.SetHandbookNum("Armor2", 5);
                break;
            default:
                break;
        }
        shopGearRefesh = true;
        UIHomeDirector.mInstance.TipsNoShowLoading();
    }

    #endregion IAP

    /// <summary>
    /// All nodes are hidden first, so a call for a toggle switching off leaves every node hidden.
    /// Only nodes whose name matches the toggled tab are shown. The skin tab re-applies the
    /// previewed skin and enables skinCamera, and the other tabs disable it.
    /// </summary>
    public void OnShopTabToggleVualeChange(Toggle toggle)
    {
        foreach (GameObject item in shopNodes)
        {
            item.SetActive(false);
        }
        if (toggle.isOn)
        {
            switch (toggle.gameObject.name)
            {
                case UIHomeTags.ShopCanvasTags.skinToggle:
                    foreach (GameObject item in shopNodes)
                    {
                        if (item.name == UIHomeTags.ShopCanvasTags.skinNode)
                        {
                            item.SetActive(true);
                        }
                    }
                    UIShopCharacter.mInstance.ReflashCharacterSkin(allShopSkinDataList[curShopSkin_index].name);
                    skinCamera.SetActive(true);
                    break;
                case UIHomeTags.ShopCanvasTags.gearToggle:
                    foreach (GameObject item in shopNodes)
                    {
                        if (item.name == UIHomeTags.ShopCanvasTags.gearNode)
                        {
                            item.SetActive(true);
                        }
                    }
                    skinCamera.SetActive(false);
                    break;
                case UIHomeTags.ShopCanvasTags.bagToggle:
                    foreach (GameObject item in shopNodes)
                    {
                        if (item.name == UIHomeTags.ShopCanvasTags.bagNode)
                        {
                            item.SetActive(true);
                        }
                    }
                    skinCamera.SetActive(false);
                    // Reloads the bag so it shows items bought since the last visit.
                    RefreshShopBagItemObjectList();
                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Reads the gear data again from the selected cell. A tag already marked enabled is refused
    /// with a tip. In the shown code, only the rune and limited-pack tags are ever enabled. The
    /// reward arrives later through the static callbacks.
    /// </summary>
    public void OnShopGearBuyBtnPressed()
    {
        curGearData = curShopGearObj.GetComponent<GearPrefab>().gearData;
        if (!CheckGearStatus())
        {
            string tip = "BUY ONLY ONCE";
            UIHomeDirector.mInstance.TipsGeneral(tip);
            return;
        }

        UIHomeDirector.mInstance.TipsShowLoading();
        JBPaymentDirector.mInstance.BuyItem(curGearData.iapbundleid);
    }

    //oather scene purchase
    public void OtherPurChase(ShopGearData data){
       
        // Setting curGearData here makes the callbacks credit this entry, for example the Coin
        // entry from the skin prompt.
        curGearData = data;
        UIHomeDirector.mInstance.InitTips();
        UIHomeDirector.mInstance.TipsShowLoading();
        JBPaymentDirector.mInstance.BuyItem(data.iapbundleid);
    }

    /// <summary>
    /// Resets the panel to its default (count visible, active text and both image sets hidden),
    /// then adjusts it by tag. curGearData must be non-null. The flag is cleared at the end, so
    /// Update stops redrawing until the next change.
    /// </summary>
    public void ShopGearUnitRefresh()
    {
        armorImgsObj.SetActive(false);
        weaponImgsObj.SetActive(false);
        shopGearUnitNumObj.SetActive(true);
        shopGearUnitActiveObj.SetActive(false);

        shopGearOwnT.text = UserdataController.GetWarehouseItemNum(curGearData.warehouseTag).ToString();
        unitImg.sprite = curUnitSprite;

        switch (curGearData.warehouseTag)
        {
            // One-time items show ACTIVE or INACTIVE from their enable flag instead of a count.
            case ShopwarehouseTags.RuneWeaponMaster:
            case ShopwarehouseTags.RuneArmorMaster:
                shopGearUnitNumObj.SetActive(false);
                shopGearUnitActiveObj.SetActive(true);
                if (!UserdataController.GetShopItemEnableStaus(curGearData.warehouseTag))
                {
                    unitActiveT.text = "INACTIVE";
                }
                else
                {
                    unitActiveT.text = "ACTIVE";
                }
                break;

            case ShopwarehouseTags.LimitedArmorPack:
                shopGearUnitNumObj.SetActive(false);
                shopGearUnitActiveObj.SetActive(true);
                if (!UserdataController.GetShopItemEnableStaus(curGearData.warehouseTag))
                {
                    unitActiveT.text = "INACTIVE";
                }
                else
                {
                    unitActiveT.text = "ACTIVE";
                }
                armorImgsObj.SetActive(true);
                break;

            case ShopwarehouseTags.LimitedWeaponPack:
                shopGearUnitNumObj.SetActive(false);
                shopGearUnitActiveObj.SetActive(true);
                if (!UserdataController.GetShopItemEnableStaus(curGearData.warehouseTag))
                {
                    unitActiveT.text = "INACTIVE";
                }
                else
                {
                    unitActiveT.text = "ACTIVE";
                }
                weaponImgsObj.SetActive(true);
                break;

            case ShopwarehouseTags.Gem_Lv1:
            case ShopwarehouseTags.Gem_Lv2:
            case ShopwarehouseTags.SprintPotion:
            case ShopwarehouseTags.RagePotion:
            case ShopwarehouseTags.RecoveryPotion:
                // The sprite is loaded by tag name. Resources.Load returns null if no sprite
                // exists at that path.
                unitImg.sprite = Resources.Load<Sprite>("Images/Item/" + curGearData.warehouseTag);
                break;

            case ShopwarehouseTags.GemCombinedPack:
            case ShopwarehouseTags.ConsumablesCombinedPack:
                shopGearUnitNumObj.SetActive(false);
                shopGearUnitActiveObj.SetActive(false);
                break;

            case ShopwarehouseTags.Coin:
                // For Coin, the coin balance replaces the warehouse count.
                shopGearOwnT.text = UserdataController.GetCoin().ToString();
                unitImg.sprite = Resources.Load<Sprite>("Images/Item/Coin");
                break;

            default:
                break;
        }

        shopGearIntroT.text = XmlStringParse(curGearData.intro);

        shopGearRefesh = false;
    }

    /// <summary>
    /// The loading indicator is hidden again by RestoreSuccess or PurchasedFail.
    /// </summary>
    public void Restore()
    {
        JBPaymentDirector.mInstance.RestorePurchases();
        UIHomeDirector.mInstance.TipsShowLoading();
    }

    /// <summary>
    /// Creates 56 empty slots, and each click listener captures its own itemObj. It runs once from
    /// InitShopBag, and a second call would add 56 more.
    /// </summary>
    void InstantiateShopBagItemObjectList()
    {
        for (int i = 0; i < 56; i++)
        {
            GameObject itemObj = Instantiate(shopBagItemPrefab);
            itemObj.transform.SetParent(shopBagGrid.transform);
            itemObj.transform.localScale = Vector3.one;
            itemObj.GetComponent<ItemPrefab>().ReadItemData(i, null, true);
            shopBagItemObjectList.Add(itemObj);
            itemObj.GetComponent<ItemPrefab>().btn.onClick.AddListener(() => ShopBagItemPressed(itemObj));
        }
    }

    /// <summary>
    /// An empty slot shows " - None". A filled slot shows its intro through XmlStringParse.
    /// </summary>
    void ShopBagItemPressed(GameObject obj)
    {
        if (obj.GetComponent<ItemPrefab>().itemData == null)
        {
            shopBagItemIntroT.text = " - None";
            return;
        }
        else
        {
            shopBagItemIntroT.text = XmlStringParse(obj.GetComponent<ItemPrefab>().itemData.intro);
        }

    }

    /// <summary>
    /// Fills the bag from GetCurWarehouseItemDataList. Slot i gets item i and the remaining slots
    /// are emptied. For example, 3 items fill slots 0 to 2 and clear slots 3 to 55. Items beyond
    /// the 56th are not shown.
    /// </summary>
    public void RefreshShopBagItemObjectList()
    {
        curShopBagItemDataList.Clear();
        curShopBagItemDataList = GameDataKit.GetCurWarehouseItemDataList();
        shopBagItemIntroT.text = string.Empty;
        for (int i = 0, n = shopBagItemObjectList.Count; i < n; i++)
        {
            if (i < curShopBagItemDataList.Count)
            {
                shopBagItemObjectList[i].GetComponent<ItemPrefab>().ReadItemData(i, curShopBagItemDataList[i], true);
            }
            else
            {
                shopBagItemObjectList[i].GetComponent<ItemPrefab>().ReadItemData(i, null, true);
            }
        }
    }

    #pragma warning disable
    /// <summary>
    /// Sets the instance before any Start runs, so other objects can use it during their own Start.
    /// </summary>
    void Awake()
    {
        mInstance = this;

    }
    void OnDestroy()
    {
        mInstance = null;
    }

    /// <summary>
    /// Leaves only the gear node visible, and does not touch skinCamera.
    /// </summary>
    void Start()
    {
        InitShopData();
        foreach (GameObject item in shopNodes)
        {
            if (item.name == UIHomeTags.ShopCanvasTags.gearNode)
            {
                item.SetActive(true);
            }
            else
            {
                item.SetActive(false);

            }
        }
    }
    #pragma warning restore

    /// <summary>
    /// Reloads the coin balance every frame, so both the label and the skin buy check follow
    /// changes from any source.
    /// </summary>
    void Update()
    {
        if (shopGearRefesh)//check user owned num of current shop content
        {
            ShopGearUnitRefresh();
        }

        coins = UserdataController.GetCoin();
        shopCoinT.text = coins.ToString();
    }
}
