// Stand-in for the DOTween library, which no registry serves: a small working replacement with the
// tweens, eases and callbacks that the game names, driven by the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { OutQuad, InQuad, OutBack }

	public class Tween
	{
		readonly Transform target;
		readonly float duration;
		readonly Func<Vector3> getter;
		readonly Action<Vector3> setter;
		readonly Vector3 end;
		Vector3 start;
		float delay, elapsed;
		bool started;
		Ease ease;
		TweenCallback onStart, onPlay, onComplete;

		internal Tween(Transform target, float duration, Func<Vector3> getter = null, Action<Vector3> setter = null, Vector3 end = new Vector3())
		{
			this.target = target;
			this.duration = duration;
			this.getter = getter;
			this.setter = setter;
			this.end = end;
			DOTweenComponent.add(this);
		}

		public Tween SetDelay(float delay)
		{
			this.delay = delay;
			return this;
		}

		public Tween SetEase(Ease ease)
		{
			this.ease = ease;
			return this;
		}

		public Tween OnStart(TweenCallback callback)
		{
			onStart = callback;
			return this;
		}

		public Tween OnPlay(TweenCallback callback)
		{
			onPlay = callback;
			return this;
		}

		public Tween OnComplete(TweenCallback callback)
		{
			onComplete = callback;
			return this;
		}

		/// <summary>
		/// Moves the tween on by the frame's time; true once it is over. The start value is taken
		/// after the delay, and a tween whose target is destroyed is dropped.
		/// </summary>
		internal bool advance(float deltaTime)
		{
			if ((object)target != null && target == null)
			{
				return true;
			}
			elapsed += deltaTime;
			if (elapsed < delay)
			{
				return false;
			}
			if (!started)
			{
				started = true;
				start = getter == null ? end : getter();
				onStart?.Invoke();
				onPlay?.Invoke();
			}
			float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
			setter?.Invoke(Vector3.LerpUnclamped(start, end, evaluate(t)));
			if (t < 1)
			{
				return false;
			}
			onComplete?.Invoke();
			return true;
		}

		float evaluate(float t)
		{
			switch (ease)
			{
				case Ease.InQuad:
					return t * t;
				case Ease.OutBack:
					float s = 1.70158f, u = t - 1;
					return 1 + (s + 1) * u * u * u + s * u * u;
				default:
					return t * (2 - t);
			}
		}
	}

	/// <summary>
	/// Runs every tween once a frame, as DOTween's own component does.
	/// </summary>
	class DOTweenComponent : MonoBehaviour
	{
		static DOTweenComponent instance;
		readonly List<Tween> tweens = new List<Tween>();

		internal static void add(Tween tween)
		{
			if (instance == null)
			{
				instance = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
			}
			instance.tweens.Add(tween);
		}

		void Update()
		{
			foreach (Tween tween in tweens.ToList())
			{
				if (tween.advance(Time.deltaTime))
				{
					tweens.Remove(tween);
				}
			}
		}
	}

	public static class ShortcutExtensions
	{
		public static Tween DOScale(this Transform t, Vector3 end, float duration)
		{
			return new Tween(t, duration, () => t.localScale, v => t.localScale = v, end);
		}

		public static Tween DOMove(this Transform t, Vector3 end, float duration)
		{
			return new Tween(t, duration, () => t.position, v => t.position = v, end);
		}

		public static Tween DOMoveX(this Transform t, float end, float duration)
		{
			return new Tween(t, duration, () => t.position, v => t.position = new Vector3(v.x, t.position.y, t.position.z), new Vector3(end, 0));
		}

		public static Tween DOMoveY(this Transform t, float end, float duration)
		{
			return new Tween(t, duration, () => t.position, v => t.position = new Vector3(t.position.x, v.y, t.position.z), new Vector3(0, end));
		}

		public static Tween DORotate(this Transform t, Vector3 end, float duration)
		{
			// Unlike DOTween, whose DORotate by default takes the shortest way and turns less than
			// 360 degrees, this stub lerps each Euler angle straight from start to end, so 10 to
			// 350 degrees turns 340 degrees the long way.
			return new Tween(t, duration, () => t.eulerAngles, v => t.eulerAngles = v, end);
		}
	}

	public static class DOVirtual
	{
		public static Tween DelayedCall(float delay, TweenCallback callback)
		{
			return new Tween(null, delay).OnComplete(callback);
		}
	}
}
