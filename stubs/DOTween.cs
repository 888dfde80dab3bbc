// Stand-in for DOTween (DG.Tweening): the transform tweens, sequences and loops the game calls,
// advanced once a frame by the host's player loop (UnityEngine.Host.onFrame, Time.deltaTime).
// A tween stops when its target is destroyed. Tweeners ease OutQuad (DOTween's default), sequences
// run linear; a looping sequence restarts.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// Only Restart and Incremental exist here, while DOTween also offers Yoyo.
	/// </summary>
	public enum LoopType { Restart, Incremental }

	public enum RotateMode { Fast }

	public abstract class Tween
	{
		static List<Tween> active = new List<Tween>();

		internal float duration;
		internal bool started;
		float elapsed;
		int loops = 1, loop;
		protected LoopType loopType;
		Action onComplete;

		protected Tween()
		{
			active.Add(this);
			Host.onFrame -= Update;
			Host.onFrame += Update;
		}

		public Tween SetLoops(int loops, LoopType loopType)
		{
			this.loops = loops;
			this.loopType = loopType;
			return this;
		}

		public Tween OnComplete(Action action)
		{
			onComplete = action;
			return this;
		}

		static void Update()
		{
			foreach (Tween t in active.ToArray())
			{
				if (!t.Alive() || t.Step(Time.deltaTime))
					active.Remove(t);
			}
		}

		internal static void Detach(Tween t)
		{
			active.Remove(t);
		}

		bool Step(float dt)
		{
			elapsed += dt;
			while (elapsed >= duration)
			{
				if (loops >= 0 && loop + 1 >= loops)
				{
					Goto(loop, 1f);
					if (onComplete != null)
						onComplete();
					return true;
				}
				Goto(loop, 1f);
				elapsed -= duration;
				loop++;
				Restart();
			}
			Goto(loop, elapsed / duration);
			return false;
		}

		internal void Goto(int loop, float p)
		{
			if (!started)
			{
				started = true;
				Begin();
			}
			Apply(loop, p);
		}

		protected virtual void Begin() { }
		protected virtual void Restart() { }
		internal abstract bool Alive();
		protected abstract void Apply(int loop, float p);
	}

	public class Tweener : Tween
	{
		Transform target;
		Func<Vector3> get;
		Action<Vector3> set;
		Vector3 end, from, delta;
		bool angles;

		internal Tweener(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool angles)
		{
			this.target = target;
			this.get = get;
			this.set = set;
			this.end = end;
			this.duration = duration;
			this.angles = angles;
		}

		protected override void Begin()
		{
			from = get();
			delta = end - from;
			if (angles)
				delta = new Vector3(Turn(delta.x), Turn(delta.y), Turn(delta.z));
		}

		static float Turn(float d)
		{
			return d - 360f * (float)Math.Round(d / 360f);
		}

		internal override bool Alive()
		{
			return target != null;
		}

		protected override void Apply(int loop, float p)
		{
			float k = 1f - (1f - p) * (1f - p);
			if (loopType == LoopType.Incremental)
				k += loop;
			set(from + delta * k);
		}
	}

	public class Sequence : Tween
	{
		List<Tween> children = new List<Tween>();
		List<Tween> done = new List<Tween>();

		public Sequence Append(Tween t)
		{
			Detach(t);
			children.Add(t);
			duration += t.duration;
			return this;
		}

		internal override bool Alive()
		{
			return children.TrueForAll(c => c.Alive());
		}

		protected override void Restart()
		{
			for (int i = children.Count - 1; i >= 0; i--)
			{
				if (children[i].started)
					children[i].Goto(0, 0f);
			}
			done.Clear();
		}

		protected override void Apply(int loop, float p)
		{
			float t = p * duration, offset = 0f;
			foreach (Tween c in children)
			{
				if (t < offset)
					break;
				if (!done.Contains(c))
				{
					if (t - offset >= c.duration)
					{
						c.Goto(0, 1f);
						done.Add(c);
					}
					else
					{
						c.Goto(0, (t - offset) / c.duration);
					}
				}
				offset += c.duration;
			}
		}
	}

	public static class DOTween
	{
		public static Sequence Sequence()
		{
			return new Sequence();
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform t, Vector3 end, float duration)
		{
			return new Tweener(t, () => t.position, v => t.position = v, end, duration, false);
		}

		/// <summary>
		/// The mode argument is ignored here, and every rotation takes the shortest turn on each
		/// axis.
		/// </summary>
		public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
		{
			return new Tweener(t, () => t.eulerAngles, v => t.eulerAngles = v, end, duration, true);
		}

		public static Tweener DOScale(this Transform t, float end, float duration)
		{
			return new Tweener(t, () => t.localScale, v => t.localScale = v, Vector3.one * end, duration, false);
		}

		/// <summary>
		/// snapping is ignored here, whereas in DOTween it rounds the moved value to whole numbers.
		/// </summary>
		public static Tweener DOLocalMoveX(this Transform t, float end, float duration, bool snapping = false)
		{
			return LocalMove(t, Vector3.right, end, duration);
		}

		public static Tweener DOLocalMoveY(this Transform t, float end, float duration, bool snapping = false)
		{
			return LocalMove(t, Vector3.up, end, duration);
		}

		public static Tweener DOLocalMoveZ(this Transform t, float end, float duration, bool snapping = false)
		{
			return LocalMove(t, Vector3.forward, end, duration);
		}

		static Tweener LocalMove(Transform t, Vector3 axis, float end, float duration)
		{
			return new Tweener(t, () => t.localPosition, v => t.localPosition += Vector3.Scale(axis, v - t.localPosition), axis * end, duration, false);
		}
	}
}
