// Stand-in for DOTween (DG.Tweening): tweens advanced by the engine's frames, with ids, eases, loops,
// delays and completion callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InSine, OutSine, InOutSine, OutQuad, OutExpo, InOutBack }

    public class Tween
    {
        internal object id;
        internal float duration, elapsed, delay;
        internal Ease ease = Ease.OutQuad;
        internal Action start;
        internal Action<float> apply;
        internal TweenCallback onComplete;
        internal bool started, killed;

        public bool IsPlaying() => !killed;

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) Finish();
            killed = true;
        }

        void Finish()
        {
            if (!started) { started = true; start?.Invoke(); }
            apply(1f);
            killed = true;
            onComplete?.Invoke();
        }

        internal void Advance(float dt)
        {
            if (killed) return;
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0) return;
                dt = -delay;
            }
            if (!started) { started = true; start?.Invoke(); }
            elapsed += dt;
            if (elapsed >= duration) Finish();
            else apply(Eases.Evaluate(ease, elapsed / duration));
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
    }

    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(duration, () => from = target.localScale, p =>
            {
                if (target != null) target.localScale = from + (endValue - from) * p;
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
