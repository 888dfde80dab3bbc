// Small helpers the scene builders share: named objects, the scene's persistent UI wiring, prefab
// templates, and Fill, which gives a component's unassigned fields fresh child objects as a scene
// file would hold them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class SceneKit
{
	static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

	public static GameObject Go(string name, GameObject parent = null, bool active = true)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		g.SetActive(active);
		return g;
	}

	public static T Add<T>(string name, GameObject parent = null) where T : Component => Go(name, parent).AddComponent<T>();

	// A prefab template kept out of the scene; built once and rebuilt after a Host.Reset.
	public static GameObject Prefab(string name, Action<GameObject> build)
	{
		if (prefabs.TryGetValue(name, out var p) && p) return p;
		p = Host.Prefab(name);
		build(p);
		return prefabs[name] = p;
	}

	// Unassigned public fields of c get a child named after the field: GameObject, Transform, any
	// engine (UnityEngine*, ObveVo) component, AudioClip. Lists and arrays are left to the builder.
	public static T Fill<T>(T c, GameObject parent = null) where T : Component
	{
		foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			Make(c, f, parent ?? c.gameObject);
		return c;
	}

	// Fills the named fields as children of the object held by field `node` (made first if unset).
	public static void Nest(Component c, string node, params string[] fields)
	{
		var v = Make(c, FieldOf(c, node), c.gameObject);
		Nest(c, v as GameObject ?? ((Component)v).gameObject, fields);
	}

	// Fills the named fields as children of parent.
	public static void Nest(Component c, GameObject parent, params string[] fields)
	{
		foreach (var f in fields) Make(c, FieldOf(c, f), parent);
	}

	static FieldInfo FieldOf(Component c, string name) => c.GetType().GetField(name) ?? throw new ArgumentException(c.GetType() + " has no field " + name);

	static object Make(Component c, FieldInfo f, GameObject parent)
	{
		var v = f.GetValue(c);
		if (v is Object o && o) return v;
		var t = f.FieldType;
		var ns = t.Namespace ?? "";
		if (t == typeof(AudioClip)) v = new AudioClip { name = f.Name };
		else if (t == typeof(GameObject)) v = Go(f.Name, parent);
		else if (t == typeof(Transform)) v = Go(f.Name, parent).transform;
		else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && (ns.StartsWith("UnityEngine") || ns == "ObveVo")) v = Go(f.Name, parent).AddComponent(t);
		else return v;
		f.SetValue(c, v);
		return v;
	}

	// Persistent listener as the scene holds it: a handler that takes the sender's type gets the
	// sender as fixed argument (Toggle, Button), others get the event's own argument or nothing.
	public static void On(UnityEngine.Events.UnityEventBase e, Component sender, Object target, string method, object arg = null)
	{
		MethodInfo m = null;
		for (var t = target.GetType(); t != null && m == null; t = t.BaseType)
			m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), x => x.Name == method && x.GetParameters().Length <= 1);
		if (m == null) throw new ArgumentException(target.GetType() + " has no handler " + method);
		var ps = m.GetParameters();
		arg ??= ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(sender) ? sender : null;
		if (arg != null) e.AddPersistentListener(target, method, arg);
		else e.AddPersistentListener(target, method);
	}

	public static Button Btn(GameObject parent, string name, Object target, string method, object arg = null)
	{
		var b = Add<Button>(name, parent);
		if (target != null) On(b.onClick, b, target, method, arg);
		return b;
	}

	public static Toggle Tgl(GameObject parent, string name, Object target, string method, ToggleGroup group = null, bool on = false)
	{
		var t = Add<Toggle>(name, parent);
		t.isOn = on;
		t.group = group;
		if (target != null) On(t.onValueChanged, t, target, method);
		return t;
	}

	public static InputField Edit(GameObject parent, string name, Object target, string method)
	{
		var f = Add<InputField>(name, parent);
		if (target != null) On(f.onValueChanged, f, target, method);
		return f;
	}

	public static Text Label(GameObject parent, string name, string text = "")
	{
		var t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	// Every scene holds the data reader with the shipped tables (the kept first copy wins).
	public static JBXmlReader Data()
	{
		var r = Add<JBXmlReader>("JBXmlReader");
		foreach (var f in typeof(JBXmlReader).GetFields())
			if (f.FieldType == typeof(TextAsset))
			{
				var n = f.Name.Substring("xmlData".Length);
				f.SetValue(r, Resources.Load<TextAsset>("Data/" + (n == "MysteryShopItem" ? "MysteryItem" : n)));
			}
		return r;
	}

	public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
}
