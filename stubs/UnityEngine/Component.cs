// Stands in for the engine's Component and Behaviour (not rebuilt).

namespace UnityEngine;

public class Component : Object
{
	internal GameObject go;
	internal bool awoken, on;

	public GameObject gameObject => go;
	public Transform transform => go.transform;
	public override string name { get => go.name; set => go.name = value; }
	public string tag { get => go.tag; set => go.tag = value; }
	public bool CompareTag(string t) => go.CompareTag(t);

	public T GetComponent<T>() => go.GetComponent<T>();
	public T[] GetComponents<T>() => go.GetComponents<T>();
	public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
}

public class Behaviour : Component
{
	bool m_Enabled = true;
	/// <summary>
	/// Setting false sends OnDisable through Host.Sync, but setting true sends nothing, where Unity
	/// sends OnEnable.
	/// </summary>
	public bool enabled { get => m_Enabled; set { if (m_Enabled == value) return; m_Enabled = value; Host.Sync(this); } }
	public bool isActiveAndEnabled => m_Enabled && go.activeInHierarchy;
}
