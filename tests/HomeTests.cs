/*
 * Scene tests of the home screen. Each builds a fresh home through Home, then drives it with click
 * and type commands given to Program.Execute, with Press on widgets, and with Host.Frame or Enter
 * to run frames and reload the scene. Results are read from the UI objects, from
 * UserdataController and from the text TestKit.Printed gathers, which NoErrors searches. Store
 * purchases stay pending until a test answers them through the store singletons, and the version
 * check talks to the one-shot loopback HTTP server that Serve starts.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using QuavivoUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests
{
	// A fresh player at home; named: the new-player pack is already taken (first play cleared).
	static UIHomeDirector Home(bool named = true, Action setup = null)
	{
		// Setup runs after the reset and scene registration but before the home scene starts, so
		// whatever it saves is what home reads at start-up.
		TestKit.Fresh();
		Scenes.Register();
		if (named) UserdataController.SetFirstPlay(false);
		setup?.Invoke();
		Program.Start(Scenes.Home);
		return UIHomeDirector.mInstance;
	}

	static void NoErrors()
	{
		// Printed is searched as one text, so any [Error] line or any mention of Exception
		// anywhere fails the test.
		Assert.DoesNotContain("[Error]", TestKit.Printed);
		Assert.DoesNotContain("Exception", TestKit.Printed);
	}

	static void Do(string line) => Program.Execute(line);
	/// <summary>
	/// Used as a visibility check, because a hidden object is expected not to be found by path.
	/// </summary>
	static bool On(string path) => GameObject.Find(path) != null;
	/// <summary>
	/// Names come in allCanvas order and only canvases whose own object is active count, so the
	/// checks fix both which canvases show and their order.
	/// </summary>
	static string[] Canvases() => UIHomeDirector.mInstance.allCanvas.Where(c => c.activeSelf).Select(c => c.name).ToArray();

	// Frames (real time passing) until done or five seconds.
	static void Until(Func<bool> done)
	{
		var w = Stopwatch.StartNew();
		// Sleeping 5 ms per frame lets real time pass for the asynchronous version request. The
		// 5000 ms cap ends the wait, so the checks that follow fail instead of the test hanging.
		while (!done() && w.ElapsedMilliseconds < 5000) { Host.Frame(); System.Threading.Thread.Sleep(5); }
	}

	// Enters home again (as from the lobby).
	static void Enter(int times)
	{
		// Each pass reloads home and runs one frame, which the rate-us test counts as one more
		// entry into home.
		for (int i = 0; i < times; i++) { Host.LoadScene(Scenes.Home); Host.Frame(); }
	}

	// The version server on this machine: answers one request with reply.
	static void Serve(string reply)
	{
		// Port 0 lets the system choose a free port, which is then handed to the game through the
		// VERSION_SERVER_PORT variable.
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		Environment.SetEnvironmentVariable("VERSION_SERVER_PORT", ((IPEndPoint)l.LocalEndpoint).Port.ToString());
		l.AcceptTcpClientAsync().ContinueWith(t =>
		{
			using (var c = t.Result)
			{
				var s = c.GetStream();
				// The request is read once into a 4096-byte buffer and ignored. Content-Length can
				// use reply.Length because ASCII encodes one byte per character.
				s.Read(new byte[4096]);
				s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + reply.Length + "\r\nConnection: close\r\n\r\n" + reply));
			}
			// The listener stops after one answer, but the variable keeps its port, so a later
			// start without Serve has its connection refused.
			l.Stop();
		});
	}

	static void Press(string path) => GameObject.Find(path).GetComponent<Button>().Press();

	/// <summary>
	/// Finds the gear cell whose data has that bundle id; First throws if the grid holds no such
	/// cell.
	/// </summary>
	static GameObject Cell(string iap) => UIShopDirector.mInstance.shopGearGrid.GetComponentsInChildren<GearPrefab>().First(g => g.gearData.iapbundleid == iap).gameObject;

	static void Choose(string iap)
	{
		// Setting isOn directly skips the interactable check that Toggle.Press makes; one frame
		// runs after the choice.
		Cell(iap).GetComponent<Toggle>().isOn = true;
		Host.Frame();
	}

	/// <summary>
	/// Home opens on the nickname canvas because first play is not cleared. Create with no name, a
	/// name with a leading space, or one holding a masked word shows the error and stays put. A
	/// valid name is saved, shown as the nickname and leads to the main menu. There the new-player
	/// pack grants one of each card and potion and two of each gem level, and clears the first-play
	/// flag.
	/// </summary>
	[Fact]
	public void FirstPlayNicknameThenNewPlayerPack()
	{
		var home = Home(false);
		Assert.Equal(new[] { "Canvas(First)", "Canvas(HomeBG)" }, Canvases());
		Do("click Canvas(First)/Button(Create)");
		Assert.True(home.firstCanvasErrorT.gameObject.activeSelf);
		Assert.True(On("Canvas(First)"));
		foreach (var bad in new[] { " Bob", "my ass" })
		{
			Do("type Canvas(First)/firstnameIF " + bad);
			Assert.True(home.firstCanvasErrorT.gameObject.activeSelf);
		}
		// The field itself holds the masked text after typing.
		Assert.Equal("my ***", home.firstnameIF.text);
		Do("type Canvas(First)/firstnameIF");
		Assert.True(home.firstCanvasErrorT.gameObject.activeSelf);
		Do("click Canvas(First)/Button(Create)");
		Assert.True(On("Canvas(First)"));
		Do("type Canvas(First)/firstnameIF Alice");
		Assert.False(home.firstCanvasErrorT.gameObject.activeSelf);
		Do("click Canvas(First)/Button(Create)");
		Assert.Equal("Alice", UserdataController.GetUsername());
		Assert.Equal("Alice", home.nickNameT.text);
		Assert.True(On("Canvas(MainMenu)"));

		Assert.True(home.tips_newPlayerPackObj.activeSelf);
		Do("click UIHomeDirector/tips_newPlayerPackObj/tips_newPlayerPackBtn");
		Assert.False(home.tips_newPlayerPackObj.activeSelf);
		Assert.False(UserdataController.GetFirstPlay());
		var pack = new[] { "Cop Card", "Spy Card", "Sprint Potion", "Rage Potion", "Recovery Potion", "Gem-Lv1", "Gem-Lv2" };
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 2, 2 }, pack.Select(UserdataController.GetWarehouseItemNum));
		NoErrors();
	}

	/// <summary>
	/// Each main-menu button shows just its own canvas beside the background. Eula is reached from
	/// Setting, and its Back returns to the main menu. Shop is the one canvas shown without the
	/// background, and its Back brings both back.
	/// </summary>
	[Fact]
	public void CanvasNavigationShowsOneSubCanvas()
	{
		Home();
		Assert.Equal(new[] { "Canvas(MainMenu)", "Canvas(HomeBG)" }, Canvases());
		foreach (var (button, canvas) in new[] { ("Canvas(MainMenu)/Button(Mystery)", "Mystery"), ("Canvas(Mystery)/Button(Back)", "MainMenu"), ("Canvas(MainMenu)/Button(WareHouse)", "WareHouse"),
			("Canvas(WareHouse)/Button(Back)", "MainMenu"), ("Canvas(MainMenu)/Button(Setting)", "Setting"), ("Canvas(Setting)/Button(Eula)", "Eula"), ("Canvas(Eula)/Button(Back)", "MainMenu"),
			("Canvas(MainMenu)/Button(MoreGame)", "MoreGame"), ("Canvas(MoreGame)/Button(Back)", "MainMenu") })
		{
			Do("click " + button);
			Assert.Equal(new[] { "Canvas(" + canvas + ")", "Canvas(HomeBG)" }, Canvases());
		}
		Do("click Canvas(MainMenu)/Button(Shop)");
		Assert.Equal(new[] { "Canvas(Shop)" }, Canvases());
		Do("click Canvas(Shop)/Button(Back)");
		Assert.Equal(new[] { "Canvas(MainMenu)", "Canvas(HomeBG)" }, Canvases());
		NoErrors();
	}

	/// <summary>
	/// The first buy is never answered by the store and ends in Purchase Fail! with the loading tip
	/// hidden. After two more entries into home, three Google Play purchases each show the loading
	/// tip, then success once answered true, and together grant 160 coins, 20 of each gem level and
	/// the weapon rune. A second rune buy is refused with BUY ONLY ONCE and no loading tip. An
	/// unanswered Amazon purchase fails after one frame and leaves the coins at 160.
	/// </summary>
	[Fact]
	public void ShopGearBuysThroughTheStores()
	{
		var home = Home();
		Do("click Canvas(MainMenu)/Button(Shop)");
		Choose(JBIAPUtil.coinsx160);
		Do("click Canvas(Shop)/Node(Gear)/Button(Buy)");
		Assert.Equal("Purchase Fail!", home.tips_generalIntroT.text);
		Assert.False(home.tips_loadingObj.activeSelf);

		// after going home twice more, one paid purchase is granted once
		Enter(2);
		home = UIHomeDirector.mInstance;
		Do("click Canvas(MainMenu)/Button(Shop)");
		var play = SA_Singleton<AndroidInAppPurchaseManager>.instance;
		// the skin's coin offer (unpaid) does not change what Buy buys
		Choose(JBIAPUtil.coinsx160);
		foreach (var b in new[] { "Tabs/Toggle(Skin)", "Node(Skin)/Button(Left)", "Node(Skin)/shopSkinBuyNode/Button(Buy)" }) Do("click Canvas(Shop)/" + b);
		Do("click UIHomeDirector/tips_purchaseTipNodeObj/tips_purchaseBtn");
		Do("click Canvas(Shop)/Tabs/Toggle(Gear)");
		foreach (var iap in new[] { JBIAPUtil.coinsx160, JBIAPUtil.gemscombinedpack, JBIAPUtil.weaponmasterrune })
		{
			Choose(iap);
			// The tip text is cleared first, so the success message must come from this purchase.
			home.tips_generalIntroT.text = "";
			Press("Canvas(Shop)/Node(Gear)/Button(Buy)");
			Assert.True(home.tips_loadingObj.activeSelf);
			play.AnswerPurchase(true);
			Assert.Equal("successful purchase!", home.tips_generalIntroT.text);
		}
		Assert.Equal((160, 20, 20), (UserdataController.GetCoin(), UserdataController.GetWarehouseItemNum("Gem-Lv1"), UserdataController.GetWarehouseItemNum("Gem-Lv2")));
		Assert.True(UserdataController.GetShopItemEnableStaus("Rune-WeaponMaster") && UserdataController.GetRuneWeaponMasterEnabled());
		Host.Frame();
		Assert.Equal("ACTIVE", UIShopDirector.mInstance.unitActiveT.text);
		Do("click Canvas(Shop)/Node(Gear)/Button(Buy)");
		Assert.Equal("BUY ONLY ONCE", home.tips_generalIntroT.text);
		Assert.False(home.tips_loadingObj.activeSelf);

		JBPaymentDirector.mInstance.mAndroidType = GooglePlayOrAmazon.Amazon;
		Choose(JBIAPUtil.coinsx30);
		Press("Canvas(Shop)/Node(Gear)/Button(Buy)");
		Assert.True(home.tips_loadingObj.activeSelf);
		Host.Frame();
		Assert.Equal("Purchase Fail!", home.tips_generalIntroT.text);
		Assert.False(home.tips_loadingObj.activeSelf);
		Assert.Equal(160, UserdataController.GetCoin());
		NoErrors();
	}

	/// <summary>
	/// With one Name Modify Card the nickname button offers to use it. Confirming an empty or
	/// refused name shows the error and keeps the card, while a valid name is saved, shown and uses
	/// the card up. With no card left, the same button opens the purchase tip for a card, and an
	/// answered purchase adds one.
	/// </summary>
	[Fact]
	public void NicknameChangeUsesOrBuysACard()
	{
		var home = Home(setup: () => UserdataController.SetWarehouseItemNum("Name Modify Card", 1));
		Do("click Canvas(MainMenu)/Button(NickName)");
		Assert.Equal("use card", home.tips_generalButtonT.text);
		Do("click UIHomeDirector/tips_generalButtonTipNodeObj/tips_generalButtonBtn");
		Assert.True(home.tips_generalInputFieldObj.activeSelf);
		Do("click UIHomeDirector/tips_generalInputFieldObj/tips_generalInputFieldBtn");
		Assert.True(home.Tips_generalInputFieldErrorT.gameObject.activeSelf);
		// a name the first-play screen refuses is refused here too, and uses no card
		foreach (var bad in new[] { " Ada", "Cassie" })
		{
			Do("type UIHomeDirector/tips_generalInputFieldObj/Tips_generalIF " + bad);
			Do("click UIHomeDirector/tips_generalInputFieldObj/tips_generalInputFieldBtn");
			Assert.Equal((true, 1), (home.Tips_generalInputFieldErrorT.gameObject.activeSelf, UserdataController.GetWarehouseItemNum("Name Modify Card")));
		}
		Do("type UIHomeDirector/tips_generalInputFieldObj/Tips_generalIF Bob");
		Assert.False(home.Tips_generalInputFieldErrorT.gameObject.activeSelf);
		Do("click UIHomeDirector/tips_generalInputFieldObj/tips_generalInputFieldBtn");
		Assert.Equal(("Bob", "Bob", 0), (UserdataController.GetUsername(), home.nickNameT.text, UserdataController.GetWarehouseItemNum("Name Modify Card")));
		Assert.StartsWith("nickname changed successfully!", home.tips_generalIntroT.text);

		Do("click Canvas(MainMenu)/Button(NickName)");
		Do("click UIHomeDirector/tips_generalButtonTipNodeObj/tips_generalButtonBtn");
		Assert.True(home.tips_purchaseTipNodeObj.activeSelf);
		Assert.Equal("Name Modify Card", home.tips_purchaseNameT.text);
		Press("UIHomeDirector/tips_purchaseTipNodeObj/tips_purchaseBtn");
		Assert.True(home.tips_loadingObj.activeSelf);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.AnswerPurchase(true);
		Assert.Equal(1, UserdataController.GetWarehouseItemNum("Name Modify Card"));
		NoErrors();
	}

	/// <summary>
	/// Clicking the three toggles turns music, sound effects and first-person view off. Both audio
	/// sources drop to volume 0, all three settings are saved as false, and the volumes stay 0
	/// after home is entered again. Two more Music clicks must end with music saved as on and the
	/// music source back at volume 1.
	/// </summary>
	[Fact]
	public void SettingsSetVolumesAndAreSaved()
	{
		Home();
		Do("click Canvas(MainMenu)/Button(Setting)");
		foreach (var t in new[] { "Music", "Sound", "FirstView" }) Do("click Canvas(Setting)/Toggle(" + t + ")");
		var audios = UIAudios.mInstance;
		Assert.Equal((0f, 0f), (audios.audioSource_bgm.volume, audios.audioSource_UI.volume));
		Assert.Equal((false, false, false), (UserdataController.GetMusic(), UserdataController.GetSoundFx(), UserdataController.GetFirstView()));
		Enter(1);
		Assert.Equal((0f, 0f), (UIAudios.mInstance.audioSource_bgm.volume, UIAudios.mInstance.audioSource_UI.volume));
		Do("click Canvas(MainMenu)/Button(Setting)");
		Do("click Canvas(Setting)/Toggle(Music)");
		Do("click Canvas(Setting)/Toggle(Music)");
		Assert.Equal(1f, UIAudios.mInstance.audioSource_bgm.volume);
		Assert.True(UserdataController.GetMusic());
		NoErrors();
	}

	/// <summary>
	/// Mail, the five visible more-game buttons and the hidden one together print seven [URL]
	/// lines, with mail first. The hidden button cannot be reached by a click command, so the
	/// grid's third child has its onClick invoked directly and must supply the remaining URL.
	/// </summary>
	[Fact]
	public void LinksOpenTheirUrls()
	{
		var home = Home();
		Do("click Canvas(MainMenu)/Button(Setting)");
		Do("click Canvas(Setting)/Button(Mail)");
		Do("click Canvas(Setting)/Button(Back)");
		Do("click Canvas(MainMenu)/Button(MoreGame)");
		foreach (var b in new[] { "Game1", "Game2", "Facebook", "Game4", "Game5" }) Do("click Canvas(MoreGame)/moregame_grid/Button(" + b + ")");
		// the Android build hides the Twitter button
		Assert.False(On("Canvas(MoreGame)/moregame_grid/Button(Twitter)"));
		home.moregame_grid.transform.GetChild(2).GetComponent<Button>().onClick.Invoke();
		var urls = TestKit.Printed.Split('\n').Where(l => l.StartsWith("[URL] ")).ToArray();
		Assert.Equal(7, urls.Length);
		Assert.StartsWith("[URL] mailto:", urls[0]);
		foreach (var u in new[] { "minestrikenew", "survivalgamesnew", "facebook.com", "gog", "copsnrobbersJB", "twitter.com" }) Assert.Contains(urls, l => l.Contains(u));
		NoErrors();
	}

	/// <summary>
	/// A server reporting a newer version makes home show the update dialog, whose button opens the
	/// store page, and the latest-version tag stays false. A server reporting the running
	/// gameVersion sets the tag. The third start has no server, so the refused connection must
	/// appear only as a [Log] line while home still reaches the main menu.
	/// </summary>
	[Fact]
	public void VersionCheckAtHomeStart()
	{
		var home = Home(setup: () => Serve("{\"version\":\"9.9\",\"rate\":\"100\"}"));
		Until(() => home.tips_generalButtonTipNodeObj.activeSelf);
		Assert.Equal("New version of Cops N Robbers Jail Break 2 is available!", home.tips_generalButtonIntroT.text);
		Assert.Equal("Update Now!", home.tips_generalButtonT.text);
		home.tips_generalButtonBtn.Press();
		Assert.Contains("[URL] https://play.google.com/store/apps/details?id=com.examplestudio.cnrjb2", TestKit.Printed);
		Assert.False(UserdataController.GetLatestVersionTag());

		Home(setup: () => Serve("{\"version\":\"" + GameVersionController.gameVersion + "\",\"rate\":\"100\"}"));
		Until(UserdataController.GetLatestVersionTag);
		Assert.True(UserdataController.GetLatestVersionTag());

		home = Home();
		Until(() => TestKit.Printed.Contains("[Log] "));
		Host.Run(1);
		Assert.Contains("[Log] Connection refused", TestKit.Printed);
		Assert.DoesNotContain("[Error]", TestKit.Printed);
		Assert.False(UserdataController.GetLatestVersionTag());
		Assert.True(On("Canvas(MainMenu)"));
		NoErrors();
	}

	/// <summary>
	/// With the latest-version tag set, the dialog comes on every fourth entry into home, counting
	/// the start. Entries 2 and 3 show none and the 4th does. REMIND keeps the tip flag, so the 8th
	/// entry asks again. RATED clears it and entries 9 to 12 stay quiet, and with the flag set
	/// again the 16th asks and DECLINED clears it. On the iOS popup only REMIND keeps the flag.
	/// </summary>
	[Fact]
	public void RateUsAsksEveryFourthEntryOfALatestVersion()
	{
		// current is static and is cleared first, so a dialog left from another test cannot defeat
		// the Null checks.
		AndroidRateUsPopUp.current = null;
		Home(setup: UserdataController.SetLatestVersionTag);
		Enter(2);
		Assert.Null(AndroidRateUsPopUp.current);
		Enter(1);
		AndroidRateUsPopUp.current.Answer(AndroidDialogResult.REMIND);
		Assert.True(UserdataController.GetNeedRateCurVersionTip());
		Enter(3);
		Assert.Null(AndroidRateUsPopUp.current);
		Enter(1);
		AndroidRateUsPopUp.current.Answer(AndroidDialogResult.RATED);
		Assert.False(UserdataController.GetNeedRateCurVersionTip());
		Enter(4);
		Assert.Null(AndroidRateUsPopUp.current);
		UserdataController.SetNeedRateCurVersionTip(true);
		Enter(4);
		AndroidRateUsPopUp.current.Answer(AndroidDialogResult.DECLINED);
		Assert.False(UserdataController.GetNeedRateCurVersionTip());

		var ios = new GameObject("JBIOSRateUsPopUp").AddComponent<JBIOSRateUsPopUp>();
		foreach (IOSDialogResult r in Enum.GetValues(typeof(IOSDialogResult)))
		{
			UserdataController.SetNeedRateCurVersionTip(true);
			ios.ShowRateUsPopUp();
			IOSRateUsPopUp.current.Answer(r);
			Assert.Equal(r == IOSDialogResult.REMIND, UserdataController.GetNeedRateCurVersionTip());
		}
		NoErrors();
	}

	/// <summary>
	/// With firstVideoRecorded set, home hides the video button and shows its tip. Invoking the
	/// button clears the flag and hides the tip, which stays hidden after home is entered again.
	/// </summary>
	[Fact]
	public void VideoButtonAndTip()
	{
		RecordingNew.firstVideoRecorded = true;
		var home = Home();
		Assert.False(home.kamcordShowBtn.gameObject.activeSelf);
		Assert.True(home.videoTipsImg.gameObject.activeSelf);
		home.kamcordShowBtn.onClick.Invoke();
		Assert.False(RecordingNew.firstVideoRecorded);
		Assert.False(home.videoTipsImg.gameObject.activeSelf);
		Enter(1);
		Assert.False(UIHomeDirector.mInstance.videoTipsImg.gameObject.activeSelf);
		NoErrors();
	}

	/// <summary>
	/// Cells follow the shop gear list in order. The first is preselected, costs $ 0.99 and shows
	/// no discount, while the gem and consumables combined packs show 20% and 30%. The panel shows
	/// how many of the chosen item are owned: 0 for the first cell, 3 for Gem-Lv1 and the coin
	/// balance 42 for the coin pack. Buy-once items show an ACTIVE or INACTIVE label instead of a
	/// count. Each tab shows only its own node, and the skin camera only on Skin.
	/// </summary>
	[Fact]
	public void ShopGearCellsPanelAndTabs()
	{
		Home(setup: () => UserdataController.SetCoin(42));
		Do("click Canvas(MainMenu)/Button(Shop)");
		var shop = UIShopDirector.mInstance;
		var cells = shop.shopGearGrid.GetComponentsInChildren<GearPrefab>();
		Assert.Equal(GameDataKit.GetShopGearList().Select(d => d.name), cells.Select(c => c.nameT.text));
		Assert.Equal("$ 0.99", cells[0].costT.text);
		Assert.True(cells[0].GetComponent<Toggle>().isOn);
		Assert.False(cells[0].shopGear_discountObj.activeSelf);
		var combined = Cell(JBIAPUtil.gemscombinedpack).GetComponent<GearPrefab>();
		Assert.True(combined.shopGear_discountObj.activeSelf);
		Assert.Equal(("20%", "30%"), (combined.shopGear_discountT.text, Cell(JBIAPUtil.consumablescombinedpack).GetComponent<GearPrefab>().shopGear_discountT.text));
		Assert.Equal("0", shop.shopGearOwnT.text);
		Assert.Equal("Cop Card<color=#66CD00>+5\nPlay the cop in your next matches\n</color>", shop.shopGearIntroT.text);

		Choose(JBIAPUtil.weaponmasterrune);
		Assert.Equal((false, true, "INACTIVE"), (shop.shopGearUnitNumObj.activeSelf, shop.shopGearUnitActiveObj.activeSelf, shop.unitActiveT.text));
		UserdataController.EnableShopItem("Limited Armor Pack");
		Choose(JBIAPUtil.limitedarmorpack);
		Assert.Equal((true, "ACTIVE"), (shop.shopGearUnitActiveObj.activeSelf, shop.unitActiveT.text));
		// the buy-once flag is read under the warehouseTag the grant writes, whatever the row's tag
		var armor = Cell(JBIAPUtil.limitedarmorpack).GetComponent<GearPrefab>().gearData;
		armor.tag = "limitedarmorpack";
		Do("click Canvas(Shop)/Node(Gear)/Button(Buy)");
		// The row's tag is restored so the data is left as it was.
		armor.tag = armor.warehouseTag;
		Assert.Equal("BUY ONLY ONCE", UIHomeDirector.mInstance.tips_generalIntroT.text);
		UserdataController.SetWarehouseItemNum("Gem-Lv1", 3);
		Choose(JBIAPUtil.gemslv1pack);
		Assert.Equal((true, "3"), (shop.shopGearUnitNumObj.activeSelf, shop.shopGearOwnT.text));
		Choose(JBIAPUtil.coinsx160);
		Assert.Equal("42", shop.shopGearOwnT.text);

		foreach (var tab in new[] { "Skin", "Bag", "Gear" })
		{
			Do("click Canvas(Shop)/Tabs/Toggle(" + tab + ")");
			Assert.Equal(new[] { "Node(" + tab + ")" }, shop.shopNodes.Where(n => n.activeSelf).Select(n => n.name));
			Assert.Equal(tab == "Skin", shop.skinCamera.activeSelf);
		}
		NoErrors();
	}

	/// <summary>
	/// The shop starts on the worn Skin_1 with 50 coins, so the equip button is visible but
	/// disabled and the equipped mark shows. Left wraps to Skin_3, priced 100. With 50 coins Buy
	/// offers the 30 Coins pack and spends nothing, but with 150 it leaves 50 and adds Skin_3 to
	/// the saved list, each name followed by a semicolon. Two Rights go from Skin_3 to Skin_1 and
	/// on to the unworn Skin_2. Equipping it saves it, redraws the body, which was set to null
	/// first to prove the redraw, and disables the button.
	/// </summary>
	[Fact]
	public void ShopSkinsBrowseBuyAndEquip()
	{
		Home(setup: () => { UserdataController.SetCurSkinName("Skin_1"); UserdataController.SetCoin(50); });
		Do("click Canvas(MainMenu)/Button(Shop)");
		Do("click Canvas(Shop)/Tabs/Toggle(Skin)");
		var shop = UIShopDirector.mInstance;
		var body = UIShopCharacter.mInstance.pRenderer;
		var equip = shop.shopSkinEquipBtn.GetComponent<Button>();
		Assert.Equal(("Prisoner", true, false, true), (shop.skinNameT.text, shop.shopSkinEquipBtn.activeSelf, equip.enabled, shop.equipStatusImg.gameObject.activeSelf));
		Do("click Canvas(Shop)/Node(Skin)/Button(Left)");
		Assert.Equal(("Guard", "Skin_3", true, "100", false), (shop.skinNameT.text, body.skin, shop.shopSkinBuyNode.activeSelf, shop.shopSkinPriceT.text, shop.shopSkinEquipBtn.activeSelf));
		Do("click Canvas(Shop)/Node(Skin)/shopSkinBuyNode/Button(Buy)");
		Assert.Equal("30 Coins", UIHomeDirector.mInstance.tips_purchaseNameT.text);
		Assert.Equal(50, UserdataController.GetCoin());
		UserdataController.SetCoin(150);
		Host.Frame();
		Do("click Canvas(Shop)/Node(Skin)/shopSkinBuyNode/Button(Buy)");
		Assert.Equal((50, true, false), (UserdataController.GetCoin(), shop.shopSkinEquipBtn.activeSelf, shop.shopSkinBuyNode.activeSelf));
		Assert.Contains("Skin_3;", UserdataController.GetUserAllSkin());

		Do("click Canvas(Shop)/Node(Skin)/Button(Right)");
		Do("click Canvas(Shop)/Node(Skin)/Button(Right)");
		Assert.Equal(("Worker", "Skin_2", true, false), (shop.skinNameT.text, body.skin, equip.enabled, shop.equipStatusImg.gameObject.activeSelf));
		body.skin = null;
		Do("click Canvas(Shop)/Node(Skin)/shopSkinEquipBtn");
		Assert.Equal(("Skin_2", "Skin_2", false, true), (UserdataController.GetCurSkinName(), body.skin, equip.enabled, shop.equipStatusImg.gameObject.activeSelf));
		NoErrors();
	}

	/// <summary>
	/// The owned items fill the first of the 56 slots with their counts, and the rest are blank. A
	/// filled slot's button shows that item's description, an empty one shows " - None". After both
	/// counts drop to 0, leaving and reopening the Bag tab rebuilds the slots, so the first holds
	/// no item and the description is empty.
	/// </summary>
	[Fact]
	public void ShopBagShowsOwnedItems()
	{
		Home(setup: () => { UserdataController.SetWarehouseItemNum("Cop Card", 1); UserdataController.SetWarehouseItemNum("Gem-Lv1", 2); });
		Do("click Canvas(MainMenu)/Button(Shop)");
		Do("click Canvas(Shop)/Tabs/Toggle(Bag)");
		var shop = UIShopDirector.mInstance;
		var slots = shop.shopBagGrid.GetComponentsInChildren<ItemPrefab>();
		Assert.Equal(56, slots.Length);
		Assert.Equal(new[] { "1", "2", "" }, slots.Take(3).Select(c => c.numText.text));
		Assert.Equal(new[] { "Cop Card", "Gem-Lv1" }, slots.Take(2).Select(c => c.itemData.name));
		slots[1].btn.Press();
		Assert.Equal("Gem Lv1\nUpgrades a weapon or armor<color=#66CD00>+1\n</color>", shop.shopBagItemIntroT.text);
		slots[55].btn.Press();
		Assert.Equal(" - None", shop.shopBagItemIntroT.text);
		// the last items used up: an empty warehouse shows empty slots
		UserdataController.SetWarehouseItemNum("Cop Card", 0);
		UserdataController.SetWarehouseItemNum("Gem-Lv1", 0);
		slots[0].btn.Press();
		Do("click Canvas(Shop)/Tabs/Toggle(Gear)");
		Do("click Canvas(Shop)/Tabs/Toggle(Bag)");
		Assert.Equal(("", null, ""), (slots[0].numText.text, slots[0].itemData, shop.shopBagItemIntroT.text));
		NoErrors();
	}

	/// <summary>
	/// Clicking the first cell by its clone name makes it the director's current cell. Turning on
	/// the second cell's toggle makes Gem-Lv2 the current item.
	/// </summary>
	[Fact]
	public void MysteryCellReachesItsDirector()
	{
		Home();
		Do("click Canvas(MainMenu)/Button(Mystery)");
		Do("click Canvas(Mystery)/mysteryGrid/Toggle(MysteryGearCell)(Clone)");
		var cells = GameObject.Find("Canvas(Mystery)/mysteryGrid").GetComponentsInChildren<GearPrefab>();
		Assert.Same(cells[0].gameObject, UIMysteryDirector.mInstance.curMysteryGearObj);
		cells[1].GetComponent<Toggle>().isOn = true;
		Assert.Equal("Gem-Lv2", UIMysteryDirector.mInstance.curMysteryItemData.name);
		NoErrors();
	}

	/// <summary>
	/// The warehouse preview draws the saved skin with vest_2 as vest and sword_2 as sword, and an
	/// empty skin argument keeps the skin already drawn. The skin editor built by SceneKit.Fill
	/// draws the saved skin with no armor or item after one frame, clearing the item set
	/// beforehand. The shop preview keeps Skin_3 after an empty skin and shows the sword
	/// first-person.
	/// </summary>
	[Fact]
	public void CharacterPreviewsHandOnWhatToDraw()
	{
		Home(setup: () => { UserdataController.SetCurSkinName("Skin_2"); UserdataController.SetCurArmorTag("vest_2"); UserdataController.SetCurWeaponTag("sword_2"); });
		Do("click Canvas(MainMenu)/Button(WareHouse)");
		var bag = CharacterManagerInBag.mInstance;
		Assert.Equal(("Skin_2", "vest", "sword"), (bag.pRenderer.skin, bag.pRenderer.armor, bag.iRenderer.item));
		bag.RefreshCharacter("", "", "Bread");
		Assert.Equal(("Skin_2", "Bread"), (bag.pRenderer.skin, bag.iRenderer.item));

		var editor = SceneKit.Fill(new GameObject("SkinEditor").AddComponent<CharacterManagerSkinEditor>());
		editor.iRenderer.item = "x";
		Host.Frame();
		Assert.Equal(("Skin_2", "", ""), (editor.pRenderer.skin, editor.pRenderer.armor, editor.iRenderer.item));
		editor.RefreshCharacter("", "vest", "sword");
		Assert.Equal(("Skin_2", "sword"), (editor.pRenderer.skin, editor.iRenderer.item));

		var shop = UIShopCharacter.mInstance;
		shop.ReflashCharacterSkin("Skin_3");
		shop.ReflashCharacterSkin("");
		shop.ReflashCharacterItem("sword", true);
		Assert.Equal(("Skin_3", "sword", true), (shop.pRenderer.skin, shop.iRenderer.item, shop.iRenderer.firstPerson));
		NoErrors();
	}

	/// <summary>
	/// An iOS buy with no store answer fails after one frame. A buy answered true, then verified
	/// with result 0, grants 160 coins and shows success. The restore button stays hidden at home,
	/// yet calling Restore on the shop still logs a completed restore.
	/// </summary>
	[Fact]
	public void IosStoreBuysVerifiesAndRestores()
	{
		var home = Home();
		Do("click Canvas(MainMenu)/Button(Shop)");
		Choose(JBIAPUtil.coinsx160);
		JBIOSPaymentManager.init();
		var store = ISN_Singleton<IOSInAppPurchaseManager>.instance;
		JBIOSPaymentManager.buyItem(JBIAPUtil.coinsx160);
		Host.Frame();
		Assert.Equal("Purchase Fail!", home.tips_generalIntroT.text);
		JBIOSPaymentManager.buyItem(JBIAPUtil.coinsx160);
		store.AnswerPurchase(true);
		store.AnswerVerification(0);
		Assert.Equal((160, "successful purchase!"), (UserdataController.GetCoin(), home.tips_generalIntroT.text));
		Assert.False(home.RestoreObj.activeSelf);
		UnityEngine.Object.FindObjectOfType<UIShopDirector>().Restore();
		Assert.Contains("[Log] Success: Restore Compleated", TestKit.Printed);
		NoErrors();
	}
}
