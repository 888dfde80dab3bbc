// Stands in for the engine's UnityEngine.Events (not rebuilt): UnityEvent with runtime listeners and
// the scene's persistent listeners (target object + method name, called by reflection).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events;

public delegate void UnityAction();
public delegate void UnityAction<T0>(T0 arg0);

public abstract class UnityEventBase
{
	class Call { public Object target; public string method; public object argument; public bool hasArgument; }
	List<Call> persistent = new List<Call>();
	internal List<Delegate> calls = new List<Delegate>();

	public void AddPersistentListener(Object target, string methodName) => persistent.Add(new Call { target = target, method = methodName });
	public void AddPersistentListener(Object target, string methodName, object argument) => persistent.Add(new Call { target = target, method = methodName, argument = argument, hasArgument = true });
	public void RemoveAllListeners() => calls.Clear();

	protected void InvokePersistent(object arg)
	{
		foreach (var c in persistent.ToArray())
		{
			if (!c.target) continue;
			// The method is found by name alone, the first with at most one parameter, where Unity
			// binds a persistent call by its stored signature.
			var m = Host.Method(c.target.GetType(), c.method);
			if (m == null) { Debug.LogError("Missing method " + c.method + " on " + c.target); continue; }
			m.Invoke(c.target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { c.hasArgument ? c.argument : arg }, null);
		}
	}

	// A copy for Object.Instantiate: persistent targets mapped into the copy, no runtime listeners.
	internal UnityEventBase Copy(Func<object, object> map)
	{
		var e = (UnityEventBase)MemberwiseClone();
		e.calls = new List<Delegate>();
		e.persistent = persistent.ConvertAll(c => new Call { target = (Object)map(c.target), method = c.method, argument = map(c.argument), hasArgument = c.hasArgument });
		return e;
	}
}

public class UnityEvent : UnityEventBase
{
	public void AddListener(UnityAction call) => calls.Add(call);
	public void Invoke()
	{
		InvokePersistent(null);
		foreach (UnityAction a in calls.ToArray()) a();
	}
}

public class UnityEvent<T0> : UnityEventBase
{
	public void AddListener(UnityAction<T0> call) => calls.Add(call);
	public void Invoke(T0 arg0)
	{
		InvokePersistent(arg0);
		foreach (UnityAction<T0> a in calls.ToArray()) a(arg0);
	}
}
