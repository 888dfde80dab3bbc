// Stands in for the engine's coroutine scheduler and yield instructions (not rebuilt); WWW does a real
// HTTP GET.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine;

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction
{
	internal float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class Coroutine : YieldInstruction
{
	internal static readonly List<Coroutine> all = new List<Coroutine>();
	internal MonoBehaviour owner;
	internal string name;
	readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
	object wait;
	double until;
	int frame;
	bool done;

	internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
	{
		if (!owner.gameObject.activeInHierarchy)
		{
			Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
			return null;
		}
		var c = new Coroutine { owner = owner, name = name };
		c.stack.Push(routine);
		all.Add(c);
		c.Step();
		return c;
	}

	internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
	{
		foreach (var c in all.ToArray()) if (ReferenceEquals(c.owner, owner) && match(c)) c.End();
	}

	// Once a frame after the Updates: resumes every coroutine whose wait is over.
	internal static void Tick()
	{
		foreach (var c in all.ToArray())
			if (!c.done && c.frame != Time.frameCount && Ready(c)) c.Step();
	}

	static bool Ready(Coroutine c) => c.wait switch
	{
		WaitForSeconds _ => Host.time + 1e-6 >= c.until,
		WWW w => w.done,
		Coroutine o => o.done,
		_ => true
	};

	void Step()
	{
		frame = Time.frameCount;
		wait = null;
		try
		{
			while (!done && stack.Count > 0)
			{
				var top = stack.Peek();
				if (!top.MoveNext()) { stack.Pop(); continue; }
				if (top.Current is IEnumerator e) { stack.Push(e); continue; }
				wait = top.Current;
				// WaitForSeconds counts Host.time, which moves by frameTime per Frame whatever the
				// real time, so a 0.12 s wait at 0.05 per frame ends three frames later.
				if (wait is WaitForSeconds s) until = Host.time + s.seconds;
				return;
			}
		}
		catch (Exception e) { Debug.LogException(e); }
		End();
	}

	void End() { done = true; all.Remove(this); }
}

public class WWW
{
	static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
	internal volatile bool done;
	public string text = "";
	public string error;

	public WWW(string url) { Get(url); }

	async void Get(string url)
	{
		try
		{
			using var r = await http.GetAsync(url);
			text = await r.Content.ReadAsStringAsync();
			if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
		}
		catch (Exception e) { error = e.Message; }
		done = true;
	}
}
