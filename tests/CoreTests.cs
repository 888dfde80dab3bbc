/*
 * Unit tests for game code that needs no loaded scene: text helpers, protobuf round trips of RPC
 * payloads, the shipped XML tables, saved user data, the notification center and the keyframe
 * curve. Each test first calls TestKit.Fresh(). The XML and observer tests build their GameObjects
 * by hand, and Awake and destruction happen through SetActive, Destroy and Host.Frame.
 */
using System.Collections.Generic;
using ObveVo;
using UnityEngine;
using Xunit;

public class CoreTests
{
	/// <summary>
	/// CheckIllegalCharacter returns true for an accepted name, and a masked word, a leading space
	/// or an empty string give false. ParseTimeSeconds prints minutes and seconds only. For
	/// example, 2156 s is 35 min 56 s, and 3725 s is 1 h 2 min 5 s, shown as 02:05 with the hour
	/// dropped.
	/// </summary>
	[Fact]
	public void ToolClassFiltersChecksAndFormatsText()
	{
		TestKit.Fresh();
		Assert.Equal("***ty", ToolClass.FilterString("Shitty"));
		Assert.False(ToolClass.CheckIllegalCharacter("***"));
		Assert.False(ToolClass.CheckIllegalCharacter(" Bob"));
		Assert.False(ToolClass.CheckIllegalCharacter(""));
		Assert.True(ToolClass.CheckIllegalCharacter("Bob"));
		Assert.Equal("35:56", ToolClass.ParseTimeSeconds(2156));
		Assert.Equal("02:05", ToolClass.ParseTimeSeconds(3725));
		// With a limit of 13 the long text keeps its first 10 characters plus three dots, 13 in
		// all, while shorter text comes back unchanged.
		Assert.Equal("abcdefghij...", ToolClass.StringLengthLimited("abcdefghijklmnop", 13));
		Assert.Equal("abc", ToolClass.StringLengthLimited("abc", 13));
	}

	/// <summary>
	/// Every field of each payload must survive Serialize and Deserialize, including the nested
	/// chest list in its order and bare int and string values.
	/// </summary>
	[Fact]
	public void ProtoSerializeRoundTripsWhatTheRpcsSend()
	{
		TestKit.Fresh();
		var drop = new DropPropItemInfo { name = "Bread", num = 2, pos = "1,2,3", rotation = "0,90,0", propsViewID = 7, tag = "bread", isAi = true };
		var d = ProtoSerialize.Deserialize<DropPropItemInfo>(ProtoSerialize.Serialize<DropPropItemInfo>(drop));
		Assert.Equal(("Bread", 2, "1,2,3", "0,90,0", 7, "bread", true), (d.name, d.num, d.pos, d.rotation, d.propsViewID, d.tag, d.isAi));
		var chest = new ChestInfo { index = 3, infoList = new List<ChestItemInfo> { new ChestItemInfo { tag = "key", name = "Key", num = 1 }, new ChestItemInfo { tag = "bread", name = "Bread", num = 2 } } };
		var c = ProtoSerialize.Deserialize<ChestInfo>(ProtoSerialize.Serialize<ChestInfo>(chest));
		Assert.Equal(3, c.index);
		Assert.Equal(new[] { "key:Key:1", "bread:Bread:2" }, c.infoList.ConvertAll(i => i.tag + ":" + i.name + ":" + i.num));
		Assert.Equal(42, ProtoSerialize.Deserialize<int>(ProtoSerialize.Serialize<int>(42)));
		Assert.Equal("Bob^hi^All", ProtoSerialize.Deserialize<string>(ProtoSerialize.Serialize<string>("Bob^hi^All")));
	}

