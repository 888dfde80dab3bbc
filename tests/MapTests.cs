/*
 * Plays the room scene as its master client and checks the map's shared features: chests, dropped
 * props, the props bar, the pause menu, NPC passages, teleports, breakables, RPC handlers and the
 * ladder. Room resets all state, starts the scene and gives the local character a team through
 * Role, which tests also call again later to switch teams. Seat adds another client's character
 * and feeds it a stream of attributes. View calls a component's OnPhotonSerializeView by
 * reflection, and Sync writes one component's stream and reads it into another, in place of the
 * network. Triggers, time and UI are driven through Program.Execute commands such as touch, leave,
 * wait, seat and click.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests
{
	// In the room as its master client, the local character on that team.
	static RENetworkCharacter Room(PunTeams.Team team)
	{
		TestKit.Fresh();
		Scenes.Register();
		Program.Start(Scenes.Room);
		// Role reads the local character fresh each time, so it works both right after the scene
		// starts and later in a test.
		Role(team);
		return JBRoomLogic.mInstance.localCharacter;
	}

	static void Role(PunTeams.Team team)
	{
		var me = JBRoomLogic.mInstance.localCharacter;
		// The role is sent to the character's own view, with its view id as the player id and full
		// hp.
		JBRPC.mInstance.AllocatePlayerRole(new NetworkPlayerAttributes { inited = true, team = team, name = "Me", id = me.photonView.viewID, hp = 100 }, me.photonView);
	}

	// Another client's character in the room, with the attributes its owner streams.
	static RENetworkCharacter Seat(string name, PunTeams.Team team)
	{
		// The seated character is found by its owner's name, so each name must be unique in the
		// room.
		Program.Execute("seat " + name);
		var c = System.Array.Find(Object.FindObjectsOfType<RENetworkCharacter>(), x => x.photonView.owner.name == name);
		var a = new NetworkPlayerAttributes { inited = true, team = team, name = name, id = c.photonView.viewID };
		// This is a reading stream holding one serialized attributes record, as if the owner had
		// streamed it.
		View(c, new PhotonStream(false, new object[] { ProtoSerialize.Serialize<NetworkPlayerAttributes>(a) }));
		return c;
	}

	// PUN's part: the owner's copy writes its stream, another client's copy reads it.
	static void View(Component c, PhotonStream s) => c.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(c, new object[] { s, new PhotonMessageInfo() });

	static void Sync(Component from, Component to)
	{
		// Order matters: the source must write its stream before its contents are turned into a
		// reading stream for the target.
		var w = new PhotonStream(true);
		View(from, w);
		View(to, new PhotonStream(false, w.ToArray()));
	}

	static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

	static string[] Sorted(string lines)
	{
		// Name lists come as newline-separated text; empty lines are dropped and the rest sorted,
		// so comparisons ignore order.
		var a = lines.Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
		System.Array.Sort(a);
		return a;
	}

	// The master fills the chests when the match starts; a touch opens a closed chest for all and
	// shows its items.
	[Fact]
	public void ChestOpensShowsItsItemsAndClosesWithWhatIsLeft()
	{
		TestKit.Fresh();
		Scenes.Register();
		Program.Start(Scenes.Room);
		// A fixed seed makes the chest filling repeatable.
		Random.InitState(1);
		// Nine other players are seated before the chest data is read.
		for (int i = 1; i < 10; i++) Program.Execute("seat P" + i);
		var data = JBNetworkGlobalInfo.mInstance.chestData;
		var chests = new[] { data.chestItemInfoList1, data.chestItemInfoList2, data.chestItemInfoList3 };
		// For each configured item: the total across chests stays within min and max, no chest
		// holds the tag twice (entries equal chests holding it), and each amount stays within
		// perMin and perMax.
		foreach (var row in JBXmlReader.mInstance.ReadChestItem())
		{
			var held = chests.SelectMany(c => c.Where(x => x.tag == row.tag)).ToArray();
			Assert.InRange(held.Length, row.min, row.max);
			Assert.Equal(held.Length, chests.Count(c => c.Any(x => x.tag == row.tag)));
			Assert.All(held, x => Assert.InRange(x.num, row.perMin, row.perMax));
		}
		// k is the fullest chest; ordering by negated count puts the largest first, and on a tie
		// the earlier chest wins.
		int k = System.Array.IndexOf(chests, chests.OrderBy(c => -c.Count).First());
		var items = chests[k].ToArray();
		// The other chest is opened first by RPC, so touching it afterwards must not bring up the
		// chest UI.
		JBRPC.mInstance.OpenChest((k + 1) % 3);
		Program.Execute("touch Map/Chest_" + (k + 1) % 3);
		Assert.False(UIChestManager.mInstance.chestNode.activeSelf);
		var lid = GameObject.Find("Map/Chest_" + k).GetComponent<ChestPrefab>().lid;
		// Touching a closed chest marks it open for all and rotates its lid.
		Program.Execute("touch Map/Chest_" + k);
		Assert.True(data.chestStatusList[k]);
		Assert.NotEqual(Vector3.zero, lid.localEulerAngles);
		var grid = UIChestManager.mInstance.chestGrid.transform;
		// The grid always has 15 slots; the slot just past the last item shows no logo.
		Assert.Equal(15, grid.childCount);
		ItemPrefab first = grid.GetChild(0).GetComponent<ItemPrefab>(), second = grid.GetChild(1).GetComponent<ItemPrefab>();
		Assert.Equal((items[0].num.ToString(), items[1].num.ToString(), false), (first.numText.text, second.numText.text, grid.GetChild(items.Length).GetComponent<ItemPrefab>().logoImage.gameObject.activeSelf));
		// Taking the first item puts it into bar slot 0 and pops "name + num"; the remaining items
		// shift left, so slot 0 then holds items[1].
		first.btn.Press();
		var bar = UIPropsBarDirector.mInstance;
		Assert.Equal((items[0].tag, items[0].num), (bar.propItemDataList[0].tag, bar.propItemDataList[0].num));
		Assert.Equal(items[0].name + " + " + items[0].num, UIMessageManager.mInstance.popParentChest.GetComponentInChildren<UIPopMsgPrefab>().msgText.text);
		Assert.Equal(items[1].tag, first.itemData.tag);

		// Closing hides the UI, marks the chest closed, resets the lid and stores only the items
		// that were left.
		Program.Execute("click Canvas(Game)/UIChestManager/chestNode/Button(Close)");
		Assert.False(UIChestManager.mInstance.chestNode.activeSelf);
		Assert.False(data.chestStatusList[k]);
		Assert.Equal(Vector3.zero, lid.localEulerAngles);
		Assert.Equal(items.Skip(1).Select(x => x.tag), GameDataKit.GetChestItemInfoListByIndex(data, k).Select(x => x.tag));
		Assert.Contains("[Sound] openChest", TestKit.Printed);
		Assert.DoesNotContain("[Error]", TestKit.Printed);
	}

	// Nothing in the first commit drops a prop (no caller of CreatDropProp): the test does.
	[Fact]
	public void DroppedPropIsCreatedByTheMasterAndPickedUpByTouch()
	{
		Room(PunTeams.Team.robber);
		// Position and rotation travel as strings and are parsed into vectors on creation.
		JBRPC.mInstance.CreatDropProp(new DropPropItemInfo { name = "Bread", num = 3, tag = "bread", pos = "(1, 0, 2)", rotation = "(0, 90, 0)" });
		var prop = Object.FindObjectOfType<DropPropPrefab>();
		// The prop belongs to the scene, not to a player.
		Assert.Equal((new Vector3(1, 0, 2), true), (prop.transform.position, prop.photonView.isSceneView));
		// One frame lets the prop hand its item name to the model renderer.
		Host.Frame();
		var model = prop.GetComponentInChildren<ObveVo.REItemRenderer>();
		Assert.Equal("Bread", model.item);
		// The prop is launched at speed 7, checked to three decimal places.
		Assert.Equal(7f, prop.GetComponent<Rigidbody>().velocity.magnitude, 3);

		// A second instance of the prefab shows no item until it reads the master's stream.
		var copy = Object.Instantiate(SceneKit.Prefab(JBNetworkKit.dropPropPrefabName, null)).GetComponent<DropPropPrefab>();
		Host.Frame();
		Assert.Null(copy.GetComponentInChildren<ObveVo.REItemRenderer>().item);
		Sync(prop, copy);
		Host.Frame();
		Assert.Equal(("bread", 3, "(1, 0, 2)"), (copy.itemInfo.tag, copy.itemInfo.num, copy.itemInfo.pos));
		Assert.Equal("Bread", copy.GetComponentInChildren<ObveVo.REItemRenderer>().item);

		// Once it is stopped, after 1.6 s the prop becomes a 3-unit trigger box without gravity,
		// ready to be picked up.
		prop.GetComponent<Rigidbody>().velocity = Vector3.zero;
		Host.Run(1.6f);
		var box = prop.GetComponent<BoxCollider>();
		Assert.Equal((true, new Vector3(3, 3, 3), false), (box.isTrigger, box.size, prop.GetComponent<Rigidbody>().useGravity));
		// Entering twice still adds only 3 bread, not 6.
		Host.TriggerEnter(JBRoomLogic.mInstance.localPlayer, prop.gameObject);
		Host.TriggerEnter(JBRoomLogic.mInstance.localPlayer, prop.gameObject);
		Assert.Equal(("bread", 3), (UIPropsBarDirector.mInstance.propItemDataList[0].tag, UIPropsBarDirector.mInstance.propItemDataList[0].num));
		// The prop is destroyed between 0.4 s and 0.6 s after pickup; Unity objects test false
		// once destroyed.
		Host.Run(0.4f);
		Assert.True(prop);
		Host.Run(0.2f);
		Assert.False(prop);
		Assert.DoesNotContain("[Error]", TestKit.Printed);
	}

	[Fact]
	public void PropsBarStacksByTagAndTakesItemsAway()
	{
		Room(PunTeams.Team.robber);
		var bar = UIPropsBarDirector.mInstance;
		var cells = bar.propBarItemList;
		Assert.False(cells[0].itemLogo.gameObject.activeSelf);
		// Items from drops and from chests stack by tag: 2 + 1 bread in cell 0, the key in cell 1,
		// and cell 2 left empty.
		bar.UpdatePropBarByGetDropPropItem(new DropPropItemInfo { tag = "bread", name = "Bread", num = 2 });
		bar.UpdatePropBarByGetChestItem(new ChestItemInfo { tag = "key", name = "Key", num = 1 });
		bar.UpdatePropBarByGetChestItem(new ChestItemInfo { tag = "bread", name = "Bread", num = 1 });
		Assert.Equal(("3", "1", false), (cells[0].itemNumText.text, cells[1].itemNumText.text, cells[2].itemLogo.gameObject.activeSelf));
		Assert.Equal(("Bread", "Key"), (cells[0].itemLogo.sprite.name, cells[1].itemLogo.sprite.name));
		// Removing the last bread empties cell 0, so the key shifts into it and cell 1 hides its
		// number.
		bar.SubItemByInfo("bread", 1);
		Assert.Equal("2", cells[0].itemNumText.text);
		bar.SubItemByInfo("bread", 2);
		Assert.Equal(("1", "Key", false), (cells[0].itemNumText.text, cells[0].itemLogo.sprite.name, cells[1].itemNumText.gameObject.activeSelf));
	}

	[Fact]
	public void PauseMenuShowsTheRoomAndKeepsTheSettings()
	{
		var me = Room(PunTeams.Team.robber);
		// The seats are Bob as cop, Carol as spy and Dave as robber, giving four players with the
		// local one.
		Seat("Bob", PunTeams.Team.cop);
		Seat("Carol", PunTeams.Team.spy);
		Seat("Dave", PunTeams.Team.robber);
		const string P = "Canvas(Game)/UIPauseDirector/pauseNode/";
		Program.Execute("click Canvas(Game)/UIPauseDirector/Button(Pause)");
		Program.Execute("wait 3");
		// The count reads "4/ 10" with the space shown; cops are listed by name.
		Assert.Equal((PhotonNetwork.room.name, "4/ 10", "Bob"), (Text(P + "lobbyNode/roomNameText"), Text(P + "lobbyNode/roomPlayerNumText"), Text(P + "lobbyNode/copNameText")));
		Assert.Equal(new[] { "Carol", "Dave", "Me" }, Sorted(Text(P + "lobbyNode/robberNameText")));
		Assert.Null(GameObject.Find(P + "lobbyNode/spyNameText"));
		// While the spy is not exposed, Carol is listed with the robbers and there is no spy text.
		// After the spy task fails she moves to the spy line.
		JBRPC.mInstance.SpyTaskFail();
		Program.Execute("wait 3");
		Assert.Equal("Carol", Text(P + "lobbyNode/spyNameText"));
		Assert.Equal(new[] { "Dave", "Me" }, Sorted(Text(P + "lobbyNode/robberNameText")));
		// Back hides the pause node, and GameObject.Find skips inactive objects, so it returns
		// null.
		Program.Execute("click " + P + "Button(Back)");
		Assert.Null(GameObject.Find(P));

		// Music is turned off before the menu opens, so the music toggle starts off and the
		// character's audio is silent.
		UserdataController.SetMusic(false);
		Program.Execute("click Canvas(Game)/UIPauseDirector/Button(Pause)");
		Program.Execute("click " + P + "Menu/Toggle(Setting)");
		Assert.Equal((false, true), (UIPauseDirector.mInstance.lobbyNode.activeSelf, UIPauseDirector.mInstance.settingNode.activeSelf));
		Assert.Equal((false, 0f), (UIPauseDirector.mInstance.settingMusicToggle.isOn, me.audioManager.audioSource.volume));
		// Each toggle flips its saved value: sound from on to off, first view from on to off,
		// music from off to on.
		Program.Execute("click " + P + "settingNode/Toggle(Sound)");
		Program.Execute("click " + P + "settingNode/Toggle(FirstView)");
		Program.Execute("click " + P + "settingNode/Toggle(Music)");
		Assert.Equal((false, false, true), (UserdataController.GetSoundFx(), UserdataController.GetFirstView(), UserdataController.GetMusic()));
		// With effects off and music on, UI audio is 0 and the character's audio is 1.
		Assert.Equal((0f, 1f), (UIAudioManager.mInstance.audioSource.volume, me.audioManager.audioSource.volume));
		Program.Execute("click " + P + "Menu/Toggle(Lobby)");
		Assert.Equal((true, false), (UIPauseDirector.mInstance.lobbyNode.activeSelf, UIPauseDirector.mInstance.settingNode.activeSelf));

		// Quit asks for confirmation first; only OK leaves the room, and the lobby loads within
		// 2.5 s.
		Program.Execute("click " + P + "Button(Quit)");
		Assert.Equal(("Leave the room ?", "OK"), (Text("Canvas(Game)/UIGameManager/generalTipNode/generalTipText"), UIGameManager.mInstance.generalTipBtnText.text));
		Program.Execute("click Canvas(Game)/UIGameManager/generalTipNode/generalTipBtn");
		Assert.Null(PhotonNetwork.room);
		Program.Execute("wait 2.5");
		Assert.Equal(Scenes.Lobby, Host.loadedLevelName);
		Assert.DoesNotContain("[Error]", TestKit.Printed);
	}

	[Fact]
	public void NpcsOpenTheBathroomPassageAndTheBoatForARobber()
	{
		// As a cop, touching the Mess NPC leaves its status at 0.
		var me = Room(PunTeams.Team.cop);
		var net = JBNetworkGlobalInfo.mInstance;
		var spd = SecretPassageDirector.mInstance;
		const string Chat = "Canvas(Game)/UIMessageManager/chatMsgText";
		Program.Execute("touch Map/NPC(Mess)");
		Program.Execute("leave Map/NPC(Mess)");
		Assert.Equal(0, net.npcStatus);
		// A robber starts the talk: status 1 and the talking state.
		Role(PunTeams.Team.robber);
		Program.Execute("touch Map/NPC(Mess)");
		Assert.Equal((1, true), (net.npcStatus, spd.mGoNPCDialogStateTalking.activeSelf));
		Assert.EndsWith("Move away your face, it isn't time to eat now.", Text(Chat));
		// The NPC's next line arrives between 3.9 s and 4.1 s after the touch.
		Program.Execute("wait 3.9");
		Assert.DoesNotContain("what do you want?", Text(Chat));
		Program.Execute("wait 0.2");
		Assert.EndsWith("what do you want?", Text(Chat));
		// The last line appears after about 20.2 s, and the bathroom passage stays inactive until
		// the talk ends.
		Program.Execute("wait 16.1");
		Assert.EndsWith("Go there and take a chance!", Text(Chat));
		Assert.Null(GameObject.Find("Map/Passage(BathRoom)"));
		// Another 4.5 s brings status 2 and the talked state; leaving the NPC afterwards keeps
		// status 2.
		Program.Execute("wait 4.5");
		Assert.Equal((2, true), (net.npcStatus, spd.mGoNPCDialogStateTalked.activeSelf));
		Program.Execute("leave Map/NPC(Mess)");
		Assert.Equal(2, net.npcStatus);

		// The passage's destination is moved to a known point, so the teleport can be checked
		// exactly.
		spd.mSecretPassageFromBathRoomPosition.transform.position = new Vector3(5, -3, 5);
		Program.Execute("touch Map/Passage(BathRoom)");
		var motor = me.GetComponent<CharacterMotorCS>();
		Assert.Equal((new Vector3(5, -3, 5), false), (me.transform.position, motor.CalFallDamage));
		// Fall damage stays off after the teleport and comes back between 7.9 s and 8.1 s.
		Program.Execute("wait 7.9");
		Assert.False(motor.CalFallDamage);
		Program.Execute("wait 0.2");
		Assert.True(motor.CalFallDamage);

		// Without the purse, the Captain leaves status 2 at 0.
		Program.Execute("touch Map/NPC(Captain)");
		Program.Execute("wait 1");
		Assert.Equal(0, net.npcStatus2);
		Program.Execute("leave Map/NPC(Captain)");
		// Holding the Purse: the weapon switch is not in the first commit.
		me.playerAttributes.weapon = "Purse";
		// Two purses are added so the test can see one being used up.
		UIPropsBarDirector.mInstance.UpdatePropBarByGetChestItem(new ChestItemInfo { tag = "purse", name = "Purse", num = 2 });
		Program.Execute("touch Map/NPC(Captain)");
		Assert.Equal(1, net.npcStatus2);
		Assert.EndsWith("The days of sailing are so impressive.", Text(Chat));
		// After 20.1 s the boat is still inactive; 4.5 s more bring status 2, and one purse has
		// been spent.
		Program.Execute("wait 20.1");
		Assert.Null(GameObject.Find("Map/FishingBoat"));
		Program.Execute("wait 4.5");
		Assert.Equal((2, "1"), (net.npcStatus2, UIPropsBarDirector.mInstance.propBarItemList[0].itemNumText.text));
		// Touching the boat ends the match with a robber win.
		Program.Execute("touch Map/FishingBoat");
		Assert.Equal("Someone Escape Success By Boat! Robbers win.", UIGameManager.mInstance.generalTipText.text);
		Assert.False(net.isPlaying);
		Assert.DoesNotContain("[Error]", TestKit.Printed);
	}

	[Fact]
	public void PassagesAndTheSpringMoveOnlyTheLocalPlayer()
	{
		var me = Room(PunTeams.Team.robber).transform;
		var net = JBNetworkGlobalInfo.mInstance;
		var spd = SecretPassageDirector.mInstance;
		var obstacle = spd.mGoMaterialSubwayEntranceObstacle.GetComponent<MeshRenderer>().material;
		// These are the teleport destinations, in the order the checks below use them; the cop
		// rooms take indices 3 to 7.
		GameObject[] targets = { spd.mGoSubwayEntrancePosition, spd.mBackToSubwayEntrance, spd.mSecretPassageInRoomToChestRoom, spd.mCopToPassage, spd.mCopToOffice, spd.mCopToPlayGround, spd.mCopToJailHall, spd.mCopToShip };
		// Each destination is given its own point at z 100+i, so a wrong target shows up in the
		// asserts.
		for (int i = 0; i < targets.Length; i++) targets[i].transform.position = new Vector3(0, 0, 100 + i);
		// Moves starts from the origin each time, so a trigger that does nothing leaves the
		// position at zero.
		void Moves(string trigger, Vector3 to) { me.position = Vector3.zero; Program.Execute("touch " + trigger); Assert.Equal(to, me.position); }

		var bob = Seat("Bob", PunTeams.Team.cop);
		// dayOrNightPastTime 840 makes it night once the clock next updates; at night the obstacle
		// is white.
		net.isPlaying = true;
		net.dayOrNightPastTime = 840;
		Program.Execute("wait 1.1");
		Assert.Equal((true, Color.white), (net.isNight, obstacle.color));
		Assert.Null(GameObject.Find("Map/SubwayEntrancePortal"));
		// Two touches leave the sewer shut; the third opens it, hides the obstacle and shows the
		// portal.
		Program.Execute("touch Map/SubwayEntranceObstacle");
		Program.Execute("touch Map/SubwayEntranceObstacle");
		Program.Execute("wait 0.1");
		Assert.Null(GameObject.Find("Map/SubwayEntrancePortal"));
		Program.Execute("touch Map/SubwayEntranceObstacle");
		Program.Execute("wait 0.1");
		Assert.Equal((true, false), (net.sewerOpen, spd.mGoSubwayEntranceObstacle.activeSelf));
		Moves("Map/SubwayEntrancePortal", targets[0].transform.position);
		// The clock stays at night for 1200 and turns to day for 840 + 1200. Day hides the portal,
		// restores the obstacle and changes its colour.
		net.dayOrNightPastTime = 1200;
		Program.Execute("wait 1.1");
		Assert.True(net.isNight);
		net.dayOrNightPastTime = 840 + 1200;
		Program.Execute("wait 1.1");
		Assert.Equal((false, false, true), (net.isNight, spd.mGoSubwayEntrancePortal.activeSelf, spd.mGoSubwayEntranceObstacle.activeSelf));
		Assert.NotEqual(Color.white, obstacle.color);

		Moves("Map/Passage(BackToSubway)", targets[1].transform.position);
		// The shared index picks both where the in-room passage stands and where BackToJail
		// returns to. The passage is a scene-owned object.
		int spot = net.mSecretPassageComeBackRoomPositionIndex;
		var inRoom = Object.FindObjectOfType<SecretPassageInRoomToChestRoomLogic>();
		Assert.Equal(spd.mSecretPassageInRoomPositionList[spot].transform.position, inRoom.transform.position);
		Assert.True(inRoom.GetComponent<PhotonView>().isSceneView);
		Moves(SceneKit.PathOf(inRoom.transform), targets[2].transform.position);
		Moves("Map/Passage(BackToJail)", spd.mSecretPassageComeBackRoomPositionList[spot].transform.position);
		me.position = Vector3.zero;
		// ToOutside places the player at one of the outside positions, without fixing which one.
		Program.Execute("touch Map/Passage(ToOutside)");
		Assert.Contains(spd.mOutSidePositionList, p => p.transform.position == me.position);

		// A robber touching a cop control does not move.
		Moves("Map/CopControl(CopToShip)", Vector3.zero);
		// A cop is sent to each enum value's room in declaration order, so that order must match
		// targets 3 to 7.
		Role(PunTeams.Team.cop);
		int k = 3;
		foreach (CopControllerRoom r in System.Enum.GetValues(typeof(CopControllerRoom)))
			Moves("Map/CopControl(" + r + ")", targets[k++].transform.position);

		me.position = Vector3.zero;
		// The spring sets a forward speed of 25 and an upward speed of 38 to 40.
		Program.Execute("touch Map/Spring");
		var motor = me.GetComponent<CharacterMotorCS>();
		Assert.Equal(25f, motor.velocity.z);
		Assert.InRange(motor.velocity.y, 38f, 40f);
		// At 2 s the player is high and far forward; by 4.1 s it has landed at y 0.
		Program.Execute("wait 2");
		Assert.True(me.position.y > 30 && me.position.z > 50);
		Program.Execute("wait 2.1");
		Assert.Equal(0f, me.position.y);
		// Another client's character is not launched.
		Host.TriggerEnter(bob.gameObject, GameObject.Find("Map/Spring"));
		Assert.Equal(Vector3.zero, bob.GetComponent<CharacterMotorCS>().velocity);
		Assert.DoesNotContain("[Error]", TestKit.Printed);
	}

	// The weapons that hit the wire and doors are not in the first commit, and no script calls the
	// ladder, sail and rudder set-ups (nor reaches them by message): the test does.
	[Fact]
	public void BreakablesBreakForAllAndSailAndRudderEndTheMatch()
	{
		Room(PunTeams.Team.robber);
		var net = JBNetworkGlobalInfo.mInstance;
		var spd = SecretPassageDirector.mInstance;
		Seat("Bob", PunTeams.Team.cop);
		net.isPlaying = true;
		// The attacks take effect within 3.1 s, setting the flags and moving the doors to fixed
		// local positions.
		spd.AttackWireMess();
		spd.AttackPlaneDoor();
		spd.AttackCopOfficeDoor();
		Program.Execute("wait 3.1");
		Assert.Equal((true, true, true), (net.wireBroken, net.planeDoorOpen, net.copOfficeDoorOpen));
		Assert.Equal((false, false), (spd.mWireMessAllRight.activeSelf, spd.mPlaneBodyTop.activeSelf));
		Assert.Equal((-56f, -18.5f), (spd.mPlaneDoor.transform.localPosition.z, spd.mCopOfficeDoor.transform.localPosition.x));

		// Both ladders and the sail swap their colliders for set-up models, but the match goes on
		// until the rudder is set as well.
		JBRPC.mInstance.SetLadderStatus(true);
		JBRPC.mInstance.SetLadderStatus2(true);
		JBRPC.mInstance.SetSailsStatus(true);
		Program.Execute("wait 0.1");
		Assert.Equal((false, true, false, true), (spd.mLadderCollider.activeSelf, spd.mLadderSetUp.activeSelf, spd.mLadderCollider2.activeSelf, spd.mLadderSetUp2.activeSelf));
		Assert.Equal((false, true, false), (spd.mSailCollider.activeSelf, spd.mSailSetUp.activeSelf, spd.mRubberSetUp.activeSelf));
		Assert.False(UIGameManager.mInstance.generalTipNode.activeSelf);
		// The rudder completes the ship, which ends the match with a robber win.
		JBRPC.mInstance.SetRudderStatus(true);
		Program.Execute("wait 0.1");
		Assert.Equal((false, true), (spd.mRubberCollider.activeSelf, spd.mRubberSetUp.activeSelf));
		Assert.Equal("Someone Escape Success By Ship! Robbers win.", UIGameManager.mInstance.generalTipText.text);
		Assert.False(net.isPlaying);

		// Another client's copy reads every field the master streams, each in its own place.
		var fields = System.Array.ConvertAll(("remainTime pastTime dayOrNightPastTime isNight isPlaying taskIndex canVote npcStatus npcStatus2 sewerOpen wireBroken planeDoorOpen " +
			"copOfficeDoorOpen ladderisSetup ladderisSetup2 sailisSetup rudderisSetup spyHasExposed mSecretPassageComeBackRoomPositionIndex mNetworkAINum").Split(' '), typeof(JBNetworkGlobalInfo).GetField);
		// Bool fields alternate by index parity and the others get i + 1, so every field holds a
		// distinct value.
		for (int i = 0; i < fields.Length; i++) fields[i].SetValue(net, fields[i].FieldType == typeof(bool) ? i % 2 == 0 : (object)(i + 1));
		// A fresh component stands for another client's copy.
		var other = new GameObject("Other").AddComponent<JBNetworkGlobalInfo>();
		// Sync makes the master's copy write and the fresh copy read, so any field read into the
		// wrong place fails the comparison.
		Sync(net, other);
		Assert.Equal(fields.Select(f => f.GetValue(net)), fields.Select(f => f.GetValue(other)));
		Assert.DoesNotContain("[Error]", TestKit.Printed);
	}

	/// <summary>
	/// Stands in for a boss: it records the args of the last OnBossBeDamaged it received.
	/// </summary>
	class Boss : MonoBehaviour
	{
		public BossDamageArgs hit;
		void OnBossBeDamaged(BossDamageArgs args) => hit = args;
	}

	[Fact]
	public void RpcsPostDamageReachTheBossAndTheKillerAndSetTheHandles()
	{
		var me = Room(PunTeams.Team.cop);
		var bob = Seat("Bob", PunTeams.Team.robber);
		JBDamageEventArgs hit = null;
		// The observer records the args of any BeDamaged event on the local character.
		me.gameObject.AddComponent<NotificationObserver>().AddEventHandler("BeDamaged", (s, e) => hit = (JBDamageEventArgs)e);
		// Damage aimed at Bob's view does not reach the local observer; aimed at the local view,
		// it arrives with every field intact.
		JBRPC.mInstance.DamageToPlayer(new JBDamageEventArgs { name = "Bob", id = 7, team = PunTeams.Team.robber, damage = 12, weapon = "Bat" }, bob.photonView);
		Assert.Null(hit);
		JBRPC.mInstance.DamageToPlayer(new JBDamageEventArgs { name = "Bob", id = 7, team = PunTeams.Team.robber, damage = 12, weapon = "Bat" }, me.photonView);
		Assert.Equal(("Bob", 7, PunTeams.Team.robber, 12, "Bat"), (hit.name, hit.id, hit.team, hit.damage, hit.weapon));

		var boss = new GameObject("Boss").AddComponent<Boss>();
		// The boss is found by view id: 900 matches, and 901 matches nothing, so the recorded hit
		// stays at 900 and 30.
		boss.gameObject.AddComponent<PhotonView>().viewID = 900;
		JBRPC.mInstance.DamageToBoss(new BossDamageArgs { viewID = 900, damage = 30 });
		JBRPC.mInstance.DamageToBoss(new BossDamageArgs { viewID = 901, damage = 5 });
		Assert.Equal((900, 30), (boss.hit.viewID, boss.hit.damage));

		// The kill message is shown only when the given view is the local player's.
		JBRPC.mInstance.HadKillARobber(bob.photonView);
		Assert.DoesNotContain("You killed a robber!", UIMessageManager.mInstance.systemMsgText.text);
		JBRPC.mInstance.HadKillARobber(me.photonView);
		Assert.EndsWith("You killed a robber!", UIMessageManager.mInstance.systemMsgText.text);

		// Status "active^open", a character per handle: an inner door marks its handle open; an outer
		// one stores its active flag as not open.
		var local = JBLocalGlobalInfo.mInstance;
		var net = JBNetworkGlobalInfo.mInstance;
		// 27 zeros pad each half of the status string to 29 characters, one per handle.
		string zeros = new string('0', 27);
		// Door 1 (inner, open) sets index 1 after the caret. Door 0 (outer, closed, handle
		// inactive) sets index 0 before it, giving "10…^01…".
		JBRPC.mInstance.SetDoorStatus(new DoorItemInfo { index = 1, isHandleIn = true, isOpen = true, handleActive = true, isDown = true });
		JBRPC.mInstance.SetDoorStatus(new DoorItemInfo { index = 0, isHandleIn = false, isOpen = false, handleActive = false });
		Assert.Equal("10" + zeros + "^01" + zeros, net.handleStausStr);
		HandleItemManager inner = local.handleInItemList[1].GetComponent<HandleItemManager>(), outer = local.handleOutItemList[0].GetComponent<HandleItemManager>();
		// The open inner handle shows the handle, hides the door and tilts the handle 90° on x;
		// the outer one shows only the door.
		Assert.Equal((true, false, 90f), (inner.handleObj.activeSelf, inner.doorObj.activeSelf, inner.handleObj.transform.localEulerAngles.x));
		Assert.Equal((false, true), (outer.handleObj.activeSelf, outer.doorObj.activeSelf));
		// A late joiner gets the status and its inner handles follow it.
		JBRPC.mInstance.SyncHandleStatus("01" + zeros + "^10" + zeros, PhotonNetwork.player);
		// After the swapped status arrives, inner handle 0 hides both parts at 90° and inner
		// handle 1 shows both at 0°.
		inner = local.handleInItemList[0].GetComponent<HandleItemManager>();
		Assert.Equal((false, false, 90f), (inner.handleObj.activeSelf, inner.doorObj.activeSelf, inner.handleObj.transform.localEulerAngles.x));
		inner = local.handleInItemList[1].GetComponent<HandleItemManager>();
		Assert.Equal((true, true, 0f), (inner.handleObj.activeSelf, inner.doorObj.activeSelf, inner.handleObj.transform.localEulerAngles.x));
		Assert.DoesNotContain("[Error]", TestKit.Printed);
	}

	[Fact]
	public void LadderLatchesClimbsWithTheKnobAndLetsGo()
	{
		var me = Room(PunTeams.Team.robber);
		var climber = me.GetComponent<LadderPlayer>();
		var motor = me.GetComponent<CharacterMotorCS>();
		var knob = me.GetComponent<MobileFPSInputController>().joystick.transform;
		// Touching the ladder latches the player onto it and turns fall damage off.
		Program.Execute("touch Map/Ladder_1");
		Assert.Equal((true, false), (climber.latchedToLadder, motor.CalFallDamage));
		// With the knob pushed up 50, the player climbs to about y 5 in one second.
		knob.localPosition = new Vector3(0, 50, 0);
		Program.Execute("wait 1");
		Assert.Equal(5f, me.transform.position.y, 1);
		// Pushing the knob right and down moves the player down to y 3 and sideways to x 0.5.
		knob.localPosition = new Vector3(50, -20, 0);
		Program.Execute("wait 1");
		Assert.Equal((3f, 0.5f), ((float)System.Math.Round(me.transform.position.y, 1), (float)System.Math.Round(me.transform.position.x, 1)));
		// Holding Jump for 0.1 s unlatches the player, who then stays at y 3 with fall damage
		// still off.
		Input.buttons.Add("Jump");
		Program.Execute("wait 0.1");
		Input.buttons.Clear();
		Program.Execute("wait 1");
		Assert.Equal((false, false, 3f), (climber.latchedToLadder, motor.CalFallDamage, (float)System.Math.Round(me.transform.position.y, 1)));
		// Leaving the ladder's trigger turns fall damage back on and restarts the fall timer at
		// the current time.
		Program.Execute("leave Map/Ladder_1");
		Assert.True(motor.CalFallDamage);
		Assert.InRange(motor.lastFallTime, Time.time - 0.1f, Time.time);
		Assert.DoesNotContain("[Error]", TestKit.Printed);
	}
}
