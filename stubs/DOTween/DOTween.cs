// Stand-in for DOTween (DG.Tweening): tweens advanced by the engine's frames, with ids, eases, loops,
// delays, pausing and completion callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InSine, OutSine, InOutSine, OutQuad, OutExpo, InOutBack }
    public enum LoopType { Restart, Yoyo }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D, Sidescroller2D }
    public enum RotateMode { Fast, FastBeyond360 }

    public class Tween
    {
        internal object id;
        internal float duration, elapsed, delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal Action start;
        internal Action<float> apply;
        internal TweenCallback onComplete;
        internal bool started, killed, paused;

        public bool IsPlaying() => !killed && !paused;

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) Finish();
            killed = true;
        }

        void Finish()
        {
            if (!started) { started = true; start?.Invoke(); }
            apply(loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0f : 1f);
            killed = true;
            onComplete?.Invoke();
        }

        internal void Advance(float dt)
        {
            if (killed || paused) return;
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0) return;
                dt = -delay;
                delay = 0;
            }
            if (!started) { started = true; start?.Invoke(); }
            elapsed += dt;
            if (loops > 0 && elapsed >= duration * loops) { Finish(); return; }
            if (duration <= 0) { apply(1f); return; }
            int cycle = (int)(elapsed / duration);
            float t = Eases.Evaluate(ease, elapsed / duration - cycle);
            apply(loopType == LoopType.Yoyo && cycle % 2 == 1 ? 1f - t : t);
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.Tick += Update;
            Engine.OnReset += () => tweens.Clear();
        }

        internal static Tweener Add(float duration, Action start, Action<float> apply)
        {
            Tweener t = new Tweener { duration = duration, start = start, apply = apply };
            tweens.Add(t);
            return t;
        }

        static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray()) t.Advance(dt);
            tweens.RemoveAll(t => t.killed);
        }

        /// <summary>Tweens a value from startValue to endValue, handing each step to setter.</summary>
        public static Tweener To(Action<float> setter, float startValue, float endValue, float duration)
        {
            return Add(duration, null, p => setter(startValue + (endValue - startValue) * p));
        }

        static IEnumerable<Tween> WithId(object id) => tweens.FindAll(t => !t.killed && Equals(t.id, id));

        /// <summary>
        /// Kill, Pause and Play match only ids set with SetId in this stub. DOTween also matches a
        /// tween's target, so a call passing a Transform reaches that Transform's shortcut tweens
        /// there.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in WithId(targetOrId)) { t.Kill(complete); n++; }
            return n;
        }

        public static int Pause(object targetOrId)
        {
            int n = 0;
            foreach (Tween t in WithId(targetOrId)) { t.paused = true; n++; }
            return n;
        }

        public static int Play(object targetOrId)
        {
            int n = 0;
            foreach (Tween t in WithId(targetOrId)) { t.paused = false; n++; }
            return n;
        }

        public static bool IsTweening(object targetOrId)
        {
            foreach (Tween t in WithId(targetOrId)) if (t.IsPlaying()) return true;
            return false;
        }
    }

    public static class DOVirtual
    {
        /// <summary>
        /// ignoreTimeScale is ignored here. In DOTween, true makes the delay run on unscaled time.
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Tweener t = DOTween.Add(delay, null, p => { });
            t.onComplete = callback;
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener Vector(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(duration, () => from = get(), p =>
            {
                if (target != null) set(from + (end - from) * p);
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, duration, () => target.localScale, v => target.localScale = v, endValue);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);

        /// <summary>
        /// This stub tweens the whole local position toward the y and z read when the tween is
        /// made, so a y or z change during the tween is overwritten. DOTween's DOLocalMoveX changes
        /// only x.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            Vector(target, duration, () => target.localPosition, v => target.localPosition = v,
                new Vector3(endValue, target.localPosition.y, target.localPosition.z));

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue);

        static float Short(float angle) => angle - 360 * (float)Math.Round(angle / 360);

        /// <summary>Turns the euler angles from the current ones to endValue: Fast the short way round on each axis
        /// (so a whole turn is none), FastBeyond360 straight there.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = Vector3.zero, change = Vector3.zero;
            return DOTween.Add(duration, () =>
            {
                from = target.eulerAngles;
                change = endValue - from;
                if (mode == RotateMode.Fast) change = new Vector3(Short(change.x), Short(change.y), Short(change.z));
            }, p =>
            {
                if (target != null) target.eulerAngles = from + change * p;
            });
        }

        /// <summary>Moves through the waypoints from the current position along a Catmull-Rom curve.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            // pathMode and resolution are ignored, and each segment gets an equal share of the
            // time. DOTween instead moves along the path at a constant speed based on its length.
            List<Vector3> points = new List<Vector3>();
            return DOTween.Add(duration, () =>
            {
                points.Add(target.position);
                points.AddRange(path);
            }, p =>
            {
                if (target == null) return;
                int n = points.Count - 1;
                float f = p * n;
                int i = Math.Min((int)f, n - 1);
                float u = f - i;
                Vector3 p0 = points[Math.Max(i - 1, 0)], p1 = points[i], p2 = points[i + 1], p3 = points[Math.Min(i + 2, n)];
                target.position = pathType == PathType.Linear ? Vector3.Lerp(p1, p2, u)
                    : 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
            });
        }
    }

    static class Eases
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InOutBack:
                    {
                        const float s = 1.70158f * 1.525f;
                        float u = t * 2;
                        if (u < 1) return 0.5f * (u * u * ((s + 1) * u - s));
                        u -= 2;
                        return 0.5f * (u * u * ((s + 1) * u + s) + 2);
                    }
                default: return -t * (t - 2);
            }
        }
    }
}

namespace DG.Tweening.Core
{
}