	[Fact]
	public void XmlReaderReadsTheShippedTables()
	{
		TestKit.Fresh();
		var go = new GameObject("JBXmlReader");
		// AddComponent on an inactive object holds back Awake, so the reader cannot start before
		// its table fields are filled below.
		go.SetActive(false);
		var r = go.AddComponent<JBXmlReader>();
		foreach (string n in new[] { "CharacterAttributes", "Weapon", "BagItem", "WarehouseItem", "Handbook", "ChestItem", "Armor", "SpyTask", "RobberTask", "Tips", "ShopGear", "ShopSkin", "MysteryItem" })
			typeof(JBXmlReader).GetField("xmlData" + (n == "MysteryItem" ? "MysteryShopItem" : n)).SetValue(r, Resources.Load<TextAsset>("Data/" + n));
		// Every time attribute in the robber table now starts with 9, so any value taken from
		// there differs from the untouched tables.
		r.xmlDataRobberTask = new TextAsset(r.xmlDataRobberTask.text.Replace("time=\"", "time=\"9"));
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		// The reader starts under de-DE, whose decimal separator is a comma, so the 1.5 and 0.5
		// checks below pass only if numbers are parsed without the current culture; the previous
		// culture is put back right after.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		go.SetActive(true);
		System.Globalization.CultureInfo.CurrentCulture = culture;

		Assert.Same(r, JBXmlReader.mInstance);
		var teams = new[] { r.noneBaseData, r.copBaseData, r.robberBaseData, r.spyBaseData };
		// The four base rows must carry team values 0 to 3 in the order none, cop, robber, spy.
		for (int i = 0; i < teams.Length; i++)
			Assert.Equal((PunTeams.Team)i, teams[i].team);
		Assert.Equal((200, 20), (r.copBaseData.hp, r.copBaseData.damage));
		Assert.Equal(15, r.spyBaseData.damage);
		Assert.Equal(2, r.allWeaponDataDic["sword_2"].rank);
		Assert.Equal((1.5f, 0.5f, 1.5f), (r.noneBaseData.distance, r.allWeaponDataDic["knife_1"].rate, r.allWeaponDataDic["knife_1"].distance));
		Assert.Equal(2, r.allArmorDic["vest_2"].rank);
		Assert.Equal("bread", r.allBagItemNameTagDic["Bread"]);
		Assert.Equal(r.allBagItemData.Count, r.allBagItemTagList.Count);
		Assert.Contains("Name Modify Card", r.allWarehouseItemData.Keys);
		Assert.Equal(r.spyTaskList.Count, r.robberTaskList.Count);
		// These must still be 120, 150 and 180 although every robber time was given a leading 9.
		Assert.Equal(new[] { 120, 150, 180 }, r.taskTimeList);
		Assert.Contains(r.shopSkinDataList, s => s.name == "Skin_2");
		Assert.All(r.ShopGearDataList, g => Assert.StartsWith("com.cnrjb2.", g.iapbundleid));
		Assert.NotEmpty(r.mysteryItemDataList);
		Assert.NotEmpty(r.ReadTipList());
		Assert.NotEmpty(r.ReadChestItem());
		// HandbookType.Nil returns every entry, Weapon a smaller set whose entries all have type
		// Weapon.
		var all = r.ReadHandbook(HandbookType.Nil);
		var weapons = r.ReadHandbook(HandbookType.Weapon);
		Assert.True(weapons.Count > 0 && weapons.Count < all.Count);
		Assert.All(weapons, h => Assert.Equal("Weapon", h.type));
	}

	[Fact]
	public void UserdataKeepsCoinsAndTheStartingSkin()
	{
		// SubCoin stops at zero: 30 minus 50 leaves 0, not -20. AddCoin ignores a negative amount,
		// so 0 plus 20 is 20 and adding -5 keeps 20.
		TestKit.Fresh();
		UserdataController.SetCoin(30);
		UserdataController.SubCoin(50);
		Assert.Equal(0, UserdataController.GetCoin());
		UserdataController.AddCoin(20);
		UserdataController.AddCoin(-5);
		Assert.Equal(20, UserdataController.GetCoin());
		// The first skin may be either of two, but once picked it must be kept, so ten more reads
		// return the same name.
		string skin = UserdataController.GetCurSkinName();
		Assert.Contains(skin, new[] { "Skin_1", "Skin_2" });
		for (int i = 0; i < 10; i++)
			Assert.Equal(skin, UserdataController.GetCurSkinName());
	}

	[Fact]
	public void ObserverHandlersReceivePostsUntilItsObjectIsDestroyed()
	{
		// Both handlers added under one name receive a post, in order. Destroying another
		// NotificationObserver must leave mInstance on this one, and after the observer's own
		// object is destroyed and a frame runs, the second post reaches neither handler.
		TestKit.Fresh();
		var go = new GameObject("Observer");
		var observer = go.AddComponent<NotificationObserver>();
		var other = new GameObject("Other").AddComponent<NotificationObserver>();
		var got = new List<object>();
		observer.AddEventHandler("BroadcastTask", (s, e) => got.Add(s));
		observer.AddEventHandler("BroadcastTask", (s, e) => got.Add("again " + s));
		NotificationCenter.GetInstance().PostNotification("BroadcastTask", "first");
		UnityEngine.Object.Destroy(other.gameObject);
		Host.Frame();
		Assert.Same(observer, NotificationObserver.mInstance);
		UnityEngine.Object.Destroy(go);
		Host.Frame();
		NotificationCenter.GetInstance().PostNotification("BroadcastTask", "second");
		Assert.Equal(new object[] { "first", "again first" }, got);
	}

	/// <summary>
	/// Keys at 0 s (zero) and 2 s (10 on each axis) blend linearly, so 0.5 s is a quarter of the
	/// way, 2.5. Past the last key the value holds at 10. With looping, time wraps by the 2 s
	/// length, so 2.5 s acts as 0.5 s and 4 s as 0 s.
	/// </summary>
	[Fact]
	public void AnimationCurveBlendsClampsAndLoops()
	{
		TestKit.Fresh();
		var curve = new REAnimationCurve(new REKeyframe(0f, Vector3.zero), new REKeyframe(2f, new Vector3(10f, 10f, 10f)));
		Assert.Equal(new Vector3(2.5f, 2.5f, 2.5f), curve.Evaluate(0.5f));
		Assert.Equal(new Vector3(10f, 10f, 10f), curve.Evaluate(3f));
		curve.EnableLoop();
		Assert.Equal(new Vector3(2.5f, 2.5f, 2.5f), curve.Evaluate(2.5f));
		Assert.Equal(Vector3.zero, curve.Evaluate(4f));
	}
}
