// The example host, the start of the game: it does the engine's part and no more. It builds the
// scenes (Scenes), runs the player loop and turns each line of standard input into what a player
// does; the stand-ins print logs, URLs, sounds and scene loads as they happen.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
	public static void Main(string[] args)
	{
		// The version check asks a local address unless one is set.
		if (Environment.GetEnvironmentVariable("VERSION_SERVER_IP") == null) Environment.SetEnvironmentVariable("VERSION_SERVER_IP", "localhost");
		if (Environment.GetEnvironmentVariable("VERSION_SERVER_PORT") == null) Environment.SetEnvironmentVariable("VERSION_SERVER_PORT", "9");
		Scenes.Register();
		Start(args.Length > 0 ? args[0] : Scenes.Home);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "" || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			try { Execute(line); }
			catch (Exception e) { Console.WriteLine("[Exception] " + e); }
		}
	}

	// Loads that scene; the room is reached as a player does, by creating one in the lobby.
	public static void Start(string scene)
	{
		Host.LoadScene(scene == Scenes.Room ? Scenes.Lobby : scene);
		Host.Frame();
		if (scene != Scenes.Room) return;
		Host.Run(PhotonServer.connectDelay + 0.1f);
		Execute("click Canvas(RoomList)/mGoButtonSet/Button(CreateRoom)");
		Execute("click Canvas(CreateRoom)/Button(Create)");
		Host.Run(2.5f);
	}

	// click PATH | type PATH TEXT | touch PATH | leave PATH | wait SECONDS | show [PATH]
	// | room NAME PLAYERS MAX open|closed | seat NAME | unseat NAME | rate RATED|REMIND|DECLINED
	public static void Execute(string line)
	{
		var w = line.Trim().Split(' ', 2);
		var rest = w.Length > 1 ? w[1].Trim() : "";
		switch (w[0])
		{
			case "click": Click(rest); break;
			case "type":
				var p = rest.Split(' ', 2);
				Type(p[0], p.Length > 1 ? p[1] : "");
				break;
			case "touch":
			case "leave":
				var me = JBRoomLogic.mInstance ? JBRoomLogic.mInstance.localPlayer : null;
				var target = Find(rest);
				if (me == null) Say("no local player");
				else if (target != null && w[0] == "touch") Host.TriggerEnter(me, target);
				else if (target != null) Host.TriggerExit(me, target);
				break;
			case "wait": Host.Run(float.Parse(rest, CultureInfo.InvariantCulture)); return;
			case "show": Show(rest); return;
			case "room":
				var r = rest.Split(' ');
				PhotonServer.AddRoom(r[0], int.Parse(r[1]), int.Parse(r[2]), r[3] == "open", "Guest");
				break;
			case "seat":
				if (PhotonNetwork.room == null) { Say("not in a room"); break; }
				PhotonServer.onRpcToOther = PlaySeated;
				PhotonServer.InstantiateFor(PhotonServer.SeatPlayer(rest), JBRoomLogic.networkPlayerPrefabName, Vector3.zero, Quaternion.identity);
				break;
			case "unseat":
				var other = Array.Find(PhotonNetwork.otherPlayers, x => x.name == rest);
				if (other == null) Say("no player " + rest);
				else PhotonServer.RemovePlayer(other);
				break;
			case "rate":
				if (AndroidRateUsPopUp.current == null) Say("no rate dialog");
				else AndroidRateUsPopUp.current.Answer(Enum.Parse<AndroidDialogResult>(rest));
				break;
			default: Say("unknown command " + w[0]); return;
		}
		var level = Host.loadedLevelName;
		Host.Frame();
		// A scene loaded at the end of that frame gets its first frame too (Start).
		if (Host.loadedLevelName != level) Host.Frame();
	}

	// A seated client's part: its character takes the role the master sends it, and its stream
	// (what its OnPhotonSerializeView writes: those attributes) reaches our copy of that character.
	static void PlaySeated(PhotonPlayer player, string method, object[] args)
	{
		if (method != "OnAllocatePlayerRole") return;
		foreach (var c in Object.FindObjectsOfType<RENetworkCharacter>())
			if (c.photonView.ownerId == player.ID) PhotonServer.Stream(c.photonView, args);
	}

	static void Say(string s) => Console.WriteLine("[Host] " + s);

	static GameObject Find(string path)
	{
		var g = GameObject.Find(path);
		if (g == null) Say("no active object " + path);
		return g;
	}

	static void Click(string path)
	{
		var g = Find(path);
		if (g == null) return;
		if (g.GetComponent<Button>() is Button b && b) { if (!b.interactable) Say(path + " is not interactable"); b.Press(); }
		else if (g.GetComponent<Toggle>() is Toggle t && t) t.Press();
		else Say("nothing to click at " + path);
	}

	// Sets the field's text (its change handler runs) and its shown Text child, as typing does.
	static void Type(string path, string text)
	{
		var f = Find(path)?.GetComponent<InputField>();
		if (f == null) { Say("no input field at " + path); return; }
		f.text = text;
		if (f.transform.Find("Text")?.GetComponent<Text>() is Text t) t.text = f.text;
	}

	static void Show(string path)
	{
		var roots = path == "" ? Array.FindAll(Object.FindObjectsOfType<Transform>(), x => x.parent == null) : new[] { Find(path)?.transform };
		foreach (var root in roots)
			if (root != null)
				foreach (var t in root.GetComponentsInChildren<Transform>())
				{
					var f = t.GetComponent<InputField>();
					var x = t.GetComponent<Text>();
					if (f != null) Console.WriteLine("  " + SceneKit.PathOf(t) + ": [" + f.text + "]");
					else if (x != null && x.text != "" && t.parent?.GetComponent<InputField>() == null)
						Console.WriteLine("  " + SceneKit.PathOf(t) + ": " + x.text.Replace("\n", " | "));
				}
	}
}
