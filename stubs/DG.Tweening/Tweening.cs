// Stand-in for the DOTween library (DG.Tweening): tweens of alpha, local position and anchored position,
// run each frame by the engine stand-in's frame loop (TweenRunner.Tick).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only InBack and OutBack of DOTween's many ease types exist in this stub, and UpdateType has
    /// only Normal, where DOTween also offers Late, Fixed and Manual.
    /// </summary>
    public enum Ease
    {
        InBack,
        OutBack
    }

    public enum UpdateType
    {
        Normal
    }

    public class Tweener
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        // null: the plain default easing (out-quad)
        internal Ease? ease;
        internal bool unscaled;
        // Sets the value at eased progress p (0 = start value, 1 = end value; back easing goes past both).
        internal Action<float> apply;

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        // isIndependentUpdate: run on unscaled time (Time.unscaledDeltaTime), ignoring Time.timeScale.
        public Tweener SetUpdate(UpdateType updateType, bool isIndependentUpdate)
        {
            unscaled = isIndependentUpdate;
            return this;
        }

        internal float Eased(float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.InBack:
                    return t * t * ((s + 1f) * t - s);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                default:
                    return t * (2f - t);
            }
        }
    }

    internal static class TweenRunner
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        // Unclamped blend that gives exactly a at p = 0 and exactly b at p = 1.
        internal static float Blend(float a, float b, float p) => a * (1f - p) + b * p;

        internal static Tweener Start(UnityEngine.Object target, float duration, Action<float> apply)
        {
            var tween = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        // One frame: advance each tween; one whose target is destroyed stops; a finished one is set to its
        // end value and removed.
        internal static void Tick()
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                if (tween.target == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                if (tween.elapsed >= tween.duration)
                {
                    tween.apply(1f);
                    tweens.Remove(tween);
                }
                else
                {
                    tween.apply(tween.Eased(tween.elapsed / tween.duration));
                }
            }
        }

        internal static void Clear()
        {
            tweens.Clear();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = target.color.a;
            return TweenRunner.Start(target, duration, p =>
            {
                Color c = target.color;
                c.a = TweenRunner.Blend(from, endValue, p);
                target.color = c;
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = target.alpha;
            return TweenRunner.Start(target, duration, p => target.alpha = TweenRunner.Blend(from, endValue, p));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = target.localPosition;
            return TweenRunner.Start(target, duration, p =>
            {
                var v = new Vector3(TweenRunner.Blend(from.x, endValue.x, p), TweenRunner.Blend(from.y, endValue.y, p),
                    TweenRunner.Blend(from.z, endValue.z, p));
                target.localPosition = snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = target.anchoredPosition;
            return TweenRunner.Start(target, duration, p =>
            {
                var v = new Vector2(TweenRunner.Blend(from.x, endValue.x, p), TweenRunner.Blend(from.y, endValue.y, p));
                target.anchoredPosition = snapping ? new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y)) : v;
            });
        }
    }
}
