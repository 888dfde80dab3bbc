// Stands in for the engine's GameObject (not rebuilt): components, active state, tag, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public sealed class GameObject : Object
{
	internal List<Component> components = new List<Component>();
	internal bool active = true, keep, prefab;
	public string tag = "Untagged";
	public int layer;

	public GameObject(string name, params Type[] types)
	{
		this.name = name;
		// Every object gets a RectTransform here, where Unity gives a plain GameObject a
		// Transform.
		components.Add(new RectTransform { go = this });
		Host.live.Add(this);
		foreach (var t in types) AddComponent(t);
	}

	public Transform transform => (Transform)components[0];
	public GameObject gameObject => this;
	public bool activeSelf => active;
	public bool activeInHierarchy => active && state < 2 && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy);
	public void SetActive(bool value) { if (active == value) return; active = value; Host.Sync(this); }
	public bool CompareTag(string t) => tag == t;

	public Component AddComponent(Type type)
	{
		if (type == typeof(RectTransform)) return transform;
		var c = (Component)Activator.CreateInstance(type);
		c.go = this;
		components.Add(c);
		Host.Sync(c);
		return c;
	}
	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

	public Component GetComponent(Type type) => components.Find(c => type.IsInstanceOfType(c) && c.state < 2);
	public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
	public T[] GetComponents<T>() => Array.ConvertAll(components.FindAll(c => c is T && c.state < 2).ToArray(), c => (T)(object)c);
	public T GetComponentInChildren<T>(bool includeInactive = false) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
	public T[] GetComponentsInChildren<T>(bool includeInactive = false)
	{
		var l = new List<T>();
		Collect(l, includeInactive);
		return l.ToArray();
	}
	void Collect<T>(List<T> l, bool includeInactive)
	{
		if (!includeInactive && !activeInHierarchy) return;
		l.AddRange(GetComponents<T>());
		foreach (var t in transform.children) t.gameObject.Collect(l, includeInactive);
	}

	public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
	public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
	{
		if (!Host.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
			Debug.LogError("SendMessage " + methodName + " has no receiver!");
	}

	public static GameObject Find(string name)
	{
		var parts = name.TrimStart('/').Split('/');
		foreach (var g in Host.live)
			if (g.activeInHierarchy && Match(g.transform, parts, parts.Length - 1, name.StartsWith("/"))) return g;
		return null;
	}
	static bool Match(Transform t, string[] p, int i, bool rooted) =>
		t.name == p[i] && (i == 0 ? !rooted || t.parent == null : t.parent != null && Match(t.parent, p, i - 1, rooted));

	/// <summary>
	/// An undefined tag gives an empty array here, where Unity throws.
	/// </summary>
	public static GameObject[] FindGameObjectsWithTag(string tag) => Host.live.FindAll(g => g.activeInHierarchy && g.tag == tag).ToArray();
}
