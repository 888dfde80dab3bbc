// Stands in for the engine's UnityEngine.Object (the engine is not rebuilt): identity, a destroyed
// object equal to null, Instantiate (hierarchy copy with references remapped), Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine;

public class Object
{
	static int nextId;
	internal int id = ++nextId;
	internal int state; // 0 alive, 1 being destroyed, 2 destroyed
	string m_Name = "";

	public virtual string name { get => m_Name; set => m_Name = value; }
	public override string ToString() => name + " (" + GetType().FullName + ")";

	static bool Alive(Object o) => !ReferenceEquals(o, null) && o.state < 2;
	public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (ReferenceEquals(a, null) || ReferenceEquals(b, null)) && !Alive(a) && !Alive(b);
	public static bool operator !=(Object a, Object b) => !(a == b);
	public static implicit operator bool(Object o) => Alive(o);
	/// <summary>
	/// Plain reference equality here, whereas Unity's Equals also treats a destroyed object as
	/// equal to null, as == does.
	/// </summary>
	public override bool Equals(object o) => base.Equals(o);
	public override int GetHashCode() => base.GetHashCode();

	public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
	public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);

	public static void Destroy(Object obj, float t = 0f) { if (!ReferenceEquals(obj, null)) Host.doomed.Add((obj, Host.time + t)); }
	public static void DestroyObject(Object obj, float t = 0f) => Destroy(obj, t);
	public static void DestroyImmediate(Object obj) => Host.Kill(obj);
	public static void DontDestroyOnLoad(Object obj)
	{
		var t = (obj as GameObject)?.transform ?? (obj as Component)?.transform;
		while (t.parent != null) t = t.parent;
		t.gameObject.keep = true;
	}

	public static T[] FindObjectsOfType<T>() where T : Object
	{
		var l = new List<T>();
		// Only entries of active objects' component lists are tested against T, whereas Unity's
		// FindObjectsOfType<GameObject> also returns the GameObjects themselves.
		foreach (var g in Host.live)
			if (g.activeInHierarchy)
				foreach (var c in g.components) if (c is T t) l.Add(t);
		return l.ToArray();
	}
	public static T FindObjectOfType<T>() where T : Object { var a = FindObjectsOfType<T>(); return a.Length > 0 ? a[0] : null; }

	#region cloning
	internal Object Copy() { var o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }

	static Object Clone(Object original, Vector3? position, Quaternion? rotation)
	{
		// A Component original fails this cast, whereas Unity would clone its GameObject and
		// return the matching component of the copy.
		var root = (GameObject)original;
		var map = new Dictionary<Object, Object>();
		var copy = CopyTree(root, null, map);
		copy.name = root.name + "(Clone)";
		foreach (var o in map.Values) if (o is Component c) Remap(c, map);
		if (position != null) copy.transform.position = position.Value;
		if (rotation != null) copy.transform.rotation = rotation.Value;
		Host.Sync(copy);
		return copy;
	}

	static GameObject CopyTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
	{
		var n = new GameObject(g.name) { tag = g.tag, layer = g.layer, active = g.active };
		map[g] = n;
		n.components.Clear();
		foreach (var c in g.components)
		{
			var k = (Component)c.Copy();
			k.go = n; k.awoken = k.on = false; k.state = 0;
			if (k is MonoBehaviour m) m.started = false;
			n.components.Add(k);
			map[c] = k;
		}
		var t = n.transform;
		t.children = new List<Transform>();
		t.m_Parent = parent;
		parent?.children.Add(t);
		foreach (var ch in g.transform.children) CopyTree(ch.gameObject, t, map);
		return n;
	}

	// Reference fields of the copied components (also inside lists, arrays and UnityEvent persistent
	// listeners) that point into the original hierarchy are pointed at the copy's counterparts.
	static void Remap(Component c, Dictionary<Object, Object> map)
	{
		for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				var v = f.GetValue(c);
				var n = Map(v, map);
				if (!ReferenceEquals(v, n)) f.SetValue(c, n);
			}
	}

	static object Map(object v, Dictionary<Object, Object> map)
	{
		switch (v)
		{
			case Object o: return map.TryGetValue(o, out var m) ? m : o;
			case UnityEventBase e: return e.Copy(x => Map(x, map));
			case Array a:
				var b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(Map(b.GetValue(i), map), i);
				return b;
			case IList l when v.GetType().IsGenericType:
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var x in l) n.Add(Map(x, map));
				return n;
			default: return v;
		}
	}
	#endregion
}
