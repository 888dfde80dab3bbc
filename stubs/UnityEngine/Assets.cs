// Stands in for the engine's assets and Resources (not rebuilt): Sprite, Material, AudioClip, TextAsset;
// Resources.Load reads the Resources folder shipped with the game.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

public class Sprite : Object { }

public class AudioClip : Object { }

public class Material : Object
{
	public Color color = Color.white;
	public Vector2 mainTextureOffset;
}

public class TextAsset : Object
{
	public TextAsset(string text) { this.text = text; }
	public string text { get; }
}

public static class Resources
{
	static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

	public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
	public static Object Load(string path, Type type)
	{
		string key = type.Name + ":" + path, f = Path.Combine(AppContext.BaseDirectory, "Resources", path);
		if (cache.TryGetValue(key, out var o)) return o;
		// Only Sprite, from a .png, and TextAsset are found here; AudioClip or Material loads
		// always give null, where Unity loads them.
		if (type.IsAssignableFrom(typeof(Sprite)) && File.Exists(f + ".png")) o = new Sprite();
		else if (type.IsAssignableFrom(typeof(TextAsset)))
			foreach (var ext in new[] { ".xml", ".txt", ".bytes" })
				if (File.Exists(f + ext)) { o = new TextAsset(File.ReadAllText(f + ext)); break; }
		if (o != null) { o.name = Path.GetFileName(path); cache[key] = o; }
		return o;
	}
	internal static void Reset() => cache.Clear();
}
