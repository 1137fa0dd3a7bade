// Stand-in for the DOTween plug-in (not DOTween): a tween moves its value over its duration, once a
// frame on the engine's clock, and runs OnComplete at the end; Kill stops a target's, Clear stops them all.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Action start;
        internal Action<float> apply;
        internal bool started, killed;
        internal TweenCallback onComplete;

        /// <summary>Eases out (quadratic), as DOTween's default ease does; at the end runs OnComplete.</summary>
        internal void Step(float delta)
        {
            if (killed) return;
            if (target is UnityEngine.Object o && !o) { killed = true; return; }
            elapsed += delta;
            if (!started) { started = true; start?.Invoke(); }
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            apply?.Invoke(1 - (1 - t) * (1 - t));
            if (t < 1) return;
            killed = true;
            onComplete?.Invoke();
        }
    }
    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static T Add<T>(T t) where T : Tween
        {
            if (!hooked) { hooked = true; Engine.Updaters += Update; }
            tweens.Add(t);
            return t;
        }
        static void Update()
        {
            foreach (var t in tweens.ToArray()) t.Step(Time.deltaTime);
            tweens.RemoveAll(t => t.killed);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return Add(new Tweener { duration = duration, start = () => from = getter(), apply = k => setter(from + (endValue - from) * k) });
        }
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return Add(new Tweener { duration = duration, start = () => from = getter(), apply = k => setter(from + (endValue - from) * k) });
        }

        /// <summary>Kills the target's tweens, unfinished: none completes.</summary>
        public static int Kill(object target)
        {
            // DOTween's Kill also takes a complete flag that, when true, completes the tweens as
            // they are killed; this stub has no such flag, so a kill here never runs OnComplete.
            int killed = 0;
            foreach (var t in tweens) if (ReferenceEquals(t.target, target) && !t.killed) { t.killed = true; killed++; }
            return killed;
        }

        /// <summary>Kills every tween, unfinished: none completes.</summary>
        public static void Clear(bool destroy = false)
        {
            // The destroy argument is ignored in this stub; in DOTween, Clear(true) also destroys
            // DOTween's own game object and resets its settings, so that it must be set up again.
            foreach (var t in tweens) t.killed = true;
            tweens.Clear();
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Target(Tweener t, object target) { t.target = target; return t; }
        static float Snap(float v, bool snapping) => snapping ? (float)Math.Round(v) : v;

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Target(DOTween.To(() => target.localPosition.x, x => target.localPosition = new Vector3(Snap(x, snapping), target.localPosition.y, target.localPosition.z), endValue, duration), target);
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Target(DOTween.To(() => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, Snap(y, snapping), target.localPosition.z), endValue, duration), target);
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Target(DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration), target);
        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static int DOKill(this Component target) => DOTween.Kill(target);
        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Target(DOTween.To(() => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration), target);
    }
}

namespace DG.Tweening.Core.Enums
{
    public enum NestedTweenFailureBehaviour { }
}
