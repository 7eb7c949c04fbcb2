// Stand-in for DOTween's tweens (DG.Tweening Tween, Tweener, Sequence, Ease): they interpolate over game time,
// stepped once a frame by DOTween's hidden runner object, with eases, loops, nested sequences and callbacks.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only these six eases exist here, while DOTween's Ease enum has many more, such as InSine or
    /// OutElastic.
    /// </summary>
    public enum Ease { Linear, OutQuad, InBack, OutBack, InOutBack, InBounce }
    /// <summary>
    /// DOTween's Incremental loop type is missing here.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// Only LocalAxisAdd exists here, while DOTween also has Fast, FastBeyond360 and WorldAxisAdd.
    /// </summary>
    public enum RotateMode { LocalAxisAdd }

    public abstract class Tween
    {
        internal object id, target;
        internal int loops = 1; // -1: forever
        internal LoopType loopType;
        internal Ease ease;
        internal TweenCallback onComplete;
        internal bool active = true, started, nested;
        internal float elapsed;

        internal abstract float LoopDuration { get; }
        internal float FullDuration => loops < 0 ? float.PositiveInfinity : LoopDuration * loops;
        internal virtual void Startup() { }
        /// Shows the tween at (eased) time `to` of one loop, coming from `from`; a sequence runs the callbacks passed
        /// going forward (from < t <= to, or from <= t if `inclusive`) when `fire`.
        internal abstract void Render(float from, float to, bool inclusive, bool fire);

        /// Moves the tween's whole timeline (all loops) from time a to time b, in either direction.
        internal void Move(float a, float b, bool inclusive, bool fire)
        {
            if (!started) { started = true; Startup(); }
            float d = LoopDuration;
            if (d <= 0f) { if (b >= a) Render(0f, 0f, inclusive, fire); return; }
            int la = LoopAt(a, d), lb = LoopAt(b, d);
            if (b >= a)
                for (int l = la; l <= lb; l++)
                {
                    if (l > la && loopType == LoopType.Restart) Render(d, 0f, false, false);
                    Segment(l, l == la ? a - l * d : 0f, l == lb ? b - l * d : d, inclusive || l > la, fire);
                }
            else
                for (int l = la; l >= lb; l--)
                {
                    if (l < la && loopType == LoopType.Restart) Render(0f, d, true, false);
                    Segment(l, l == la ? a - l * d : d, l == lb ? b - l * d : 0f, false, fire);
                }
        }

        int LoopAt(float t, float d)
        {
            int l = (int)Math.Floor(t / d);
            if (loops > 0 && l >= loops) l = loops - 1;
            return Math.Max(l, 0);
        }

        void Segment(int loop, float s, float e, bool inclusive, bool fire)
        {
            float d = LoopDuration;
            bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
            if (back) { s = d - s; e = d - e; }
            Render(Eases.Evaluate(ease, s / d) * d, Eases.Evaluate(ease, e / d) * d, inclusive && !back, fire);
        }
    }

    /// Animates one value: `setup` runs when the tween first plays, reads the start value and returns the setter
    /// for an eased fraction (0 = start, 1 = end; eases may overshoot).
    public class Tweener : Tween
    {
        readonly float duration;
        readonly Func<Action<float>> setup;
        Action<float> apply;

        internal Tweener(object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
            ease = Ease.OutQuad;
        }

        internal override float LoopDuration => duration;
        internal override void Startup() => apply = setup();
        internal bool TargetGone => target is UnityEngine.Object o && o == null;
        internal override void Render(float from, float to, bool inclusive, bool fire)
        {
            if (!TargetGone) apply(duration > 0f ? to / duration : 1f);
        }
    }

    public sealed class Sequence : Tween
    {
        class Item { public float at; public Tween tween; public TweenCallback callback; }
        readonly List<Item> items = new List<Item>();
        float duration, lastInsert;

        internal Sequence() { ease = Ease.Linear; }
        internal override float LoopDuration => duration;

        internal void Add(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                DOTween.Nest(tween);
                if (tween.loops < 0) tween.loops = 1; // nested tweens can't loop forever
                duration = Math.Max(duration, at + tween.FullDuration);
                lastInsert = at;
            }
            items.Add(new Item { at = at, tween = tween, callback = callback });
        }
        internal float End => duration;
        internal float LastInsert => lastInsert;
        internal void Extend(float interval) => duration += interval;

        internal override void Render(float from, float to, bool inclusive, bool fire)
        {
            if (to >= from)
                foreach (var it in items)
                {
                    if (it.callback != null)
                    {
                        if (fire && (inclusive ? from <= it.at : from < it.at) && it.at <= to) it.callback();
                        continue;
                    }
                    float fd = it.tween.FullDuration, st = it.at;
                    if (to < st || (inclusive ? from > st + fd : from >= st + fd)) continue;
                    it.tween.Move(Clamp(from - st, fd), Clamp(to - st, fd), inclusive ? from <= st : from < st, fire);
                }
            else
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    var it = items[i];
                    if (it.tween == null) continue;
                    float fd = it.tween.FullDuration, st = it.at;
                    if (fd <= 0f || from <= st || to >= st + fd) continue;
                    it.tween.Move(Clamp(from - st, fd), Clamp(to - st, fd), false, fire);
                }
        }

        static float Clamp(float t, float max) => t < 0f ? 0f : t > max ? max : t;
    }

    /// Robert Penner's easing equations, as fractions of the way (t in 0..1).
    static class Eases
    {
        const float Overshoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack: t -= 1f; return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
                case Ease.InOutBack:
                    {
                        float s = Overshoot * 1.525f;
                        t *= 2f;
                        if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
                        t -= 2f;
                        return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                    }
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                default: return t;
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
