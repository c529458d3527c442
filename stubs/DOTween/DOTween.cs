// Replacement for the DOTween tweening plug-in (no registry serves it): tweens and sequences that
// really animate their targets, updated once a frame by the engine stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InExpo, OutExpo, InOutExpo }
	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }
	public delegate void TweenCallback();

	public abstract class Tween
	{
		public object id;
		public object target;
		internal float delay, elapsed;
		internal int loops = 1;
		internal bool playing = true, autoKill = true, backwards, killed, isChild;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		bool completeFired;

		/// <summary>Length of one loop, without the delay.</summary>
		internal abstract float Duration { get; }
		/// <summary>Puts the target where it is at time t of one loop (0..Duration).</summary>
		internal abstract void Apply(float t, float prev);
		internal abstract void Reset();
		internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : delay + Duration * loops; } }
		internal bool TargetGone { get { return target is UnityEngine.Object o && o == null; } }

		/// <summary>Moves the tween to an absolute time (delay included).</summary>
		internal void GotoTime(float time)
		{
			float prev = elapsed;
			elapsed = Math.Max(0, Math.Min(time, FullDuration));
			float t = elapsed - delay;
			if (t < 0) { if (prev > delay) Apply(0, prev - delay); return; }
			float d = Duration;
			if (d <= 0) { Apply(0, 0); return; }
			int loop = (int)Math.Floor(t / d), prevLoop = prev < delay ? 0 : (int)Math.Floor((prev - delay) / d);
			bool done = loops >= 0 && loop >= loops;
			if (done) loop = loops - 1;
			float pt = Math.Max(0, prev - delay) - prevLoop * d;
			for (int l = prevLoop; l < loop; l++) { Apply(d, pt); Apply(0, d); pt = 0; }
			Apply(done ? d : t - loop * d, pt);
		}

		internal bool Step(float dt)
		{
			if (killed || TargetGone) return false;
			if (!playing) return true;
			GotoTime(elapsed + (backwards ? -dt : dt));
			bool finished = backwards ? elapsed <= 0 : elapsed >= FullDuration;
			if (finished && !backwards)
			{
				if (!completeFired) { completeFired = true; playing = false; onComplete?.Invoke(); }
				if (autoKill) killed = true;
			}
			else if (finished) playing = false;
			return !killed;
		}

		public void Play() { playing = true; if (killed) return; DOTween.Add(this); }
		public void Pause() { playing = false; }
		public void PlayForward() { backwards = false; Play(); }
		public void PlayBackwards() { backwards = true; Play(); }
		public void Restart() { Restart(true); }
		public void Restart(bool includeDelay) { Rewind(); completeFired = false; playing = true; backwards = false; if (!includeDelay) elapsed = delay; DOTween.Add(this); }
		public void Rewind() { Rewind(true); }
		/// <summary>
		/// includeDelay is ignored here, so every rewind goes back to time 0, before the delay;
		/// DOTween stops after the delay when it is false.
		/// </summary>
		public void Rewind(bool includeDelay) { GotoTime(0); elapsed = 0; playing = false; completeFired = false; }
		public void Goto(float to) { Goto(to, false); }
		public void Goto(float to, bool andPlay) { GotoTime(delay + to); playing = andPlay; if (andPlay) DOTween.Add(this); }
		public void Kill() { Kill(false); }
		public void Kill(bool complete) { if (complete) Complete(); killed = true; }
		public void Complete()
		{
			if (loops < 0) return;
			GotoTime(FullDuration);
			if (!completeFired) { completeFired = true; onComplete?.Invoke(); }
			if (autoKill) killed = true;
		}
	}

	public class Tweener : Tween
	{
		internal float duration;
		internal Action start;
		internal Action<float> apply;
		bool started;
		internal override float Duration { get { return duration; } }
		internal override void Reset() { started = false; }
		internal override void Apply(float t, float prev)
		{
			if (TargetGone) return;
			if (!started) { started = true; start?.Invoke(); }
			float p = duration <= 0 ? 1 : t / duration;
			apply(DOTween.Evaluate(ease, p));
		}
	}

	public class Sequence : Tween
	{
		class Item { public float at; public Tween tween; public TweenCallback callback; }
		readonly List<Item> items = new List<Item>();
		float length, lastStart;
		internal override float Duration { get { return length; } }
		internal override void Reset() { foreach (var i in items) i.tween?.Reset(); }

		Sequence Add(float at, Tween t)
		{
			t.isChild = true;
			DOTween.active.Remove(t);
			items.Add(new Item { at = at, tween = t });
			lastStart = at;
			length = Math.Max(length, at + t.FullDuration);
			return this;
		}
		public Sequence Append(Tween t) { return Add(length, t); }
		public Sequence Join(Tween t) { return Add(lastStart, t); }
		public Sequence Insert(float at, Tween t) { return Add(at, t); }
		public Sequence AppendInterval(float d) { length += d; return this; }
		public Sequence PrependInterval(float d) { foreach (var i in items) i.at += d; length += d; lastStart += d; return this; }
		public Sequence AppendCallback(TweenCallback cb) { return InsertCallback(length, cb); }
		public Sequence InsertCallback(float at, TweenCallback cb) { items.Add(new Item { at = at, callback = cb }); length = Math.Max(length, at); return this; }

		internal override void Apply(float t, float prev)
		{
			if (t >= prev)
			{
				foreach (var i in items)
				{
					if (i.callback != null) { if (i.at <= t && (i.at > prev || (prev == 0 && i.at == 0))) i.callback(); continue; }
					if (t >= i.at && !(i.tween.elapsed >= i.tween.FullDuration && prev >= i.at + i.tween.FullDuration)) i.tween.GotoTime(t - i.at);
				}
			}
			else
			{
				for (int k = items.Count - 1; k >= 0; k--)
				{
					var i = items[k];
					if (i.tween != null && prev > i.at) i.tween.GotoTime(Math.Max(0, t - i.at));
				}
			}
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> active = new List<Tween>();
		static bool hooked;

		public static void Init() { Hook(); }
		static void Hook()
		{
			if (hooked) return;
			hooked = true;
			Engine.onUpdate += () => Update(Time.deltaTime);
			Engine.onUnload += () => active.Clear();
		}
		internal static void Add(Tween t) { Hook(); if (!t.isChild && !active.Contains(t)) active.Add(t); }

		static void Update(float dt)
		{
			foreach (var t in active.ToArray())
			{
				bool keep;
				try { keep = t.Step(dt); }
				catch (Exception ex) { Engine.LogException(ex); keep = false; }
				if (!keep) active.Remove(t);
			}
		}

		public static Sequence Sequence() { var s = new Sequence(); Add(s); return s; }
		public static int Kill(object idOrTarget) { return Kill(idOrTarget, false); }
		public static int Kill(object idOrTarget, bool complete)
		{
			var hit = active.Where(t => Equals(t.id, idOrTarget) || Equals(t.target, idOrTarget)).ToArray();
			foreach (var t in hit) { t.Kill(complete); active.Remove(t); }
			return hit.Length;
		}
		public static int Complete(object idOrTarget)
		{
			var hit = active.Where(t => Equals(t.id, idOrTarget) || Equals(t.target, idOrTarget)).ToArray();
			foreach (var t in hit) t.Complete();
			return hit.Length;
		}
		public static int Play(object t) { if (t is Tween tw) { tw.Play(); return 1; } return 0; }
		/// <summary>
		/// Only playing tweens count here. DOTween's IsTweening by default counts any active tween,
		/// even a paused one.
		/// </summary>
		public static bool IsTweening(object target) { return active.Any(t => !t.killed && t.playing && (Equals(t.target, target) || Equals(t.id, target))); }

		internal static float Evaluate(Ease e, float p)
		{
			p = Math.Max(0, Math.Min(1, p));
			switch (e)
			{
				case Ease.Linear: return p;
				case Ease.InSine: return 1 - (float)Math.Cos(p * Math.PI / 2);
				case Ease.OutSine: return (float)Math.Sin(p * Math.PI / 2);
				case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * p) - 1);
				case Ease.InQuad: return p * p;
				case Ease.InOutQuad: return p < 0.5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p);
				case Ease.InExpo: return p == 0 ? 0 : (float)Math.Pow(2, 10 * (p - 1));
				case Ease.OutExpo: return p == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * p);
				case Ease.InOutExpo:
					if (p == 0 || p == 1) return p;
					return p < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * p - 10) : 1 - 0.5f * (float)Math.Pow(2, -20 * p + 10);
				default: return 1 - (1 - p) * (1 - p);
			}
		}

		internal static Tweener To(object target, float d, Action start, Action<float> apply)
		{
			var t = new Tweener { target = target, duration = d, start = start, apply = apply };
			Add(t);
			return t;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease e) where T : Tween { t.ease = e; return t; }
		public static T SetDelay<T>(this T t, float d) where T : Tween { t.delay = d; return t; }
		public static T SetLoops<T>(this T t, int n) where T : Tween { t.loops = n == 0 ? 1 : n; return t; }
		/// <summary>
		/// The loop type is dropped, so Yoyo and Incremental loops replay like Restart, unlike in
		/// DOTween.
		/// </summary>
		public static T SetLoops<T>(this T t, int n, LoopType type) where T : Tween { return t.SetLoops(n); }
		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
		public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween { t.autoKill = autoKill; return t; }
		public static T SetAutoKill<T>(this T t) where T : Tween { t.autoKill = true; return t; }
		public static T OnComplete<T>(this T t, TweenCallback cb) where T : Tween { t.onComplete = cb; return t; }
	}

	public static class ShortcutExtensions
	{
		static Tweener Vec(Transform tr, float d, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
		{
			Vector3 from = Vector3.zero, to = Vector3.zero;
			return DOTween.To(tr, d, () => { from = get(); to = end(from); }, p => set(Vector3.LerpUnclamped(from, to, p)));
		}
		/// <summary>
		/// snapping is ignored in every move shortcut here; in DOTween, true rounds the values to
		/// whole numbers.
		/// </summary>
		public static Tweener DOMove(this Transform t, Vector3 to, float d, bool snapping = false) { return Vec(t, d, () => t.position, v => t.position = v, f => to); }
		public static Tweener DOMoveX(this Transform t, float to, float d, bool snapping = false) { return Axis(t, d, 0, to, false); }
		public static Tweener DOMoveY(this Transform t, float to, float d, bool snapping = false) { return Axis(t, d, 1, to, false); }
		public static Tweener DOMoveZ(this Transform t, float to, float d, bool snapping = false) { return Axis(t, d, 2, to, false); }
		public static Tweener DOLocalMove(this Transform t, Vector3 to, float d, bool snapping = false) { return Vec(t, d, () => t.localPosition, v => t.localPosition = v, f => to); }
		public static Tweener DOLocalMoveX(this Transform t, float to, float d, bool snapping = false) { return Axis(t, d, 0, to, true); }
		public static Tweener DOLocalMoveY(this Transform t, float to, float d, bool snapping = false) { return Axis(t, d, 1, to, true); }
		public static Tweener DOLocalMoveZ(this Transform t, float to, float d, bool snapping = false) { return Axis(t, d, 2, to, true); }
		/// <summary>Changes only one axis of the position; the others follow whatever else moves them.</summary>
		static Tweener Axis(Transform t, float d, int axis, float to, bool local)
		{
			float from = 0;
			return DOTween.To(t, d, () => from = (local ? t.localPosition : t.position)[axis], p =>
			{
				var v = local ? t.localPosition : t.position;
				v[axis] = from + (to - from) * p;
				if (local) t.localPosition = v; else t.position = v;
			});
		}
		public static Tweener DOScale(this Transform t, Vector3 to, float d) { return Vec(t, d, () => t.localScale, v => t.localScale = v, f => to); }
		public static Tweener DOScale(this Transform t, float to, float d) { return t.DOScale(new Vector3(to, to, to), d); }
		public static Tweener DOScaleX(this Transform t, float to, float d)
		{
			float from = 0;
			return DOTween.To(t, d, () => from = t.localScale.x, p => { var s = t.localScale; s.x = from + (to - from) * p; t.localScale = s; });
		}

		public static Tweener DORotate(this Transform t, Vector3 to, float d, RotateMode mode = RotateMode.Fast) { return Rot(t, to, d, mode, false); }
		public static Tweener DOLocalRotate(this Transform t, Vector3 to, float d, RotateMode mode = RotateMode.Fast) { return Rot(t, to, d, mode, true); }
		static Tweener Rot(Transform t, Vector3 to, float d, RotateMode mode, bool local)
		{
			Quaternion qFrom = Quaternion.identity; Vector3 eFrom = Vector3.zero;
			Func<Quaternion> get = () => local ? t.localRotation : t.rotation;
			Action<Quaternion> set = q => { if (local) t.localRotation = q; else t.rotation = q; };
			return DOTween.To(t, d, () => { qFrom = get(); eFrom = qFrom.eulerAngles; }, p =>
			{
				switch (mode)
				{
					case RotateMode.Fast: set(Quaternion.Slerp(qFrom, Quaternion.Euler(to), p)); break;
					case RotateMode.FastBeyond360: set(Quaternion.Euler(Vector3.LerpUnclamped(eFrom, to, p))); break;
					case RotateMode.LocalAxisAdd: set(qFrom * Quaternion.Euler(to * p)); break;
					default: set(Quaternion.Euler(to * p) * qFrom); break;
				}
			});
		}

		public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 by, float d, bool snapping = false)
		{
			Vector3 last = Vector3.zero;
			return DOTween.To(t, d, () => last = Vector3.zero, p => { var v = by * p; t.localPosition += v - last; last = v; });
		}
		public static Tweener DOBlendableLocalRotateBy(this Transform t, Vector3 by, float d, RotateMode mode = RotateMode.Fast)
		{
			Vector3 last = Vector3.zero;
			return DOTween.To(t, d, () => last = Vector3.zero, p => { var v = by * p; t.localRotation = t.localRotation * Quaternion.Euler(v - last); last = v; });
		}
		public static Tweener DOBlendableRotateBy(this Transform t, Vector3 by, float d, RotateMode mode = RotateMode.Fast)
		{
			Vector3 last = Vector3.zero;
			return DOTween.To(t, d, () => last = Vector3.zero, p => { var v = by * p; t.rotation = Quaternion.Euler(v - last) * t.rotation; last = v; });
		}

		/// <summary>Swings around the start value and comes back to it.</summary>
		public static Tweener DOPunchScale(this Transform t, Vector3 punch, float d, int vibrato = 10, float elasticity = 1f)
		{
			Vector3 from = Vector3.zero;
			var tw = DOTween.To(t, d, () => from = t.localScale, p => t.localScale = from + punch * Punch(p, vibrato));
			tw.ease = Ease.Linear;
			return tw;
		}
		/// <summary>
		/// elasticity is ignored here and in DOPunchScale; in DOTween it sets how far the swing
		/// goes past the start in the opposite direction.
		/// </summary>
		public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float d, int vibrato = 10, float elasticity = 1f)
		{
			Quaternion from = Quaternion.identity;
			var tw = DOTween.To(t, d, () => from = t.localRotation, p => t.localRotation = from * Quaternion.Euler(punch * Punch(p, vibrato)));
			tw.ease = Ease.Linear;
			return tw;
		}
		static float Punch(float p, int vibrato) { return p >= 1 ? 0 : (1 - p) * (float)Math.Sin(p * Math.PI * (vibrato + 1)); }
		/// <summary>
		/// randomness is ignored here. Each frame the offset is a fresh random point in a sphere,
		/// and its size shrinks linearly to zero.
		/// </summary>
		public static Tweener DOShakePosition(this Transform t, float d, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false)
		{
			Vector3 from = Vector3.zero;
			var tw = DOTween.To(t, d, () => from = t.position, p => t.position = p >= 1 ? from : from + UnityEngine.Random.insideUnitSphere * strength * (1 - p));
			tw.ease = Ease.Linear;
			return tw;
		}

		/// <summary>Moves along the waypoints from the current position (Linear: straight lines at constant speed; CatmullRom: a smooth curve).</summary>
		public static Tweener DOPath(this Transform t, Vector3[] path, float d, PathType type = PathType.Linear, PathMode mode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			var pts = new List<Vector3>();
			// resolution, mode and gizmoColor are not used; in DOTween, resolution sets how finely
			// a CatmullRom path is divided.
			return DOTween.To(t, d, () => { pts.Clear(); pts.Add(t.position); pts.AddRange(path); }, p => t.position = PathPoint(pts, p, type));
		}
		static Vector3 PathPoint(List<Vector3> pts, float p, PathType type)
		{
			if (pts.Count < 2) return pts[0];
			if (type == PathType.CatmullRom)
			{
				int segs = pts.Count - 1;
				float f = Math.Min(p * segs, segs - 1e-4f);
				int i = (int)f; float u = f - i;
				Vector3 p0 = pts[Math.Max(i - 1, 0)], p1 = pts[i], p2 = pts[i + 1], p3 = pts[Math.Min(i + 2, segs)];
				return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * u * u + (3 * p1 - p0 - 3 * p2 + p3) * u * u * u);
			}
			float total = 0;
			for (int i = 1; i < pts.Count; i++) total += Vector3.Distance(pts[i - 1], pts[i]);
			float want = p * total;
			for (int i = 1; i < pts.Count; i++)
			{
				float l = Vector3.Distance(pts[i - 1], pts[i]);
				if (want <= l || i == pts.Count - 1) return Vector3.Lerp(pts[i - 1], pts[i], l == 0 ? 1 : want / l);
				want -= l;
			}
			return pts[pts.Count - 1];
		}

		public static Tweener DOColor(this Material m, Color to, float d)
		{
			Color from = Color.white;
			return DOTween.To(m, d, () => from = m.color, p => m.color = Color.Lerp(from, to, p));
		}
	}
}
