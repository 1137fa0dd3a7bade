// Stand-in for the DOTween plug-in (not DOTween): a tween moves its value over its duration, once a
// frame on the engine's clock, and runs OnComplete at the end; Clear and Kill stop tweens.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, OutBack, InBack, OutBounce }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum UpdateType { Normal, Late, Fixed, Manual }

    public class Tween
    {
        internal object target;
        internal float duration, elapsed, delay;
        internal Action start;
        internal Action<float> apply;
        internal Ease ease = Ease.OutQuad;
        internal bool started, killed, paused;
        internal int loops = 1;
        internal TweenCallback onComplete, onUpdate;

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) { Finish(); return; }
            killed = true;
        }
        public void Complete() => Kill(true);
        public bool IsActive() => !killed;
        public bool IsPlaying() => !killed && !paused;
        public void Pause() => paused = true;
        public void Play() => paused = false;
        public void Restart() { elapsed = 0; started = false; paused = false; }

        internal void Finish()
        {
            if (killed) return;
            if (!started) { started = true; start?.Invoke(); }
            apply?.Invoke(1);
            killed = true;
            onComplete?.Invoke();
        }

        internal void Step(float delta)
        {
            if (killed || paused) return;
            if (target is UnityEngine.Object o && !o) { killed = true; return; }
            elapsed += delta;
            if (elapsed < delay) return;
            if (!started) { started = true; start?.Invoke(); }
            float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            if (t < 1)
            {
                apply?.Invoke(Eval(t));
                onUpdate?.Invoke();
                return;
            }
            if (--loops != 0) { elapsed = delay; apply?.Invoke(1); return; }
            Finish();
        }

        float Eval(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: case Ease.InSine: case Ease.InCubic: case Ease.InBack: return t * t;
                case Ease.InOutQuad: case Ease.InOutSine: case Ease.InOutCubic: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }
    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill = true) where T : Tween => t;
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween => t;
        public static T SetId<T>(this T t, object id) where T : Tween => t;
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween => t;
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
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            Color from = default;
            return Add(new Tweener
            {
                duration = duration,
                start = () => from = getter(),
                apply = k => setter(new Color(from.r + (endValue.r - from.r) * k, from.g + (endValue.g - from.g) * k, from.b + (endValue.b - from.b) * k, from.a + (endValue.a - from.a) * k))
            });
        }

        public static int Clear(bool destroy = false) => KillAll();
        public static int KillAll(bool complete = false)
        {
            int n = tweens.Count;
            foreach (var t in tweens.ToArray()) t.Kill(complete);
            tweens.Clear();
            return n;
        }
        public static int Kill(object targetOrId, bool complete = false)
        {
            var list = tweens.Where(t => ReferenceEquals(t.target, targetOrId)).ToList();
            foreach (var t in list) t.Kill(complete);
            return list.Count;
        }
        public static void Init() { }
        public static int TotalPlayingTweens() => tweens.Count(t => t.IsPlaying());
    }

    public static class ShortcutExtensions
    {
        static Tweener Target(Tweener t, object target) { t.target = target; return t; }
        static float Snap(float v, bool snapping) => snapping ? (float)Math.Round(v) : v;

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Target(DOTween.To(() => target.localPosition.x, x => target.localPosition = new Vector3(Snap(x, snapping), target.localPosition.y, target.localPosition.z), endValue, duration), target);
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Target(DOTween.To(() => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, Snap(y, snapping), target.localPosition.z), endValue, duration), target);
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Target(DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration), target);
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Target(DOTween.To(() => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration), target);
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Target(DOTween.To(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration), target);
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Target(DOTween.To(() => target.position, v => target.position = v, endValue, duration), target);
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Target(DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration), target);
        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            Target(DOTween.To(() => target.alpha, a => target.alpha = a, endValue, duration), target);
        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Target(DOTween.To(() => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration), target);
        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            Target(DOTween.To(() => target.color, c => target.color = c, endValue, duration), target);
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) => target.DOLocalMoveX(endValue, duration, snapping);
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false) => target.DOLocalMoveY(endValue, duration, snapping);
        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            Target(DOTween.To(() => (Vector3)target.sizeDelta, v => target.sizeDelta = v, endValue, duration), target);
        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false) =>
            Target(DOTween.To(() => target.value, v => target.value = v, endValue, duration), target);
        public static Tweener DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false) =>
            Target(DOTween.To(() => target.horizontalNormalizedPosition, v => target.horizontalNormalizedPosition = v, endValue, duration), target);
        public static Tweener DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false) =>
            Target(DOTween.To(() => target.verticalNormalizedPosition, v => target.verticalNormalizedPosition = v, endValue, duration), target);
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}

namespace DG.Tweening.Core.Enums
{
    public enum NestedTweenFailureBehaviour { TryToPreserveSequence, KillWholeSequence }
}
