// Stands in for the engine's Transform and RectTransform (not rebuilt): hierarchy, local/world position,
// rotation and scale. Every object's transform is a RectTransform (plain holders), so UI code finds one.
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
	internal Transform m_Parent;
	internal List<Transform> children = new List<Transform>();
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;
	public Vector3 localScale = Vector3.one;

	public Transform parent { get => m_Parent; set => SetParent(value); }
	public void SetParent(Transform p) => SetParent(p, true);
	public void SetParent(Transform p, bool worldPositionStays)
	{
		Vector3 pos = position, scale = lossyScale;
		Quaternion rot = rotation;
		m_Parent?.children.Remove(this);
		m_Parent = p;
		p?.children.Add(this);
		if (worldPositionStays)
		{
			position = pos;
			rotation = rot;
			localScale = p == null ? scale : Vector3.Scale(scale, Inverse(p.lossyScale));
		}
		Host.Sync(gameObject);
	}

	public int childCount => children.Count;
	public Transform GetChild(int index) => children[index];
	public Transform Find(string path)
	{
		var t = this;
		foreach (var n in path.Split('/')) if ((t = t.children.Find(c => c.name == n)) == null) return null;
		return t;
	}

	public Vector3 position
	{
		get => m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition);
		set => localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
	}
	public Quaternion rotation
	{
		get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
		set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
	}
	public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
	public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
	/// <summary>
	/// Scales multiply axis by axis and ignore rotation. Unity derives lossyScale from the world
	/// matrix, so for a child turned 90° about z under a parent scaled (2,1,1), Unity gives (1,2,1)
	/// where this stub gives (2,1,1).
	/// </summary>
	public Vector3 lossyScale => m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);
	public Vector3 forward => rotation * Vector3.forward;

	public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
	public Vector3 TransformPoint(Vector3 p)
	{
		var v = localPosition + localRotation * Vector3.Scale(localScale, p);
		return m_Parent == null ? v : m_Parent.TransformPoint(v);
	}
	public Vector3 InverseTransformPoint(Vector3 p)
	{
		var v = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
		return Vector3.Scale(Quaternion.Inverse(localRotation) * (v - localPosition), Inverse(localScale));
	}
	static Vector3 Inverse(Vector3 s) => new Vector3(Inv(s.x), Inv(s.y), Inv(s.z));
	static float Inv(float f) => f == 0f ? 0f : 1f / f;
}

public class RectTransform : Transform
{
	public Vector2 sizeDelta, offsetMin, offsetMax;
}
