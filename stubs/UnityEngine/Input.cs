// Stands in for the engine's Input (not rebuilt): the host sets the axes and held buttons.
using System.Collections.Generic;

namespace UnityEngine;

public static class Input
{
	public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
	public static readonly HashSet<string> buttons = new HashSet<string>();
	public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
	public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
	internal static void Reset() { axes.Clear(); buttons.Clear(); }
}
