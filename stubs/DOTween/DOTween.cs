// Stand-in for DOTween's static API, settings and shortcut extensions (DOTween, TweenSettingsExtensions,
// TweenExtensions, ShortcutExtensions, DOTweenModuleUI) as src calls them; tweens run on a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static GameObject runner;

        static DOTween() { Engine.Resetting += () => { tweens.Clear(); runner = null; }; }

        sealed class Runner : MonoBehaviour
        {
            void Update() => Step(Time.deltaTime);
        }

        static T Play<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]");
                runner.AddComponent<Runner>();
                UnityEngine.Object.DontDestroyOnLoad(runner);
            }
            tweens.Add(t);
            return t;
        }

        internal static Tweener Make(object target, float duration, Func<Action<float>> setup) => Play(new Tweener(target, duration, setup));
        internal static void Nest(Tween t) { t.nested = true; tweens.Remove(t); }

        public static Sequence Sequence() => Play(new Sequence());

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make(null, duration, () => { float from = getter(); return k => setter(from + (endValue - from) * k); });

        /// Kills the tweens whose target or id is `targetOrId` (completing them first if `complete`); returns how many.
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || !(Equals(t.target, targetOrId) || Equals(t.id, targetOrId))) continue;
                if (complete && t.loops >= 0)
                {
                    t.Move(t.elapsed, t.FullDuration, !t.started, true);
                    Finish(t);
                }
                else { t.active = false; tweens.Remove(t); }
                n++;
            }
            return n;
        }

        static void Step(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                try { Step(t, dt); }
                catch (Exception ex) { Engine.LogException(ex); }
            }
        }

        static void Step(Tween t, float dt)
        {
            if (t is Tweener tw && tw.TargetGone) { t.active = false; tweens.Remove(t); return; }
            bool first = !t.started;
            if (t.LoopDuration <= 0f)
            {
                t.Move(0f, 0f, true, true);
                if (t.loops >= 0) Finish(t);
                return;
            }
            float b = t.elapsed + dt;
            if (b >= t.FullDuration - 1e-4f) b = t.FullDuration; // frame times summed in floats fall just short
            t.Move(t.elapsed, b, first, true);
            t.elapsed = b;
            if (b >= t.FullDuration) Finish(t);
        }

        static void Finish(Tween t)
        {
            if (!t.active) return;
            t.active = false;
            tweens.Remove(t);
            t.onComplete?.Invoke();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        /// Adds `t` at the end of the sequence.
        public static Sequence Append(this Sequence s, Tween t) { s.Add(s.End, t, null); return s; }
        /// Adds `t` at the same time as the last tween appended or joined.
        public static Sequence Join(this Sequence s, Tween t) { s.Add(s.LastInsert, t, null); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(s.End, null, callback); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.Extend(interval); return s; }
    }

    public static class TweenExtensions
    {
        /// The duration of all loops (infinite for endless loops), delays excluded.
        public static float Duration(this Tween t) => t.FullDuration;
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float k) => a + (b - a) * k;

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Make(target, duration, () => { var from = target.localScale; return k => target.localScale = Lerp(from, endValue, k); });
        public static Tweener DOScale(this Transform target, float endValue, float duration) => DOScale(target, Vector3.one * endValue, duration);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping) =>
            DOTween.Make(target, duration, () => { var from = target.position; return k => target.position = Snap(Lerp(from, endValue, k), snapping); });
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Make(target, duration, () => { var from = target.localPosition; return k => target.localPosition = Lerp(from, endValue, k); });
        static Vector3 Snap(Vector3 v, bool snapping) =>
            snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;

        /// LocalAxisAdd (the one mode src uses): adds `endValue` (degrees) around the object's own axes.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) =>
            DOTween.Make(target, duration, () => { var from = target.rotation; return k => target.rotation = from * Quaternion.Euler(endValue * k); });
        /// <summary>
        /// The mode argument is ignored: endValue is always added around the object's own axes, as
        /// with LocalAxisAdd, whereas DOTween's Fast mode rotates to endValue.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) =>
            DOTween.Make(target, duration, () => { var from = target.localRotation; return k => target.localRotation = from * Quaternion.Euler(endValue * k); });

        /// <summary>
        /// This stub takes no complete flag, unlike DOTween's DOKill(bool complete = false), so the
        /// tweens are always killed without being completed and their OnComplete does not run.
        /// </summary>
        public static int DOKill(this Component target) => DOTween.Kill(target);
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this UnityEngine.UI.Image target, Color endValue, float duration) =>
            DOTween.Make(target, duration, () => { var from = target.color; return k => target.color = from + (endValue - from) * k; });
    }
}
