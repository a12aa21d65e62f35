// Stand-in for the DOTween plug-in: a small tween engine. Tweens and sequences are kept in a list
// and advanced each frame by a hidden behaviour; a tween takes its start value when it first runs.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
	public enum Ease { Linear, OutQuad, OutCubic }

	public abstract class Tween
	{
		internal float delay, waited;
		internal int loops = 1, done;
		internal bool relative, killed, owned;
		internal Ease ease = Ease.OutQuad;
		internal Action onComplete;
		// Frame times summed as floats fall a hair short; this much short counts as reached.
		internal const float Eps = 1e-4f;

		// Advances by dt; returns the time left over once finished, or -1 while running.
		internal float Tick(float dt)
		{
			if (waited < delay)
			{
				waited += dt;
				if (waited < delay - Eps) return -1;
				dt = Math.Max(0, waited - delay);
				waited = delay;
			}
			float left = Run(dt);
			if (left < 0) return -1;
			if (loops < 0 || ++done < loops) { Rewind(); return -1; }
			if (!owned) Kill();
			onComplete?.Invoke();
			return left;
		}

		// Replays from the start, delay included (a looping sequence does this to its items).
		internal void Reset() { waited = 0; done = 0; Rewind(); }

		internal void Complete()
		{
			if (!Alive) return;
			Finish();
			onComplete?.Invoke();
		}

		internal abstract float Run(float dt);
		internal abstract void Rewind();
		internal abstract void Finish();
		internal abstract bool Alive { get; }

		public void Kill(bool complete = false)
		{
			if (killed) return;
			killed = true;
			DOTween.tweens.Remove(this);
			if (complete) Complete();
		}
	}

	// One value (a Vector3; single floats use x) taken by get and written by set; no get is a pause.
	public sealed class Tweener : Tween
	{
		internal Object target;
		internal Func<Vector3> get;
		internal Action<Vector3> set;
		internal Vector3 end, from, to;
		internal float duration, elapsed, vibrato, elasticity;
		internal bool started, rotate, punch, snap;

		internal Tweener() { }

		internal override bool Alive { get { return ReferenceEquals(target, null) || target; } }

		void Begin()
		{
			started = true;
			if (get == null) return;
			from = get();
			to = relative ? from + end : end;
			if (rotate && !relative) to = new Vector3(Short(from.x, end.x), Short(from.y, end.y), Short(from.z, end.z));
		}

		static float Short(float a, float b) { return a + Mathf.Repeat(b - a + 180, 360) - 180; }

		internal override float Run(float dt)
		{
			if (!started) Begin();
			elapsed += dt;
			bool end = elapsed >= duration - Eps;
			set?.Invoke(Value(end ? 1 : elapsed / duration));
			return end ? Math.Max(0, elapsed - duration) : -1;
		}

		internal override void Rewind() { elapsed = 0; }

		internal override void Finish()
		{
			if (!started) Begin();
			set?.Invoke(Value(1));
		}

		Vector3 Value(float t)
		{
			if (punch)
			{
				if (t >= 1) return from;
				float s = (float)Math.Sin(Math.PI * vibrato * t);
				Vector3 v = from + end * ((1 - t) * (s < 0 ? s * elasticity : s));
				return snap ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
			}
			if (t >= 1) return rotate && !relative ? end : to;
			float e = ease == Ease.Linear ? t : 1 - (float)Math.Pow(1 - t, ease == Ease.OutCubic ? 3 : 2);
			return from + (to - from) * e;
		}
	}

	// Items play one after another; a pause is a tween with no value, a callback a zero-length one.
	public sealed class Sequence : Tween
	{
		readonly List<Tween> items = new List<Tween>();
		int index;

		internal Sequence() { }

		public Sequence Append(Tween t)
		{
			DOTween.tweens.Remove(t);
			t.owned = true;
			items.Add(t);
			return this;
		}

		public Sequence AppendInterval(float interval) { return Append(new Tweener { duration = interval }); }
		public Sequence AppendCallback(Action callback) { return Append(new Tweener { onComplete = callback }); }

		internal override bool Alive { get { return items.TrueForAll(t => t.Alive); } }

		internal override float Run(float dt)
		{
			for (; index < items.Count; index++)
			{
				dt = items[index].Tick(dt);
				if (dt < 0) return -1;
			}
			return dt;
		}

		internal override void Rewind()
		{
			index = 0;
			foreach (Tween t in items) t.Reset();
		}

		internal override void Finish()
		{
			for (; index < items.Count; index++) items[index].Complete();
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenTicker ticker;

		public static Sequence Sequence() { return Add(new Sequence()); }

		public static void Init() { EnsureTicker(); }

		// Kills every tween and sequence without callbacks; returns how many there were.
		public static int KillAll()
		{
			int n = tweens.Count;
			foreach (Tween t in tweens) t.killed = true;
			tweens.Clear();
			return n;
		}

		// A destroyed ticker means the player restarted: tweens of the old run are dropped.
		static void EnsureTicker()
		{
			if (ticker) return;
			KillAll();
			GameObject go = new GameObject("[DOTween]");
			ticker = (DOTweenTicker)go.AddComponent(typeof(DOTweenTicker));
			Object.DontDestroyOnLoad(go);
		}

		internal static T Add<T>(T t) where T : Tween
		{
			EnsureTicker();
			tweens.Add(t);
			return t;
		}

		internal static void Tick(float dt)
		{
			foreach (Tween t in tweens.ToArray())
				if (t.killed) continue;
				else if (!t.Alive) t.Kill();
				else t.Tick(dt);
		}
	}

	class DOTweenTicker : MonoBehaviour
	{
		void Update() { DOTween.Tick(Time.deltaTime); }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
		public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		static Tweener To(Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
		{
			return DOTween.Add(new Tweener { target = target, get = get, set = set, end = end, duration = duration });
		}

		static Tweener To(Object target, Func<float> get, Action<float> set, float end, float duration)
		{
			return To(target, () => new Vector3(get(), 0, 0), v => set(v.x), new Vector3(end, 0, 0), duration);
		}

		public static Tweener DOMoveX(this Transform t, float end, float duration)
		{
			return To(t, () => t.position.x, v => { Vector3 p = t.position; p.x = v; t.position = p; }, end, duration);
		}

		public static Tweener DOMoveY(this Transform t, float end, float duration)
		{
			return To(t, () => t.position.y, v => { Vector3 p = t.position; p.y = v; t.position = p; }, end, duration);
		}

		public static Tweener DOMoveZ(this Transform t, float end, float duration)
		{
			return To(t, () => t.position.z, v => { Vector3 p = t.position; p.z = v; t.position = p; }, end, duration);
		}

		public static Tweener DOLocalMoveY(this Transform t, float end, float duration)
		{
			return To(t, () => t.localPosition.y, v => t.localPosition.y = v, end, duration);
		}

		public static Tweener DORotate(this Transform t, Vector3 end, float duration)
		{
			Tweener w = To(t, () => t.eulerAngles, v => t.eulerAngles = v, end, duration);
			w.rotate = true;
			return w;
		}

		public static Tweener DOScale(this Transform t, Vector3 end, float duration)
		{
			return To(t, () => t.localScale, v => t.localScale = v, end, duration);
		}

		// Swings vibrato half-times around the start, the backward swings scaled by elasticity, and ends at the start.
		public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
		{
			return Punch(To(t, () => t.localPosition, v => t.localPosition = v, punch, duration), vibrato, elasticity, snapping);
		}

		public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			return Punch(To(t, () => t.localScale, v => t.localScale = v, punch, duration), vibrato, elasticity, false);
		}

		static Tweener Punch(Tweener w, int vibrato, float elasticity, bool snapping)
		{
			w.punch = true;
			w.vibrato = vibrato;
			w.elasticity = elasticity;
			w.snap = snapping;
			return w;
		}

		public static Tweener DOFade(this UnityEngine.UI.Image image, float end, float duration)
		{
			return To(image, () => image.color.a, a => image.color.a = a, end, duration);
		}

		public static Tweener DOFade(this SpriteRenderer sprite, float end, float duration)
		{
			return To(sprite, () => sprite.color.a, a => sprite.color.a = a, end, duration);
		}

		public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float duration)
		{
			return To(t, () => t.anchoredPosition, v => t.anchoredPosition = v, end, duration);
		}

		// Kills the tweens on this transform (not those inside a sequence); complete first applies their end.
		public static int DOKill(this Transform target, bool complete = false)
		{
			int n = 0;
			foreach (Tween t in DOTween.tweens.ToArray())
				if (!t.killed && t is Tweener w && ReferenceEquals(w.target, target)) { t.Kill(complete); n++; }
			return n;
		}
	}
}
