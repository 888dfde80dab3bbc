// The scenes, built in code as their scene files would hold them: the objects the scripts look up
// by name, the scripts with their inspector fields, the buttons, toggles and input fields wired to
// their handlers, and the prefabs the game server instantiates.
using System;
using UnityEngine;
using UnityEngine.UI;
using QuavivoUI;
using static SceneKit;

/// <summary>
/// Each Build method is registered under one scene name and creates that scene's objects,
/// components and event wiring; BuildShop, GearCell, ItemCell, Sounds, Trigger and Points are the
/// shared pieces they call.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Room is not a literal but reads JBNetworkKit.roomSceneName, so the room builder is
	/// registered under whatever name the network kit uses for that scene.
	/// </summary>
	public const string Home = "UIHome", Loading = "UILoadingScene", Lobby = "UINewLobby", Room = JBNetworkKit.roomSceneName;

	public static void Register()
	{
		Host.RegisterScene(Home, BuildHome);
		Host.RegisterScene(Loading, BuildLoading);
		Host.RegisterScene(Lobby, BuildLobby);
		Host.RegisterScene(Room, BuildRoom);
	}

	#region home
	/// <summary>
	/// Builds the home scene: the home director with its nine canvases, every button on them (all
	/// made through B, so each also plays the button sound), the tip nodes, the shop, and one
	/// mystery cell for each offer that Data() reports.
	/// </summary>
	static void BuildHome()
	{
		var data = Data();
		Add<JBPaymentDirector>("JBPaymentDirector").gameObject.AddComponent<JBAmazonPaymentManager>();
		Add<JBRateUsPopUp>("JBRateUsPopUp").gameObject.AddComponent<JBAndroidRateUsPopUP>();
		Add<RecordingNew>("RecordingNew");
		var audios = Fill(Add<UIAudios>("UIAudios"));
		var video = Add<UIVideoManager>("UIVideoManager");
		var home = Add<UIHomeDirector>("UIHomeDirector");
		// allCanvas keeps the order of this list, and each canvas is named "Canvas(" + name + ")",
		// the form that C looks up; for example, C("Shop") finds "Canvas(Shop)". HomeBG is created
		// but never looked up below.
		home.allCanvas = Array.ConvertAll(new[] { "First", "MainMenu", "Shop", "Mystery", "WareHouse", "Setting", "Eula", "MoreGame", "HomeBG" }, n => Go("Canvas(" + n + ")"));
		// Array.Find gives null when no canvas has the name, so C returns null for a name that is
		// not in the list above.
		GameObject C(string n) => Array.Find(home.allCanvas, c => c.name == "Canvas(" + n + ")");
		// Every home button also plays the button sound.
		Button B(GameObject parent, string name, UnityEngine.Object target, string method)
		{
			var b = Btn(parent, name, target, method);
			On(b.onClick, b, audios, "UIAudioButton");
			return b;
		}

		var first = C("First");
		Label(first, "Text(Title)", "Enter your nickname");
		home.firstnameIF = Edit(first, "firstnameIF", home, "OnFirstInputFieldValueChanged");
		home.firstCanvasErrorT = Label(first, "firstCanvasErrorT", "Illegal nickname!");
		B(first, "Button(Create)", home, "OnFirstCreateBtbPressed");

		var menu = C("MainMenu");
		Nest(home, menu, "nickNameT", "videoTipsImg");
		home.kamcordShowBtn = B(menu, "kamcordShowBtn", video, "OnKamcordShowViewBtnPressed");
		B(menu, "Button(Record)", video, "OnKamcordRecordingBtnPressed");
		B(menu, "Button(NickName)", home, "OnHomeNickNameBtnClick");
		B(menu, "Button(Multiplayer)", home, "OnMultiPlayerBtnPressed");
		// Each menu button calls the home method named "To" plus its view, so Button(WareHouse)
		// calls ToWareHouseView. Eula is reached from the Setting canvas instead.
		foreach (var v in new[] { "Shop", "Mystery", "WareHouse", "Setting", "MoreGame" }) B(menu, "Button(" + v + ")", home, "To" + v + "View");
		// Shop is left out because BuildShop gives that canvas its own Back button, which calls
		// BackToMainmenu on the shop director. First and HomeBG get no Back button.
		foreach (var c in new[] { "Mystery", "WareHouse", "Setting", "Eula", "MoreGame" }) B(C(c), "Button(Back)", home, "ToMainMenuView");

		// Lines below read home.tips_generalInputFieldObj and the other tip nodes as parents, so
		// these Nest calls must come first. The third call nests under the button listed in the
		// second, so their order matters too.
		Nest(home, "tips_generalTipNodeObj", "tips_generalIntroT");
		Nest(home, "tips_generalButtonTipNodeObj", "tips_generalButtonIntroT", "tips_generalButtonBtn");
		Nest(home, "tips_generalButtonBtn", "tips_generalButtonT");
		Nest(home, "tips_purchaseTipNodeObj", "tips_purchaseIIntroT", "tips_purchaseNameT", "tips_purchasePriceT", "tips_purchaseLogoImg", "tips_purchaseBtn");
		Nest(home, "tips_generalInputFieldObj", "tips_generalInputfieldIntroT", "Tips_generalInputFieldErrorT", "tips_generalInputFieldBtn");
		home.Tips_generalIF = Edit(home.tips_generalInputFieldObj, "Tips_generalIF", home, "OnTipsInputFieldIFVauleChanged");
		Nest(home, "tips_newPlayerPackObj", "tips_newPlayerPackBtn");
		foreach (var n in new[] { home.tips_generalTipNodeObj, home.tips_generalButtonTipNodeObj, home.tips_purchaseTipNodeObj, home.tips_generalInputFieldObj })
			B(n, "Button(Close)", home, "TipsExit");

		var setting = C("Setting");
		// No toggle group is passed, so the three settings switch independently of each other.
		// Each is given true as its last argument, as the Gear tab is in BuildShop.
		Tgl(setting, "Toggle(Music)", home, "OnSetttingBGMToggleValueChanged", null, true);
		Tgl(setting, "Toggle(Sound)", home, "OnSetttingUIToggleValueChanged", null, true);
		Tgl(setting, "Toggle(FirstView)", home, "OnSetttingFirstViewToggleValueChanged", null, true);
		B(setting, "Button(Eula)", home, "ToEulaView");
		B(setting, "Button(Mail)", home, "SendMail");
		Label(C("Eula"), "Text(Eula)", "END USER LICENSE AGREEMENT");

		var grid = home.moregame_grid = Go("moregame_grid", C("MoreGame"));
		B(grid, "Button(Game1)", home, "OnMoreGameGame1GetBtnPressed");
		B(grid, "Button(Game2)", home, "OnMoreGameGame2GetBtnPressed");
		B(grid, "Button(Twitter)", home, "OpenURLTiwtter");
		B(grid, "Button(Facebook)", home, "OpenURLFacebook");
		B(grid, "Button(Game4)", home, "OnMoreGameGame4GetBtnPressed");
		B(grid, "Button(Game5)", home, "OnMoreGameGame5GetBtnPressed");
		// BuildShop receives B so that shop buttons also play the sound. Its result, the Restore
		// button's object, becomes home.RestoreObj.
		home.RestoreObj = BuildShop(C("Shop"), B);
		Fill(home);

		C("Mystery").AddComponent<UIMysteryDirector>();
		// The mystery offers, one cell each, as its grid holds them.
		var offers = Add<ToggleGroup>("mysteryGrid", C("Mystery"));
		// One cell is made for each entry of data.ReadMysteryItem(), and an empty result leaves
		// the grid empty. Every cell joins the offers ToggleGroup, so at most one offer toggle is
		// on at a time.
		foreach (var d in data.ReadMysteryItem())
		{
			// Prefab is called with the same name on every pass, and Instantiate copies it, so
			// each cell has its own Toggle and GearPrefab. InitGearInfo then gives each copy its
			// own offer.
			var cell = UnityEngine.Object.Instantiate(Prefab("Toggle(MysteryGearCell)", GearCell));
			cell.transform.SetParent(offers.transform);
			cell.GetComponent<Toggle>().group = offers;
			cell.GetComponent<GearPrefab>().InitGearInfo(d);
		}
		var bag = Fill(Add<CharacterManagerInBag>("CharacterInBag", C("WareHouse")));
		bag.gameObject.AddComponent<PlayerInBagRotate>();
	}

	// Returns the Restore button, the home director's RestoreObj.
	static GameObject BuildShop(GameObject canvas, Func<GameObject, string, UnityEngine.Object, string, Button> B)
	{
		var shop = canvas.AddComponent<UIShopDirector>();
		var tabs = Add<ToggleGroup>("Tabs", canvas);
		// The code below relies on this order: shopNodes index 0 is Skin, 1 is Gear and 2 is Bag.
		shop.shopNodes = Array.ConvertAll(new[] { "Skin", "Gear", "Bag" }, n => Go("Node(" + n + ")", canvas));
		// All three tabs share the tabs group and one handler. Only Toggle(Gear) gets true, since
		// n == "Gear" holds for it alone.
		foreach (var n in new[] { "Skin", "Gear", "Bag" }) Tgl(tabs.gameObject, "Toggle(" + n + ")", shop, "OnShopTabToggleVualeChange", tabs, n == "Gear");
		B(canvas, "Button(Back)", shop, "BackToMainmenu");
		Nest(shop, canvas, "shopCoinT");
		Fill(Add<UIShopCharacter>("ShopCharacter", canvas));
		// The same GearCell builder makes the mystery cells in BuildHome, under a different prefab
		// name.
		shop.shopGearCellPrefab = Prefab("Toggle(ShopGearCell)", GearCell);
		shop.shopBagItemPrefab = ItemCell();

		GameObject skin = shop.shopNodes[0], gear = shop.shopNodes[1];
		Nest(shop, skin, "shopSkinBuyNode", "shopSkinEquipBtn", "equipStatusImg", "skinNameT", "skinCamera");
		// shopSkinBuyNode, set by the call above, is the parent here and for the Buy button, so
		// these lines must stay after that call.
		Nest(shop, "shopSkinBuyNode", "shopSkinPriceT");
		B(shop.shopSkinBuyNode, "Button(Buy)", shop, "OnShopSkinBuyBtnPressed");
		// The equip button is wired directly rather than through B, so unlike the other shop
		// buttons it gets no button sound.
		var equip = shop.shopSkinEquipBtn.AddComponent<Button>();
		On(equip.onClick, equip, shop, "OnShopSkinEquipBtnPressed");
		B(skin, "Button(Left)", shop, "OnShopSkinLeft");
		B(skin, "Button(Right)", shop, "OnShopSkinRight");
		B(skin, "Button(Custom)", shop, "OnShopSkinCustomBtnPressed");
		Nest(shop, shop.shopNodes[2], "shopBagGrid", "shopBagItemIntroT");
		Nest(shop, gear, "shopGearUnitNumObj", "shopGearUnitActiveObj");
		Nest(shop, "shopGearUnitNumObj", "shopGearOwnT");
		Nest(shop, "shopGearUnitActiveObj", "unitActiveT");
		// shopGearGrid is read on the next line and is not assigned anywhere else here, so this
		// Fill call must stay before that line.
		Fill(shop, gear);
		shop.shopGearGrid.AddComponent<ToggleGroup>();
		B(gear, "Button(Buy)", shop, "OnShopGearBuyBtnPressed");
		return B(gear, "Button(Restore)", shop, "Restore").gameObject;
	}

	// The shop and mystery gear cells: the toggle tells its GearPrefab it was chosen.
	static void GearCell(GameObject p)
	{
		var t = p.AddComponent<Toggle>();
		var g = p.AddComponent<GearPrefab>();
		Nest(g, "shopGear_discountObj", "shopGear_discountT");
		Nest(g, "mysteryGear_discountObj", "mysteryGear_discountT");
		On(t.onValueChanged, t, Fill(g), "OnGearToggleChoose");
	}

	/// <summary>
	/// Used by both the shop bag and the room's chest window; each call makes its own prefab named
	/// ItemPrefab.
	/// </summary>
	static GameObject ItemCell() => Prefab("ItemPrefab", p => Fill(p.AddComponent<ItemPrefab>()));
	#endregion

	#region loading and lobby
	static void BuildLoading()
	{
		Data();
		var canvas = Go("Canvas(Loading)");
		Fill(canvas.AddComponent<UILoadingDirector>());
		Add<LoadingImg>("LoadingImg", canvas);
	}

	// The UI sound object that lobby and room code finds by name.
	static UIAudioManager Sounds()
	{
		var go = Go("UIAudioManager");
		var a = go.AddComponent<UIAudioManager>();
		a.audioSource = go.AddComponent<AudioSource>();
		return Fill(a);
	}

	static void BuildLobby()
	{
		Data();
		Add<JBNetworkKit>("JBNetworkKit");
		Sounds();
		var music = Add<UILobbyMusicManager>("LobbySoundDirector");
		Add<AudioSource>("lobbySound", music.gameObject).clip = new AudioClip { name = "lobbyMusic" };

		var lobby = Add<UINewLobbyDirector>("UINewLobbyDirector");
		var list = lobby.mGoRoomListCanvas = Go("Canvas(RoomList)");
		var create = lobby.mGoCreateRoomCanvas = Go("Canvas(CreateRoom)", null, false);
		var dialog = lobby.mGoDialogCanvas = Go("Canvas(Dialog)", null, false);
		var loading = lobby.mGoLoadingCanvas = Go("Canvas(Loading)", null, false);

		lobby.mGoRoomGrid = Add<RectTransform>("mGoRoomGrid", list).gameObject;
		lobby.mRoomScrollview = Add<ToggleGroup>("mRoomScrollview", lobby.mGoRoomGrid).gameObject;
		lobby.mGoWaiting = Label(list, "mGoWaiting", "please waiting").gameObject;
		var set = lobby.mGoButtonSet = Go("mGoButtonSet", list);
		Btn(set, "Button(CreateRoom)", lobby, "RoomListCreateRoom");
		Btn(set, "Button(JoinRoom)", lobby, "JoinRoom");
		Btn(set, "Button(JoinRandom)", lobby, "JoinRandomRoom");
		Btn(set, "Button(LastRegion)", lobby, "LastRegion");
		Btn(set, "Button(NextRegion)", lobby, "NextRegion");
		Btn(set, "Button(LastPage)", lobby, "LastRoomListPage");
		Btn(set, "Button(NextPage)", lobby, "NextRoomListPage");
		// The search field has no handler of its own. The lobby keeps the field's child Text as
		// mGoFilterRoomName, and only the Search button below calls into the lobby to search.
		lobby.mGoFilterRoomName = Add<Text>("Text", Edit(set, "InputField(Search)", null, null).gameObject);
		Btn(set, "Button(Search)", lobby, "SeachRoomSubmit");
		Btn(list, "Button(Home)", lobby, "LobbyToHome");
		Nest(lobby, list, "mGoServerRegion", "mGoRoomPageInfo", "mGoSinalImg", "mGoUnSinalImg");

		lobby.mRoomNameToCreate = Edit(create, "mRoomNameToCreate", lobby, "RoomNameChanged").gameObject;
		Nest(lobby, create, "mMaxPlayersToCreate", "mGoPlayTime");
		Btn(create, "Button(AddTime)", lobby, "AddPlayTime");
		Btn(create, "Button(SubTime)", lobby, "SubPlayTime");
		Btn(create, "Button(AddPlayer)", lobby, "AddRoomPlayerNum");
		Btn(create, "Button(SubPlayer)", lobby, "SubRoomPlayerNum");
		Btn(create, "Button(Create)", lobby, "CreateRoom");
		Btn(create, "Button(Back)", lobby, "CreateRoomCanvasToRoomListCanvas");

		Label(Go("GeneralTipNode", dialog), "Text(tips-general)");
		Btn(dialog, "Button(OK)", lobby, "HideDialogOneButton");
		Fill(loading.AddComponent<UINewLobbyLoadingDirector>());
		Add<LoadingImg>("LoadingImg", loading);

		lobby.mGoRoomWidget = Prefab("Toggle(RoomInfo)", p =>
		{
			var t = p.AddComponent<Toggle>();
			On(t.onValueChanged, t, Fill(p.AddComponent<UIRoomInfoPrefab>()), "ChosenRoom");
		});
		Fill(lobby);
	}
	#endregion

	#region room
	/// <summary>
	/// Builds the room: data, UI sounds and the three network prefabs come first, then the network
	/// manager, the room logic, the map and the game UI. The JBLocalGlobalInfo made on RoomLogic
	/// goes to BuildMap, which fills its door lists.
	/// </summary>
	static void BuildRoom()
	{
		Data();
		Sounds();
		RegisterPrefabs();
		var net = Add<PhotonView>("NetworkManager");
		// viewID 1 belongs to the manager, and the chests in BuildMap take 10, 11 and 12, so these
		// ids never meet.
		net.viewID = 1;
		net.gameObject.AddComponent<JBRPC>();
		net.gameObject.AddComponent<JBNetworkGlobalInfo>();
		var logic = Go("RoomLogic");
		logic.AddComponent<NotificationObserver>();
		var local = logic.AddComponent<JBLocalGlobalInfo>();
		Fill(logic.AddComponent<JBRoomLogic>());
		BuildMap(local);
		BuildRoomUI();
	}

	static void RegisterPrefabs()
	{
		// Each prefab is registered under the same name it is built with. The player and drop-prop
		// names are read from JBRoomLogic and JBNetworkKit, so every side uses one string.
		PhotonServer.RegisterPrefab(JBRoomLogic.networkPlayerPrefabName, Prefab(JBRoomLogic.networkPlayerPrefabName, p =>
		{
			p.tag = "NetworkPlayer";
			p.AddComponent<PhotonView>();
			p.AddComponent<CharacterController>();
			p.AddComponent<CharacterMotorCS>();
			Fill(p.AddComponent<MobileFPSInputController>()).joystick.name = "Joystick";
			p.AddComponent<LadderPlayer>();
			p.AddComponent<RENetworkCharacter>();
			p.AddComponent<JBPlayerLogic>();
			var audio = p.AddComponent<JBAudios>();
			audio.audioSource = p.AddComponent<AudioSource>();
			Fill(audio);
		}));
		PhotonServer.RegisterPrefab(JBNetworkKit.dropPropPrefabName, Prefab(JBNetworkKit.dropPropPrefabName, p =>
		{
			p.AddComponent<PhotonView>();
			p.AddComponent<DropPropPrefab>();
			p.AddComponent<PropDropControl>();
			Add<ObveVo.REItemRenderer>("Model", p);
		}));
		PhotonServer.RegisterPrefab("SecretPassageInRoomPrefab", Prefab("SecretPassageInRoomPrefab", p =>
		{
			p.AddComponent<PhotonView>();
			p.AddComponent<SecretPassageInRoomToChestRoomLogic>();
			p.AddComponent<BoxCollider>().isTrigger = true;
		}));
	}

	// A trigger of the map: its script on an object with a trigger collider.
	static T Trigger<T>(string name, GameObject parent, bool active = true) where T : Component
	{
		var t = Add<T>(name, parent);
		// The collider is a trigger, so it reports overlaps without blocking movement. With active
		// set to false, the object starts disabled, as the bathroom passage, the subway portal and
		// the fishing boat do.
		t.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		t.gameObject.SetActive(active);
		return t;
	}

	static System.Collections.Generic.List<GameObject> Points(string name, GameObject parent, int n)
	{
		var l = new System.Collections.Generic.List<GameObject>();
		// Spots of the map, each at its own place.
		for (int i = 0; i < n; i++) l.Add(Go(name + "_" + i, parent));
		// Positions are x = 10 * (i + 1), so with n = 3 the spots sit at 10, 20 and 30 on x. Every
		// list starts from the same x, so PassageInRoomPosition_0, ComeBackRoomPosition_0 and
		// OutsidePosition_0 share one spot.
		for (int i = 0; i < n; i++) l[i].transform.position = new Vector3(10 * (i + 1), 0, 0);
		return l;
	}

	static void BuildMap(JBLocalGlobalInfo local)
	{
		var map = Go("Map");
		var spd = Add<SecretPassageDirector>("SecretPassageDirector", map);
		var npc1 = Trigger<NPCLogic>("NPC(Mess)", map).gameObject;
		Nest(spd, npc1, "mGoNPCDialogStateIdle", "mGoNPCDialogStateTalking", "mGoNPCDialogStateTalked");
		var npc2 = Trigger<NPCLogic>("NPC(Captain)", map);
		// The first NPC keeps its default NPCIndex. Only the second is set, to 2, and its
		// dialog-state fields carry the suffix 2.
		npc2.NPCIndex = 2;
		Nest(spd, npc2.gameObject, "mGoNPCDialogStateIdle2", "mGoNPCDialogStateTalking2", "mGoNPCDialogStateTalked2");
		spd.mPassageInBathRoom = Trigger<PassageInBathRoom>("Passage(BathRoom)", map, false).gameObject;
		Trigger<BackToSubwayEntrance>("Passage(BackToSubway)", map);
		spd.mGoSubwayEntranceObstacle = Trigger<SubwayEntranceObstacleLogic>("SubwayEntranceObstacle", map).gameObject;
		spd.mGoMaterialSubwayEntranceObstacle = Add<MeshRenderer>("ObstacleModel", spd.mGoSubwayEntranceObstacle).gameObject;
		spd.mGoSubwayEntrancePortal = Trigger<SubwayEntrancePortalLogic>("SubwayEntrancePortal", map, false).gameObject;
		// One trigger is made per enum value, five in all. The value's name goes into the object
		// name, as in CopControl(CopToShip), and the value itself becomes the trigger's
		// CopControllerRoomType.
		foreach (CopControllerRoom r in Enum.GetValues(typeof(CopControllerRoom)))
			Trigger<CopControllerRoomLogic>("CopControl(" + r + ")", map).CopControllerRoomType = r;
		spd.mSecretPassageInRoomPositionList = Points("PassageInRoomPosition", map, 3);
		spd.mSecretPassageComeBackRoomPositionList = Points("ComeBackRoomPosition", map, 3);
		Trigger<SecretPassageBackToJail>("Passage(BackToJail)", map);
		spd.mOutSidePositionList = Points("OutsidePosition", map, 2);
		Trigger<PassageToOutside>("Passage(ToOutside)", map);
		spd.mStartFishBoatCollider = Trigger<FishBoatLogic>("FishingBoat", map, false).gameObject;
		spd.mLadderSetUp = Go("mLadderSetUp", map, false);
		spd.mLadderSetUp2 = Go("mLadderSetUp2", map, false);
		spd.mSailSetUp = Go("mSailSetUp", map, false);
		spd.mRubberSetUp = Go("mRubberSetUp", map, false);
		Fill(spd, map);
		Trigger<SpringLogic>("Spring", map);
		for (int i = 1; i <= 2; i++)
		{
			var ladder = Trigger<Ladder>("Ladder_" + i, map);
			ladder.tag = "Ladder";
		}
		Add<MeshRenderer>("Sea", map).gameObject.AddComponent<ScrollWave>();
		Add<MeshRenderer>("Waterfall", map).gameObject.AddComponent<ScrollUV>();
		// Chest_i gets viewID 10 + i and ChestPrefab.index i, so Chest_0 is view 10 with index 0
		// and Chest_2 is view 12 with index 2.
		for (int i = 0; i < 3; i++)
		{
			var chest = Trigger<PhotonView>("Chest_" + i, map);
			chest.viewID = 10 + i;
			var c = chest.gameObject.AddComponent<ChestPrefab>();
			c.index = i;
			Fill(c);
		}
		// DoorIn_i and DoorOut_i are added in the same pass, so index i of handleInItemList and
		// index i of handleOutItemList belong to the same pair.
		for (int i = 0; i < 2; i++)
		{
			local.handleInItemList.Add(Fill(Add<HandleItemManager>("DoorIn_" + i, map)).gameObject);
			local.handleOutItemList.Add(Fill(Add<HandleItemManager>("DoorOut_" + i, map)).gameObject);
		}
	}

	/// <summary>
	/// Builds the game canvas and its managers: tips, chat, vote, messages, tasks, pause, chest
	/// window and prop bar. Each pop-up node is hidden only once its contents exist.
	/// </summary>
	static void BuildRoomUI()
	{
		var canvas = Go("Canvas(Game)");
		var gm = Add<UIGameManager>("UIGameManager", canvas);
		Nest(gm, "tipNode", "tipText");
		Nest(gm, "generalTipNode", "generalTipText", "generalTipBtn");
		Nest(gm, "generalTipBtn", "generalTipBtnText");
		// The OK button's target is the tip node itself, and SetActive is given false, so pressing
		// the button hides the node.
		Btn(gm.tipNode, "Button(OK)", gm.tipNode, "SetActive", false);
		gm.tipNode.SetActive(false);
		gm.generalTipNode.SetActive(false);

		var chat = Add<UIChatManager>("UIChatManager", canvas);
		Btn(chat.gameObject, "Button(Chat)", chat, "OpenChatNode");
		var node = chat.chatNode = Go("chatNode", chat.gameObject, false);
		Btn(node, "Button(Close)", chat, "CloseChatNode");
		var input = Edit(node, "InputField(Chat)", null, null);
		chat.sendBtn = Btn(node, "Button(Send)", chat, "SendBtnPressed", input);
		var team = Add<ToggleGroup>("Team", node);
		// The three team toggles share one group, and only Chat_All is built with true.
		chat.allToggle = Tgl(team.gameObject, "Chat_All", chat, "TeamToggleValueChanged", team, true).gameObject;
		chat.copToggle = Tgl(team.gameObject, "Chat_Cop", chat, "TeamToggleValueChanged", team).gameObject;
		chat.spyToggle = Tgl(team.gameObject, "Chat_Spy", chat, "TeamToggleValueChanged", team).gameObject;
		Tgl(node, "Toggle(Phrase)", chat, "OpenPhraseNodeToggleValueChanged");
		chat.chatTeamNode = Go("chatTeamNode", node);
		chat.phraseNode = Go("phraseNode", chat.chatTeamNode, false);
		// The four arrays are sized for the four phrase slots the loop makes, so changing the
		// count means changing all five numbers together.
		chat.phraseBtnObj = new GameObject[4];
		chat.phraseInputObj = new GameObject[4];
		chat.phraseText = new Text[4];
		chat.editToggle = new Toggle[4];
		for (int i = 0; i < 4; i++)
		{
			var b = Btn(chat.phraseNode, "Phrase_" + i, chat, "PhraseBtnPressed");
			chat.phraseBtnObj[i] = b.gameObject;
			chat.phraseText[i] = Label(b.gameObject, "Text");
			chat.phraseInputObj[i] = Edit(chat.phraseNode, "PhraseInput_" + i, null, null).gameObject;
			chat.phraseInputObj[i].SetActive(false);
			chat.editToggle[i] = Tgl(chat.phraseNode, "Edit_" + i, chat, "EditToggleValueChanged");
		}

		var vote = Add<UIVoteManager>("UIVoteManager", canvas);
		vote.voteBtn = Btn(vote.gameObject, "voteBtn", vote, "VoteBtnPressed");
		Nest(vote, "seekVoteNode", "seekVoteText", "progressImage");
		Btn(vote.seekVoteNode, "Button(Yes)", vote, "YesBtnPressed");
		Btn(vote.seekVoteNode, "Button(No)", vote, "NoBtnPressed");
		Nest(vote, "voteSelectNode", "progressImage2");
		var votes = Add<ToggleGroup>("Votes", vote.voteSelectNode);
		// voteToggle and nameText are not created here, unlike the chat arrays, so UIVoteManager
		// must already hold arrays of at least eight slots. The object names run Vote_1 to Vote_8
		// while the index runs 0 to 7.
		for (int i = 0; i < 8; i++)
		{
			vote.voteToggle[i] = Tgl(votes.gameObject, "Vote_" + (i + 1), vote, "VoteToggleValueChanged", votes);
			vote.nameText[i] = Label(vote.voteToggle[i].gameObject, "Text");
		}
		Btn(vote.voteSelectNode, "Button(Submit)", vote, "SubmitBtnPressed");
		Fill(vote);
		vote.seekVoteNode.SetActive(false);
		vote.voteSelectNode.SetActive(false);

		var msg = Add<UIMessageManager>("UIMessageManager", canvas);
		msg.popMsgPrefab = Prefab("PopMsg", p => Fill(p.AddComponent<UIPopMsgPrefab>()));
		Fill(msg);
		var task = Fill(Add<UITaskManager>("UITaskManager", canvas));
		task.taskContentText.gameObject.SetActive(false);

		var pause = Add<UIPauseDirector>("UIPauseDirector", canvas);
		Btn(pause.gameObject, "Button(Pause)", pause, "PauseBtnPressed");
		var pn = pause.pauseNode = Go("pauseNode", pause.gameObject, false);
		var menu = Add<ToggleGroup>("Menu", pn);
		Tgl(menu.gameObject, "Toggle(Lobby)", pause, "MenuToggleValueChanged", menu, true);
		var st = Tgl(menu.gameObject, "Toggle(Setting)", pause, "MenuToggleValueChanged", menu);
		// The setting toggle gets a second listener, InitSettingNode, alongside
		// MenuToggleValueChanged.
		On(st.onValueChanged, st, pause, "InitSettingNode");
		Nest(pause, pn, "lobbyNode", "settingNode");
		Nest(pause, "lobbyNode", "roomNameText", "roomPlayerNumText", "copNameText", "robberNameText", "spyNameText");
		pause.settingMusicToggle = Tgl(pause.settingNode, "Toggle(Music)", pause, "SettingMusicChanged", null, true);
		pause.settingSoundToggle = Tgl(pause.settingNode, "Toggle(Sound)", pause, "SettingSoundFxChanged", null, true);
		Tgl(pause.settingNode, "Toggle(FirstView)", pause, "SettingViewChanged", null, true);
		pause.settingNode.SetActive(false);
		Btn(pn, "Button(Quit)", pause, "QuitBtnPressed");
		Btn(pn, "Button(Back)", pause, "BackBtnPressed");

		var chest = Add<UIChestManager>("UIChestManager", canvas);
		chest.itemPrefab = ItemCell();
		Nest(chest, "chestNode", "chestGrid");
		Btn(chest.chestNode, "Button(Close)", chest, "OnCloseChestBtnPressed");
		chest.chestNode.SetActive(false);

		var bar = Add<UIPropsBarDirector>("UIPropsBarDirector", canvas);
		// Six items, PropBarItem_0 to PropBarItem_5, are added to propBarItemList in that order.
		for (int i = 0; i < 6; i++) bar.propBarItemList.Add(Fill(Add<UIPropBarItem>("PropBarItem_" + i, bar.gameObject)));
	}
	#endregion
}
