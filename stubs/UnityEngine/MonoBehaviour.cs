// Stands in for the engine's MonoBehaviour and script attributes (not rebuilt).
using System;
using System.Collections;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{
	internal bool started;

	public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine, null);
	public Coroutine StartCoroutine(string methodName, object value = null)
	{
		var m = Host.Method(GetType(), methodName);
		return Coroutine.Start(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
	}
	public void StopCoroutine(string methodName) => Coroutine.Stop(this, c => c.name == methodName);
	public void StopAllCoroutines() => Coroutine.Stop(this, c => true);
	public static void print(object message) => Debug.Log(message);
}

/// <summary>
/// The header text is dropped here, whereas Unity's HeaderAttribute keeps it in a header field.
/// </summary>
public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
