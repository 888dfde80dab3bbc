// Stands in for the engine's Application (not rebuilt): level loads go through Host, OpenURL prints.
using System;

namespace UnityEngine;

public static class Application
{
	public static void LoadLevel(string name) => Host.pendingLevel = name;
	public static void OpenURL(string url) => Console.WriteLine("[URL] " + url);
}

public class UnityException : Exception { }
