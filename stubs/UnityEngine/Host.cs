// Stands in for the engine's player loop and scene loading (not rebuilt): the host (example program or
// a test) registers scene builders and drives frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public static class Host
{
	public static float frameTime = 0.05f;
	public static event Action onFrame;
	public static string loadedLevelName;

	internal static double time;
	internal static string pendingLevel;
	internal static readonly List<GameObject> live = new List<GameObject>();
	internal static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
	static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
	static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
	static int building;

	#region host API
	public static void RegisterScene(string name, Action build) => scenes[name] = build;

	public static void LoadScene(string name)
	{
		Console.WriteLine("[Scene] " + name);
		foreach (var g in live.ToArray()) if (g.transform.parent == null && !g.keep && !g.prefab) Kill(g);
		loadedLevelName = name;
		building++;
		try
		{
			if (scenes.TryGetValue(name, out var build)) build();
			else Debug.LogError("Scene '" + name + "' is not registered");
		}
		finally { building--; }
		foreach (var g in live.ToArray()) if (g.transform.parent == null) Sync(g);
	}

	// A prefab: kept out of the scene (no messages, not found, survives loads) until instantiated.
	public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

	public static void Frame()
	{
		Time.frameCount++;
		time += frameTime;
		var objs = live.ToArray();
		foreach (var g in objs) foreach (var m in Behaviours(g)) if (!m.started) { m.started = true; Call(m, "Start"); }
		// FixedUpdate runs exactly once per Frame, before Update, where Unity runs it once for
		// each fixed step that fits in the frame; LateUpdate is never sent here.
		Each(objs, "FixedUpdate");
		Each(objs, "Update");
		Coroutine.Tick();
		if (onFrame != null)
			foreach (Action a in onFrame.GetInvocationList())
				try { a(); } catch (Exception e) { Debug.LogException(e); }
		var due = doomed.FindAll(d => d.at <= time + 1e-6);
		doomed.RemoveAll(d => d.at <= time + 1e-6);
		foreach (var d in due) Kill(d.obj);
		if (pendingLevel != null) { var n = pendingLevel; pendingLevel = null; LoadScene(n); }
	}

	public static void Run(float seconds)
	{
		for (int i = 0, n = (int)Math.Ceiling(seconds / frameTime - 1e-4); i < n; i++) Frame();
	}

	public static void TriggerEnter(GameObject a, GameObject b) { Trigger(a, b, "OnTriggerEnter"); Trigger(b, a, "OnTriggerEnter"); }
	public static void TriggerExit(GameObject a, GameObject b) { Trigger(a, b, "OnTriggerExit"); Trigger(b, a, "OnTriggerExit"); }
	static void Trigger(GameObject a, GameObject b, string message) => Send(a, message, b.GetComponent<Collider>() ?? b.AddComponent<BoxCollider>());

	public static void Reset()
	{
		foreach (var g in live.ToArray()) if (g.transform.parent == null) Kill(g);
		live.Clear();
		doomed.Clear();
		Coroutine.all.Clear();
		pendingLevel = loadedLevelName = null;
		time = 0;
		Time.frameCount = 0;
		Input.Reset();
		Resources.Reset();
		Random.InitState(0);
	}
	#endregion

	#region player loop
	static IEnumerable<MonoBehaviour> Behaviours(GameObject g)
	{
		if (g.state != 0 || !g.activeInHierarchy) yield break;
		foreach (var c in g.components.ToArray()) if (c is MonoBehaviour m && m.state == 0 && m.on) yield return m;
	}

	static void Each(GameObject[] objs, string message)
	{
		foreach (var g in objs) foreach (var m in Behaviours(g)) if (m.started) Call(m, message);
	}

	// Awake when first active, OnDisable when active-and-enabled ends, coroutines stop on deactivation.
	internal static void Sync(GameObject g)
	{
		if (building > 0 || g.state != 0) return;
		foreach (var c in g.components.ToArray()) Sync(c, g.activeInHierarchy);
		if (g.state == 0) foreach (var t in g.transform.children.ToArray()) Sync(t.gameObject);
	}
	internal static void Sync(Component c) { if (building == 0) Sync(c, c.go.activeInHierarchy); }
	static void Sync(Component c, bool act)
	{
		if (c.state != 0) return;
		if (act && !c.awoken)
		{
			c.awoken = true;
			Call(c, "Awake");
			if (c.state != 0) return;
			act = c.go.activeInHierarchy;
		}
		// OnEnable is never sent here, unlike Unity, which sends it after Awake and on each
		// re-enable; only OnDisable is called when a component turns off.
		bool on = act && (c is not Behaviour b || b.enabled);
		if (on != c.on) { c.on = on; if (!on) Call(c, "OnDisable"); }
		if (!act && c is MonoBehaviour m) m.StopAllCoroutines();
	}

	internal static void Kill(Object o)
	{
		if (ReferenceEquals(o, null) || o.state != 0) return;
		o.state = 1;
		if (o is GameObject g)
		{
			foreach (var c in g.components.ToArray()) Kill(c);
			foreach (var t in g.transform.children.ToArray()) Kill(t.gameObject);
			g.transform.m_Parent?.children.Remove(g.transform);
			live.Remove(g);
		}
		else if (o is Component c)
		{
			if (c is Transform && c.go.state == 0) { o.state = 0; return; }
			if (c.on) { c.on = false; Call(c, "OnDisable"); }
			if (c is MonoBehaviour m) m.StopAllCoroutines();
			if (c.awoken) Call(c, "OnDestroy");
			if (c is not Transform) c.go.components.Remove(c);
		}
		o.state = 2;
	}
	#endregion

	#region messages
	// The first method of that name with at most one parameter, public or not, on the type or a base.
	internal static MethodInfo Method(Type type, string name)
	{
		if (methods.TryGetValue((type, name), out var found)) return found;
		for (var t = type; t != null && found == null; t = t.BaseType)
			foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
		return methods[(type, name)] = found;
	}

	static void Call(Component c, string message) { var m = Method(c.GetType(), message); if (m != null) Invoke(c, m, null); }

	static void Invoke(Component c, MethodInfo m, object arg)
	{
		try
		{
			if (m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null) is IEnumerator e && c is MonoBehaviour mb)
				mb.StartCoroutine(e);
		}
		catch (Exception e) { Debug.LogException(e); }
	}

	internal static bool Send(GameObject g, string message, object arg)
	{
		bool found = false;
		if (!g.activeInHierarchy) return false;
		foreach (var c in g.components.ToArray())
		{
			var m = c is MonoBehaviour && c.state == 0 ? Method(c.GetType(), message) : null;
			if (m != null) { found = true; Invoke(c, m, arg); }
		}
		return found;
	}
	#endregion
}
