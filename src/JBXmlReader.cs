/*
 * Loads game configuration from XML text assets assigned in the Inspector and keeps the parsed
 * results as public fields on one persistent instance. Awake fills the weapon, base attribute,
 * armor, task, shop and item tables once, while the handbook, chest item and tip readers are not
 * called there and re-parse their asset on every call. Every reader parses the whole asset with
 * XMLParser, counts the rows under ROOT>0>table, then fetches each attribute of row i by path.
 * Numeric attributes go through int.Parse or invariant-culture float.Parse, so one malformed value
 * throws and an exception in Awake skips every read after it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ExitGames.Client.Photon;

public class JBXmlReader : MonoBehaviour 
{
	/// <summary>
	/// Set by the first instance to wake; later copies destroy their GameObject.
	/// </summary>
	public static JBXmlReader mInstance;
	
	/// <summary>
	/// Each TextAsset is read only by its matching Read method, and that method fails when it reads
	/// .text of an unassigned asset.
	/// </summary>
	public TextAsset xmlDataCharacterAttributes; 
	public TextAsset xmlDataWeapon;
	public TextAsset xmlDataBagItem;
	public TextAsset xmlDataWarehouseItem;
	public TextAsset xmlDataHandbook;
	public TextAsset xmlDataChestItem;
	public TextAsset xmlDataArmor;
	public TextAsset xmlDataSpyTask;
	public TextAsset xmlDataRobberTask;
	public TextAsset xmlDataTips;
	public TextAsset xmlDataShopGear;
	public TextAsset xmlDataShopSkin;
	public TextAsset xmlDataMysteryShopItem;
	
	//data
	public BasePlayerAttributesData copBaseData;
	public BasePlayerAttributesData robberBaseData;
	public BasePlayerAttributesData spyBaseData;
	public BasePlayerAttributesData noneBaseData;	//NONE
	/// <summary>
	/// Keyed by weapon tag and replaced wholesale in Awake by the dictionary ReadWeapon builds.
	/// </summary>
	public Dictionary<string, WeaponData> allWeaponDataDic = new Dictionary<string, WeaponData>();	//武器字典
	public Dictionary<string, ArmorData> allArmorDic = new Dictionary<string, ArmorData>();
	public Dictionary<string, ItemData> allBagItemData = new Dictionary<string, ItemData>();
	public Dictionary<string, ItemData> allWarehouseItemData = new Dictionary<string, ItemData>();
	//TAG LIST
	public List<string> allBagItemTagList = new List<string>();	
	//任务道具名字和tag对应字典
	public Dictionary<string, string> allBagItemNameTagDic = new Dictionary<string, string>();
	//商店装备数据
	public List<ShopGearData> ShopGearDataList = new List<ShopGearData>();
	//商店皮肤数据
	public List<ShopSkinData> shopSkinDataList = new List<ShopSkinData>();
	//神秘商店物品数据
	public List<MysteryItemData> mysteryItemDataList = new List<MysteryItemData>();
	//任务list
	public List<string> spyTaskList = new List<string>();
	public List<string> robberTaskList = new List<string>();
	/// <summary>
	/// Filled by ReadTaskList together with spyTaskList, so taskTimeList[i] is the time of
	/// spyTaskList[i].
	/// </summary>
	public List<int> taskTimeList = new List<int>();
	
	
// Use this for initialization
	void Awake () 
	{
		if(mInstance == null)
		{
			mInstance = this;
			// Keeps this object across scene loads so the parsed tables stay reachable through
			// mInstance.
			DontDestroyOnLoad(mInstance);
		}else{
			DestroyImmediate(gameObject);
		}
		
		allWeaponDataDic = ReadWeapon();
		// Each team value picks its own row from the same asset, so these four calls parse that
		// asset four times.
		copBaseData    = ReadBaseCharacterAuttributes(PunTeams.Team.cop);
		robberBaseData = ReadBaseCharacterAuttributes(PunTeams.Team.robber);
		spyBaseData    = ReadBaseCharacterAuttributes(PunTeams.Team.spy);
		noneBaseData   = ReadBaseCharacterAuttributes(PunTeams.Team.none);
		allArmorDic    = ReadArmor();
		// taskTimeList is cleared and refilled with the spy times; the robber call passes a fresh
		// list, so its times are not kept.
		spyTaskList    = ReadTaskList(xmlDataSpyTask, taskTimeList);
		robberTaskList = ReadTaskList(xmlDataRobberTask, new List<int>());
		shopSkinDataList   = ReadShopSkin();
		ShopGearDataList = ReadShopGear();
		mysteryItemDataList = ReadMysteryItem();
		
		// Besides returning the bag dictionary, the true pass appends to allBagItemTagList and
		// allBagItemNameTagDic; the warehouse pass changes only allWarehouseItemData.
		allBagItemData = ReadItem(true);
		allWarehouseItemData = ReadItem(false);
	}
	
	void Start ()
	{	
		
	}
	
	void Update () 
	{
		
	}
	
	#region Read xml
	/// <summary>
	/// Reads the base character auttributes.
	/// 10,47,100,5.3
	/// 攻击,防御,血量,移速,攻击范围
	/// </summary>
	/// <returns>The base character auttributes.</returns>
	public BasePlayerAttributesData ReadBaseCharacterAuttributes(PunTeams.Team team)
	{
		// The XML row index is the team's enum value, so rows in the file must follow the order of
		// PunTeams.Team.
		BasePlayerAttributesData basePlayerAttributesData = new BasePlayerAttributesData();
		
		XMLParser p = new XMLParser();
		XMLNode root = p.Parse (xmlDataCharacterAttributes.text);
		XMLNodeList nodes = root.GetNodeList ("ROOT>0>table");//0没有任何意义，为了XML头文件格式需要\n字典名必须是XMLDate
		
		// Example: if team casts to 2, every path below reads ROOT>0>table>2.
		int num = (int)team;
		string damage    = root.GetValue ("ROOT>0>table>" + num + ">@damage");
		string defense   = root.GetValue ("ROOT>0>table>" + num + ">@defense");
		string hp        = root.GetValue ("ROOT>0>table>" + num + ">@hp");
		string speed     = root.GetValue ("ROOT>0>table>" + num + ">@speed");
		string distance  = root.GetValue ("ROOT>0>table>" + num + ">@distance");
			
		basePlayerAttributesData.team   = team;
		basePlayerAttributesData.damage   = int.Parse(damage);
		basePlayerAttributesData.defense  = int.Parse(defense);
		basePlayerAttributesData.hp       = int.Parse(hp);
		// Hunger is not in the XML; every team starts at 100.
		basePlayerAttributesData.hunger   = 100;
		basePlayerAttributesData.speed    = int.Parse(speed);
		// InvariantCulture makes a value such as 5.3 parse with a dot as the decimal separator
		// whatever the device locale is.
		basePlayerAttributesData.distance = float.Parse(distance, System.Globalization.CultureInfo.InvariantCulture);
		
		return basePlayerAttributesData;
	}
	
	public Dictionary<string, WeaponData> ReadWeapon ()
	{
		Dictionary<string, WeaponData> ret = new Dictionary<string, WeaponData>();
		
		XMLParser p = new XMLParser();
		XMLNode root = p.Parse (xmlDataWeapon.text);
		XMLNodeList nodes = root.GetNodeList ("ROOT>0>table");//0没有任何意义，为了XML头文件格式需要\n字典名必须是XMLDate
		
		// Rows are visited in file order from 0 to nodes.Count - 1.
		for (int i = 0; i < nodes.Count; i++)
		{			
			string tag     = root.GetValue ("ROOT>0>table>" + i + ">@tag");
			string name    = root.GetValue ("ROOT>0>table>" + i + ">@name");
			string attack  = root.GetValue ("ROOT>0>table>" + i + ">@attack");
			string defense = root.GetValue ("ROOT>0>table>" + i + ">@defense");
			string rate    = root.GetValue ("ROOT>0>table>" + i + ">@rate");
			string distance    = root.GetValue ("ROOT>0>table>" + i + ">@distance");
			string clips   = root.GetValue ("ROOT>0>table>" + i + ">@clips");
			
			WeaponData weaponData = new WeaponData();
			
			weaponData.tag      = tag;
			weaponData.name     = name;
			weaponData.damage   = int.Parse(attack);
			weaponData.defense  = int.Parse(defense);
			weaponData.rate     = float.Parse(rate, System.Globalization.CultureInfo.InvariantCulture);
			weaponData.distance = float.Parse(distance, System.Globalization.CultureInfo.InvariantCulture);
			weaponData.clips    = int.Parse(clips);
			// Rank is the integer after the first underscore in the tag: "gun_3" and "gun_3_b"
			// both give 3, and a tag with no underscore throws IndexOutOfRangeException.
			weaponData.rank     = int.Parse( tag.Split('_')[1] );
			// Dictionary.Add throws ArgumentException on a repeated tag, so weapon tags must be
			// unique in the file.
			ret.Add(tag, weaponData);
		}
		
		return ret;
	}
	
	public Dictionary<string, ArmorData> ReadArmor ()
	{	
		Dictionary<string, ArmorData> ret = new Dictionary<string, ArmorData>();
		
		XMLParser p = new XMLParser();
		XMLNode root = p.Parse (xmlDataArmor.text);
		XMLNodeList nodes = root.GetNodeList ("ROOT>0>table");//0没有任何意义，为了XML头文件格式需要\n字典名必须是XMLDate
		
		for (int i = 0; i < nodes.Count; i++)
		{			
			string tag     = root.GetValue ("ROOT>0>table>" + i + ">@tag");
			string name    = root.GetValue ("ROOT>0>table>" + i + ">@name");
			string defense = root.GetValue ("ROOT>0>table>" + i + ">@defense");
			
			ArmorData armorData = new ArmorData();
			
			armorData.tag      = tag;
			armorData.name     = name;
			armorData.defense  = int.Parse(defense);
			// Same rule as weapons: the number after the first underscore in the tag becomes the
			// rank.
			armorData.rank     = int.Parse( tag.Split('_')[1] );
			
			// A repeated armor tag throws here as well.
			ret.Add(tag, armorData);
		}
		return ret;
	}
	//道具
	public Dictionary<string, ItemData> ReadItem (bool isBag)
	{
		// The flag picks which asset to parse and whether the bag-only lookup tables are updated.
		TextAsset xmlData;
		if(isBag)
		{
			xmlData = xmlDataBagItem;
		}else{
			xmlData = xmlDataWarehouseItem;
		}
		
		Dictionary<string, ItemData> ret = new Dictionary<string, ItemData>();
		
		XMLParser p = new XMLParser();
		XMLNode root = p.Parse (xmlData.text);
		XMLNodeList nodes = root.GetNodeList ("ROOT>0>table");//0没有任何意义，为了XML头文件格式需要\n字典名必须是XMLDate
		
		for (int i = 0; i < nodes.Count; i++)
		{			
			string tag   = root.GetValue ("ROOT>0>table>" + i + ">@tag");
			// The display name comes from the item attribute, not from a name attribute as in the
			// other tables.
			string name = root.GetValue ("ROOT>0>table>" + i + ">@item");
			string intro = root.GetValue ("ROOT>0>table>" + i + ">@intro");
			
			ItemData itemData = new ItemData();
		
			itemData.tag          = tag;
			itemData.name       = name;
			itemData.intro = intro;
			// needBg is always false for items read here.
			itemData.needBg = false;
			
			// Tags must be unique within one file; bag and warehouse dictionaries are separate, so
			// one tag may appear in both.
			ret.Add(tag, itemData);
			
			if(isBag)
			{
				// These collections are never cleared here, so repeated calls only add tags and
				// names not already present.
				if(!allBagItemTagList.Contains(tag))
				{
					allBagItemTagList.Add(tag);
				}
				
				// When two bag items share a name, the tag read first keeps the mapping.
				if(!allBagItemNameTagDic.ContainsKey(name))
				{
					allBagItemNameTagDic.Add(name, tag);
				}
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// HandbookType.Nil returns every row; any other value keeps only rows whose class attribute
	/// equals the enum member's name, so a member named X matches class="X".
	/// </summary>
	public List<HandbookData> ReadHandbook(HandbookType type)
	{
		List<HandbookData> ret = new List<HandbookData>();
		
		XMLParser p = new XMLParser();
		XMLNode root = p.Parse (xmlDataHandbook.text);
		XMLNodeList nodes = root.GetNodeList ("ROOT>0>table");//0没有任何意义，为了XML头文件格式需要\n字典名必须是XMLDate
		
		for (int i = 0; i < nodes.Count; i++)
		{
			string handbookType  = root.GetValue ("ROOT>0>table>" + i + ">@class");
			if(type == HandbookType.Nil || handbookType == type.ToString())
			{
				string tag   = root.GetValue ("ROOT>0>table>" + i + ">@tag");
				string handbook   = root.GetValue ("ROOT>0>table>" + i + ">@handbook");
				string numString   = root.GetValue ("ROOT>0>table>" + i + ">@num");
				string intro = root.GetValue ("ROOT>0>table>" + i + ">@intro");
			
				// Enabled state and owned count come from UserdataController at call time and
				// reflect the current saved data, while synthesizeNum comes from the XML.
				bool enabled = UserdataController.GetHandbookEnabled(tag);
			
				HandbookData handbookData = new HandbookData();
				handbookData.tag = tag;
				handbookData.name = handbook;
				handbookData.num = UserdataController.GetHandbookNum(tag);
				handbookData.synthesizeNum = int.Parse(numString);
				handbookData.intro = intro;
				handbookData.type = handbookType;
				handbookData.isEnabled = enabled;
				handbookData.isHandbook = true;
			
				ret.Add(handbookData);
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// Returns rows in file order with min, max, perMin and perMax parsed as integers.
	/// </summary>
	public List<ChestItemData> ReadChestItem()
	{
		List<ChestItemData> ret = new List<ChestItemData>();
		
		XMLParser p = new XMLParser();
		XMLNode root = p.Parse (xmlDataChestItem.text);
		XMLNodeList nodes = root.GetNodeList ("ROOT>0>table");//0没有任何意义，为了XML头文件格式需要\n字典名必须是XMLDate
		
		for (int i = 0; i < nodes.Count; i++)
		{
			string tag   = root.GetValue ("ROOT>0>table>" + i + ">@tag");
			string name   = root.GetValue ("ROOT>0>table>" + i + ">@name");
			string min   = root.GetValue ("ROOT>0>table>" + i + ">@min");
			string max   = root.GetValue ("ROOT>0>table>" + i + ">@max");
			string permin   = root.GetValue ("ROOT>0>table>" + i + ">@permin");
			string permax   = root.GetValue ("ROOT>0>table>" + i + ">@permax");
			
			ChestItemData chestItemData = new ChestItemData();
			chestItemData.tag = tag;
			chestItemData.name = name;
			chestItemData.min = int.Parse(min);
			chestItemData.max = int.Parse(max);
			chestItemData.perMin = int.Parse(permin);
			chestItemData.perMax = int.Parse(permax);
			
			ret.Add(chestItemData);
		}
		
		return ret;
	}
	
	
	//只读任务昵称，不读任务URL
	public List<string> ReadTaskList(TextAsset xmlData, List<int> timeList)
	{
		List<string> retName = new List<string>();
		// The caller's list is emptied first, so passing a shared list replaces its contents
		// instead of appending.
		timeList.Clear();
		
		XMLParser p = new XMLParser();
		XMLNode root = p.Parse (xmlData.text);
		XMLNodeList nodes = root.GetNodeList ("ROOT>0>table");//0没有任何意义，为了XML头文件格式需要\n字典名必须是XMLDate
		
		for (int i = 0; i < nodes.Count; i++)
		{			
			string name   = root.GetValue ("ROOT>0>table>" + i + ">@name");
			string intro   = root.GetValue ("ROOT>0>table>" + i + ">@intro");
			string index   = root.GetValue ("ROOT>0>table>" + i + ">@index");
			string time   = root.GetValue ("ROOT>0>table>" + i + ">@time");
			
			// The intro attribute is what goes into the returned list; name and index are read but
			// not stored.
			retName.Add(intro);
			// Adding one time per row keeps timeList index-aligned with the returned list; a
			// non-integer time throws after that row's intro was already added.
			timeList.Add(int.Parse(time));
		}
		return retName;
	}
	
	/// <summary>
	/// Returns the content attribute of each tip row in file order; the index attribute plays no
	/// part in the ordering.
	/// </summary>
	public List<string> ReadTipList()
	{
		List<string> ret = new List<string>();
		
		XMLParser p = new XMLParser();
		XMLNode root = p.Parse (xmlDataTips.text);
		XMLNodeList nodes = root.GetNodeList ("ROOT>0>table");//0没有任何意义，为了XML头文件格式需要\n字典名必须是XMLDate
		
		for (int i = 0; i < nodes.Count; i++)
		{	
			string index   = root.GetValue ("ROOT>0>table>" + i + ">@index");
			string content   = root.GetValue ("ROOT>0>table>" + i + ">@content");
			
			ret.Add(content);
		}
		
		return ret;
	}
	
	/// <summary>
	/// Every field is kept as the raw attribute string, so price, cost, discount and disposable are
	/// parsed wherever ShopGearData is read.
	/// </summary>
	public List<ShopGearData> ReadShopGear()
	{
		List<ShopGearData> ret = new List<ShopGearData>();
		
		XMLParser p = new XMLParser();
		XMLNode root = p.Parse (xmlDataShopGear.text);
		XMLNodeList nodes = root.GetNodeList ("ROOT>0>table");//0没有任何意义，为了XML头文件格式需要\n字典名必须是XMLDate
		
		for (int i = 0; i < nodes.Count; i++)
		{			
			string warehouseTag   = root.GetValue ("ROOT>0>table>" + i + ">@warehouseTag");
			string tag   = root.GetValue ("ROOT>0>table>" + i + ">@tag");
			string name   = root.GetValue ("ROOT>0>table>" + i + ">@name");
			string type   = root.GetValue ("ROOT>0>table>" + i + ">@type");
			string price   = root.GetValue ("ROOT>0>table>" + i + ">@price");
			string cost   = root.GetValue ("ROOT>0>table>" + i + ">@cost");  //coin或者worker numbers
			string intro   = root.GetValue ("ROOT>0>table>" + i + ">@intro");
			string discount = root.GetValue ("ROOT>0>table>" + i + ">@discount");
			string disposable   = root.GetValue ("ROOT>0>table>" + i + ">@disposable");
			string iapbundleid   = root.GetValue ("ROOT>0>table>" + i + ">@IAPBundleID");
			
			ShopGearData shopGearData = new ShopGearData();
			shopGearData.warehouseTag = warehouseTag;
			shopGearData.tag = tag;
			shopGearData.name = name;
			shopGearData.type = type;
			shopGearData.price = price;
			shopGearData.cost = cost;
			shopGearData.intro = intro;
			shopGearData.discount = discount;
			shopGearData.disposable = disposable;
			shopGearData.iapbundleid = iapbundleid;
			
			ret.Add(shopGearData);
		}
		
		return ret;
	}
	
	public List<ShopSkinData> ReadShopSkin()
	{
		List<ShopSkinData> ret = new List<ShopSkinData>();
		
		XMLParser p = new XMLParser();
		XMLNode root = p.Parse (xmlDataShopSkin.text);
		XMLNodeList nodes = root.GetNodeList ("ROOT>0>table");//0没有任何意义，为了XML头文件格式需要\n字典名必须是XMLDate
		
		for (int i = 0; i < nodes.Count; i++)
		{			
			string id   = root.GetValue ("ROOT>0>table>" + i + ">@id");
			string name   = root.GetValue ("ROOT>0>table>" + i + ">@name");
			string price   = root.GetValue ("ROOT>0>table>" + i + ">@price");
			string intro   = root.GetValue ("ROOT>0>table>" + i + ">@intro");
			
			ShopSkinData shopSkinData = new ShopSkinData();
			// Only id is converted to an integer; price stays a string.
			shopSkinData.id = int.Parse(id);
			shopSkinData.name = name;
			shopSkinData.price = price;
			shopSkinData.intro = intro;
			
			ret.Add(shopSkinData);
		}
		
		return ret;
	}
	
	/// <summary>
	/// All numeric attributes, including probability and the three discount tiers, are parsed as
	/// integers, so a decimal value in the file throws FormatException.
	/// </summary>
	public List<MysteryItemData> ReadMysteryItem()
	{
		List<MysteryItemData> ret = new List<MysteryItemData>();
		
		XMLParser p = new XMLParser();
		XMLNode root = p.Parse (xmlDataMysteryShopItem.text);
		XMLNodeList nodes = root.GetNodeList ("ROOT>0>table");//0没有任何意义，为了XML头文件格式需要\n字典名必须是XMLDate
		
		for (int i = 0; i < nodes.Count; i++)
		{			
			string tag    = root.GetValue ("ROOT>0>table>" + i + ">@tag");
			string name   = root.GetValue ("ROOT>0>table>" + i + ">@name");
			string probability  = root.GetValue ("ROOT>0>table>" + i + ">@probability");
			string minnum   = root.GetValue ("ROOT>0>table>" + i + ">@minnum");
			string maxnum   = root.GetValue ("ROOT>0>table>" + i + ">@maxnum");
			string price   = root.GetValue ("ROOT>0>table>" + i + ">@price");
			string discount10 = root.GetValue ("ROOT>0>table>" + i + ">@discount10");
			string discount50   = root.GetValue ("ROOT>0>table>" + i + ">@discount50");
			string discount100   = root.GetValue ("ROOT>0>table>" + i + ">@discount100");
			string intro = root.GetValue ("ROOT>0>table>" + i + ">@intro");
			
			MysteryItemData mysteryItemData = new MysteryItemData();
			mysteryItemData.tag = tag;
			mysteryItemData.name = name;
			mysteryItemData.probability = int.Parse(probability);
			mysteryItemData.minnum = int.Parse(minnum);
			mysteryItemData.maxnum = int.Parse(maxnum);
			mysteryItemData.price = int.Parse(price);
			mysteryItemData.discount10 = int.Parse(discount10);
			mysteryItemData.discount50 = int.Parse(discount50);
			mysteryItemData.discount100 = int.Parse(discount100);
			mysteryItemData.intro = intro;
			
			ret.Add(mysteryItemData);
		}
		
		return ret;
	}
	#endregion Read xml
}
