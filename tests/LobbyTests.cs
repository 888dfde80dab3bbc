/*
 * Drives the example host through the loading and lobby scenes using scripted clicks, typing and
 * simulated time, then checks the UI, the saved user settings and the fake Photon server. The
 * helpers restart the lobby scene and optionally run it past the server's connect delay. They also
 * turn room rows and the dialog into plain strings that the asserts can compare. Each test starts
 * from TestKit.Fresh. Within one test, the saved settings and the server's rooms outlive every
 * Lobby() restart, which is how later steps see earlier changes. Most tests end by checking that
 * no "[Error]" line was printed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Loading screens and the room lobby, played through the example host's scenes.
public class LobbyTests
{
	/// <summary>
	/// These are path prefixes for the objects that Program.Execute commands address; the button
	/// set lives under the room list canvas.
	/// </summary>
	const string List = "Canvas(RoomList)/", Set = List + "mGoButtonSet/", Create = "Canvas(CreateRoom)/";

	/// <summary>
	/// The lobby singleton is read only after the scene has started, so it belongs to the scene
	/// just loaded; with connect false the lobby is left waiting for the server.
	/// </summary>
	static UINewLobbyDirector Lobby(bool connect = true)
	{
		Scenes.Register();
		Program.Start(Scenes.Lobby);
		// The extra 0.1 s makes sure the connect delay has fully elapsed before the test reads the
		// lobby.
		if (connect) Host.Run(PhotonServer.connectDelay + 0.1f);
		return UINewLobbyDirector.mInstance;
	}

	static UIRoomInfoPrefab[] Rows(UINewLobbyDirector lobby) => lobby.mRoomScrollview.GetComponentsInChildren<UIRoomInfoPrefab>();

	/// <summary>
	/// Each row renders as creator, name and player count, with " closed" appended when the
	/// joinable marker is hidden, e.g. "Ann JAIL 1/5 closed".
	/// </summary>
	static string Row(UIRoomInfoPrefab r) => r.mGoCreator.text + " " + r.mGoRoomName.text + " " + r.mGoPlayerNumInfo.text + (r.mGoRoomJoinable.gameObject.activeSelf ? "" : " closed");

	/// <summary>
	/// Returns an empty string when the dialog canvas is inactive, so tests can assert that no
	/// dialog is shown by comparing with "".
	/// </summary>
	static string Dialog(UINewLobbyDirector lobby) => lobby.mGoDialogCanvas.activeSelf ? lobby.mGoDialogCanvas.GetComponentInChildren<Text>().text : "";

	/// <summary>
	/// The frame after the toggle press lets the lobby react to the selection before the test reads
	/// it.
	/// </summary>
	static void Press(UIRoomInfoPrefab row)
	{
		row.GetComponent<Toggle>().Press();
		Host.Frame();
	}

	[Fact]
	public void LoadingScreensShowATipAndBackgroundThenLoadTheSavedScene()
	{
		TestKit.Fresh();
		Scenes.Register();
		// seen[0] collects what the loading scene showed and seen[1] what the lobby's loading
		// dialog showed, over 30 fresh draws.
		var seen = new[] { new SortedSet<string>(), new SortedSet<string>() };
		for (int i = 0; i < 30; i++)
		{
			Host.LoadScene(Scenes.Loading);
			Host.Frame();
			var d = GameObject.Find("Canvas(Loading)").GetComponent<UILoadingDirector>();
			seen[0].UnionWith(new[] { d.tipText.text, d.bgImage.sprite.name });
			var lobby = Lobby(false);
			lobby.ShowLoadingDialog();
			Host.Frame();
			var n = lobby.mGoLoadingCanvas.GetComponent<UINewLobbyLoadingDirector>();
			seen[1].UnionWith(new[] { n.tipText.text, n.bgImage.sprite.name });
		}
		// Sorted sets ignore order and duplicates, so the check is only that every tip and all
		// four backgrounds appeared at least once.
		var all = new SortedSet<string>(JBXmlReader.mInstance.ReadTipList()) { "LoadingSceneBg_1", "LoadingSceneBg_2", "LoadingSceneBg_3", "LoadingSceneBg_4" };
		Assert.Equal(all, seen[0]);
		Assert.Equal(all, seen[1]);

		// Home goes through the Loading scene while the saved target scene is Home.
		Program.Execute("click " + List + "Button(Home)");
		Assert.Equal((Scenes.Loading, Scenes.Home), (Host.loadedLevelName, UserdataController.GetSceneNameToGo()));
		// At 1.8 s the Loading scene is still shown; by 2.1 s it has switched, so the hand-off
		// falls between these two times.
		Host.Run(1.8f);
		Assert.Equal(Scenes.Loading, Host.loadedLevelName);
		Assert.DoesNotContain("[Error]", TestKit.Printed);
		Host.Run(0.3f);
		Assert.Equal(Scenes.Home, Host.loadedLevelName);
	}

	[Fact]
	public void LobbyStartsFromTheSavedSettings()
	{
		TestKit.Fresh();
		// This reads the UI effects volume and the lobby music volume, in that order.
		float[] Volumes() => new[] { GameObject.Find("UIAudioManager").GetComponent<AudioSource>().volume, GameObject.Find("LobbySoundDirector/lobbySound").GetComponent<AudioSource>().volume };
		// With effects off and music at its default, the expected volumes are 0 and 0.2.
		UserdataController.SetSoundFx(false);
		var lobby = Lobby(false);
		// Defaults: region US shown in red, a 30-minute play time and 10 players.
		Assert.Equal(("US", new Color(1f, 0f, 0f), "30", "10"), (lobby.mGoServerRegion.text, lobby.mGoServerRegion.color, lobby.mGoPlayTime.text, lobby.mMaxPlayersToCreate.text));
		// The default room name is "Room" followed by four or five digits with no leading zero.
		Assert.Matches("^Room[1-9][0-9]{3,4}$", lobby.mRoomNameToCreate.GetComponent<InputField>().text);
		Assert.Equal(new[] { 0f, 0.2f }, Volumes());

		UserdataController.SetDefaultServer((int)JBServerRegion.JP);
		UserdataController.SetDefaultRoomName("BANK");
		// The time is saved in seconds, so 2700 is shown as "45" minutes.
		UserdataController.SetDefaultRoomTime(2700);
		UserdataController.SetRoomPlayerNum(7);
		UserdataController.SetSoundFx(true);
		UserdataController.SetMusic(false);
		// A restarted lobby reads every saved setting again, including the new region colour.
		lobby = Lobby(false);
		Assert.Equal(("JP", new Color(1f, 20 / 255f, 147 / 255f), "BANK", "45", "7"), (lobby.mGoServerRegion.text, lobby.mGoServerRegion.color, lobby.mRoomNameToCreate.GetComponent<InputField>().text, lobby.mGoPlayTime.text, lobby.mMaxPlayersToCreate.text));
		Assert.Equal(new[] { 1f, 0f }, Volumes());
		Assert.DoesNotContain("[Error]", TestKit.Printed);
	}

	[Fact]
	public void LobbyWaitsForTheServerWithCyclingDots()
	{
		TestKit.Fresh();
		// A 5 s connect delay keeps the lobby in its waiting state, with the button set hidden,
		// for the whole loop.
		PhotonServer.connectDelay = 5f;
		var lobby = Lobby(false);
		var texts = new List<string>();
		for (int i = 0; i < 4; i++)
		{
			Assert.Equal((true, false), (lobby.mGoWaiting.activeSelf, lobby.mGoButtonSet.activeSelf));
			// Each 1.1 s step moves the dots from one up to three and then back to none.
			Host.Run(1.1f);
			texts.Add(lobby.mGoWaiting.GetComponent<Text>().text);
		}
		Assert.Equal(new[] { "please waiting.", "please waiting..", "please waiting...", "please waiting" }, texts);
		// Four steps of 1.1 s plus 0.7 s make 5.1 s, just past the 5 s delay, so the waiting text
		// gives way to the buttons.
		Host.Run(0.7f);
		Assert.Equal((false, true), (lobby.mGoWaiting.activeSelf, lobby.mGoButtonSet.activeSelf));
	}

	[Fact]
	public void RoomListRefreshesFiltersAndPages()
	{
		TestKit.Fresh();
		var lobby = Lobby();
		// Layout pairs the grid's offsetMin with the content size, so it can be compared before
		// and after paging or filtering.
		RectTransform grid = lobby.mGoRoomGrid.GetComponent<RectTransform>(), content = lobby.mRoomScrollview.GetComponent<RectTransform>();
		(Vector2, Vector2) Layout() => (grid.offsetMin, content.sizeDelta);
		var empty = content.sizeDelta;
		PhotonServer.AddRoom("BANK", 2, 5, true, "Guest");
		PhotonServer.AddRoom("JAIL", 1, 5, false, "Ann");
		// After 1.5 s the list is still empty and by 2 s it is filled, so the refresh falls
		// between the two.
		Host.Run(1.5f);
		Assert.Empty(Rows(lobby));
		Host.Run(0.5f);
		// Rows keep the order in which the rooms were added.
		Assert.Equal(new[] { "Guest BANK 2/5", "Ann JAIL 1/5 closed" }, Rows(lobby).Select(Row));
		// 148 more rooms make 150 in all, which overflows a 100-row page.
		for (int i = 0; i < 148; i++) PhotonServer.AddRoom("ROOM" + i, 1, 10, true, "Bob");
		Host.Run(3f);
		(int, string, string) Page() => (Rows(lobby).Length, Row(Rows(lobby)[0]), lobby.mGoRoomPageInfo.text);
		Assert.Equal((100, "Guest BANK 2/5", "1/2"), Page());
		var full = Layout();
		Program.Execute("click " + Set + "Button(NextPage)");
		// Page two holds rooms 101 to 150; with BANK and JAIL first, the 101st room is ROOM98.
		Assert.Equal((50, "Bob ROOM98 1/10", "2/2"), Page());
		Program.Execute("click " + Set + "Button(NextPage)");
		// NextPage on the last page leaves it unchanged.
		Assert.Equal((50, "Bob ROOM98 1/10", "2/2"), Page());
		// LastPage steps back one page, and the layout returns to what it was for a full page.
		Program.Execute("click " + Set + "Button(LastPage)");
		Assert.Equal((100, "Guest BANK 2/5", "1/2"), Page());
		Assert.Equal(full, Layout());

		// The lowercase "a" finds BANK, so matching ignores letter case.
		Program.Execute("type " + Set + "InputField(Search) a");
		Program.Execute("click " + Set + "Button(Search)");
		Assert.Equal(new[] { "Guest BANK 2/5", "Ann JAIL 1/5 closed" }, Rows(lobby).Select(Row));
		Assert.Equal("1/1", lobby.mGoRoomPageInfo.text);
		Program.Execute("type " + Set + "InputField(Search) zzz");
		Program.Execute("click " + Set + "Button(Search)");
		Assert.Empty(Rows(lobby));
		// With no match the grid offset becomes (1, 418) and the content shrinks back to its empty
		// size.
		Assert.Equal((new Vector2(1, 418), empty), Layout());
		// The filter is typed without pressing Search, so it is applied by the next periodic
		// refresh. ROOM1, ROOM10 to ROOM19 and ROOM100 to ROOM147 give 1 + 10 + 48 = 59 rows.
		Program.Execute("type " + Set + "InputField(Search) room1");
		Host.Run(3f);
		Assert.Equal((59, "Bob ROOM1 1/10", "1/1"), Page());
		Assert.DoesNotContain("[Error]", TestKit.Printed);
	}

	[Fact]
	public void CreateRoomKeepsLimitsSavesAndEntersTheRoom()
	{
		TestKit.Fresh();
		// The saved username becomes the room's creator property.
		UserdataController.SetUsername("Alice");
		var lobby = Lobby();
		Program.Execute("click " + Set + "Button(CreateRoom)");
		Program.Execute("type " + Create + "mRoomNameToCreate shitty heist");
		string Clicks(string button, int times)
		{
			for (int i = 0; i < times; i++) Program.Execute("click " + Create + "Button(" + button + ")");
			return lobby.mMaxPlayersToCreate.text + " " + lobby.mGoPlayTime.text;
		}
		// Players are clamped to 5 to 10: six clicks down from 10 stop at 5, six up stop at 10,
		// and three down give 7.
		Assert.Equal("5 30", Clicks("SubPlayer", 6));
		Assert.Equal("10 30", Clicks("AddPlayer", 6));
		Assert.Equal("7 30", Clicks("SubPlayer", 3));
		Assert.Equal("7 30", Clicks("SubTime", 1));
		// Time moves in 5-minute steps within 30 to 60. SubTime at 30 has no effect; seven AddTime
		// clicks would reach 65 but stop at 60.
		Assert.Equal("7 60", Clicks("AddTime", 7));
		Assert.Equal("7 55", Clicks("SubTime", 1));
		Program.Execute("click " + Create + "Button(Create)");
		var room = PhotonNetwork.room;
		// The typed name comes back uppercased with its first letters masked. The creator is the
		// only player and the master client.
		Assert.Equal(("***TY HEIST", 7, "Alice", 1, true), (room.name, room.maxPlayers, (string)room.customProperties["creator"], room.playerCount, PhotonNetwork.isMasterClient));
		// 55 minutes is saved as 3300 seconds, together with the player count, before the Loading
		// scene is shown.
		Assert.Equal((3300, 7, Scenes.Loading), (UserdataController.GetDefaultRoomTime(), UserdataController.GetRoomPlayerNum(), Host.loadedLevelName));
		Assert.DoesNotContain("[Error]", TestKit.Printed);
		// The Loading scene hands over to the Room scene within 2.2 s.
		Host.Run(2.2f);
		Assert.Equal(Scenes.Room, Host.loadedLevelName);
	}

	[Fact]
	public void JoinsAnswerClosedAndFullRoomsAndTimeOut()
	{
		TestKit.Fresh();
		var lobby = Lobby();
		// VAULT is full (3/3) and JAIL is closed, so JoinRandom has no room it can enter.
		PhotonServer.AddRoom("VAULT", 3, 3, true, "Guest");
		PhotonServer.AddRoom("JAIL", 1, 5, false, "Guest");
		Program.Execute("click " + Set + "Button(JoinRandom)");
		// At 19.8 s the loading canvas is still up and the client still connected; by 20.1 s both
		// are gone, which bounds the join timeout.
		Host.Run(19.8f);
		Assert.Equal((true, true), (lobby.mGoLoadingCanvas.activeSelf, PhotonNetwork.connected));
		Host.Run(0.3f);
		Assert.Equal((false, false), (lobby.mGoLoadingCanvas.activeSelf, PhotonNetwork.connected));

		// Restarting the lobby reconnects. The rooms are still on the server, so the list reads
		// VAULT, JAIL, BANK in that order.
		lobby = Lobby();
		PhotonServer.AddRoom("BANK", 2, 5, true, "Guest");
		Host.Run(2f);
		var rows = Rows(lobby);
		// The first press only selects a row; a second press on the same row tries to join it. The
		// JoinRoom button with that row selected gives the same answer.
		foreach (var (i, answer) in new[] { (0, "Room is full!"), (1, "Room is not joinable!") })
		{
			Press(rows[i]);
			Assert.Equal("", Dialog(lobby));
			Press(rows[i]);
			Assert.Equal(answer, Dialog(lobby));
			Program.Execute("click Canvas(Dialog)/Button(OK)");
			Program.Execute("click " + Set + "Button(JoinRoom)");
			Assert.Equal(answer, Dialog(lobby));
			Program.Execute("click Canvas(Dialog)/Button(OK)");
		}
		// BANK is joinable, but the first press still only selects it.
		Press(rows[2]);
		Assert.Equal("", Dialog(lobby));
		Assert.Null(PhotonNetwork.room);
		Press(rows[2]);
		Assert.Equal(("BANK", Scenes.Loading), (PhotonNetwork.room.name, Host.loadedLevelName));

		// After leaving, both JoinRoom and JoinRandom with BANK selected enter BANK; it is the
		// only joinable room.
		foreach (var join in new[] { "JoinRoom", "JoinRandom" })
		{
			PhotonNetwork.LeaveRoom();
			lobby = Lobby();
			Host.Run(2f);
			Press(Rows(lobby)[2]);
			Program.Execute("click " + Set + "Button(" + join + ")");
			Assert.Equal(("BANK", Scenes.Loading), (PhotonNetwork.room.name, Host.loadedLevelName));
		}
		Assert.DoesNotContain("[Error]", TestKit.Printed);
	}

	[Fact]
	public void RegionButtonsCycleSaveRecolourAndReconnect()
	{
		TestKit.Fresh();
		var lobby = Lobby();
		var colors = new Dictionary<string, Color> { ["ASIA"] = ToolClass.ColorWithRgb(238, 173, 14), ["AU"] = ToolClass.ColorWithRgb(0, 205, 0), ["EU"] = ToolClass.ColorWithRgb(30, 144, 225), ["JP"] = ToolClass.ColorWithRgb(255, 20, 147), ["US"] = ToolClass.ColorWithRgb(255, 0, 0) };
		var seen = new List<string>();
		// Regions cycle in the order ASIA 0, AU 1, EU 2, JP 3, US 4 and wrap at both ends.
		// Starting from US, "Last" gives JP and two "Next" clicks give US and then ASIA.
		foreach (var b in new[] { "Last", "Next", "Next", "Last", "Next", "Next", "Next", "Next" })
		{
			Program.Execute("click " + Set + "Button(" + b + "Region)");
			var text = lobby.mGoServerRegion.text;
			Assert.Equal((colors[text], ConnectionState.Connecting), (lobby.mGoServerRegion.color, PhotonNetwork.connectionState));
			seen.Add(text + (int)UserdataController.GetDefaultServer());
			// Each click saves the region and starts reconnecting; 1.1 s lets that settle before
			// the next click.
			Host.Run(1.1f);
		}
		Assert.Equal(new[] { "JP3", "US4", "ASIA0", "US4", "ASIA0", "AU1", "EU2", "JP3" }, seen);
		// With DEFAULT saved, NextRegion lands on ASIA.
		UserdataController.SetDefaultServer((int)JBServerRegion.DEFAULT);
		Program.Execute("click " + Set + "Button(NextRegion)");
		Assert.Equal("ASIA", lobby.mGoServerRegion.text);
		Assert.DoesNotContain("[Error]", TestKit.Printed);
	}

	[Fact]
	public void SignalBarFollowsThePing()
	{
		TestKit.Fresh();
		var lobby = Lobby(false);
		(float, bool, bool) Signal() => (lobby.mGoSinalImg.fillAmount, lobby.mGoSinalImg.gameObject.activeSelf, lobby.mGoUnSinalImg.gameObject.activeSelf);
		Assert.Equal((0f, false, true), Signal());
		// The signal bar is read only after the lobby has connected.
		Host.Run(1.1f);
		// Each pair gives a ping on both sides of a band edge: below 100 gives 1, below 200 gives
		// 0.8, below 300 gives 0.5, below 500 gives 0.4, and 500 gives 0.2.
		foreach (var (ping, fill) in new[] { (99, 1f), (100, 0.8f), (199, 0.8f), (200, 0.5f), (299, 0.5f), (300, 0.4f), (499, 0.4f), (500, 0.2f) })
		{
			PhotonServer.ping = ping;
			Host.Frame();
			Assert.Equal((fill, true, false), Signal());
		}
		// Changing region drops the connection, so the bar returns to its empty no-signal state.
		Program.Execute("click " + Set + "Button(NextRegion)");
		Assert.Equal((0f, false, true), Signal());
	}
}
