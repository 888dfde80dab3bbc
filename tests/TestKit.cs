using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Puts the engine, the game-server stand-in and the preference store back to a new player's state,
// and records what the game prints (logs, sounds, URLs, scene loads).
public static class TestKit
{
	public static StringWriter output = new StringWriter();

	public static void Fresh()
	{
		Console.SetOut(output = new StringWriter());
		Host.Reset();
		PhotonServer.Reset();
		ObscuredPrefs.filePath = Path.Combine(Path.GetTempPath(), "game-tests-prefs.json");
		ObscuredPrefs.DeleteAll();
		Environment.SetEnvironmentVariable("VERSION_SERVER_IP", "127.0.0.1");
		Environment.SetEnvironmentVariable("VERSION_SERVER_PORT", "9");
	}

	public static string Printed { get { return output.ToString(); } }
}
