/*
 * Static front over two sources: the XML tables in JBXmlReader.mInstance and the saved state in
 * UserdataController. The table getters hand back the reader's lists as they are. The user-data
 * getters turn saved tags into display names and build lists of owned items with their counts. The
 * chest helpers reach a ChestData's numbered item lists by index.
 */
using System.Collections.Generic;

public static class GameDataKit {

	public static readonly string[] phraseStr = {
		"Hello!",
		"Follow me!",
		"Help me!",
		"Good game!"
	};

	#region ----- tables

	public static List<string> GetTipList()
	{
		return JBXmlReader.mInstance.ReadTipList();
	}

	public static List<string> GetSpyTaskList()
	{
		return JBXmlReader.mInstance.spyTaskList;
	}

	public static List<string> GetRobberTaskList()
	{
		return JBXmlReader.mInstance.robberTaskList;
	}

	public static List<int> GetTaskTimeList()
	{
		return JBXmlReader.mInstance.taskTimeList;
	}

	/// <summary>
	/// Counts only the spy task list.
	/// </summary>
	public static int taskTotalNum {
		get { return JBXmlReader.mInstance.spyTaskList.Count; }
	}

	public static List<ShopGearData> GetShopGearList()
	{
		return JBXmlReader.mInstance.ShopGearDataList;
	}

	public static List<ShopSkinData> GetShopSkinList()
	{
		return JBXmlReader.mInstance.shopSkinDataList;
	}

	#endregion
	#region ----- user data

	public static string GetCurEquipSkin()
	{
		return UserdataController.GetCurSkinName();
	}

	public static string GetCurArmorName()
	{
		ArmorData data;
		// A tag missing from the table gives an empty string, not null.
		return JBXmlReader.mInstance.allArmorDic.TryGetValue(UserdataController.GetCurArmorTag(), out data) ? data.name : string.Empty;
	}

	public static string GetCurWeaponName()
	{
		WeaponData data;
		return JBXmlReader.mInstance.allWeaponDataDic.TryGetValue(UserdataController.GetCurWeaponTag(), out data) ? data.name : string.Empty;
	}

	/// <summary>
	/// Walks every bag item in the table and keeps only those with a saved count above zero, as new
	/// copies. The warehouse method below does the same with its own table and counts.
	/// </summary>
	public static List<ItemData> GetCurBagItemDataList()
	{
		List<ItemData> ret = new List<ItemData>();
		foreach (ItemData item in JBXmlReader.mInstance.allBagItemData.Values)
		{
			AddOwned(ret, item, UserdataController.GetBagItemNum(item.tag));
		}
		return ret;
	}

	public static List<ItemData> GetCurWarehouseItemDataList()
	{
		List<ItemData> ret = new List<ItemData>();
		foreach (ItemData item in JBXmlReader.mInstance.allWarehouseItemData.Values)
		{
			AddOwned(ret, item, UserdataController.GetWarehouseItemNum(item.tag));
		}
		return ret;
	}

	static void AddOwned(List<ItemData> list, ItemData item, int num)
	{
		if (num > 0)
		{
			// The copy carries only tag, name, intro and num, so needBg and isHandbook stay false.
			list.Add(new ItemData { tag = item.tag, name = item.name, intro = item.intro, num = num });
		}
	}

	#endregion
	#region ----- room

	// chest index 0 is chestItemInfoList1
	public static void SetChestItemInfoListByIndex(ChestData data, int index, List<ChestItemInfo> list)
	{
		// Reflection looks up a property named by index + 1, so index 2 gives chestItemInfoList3.
		// GetProperty finds properties only, and an index with no such property gives null there,
		// so the call throws.
		typeof(ChestData).GetProperty("chestItemInfoList" + (index + 1)).SetValue(data, list);
	}

	public static List<ChestItemInfo> GetChestItemInfoListByIndex(ChestData data, int index)
	{
		return (List<ChestItemInfo>)typeof(ChestData).GetProperty("chestItemInfoList" + (index + 1)).GetValue(data);
	}

	#endregion
}
